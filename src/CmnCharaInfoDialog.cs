/*
 * Fills a character detail dialog from a UnitData: title, closeness icon, name, full-body texture,
 * and a list of four rows (parameters, equipment, skills, description). Whether the unit is the
 * player's own gates the voice and SNS buttons, the friendship popup, control of the character
 * view and the row buttons. Voice lines are grouped in tiers, and SetData unlocks one tier per
 * closeness level; the voice button then cycles through the unlocked ids. Button and popup objects
 * arrive through the link-prefab callbacks, so SetData only configures the ones already assigned.
 * Close restores the status view and scroll position and stops voice playback before the base
 * close.
 */
using UnityEngine;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// キャラクター情報ダイアログ
/// </summary>
public class CmnCharaInfoDialog : AppDialogBase
{
	[SerializeField][DisplayName("タイトルラベル")]	private UILabel m_TitleLabel;
	[SerializeField][DisplayName("好感度スプライト")]	private UISprite m_ClosenessSprite;
	[SerializeField][DisplayName("メンバー名")]	private UILabel m_NameLabel;
	[SerializeField][DisplayName("全身絵テクスチャ")]	private UITexture m_CharaTex;
	[SerializeField][DisplayName("キャラ操作")] private CharacterViewController m_CharaController;
	[SerializeField][DisplayName("アダプタ")] private ListItemAdapter m_Adapter;
	[SerializeField][DisplayName("ステータスのベースオブジェクト")]	private GameObject m_StatusBaseObj;
	
	/// <summary>
	/// Toggled by OnChangeStatusView. ON shows the status panel; OFF hides it and lets the owner
	/// operate the character view.
	/// </summary>
	private StatusViewType m_CurrentStatusViewType = StatusViewType.ON;
	
	private UnitData m_Unit = null;
	private bool m_IsMine = false;
	private GameObject m_ButtonVoiceObj = null;
	private GameObject m_ButtonSNSObj = null;
	private CmnFriendshipPopup m_FriendshipPopup = null;
	
	/// <summary>
	/// Holds five tiers of three voice ids each, and a new array is built on every read. The first
	/// id of tier 0 also decides whether the voice button is shown.
	/// </summary>
	private int[][] SampleVoiceList
	{
		get
		{
			return new int[][]
			{
				new int[]{6, 7, 8}, new int[]{9, 10, 11}, new int[]{12, 13, 14}, new int[]{15, 16, 17}, new int[]{18, 19, 20}
			};
		}
	}
	private List<int> UseVoiceIdList = null;
	/// <summary>
	/// Index into UseVoiceIdList that is advanced before playing and is not reset by SetData.
	/// </summary>
	private int m_CurrentVoiceIndex = 0;
	/// <summary>
	/// Counts voice plays that have been requested but whose load callback has not run yet; SetData
	/// resets it to 0.
	/// </summary>
	private int m_LoadingVoiceCount = 0;
	
