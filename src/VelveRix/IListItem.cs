using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// アイテムアダプタが使用するアイテム用のインターフェイスです.
	/// </summary>
	public interface IListItem
	{
		/// <summary>
		/// アイテムが表示が開始されました.
		/// </summary>
		/// <param name="index">インデックス番号.</param>
		/// <param name="item">アイテム.</param>
		/// <param name="adapter">アイテムアダプタ.</param>
		void OnItemShow(int index, object item, ListItemAdapter adapter);

		/// <summary>
		/// アイテムが非表示になりました.
		/// </summary>
		/// <param name="index">インデックス番号.</param>
		/// <param name="item">アイテム.</param>
		/// <param name="adapter">アイテムアダプタ.</param>
		void OnItemHide(int index, object item, ListItemAdapter adapter);

		/// <summary>
		/// アイテムが解放されます.
		/// </summary>
		/// <param name="index">インデックス番号.</param>
		/// <param name="item">アイテム.</param>
		/// <param name="adapter">アイテムアダプタ.</param>
		void OnItemRelease(int index, object item, ListItemAdapter adapter);
	}
}
