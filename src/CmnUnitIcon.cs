/*
 * Shows one unit as an icon and forwards touch events to delegates set by the caller, each called
 * with the stored unit. SetData fills the portrait, attribute icon, frame, leader mark and
 * resonance effect from a UnitData, or blanks them all for a null or empty unit. It also collects
 * the resonance and item-effect fade badges that apply into m_FadeBadgeList and shows the first
 * one. After a 0.1 s Invoke, a coroutine started by name cross-fades between the badges every 1.5
 * s, but only when two or more apply. The badge fields are filled by the Link prefab callbacks at
 * the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelveRix;

public class CmnUnitIcon : DWBehaviour
{
	#region SerializeField
	//リーダースプライト
	[SerializeField, DisplayName("リーダースプライト")]
	private UISprite m_Leader;
	//ユニットのテクスチャ
	[SerializeField, DisplayName("ユニットのテクスチャ")]
	private UITexture m_CharaTex;
	//フレームのスプライト
	[DisplayName("フレームのスプライト"), SerializeField]
	private UISprite m_FrameSprite;
	//属性アイコンのスプライト
	[DisplayName("属性アイコンのスプライト"), SerializeField]
	private UISprite m_AttributeSprite;
	//コライダ
	[SerializeField, DisplayName("コライダ")]
	private BoxCollider m_IconCollider;
	//アニメーショントリガー
	[SerializeField, DisplayName("アニメーショントリガー")]
	private PlayAnimationTrigger m_AnimationTrigger;
	//共鳴エフェクト
	[SerializeField, DisplayName("共鳴エフェクト")]
	private GameObject m_ResonanceEffect;
	//共鳴エフェクトアニメーション
	[SerializeField, DisplayName("共鳴エフェクトアニメーション")]
	private Animation m_ResonanceEffectAnimation;

	//バッジ(Link)
	[DisplayName("バッジ(Link)"), SerializeField]
	private CmnBadgeDisplay m_Badge;

	//特効バッジ(Link)
	[DisplayName("特効バッジ(Link)"), SerializeField]
	private CmnFadeBadge m_ItemEffectBadge;
	
	//共鳴バッジ(Link)
	[SerializeField, DisplayName("共鳴バッジ(Link)")]
	private CmnFadeBadge m_ResonanceBadge; 
	#endregion
	
	#region Field
	private UnitData m_UnitData = null;
	private Action<UnitData> m_OnPressFunc = null;
	private Action<UnitData> m_OnLongPressFunc = null;
	private Action<UnitData> m_OnReleaseFunc = null;
	private Action<UnitData> m_OnClickFunc = null;

	private int m_CurrentBadgeIndex = 0;
	/// <summary>
	/// The rotation is started and stopped by this string, which must match the
	/// BadgeSwitchCoroutine method name, so that SetData can stop it with StopCoroutine by name.
	/// </summary>
	private string m_BadgeCoroutineName = "BadgeSwitchCoroutine";
	/// <summary>
	/// Badges in the current rotation, rebuilt by every SetData. Resonance is added before
	/// item-effect, so it is index 0 when both apply.
	/// </summary>
	private CmnFadeBadge[] m_FadeBadgeList;
	#endregion
	
	#region
	/// <summary>
	/// Sets enabled and isTrigger to the same flag, and does nothing when no collider is linked.
	/// </summary>
	public void SetColliderEnable(bool flag) {
		if (m_IconCollider == null) {
			return;
		}
		m_IconCollider.enabled = flag;
		m_IconCollider.isTrigger = flag;
	}
	#endregion
	
	#region Property
	public PlayAnimationTrigger AnimationTrigger { get { return m_AnimationTrigger;	} }
	public CmnBadgeDisplay Badge { get { return m_Badge;	} }
	public Action<UnitData> OnPressFunc { get { return m_OnPressFunc; } set { m_OnPressFunc = value; } }
	public Action<UnitData> OnLongPressFunc { get { return m_OnLongPressFunc; } set { m_OnLongPressFunc = value; } }
	public Action<UnitData> OnReleaseFunc { get { return m_OnReleaseFunc; } set { m_OnReleaseFunc = value; } }
	public Action<UnitData> OnClickFunc { get { return m_OnClickFunc; } set { m_OnClickFunc = value; } }
	#endregion

	#region Method
	public void SetData(UnitData _unit, UnitViewType _viewType = UnitViewType.ICON, bool _is_leader = false)
	{
		// Stops any rotation left from the previous unit before the badge list is replaced.
		StopCoroutine(m_BadgeCoroutineName);

		m_UnitData = _unit;

		List<CmnFadeBadge> temp_list = new List<CmnFadeBadge>();

		if (m_CharaTex != null)
		{
			// A null or IsEmpty unit takes the else branch, which hides the leader mark, portrait,
			// effect and both badges.
			if (_unit != null && !_unit.IsEmpty)
			{
				m_Leader.gameObject.SafeActive(_is_leader);
				m_CharaTex.gameObject.SafeActive(true);
				AppUtil.ChangeUnitTexture(m_CharaTex, _unit.ResourceName, _viewType, UnitExpressionType.OPEN_EYES);
				AppUtil.ChangeAttributeIconSprite(m_AttributeSprite, _unit.Attribute);
				AppUtil.ChangeUnitFrameSprite(m_FrameSprite, _unit.Attribute);
				// The resonance glow, its animation and the resonance badge all follow IsResonance
				// together.
				m_ResonanceEffect.SafeActive(m_UnitData.IsResonance);
				if (m_UnitData.IsResonance)
				{
					m_ResonanceEffectAnimation.Play();
					m_ResonanceBadge.gameObject.SafeActive(true);
					temp_list.Add(m_ResonanceBadge);
				}
				else 
				{					
					m_ResonanceEffectAnimation.Stop();
					m_ResonanceBadge.gameObject.SafeActive(false);
					// A badge left out of the rotation is hidden twice: its object is deactivated
					// and its visible flag is cleared.
					m_ResonanceBadge.visible = false; 
				}
				// The item-effect badge applies when the effect item master list for the unit's
				// item_id is non-null and non-empty.
				EffectItemMaster[] eff_list = ParamData.GetEffectItemMasterList(m_UnitData.Master.item_id);
				if (eff_list != null && eff_list.Length > 0)
				{
					m_ItemEffectBadge.gameObject.SafeActive(true);
					temp_list.Add(m_ItemEffectBadge);
				}
				else
				{
					m_ItemEffectBadge.gameObject.SafeActive(false);
					m_ItemEffectBadge.visible = false; 
			  	}
			}
			else
			{
				m_Leader.gameObject.SafeActive(false);
				m_CharaTex.gameObject.SafeActive(false);
				AppUtil.ChangeAttributeIconSprite(m_AttributeSprite, 0);
				AppUtil.ChangeUnitFrameSprite(m_FrameSprite, 0);
				m_ResonanceEffect.SafeActive(false);
				m_ResonanceEffectAnimation.Stop();
				m_ResonanceBadge.gameObject.SafeActive(false);
				m_ResonanceBadge.visible = false; 
				m_ItemEffectBadge.gameObject.SafeActive(false);
				m_ItemEffectBadge.visible = false; 
			}
		}

		if (m_AnimationTrigger != null)
		{
			// The animation trigger is disabled on every SetData call, whatever unit is passed.
			m_AnimationTrigger.enabled = false;
		}

		if (m_Badge != null)
		{
			// The generic badge is hidden on each SetData; callers reach it through the Badge
			// property.
			m_Badge.gameObject.SafeActive(false);
		}

		m_FadeBadgeList = temp_list.ToArray();
		m_CurrentBadgeIndex = 0;
		// Only index 0 starts visible. For example, with both badges, resonance shows at once and
		// item-effect waits for the first switch.
		for (int index = 0; index < m_FadeBadgeList.Length; index++)
		{
			if (index == m_CurrentBadgeIndex)
			{
				m_FadeBadgeList[index].visible = true;
			}
			else
			{
				m_FadeBadgeList[index].visible = false;
			}
		}		
		Invoke("StartBadgeSwitch", 0.1f);
	}

	void StartBadgeSwitch()
	{
		// With zero or one badge there is nothing to alternate, so no coroutine is started.
		if (m_FadeBadgeList != null && m_FadeBadgeList.Length >= 2)
		{
			StartCoroutine( m_BadgeCoroutineName );
		}
	}

	/// <summary>
	/// Each run waits 1.5 s, fades the current badge out and the next one in, advances the index,
	/// then restarts itself by name so StopCoroutine can still reach it. With two badges the index
	/// goes 0, 1, 0, and so on.
	/// </summary>
	public IEnumerator BadgeSwitchCoroutine()
	{
		if (m_FadeBadgeList == null || m_FadeBadgeList.Length <= 1)
		{
			yield break;
		}

		yield return new WaitForSeconds(1.5f);

		int _next = m_CurrentBadgeIndex + 1;
		if (_next >= m_FadeBadgeList.Length)
		{
			_next = 0;	
		}

		if (m_FadeBadgeList == null || m_FadeBadgeList.Length <= 1)
		{
			yield break;
		}

		// The fade-out runs alongside; only the fade-in is awaited before the index moves on.
		StartCoroutine(m_FadeBadgeList[m_CurrentBadgeIndex].FadeOutCoroutine());
		yield return StartCoroutine(m_FadeBadgeList[_next].FadeInCoroutine());

		m_CurrentBadgeIndex = _next;
		StartCoroutine( m_BadgeCoroutineName );
	}
	#endregion

	#region Events
	/// <summary>
	/// These event handlers pass the unit from the last SetData, which may be null, and do nothing
	/// while their delegate is unset.
	/// </summary>
	void OnCharaPress()
	{
		if (m_OnPressFunc != null)
		{
			m_OnPressFunc(m_UnitData);
		}
	}

	void OnCharaLongPress()
	{
		if (m_OnLongPressFunc != null)
		{
			m_OnLongPressFunc(m_UnitData);
		}
	}

	void OnCharaRelease()
	{
		if (m_OnReleaseFunc != null)
		{
			m_OnReleaseFunc(m_UnitData);
		}
	}

	void OnCharaClick()
	{
		if (m_OnClickFunc != null)
		{
			m_OnClickFunc(m_UnitData);
		}
	}
	#endregion

	#region Callbacks
	public void OnCreateBadge(LinkPrefab linkPrefab, GameObject create)
	{
		m_Badge = create.GetComponent<CmnBadgeDisplay>();
	}

	public void OnItemEffectBadge(LinkPrefab linkPrefab, GameObject create)
	{
		// Each fade badge takes its text from TextData by id and starts hidden until SetData puts
		// it in the rotation.
		m_ItemEffectBadge = create.GetComponent<CmnFadeBadge>();
		m_ItemEffectBadge.text = TextData.GetText(53100);
		m_ItemEffectBadge.visible = false; 
	}

	public void OnResonanceBadge(LinkPrefab linkPrefab, GameObject create)
	{
		m_ResonanceBadge = create.GetComponent<CmnFadeBadge>();
		m_ResonanceBadge.text = TextData.GetText(53200);
		m_ResonanceBadge.visible = false; 
	} 
	#endregion
}