	public void SetData(string _title, UnitData _unit, bool _is_mine)
	{
		// A null unit leaves all state and UI from any previous call unchanged.
		if (_unit == null)
		{
			return;
		}
		this.m_Unit = _unit;
		this.m_IsMine = _is_mine;
		
		this.m_CurrentStatusViewType = StatusViewType.ON;
		if (this.m_StatusBaseObj != null)
		{
			m_StatusBaseObj.SafeActive(true);
		}
		
		if (this.m_TitleLabel != null)
		{
			this.m_TitleLabel.SafeText(_title);
		}
		
		if (this.m_ClosenessSprite != null)
		{
			m_ClosenessSprite.ChangeClosenessIconSprite( _unit.ClosenessLevel );
		}
		if (this.m_NameLabel != null)
		{
			this.m_NameLabel.SafeText(_unit.Master.name);
		}
		if (this.m_CharaTex != null)
		{
			AppUtil.ChangeUnitTexture
			(
				this.m_CharaTex,
				_unit.ResourceName,
				UnitViewType.FULL,
				UnitExpressionType.OPEN_EYES
			);
		}
		if (this.m_CharaController != null)
		{
			this.m_CharaController.Reset();
			this.m_CharaController.Enable = false;
		}
		
		// Checks only whether a master entry exists for the first sample voice id; without one,
		// the voice button stays hidden at any closeness level.
		UnitVoiceMaster unit_voice_master = MasterDataManager.GetUnitVoiceMaster(m_Unit.Master.item_id, this.SampleVoiceList[0][0]);
		bool can_play_voice = ( unit_voice_master != null );
		if (this.m_ButtonVoiceObj != null)
		{
			this.m_ButtonVoiceObj.SafeActive(this.m_IsMine && can_play_voice);
		}
		if (this.m_ButtonSNSObj != null)
		{
			this.m_ButtonSNSObj.SafeActive(this.m_IsMine);
		}
		if (this.m_FriendshipPopup != null)
		{
			this.m_FriendshipPopup.SetData(this.m_Unit);
			this.m_FriendshipPopup.gameObject.SafeActive(false);
		}
		
		this.UseVoiceIdList = new List<int>();
		// Unlocks one tier per closeness level. Level 2 adds tiers 0 and 1, giving ids 6 to 11,
		// and level 5 or above adds all 15. Level 0 leaves the list empty, so OnClickVoiceButton
		// does nothing.
		for (int i = 0, max = this.SampleVoiceList.Length; i < max; i++)
		{
			if (i >= this.m_Unit.ClosenessLevel)
			{
				break;
			}
			
			this.UseVoiceIdList.AddRange(this.SampleVoiceList[i]);
		}
		
		this.m_LoadingVoiceCount = 0;
		
		CmnCharaInfoListItem.ViewType[] view_types = new CmnCharaInfoListItem.ViewType[]
		{
			CmnCharaInfoListItem.ViewType.PARAM,
			CmnCharaInfoListItem.ViewType.EQUIP,
			CmnCharaInfoListItem.ViewType.SKILL,
			CmnCharaInfoListItem.ViewType.DESCRIPTION,
		};
		
		
		// The left (equip change) button is shown only for the owner while the Party scene is on a
		// formation menu; the right (equip category) button is shown for any owned unit.
		bool is_formation_scene = false;
		if ( SceneManager.CurrentSceneName == "Party" )
		{
			if ( (PartyScene.Param.current_menutype == PartyScene.MenuType.Formation)
					|| (PartyScene.Param.current_menutype == PartyScene.MenuType.FormationTop)
				)
			{
				is_formation_scene = true;
			}
		}
		
		var create_list_item_num = view_types.Length;
		var create_list_item_data_array = new CmnCharaInfoListItem.Data[create_list_item_num];
		
		for (int i = 0; i < create_list_item_num; i++)
		{
			var charaInfoListItem_data = new CmnCharaInfoListItem.Data();
			charaInfoListItem_data.type	= view_types[i];
			charaInfoListItem_data.unit	= _unit;
			charaInfoListItem_data.left_button_func	= this.EquipChangeFunc;
			charaInfoListItem_data.right_button_func	= this.EquipCategoryFunc;
			charaInfoListItem_data.is_left_button_visible	= is_formation_scene && this.m_IsMine;
			charaInfoListItem_data.is_right_button_visible	= this.m_IsMine;
			create_list_item_data_array[i]	= charaInfoListItem_data;
		}
		
		if (this.m_Adapter != null)
		{
			this.m_Adapter.Clear();
			this.m_Adapter.Create(create_list_item_data_array);
		}
	} // SetData()
	
	/// 画面切り替え
	public void OnChangeStatusView()
	{
		this.m_CurrentStatusViewType = (m_CurrentStatusViewType == StatusViewType.ON) ? StatusViewType.OFF : StatusViewType.ON;
		if (this.m_StatusBaseObj != null)
		{
			m_StatusBaseObj.SafeActive(m_CurrentStatusViewType == StatusViewType.ON);
		}
		if (this.m_CharaController != null)
		{
			// The character view can be operated only while the status panel is hidden and only
			// for the owner's unit.
			this.m_CharaController.Enable = this.m_IsMine && (m_CurrentStatusViewType == StatusViewType.OFF);
		}
	} // OnChangeStatusView()
	
