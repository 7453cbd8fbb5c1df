/*
 * A list row that fills friend details from a Data object: user name, leader unit and its
 * equipment, skill labels and scrolling telops, faction and rank sprites, last login and follow
 * icon. OnItemShow passes the list item to SetData. view_type then picks the friend layout or the
 * empty layout and how the unit icon handles dragging. Unit icon clicks and long presses pass
 * through this component to the Data callbacks, together with the friend's PersonDataGroup.
 * OnCreateUnitIcon and OnCreateEquipIcon replace the icon references when their linked prefabs are
 * created.
 */
using UnityEngine;
using VelveRix;

public class CmnFriendListItem : DWBehaviour, IListItem {
	
	/// <summary>
	/// フレンドマスターデータ
	/// </summary>
	public class Data {
		/// <summary>
		/// 表示タイプ
		/// </summary>
		public ViewType view_type = ViewType.QUEST_HELPER;
		/// <summary>
		/// フレンドデータ
		/// </summary>
		public PersonDataGroup friend_data = null;
		/// <summary>
		/// ユーザアイコンクリック
		/// </summary>
		public System.Action<PersonDataGroup> user_click_func = null;
		/// <summary>
		/// ユニットアイコンクリック
		/// </summary>
		public System.Action<PersonDataGroup> unit_click_func = null;
		/// <summary>
		/// ユニットアイコン長押し
		/// </summary>
		public System.Action<PersonDataGroup> unit_long_press_func = null;
	}
	
	/// <summary>
	/// 表示タイプ
	/// </summary>
	public enum ViewType
	{
		/// <summary>
		/// クエストの助っ人選択
		/// </summary>
		QUEST_HELPER,
		/// <summary>
		/// クエストの助っ人表示
		/// </summary>
		QUEST_HELPER_VIEW,
		/// <summary>
		/// クエストの空欄
		/// </summary>
		QUEST_EMPTY,
		/// <summary>
		/// リザルトの
		/// </summary>
		RESULT_REGISTER,
		/// <summary>
		/// フレンド管理フレンド欄
		/// </summary>
		MENU_FRIEND,
	}
	
