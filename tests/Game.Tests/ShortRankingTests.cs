/*
 * Checks the short ranking on two fronts. The first opens it from the quest stage info, which
 * moves to the Menu scene. There the ranking menu prefab is given a row for the player and three
 * top-ranker rows, then linked in, and the test checks the class count, a 1800-second span, the
 * player's row and the top points. The second checks that RankingUserListGroup.Convert orders
 * users by rank, pairs each with its person data, and builds nothing when person data is missing.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using SceneManager = VelveRix.SceneManager;

public class ShortRankingTests : IDisposable
{
	public void Dispose() { QuestTestScene.Stop(); }

	/// <summary>
	/// Makes a row part and wires its name and point labels into the fields CmnRankingUser reads.
	/// </summary>
	static CmnRankingUser Row(GameObject menu, string name)
	{
		var row = QuestTestScene.Part<CmnRankingUser>(menu, name);
		TestGame.Inspect(row, "m_UserName", QuestTestScene.Part<UILabel>(row.gameObject, "Name"));
		TestGame.Inspect(row, "m_PointValueLabel", QuestTestScene.Part<UILabel>(row.gameObject, "Point"));
		return row;
	}

	/// <summary>
	/// Inactive labels are included, so the result keeps the name-then-point order even when a
	/// label is hidden.
	/// </summary>
	static string[] Shown(CmnRankingUser row)
	{
		return row.GetComponentsInChildren<UILabel>(true).Select(l => l.text).ToArray();
	}

	[Fact]
	public void StageInfo_OpensTheShortRanking_WithOwnRankAndTopRankers()
	{
		QuestTestScene.Start();
		var quest = QuestTestScene.Load(new QuestScene.QuestSceneParam());
		TestGame.GlobalMenu();

		quest.GetComponentInChildren<QuestStageInfoController>(true).OnClickShortRanking();
		Assert.True(EngineLoop.RunUntil(() => SceneManager.CurrentScene is MenuScene, 300));
		// The Menu scene's link to the ranking menu, whose prefab holds its rows.
		var prefab = QuestTestScene.Prefab<MenuShortRankingController>("Menu_30minRankingTop_01");
		// The fields are set on the prefab before Link, so the menu made from it carries them.
		TestGame.Inspect(prefab, "m_MenuConfig", new GlobalMenu.MenuConfig());
		TestGame.Inspect(prefab, "m_RankingMe", Row(prefab.gameObject, "Me"));
		TestGame.Inspect(prefab, "m_RankingTopRanker", new[] { Row(prefab.gameObject, "1"), Row(prefab.gameObject, "2"), Row(prefab.gameObject, "3") });
		TestGame.Link(SceneManager.CurrentScene.transform, prefab.gameObject);

		Assert.True(EngineLoop.RunUntil(() => !SceneManager.IsLoading, 3000), string.Join("\n", QuestTestScene.Errors));
		var menu = SceneManager.CurrentScene.GetComponentInChildren<MenuShortRankingController>(true);
		Assert.True(menu.IsOpen);
		var data = ((MenuScene.MenuSceneParam)AppSceneBase.CtrlParam).short_ranking_data;
		Assert.Equal(3, data.class_num);
		// 1800 seconds is 30 minutes from start to end.
		Assert.Equal(1800, data.end_timestamp - data.start_timestamp);
		var rows = menu.GetComponentsInChildren<CmnRankingUser>(true);
		Assert.Equal(new[] { "ダミー助っ人_4", "1000" }, Shown(rows[0]));
		// Index 1 is the Point label, because Row creates Name first.
		Assert.Equal(new[] { "1000", "2000", "3000" }, rows.Skip(1).Select(r => Shown(r)[1]));
		Assert.True(0 == QuestTestScene.Errors.Count, string.Join("\n", QuestTestScene.Errors));
	}

	[Fact]
	public void RankingList_IsInRankOrder_WithOwnRank_AndDropsUsersWithoutPersonData()
	{
		// The score is 100 minus the rank, so a lower rank always has a higher score.
		Func<int, int, RankingUser> user = (member, rank) => new RankingUser { member = member, rank = rank, score = 100 - rank };
		Func<int, PersonDataGroup> person = id => new PersonDataGroup { user_id = id };
		var group = new RankingUserListGroup
		{
			my_ranking = user(5, 2),
			ranking_list = new[] { user(7, 3), user(5, 2), user(9, 4), user(3, 1) },
			person_data_group_list = new[] { person(3), person(5), person(7) },
		};

		group.Convert();

		// Ranks 1, 2 and 3 belong to members 3, 5 and 7. Member 9, at rank 4, has no person data
		// and is left out.
		Assert.Equal(new[] { 3, 5, 7 }, group.RankingDataList.Select(d => d.PersonData.user_id));
		Assert.Equal(2, group.MyRankingData.RankingUser.rank);
		Assert.Equal(5, group.MyRankingData.PersonData.user_id);

		// With no person data nothing is built.
		var empty = new RankingUserListGroup { ranking_list = group.ranking_list };
		empty.Convert();
		Assert.Null(empty.RankingDataList);
		Assert.Null(empty.MyRankingData);
	}
}
