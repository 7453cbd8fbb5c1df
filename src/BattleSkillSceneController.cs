/*
 * Plays a skill cut-in for one unit. SetData stores a callback and the unit index, sets the
 * bust-up texture and the skill name, then starts the Animation. Update calls the callback with
 * that index on the first frame the Animation is not playing, then clears it, so it fires at most
 * once per SetData.
 */
using UnityEngine;
using System;
using VelveRix;

/// <summary>
/// スキル発動演出用
/// </summary>
public class BattleSkillSceneController : DWBehaviour
{
	[SerializeField][DisplayName("キャラテクスチャ")]	private UITexture		m_Texture;		// テクスチャ
	[SerializeField][DisplayName("スキル名")]			private UILabel			m_SkillName;	// スキル名
	[SerializeField][DisplayName("スキルテキスト")]		private UILabel			m_SkillText;	// スキルテキスト
	[SerializeField][DisplayName("アニメーション")]		private Animation		m_Anim;			// アニメーション

	private Action<int> m_AnimEndFunc;		// アニメーションが終了したときのコールバック関数
	private int m_UnitIndex;				// アニメーションの終了時のコールバック関数の引数

	public void Awake()
	{
		// Stopped here so nothing shows until SetData starts it.
		m_Anim.Stop();	// 行動の順番があるので初めは表示させない。
	}

	/// <summary>
	/// 再生する
	/// </summary>
	public void SetData(UnitData unitData, int unitIndex, Action<int> func)
	{
		m_AnimEndFunc = func;
		m_UnitIndex = unitIndex;

		// ユニットIMG設定
		AppUtil.ChangeUnitTexture(m_Texture, unitData.ResourceName, UnitViewType.BUST_UP, UnitExpressionType.OPEN_EYES);

		// スキル設定
		if(unitData.MainEquip != null && unitData.MainEquip.NormalSkillData != null && unitData.MainEquip.NormalSkillData.Master != null)
		{
			m_SkillName.SafeText(unitData.MainEquip.NormalSkillData.Master.name);
			m_SkillText.SafeText(string.Empty);
		}
		else
		{
			m_SkillName.SafeText(string.Empty);
			m_SkillText.SafeText(string.Empty);
		}

		// 演出再生
		m_Anim.Play();
	}

	/// <summary>
	/// 再生中かどうか返す
	/// </summary>
	public bool isPlaying
	{
		get
		{
			// アニメーションが止まっていたら再生中でない
			return m_Anim.isPlaying;
		}
	}

	/// <summary>
	/// アニメーションの監視と終了時の呼び出し
	/// </summary>
	public void Update()
	{
		// This also fires in the frame after SetData if Play did not start a clip.
		if(!isPlaying)
		{
			if(m_AnimEndFunc != null)
			{
				m_AnimEndFunc(m_UnitIndex);
			}

			// 一度読んだら二度と呼ばれないように初期化
			m_AnimEndFunc = null;
		}
	}
}