	/// <summary>
	/// データセット
	/// </summary>
	/// <param name="_data">データ</param>
	public void SetData(Data _data)
	{
		m_Data = _data;
		// With null data nothing is updated, and m_Data stays null, so the click handlers do
		// nothing.
		if(m_Data == null) return;	// エラー
		
		// Both telops start empty, so a row without friend_data clears both marquees at the end.
		string tmp_skill_telop = string.Empty;
		string tmp_normal_telop = string.Empty;
		
		// フレンドデータ
		if(m_Data.friend_data != null) {
			// This restores the row's scale. The Z scale of 1 keeps the row's depth.
			gameObject.transform.localScale = new UnityEngine.Vector3( 1.0f, 1.0f, 1.0f );
			
			// ユーザ名
			if(m_UserNameLabel != null) {
				m_UserNameLabel.SafeText(m_Data.friend_data.name);
			}
			
			// ユニット
			if(m_UnitIcon != null) {
				m_UnitIcon.SetData(m_Data.friend_data.LeaderUnit, CmnDetailUnitIcon.ViewType.eUnitList, -1, false);
				// The unit icon's own collider is turned off while the inner Icon's animation
				// trigger stays on.
				m_UnitIcon.UnitCollider.enabled = false;
				m_UnitIcon.Icon.AnimationTrigger.enabled = true;
				if(m_Data.unit_click_func != null) {
					// Handlers are assigned only when a callback exists. OnUnitClickFunc ignores
					// its unit argument and reports friend_data.
					m_UnitIcon.Icon.OnClickFunc = this.OnUnitClickFunc;
				}
				if(m_Data.unit_long_press_func != null) {
					m_UnitIcon.Icon.OnLongPressFunc = this.OnUnitLongPressFunc;
				}
			}
			
			// 装備
			if(m_EquipIcon != null) {
				// friend_data.LeaderUnit must be non-null here and at the telop lines below.
				m_EquipIcon.SetData( new CmnItemListDisplayListItem.Data(
					m_Data.friend_data.LeaderUnit.MainEquip, CmnItemListDisplayListItem.ViewType.eEquip, null, null, 0, true));
			}
			
			// スキル表記
			m_LeaderSkillLabel.SafeText(TextData.GetText( 60112 ));
			m_NormalSkillLabel.SafeText(TextData.GetText( 60113 ));
			
			// 影響値
			AppUtil.ChangeInfluenceFlagSprite( m_InfluenceSprite, m_Data.friend_data.affiliation_forces );
					
			// GVGランク
			AppUtil.ChangeUserRankSprite( m_RankSprite, m_Data.friend_data.gvg_rank );
			
			// ログイン表記
			if(m_LoginTextLabel != null) {
				m_LoginTextLabel.SafeText(TextData.GetText( 60000 ));
			}
			// ログイン値
			if(m_LoginValueLabel != null) {
				m_LoginValueLabel.SafeText(AppUtil.GetLastLoginText( m_Data.friend_data.last_login_time ));
			}
			
			// テロップ
			tmp_skill_telop = GetSkillTelopText( m_Data.friend_data.LeaderUnit.LeaderSkillData );
			// Passing true adds the skill level text to the normal skill telop.
			tmp_normal_telop = GetSkillTelopText( m_Data.friend_data.LeaderUnit.NormalSkillData, true );
			
			// フレンドフォロー
			if(m_FollowSprite != null) {
				m_FollowSprite.gameObject.SafeActive(true);
				// Mutual follow shows Icon_Friend_01 and one-way follow shows Icon_Friend_02. A
				// friend who only follows back (is_follower without is_follow) hides the icon.
				if(m_Data.friend_data.is_follow == true && m_Data.friend_data.is_follower == true) {
					m_FollowSprite.spriteName = "Icon_Friend_01";
				}
				else if(m_Data.friend_data.is_follow == true)
				{
					m_FollowSprite.spriteName = "Icon_Friend_02";
				}
				else
				{
					m_FollowSprite.gameObject.SafeActive(false);
				}
			}
		}

		// With no user click callback, the row's animation, event and sound components are turned
		// off, so the row plays no press animation, events or sounds.
		if(m_Data.user_click_func == null) {
			if(gameObject.GetComponent<Animation>() != null) {
				gameObject.GetComponent<Animation>().enabled = false;
			}
			if(gameObject.GetComponent<PlayAnimationTrigger>() != null) {
				gameObject.GetComponent<PlayAnimationTrigger>().enabled = false;
			}
			if(gameObject.GetComponent<DWUIEventTrigger>() != null) {
				gameObject.GetComponent<DWUIEventTrigger>().enabled = false;
			}
			if(gameObject.GetComponent<PlaySoundTrigger>() != null) {
				gameObject.GetComponent<PlaySoundTrigger>().enabled = false;
			}
		}

		switch(m_Data.view_type) {
		// For a friend who is not followed, the leader telop is replaced by text 60020, but only
		// when the leader marquee exists.
		case ViewType.QUEST_HELPER:
			m_FriendTopObj.SetActive(true);
			m_EmptyTopObj.SetActive(false);
			// テロップ
			if(m_Data.friend_data != null && m_Data.friend_data.is_follow == false && m_LeaderSkillMarquee != null) {
				tmp_skill_telop = TextData.GetText( 60020 );
			}
			m_UnitIcon.Icon.SetColliderEnable(true);
			if(m_UnitIconScroll == null) {
				// The drag component is added once and kept in m_UnitIconScroll, so rows that are
				// reused don't stack duplicates.
				m_UnitIconScroll = m_UnitIcon.Icon.gameObject.AddComponent<UIDragScrollView>();
			}
			break;
		case ViewType.QUEST_HELPER_VIEW:
			
			m_FriendTopObj.SetActive(true);
			m_EmptyTopObj.SetActive(false);
			// テロップ
			if(m_Data.friend_data != null && m_Data.friend_data.is_follow == false && m_LeaderSkillMarquee != null) {
				tmp_skill_telop = TextData.GetText( 60020 );
			}

			// This helper-view layout removes the icon's own DragScrollView instead of adding one.
			Destroy(m_UnitIcon.DragScrollView);
			m_UnitIcon.Icon.SetColliderEnable(true);
			break;
		case ViewType.QUEST_EMPTY:
			// The empty layout leaves the unit icon untouched.
			m_FriendTopObj.SetActive(false);
			m_EmptyTopObj.SetActive(true);
			break;
		case ViewType.RESULT_REGISTER:
			m_FriendTopObj.SetActive(true);
			m_EmptyTopObj.SetActive(false);
			break;
		case ViewType.MENU_FRIEND:
			m_FriendTopObj.SetActive(true);
			m_EmptyTopObj.SetActive(false);
			if(m_UnitIconScroll == null) {
				m_UnitIconScroll = m_UnitIcon.Icon.gameObject.AddComponent<UIDragScrollView>();
			}
			break;
		}
		
		if(m_LeaderSkillMarquee != null) {
			// The marquees are set after the switch so the telop overrides above take effect.
			m_LeaderSkillMarquee.SetTelop(tmp_skill_telop);
		}
		if(m_NormalSkillMarquee != null) {
			m_NormalSkillMarquee.SetTelop(tmp_normal_telop);
		}
	}
	
	/// <summary>
	/// ユーザアイコンクリック
	/// </summary>
	public void OnUserClickFunc()
	{
		// All three handlers ignore calls when m_Data is null or the matching callback is unset.
		if(m_Data != null && m_Data.user_click_func != null) {
			m_Data.user_click_func(m_Data.friend_data);
		}
	}

