/*
 * Displays one row of the present list from a Data holding the present and an optional click
 * action. OnItemShow fills the date, subject, item name, count, icon and new mark from the present
 * and its item master. It shows the received date or the expiry date depending on whether the
 * present has been received. OnClickFunc passes the row's present to the click action. The icon
 * comes from a prefab-creation callback, and a row is left unfilled until it exists.
 */
using UnityEngine;
using System;
using VelveRix;

//======================================================================
// <summary>
// プレゼントリスト項目クラス
// </summary>
//======================================================================
public class MenuPresentListItem : ListItemGeneric<MenuPresentListItem.Data>
{
	//======================================================================
	// <summary>
	// Setting
	// </summary>
	//======================================================================
	public class Data
	{
		public PresentContents contents;
		/// <summary>
		/// Null for history rows, so clicking them does nothing.
		/// </summary>
		public Action<PresentContents> click_func;
	}

	//======================================================================
	// <summary>
	// Inspector Params
	// </summary>
	//======================================================================
	[DisplayName("アニメーショントリガー")]
	[SerializeField]
	private PlayAnimationTrigger m_AnimTrigger = null;
	[DisplayName("サウンドトリガー")]
	[SerializeField]
	private PlaySoundTrigger m_SoundTrigger = null;
	[DisplayName("受け取り期日タイトルラベル")]
	[SerializeField]
	private UILabel m_DateTitleLabel = null;
	[DisplayName("受け取り期日ラベル")]
	[SerializeField]
	private UILabel m_DateLabel = null;
	[DisplayName("メールタイトルラベル")]
	[SerializeField]
	private UILabel m_MailTitleLabel = null;
	[DisplayName("NewアイコンTopオブジェクト")]
	[SerializeField]
	private GameObject m_NewIconTopObject = null;

	[DisplayName("アイテム名ラベル")]
	[SerializeField]
	private UILabel m_ItemNameLabel = null;
	[DisplayName("アイテム数量ラベル")]
	[SerializeField]
	private UILabel m_ItemNumLabel = null;

	//======================================================================
	// <summary>
	// Property
	// </summary>
	//======================================================================
	private Data m_Data = null;
	private CmnItemIcon m_ItemIcon = null;
	
	//======================================================================
	// <summary>
	// クリック時処理
	// </summary>
	//======================================================================
	public void OnClickFunc()
	{
		if (m_Data != null && m_Data.click_func != null)
		{
			m_Data.click_func(m_Data.contents);
		}
	}
	
	//======================================================================
	// <summary>
	// リスト要素の表示制御
	// </summary>
	//======================================================================
	protected override void OnItemShow(int index, Data _data)
	{
		// The data is stored before the checks, so OnClickFunc still works on a row whose display
		// was skipped.
		m_Data = _data;
		if (m_Data == null || m_ItemIcon == null)
		{
			return;
		}
		ItemMaster master = MasterDataManager.GetItemMaster(m_Data.contents.item_id);
		if(master == null)
		{
			return;
		}
		DateTime cal = new DateTime();
		// Received rows turn off the animation and sound triggers and show the received date.
		// Unreceived rows turn them on and show the expiry date, valid_to.
		if (m_Data.contents.is_received)
		{
			m_AnimTrigger.enabled = false;
			m_SoundTrigger.enabled = false;
			m_DateTitleLabel.SafeText(TextData.GetText(100340));
			cal = TimeUtility.UnixTimeToDateTime(m_Data.contents.receive_date);
		}
		else
		{
			m_AnimTrigger.enabled = true;
			m_SoundTrigger.enabled = true;
			m_DateTitleLabel.SafeText(TextData.GetText(100341));
			cal = TimeUtility.UnixTimeToDateTime(m_Data.contents.valid_to);
		}
		// The date format string itself comes from the text data, not from code.
		m_DateLabel.SafeText(cal.ToString(TextData.GetText(100342)));
		m_MailTitleLabel.SafeText(m_Data.contents.subject);

		m_ItemNameLabel.SafeText(master.name);
		m_ItemNumLabel.SafeText(TextData.GetText(100343, m_Data.contents.num));
		m_ItemIcon.SetData(master);
		// The new mark shows while the present is unread; receiving it through
		// ExecutePresentReceive sets is_read.
		m_NewIconTopObject.SafeActive(!m_Data.contents.is_read);
	}

	//======================================================================
	// <summary>
	// リスト要素の非表示制御
	// </summary>
	//======================================================================
	protected override void OnItemHide(int index, Data _data)
	{
	}

	//======================================================================
	// <summary>
	// リスト要素リリース制御
	// </summary>
	//======================================================================
	protected override void OnItemRelease(int index, Data _data)
	{
	}

	//======================================================================
	// <summary>
	// アイコンが生成される...生成された場合に感知する
	// </summary>
	//======================================================================
	public void OnCreateItemIcon(LinkPrefab linkPrefab, GameObject create)
	{
		m_ItemIcon = create.GetComponent<CmnItemIcon>();
		if(m_ItemIcon != null)
		{
			// The icon's collider is turned off, so the icon does not take touches itself.
			m_ItemIcon.IconCollider.enabled = false;
		}
	}
}
