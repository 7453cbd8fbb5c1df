/*
 * Fills one stage-information panel from a StageData. The two-argument SetData writes the quest
 * name and then hands off to the one-argument SetData, which the controller also calls on its own
 * each time the focused stage changes. Every UI reference is null-checked and skipped when
 * unassigned, so a panel variant can leave fields out. Locked stages show a placeholder text in
 * place of their values and keep the mission button hidden. The bank-point bonus and the
 * ranking-event status come from the shared QuestScene.Param, not from the stage.
 */
using UnityEngine;
using System;
using VelveRix;

/// <summary>
/// ステージ情報の表示を行うクラス
/// </summary>
public class QuestStageInfoDisplay : DWBehaviour
{
	/// <summary>
	/// 値表示
	/// </summary>
	[Serializable]
	private class ValueDisplayGroup
	{
		/// <summary>
		/// 項目ラベル
		/// </summary>
		[DisplayName("項目名ラベル")]
		[SerializeField]
		private UILabel m_Subject = null;

		/// <summary>
		/// 値ラベル
		/// </summary>
		[DisplayName("値ラベル")]
		[SerializeField]
		private UILabel m_Value = null;

		/// <summary>
		/// テキスト
		/// </summary>
		public string Subject
		{
			// Write-only: the value goes straight to the label and is not stored, so it cannot be
			// read back.
			set
			{
				if (m_Subject != null)
				{
					m_Subject.SafeText(value);
				}
			}
		}

		/// <summary>
		/// テキスト
		/// </summary>
		public string Value
		{
			set
			{
				if (m_Value != null)
				{
					m_Value.SafeText(value);
				}
			}
		}
	}

	/// <summary>
	/// クエスト名
	/// </summary>
	[DisplayName("クエスト名")]
	[SerializeField]
	private UILabel m_QuestNameLabel = null;

	/// <summary>
	/// 属性アイコン
	/// </summary>
	[DisplayName("属性アイコン")]
	[SerializeField]
	private QuestAttributeIcon m_AttributeIcon = null;

	/// <summary>
	/// ステージ名
	/// </summary>
	[DisplayName("ステージ名ラベル")]
	[SerializeField]
	private UILabel m_StageName = null;

	/// <summary>
	/// ステージ説明のスクロール
	/// </summary>
	[DisplayName("ステージ説明のスクロール")]
	[SerializeField]
	private UIScrollView m_StageInfoScroll = null;

	/// <summary>
	/// ステージ説明
	/// </summary>
	[DisplayName("ラベル")]
	[SerializeField]
	private UILabel m_StageDescription = null;

	/// <summary>
	/// 消費スタミナ数
	/// </summary>
	[DisplayName("消費ポイント")]
	[SerializeField]
	private ValueDisplayGroup m_ConsumePoint = null;

	/// <summary>
	/// バトル数
	/// </summary>
	[DisplayName("ラウンド数")]
	[SerializeField]
	private ValueDisplayGroup m_BattleCount = null;

	/// <summary>
	/// 貯金ポイント
	/// </summary>
	[DisplayName("貯金ポイント")]
	[SerializeField]
	private ValueDisplayGroup m_BankPoint = null;

	/// <summary>
	/// 貯金ポイントボーナス
	/// </summary>
	[DisplayName("貯金ポイントボーナスラベル")]
	[SerializeField]
	private UILabel m_BankPointBonusLabel = null;

	/// <summary>
	/// 共鳴タイプ 
	/// </summary>
	[DisplayName("共鳴タイプ")]
	[SerializeField]
	private ValueDisplayGroup m_ResonantType = null;

	/// <summary>
	/// ハイスコア
	/// </summary>
	[DisplayName("ハイスコア")]
	[SerializeField]
	private ValueDisplayGroup m_HighScore = null;

	/// <summary>
	/// ミッションのクリア時の残り時間
	/// </summary>
	[BeginGroup("ミッションのランクアイコン")]
	[DisplayName("クリア時の残り時間")]
	[SerializeField]
	private CmnMissionRankIcon m_MissionClearLeftTimeIcon = null;

	/// <summary>
	/// ミッションの最大エナジー数
	/// </summary>
	[DisplayName("最大エナジー数")]
	[SerializeField]
	private CmnMissionRankIcon m_MissionMaxEnergyCountIcon = null;

