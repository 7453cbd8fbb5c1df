/*
 * Shows the player's ranking change on the result screen, using one of two label sets. Init reads
 * the result data held in ResultScene.Param. An event ranking change takes priority, a short
 * ranking change is the fallback, and with neither the whole object is hidden. Both paths use
 * DispRank to fill the before, after and separator labels, then add a point total or a countdown.
 * Play has no animation of its own and finishes by calling Skip at once.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// ランキング
/// </summary>
public class ResultEffectRanking : ResultEffectBase
{
	[BeginGroup("イベント")]
	[SerializeField][DisplayName("ベースオブジェクト")]
	GameObject m_EventBase;
	[SerializeField][DisplayName("タイトル")]
	UILabel m_EventTitleLabel;
	[SerializeField][DisplayName("変動前")]
	UILabel m_EventBeforeLabel;
	[SerializeField][DisplayName("変動後")]
	UILabel m_EventAfterLabel;
	[SerializeField][DisplayName("セパレート")]
	UILabel m_EventSepLabel;
	[SerializeField][DisplayName("ポイント")][EndGroup]
	UILabel m_EventPointLabel;
	
		
	[BeginGroup("通常")]
	[SerializeField][DisplayName("ベースオブジェクト")]
	GameObject m_NormalBase;
	[SerializeField][DisplayName("タイトル")]
	UILabel m_NormalTitleLabel;
	[SerializeField][DisplayName("変動前")]
	UILabel m_NormalBeforeLabel;
	[SerializeField][DisplayName("変動後")]
	UILabel m_NormalAfterLabel;
	[SerializeField][DisplayName("セパレート")]
	UILabel m_NormalSepLabel;	
	[SerializeField][DisplayName("残り時間タイマーテキスト")][EndGroup]
	CmnTimerText m_NormalLimitTimerText;

	public override void Init()
	{
		base.Init();
		// The event branch is checked first, so when both changes are present only the event label
		// set is shown.
		if ( ResultScene.Param.result_data.rankevent_ranking_change != null )
		{
			if ( m_EventBase != null )
			{ m_EventBase.SafeActive(true); }
			if ( m_NormalBase != null )
			{ m_NormalBase.SafeActive(false); }
			
			if ( m_EventTitleLabel != null )
			{ m_EventTitleLabel.SafeText(TextData.GetText(70043)); }
			
			DispRank(
				m_EventBeforeLabel, 
				m_EventAfterLabel, 
				m_EventSepLabel, 
				ResultScene.Param.result_data.rankevent_ranking_change
			);
			
			if ( m_EventPointLabel != null )
			{ m_EventPointLabel.SafeText(TextData.GetText(70047, ResultScene.Param.result_data.rankevent_ranking_change.after_score)); }
		}		
		else if ( ResultScene.Param.result_data.short_ranking_change != null )
		{
			if ( m_EventBase != null )
			{ m_EventBase.SafeActive(false); }
			if ( m_NormalBase != null )
			{ m_NormalBase.SafeActive(true); }
			
			if ( m_NormalTitleLabel != null )
			{ m_NormalTitleLabel.SafeText(TextData.GetText(70040)); }

			DispRank(
				m_NormalBeforeLabel, 
				m_NormalAfterLabel, 
				m_NormalSepLabel, 
				ResultScene.Param.result_data.short_ranking_change
			);
			
			// time_left is relative, so adding the current timestamp gives the absolute end time
			// the timer counts toward; for example 3600 left at timestamp 1000 gives 4600.
			if ( m_NormalLimitTimerText != null )
			{ m_NormalLimitTimerText.SetData(( ResultScene.Param.result_data.short_ranking_change.time_left + RuntimeData.CurrentTimestamp ), TextData.GetText(70045)); }
		}
		else
		{
			this.gameObject.SafeActive(false);
		}
	}
	
	private void DispRank( UILabel _before, UILabel _after, UILabel _sep, RankingRankChange _chage_data)
	{
		// Both ranks being 0 is treated like missing data, and all three labels are blanked
		// instead of showing a rank.
		if ( _chage_data == null || ( _chage_data.before_rank == 0 && _chage_data.after_rank == 0 ) )
		{
			if ( _before != null )
			{ _before.SafeText(string.Empty);}
			if ( _after != null )
			{ _after.SafeText(string.Empty); }
			if ( _sep != null )
			{ _sep.SafeText(string.Empty); }
		}
		else
		{
			AppUtil.SetRankingRankText(_chage_data.before_rank, _before);
			AppUtil.SetRankingRankText(_chage_data.after_rank, _after);
	
			if ( _sep != null )
			{ _sep.SafeText(TextData.GetText(70042)); }
		}
	}

	public override void Play()
	{
		base.Play();
		// Calling Skip right after base.Play ends this effect immediately, since it has nothing to
		// animate.
		Skip();
	}

	public override void Skip()
	{
		base.Skip();
	}
}
