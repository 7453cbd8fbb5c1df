/*
 * Dialog that lists the battle's mission scores and plays each mission's clear animation in turn.
 * SetData fills the score label groups and mission displays with their colliders off. When
 * OnOpenFinish fires, the handler starts yieldPlayAnim, which plays the displays one by one. A
 * click during playback calls SkipAnim, which skips every display not yet finished and waits for
 * them to settle. Both paths end in OnFinishAnim, which clears the playing flag, turns the center
 * button positive and re-enables colliders; until then Close and item clicks are ignored.
 */
using UnityEngine;
using System.Collections;
using VelveRix;
using System;

/// <summary>
/// リザルトミッションダイアログ
/// </summary>
public class ResultStageMissionDialog : AppDialogBase
{
	[Serializable]
	private class LabelGroup
	{
		[DisplayName("ベースオブジェクト")]
		[SerializeField]
		public GameObject base_obj;
		[DisplayName("タイトル")]
		[SerializeField]
		public UILabel title_label;
		[DisplayName("値")]
		[SerializeField]
		public UILabel value_label;
	}

	[SerializeField][DisplayName("タイトルラベル")]
	UILabel m_TitleLabel;
	[BeginGroup("今回のスコア")]
	[SerializeField][DisplayName("タイトルラベル")]
	UILabel m_ScoreTitleLabel;
	[SerializeField][DisplayName("ラベル")][EndGroup]
	LabelGroup[] m_LabelGroupList;
	[SerializeField][DisplayName("ミッションコンテンツ")]
	CmnMissionContentsDisplay[] m_ContentsList;

	CmnDialogButton m_CenterButton;

	private bool m_IsPlaying;	// 演出中フラグ
	private bool m_IsSkipping;	// スキップ中フラグ
	/// <summary>
	/// Counts the displays whose clear animation has fully finished, so the display still playing
	/// at skip time is included in the skip.
	/// </summary>
	private int m_CurrentIndex; // どこまで演出が再生されたか
	/// <summary>
	/// The enumerator is kept so SkipAnim can stop this exact coroutine.
	/// </summary>
	private IEnumerator m_YieldPlayAnim;

	protected override void Awake()
	{
		base.Awake();
		OnOpenFinish += StartEffectCoroutine;
	}

	void OnDestroy()
	{
		OnOpenFinish -= StartEffectCoroutine;
	}

	public void Update()
	{
		// Only a left press while playing and with input unlocked triggers the skip.
		if ( !DWInput.IsInputLock && Input.GetMouseButtonDown(0) && m_IsPlaying )
		{
			SkipAnim();
		}
	}

	private void StartEffectCoroutine( DialogBase _dlg )
	{
		m_YieldPlayAnim = yieldPlayAnim();
		StartCoroutine(m_YieldPlayAnim);
	}

	// セットアップ
	public void SetData( MissionContentsData[] _mission_contents, float[] _score_list )
	{
		if ( m_TitleLabel != null )
		{ m_TitleLabel.SafeText(TextData.GetText(70100)); }
		if ( m_ScoreTitleLabel != null )
		{ m_ScoreTitleLabel.SafeText(TextData.GetText(70101)); }
		for ( int i=0; i<m_LabelGroupList.Length; i++ )
		{
			if ( _mission_contents != null && _mission_contents.Length > i )
			{
				m_LabelGroupList[i].base_obj.SafeActive(true);

				int mission_type = _mission_contents[i].ContentsMissionType;
				// Score i is paired with mission i in the order the array arrives, before the sort
				// below.
				float value = _score_list[i];

				m_LabelGroupList[i].title_label.text = AppUtil.GetMissionTitleText( mission_type );
				m_LabelGroupList[i].value_label.text = AppUtil.GetMissionScoreText(mission_type, value);
			}
			else
			{
				m_LabelGroupList[i].base_obj.SafeActive(false);
			}
		}

		if ( m_ContentsList != null  )
		{
			int max = m_ContentsList.Length;
			MissionContentsData[] mission_cont = _mission_contents;
			if ( mission_cont != null )
			{ Array.Sort(mission_cont, (x,y) => { return x.ContentsMissionType - y.ContentsMissionType;}); }
			// Only as many displays as both arrays allow are filled: 3 displays and 2 missions
			// fill 2.
			max = Mathf.Clamp(max, 0, ( mission_cont == null ) ? 0 : mission_cont.Length );
			for ( int i=0; i<max; i++)
			{
				m_ContentsList[i].SetData(mission_cont[i], OnClickItem);
				m_ContentsList[i].SetColliderEnable(false);
			}
		}

		// Resets playback state so a fresh animation starts from the first display.
		m_CurrentIndex = 0;
		m_IsPlaying = false;
		m_IsSkipping = false;
	}

