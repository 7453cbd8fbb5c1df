/*
 * Drives the party selection screen shown before a quest sortie. SetData builds one list row for
 * each consecutive party that has a leader, fills the fixed labels and the helper panel, and
 * caches the user save data. Each time the adapter's index changes, IndexChangeFunc stores the
 * focused party in QuestScene.Param.select_party and updates the battle button, leader-skill
 * marquee and parameter display. The battle button runs ChangeBattleConfirm, which registers
 * callbacks on the current QuestScene and picks a warning or confirmation dialog. StartSortie then
 * sends the decision request, plays the leader's sortie voice, saves the party id as last used and
 * moves to the Battle scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VelveRix;
using UnityEngine;

public class QuestPartySelectController : AppMenuBase
{
	[SerializeField]
	[DisplayName("アダプタ")]
	private ListItemAdapter m_Adapter;

	[SerializeField]
	[DisplayName("タイトル")]
	private UILabel m_TitleLabel;

	[SerializeField]
	[BeginGroup("出撃ボタン")]
	[DisplayName("BGスプライト")]
	private UISprite m_BattleButtonSprite;

	[SerializeField]
	[DisplayName("ボタンコライダー")]
	private Collider m_BattleButtonCollider;

	[SerializeField]
	[DisplayName("出撃ボタンテキスト")]
	private UILabel m_BattleButtonText;

	[SerializeField]
	[DisplayName("ポジティブ")]
	[DrawSpriteNames("m_BattleButtonSprite",true)]
	private string m_PositiveSpriteName;

	[SerializeField]
	[DisplayName("非アクティブ")]
	[DrawSpriteNames("m_BattleButtonSprite", true)]
	[EndGroup]
	private string m_DisableSpriteName;

	[SerializeField]
	[DisplayName("パーティ名")]
	private UILabel m_PartyNameLabel;

	[SerializeField]
	[DisplayName("スキル表示")]
	private CmnSkillInfoDisplay m_SkillDisp;

	[SerializeField]
	[DisplayName("消費ポイントテキスト")]
	private UILabel m_ConsumePointText;

	[SerializeField]
	[DisplayName("スキルマーキー")]
	private CmnMarquee m_Marquee;

	[SerializeField]
	[DisplayName("パラメータ表示(Link)")]
	private CmnParamDisplay m_ParamDisp;

	[SerializeField]
	[DisplayName("助っ人表示(Link)")]
	private CmnFriendListItem m_HelperDisp;

	[SerializeField]
	[DisplayName("助っ人空表示TopObj")]
	private GameObject m_HelperEmptyTopObj;

	/// <summary>
	/// Save data cached at the end of SetData and null before that. YieldAdapterActiveFunc reads
	/// lastUsePartyId from it to choose the first row, and yieldChangeBattle writes the chosen
	/// party id back and saves it.
	/// </summary>
	private SDUserData m_SDUserData;

	/// <summary>
	/// Awake
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		if (m_Adapter != null)
		{
			m_Adapter.OnIndexChanged += IndexChangeFunc;
			m_Adapter.OnCreated += OnListItemCreateFunc;

			// If the adapter already holds items, its creation event was raised before these
			// subscriptions, so the handler is run by hand to do the initial scroll and selection.
			if (m_Adapter.ItemCount > 0)
			{
				OnListItemCreateFunc();
			}
		}
	}

	/// <summary>
	/// 破棄
	/// </summary>
	private void OnDestroy()
	{
		if (m_Adapter != null)
		{
			m_Adapter.OnIndexChanged -= IndexChangeFunc;
			m_Adapter.OnCreated -= OnListItemCreateFunc;
		}
	}

	/// <summary>
	/// アダプタ生成時のコールバック関数
	/// </summary>
	public void OnListItemCreateFunc()
	{
		StartOrStackCoroutine(YieldAdapterActiveFunc());
	}

	public IEnumerator YieldAdapterActiveFunc()
	{
		// The code below runs only at the end of the current frame. So when Create was called from
		// SetData, m_SDUserData has already been assigned by then.
		yield return new WaitForEndOfFrame();

		if (m_SDUserData != null)
		{
			// Party ids start at one and adapter indices at zero: lastUsePartyId 3 scrolls to
			// index 2. With only 2 rows (ItemCount 2 is not greater than 2), the list falls back
			// to index 0.
			int select_index = m_SDUserData.user.lastUsePartyId - 1;
			m_Adapter.Scroll((m_Adapter.ItemCount > select_index) ? select_index : 0);
		}

		// Called even when no scroll happened, so the button, marquee and parameter display match
		// the row the adapter currently points at.
		IndexChangeFunc();
	}

	/// <summary>
	/// データをセットする
	/// </summary>
	/// <param name="_party_list"></param>
	public void SetData(PartyData[] _party_list)
	{
		// These ParamData settings are made before the null check, so they apply even when no
		// party list is given.
		ParamData.CurrentResonanceType = QuestScene.Param.select_stage.Master.resonance_type;
		ParamData.EnhanceEnabled = true;

		if (_party_list == null)
		{
			return;
		}

		var item_list = new List<CmnPartyListItem.Data>();

		// Rows stop at the first missing party or the first party whose first unit slot is empty.
		// With parties [A, B without leader, C], only A is listed and C is never reached.
		for (int i = 0; i < PartyConst.MAX_PARTY_NUM; ++i)
		{
			if (_party_list == null || _party_list.Length <= i || _party_list[i].UnitList == null || _party_list[i].UnitList[0] == null)
			{
				break;
			}

			var data = new CmnPartyListItem.Data();
			data.party_data = (_party_list != null && _party_list.Length > i) ? _party_list[i] : null;
			if (data.party_data != null)
			{
				// Parameters are recalculated before the row data reaches the adapter and, through
				// IndexChangeFunc, the parameter display.
				data.party_data.CalcParams(true);
			}
			data.unit_long_press_func = new Action<UnitData>(PartyUnitLongPressFunc);

			item_list.Add(data);
		}

		// With no usable party, the method returns before the labels are filled and before
		// m_SDUserData is cached, so the last-used party is not restored.
		if (item_list.Count <= 0)
		{
			return;
		}

		if (m_Adapter != null)
		{
			m_Adapter.Create(item_list.ToArray());
		}

		if (m_TitleLabel != null)
		{
			m_TitleLabel.SafeText(TextData.GetText(40600));
		}

		if (m_BattleButtonText != null)
		{
			m_BattleButtonText.SafeText(TextData.GetText(40603));
		}

		if (m_SkillDisp != null)
		{
			m_SkillDisp.SetData(null, null, false, false);
		}

		if (m_ConsumePointText != null)
		{
			// Shows the same consume_stamina value that ChangeBattleConfirm compares with current
			// stamina. It shows 0 when no stage is selected.
			int point = QuestScene.Param.select_stage == null ? 0 : QuestScene.Param.select_stage.Master.consume_stamina;
			m_ConsumePointText.SafeText(TextData.GetText(40604, point));
		}

		if (m_HelperDisp != null)
		{
			// The helper row and the empty placeholder are switched as a pair, so only one of them
			// is shown.
			if (QuestScene.Param.select_helper == null)
			{
				m_HelperDisp.gameObject.SafeActive(false);
				m_HelperEmptyTopObj.SafeActive(true);
			}
			else
			{
				m_HelperDisp.gameObject.SafeActive(true);

				var make_data = new CmnFriendListItem.Data();
				make_data.friend_data = QuestScene.Param.select_helper;
				make_data.view_type = CmnFriendListItem.ViewType.QUEST_HELPER_VIEW;
				// Tapping the helper's unit opens the helper detail dialog through
				// FriendUnitDetailFunc; long press is turned off for the helper.
				make_data.unit_click_func = FriendUnitDetailFunc;
				make_data.unit_long_press_func = null;

				m_HelperDisp.SetData(make_data);

				m_HelperEmptyTopObj.SafeActive(false);
			}
		}

		m_SDUserData = SaveDataAccessor<SDUserData>.Data;
	}

    /// <summary>
    /// インデックス変更関数
    /// </summary>
    public void IndexChangeFunc()
    {
        if (m_Adapter == null)
        {
            return;
        }

        // The adapter's current index picks the row. A row without data of this type only disables
        // the battle button.
        CmnPartyListItem.Data data = m_Adapter.GetItem<CmnPartyListItem.Data>(m_Adapter.Index);

        if (data != null)
        {
            // A party counts as usable only when its first unit slot is filled, the same test
            // OnClickBattleButton repeats before a sortie.
            if (data.party_data != null &&
                data.party_data.UnitList != null &&
                data.party_data.UnitList[0] != null)
            {
                // クエスト用パーティを保存
                QuestScene.Param.select_party = data.party_data;

                // 出撃ボタンのアクティブ表示を変更
                setBattleButtonActive(true);

                //リーダースキルにスキル説明を設定
                if (data.party_data.UnitList[0].LeaderSkillData.Master.skill_id == 0)
                {
                    // A skill_id of 0 shows only the skill name. A skill that cannot be used shows
                    // only its level description. Otherwise name, separator text and description
                    // are joined into one telop.
                    m_Marquee.SetTelop(data.party_data.UnitList[0].LeaderSkillData.Master.name);
                }
                else if (!data.party_data.UnitList[0].LeaderSkillData.CanUseSkill)
                {
                    m_Marquee.SetTelop(data.party_data.UnitList[0].LeaderSkillData.LevelMaster.description);
                }
                else
				{
                    m_Marquee.SetTelop(string.Format("{0}{1}{2}",
														data.party_data.UnitList[0].LeaderSkillData.Master.name,
														TextData.GetText(50151),
														data.party_data.UnitList[0].LeaderSkillData.LevelMaster.description)
												);
                }
            }
            else
            {
                setBattleButtonActive(false);
            }

            if (m_PartyNameLabel != null)
            {
				m_PartyNameLabel.SafeText(data.party_data == null ? string.Empty : data.party_data.Formation.PartyName);
			}

			if (m_ParamDisp != null)
			{
				// With a helper that has a leader unit, a temporary PartyData is built from the
				// party's units plus the helper's leader at the end. For example, 5 units give a
				// 6-slot array with the helper at index 5. The stored party itself is left
				// unchanged.
				if (QuestScene.Param.select_helper != null && QuestScene.Param.select_helper.LeaderUnit != null)
				{
					// 助っ人を含める
					UnitData[] base_unit_list = new UnitData[data.party_data.UnitList.Length + 1];
					data.party_data.UnitList.CopyTo(base_unit_list, 0);
					base_unit_list[base_unit_list.Length - 1] = QuestScene.Param.select_helper.LeaderUnit;
					PartyData make_data = new PartyData(data.party_data.Formation, data.party_data.MemberList, base_unit_list);
					m_ParamDisp.SetData(make_data);
				}
				else
				{
					m_ParamDisp.SetData(data.party_data);
				}
			}
        }
        else
        {
            setBattleButtonActive(false);
        }
    }

	/// <summary>
	/// パラメータ表示
	/// </summary>
	/// <param name="linkPrefab"></param>
	/// <param name="create"></param>
	public void OnCreateParamDisplay(LinkPrefab linkPrefab, GameObject create)
	{
		// The parameter display is created at runtime by a LinkPrefab, and this callback points
		// the serialized field at the new component.
		m_ParamDisp = create.GetComponent<CmnParamDisplay>();
	}

	public void OnCreateHelperDisplay(LinkPrefab linkPrefab, GameObject create)
	{
		m_HelperDisp = create.GetComponent<CmnFriendListItem>();
		if (m_HelperDisp != null)
		{
			// Only the BoxCollider on the helper item's root object is switched off; colliders on
			// child objects are left as they are.
			BoxCollider box_col = m_HelperDisp.gameObject.GetComponent<BoxCollider>();
			if (box_col != null)
			{
				box_col.enabled = false;
			}
		}
	}

	/// <summary>
	/// パーティ対象のユニット長押し処理
	/// </summary>
	/// <param name="_unit"></param>
	public void PartyUnitLongPressFunc(UnitData _unit)
	{
		if (_unit == null)
		{
			return;
		}

		// focus_unit is assigned before the dialog opens, so it is already set when the CharaInfo
		// menu is shown.
		QuestScene.Param.focus_unit = _unit;

		AppSceneBase.OpenDialog((int)QuestScene.MenuType.CharaInfo);
	}

	/// <summary>
	/// 助っ人のユニット詳細表示
	/// </summary>
	/// <param name="_friend"></param>
	public void FriendUnitDetailFunc(PersonDataGroup _friend)
	{
		QuestScene.Param.focus_unit = _friend.LeaderUnit;

		AppSceneBase.OpenDialog((int)QuestScene.MenuType.HelperInfo);
	}

    /// <summary>
    /// パーティ編成ボタン押下
    /// </summary>
    public void OnClickFormationButton()
    {
        // パーティ編成シーンへ
		PartyScene.PartySceneParam party_param = new PartyScene.PartySceneParam();
		// Relies on select_party having been set by IndexChangeFunc; its party id tells the Party
		// scene which party to open.
		party_param.select_party_id = QuestScene.Param.select_party.Formation.party_id;
		party_param.param_enhance_enabled = true;	// 強化ボタンを有効にする
		AppSceneBase.ChangeScene("Party", true, (int)PartyScene.MenuType.Formation, party_param);
    }

	/// <summary>
	/// 装備変更ボタン押下
	/// </summary>
	public void OnClickChangeEquipButton()
	{
		PartyScene.PartySceneParam party_param = new PartyScene.PartySceneParam();
		// Same as OnClickFormationButton, except that the Party scene opens on the equipment
		// unit-select menu.
		party_param.select_party_id = QuestScene.Param.select_party.Formation.party_id;
		party_param.param_enhance_enabled = true;
		AppSceneBase.ChangeScene("Party", true, (int)PartyScene.MenuType.EquipUnitSelect, party_param);
	}

	/// <summary>
	/// 戦闘ボタン
	/// </summary>
	public void OnClickBattleButton()
	{
		// The usability test is repeated here because select_party stays null if no usable party
		// was ever focused.
		if (QuestScene.Param.select_party == null ||
			QuestScene.Param.select_party.UnitList == null ||
			QuestScene.Param.select_party.UnitList[0] == null)
		{
			// 戦闘用パーティの設定が行われていないので何もできない
			return;
		}

		// 出撃前警告ダイアログを表示する
		ChangeBattleConfirm();
	}

	/// <summary>
	/// 戦闘前警告ダイアログ確認押下
	/// </summary>
	public void ChangeBattleConfirm()
	{
		QuestScene scene = SceneManager.CurrentScene as QuestScene;
		// Stores this method and StartSortie on the current QuestScene as its callbacks for the
		// dialogs opened below.
		scene.ChangeBattleConfirmFunc = ChangeBattleConfirm;
		scene.SortieFunc = StartSortie;

		// Checks run in order and only the first match opens a dialog. The first branch needs
		// stamina above its maximum yet below the cost (maximum 20, current 25, cost 30). Current
		// 10 against cost 15 falls to the second branch. With enough stamina, 101 equipment
		// against a limit of 100 opens the overflow dialog.
		if (RuntimeData.CurrentStamina > RuntimeData.MaxStamina && 
			RuntimeData.CurrentStamina < QuestScene.Param.select_stage.Master.consume_stamina)
		{
			// 戦闘回復アイテム使用確認ダイアログ
			AppSceneBase.OpenDialog((int)QuestScene.MenuType.StaminaShortage);
		}
		else if (RuntimeData.CurrentStamina < QuestScene.Param.select_stage.Master.consume_stamina)
		{
			// ダイヤ回復警告ダイアログ
			AppSceneBase.OpenDialog((int)QuestScene.MenuType.PointRecovery);
		}
		else if (QuestScene.Param.equip_quantity.max < QuestScene.Param.equip_quantity.num ||
				 QuestScene.Param.unit_quantity.max < QuestScene.Param.unit_quantity.num)
		{
			// 袋溢れ警告ダイアログ
			AppSceneBase.OpenDialog((int)QuestScene.MenuType.PossessExtend);
		}
		else
		{
			// 戦闘出撃確認ダイアログ
			AppSceneBase.OpenDialog((int)QuestScene.MenuType.SortieConfirm);
		}
	}

	/// <summary>
	/// 戦闘開始ボタン押下
	/// </summary>
	public void StartSortie()
	{
		// The requests and scene change run as a coroutine on this component.
		StartCoroutine(yieldChangeBattle());
	}

	/// <summary>
	/// 戦闘シーンに遷移
	/// </summary>
	public IEnumerator yieldChangeBattle()
	{
		QuestScene scene = SceneManager.CurrentScene as QuestScene;
		bool is_error = false;
		// The decision request reports through this callback. A failure sets is_error and ends the
		// coroutine before any voice, save or scene change.
		Action<bool> callback = delegate(bool success)
		{
			is_error = !success;
		};

		// A quest_type outside 1 to 4 sends no request, leaves is_error false and goes on to the
		// voice and the scene change.
		switch (QuestScene.Param.quest_type)
		{
			case 1:		// クエスト
			{
				yield return StartCoroutine(scene.RequestQuestNormalDecision(callback));
			}
			break;
			case 2:		// 強行クエスト
			{
				yield return StartCoroutine(scene.RequestQuestForceDecision(callback));
			}
			break;
			case 3:		// イベント
			{
				yield return StartCoroutine(scene.RequestQuestEventDecision(callback));
			}
			break;
			case 4:		// ランキングイベント
			{
				yield return StartCoroutine(scene.RequestQuestRankingEventDecision(callback));
			}
			break;
		}

		if (is_error)
		{
			yield break;
		}

		//出撃時ボイス
		int item_id = QuestScene.Param.select_party.UnitList[0].InventoryData.item_id;
		// The leader's item id selects the voice. When there is none, the current voice is not
		// stopped.
		UnitVoiceMaster voice_master = MasterDataManager.GetUnitVoiceMaster(item_id, 64);	//出撃時固定
		if (voice_master != null)
		{
			AppUtil.StopCurrentSound("VOICE", 0.3f);
			VoicePlayer.Play(voice_master.resource);
		}

		if (m_SDUserData != null)
		{
			// YieldAdapterActiveFunc turns this saved id back into a row index (id minus one) the
			// next time this screen is built.
			m_SDUserData.user.lastUsePartyId = QuestScene.Param.select_party.Formation.party_id;
            SaveDataAccessor<SDUserData>.Data = m_SDUserData;
			SaveDataAccessor.Save(typeof(SDUserData));
		}

		// ここまで来たら戦闘シーンへ遷移
		AppSceneBase.ChangeScene("Battle", true);
	}

	/// <summary>
	/// 出撃ボタンのアクティブ表示を変更
	/// true のときアクティブ状態を表示、false のとき非アクティブ状態を表示する
	/// </summary>
	public void setBattleButtonActive(bool enabled)
	{
		string sprite_name = null;
		if (enabled)
		{
			sprite_name = m_PositiveSpriteName;
		}
		else
		{
			sprite_name = m_DisableSpriteName;
		}

		// The sprite and the collider are switched together, so a disabled button both looks
		// inactive and takes no taps.
		if (null != m_BattleButtonSprite)
		{
			m_BattleButtonSprite.spriteName = sprite_name;
		}

		if (null != m_BattleButtonCollider)
		{
			m_BattleButtonCollider.enabled = enabled;
		}
	}
}
