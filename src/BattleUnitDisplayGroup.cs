/*
 * Collects slot displays as their prefabs are created and fills them with unit data.
 * OnCreateUnitDisp stores each slot with the prefab's Number. SetData looks slots up by Index
 * rather than by list position, and gives slots past the end of the array null so they show as
 * empty.
 */
using UnityEngine;
using System.Collections.Generic;
using VelveRix;
using LoadStateType = SceneLoadState.StateType;

/// <summary>
/// バトルで使用するキャラアイコンのセット
/// </summary>
public class BattleUnitDisplayGroup : DWBehaviour
{
	[SerializeField, DisplayName("バトルユニットのリスト")] private List<BattleUnitDisplay> m_List;

	/// <summary>
	/// 表示するキャラ情報位を設定
	/// </summary>
	public void SetData( UnitData[] _unit_list, System.Action<int> _func, System.Action<int> _funcPress, System.Action<int> _funcRelease )
	{
		if( m_List == null || _unit_list == null ) {
			return;
		}

		int listCount = m_List.Count;
		int unitCount = _unit_list.Length;
		
		for( int i = 0; i < listCount; i++ ) {
			var unitDisp = GetUnitDisp( i );
			if( unitDisp == null ) {
				continue;
			}

			// Example: with five slots and three units, indices 3 and 4 receive null.
			if( i < unitCount ) {
				unitDisp.SetData( _unit_list[i], _func, _funcPress, _funcRelease );
			} else {
				unitDisp.SetData( null, _func, _funcPress, _funcRelease );
			}
		}
	}

	/// <summary>
	/// 任意のバトルユニットを取得
	/// </summary>
	public BattleUnitDisplay GetUnitDisp( int _index )
	{
		if( m_List == null ) {
			return null;
		}

		// Returns the first slot whose Index matches, or null when none does.
		return m_List.Find( x => x.Index == _index );
	}

	/// <summary>
	/// リストにキャラアイコン生成完了時に表示を行う動作を代入
	/// </summary>
	public void OnCreateUnitDisp( LinkPrefab linkPrefab, UnityEngine.GameObject create )
	{
		var unitDisp = create.GetComponent<BattleUnitDisplay>();
		if( unitDisp != null ) {
			unitDisp.Number = linkPrefab.Number;
			m_List.Add( unitDisp );
		}
	}
}
