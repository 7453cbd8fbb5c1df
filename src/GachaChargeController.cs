using System;
using UnityEngine;
using VelveRix;

/// <summary>
/// A paid gacha group: its draws, each going to the payment choice, or drawn at once when a
/// free payment (item 0) of the draw is still open.
/// </summary>
public class GachaChargeController : AppMenuBase
{
	[SerializeField][DisplayName("ガチャ名ラベル")] private UILabel m_NameLabel;
	[SerializeField][DisplayName("ポスターテクスチャ")] private UITexture m_PosterTexture;
	[SerializeField][DisplayName("ガチャボタン")] private UIButton[] m_DrawButtons = new UIButton[0];
	[SerializeField][DisplayName("回数ラベル")] private UILabel[] m_DrawCountLabels = new UILabel[0];
	[SerializeField][DisplayName("説明ラベル")] private UILabel[] m_CaptionLabels = new UILabel[0];

	private GachaGroupData m_Group;
	private GachaData[] m_GachaList = new GachaData[0];
	private Action m_PlayFunc;

	public void SetData(GachaGroupData _group, Action _play_func)
	{
		m_Group = _group;
		m_PlayFunc = _play_func;
		m_GachaList = Array.FindAll(_group.GachaDataList ?? new GachaData[0], x => x.IsValidTime());
		Array.Sort(m_GachaList, (x, y) => x.Master.order_no - y.Master.order_no);
		m_NameLabel.SafeText(_group.GroupMaster.gacha_group_name);
		if (m_PosterTexture != null && _group.PosterMasterList != null && 0 < _group.PosterMasterList.Length)
		{
			AppUtil.ChangeBannerTexture(m_PosterTexture, _group.PosterMasterList[0].resource);
		}
		for (int i = 0; i < m_DrawButtons.Length; i++)
		{
			GachaData data = (i < m_GachaList.Length) ? m_GachaList[i] : null;
			m_DrawButtons[i].gameObject.SafeActive(data != null);
			if (data == null)
			{
				continue;
			}
			m_DrawButtons[i].isEnabled = data.IsValidPlayCount() && data.IsValidPaymentCount();
			if (i < m_DrawCountLabels.Length) m_DrawCountLabels[i].SafeText(data.Master.draw_count_text);
			if (i < m_CaptionLabels.Length) m_CaptionLabels[i].SafeText(data.Master.caption_text);
		}
	}

	public void OnClickDraw(int _index)
	{
		if (_index < 0 || m_GachaList.Length <= _index)
		{
			return;
		}
		GachaData data = m_GachaList[_index];
		if (!data.IsValidPlayCount())
		{
			return;
		}
		GachaScene.Param.select_gacha = data;
		PaymentData free = Array.Find(data.PaymentList ?? new PaymentData[0], x => x.Master.item_id == 0 && x.IsAvailable());
		if (free != null && m_PlayFunc != null)
		{
			GachaScene.Param.select_payment = free;
			m_PlayFunc();
			return;
		}
		AppSceneBase.OpenDialog((int)GachaScene.MenuType.DialogPaymentSelect);
	}

	public void OnClickRateButton()
	{
		GachaScene.Param.rarity_table_id = m_Group.GroupMaster.display_rarity_table_id;
		AppSceneBase.OpenDialog((int)GachaScene.MenuType.DialogRewardListDialog);
	}
}
