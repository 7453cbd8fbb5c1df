/*
 * Builds the helper selection list. SetData sets shared quest parameters, turns each helper that
 * has a leader unit into a row, appends one empty row and hands the rows to the adapter. Row
 * clicks store the chosen helper or unit in QuestScene.Param before opening the next menu or
 * dialog.
 */
using UnityEngine;

using System.Collections.Generic;

public class QuestHelperSelectController :
		AppMenuBase {
	
	[DisplayName("アダプタ")]
	[SerializeField] private VelveRix.ListItemAdapter m_Adapter;
	
	public void SetData (
			PersonDataGroup[] _helper_list) {

		// Set before the null check, so these values apply even when no helper list is given.
		ParamData.CurrentResonanceType =
				QuestScene.Param.select_stage.Master.resonance_type;

		ParamData.EnhanceEnabled = true;
		
		if (_helper_list == null) {
			return;
		}
		
		List<CmnFriendListItem.Data> _list = new List<CmnFriendListItem.Data> ();
		
		foreach (PersonDataGroup _temp in _helper_list) {
			
			if (_temp.LeaderUnit == null) {
				continue;
			}
			
			// Recomputes the leader's stats before the row shows them.
			_temp.LeaderUnit.CalcParams (true);
			
			CmnFriendListItem.Data _data = new CmnFriendListItem.Data ();
			
			_data.view_type = CmnFriendListItem.ViewType.QUEST_HELPER;
			
			_data.friend_data = _temp;
			
			_data.user_click_func = UserClickFunc;
			
			_data.unit_click_func = UnitDetailFunc;

			_data.unit_long_press_func = null;
			
			
			_list.Add (_data);
		}
		
		
		{

			// The trailing empty row has no friend_data assigned but still uses UserClickFunc.
			CmnFriendListItem.Data _data = new CmnFriendListItem.Data ();
			
			_data.view_type = CmnFriendListItem.ViewType.QUEST_EMPTY;
			
			_data.user_click_func = UserClickFunc;

			_list.Add (_data);
		}
		
		if (m_Adapter != null) {
			
			m_Adapter.Create (_list.ToArray ());
		}

		TutorialManager.Initialize (RuntimeData.UserID);

		// The sub-tutorial opens only after the main tutorial is finished, and only until it is
		// cleared.
		if (TutorialManager.IsFinished () == true &&
		    TutorialManager.IsClearSubTutorial (1) == false) {

			AppSceneBase.CommonMenuManager.OpenSubTutorialDialog (1);
		}
	}

	public void UserClickFunc (PersonDataGroup _friend) {
		
		QuestScene.Param.select_helper = _friend;
		
		AppSceneBase.OpenMenu (9, true, true, false);	
	}
	
	public void UnitDetailFunc (PersonDataGroup _friend) {

		QuestScene.Param.focus_unit = _friend.LeaderUnit;
		
		AppSceneBase.OpenDialog (8);
	}
}
