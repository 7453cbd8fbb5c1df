/*
 * Shows each party member's status and plays an experience gain bar for it on the result screen.
 * OnCreateUnitIcon fills two parallel five-slot arrays as linked prefabs are created. Init binds
 * slot i to party unit i and hides unused slots. Play runs every gain bar and waits in a coroutine
 * until none is playing. After that wait, and an optional tutorial advice, the effect marks itself
 * finished through base.Skip, while Skip stops the wait and skips every gain bar.
 */
using UnityEngine;
using System.Collections;
using VelveRix;

public class ResultEffectUnitStatus : ResultEffectBase
{
	[SerializeField][DisplayName("ユニットステータス")]
	CmnUnitStatusDisplay[] m_UnitList;
	[SerializeField][DisplayName("経験値上昇クラス")]
	CmnExpUp[] m_ExpUpList;

	public override void Init()
	{
		base.Init();

		PartyData party = (ResultScene.Param.result_data == null ) ? null : ResultScene.Param.result_data.party_data;
		int get_exp = (ResultScene.Param.result_data == null ) ? 0 : ResultScene.Param.result_data.get_exp;

		for ( int i = 0; i < 5; ++i )
		{
			if ( party != null && party.UnitList.Length > i && party.UnitList[i] != null )
			{
				UnitData unit = party.UnitList[i];
				m_UnitList[i].gameObject.SafeActive(true);
				m_UnitList[i].SetData(unit);
				// The gain target is the current exp plus the battle's get_exp, e.g. 120 + 30 =
				// 150, and the unit's LevelMax is passed along with it.
				m_ExpUpList[i].SetData
				(
					unit.InventoryData.item_id,
					unit.InventoryData.exp,
					unit.InventoryData.level,
					unit.InventoryData.exp + get_exp,
					unit.LevelMax
				);
			}
			else
			{
				m_UnitList[i].gameObject.SafeActive(false);
			}
		}
	}

	public override void Play()
	{
		base.Play();

		foreach ( CmnExpUp disp in m_ExpUpList)
		{ disp.Play(); }
		this.StartCoroutine(yieldWaitAnim());
	}

	private IEnumerator yieldWaitAnim()
	{
		while ( true )
		{
			bool is_playing = false;
			foreach( CmnExpUp disp in m_ExpUpList )
			{
				if ( disp.IsPlaying )
				{
					is_playing = true;
					break;
				}
			}
			
			if ( !is_playing ) { break; }
			else { yield return null; }
		}
		if (ResultScene.Param.result_data.tutorial_enable)
		{
			ResultScene scene = SceneManager.CurrentScene as ResultScene;
			yield return this.StartCoroutine(scene.PlayAdv("tu_battle_result_01"));
		}
		base.Skip();
		yield break;
	}

	public override void Skip()
	{
		base.Skip();
		// Stopping coroutines here also ends any wait on the tutorial advice started from
		// yieldWaitAnim.
		this.StopAllCoroutines();
		foreach ( CmnExpUp disp in m_ExpUpList)
		{ disp.Skip(); }
	}

	public void OnCreateUnitIcon(LinkPrefab linkPrefab, GameObject create )
	{
		// Both arrays are recreated together when the unit array is missing or not five long, so
		// any slots filled earlier are dropped.
		if ( m_UnitList == null || m_UnitList.Length != 5)
		{
			m_UnitList = new CmnUnitStatusDisplay[5];
			m_ExpUpList = new CmnExpUp[5];
		}

		m_UnitList[linkPrefab.Number] = create.GetComponent<CmnUnitStatusDisplay>();
		
		if ( m_UnitList[linkPrefab.Number] != null )
		{ m_UnitList[linkPrefab.Number].SetColliderEnable(false); }
		
		m_ExpUpList[linkPrefab.Number] = create.GetComponent<CmnExpUp>();
	}
}
