/*
 * Shows the stage, round and enemy texts, turns itself on and plays either the normal-round clip
 * or the last-round clip. Update then hides the object once the cached Animation stops playing, so
 * each SetData call gives one show-and-hide cycle. Awake must run before SetData, because it
 * caches the Animation.
 */
using UnityEngine;
using System;
using VelveRix;

public class BattleRoundDisplay : DWBehaviour
{
	[SerializeField][DisplayName("ステージタイトル")]	private UILabel m_LabelStage;		// ステージの名前
	[SerializeField][DisplayName("ラウンドテキスト")]	private UILabel m_LabelRound;		// ラウンドテキスト
	[SerializeField][DisplayName("敵テキスト")]		private UILabel m_LabelEnemy;		// 敵テキスト
	[SerializeField][DisplayName("ラウンドアニメーション")]	private AnimationClip m_RoundAnim;		// ラウンドアニメーション
	[SerializeField][DisplayName("ラストラウンドアニメーション")]	private AnimationClip m_LastRoundAnim;		// ラストラウンドアニメーション

	[System.NonSerialized]
	public Animation anim;	// アニメーション取得用

	public void Awake()
	{
		anim = GetComponent<Animation>();
	}

	public void Start()
	{
	}

	// セットアップ
	public void SetData(string stageText, string roundText, string enemyText, bool lastEnable)
	{
		m_LabelStage.SafeText(stageText);
		m_LabelRound.SafeText(roundText);
		m_LabelEnemy.SafeText(enemyText);

		// 表示
		gameObject.SetActive(true);

		if(anim != null)
		{
			// Stopping first resets any clip that is still running. If the chosen clip field is
			// null, nothing plays and the next Update hides the object at once.
			anim.Stop();
			if(lastEnable)
			{
				if(m_LastRoundAnim != null)
				{
					anim.Play(m_LastRoundAnim.name, PlayMode.StopAll);
				}
			}
			else
			{
				if(m_RoundAnim != null)
				{
					anim.Play(m_RoundAnim.name, PlayMode.StopAll);
				}
			}
		}
	}

	public void Update()
	{
		// With no Animation component the object stays visible, because this check needs anim to
		// be non-null.
		if(anim != null && !anim.isPlaying)
		{
			gameObject.SetActive(false);
		}
	}
}
