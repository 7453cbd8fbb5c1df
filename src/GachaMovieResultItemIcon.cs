/*
 * Shows one prize as an orb that turns into an item icon. SetData shows or hides the object, loads
 * the icon while it is active and then hides it, and sets the orb sprites by rarity. Play runs the
 * animation, and ShowItem, run during it, shows the icon and plays a rarity sound.
 */
using UnityEngine;
using VelveRix;
using VelveRix.Sound;

public class GachaMovieResultItemIcon : DWBehaviour {
	
	[DisplayName("演出アニメーション")]
	[SerializeField]
	private Animation m_Anim;
	
	[SerializeField]
	[DisplayName("アイテムアイコン(Link)")]
	private CmnItemIcon m_ItemIcon;

	[DisplayName("オーブスプライト)")]
	[SerializeField]
	private UISprite m_OrbSprite;
	
	[SerializeField]
	[DisplayName("エフェクトスプライト)")]
	private UISprite m_OrbEffectSprite;
	
	private GachaPrizeData m_Prize;
	private bool m_IsPlaySound = true;

	public CmnItemIcon ItemIcon
	{
		get{return m_ItemIcon;}
	}
	
	public bool IsPlaying
	{
		get{return m_Anim.isPlaying;}
	}
	public bool IsEnable
	{
		get{return m_Prize != null;}
	}
	
	public bool IsPlaySound
	{
		set{m_IsPlaySound = value;}
	}
	
	public GachaPrizeData Prize
	{
		get{return m_Prize;}
	}
	
	public void SetData(GachaPrizeData _prize)
	{
		m_Prize = _prize;
		if (m_Prize == null)
		{
			this.gameObject.SafeActive(false);
			return;
		}
		
		this.gameObject.SafeActive(true);
		
		if (m_ItemIcon != null)
		{
			m_ItemIcon.gameObject.SafeActive(true);
			// The icon is enabled while its data is set and then hidden again, so it stays
			// invisible until ShowItem.
			m_ItemIcon.SetData(m_Prize.Master);
			
			m_ItemIcon.gameObject.SafeActive(false);			
		}
		
		if (m_OrbSprite != null)
		{
			AppUtil.ChangeGachaOrbSprite(m_OrbSprite,m_Prize.Master.rarity);
		}
		if (m_OrbEffectSprite != null)
		{
			AppUtil.ChangeGachaOrbEffectSprite(m_OrbEffectSprite,m_Prize.Master.rarity);
		}
		
		// Sound is turned back on by every SetData, so turning it off through IsPlaySound must
		// happen after SetData.
		m_IsPlaySound = true;
		
	}
	
	public void Play()
	{
		m_Anim.Play();
		
	}
	
	/// <summary>
	/// アイテム表示
	/// </summary>
	public void ShowItem()
	{
		if (m_ItemIcon != null)
		{
			m_ItemIcon.gameObject.SafeActive(true);
		}
		
		if (m_IsPlaySound)
		{
			// SE再生
			if (m_Prize.Master.rarity >= 4)
			{
				// 4以上
				SEPlayer.Play("SE_SE_0066");
			}
			else
			{
				SEPlayer.Play("SE_SE_0065");
			}
		}
	}
	
	
	/// <summary>
	/// アイコン生成（アニメーションから呼ばれます）
	/// </summary>
	/// <param name="linkPrefab"></param>
	/// <param name="create"></param>
	public void OnCreateItemIcon(LinkPrefab linkPrefab, GameObject create)
	{
		CmnItemIcon icon = create.GetComponent<CmnItemIcon>();
		m_ItemIcon = icon;
   }
}
