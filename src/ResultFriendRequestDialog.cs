/*
 * Dialog that asks whether to send a friend request to the helper used in the battle. SetData
 * fills every label and shows a notice when the friend list is already full. It also sets up the
 * left button as a negative choice and shows the helper in a friend list item. The link callbacks
 * store the left button and list item components, and SetData skips either one while it is still
 * null, so they must be linked first. The right button sends the follow request and closes the
 * dialog when it completes.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// フレンド申請リクエストダイアログ
/// </summary>
public class ResultFriendRequestDialog : AppDialogBase
{
	[SerializeField][DisplayName("タイトルラベル")]
	UILabel m_TitleLabel;
	[SerializeField][DisplayName("メッセージ")]
	UILabel m_MessageLabel;
	[SerializeField][DisplayName("フレンド数(テキスト)")]
	UILabel m_FriendNumTextLabel;
	[SerializeField][DisplayName("フレンド数(値)")]
	UILabel m_FriendNumValueLabel;
	[SerializeField][DisplayName("注意ラベル")]
	UILabel m_NoticeLabel;
	[SerializeField][DisplayName("右ボタンラベル")]
	UILabel m_RightButtonLabel;
	[SerializeField][DisplayName("左ボタン(Link)")]
	CmnDialogButton m_LeftButton;
	[SerializeField][DisplayName("フレンド表示(Link)")]
	CmnFriendListItem m_FriendListItem;

	PersonDataGroup m_Helper;	// 助っ人データ
	bool m_IsFriendMax;

	public void SetData(PersonDataGroup _helper, int _friend_num, int _friend_max_num)
	{
		m_Helper = _helper;

		if ( m_TitleLabel != null )
		{ m_TitleLabel.SafeText(TextData.GetText(70200)); }
		if ( m_MessageLabel != null )
		{ m_MessageLabel.SafeText(TextData.GetText(70201)); }
		if ( m_FriendNumTextLabel != null )
		{ m_FriendNumTextLabel.SafeText(TextData.GetText(70202)); }
		if ( m_FriendNumValueLabel != null )
		{ m_FriendNumValueLabel.SafeText(TextData.GetText(70203, _friend_num, _friend_max_num )); }

		// Full means at or over the limit: 50 of 50 shows the notice, 49 of 50 hides it, and a max
		// of 0 counts as full.
		m_IsFriendMax = ( _friend_num >= _friend_max_num );
		if ( m_NoticeLabel != null )
		{
			m_NoticeLabel.gameObject.SafeActive(m_IsFriendMax);
			if ( m_IsFriendMax )
			{ m_NoticeLabel.SafeText(TextData.GetText(70204)); }
		}
		if ( m_RightButtonLabel != null )
		{ m_RightButtonLabel.SafeText(TextData.GetText(70205)); }

		if ( m_LeftButton != null )
		{
			m_LeftButton.Category = DialogButtonCategory.Negative;
			m_LeftButton.Label = TextData.GetText(20001);
		}

		if ( m_FriendListItem != null )
		{
			CmnFriendListItem.Data disp_data = new CmnFriendListItem.Data();
			disp_data.friend_data = m_Helper;
			disp_data.view_type = CmnFriendListItem.ViewType.RESULT_REGISTER;
			m_FriendListItem.SetData(disp_data);
		}
	}

	public void OnCreateFriendListItem(LinkPrefab linkPrefab, GameObject create)
	{
		m_FriendListItem = create.GetComponent<CmnFriendListItem>();
	}

	public void OnCreateDialogButton(LinkPrefab linkPrefab, GameObject create)
	{
		m_LeftButton = create.GetComponent<CmnDialogButton>();
	}

	public void OnClickRightButton()
	{
		// The dialog closes only from the completion callback, not as soon as the request is sent.
		AppSceneBase.CommonMenuManager.ExecuteAddFollow(m_Helper.user_id,  () =>
		{
			this.Close();
		});
	}
}
