/*
 * Shows a combo count by picking one of five tiered popup objects from the value, writing the
 * number into that tier's label and replaying that tier's Animation from the start. Awake caches
 * the five Animation components in tier order, so it has to run before SetData indexes anims.
 * SetData hides the whole popup and returns false when the count is zero or below.
 */
using UnityEngine;
using System;
using VelveRix;

// コンボ値のポップアップ
public class BattleComboValuePopup : DWBehaviour
{
	// オブジェクト:コンボ1
	[SerializeField, DisplayName("コンボ1親オブジェクト")] private GameObject m_ObjCombo1 = null;
	// ラベル:コンボ1
	[SerializeField, DisplayName("コンボ1数値テキスト")] private UILabel m_LabelCombo1 = null;
	// オブジェクト:コンボ2
	[SerializeField, DisplayName("コンボ2親オブジェクト")] private GameObject m_ObjCombo2 = null;
	// ラベル:コンボ2
	[SerializeField, DisplayName("コンボ2数値テキスト")] private UILabel m_LabelCombo2 = null;
	// オブジェクト:コンボ3
	[SerializeField, DisplayName("コンボ3親オブジェクト")] private GameObject m_ObjCombo3 = null;
	// ラベル:コンボ3
	[SerializeField, DisplayName("コンボ3数値テキスト")] private UILabel m_LabelCombo3 = null;
	// オブジェクト:コンボ4
	[SerializeField, DisplayName("コンボ4親オブジェクト")] private GameObject m_ObjCombo4 = null;
	// ラベル:コンボ4
	[SerializeField, DisplayName("コンボ4数値テキスト")] private UILabel m_LabelCombo4 = null;
	// オブジェクト:コンボ5
	[SerializeField, DisplayName("コンボ5親オブジェクト")] private GameObject m_ObjCombo5 = null;
	// ラベル:コンボ5
	[SerializeField, DisplayName("コンボ5数値テキスト")] private UILabel m_LabelCombo5 = null;

	/// <summary>
	/// Tier-indexed Animation components, slot 0 for the first object up to slot 4 for the fifth; a
	/// slot is null when that object has no Animation, and SetData then skips playback.
	/// </summary>
	[NonSerialized]
	public Animation[] anims = null;
	
	public void Awake()
	{
		anims = new Animation[5];
		anims[0] = m_ObjCombo1.GetComponent<Animation>();
		anims[1] = m_ObjCombo2.GetComponent<Animation>();
		anims[2] = m_ObjCombo3.GetComponent<Animation>();
		anims[3] = m_ObjCombo4.GetComponent<Animation>();
		anims[4] = m_ObjCombo5.GetComponent<Animation>();
	}
	
	public void Start ()
	{
	}
	
	/// <summary>
	/// Thresholds are checked from the top down, so each value lands in exactly one tier: 1-29 is
	/// the first object, 30-99 the second, 100-299 the third, 300-999 the fourth, and 1000 or more
	/// the fifth. For example, 250 fails the 1000 and 300 checks and passes 100. That shows only
	/// the third object with the text "250" and sets active_index to 2.
	/// </summary>
	public bool SetData(int value)
	{
		bool isContinue = true;
		
		int active_index = -1;
		
		this.gameObject.SafeActive(true);
		if(value >= 1000)
		{
			active_index = 4;
			
			m_ObjCombo1.SafeActive(false);
			m_ObjCombo2.SafeActive(false);
			m_ObjCombo3.SafeActive(false);
			m_ObjCombo4.SafeActive(false);
			m_ObjCombo5.SafeActive(true);
			m_LabelCombo5.SafeText(value.ToString());
		}
		else if(value >= 300)
		{
			active_index = 3;
			
			m_ObjCombo1.SafeActive(false);
			m_ObjCombo2.SafeActive(false);
			m_ObjCombo3.SafeActive(false);
			m_ObjCombo4.SafeActive(true);
			m_ObjCombo5.SafeActive(false);
			m_LabelCombo4.SafeText(value.ToString());
		}
		else if(value >= 100)
		{
			active_index = 2;
			
			m_ObjCombo1.SafeActive(false);
			m_ObjCombo2.SafeActive(false);
			m_ObjCombo3.SafeActive(true);
			m_ObjCombo4.SafeActive(false);
			m_ObjCombo5.SafeActive(false);
			m_LabelCombo3.SafeText(value.ToString());
		}
		else if(value >= 30)
		{
			active_index = 1;
			
			m_ObjCombo1.SafeActive(false);
			m_ObjCombo2.SafeActive(true);
			m_ObjCombo3.SafeActive(false);
			m_ObjCombo4.SafeActive(false);
			m_ObjCombo5.SafeActive(false);
			m_LabelCombo2.SafeText(value.ToString());
		}
		else if(value >= 1)
		{
			active_index = 0;
			
			m_ObjCombo1.SafeActive(true);
			m_ObjCombo2.SafeActive(false);
			m_ObjCombo3.SafeActive(false);
			m_ObjCombo4.SafeActive(false);
			m_ObjCombo5.SafeActive(false);
			m_LabelCombo1.SafeText(value.ToString());
		}
		else
		{
			// Zero or negative counts hide the popup, write "0" into the first label and leave
			// active_index at -1, so no animation is played.
			this.gameObject.SafeActive(false);
			m_LabelCombo1.SafeText("0");
			
			isContinue = false;
		}
		
		if(active_index >= 0 && anims[active_index] != null)
		{
			// Stopping before playing rewinds an animation that is still running, so each new
			// count restarts the pop from its first frame.
			anims[active_index].Stop();
			anims[active_index].Play();
		}
		
		return isContinue;
	}
	
	public void Update ()
	{
	}
}
