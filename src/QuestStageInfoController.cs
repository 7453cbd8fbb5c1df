using UnityEngine;
using System.Collections;
using System;
using VelveRix;

/// <summary>
/// ステージ情報の表示を行うコントローラ
/// </summary>
public class QuestStageInfoController : AppMenuBase
{
	/// <summary>
	/// ランキング情報
	/// </summary>
	[DisplayName("30分ランキング情報")]
	[SerializeField]
	private RankingInfoDisplayGroup m_ShortRankingInfo = null;

	/// <summary>
	/// ステージ情報表示(通常用)
	/// </summary>
	[DisplayName("ステージ情報表示(通常用)")]
	[SerializeField]
	private QuestStageInfoDisplay m_StageInfoDisp = null;

	/// <summary>
	/// ステージ情報表示(イベント用)
	/// </summary>
	[DisplayName("ステージ情報表示(イベント用)")]
	[SerializeField]
	private QuestStageInfoDisplay m_StageInfoDispEvent = null;

	/// <summary>
	/// ステージリスト表示
	/// </summary>
	[DisplayName("ステージリスト表示")]
	[SerializeField]
	private QuestStageListDisplay m_StageListDisp = null;

	/// <summary>
	/// 初期フォーカスインデックス
	/// </summary>
	private int m_FocusIndex = 0;

	/// <summary>
	/// カレントのステージ情報表示
	/// </summary>
	private QuestStageInfoDisplay m_CurrentStageInfoDisp = null;

	/// <summary>
	/// ランキング情報
	/// </summary>
	[Serializable]
	private class RankingInfoDisplayGroup
	{
		/// <summary>
		/// ベースオブジェクト
		/// </summary>
		[DisplayName("ベースオブジェクト")]
		[SerializeField]
		private GameObject m_Base = null;

		/// <summary>
		/// ランキング順位
		/// </summary>
		[DisplayName("ランキング順位ラベル")]
		[SerializeField]
		private UILabel m_RankingRankLabel = null;

		/// <summary>
		/// ランキング残り時間
		/// </summary>
		[DisplayName("3ランキング残り時間")]
		[SerializeField]
		private CmnTimerText m_RankingTimerText = null;

		/// <summary>
		/// 表示切替
		/// </summary>
		/// <param name="_active"></param>
		public void SafeActive(bool _active)
		{
			if(m_Base != null)
			{
				m_Base.SafeActive(_active);
			}
		}

		/// <summary>
		/// 情報設定
		/// </summary>
		/// <param name="_rank">高順位</param>
		/// <param name="_end_timestamp">終了時間</param>
		public void SetData(int _rank,int _end_timestamp)
		{
			//順位アイコン
			AppUtil.SetRankingRankText(_rank,m_RankingRankLabel);

			//ランキング終了時間
			if(null != m_RankingTimerText)
			{
				m_RankingTimerText.SetData(_end_timestamp, TextData.GetText(40216));
			}

		}
	}


