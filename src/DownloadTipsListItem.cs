/*
 * Shows one tip image in a list. When the list shows an item, its Texture2D is assigned to the
 * row's UITexture, if one was set in the inspector. Hiding or releasing the item leaves that
 * texture in place. Clicks are forwarded to parent objects as two messages, OnClickScroll and then
 * OnTipsListItemClick.
 */
using UnityEngine;

/// <summary>
/// Tipsリストのアイテム.
/// </summary>
public class DownloadTipsListItem : VelveRix.ListItemGeneric< Texture2D >
{
    //==============================================================================
    //変数:
    //==============================================================================

    [SerializeField][DisplayName("Tipsテクスチャ")]
	private UITexture					m_TextureTips = null;

    //==============================================================================
    //プロパティ:
    //==============================================================================

    //==============================================================================
    //メソッド:(Public)
    //==============================================================================

    //==============================================================================
    //メソッド:(Protected)
    //==============================================================================

    /// <summary> アイテム表示通知. </summary>
    protected override void OnItemShow( int index, Texture2D item )
    {
		// If no texture component is assigned, showing an item does nothing.
		if( null != m_TextureTips )
		{
			m_TextureTips.mainTexture = item;
		}
    }

    /// <summary> アイテム非表示通知. </summary>
    protected override void OnItemHide( int index, Texture2D item )
    {
    }

    /// <summary> アイテム破棄通知. </summary>
    protected override void OnItemRelease( int index, Texture2D item )
    {
		//--- 何もしない ---//
    }

    //==============================================================================
    //メソッド:(Private)
    //==============================================================================

    /// <summary> 各ボタンクリック通知. </summary>
    private void OnButtonClick()
    {
        // 各 ＵＩに通知
        SendMessageUpwards("OnClickScroll");
        // SendMessageUpwards calls the named method on this object and its ancestors. With the
        // default option, Unity logs an error if no component receives the message.
        SendMessageUpwards("OnTipsListItemClick");
    }
}
