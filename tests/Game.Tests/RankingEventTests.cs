/*
 * Checks ranking-event quests on the Quest scene: from the event list into the event top, entry,
 * the event's own quest list and its stage info, against QuestTestServer with answers per action;
 * then the event top's reward display and entry rule on a bare controller. Quests builds a quest
 * group for one event with one released stage per quest, stage id being quest id times 10, and
 * Score gives an event's user ranking with a score. The log handler is unhooked after each test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RankingEventTests : IDisposable
{
	public void Dispose() { QuestTestScene.Stop(); }

	static QuestDataGroup Quests(int event_id, params int[] ids)
	{
		// order_no follows the ids' order, so 401 gets 0 and 402 gets 1.
		return new QuestDataGroup
		{
			quest_list = ids.Select((id, i) => new QuestMaster { quest_id = id, order_no = i, event_id = event_id, event_type = EventQuestType.RANKING }).ToArray(),
			stage_list = ids.Select(id => new StageMaster { quest_id = id, stage_id = id * 10, is_release = true }).ToArray(),
		};
	}

	static RankingEventUser Score(int event_id, int score)
	{
		return new RankingEventUser { event_id = event_id, my_ranking = new RankingUser { score = score } };
	}

	[Fact]
	public void RankingQuest_OpensTheEventTop_EntersTheEvent_AndListsItsQuests()
	{
		using (var server = new QuestTestServer())
		{
			// Answers are set before the scene loads, so its first requests already get them:
			// event 7 is listed with one quest and a score of 120, and its init and specific quest
			// list are fixed here.
			server.Answers["quest/EventQuestList"] = req => new ResponseData_QuestEventQuestList { quest_data_group = Quests(7, 301), ranking_event_user_data_list = new[] { Score(7, 120) } };
			server.Answers["ranking_event/Init"] = req => new ResponseData_Ranking_EventInit { event_data = new RankingEventData { event_id = 7, name = "event", schedule_type = "event" } };
			server.Answers["quest/SpecificEventQuestList"] = req => new ResponseData_QuestSpecificEventQuestList { quest_data_group = Quests(7, 401, 402) };
			QuestTestScene.Start(server.Url);
			var scene = QuestTestScene.Load(new QuestScene.QuestSceneParam { quest_type = BattleCategory.EVENT_QUEST });
			var param = QuestScene.Param;

			// Picking the ranking event's quest switches the quest type to the ranking one, sends
			// ranking_event/Init for event 7 and opens the event top.
			scene.GetComponentInChildren<QuestQuestSelectController>(true).ItemClickFunc(scene.EventQuest[0]);
			var top = scene.GetComponentInChildren<QuestRankingEventTopController>(true);
			QuestTestScene.Opened(top);
			Assert.Equal(BattleCategory.RANKING_EVENT_QUEST, param.quest_type);
			Assert.Equal(7, server.Sent<RequestData_Ranking_EventInit>("ranking_event/Init").Single().event_id);

			// The first press enters the event; the next goes on to its quests.
			top.OnClickNextButton();
			// Entry is sent once for event 7, and the param's ranking event is marked as entered.
			Assert.True(EngineLoop.RunUntil(() => param.ranking_event.is_entry, 3000));
			Assert.Equal(7, server.Sent<RequestData_Ranking_EventEntry>("ranking_event/Entry").Single().event_id);
			top.OnClickNextButton();
			var select = scene.GetComponentInChildren<QuestRankingEventQuestSelectController>(true);
			QuestTestScene.Opened(select);
			Assert.Equal(7, server.Sent<RequestData_QuestSpecificEventQuestList>("quest/SpecificEventQuestList").Single().event_id);
			// The event's quests come back as 402 then 401, higher order_no first.
			Assert.Equal(new[] { 402, 401 }, param.ranking_event_quest.Select(q => q.Master.quest_id));

			// Index 1 is quest 401, which the stage info then opens with.
			select.ItemClickFunc(param.ranking_event_quest[1]);
			QuestTestScene.Opened(scene.GetComponentInChildren<QuestStageInfoController>(true));
			Assert.Equal(401, param.select_quest_id);
			Assert.Empty(QuestTestScene.Errors);
		}
	}

	[Fact]
	public void EventTop_ShowsTheNextPointReward_AndEntersOnlyWhileTheEventRuns()
	{
		QuestTestScene.Start();
		// The event top reads the score of its own event, index 1 for event 7, not the first
		// entry's 9999.
		QuestScene.Param = new QuestScene.QuestSceneParam { ranking_event_user_data_list = new[] { Score(8, 9999), Score(7, 0) } };
		var top = new GameObject("Top").AddComponent<QuestRankingEventTopController>();
		var num = new GameObject("Num").AddComponent<UILabel>();
		var point = new GameObject("Point").AddComponent<UILabel>();
		TestGame.Inspect(top, "m_RewardItemNumLabel", num);
		TestGame.Inspect(top, "m_RewardRequirePointLabel", point);
		TestGame.Inspect(top, "m_OpenedObject", new GameObject("Opened"));
		TestGame.Inspect(top, "m_NextButton", new GameObject("Next").AddComponent<CmnDialogButton>());
		// Sets event 7's score, shows the four point rewards under the given schedule and returns
		// the init data so is_entry can be checked.
		Func<int, string, ResponseData_Ranking_EventInit> show = (score, schedule) =>
		{
			QuestScene.Param.ranking_event_user_data_list[1].my_ranking.score = score;
			var data = new ResponseData_Ranking_EventInit
			{
				event_data = new RankingEventData { event_id = 7, schedule_type = schedule },
				point_reward_list = new[]
				{
					new EventPointReward { point_from = 300, sequence = 2, num = 5 },
					new EventPointReward { point_from = 100, sequence = 1, num = 1 },
					new EventPointReward { point_from = 500, sequence = 1, num = 9 },
					new EventPointReward { point_from = 300, sequence = 1, num = 3 },
				},
			};
			top.SetData(data);
			return data;
		};

		// The first threshold above the score, its first reward in sequence; a score on a threshold has reached it.
		show(250, "event");
		// At 250 the next threshold is 300, where sequence 1 (num 3) comes before sequence 2, and
		// 300 minus 250 leaves 50 points.
		Assert.Equal(new[] { "40701 3", "40702 50" }, new[] { num.text, point.text });
		show(300, "event");
		// At 300 that threshold is reached, so 500 is next with num 9 and 200 points to go.
		Assert.Equal(new[] { "40701 9", "40702 200" }, new[] { num.text, point.text });
		// Past the last threshold the last reward repeats at the last step (500 - 300): 700, 900 ...
		show(750, "event");
		// 750 lies between the repeated steps 700 and 900, so 900 minus 750 leaves 150 for num 9.
		Assert.Equal(new[] { "40701 9", "40702 150" }, new[] { num.text, point.text });

		// Next enters only under the "event" schedule; "landing_on" leaves is_entry false.
		foreach (string schedule in new[] { "landing_on", "event" })
		{
			var data = show(0, schedule);
			top.OnClickNextButton();
			EngineLoop.RunFrames(10);
			Assert.Equal("event" == schedule, data.is_entry);
		}
	}
}
