using System.Linq;
using UnityEngine;
using VelveRix;
using Xunit;
using SceneManager = VelveRix.SceneManager;

/// <summary>A link of the present list prefab: loads its prefab by path and hands it to the list's callback.</summary>
public class PresentBoxTests
{
	/// <summary>Opens the Menu scene on the present box (offline: the dummy box of ten), its list as the prefab holds it:
	/// two tabs, the batch button and the list adapter.</summary>
	static MenuPresentListController OpenPresentBox(int receiveMax)
	{
		TestGame.Start();
		// The first item of each mail is a unit, the second (51100012) here counts as money.
		var items = new[] { new ItemMaster { item_id = 51100012, category = 101 } }
			.Concat(Enumerable.Range(2, 5).Select(i => new ItemMaster { item_id = 40000001 + i * 100, category = 999 })).ToArray();
		JobTestScene.LoadMaster(new[] { new ConstantMaster { name = ConstantNameType.PRESENT_RECEIVE_MAX, value = receiveMax.ToString() } }, items);
		RuntimeData.GameMoney = 100;
		AppSceneBase.CtrlParam = new MenuScene.MenuSceneParam();

		var menu = new GameObject("Menu_PresentList_01");
		menu.SetActive(false);
		var list = menu.AddComponent<MenuPresentListController>();
		var adapter = new GameObject("List").AddComponent<ListItemAdapter>();
		adapter.transform.SetParent(menu.transform, false);
		// The adapter goes in the serialized field as the prefab sets it; the links are made before the list is under the
		// scene, which would otherwise take them as menus of its own.
		TestGame.Inspect(list, "m_PresentListAdapter", adapter);
		foreach (var (path, number, callback) in new[] { ("Prefabs/Common/CmnButtonTabDisplay", 0, "OnCreateTab"), ("Prefabs/Common/CmnButtonTabDisplay", 1, "OnCreateTab"), ("Prefabs/Common/CmnDialogButton", 0, "OnCreateBottomButton") })
		{
			var go = new GameObject("Link");
			go.transform.SetParent(menu.transform, false);
			go.AddComponent<TestLink>().Load(path, number, callback);
		}
		menu.SetActive(true);
		EngineLoop.RunFrames(2);
		JobTestScene.Build<MenuScene>("Menu", menu);
		Assert.True(EngineLoop.RunUntil(() => !SceneManager.IsLoading, 300));
		Assert.True(menu.activeSelf);
		return list;
	}

	[Fact]
	public void PresentBox_ListsNewestFirst_AndReceivingOneMovesItToTheHistory()
	{
		var list = OpenPresentBox(100);
		var box = MenuScene.Param.present_contents;
		Assert.Equal(Enumerable.Range(1, 10).Reverse(), box.Select(p => p.present_box_id));
		Assert.Equal("5日目のログインボーナスです", box[0].subject);

		// The history tab loads the received ones, then the newest present is received from the box tab.
		list.ButtonClickFunc((int)MenuPresentListController.DisplayType.History);
		Assert.True(EngineLoop.RunUntil(() => null != MenuScene.Param.present_contents_history, 300));
		Assert.Equal(10, MenuScene.Param.present_contents_history.Count);
		list.ButtonClickFunc((int)MenuPresentListController.DisplayType.Receive);
		var newest = box[0];
		list.SingleReceiveFunc(newest);
		Assert.True(EngineLoop.RunUntil(() => 9 == box.Count, 300));

		Assert.DoesNotContain(newest, box);
		Assert.Same(newest, MenuScene.Param.present_contents_history[0]);
		Assert.True(newest.is_received && newest.is_read && 0 < newest.receive_date);
		Assert.Equal(101, RuntimeData.GameMoney);
		Assert.Equal(0, RuntimeData.PresentBoxBadgeNum);
	}

	[Fact]
	public void BatchReceive_TakesTheHighestIdsUpToTheLimit_AndTheHistoryDropsItsOldest()
	{
		var list = OpenPresentBox(4);
		list.ButtonClickFunc((int)MenuPresentListController.DisplayType.History);
		Assert.True(EngineLoop.RunUntil(() => null != MenuScene.Param.present_contents_history, 300));
		list.ButtonClickFunc((int)MenuPresentListController.DisplayType.Receive);
		MenuScene.Param.present_history_max = 12;

		list.OnClickBatchReceiveButton();
		Assert.True(EngineLoop.RunUntil(() => 6 == MenuScene.Param.present_contents.Count, 300));
		Assert.Equal(new[] { 6, 5, 4, 3, 2, 1 }, MenuScene.Param.present_contents.Select(p => p.present_box_id));
		// Newest receipt first, ties by the higher id; the two oldest of the earlier history went past the cap.
		var history = MenuScene.Param.present_contents_history.Select(p => p.present_box_id).ToArray();
		Assert.Equal(new[] { 10, 9, 8, 7, 1010, 1009, 1008, 1007, 1006, 1005, 1004, 1003 }, history);
		Assert.Equal(102, RuntimeData.GameMoney);
	}
}