	/// <summary>
	/// ユニットクリック
	/// </summary>
	/// <param name="_unit">ユニット</param>
	public void OnUnitClickFunc(UnitData _unit)
	{
		if(m_Data != null && m_Data.unit_click_func != null) {
			m_Data.unit_click_func(m_Data.friend_data);
		}
	}

	/// <summary>
	/// ユニット長押し
	/// </summary>
	/// <param name="_unit">ユニット</param>
	public void OnUnitLongPressFunc(UnitData _unit)
	{
		if(m_Data != null && m_Data.unit_long_press_func != null) {
			m_Data.unit_long_press_func(m_Data.friend_data);
		}
	}


	[DisplayName( "フレンド表示TopObj" )]
	[SerializeField]
	private GameObject m_FriendTopObj;
	[DisplayName( "助っ人を連れて行かないTopObj" )]
	[SerializeField]
	private GameObject m_EmptyTopObj;

	// ユニット
	[DisplayName( "ユニットアイコン(Link)" )]
	[SerializeField]
	private CmnDetailUnitIcon m_UnitIcon;

	// 装備
	[DisplayName( "装備アイコン(Link)" )]
	[SerializeField]
	private CmnItemListDisplayListItem m_EquipIcon;

	// 影響値
	[DisplayName( "所属勢力(旗)" )]
	[SerializeField]
	private UISprite m_InfluenceSprite;

	// ランク
	[DisplayName( "ランク" )]
	[SerializeField]
	private UISprite m_RankSprite;

	// ユーザー名
	[DisplayName( "ユーザー名" )]
	[SerializeField]
	private UILabel m_UserNameLabel;
	
	// フレンドアイコン
	[DisplayName( "フォローアイコン" )]
	[SerializeField]
	private UISprite m_FollowSprite;

	// ログイン時間
	[DisplayName( "最終ログイン(テキスト)" )]
	[SerializeField]
	private UILabel m_LoginTextLabel;
	[DisplayName( "最終ログイン(値)" )]
	[SerializeField]
	private UILabel m_LoginValueLabel;

	[BeginGroup( "スキル情報" )]
	// リーダースキルテロップ
	[DisplayName( "リーダースキルテキスト" )]
	[SerializeField]
	private UILabel m_LeaderSkillLabel;
	[DisplayName( "リーダースキルマーキー" )]
	[SerializeField]
	private CmnMarquee m_LeaderSkillMarquee;

	// 通常スキルテロップ
	[DisplayName( "通常スキルテキスト" )]
	[SerializeField]
	private UILabel m_NormalSkillLabel;
	[DisplayName( "通常スキルマーキー" )]
	[EndGroup()]
	[SerializeField]
	private CmnMarquee m_NormalSkillMarquee;

	// データ
	Data m_Data = null;
	UIDragScrollView m_UnitIconScroll = null;
	
	/// <summary>
	/// スキル体系短縮テロップ取得
	/// </summary>
	/// <returns>The skill telop text.</returns>
	/// <param name="skill_data">Skill data.</param>
	/// <param name="is_normal_skill">If set to <c>true</c> is normal skill.</param>
	public string GetSkillTelopText(SkillData skill_data, bool is_normal_skill = false)
	{
		// Skill id 0 gives only the name. An unusable skill gives its level description. Otherwise
		// the result is name, then the level text (normal skills only), then separator 50151, then
		// the description.
		if(skill_data.Master.skill_id == 0)
		{
			return skill_data.Master.name;
		}
		else if(skill_data.CanUseSkill == false)
		{
			return skill_data.LevelMaster.description;
		}
		else
		{
			return skill_data.Master.name + ((is_normal_skill == false) ? string.Empty :  TextData.GetText( 50153, skill_data.Level )) + TextData.GetText( 50151 ) + skill_data.LevelMaster.description;
		}
	}
	
	public void OnItemShow( int index, object item, ListItemAdapter adapter )
	{
		Data data = item as Data;
		// An item that isn't a Data becomes null, so SetData returns early.
		SetData(data);
	}
	
	public void OnItemHide( int index, object item, ListItemAdapter adapter )
	{

	}

	public void OnItemRelease( int index, object item, ListItemAdapter adapter )
	{

	}
	
	public void OnCreateUnitIcon( LinkPrefab linkPrefab, GameObject create )
	{
		m_UnitIcon = create.GetComponent<CmnDetailUnitIcon>();
	}
	
	public void OnCreateEquipIcon( LinkPrefab linkPrefab, GameObject create )
	{
		m_EquipIcon = create.GetComponent<CmnItemListDisplayListItem>();
		// The equipment icon's collider is turned off as soon as the icon is created.
		if(m_EquipIcon != null) m_EquipIcon.IconCollider.enabled = false;
	}
}