	/// <summary>
	/// Awake
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		// The first scroll to the focused stage waits until the menu has finished opening. The
		// handler is removed in OnDestroy, so a destroyed controller is not called again.
		this.OnOpenFinish += StartStageFocusCoroutine;
	}

	/// <summary>
	/// 破棄
	/// </summary>
	private void OnDestroy()
	{
		// Pairs with the subscription made in Awake.
		this.OnOpenFinish -= StartStageFocusCoroutine;
	}

	/// <summary>
	/// データを設定
	/// </summary>
	/// <param name="_quest"></param>
	public void SetData(QuestData _quest,ShortRankingUser _ranking_info)
	{
		// With no quest, nothing is changed, and both stage info panels keep the state they
		// already had.
		if (_quest == null)
		{
			return;
		}

		//非表示
		if (m_StageInfoDisp != null)
		{
			// Both panels are hidden first so that only the one chosen below ends up visible, even
			// when the previous call used the other panel.
			m_StageInfoDisp.gameObject.SafeActive(false);
		}
		if (m_StageInfoDispEvent != null)
		{
			m_StageInfoDispEvent.gameObject.SafeActive(false);
		}

		//現在のステージ情報表示
		if (_quest.Master.event_type == EventQuestType.RANKING)
		{
			// RANKING quests use the event panel; every other event type uses the normal
			// panel.
			m_CurrentStageInfoDisp = m_StageInfoDispEvent;
		}
		else
		{
			m_CurrentStageInfoDisp = m_StageInfoDisp;
		}


		//ステージリスト設定
		if (m_StageListDisp != null)
		{
			m_StageListDisp.OnIndexChangedFunc = OnStageChangeFunc;
			m_StageListDisp.OnStageSelectFunc = OnStageSelectFunc;
			// The focus index is kept in a field because StartStageFocusCoroutine reads it later,
			// when the menu finishes opening.
			m_FocusIndex = GetFocusStageIdx(_quest.StageList);
			m_StageListDisp.SetData(_quest.StageList);

			//情報表示
			if(m_CurrentStageInfoDisp != null)
			{
				m_CurrentStageInfoDisp.gameObject.SafeActive(true);
				// Only this first fill passes the quest name; later focus changes update only the
				// stage part.
				m_CurrentStageInfoDisp.SetData(_quest.Master.name,_quest.StageList[m_FocusIndex]);	
			}

		}

		//短期ランキング
		if (m_ShortRankingInfo != null)
		{
			// The short ranking is hidden when no ranking data is passed, and always for
			// RANKING quests.
			if (_ranking_info == null || _quest.Master.event_type == EventQuestType.RANKING)
			{
				//非表示
				m_ShortRankingInfo.SafeActive(false);
			}
			else
			{
				//設定
				m_ShortRankingInfo.SetData(_ranking_info.rank, _ranking_info.end_timestamp);
				//表示
				m_ShortRankingInfo.SafeActive(true);
			}
		}
	}

	/// <summary>
	/// 初期フォーカスステージインデックスを取得
	/// </summary>
	/// <param name="_stage_list"></param>
	/// <returns></returns>
	private int GetFocusStageIdx(StageData[] _stage_list)
	{
		// Reuses the stage selected earlier if that stage is in this list.
		if (QuestScene.Param.select_stage != null)
		{
			for (int i = 0; i < _stage_list.Length; i++)
			{
				if (_stage_list[i].Master.stage_id == QuestScene.Param.select_stage.Master.stage_id)
				{
					// A selection that was cleared is kept. An uncleared selection is kept only
					// while this list's copy of the stage is still uncleared.
					if (QuestScene.Param.select_stage.IsClear)
					{
						//クリア済みなら選択したステージを
						return i;
					}
					else if (!_stage_list[i].IsClear)
					{
						//未クリアなら遷移時に選択したステージ
						return i;
					}
					// Stage ids are unique matches, so after a rejected match the loop stops and
					// the default rule below decides.
					break;
				}
			}
		}

		// Default rule: take the first unlocked, uncleared stage. If every unlocked stage is
		// cleared, take the last unlocked one. If none is unlocked, take 0. For example, cleared,
		// cleared, locked gives 1.
		int last_unlock_idx = 0;

		for (int i = 0; i < _stage_list.Length; i++)
		{
			if (_stage_list[i].IsUnLock)
			{
				last_unlock_idx = i;
			}

			//開放されていて未クリアのステージを順に見つけていく
			if (_stage_list[i].IsUnLock && !_stage_list[i].IsClear)
			{
				return i;
			}
		}

		//最後まで見つからなかったら最終開放ステージ
		return last_unlock_idx;
	}

	/// <summary>
	/// 初期フォーカススクロールコールチン開始
	/// </summary>
	/// <param name="_dlg"></param>
	public void StartStageFocusCoroutine(DialogBase _dlg)
	{
		// Runs from OnOpenFinish, after SetData has already filled the list.
		StartCoroutine(m_StageListDisp.yieldScroll(m_FocusIndex));
	}

	/// <summary>
	/// ステージ変更時関数
	/// </summary>
	/// <param name="_stage"></param>
	public void OnStageChangeFunc(StageData _stage)
	{
		// Stored in the scene parameters so that OnClickMissionButton acts on the stage currently
		// in focus.
		QuestScene.Param.focus_stage = _stage;

		if (m_CurrentStageInfoDisp != null)
		{
			m_CurrentStageInfoDisp.SetData(_stage);
		}
	}

	/// <summary>
	/// ステージ選択時関数
	/// </summary>
	/// <param name="_stage"></param>
	public void OnStageSelectFunc(StageData _stage)
	{
		// Stored before the helper request so the helper selection menu can read the chosen stage.
		QuestScene.Param.select_stage = _stage;

		//ヘルパー取得
		StartCoroutine(yieldOpenHelperSelect());
	}

	/// <summary>
	/// ヘルパー選択画面へ遷移するコルーチン
	/// </summary>
	/// <returns></returns>
	public IEnumerator yieldOpenHelperSelect()
	{
		QuestScene scene = SceneManager.CurrentScene as QuestScene;
		// The helper menu opens only after the helper list request coroutine has completed.
		yield return StartCoroutine(scene.RequestQuestHelperList());
		AppSceneBase.OpenMenu((int)QuestScene.MenuType.HelperSelect, true);	//戻る可
	}

	/// <summary>
	/// ミッションボタン押下時
	/// </summary>
	public void OnClickMissionButton()
	{
		// Locked stages open no mission dialog, which matches the mission button being hidden for
		// them.
		if (!QuestScene.Param.focus_stage.IsUnLock)
		{
			//押せない
			return;
		}

		AppSceneBase.OpenDialog((int)QuestScene.MenuType.StageMission);
	}

	/// <summary>
	/// 短期ランキング押下時
	/// </summary>
	public void OnClickShortRanking()
	{
		// Leaves the quest scene for the menu scene and opens the ranking info menu there.
		AppSceneBase.ChangeScene("Menu", true, (int)MenuScene.MenuType.ShortRanking);
	}
}
