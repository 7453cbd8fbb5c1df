/*
 * Plays the gacha reveal animation: SetData maps prizes onto the orb slots, works out the highest
 * rarity, and switches the free or paid background art. The animator reads that rarity when the
 * object is enabled. Animation events then call OnStartAnimation, StartOrbAnimation, OnCreateOrb
 * and EndAnimation. A tap or the animation end calls Finish once, which stops sound and opens the
 * next menu. m_IsFinish is shared by all these paths, so sounds started through
 * PlaySEWithFinishCheck are stopped once the screen has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelveRix;

/// <summary>
/// ガチャ獲得演出
/// </summary>
public class GachaMovieController : AppMenuBase
{
	/// <summary>
	/// Used only by the inspector debug settings, which override the payment type and rarity in
	/// SetData.
	/// </summary>
	public enum DebugPaymentType
	{
		Free,
		Charge,
	}
	
	[DisplayName("Animator")]
	[SerializeField]
	private Animator m_Animator;
	
	[SerializeField]
	[DisplayName("オーブbase")]
	private GameObject m_OrbBase;
	
	[SerializeField]
	[DisplayName("オーブリスト")]
	private OrbGroup[] m_OrbList;
	
	[DisplayName("背景テクスチャ")]
	[SerializeField]
	private UITexture m_BackTexture;
	
	[DisplayName("本スプライト")]
	[SerializeField]
	private UISprite m_BookSprite;
	
	[DisplayName("無料ガチャ用スプライトリスト")]
	[SerializeField]
	private UISprite[] m_FreeSpriteList;
	[SerializeField]
	[DisplayName("有料ガチャ用スプライトリスト")]
	private UISprite[] m_ChageSpriteList;
	
	[SerializeField]
	[DisplayName("確認用機能 ON/OFF")]
	[BeginGroup("ガチャ演出確認用機能")]
	private bool m_DebugMode = false;
	
	[SerializeField]
	[DisplayName("無料/有料")]
	private DebugPaymentType m_Debug_PaymentMode;
	[SerializeField]
	[DisplayName("景品の最大レアリティ")]
	[EndGroup]
	private int m_Debug_MaxRarity = 1;
	
	private GachaPrizeData[] m_PrizeList;
	
	/// <summary>
	/// Highest rarity among the prizes that got an orb; it chooses the animator branch and the
	/// start sound.
	/// </summary>
	private int m_MaxRarity;
	
	/// <summary>
	/// Set by Finish and cleared by SetData; it stops the finish step running twice and blocks
	/// later sound and orb steps.
	/// </summary>
	private bool m_IsFinish = false;
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		// The animator receives whatever m_MaxRarity holds when the object is enabled, so it
		// depends on SetData having run before that.
		SetAnimator();
	}
	
	/// <summary>
	/// 景品セット
	/// </summary>
	/// <param name="_list"></param>
	public void SetData(GachaPrizeData[] _list,bool _is_free = false)
	{
		m_PrizeList = _list;
		
		// 最大レアリティ調査
		m_MaxRarity = 0;
		// Prizes map to orbs by index, and orbs beyond the prize count get null, which hides them.
		// Prizes beyond the orb count get no orb and do not affect m_MaxRarity.
		for (int i = 0; i < m_OrbList.Length; i++)
		{
			if (i < m_PrizeList.Length)
			{
				m_OrbList[i].Orb.SetData(m_PrizeList[i]);
				if (m_PrizeList[i].Master.rarity > m_MaxRarity)
				{
					m_MaxRarity = m_PrizeList[i].Master.rarity;
				}
			}
			else
			{
				m_OrbList[i].Orb.SetData(null);
			}
		}
		
		// デバッグ用
		if (m_DebugMode)
		{
			_is_free = m_Debug_PaymentMode == DebugPaymentType.Free;
			m_MaxRarity = m_Debug_MaxRarity;
		}
		
		// オーブの表示順番を設定する
		OrbGroup[] sort_list = (OrbGroup[])m_OrbList.Clone();
		// Selection sort on a shallow copy by base scale x, smallest first, so larger orbs receive
		// higher depth. For example, scales 1.2, 0.8 and 1.0 get depths 2, 0 and 1.
		for (int i = 0; i < sort_list.Length - 1; i++)
		{
			for (int j = i + 1; j < sort_list.Length; j++)
			{
				if (sort_list[i].Base.transform.localScale.x > sort_list[j].Base.transform.localScale.x)
				{
					OrbGroup tmp = sort_list[i];
					sort_list[i] = sort_list[j];
					sort_list[j] = tmp;
				}
			}
		}
		for (int i = 0; i < sort_list.Length; i++)
		{
			sort_list[i].Orb.SetDepth(i);
		}
			
		// ベースオブジェクトを非表示
		if ( m_OrbBase != null )
		{
			m_OrbBase.SafeActive(false);
		}
		
		// 背景テクスチャ
		if (m_BackTexture != null)
		{
			AppUtil.ChangeGachaBackgroundTexture(m_BackTexture,_is_free);
		}
		
		// 本背景
		if (m_BookSprite != null)
		{
			string book_sprite = _is_free ? "Gacha_Book_01" : "Gacha_Book_02";
			m_BookSprite.spriteName = book_sprite;
		}
		
		// 無料スプライト
		if (m_FreeSpriteList != null)
		{
			foreach ( var sprite in m_FreeSpriteList )
			{
				sprite.gameObject.SafeActive(_is_free);
			}
		}
		
		// 有料スプライト
		if (m_ChageSpriteList != null)
		{
			foreach ( var sprite in m_ChageSpriteList )
			{
				sprite.gameObject.SafeActive(!_is_free);
			}
		}
		
		// Cleared last so a reused controller can finish again after new data.
		m_IsFinish = false;
	}
	
	private void SetAnimator()
	{
		m_Animator.SetInteger(Animator.StringToHash("rarity"), m_MaxRarity);
	}
	
	public void Update()
	{
		// Any click while input is not locked skips the movie.
		if ( !DWInput.IsInputLock && Input.GetMouseButtonDown( 0 ) )
		{
			Finish();
		}
	}
	
	private void Finish()
	{
		if ( m_IsFinish ) return;
		m_IsFinish = true;
		AppUtil.StopCurrentSound("SE",0.3f);
		AppSceneBase.OpenMenu( 4, true, false, false );
	}
	
	/// <summary>
	/// SEを再生する。ただし、演出終了時にこの画面にいなかったら、SEを止める
	/// </summary>
	/// <param name="_sound_name"></param>
	private void PlaySEWithFinishCheck(string _sound_name)
	{
		VelveRix.SEPlayer.Play(_sound_name, 1.0f, 1.0f, (snd)=>{
			if(m_IsFinish)
			{
				snd.Stop();
			}
		});

	}
	
	/// <summary>
	/// アニメーション中盤あたりに演出を開始する。
	/// </summary>
	public void OnStartAnimation()
	{
		if ( m_IsFinish ) return;
		// Start sound tiers: rarity 5 or more, 4, 3, and everything below.
		if (m_MaxRarity >= 5)
		{
			PlaySEWithFinishCheck("SE_SE_0062_4");
		}
		else if (m_MaxRarity >= 4)
		{
			PlaySEWithFinishCheck("SE_SE_0062_3");
		}
		else if (m_MaxRarity >= 3)
		{
			PlaySEWithFinishCheck("SE_SE_0062_2");
		}
		else
		{
			PlaySEWithFinishCheck("SE_SE_0062_1");
		}
	}
	
	/// <summary>
	/// オーブを表示させる
	/// </summary>
	/// <returns></returns>
	public IEnumerator StartOrbAnimation()
	{
		if ( m_IsFinish ) yield break;
		// Sound tiers by prize count: one or none, up to eleven, and more than eleven.
		if ( m_PrizeList.Length <= 1) PlaySEWithFinishCheck("SE_SE_0063_1");
		else if ( m_PrizeList.Length <= 11) PlaySEWithFinishCheck("SE_SE_0063_2");
		else PlaySEWithFinishCheck("SE_SE_0063_3");
		// The orbs appear across about one second in total. For example, ten prizes means a 0.1 s
		// gap between orbs. The loop stops at whichever of orbs or prizes runs out first.
		float _wait = 1.0f / m_PrizeList.Length;
		for ( int i = 0; i < m_PrizeList.Length && i < m_OrbList.Length; i++ )
		{
			m_OrbList[i].Orb.gameObject.SafeActive(true);
			yield return new WaitForSeconds(_wait);
		}
	}
	
	/// <summary>
	/// アニメーション終了
	/// </summary>
	public void EndAnimation()
	{
		Finish();
	}
	
	/// <summary>
	/// オーブ生成時（アニメータ内で呼ばれる）
	/// </summary>
	/// <param name="linkPrefab"></param>
	/// <param name="create"></param>
	public void OnCreateOrb(LinkPrefab linkPrefab, GameObject create)
	{
		if (m_OrbList == null) return;
		
		GachaMovieOrb _orb = create.GetComponent<GachaMovieOrb>();
		// linkPrefab.Number selects the slot; numbers past the end of the list are ignored, and
		// the new orb replaces the one set in the inspector.
		if (linkPrefab.Number < m_OrbList.Length)
		{
			m_OrbList[linkPrefab.Number].Orb = _orb;
		}
	}
	
	/// <summary>
	/// Pairs a base object, whose scale decides draw order, with the orb shown for that slot.
	/// </summary>
	[System.Serializable]
	private class OrbGroup
	{
		[SerializeField]
		[DisplayName("ベースオブジェクト")]
		private GameObject m_Base;
		
		[SerializeField]
		[DisplayName("オーブ(Link)")]
		private GachaMovieOrb m_Orb;
		
		public GameObject Base
		{
			get{return m_Base;}
		}
		
		public GachaMovieOrb Orb
		{
			get{return m_Orb;}
			set{m_Orb = value;}
		}
	}
}