	/// <summary>
	/// ミッションの被ダメージ回数
	/// </summary>
	[EndGroup]
	[DisplayName("被ダメージ回数")]
	[SerializeField]
	private CmnMissionRankIcon m_MissionDamageCountIcon = null;

	/// <summary>
	/// ミッションボタン
	/// </summary>
	[BeginGroup("ミッションボタン")]
	[DisplayName("ベースオブジェクト")]
	[SerializeField]
	private GameObject m_MissionButtonObj = null;

	/// <summary>
	/// ミッションボタンのテキストラベル
	/// </summary>
	[EndGroup]
	[DisplayName("テキストラベル")]
	[SerializeField]
	private UILabel m_MissionButtonText = null;

	/// <summary>
	/// イベント項目名
	/// </summary>
	[BeginGroup("イベント状況")]
	[DisplayName("項目名ラベル")]
	[SerializeField]
	private UILabel m_EventLabel = null;

	/// <summary>
	/// イベント順位
	/// </summary>
	[DisplayName("順位ラベル")]
	[SerializeField]
	private UILabel m_EventRankLabel = null;

	/// <summary>
	/// イベントポイント
	/// </summary>
	[DisplayName("ポイントラベル")]
	[EndGroup]
	[SerializeField]
	private UILabel m_EventPointLabel = null;


	/// <summary>
	/// 情報設定
	/// </summary>
	/// <param name="_quest_name"></param>
	/// <param name="_stage"></param>
	public void SetData(string _quest_name,StageData _stage)
	{
		if (m_QuestNameLabel != null)
		{
			m_QuestNameLabel.text = _quest_name;
		}

		// The quest name is written before the stage null check, so a null stage still updates the
		// name but leaves the rest of the panel as it was.
		SetData(_stage);
	}

