/*
 * Cycles an icon through a set of stage attributes by cross-fading two stacked sprites. SetData
 * removes duplicate attributes, sorts them, shows the first one on the front sprite and arms the
 * state machine. Update then loops VIEW_FORE, CHANGE_BACK, VIEW_BACK, CHANGE_FORE, so the two
 * sprites take turns as the shown sprite and the one being faded out. The timer, index, depths and
 * phase flags are shared by both methods, and Update does nothing until SetData finds more than
 * one attribute.
 */
using UnityEngine;

using System.Collections.Generic;

public class QuestAttributeIcon :
		DWBehaviour {

	[BeginGroup("スプライト")]
	[DisplayName("前")]
	[SerializeField] private UISprite m_ForeSprite;
	
	[DisplayName("後")]
	[EndGroup]
	[SerializeField] private UISprite m_BackSprite;


	[BeginGroup("設定")]
	[DisplayName("基準とするデプス")]
	[SerializeField] private int m_BaseDepth = 50;

	[DisplayName("1属性の表示時間(秒)")]
	[SerializeField] private float m_ViewSec = 1.5f;
	
	[DisplayName("切り替わりにかかる時間(秒)")]
	[EndGroup]
	[SerializeField] private float m_ChangeSec = 0.5f;
	

	private StageAttributeMaster[] m_AttributeList;
	private int m_CurrentIndex;

	/// <summary>
	/// Four-phase loop: each phase hands over to the next in declaration order, and CHANGE_FORE
	/// returns to VIEW_FORE.
	/// </summary>
	private enum ViewStatus {
		
		VIEW_FORE,
		
		CHANGE_BACK,
		
		VIEW_BACK,
		
		CHANGE_FORE,
	};
	
	
	private ViewStatus m_CurrentStatus;
	private float m_CurrentSec;
	private float m_ChangeSecScale;
	
	
	/// <summary>
	/// True only for two or more attributes; with one, the icon stays static and Update exits at
	/// once.
	/// </summary>
	private bool m_IsNeedChange;
	
	/// <summary>
	/// Set when a phase is entered, so that phase's first Update resets the timer and, in the fade
	/// phases, prepares both sprites.
	/// </summary>
	private bool m_IsChangeStatus;
	
	

	public void SetData(
			StageAttributeMaster[] _att_list) {

		List<StageAttributeMaster> _l_data = new List<StageAttributeMaster> ();
		
		if (_att_list != null) {
			
			// Keeps the first entry for each attribute value and drops later duplicates, so [A, B,
			// A] becomes [A, B].
			foreach (StageAttributeMaster _temp in _att_list) {

				if (_l_data.Exists (x=>x.attribute == _temp.attribute) == true) {
					continue;
				}
				
				_l_data.Add (_temp);
			}
		}
		
		m_AttributeList = _l_data.ToArray ();
		
		
		// Ascending by attribute, so the cycle order does not depend on the input order.
		System.Array.Sort (
				m_AttributeList,
				(x, y) => x.attribute - y.attribute);

		
		m_IsNeedChange =
				m_AttributeList != null && m_AttributeList.Length > 1;
		
		
		// Alpha lost per second for a full fade over m_ChangeSec; 0.5 s gives 2, so a 0.016 s
		// frame subtracts 0.032.
		m_ChangeSecScale = 1.0f / m_ChangeSec;

		m_CurrentIndex = 0;
		
		
		bool _is_valid =
				m_AttributeList != null && m_AttributeList.Length > 0;

		// An empty list hides the whole icon and skips the sprite setup.
		gameObject.SafeActive (_is_valid);
				
		if (_is_valid == false) {
			return;
		}

		m_ForeSprite.spriteName = m_AttributeList [m_CurrentIndex].resource;

		m_ForeSprite.alpha = 1.0f;
		
		m_ForeSprite.depth = m_BaseDepth;
		
		
		m_BackSprite.alpha = 0.0f;
		
		// The back sprite sits one depth below the front and starts transparent, so only the first
		// attribute shows.
		m_BackSprite.depth = m_BaseDepth - 1;
		
		
		m_CurrentStatus = ViewStatus.VIEW_FORE;
		
		m_IsChangeStatus = true;
	}

	void Update () {

		if (m_IsNeedChange == false) {
			return;
		}
		
		// Time is added before the switch; a newly entered phase discards this frame's time by
		// zeroing the timer.
		m_CurrentSec += Time.deltaTime;


		switch (m_CurrentStatus) {
		case ViewStatus.VIEW_FORE:

			if (m_IsChangeStatus == true) {
				
				m_CurrentSec = 0.0f;
				
				m_IsChangeStatus = false;
			}
			
			if (m_CurrentSec >= m_ViewSec) {
				
				// Advances with wrap-around: with three attributes the index runs 0, 1, 2, 0.
				++m_CurrentIndex;
				
				if (m_CurrentIndex >= m_AttributeList.Length) {
					m_CurrentIndex = 0;	
				}
				
				m_CurrentStatus = ViewStatus.CHANGE_BACK;
				
				m_IsChangeStatus = true;
			}

			break;


		case ViewStatus.CHANGE_BACK:
			
			if (m_IsChangeStatus == true) {
				
				m_CurrentSec = 0.0f;

				m_ForeSprite.depth = m_BaseDepth;
				
				m_ForeSprite.alpha = 1.0f;
				
				
				m_BackSprite.depth = m_BaseDepth - 1;
				
				m_BackSprite.alpha = 1.0f;
				
				// The next attribute is loaded fully opaque beneath the front sprite, so fading
				// the front reveals it.
				m_BackSprite.spriteName =
						m_AttributeList [m_CurrentIndex].resource;
				
				
				m_IsChangeStatus = false;
			}
			
			m_ForeSprite.alpha -= (1.0f * Time.deltaTime * m_ChangeSecScale);
			
			
			// After the fade, the depths swap so the back sprite is on top and becomes the shown
			// one; alpha is set exactly rather than left to the accumulated per-frame steps.
			if (m_CurrentSec >= m_ChangeSec) {
				
				m_ForeSprite.alpha = 0.0f;
				
				m_ForeSprite.depth = m_BaseDepth - 1;
				
				
				m_BackSprite.alpha = 1.0f;
				
				m_BackSprite.depth = m_BaseDepth;
				
				m_CurrentStatus = ViewStatus.VIEW_BACK;
				
				m_IsChangeStatus = true;
			}
			
			break;
			
			
		case ViewStatus.VIEW_BACK:

			if (m_IsChangeStatus == true) {
				
				m_CurrentSec = 0.0f;
				
				m_IsChangeStatus = false;
			}
			
			
			if (m_CurrentSec >= m_ViewSec) {
				
				++m_CurrentIndex;
				
				if (m_CurrentIndex >= m_AttributeList.Length) {
					m_CurrentIndex = 0;	
				}
				
				m_CurrentStatus = ViewStatus.CHANGE_FORE;
				
				m_IsChangeStatus = true;
			}
			
			break;

			
		// Mirrors CHANGE_BACK with the roles of the two sprites swapped.
		case ViewStatus.CHANGE_FORE:
			
			if (m_IsChangeStatus == true) {
				
				m_CurrentSec = 0.0f;
				
				m_BackSprite.depth = m_BaseDepth;
				
				m_BackSprite.alpha = 1.0f;
				
				
				m_ForeSprite.depth = m_BaseDepth - 1;
				
				m_ForeSprite.alpha = 1.0f;
				
				m_ForeSprite.spriteName =
						m_AttributeList [m_CurrentIndex].resource;
				
				
				m_IsChangeStatus = false;
			}
			
			
			m_BackSprite.alpha -= (1.0f * Time.deltaTime * m_ChangeSecScale);
			
			
			if (m_CurrentSec >= m_ChangeSec) {
				
				m_BackSprite.alpha = 0.0f;
				
				m_BackSprite.depth = m_BaseDepth - 1;
				
				
				m_ForeSprite.alpha = 1.0f;
				
				m_ForeSprite.depth = m_BaseDepth;
				
				m_CurrentStatus = ViewStatus.VIEW_FORE;
				
				m_IsChangeStatus = true;
			}
			
			break;
		}		
	}
}