	public void SetColliderEnable( bool _enable )
	{
		foreach( CmnMissionContentsDisplay disp in m_ContentsList )
		{ disp.SetColliderEnable(_enable); }
	}

	// 演出開始
	private IEnumerator yieldPlayAnim()
	{
		m_IsPlaying = true;
		// 再生が終わるまで待つ
		foreach( CmnMissionContentsDisplay disp in m_ContentsList )
		{
			disp.PlayClearAnim();
			while ( disp.IsPlaying )
			{
				yield return null;
			}
			m_CurrentIndex ++;
		}

		OnFinishAnim();
		yield break;
	}

	// スキップ
	public void SkipAnim()
	{
		// Repeated clicks are ignored once a skip has started.
		if ( m_IsSkipping ) { return; }
		m_IsSkipping = true;

		if( m_YieldPlayAnim != null )
		{
			StopCoroutine(m_YieldPlayAnim);
		}
		for ( int i=m_CurrentIndex, cycle=m_ContentsList.Length; i<cycle; i++)
		{
			m_ContentsList[i].SkipAnim();
		}

		// SE停止
		AppUtil.StopCurrentSound("SE", 0);
		// SEの再生
		SEPlayer.Play("SE_SE_0050");
		// Completion is awaited in a coroutine rather than assumed, polling each remaining
		// display's IsPlaying.
		StartCoroutine(yieldWaitDisplayAnim());
	}

	private IEnumerator yieldWaitDisplayAnim()
	{
		// 再生が終わるまで待つ
		for ( int i=m_CurrentIndex, cycle=m_ContentsList.Length; i<cycle; i++)
		{
			while ( m_ContentsList[i].IsPlaying )
			{
				yield return null;
			}
		}

		OnFinishAnim();
		yield break;
	}

	void OnFinishAnim()
	{
		m_IsPlaying = false;
		// The center button starts disabled from OnCreateCenterButton and becomes usable only
		// here.
		m_CenterButton.Category = DialogButtonCategory.Positive;
		SetColliderEnable(true);
	}

#region "Clickイベント"
	/// <summary>
	/// 閉じるイベント
	/// </summary>
	public override void Close()
	{
		// アニメーション中は閉じない
		if ( m_IsPlaying ) return;
		base.Close();
	}

		/// <summary>
	/// アイテムクリック
	/// </summary>
	public void OnClickItem(MissionData _mission)
	{
		if ( m_IsPlaying ) return;
		ResultScene.Param.focus_mission = _mission;
		AppSceneBase.OpenDialog((int)ResultScene.MenuType.StageMissionDetail);
	}

	/// <summary>
	/// 中央ボタンPrefab展開
	/// </summary>
	/// <param name="linkPrefab"></param>
	/// <param name="create"></param>
	public void OnCreateCenterButton(LinkPrefab linkPrefab, GameObject create)
	{
		m_CenterButton = create.GetComponent<CmnDialogButton>();
		if ( m_CenterButton != null )
		{
			m_CenterButton.Category = DialogButtonCategory.Disable;
		}
	}
#endregion
}
