/*
 * Base of the gacha group menus: SetData keeps a group's draws that are open now, sorted by
 * order_no, and shows them on buttons matched by index; subclasses turn a button index into a draw
 * through OnClickDraw and m_PlayFunc.
 */
using System;
using UnityEngine;
using VelveRix;

/// <summary>
/// A gacha group menu: its open draws in order, with their buttons, counts and captions, and the rates.
/// </summary>
public abstract class GachaGroupController : AppMenuBase
{
	[SerializeField][DisplayName("ガチャ名ラベル")] private UILabel m_NameLabel;
	[SerializeField][DisplayName("ポスターテクスチャ")] private UITexture m_PosterTexture;
	/// <summary>
	/// Index i of the three arrays belongs to the i-th draw after sorting; the label arrays may be
	/// shorter than the button array.
	/// </summary>
	[SerializeField][DisplayName("ガチャボタン")] private UIButton[] m_DrawButtons = new UIButton[0];
	[SerializeField][DisplayName("回数ラベル")] private UILabel[] m_DrawCountLabels = new UILabel[0];
	[SerializeField][DisplayName("説明ラベル")] private UILabel[] m_CaptionLabels = new UILabel[0];

	private GachaGroupData m_Group;
	protected GachaData[] m_GachaList = new GachaData[0];
	protected Action m_PlayFunc;

	public void SetData(GachaGroupData _group, Action _play_func)
	{
		m_Group = _group;
		m_PlayFunc = _play_func;
		m_GachaList = Array.FindAll(_group.GachaDataList ?? new GachaData[0], x => x.IsValidTime());
		// Ascending order_no, so a draw with order_no 1 lands on button 0 ahead of one with 2.
		Array.Sort(m_GachaList, (x, y) => x.Master.order_no - y.Master.order_no);
		m_NameLabel.SafeText(_group.GroupMaster.gacha_group_name);
		if (m_PosterTexture != null && _group.PosterMasterList != null && 0 < _group.PosterMasterList.Length)
		{
			AppUtil.ChangeBannerTexture(m_PosterTexture, _group.PosterMasterList[0].resource);
		}
		// Buttons beyond the number of open draws are hidden; with 3 buttons and 2 draws, button 2
		// goes inactive.
		for (int i = 0; i < m_DrawButtons.Length; i++)
		{
			GachaData data = (i < m_GachaList.Length) ? m_GachaList[i] : null;
			m_DrawButtons[i].gameObject.SafeActive(data != null);
			if (data == null)
			{
				continue;
			}
			// A shown button stays clickable only while its play and payment counts are both still
			// valid.
			m_DrawButtons[i].isEnabled = data.IsValidPlayCount() && data.IsValidPaymentCount();
			if (i < m_DrawCountLabels.Length) m_DrawCountLabels[i].SafeText(data.Master.draw_count_text);
			if (i < m_CaptionLabels.Length) m_CaptionLabels[i].SafeText(data.Master.caption_text);
		}
	}

	/// <summary>
	/// Draws the group's _index-th open draw, as the group's kind pays for it.
	/// </summary>
	public abstract void OnClickDraw(int _index);

	public void OnClickRateButton()
	{
		// Reads m_Group, so SetData must have run before the rate button is pressed.
		GachaScene.Param.rarity_table_id = m_Group.GroupMaster.display_rarity_table_id;
		AppSceneBase.OpenDialog((int)GachaScene.MenuType.DialogRewardListDialog);
	}
}
