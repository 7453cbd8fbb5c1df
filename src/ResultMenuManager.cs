/*
 * Opens the result screen's top menu and its dialogs. Each is built from a prefab or a common
 * dialog, gets its data through SetData in the creation callback, and only then is opened. Dialogs
 * built from prefabs are parented to the current scene's UI panel when the current scene is an
 * AppSceneBase, and to null otherwise.
 */
using UnityEngine;
using VelveRix;
using System;

public class ResultMenuManager : CommonMenuManager
{
	public void OpenResultTop()
	{
		CreateMenu<ResultTopController>(
			"Result_Top",
			(ResultTopController menu) =>
			{
				menu.SetData();
				
				// 音声再生
				int npc_id = ResultScene.Param.result_data.party_data.UnitList[0].InventoryData.item_id;
				int[] cue_ids = new int[] { 65, 66, 67};
				UnitVoiceMaster voice_master = MasterDataManager.GetUnitVoiceMaster(npc_id, cue_ids[UnityEngine.Random.Range(0, cue_ids.Length)]);
				if ( voice_master != null )
				{
					// Any voice already playing is stopped with a 0.3 fade before the new one
					// starts.
					AppUtil.StopCurrentSound("VOICE", 0.3f);
					VoicePlayer.Play(voice_master.resource);
				}
				
				Open(menu);
			}
		);
	}

	public void OpenResultStageMission(MissionContentsData[] mission_contents, float[] score_list)
	{
		Transform parent = null;
		AppSceneBase scene = (SceneManager.CurrentScene as AppSceneBase);
		if (null != scene)
		{ parent = scene.UIPanel.cachedTransform; }

		string prefab_name = AppUtil.GetResultPrefabPath("Result_StageMissionDialog");
		CreateDialogFromResource<ResultStageMissionDialog>(
			prefab_name,
			parent,
			(ResultStageMissionDialog menu) =>
			{
				menu.SetData(mission_contents, score_list);
				Open(menu, false);
			},false
		);
	}

	public void OpenResultFriendRequest(PersonDataGroup _helper, int _friend_num, int _friend_max_num)
	{
		Transform parent = null;
		AppSceneBase scene = (SceneManager.CurrentScene as AppSceneBase);
		if (null != scene)
		{ parent = scene.UIPanel.cachedTransform; }

		String prefab_name = AppUtil.GetResultPrefabPath("Result_FriendRequestDialog");
		CreateDialogFromResource<ResultFriendRequestDialog>(
			prefab_name,
			parent,
			(ResultFriendRequestDialog menu) =>
			{
				menu.SetData(_helper, _friend_num, _friend_max_num);
				Open(menu, false);
			},false
		);
	}

	public void OpenResultNotice(string _message, string _title, string _notice)
	{
		CreateCommonDialog((CommonDialog menu) =>
		{
			menu.SetData(_message, _title, _notice, DialogButtonStyle.OK, null);
			Open(menu, false);
		}, "2D");
	}
}