	public void OnClickVoiceButton()
	{
		if (this.m_Unit == null || this.UseVoiceIdList.Count == 0)
		{
			return;
		}
		
		// Wraps to 0 after the last id. With ids 6 to 11 (six entries) and the index at 5, the
		// next click plays index 0, which is id 6.
		this.m_CurrentVoiceIndex = (this.m_CurrentVoiceIndex + 1 >= this.UseVoiceIdList.Count) ? 0 : this.m_CurrentVoiceIndex + 1;
		int voice_id = this.UseVoiceIdList[this.m_CurrentVoiceIndex];
		
		var unit_voice_master = MasterDataManager.GetUnitVoiceMaster(this.m_Unit.Master.item_id, voice_id);
		if (unit_voice_master != null)
		{
			float fadeout_sec = 0.3f;
			AppUtil.StopCurrentSound("VOICE", fadeout_sec);
			
			// In the load callback, a count still above zero means a newer request is pending, so
			// this sound fades out. For example, two quick clicks raise the count to 2; the first
			// callback drops it to 1 and fades its sound, and the second drops it to 0 and keeps
			// playing.
			this.m_LoadingVoiceCount++;
			
			VoicePlayer.Play(unit_voice_master.resource, 1.0f, 1.0f, (snd)=>
			{
				this.m_LoadingVoiceCount--;
				if (this.m_LoadingVoiceCount > 0)
				{
					snd.FadeOut(fadeout_sec);
				}
			});
		}
	} // OnClickVoiceButton()
	
	/// 閉じる処理
	public override void Close()
	{
		// Shows the status panel again and scrolls the list to the top, so the next open starts in
		// the default view.
		if (this.m_StatusBaseObj != null)
		{
			m_StatusBaseObj.SafeActive(true);
		}
		
		if (this.m_Adapter != null)
		{
			this.m_Adapter.Scroll(0);
		}
		
		AppUtil.StopCurrentSound("VOICE", 1.0f);
		
		base.Close();
	}
	
	
	/// 装備変更ボタン
	public void EquipChangeFunc(UnitData _unit)
	{
		// Opens the Party scene focused on this unit's inventory slot, then closes through the
		// base Close. That call skips this class's Close override, so the reset and sound stop
		// there do not run.
		var param = new PartyScene.PartySceneParam();
		param.focus_unit_slot_no = _unit.InventoryData.slot_no;
		param.param_enhance_enabled = ParamData.EnhanceEnabled;
		AppSceneBase.ChangeScene("Party", true, 4, param);
		
		base.Close();
	} // EquipChangeFunc()
	
	
	/// 装備カテゴリーボタン
	public void EquipCategoryFunc(UnitData _unit)
	{
		AppSceneBase.CommonMenuManager.OpenEquipCategoryDialog(_unit, true);
	} // EquipCategoryFunc()
	
	/// 絆レベルダイアログ開く
	public void OnPressFriendship()
	{
		// Press and release form a pair, so the popup is visible only while held and only for
		// owned units.
		if (this.m_IsMine && this.m_FriendshipPopup != null)
		{
			this.m_FriendshipPopup.gameObject.SafeActive(true);
		}
	}
	
	/// 絆レベルダイアログ閉じる
	public void OnReleaseFriendship()
	{
		if (this.m_IsMine && this.m_FriendshipPopup != null)
		{
			this.m_FriendshipPopup.gameObject.SafeActive(false);
		}
	}
	
	// 以下、リンクプレハブ生成後の処理
	public void OnCreateVoiceButton(LinkPrefab linkPrefab, GameObject create)
	{
		this.m_ButtonVoiceObj = create;
	}
	
	public void OnCreateSNSButton(LinkPrefab linkPrefab, GameObject create)
	{
		this.m_ButtonSNSObj = create;
	}
	
	public void OnCreateFriendshipPopup(LinkPrefab linkPrefab, GameObject create)
	{
		this.m_FriendshipPopup = create.GetComponent<CmnFriendshipPopup>();
	}

	// 画面切り替え種別
	private enum StatusViewType
	{
		ON,
		OFF,
	}
} // class CmnCharaInfoDialog