	/// <summary>
	/// ステージ情報を設定
	/// </summary>
	/// <param name="_stage"></param>
	public void SetData(StageData _stage)
	{
		// On a null stage the panel keeps the previous stage's contents.
		if (_stage == null)
		{
			return;
		}

		//属性アイコン
		if (m_AttributeIcon != null)
		{
			m_AttributeIcon.SetData(_stage.AttributeMasterList);
		}
		
		//ステージ説明テキスト
		if (m_StageName != null)
		{
			m_StageName.SafeText(_stage.Master.name);
		}
		if (m_StageDescription != null)
		{
			// Unlocked stages show their description. Locked stages show not_open_description, or
			// text 40218 when that is null or empty.
			m_StageDescription.SafeText(
				_stage.IsUnLock ?
				_stage.Master.description :
				!string.IsNullOrEmpty(_stage.Master.not_open_description) ? _stage.Master.not_open_description : TextData.GetText(40218)
				);
		}
		//スクロール
		if (m_StageInfoScroll != null)
		{
			// Resets the scroll so a new description starts at the top instead of keeping the
			// previous stage's scroll offset.
			m_StageInfoScroll.ResetPosition();
		}



		//値群
		if (m_ConsumePoint != null)
		{
			m_ConsumePoint.Subject = TextData.GetText(40208);
			// A locked stage shows text 53000 instead of the number. The three groups below follow
			// the same rule.
			m_ConsumePoint.Value = !_stage.IsUnLock ? TextData.GetText(53000) : _stage.Master.consume_stamina.ToString();
		}
		if (m_BattleCount != null)
		{
			m_BattleCount.Subject = TextData.GetText(40209);
			m_BattleCount.Value = !_stage.IsUnLock ? TextData.GetText(53000) : _stage.Master.round_num.ToString();
		}
		if (m_BankPoint != null)
		{
			m_BankPoint.Subject = TextData.GetText(40210);
			m_BankPoint.Value = !_stage.IsUnLock ? TextData.GetText(53000) : _stage.Master.get_bank_point.ToString();
		}
		if (m_BankPointBonusLabel != null)
		{
			// Cleared first so a bonus label from an earlier stage does not stay visible when this
			// stage has no active bonus.
			m_BankPointBonusLabel.SafeText(string.Empty);

			// The bonus counts only for unlocked stages and only while end_timestamp is not
			// earlier than the current timestamp; an equal timestamp still counts as active.
			if (_stage.IsUnLock && 
					QuestScene.Param.user_bank_open_bonus != null && 
					QuestScene.Param.user_bank_open_bonus.end_timestamp >= RuntimeData.CurrentTimestamp)
			{
				// open_bonus_rate is a percentage and the result is rounded up. For example,
				// get_bank_point 25 with rate 150 gives 25 * 1.5 = 37.5, which is shown as 38.
				int bonus_bank_point = Mathf.CeilToInt(_stage.Master.get_bank_point * (QuestScene.Param.user_bank_open_bonus.open_bonus_rate / 100.0f));
				// Replaces the base value that the bank-point group wrote above, so this step must
				// run after that group.
				m_BankPoint.Value = bonus_bank_point.ToString();

				m_BankPointBonusLabel.SafeText(TextData.GetText(
					40217,
					QuestScene.Param.user_bank_open_bonus.open_bonus_rate));
			}
		}
		if (m_ResonantType != null)
		{
			m_ResonantType.Subject = TextData.GetText(40211);
			m_ResonantType.Value = !_stage.IsUnLock ? TextData.GetText(53000) : AppUtil.GetResonanceTypeName(_stage.Master.resonance_type);
		}
		if (m_HighScore != null)
		{
			// A stage with no play data shows 0. The high score is shown whether the stage is
			// locked or not.
			var high_score = _stage.PlayData == null ? 0 : _stage.PlayData.hi_score;
			m_HighScore.Subject = TextData.GetText(40200);
			m_HighScore.Value = high_score.ToString();
		}

		//クリア時の残り時間
		if (m_MissionClearLeftTimeIcon != null)
		{
			var mission_clear_left_time = _stage.GetMissionContents(MissionType.LEFT_TIME);
			// A missing mission, or one with no clear data, passes rank 0 to the icon. The two
			// icons below use the same fallback.
			var clear_rank = (mission_clear_left_time == null || mission_clear_left_time.ClearData == null) ? 0 : mission_clear_left_time.ClearData.rank;
			m_MissionClearLeftTimeIcon.SetData(clear_rank);
		}

		//最大エナジー数
		if (m_MissionMaxEnergyCountIcon != null)
		{
			var mission_stock = _stage.GetMissionContents(MissionType.MAX_ENERGY);
			var clear_rank = (mission_stock == null || mission_stock.ClearData == null) ? 0 : mission_stock.ClearData.rank;
			m_MissionMaxEnergyCountIcon.SetData(clear_rank);
		}

		//被ダメージ回数
		if (m_MissionDamageCountIcon != null)
		{
			var mission_receive_damage_count = _stage.GetMissionContents(MissionType.DAMAGE_COUNT);
			var clear_rank = (mission_receive_damage_count == null || mission_receive_damage_count.ClearData == null) ? 0 : mission_receive_damage_count.ClearData.rank;
			m_MissionDamageCountIcon.SetData(clear_rank);
		}

		//ミッションボタン
		if (m_MissionButtonObj != null)
		{
			// The mission button is active only for unlocked stages.
			m_MissionButtonObj.SafeActive(_stage.IsUnLock);
		}
		
		//ミッションボタンのテキスト
		if (m_MissionButtonText != null)
		{
			m_MissionButtonText.SafeText(TextData.GetText(40207));
		}

		// This block runs only when a ranking event is set. Otherwise the event labels keep
		// whatever text they already held.
		var event_data = QuestScene.Param.ranking_event;
		if (event_data != null)
		{
			// When the user has no entry for this event, a new RankingUser stands in, so the rank
			// and score shown are its default field values.
			var user_data = QuestScene.Param.GetRankingUserData(event_data.event_data.event_id) ?? new RankingUser();

			//項目名
			if (m_EventLabel != null)
			{
				m_EventLabel.SafeText(TextData.GetText(40212));
			}

			//順位
			if (m_EventRankLabel != null)
			{
				AppUtil.SetRankingRankText(user_data.rank, m_EventRankLabel);
				// The rank text is always written, but the label is visible only when the event
				// has ranking rewards.
				m_EventRankLabel.gameObject.SafeActive(event_data.is_ranking_reward);
			}

			//ポイント
			if (m_EventPointLabel != null)
			{
				// The user's score is formatted into text 40214.
				m_EventPointLabel.SafeText(TextData.GetText(40214, user_data.score));
			}
		}
	}
}
