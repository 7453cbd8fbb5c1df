using UnityEngine;

/// <summary>
/// アイテムアダプタが使用するアイテム用のインターフェイスです.
/// </summary>
public interface ICenterFocusListItem
{
    /// <summary>
    /// アイテムが表示が開始されました.
    /// </summary>
    /// <param name="index">インデックス番号.</param>
    /// <param name="item">アイテム.</param>
    /// <param name="adapter">アイテムアダプタ.</param>
    void OnItemShow(int index, object item, CenterFocusListItemAdapter adapter);

    /// <summary>
    /// アイテムが非表示になりました.
    /// </summary>
    /// <param name="index">インデックス番号.</param>
    /// <param name="item">アイテム.</param>
    /// <param name="adapter">アイテムアダプタ.</param>
    void OnItemHide(int index, object item, CenterFocusListItemAdapter adapter);

    /// <summary>
    /// アイテムが解放されます.
    /// </summary>
    /// <param name="index">インデックス番号.</param>
    /// <param name="item">アイテム.</param>
    /// <param name="adapter">アイテムアダプタ.</param>
    void OnItemRelease(int index, object item, CenterFocusListItemAdapter adapter);

    /// <summary>
    /// 選択が変更になりました
    /// </summary>
    /// <param name="index">インデックス番号.</param>
    /// <param name="item">アイテム.</param>
    /// <param name="adapter">アイテムアダプタ.</param>
    void OnItemFoces(int index, object item, CenterFocusListItemAdapter adapter);

    /// <summary>
    /// 選択が解除
    /// </summary>
    void OnItemUnFoces(int index, object item, CenterFocusListItemAdapter adapter);
}
