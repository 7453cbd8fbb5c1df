/*
 * Sends game API requests as coroutines and turns each outcome into callbacks, retries or error
 * dialogs. Send starts SendCore on HttpRequestManager.Instance. SendCore fills the shared request
 * fields and builds an HttpMsgPackRequest whose body goes through Compress and whose reply goes
 * through Decompress. It then either sends that request or, when NetworkSetting.UseOfflineMode is
 * set, answers it from a private Get… builder that GetDummyResponse finds by reflection. Server
 * error codes are mapped to a ResultCode by CheckErrorType, and SendCore loops until the request
 * succeeds, the user gives up, or the app goes back to title or quits. The static requestCount
 * backs IsRequesting, connectingController shows the indicator only after Initialize has set it,
 * and SceneChangeRequest picks a scene's init API and sends it without the indicator.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Reflection;
using System.Security.Cryptography;
using Ionic.Zlib;
using MsgPack;
using VelveRix;

/// <summary>
/// Httpリクエストを担当するクラスです。
/// </summary>
public static class AppHttpRequest
{
	#region 定義

	/// <summary>
	/// ステート
	/// </summary>
	public enum State
	{
		Idle,
		Send,
	}
	
	/// <summary>
	/// リザルトコード
	/// </summary>
	public enum ResultCode
	{
		/// <summary>
		/// 成功
		/// </summary>
		Success,
		
		/// <summary>
		/// ダイアログを閉じる
		/// </summary>
		ToClose,
		
		/// <summary>
		/// タイトルに戻る
		/// </summary>
		ToTitle,
		
		/// <summary>
		/// リトライ
		/// </summary>
		Retry,
		
		/// <summary>
		/// リトライもしくはタイトルに戻る
		/// </summary>
		RetryTitle,
		
		/// <summary>
		/// メンテナンス中
		/// </summary>
		Maintenance,
		
		/// <summary>
		/// アップデート
		/// </summary>
		VersionUp,
		
		/// <summary>
		/// 自動でログインする
		/// </summary>
		AutoLogin,
		
		/// <summary>
		/// リソースの更新
		/// </summary>
		ResourceUpdate,
		
		/// <summary>
		/// 終了
		/// </summary>
		Quit,
		
		/// <summary>
		/// リトライもしくは終了
		/// </summary>
		RetryQuit,
	}
	
	/// <summary>
	/// 成功コールバックデリゲート
	/// </summary>
	public delegate void SuccessCallback<T> (T response) where T : ResponseData_Base, new();

	/// <summary>
	/// 成功コールバック(ResponseBytesConvertChainで変換されるまえの生のバイト配列版)
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public delegate void SuccessRawDataCallback<T>(T response, byte[] bytes) where T:ResponseData_Base, new();
	
	/// <summary>
	/// エラーコールバックデリゲート
	/// </summary>
	public delegate bool FailedCallback<T> (int errorCode, T response) where T : ResponseData_Base, new();
	#endregion

	/// <summary>
	/// タイトルタグ起動文字
	/// </summary>
	private const string TITLE_TAG_START = "[t]";

	/// <summary>
	/// タイトルタグ終了文字
	/// </summary>
	private const string TITLE_TAG_END = "[/t]";
	
	/// <summary>
	/// テロップの最大リクエスト間隔
	/// </summary>
	private const int HOME_TELOP_REQUEST_INTERVAL = 15 * 60;
	
	/// <summary>
	/// リトライ試行回数
	/// </summary>
	private const int RETRY_NUM = 2;

	/// <summary>
	/// 通信中のリクエスト数
	/// </summary>
	private static int requestCount;

	/// <summary>
	/// 通信中表示
	/// </summary>
	private static ConnectingController connectingController;

	/// <summary>
	/// 最後にテロップをリクエストした時間
	/// </summary>
	private static float homeTelopRequestTime = -1f;

	/// <summary>
	/// チェックデジットに使うハッシュのインデックス
	/// </summary>
	public static readonly int[] CHECK_DIGIT_INDEX = new int[]{ 12, 5, 11, 2 };

	/// <summary>
	/// 展開用の作業バッファ
	/// </summary>
	private static byte[] decompressWorkBuffer = new byte[1024];
			
	/// <summary>
	/// ダイアログ表示意外で通信中か
	/// </summary>
	public static bool IsRequesting
	{
		get
		{
			// True while at least one SendCore run has incremented requestCount and not yet
			// reached its closing decrement, which includes time spent waiting on error dialogs,
			// re-login and retries.
			return 0 < requestCount;
		}
	}
	
	#region DummyData

	#region GetDummyResponse
	/// <summary>
	/// API用のダミーレスポンスを取得
	/// </summary>
	/// <param name="api"></param>
	/// <param name="req"></param>
	/// <returns></returns>
	private static ResponseData_Base GetDummyResponse (HttpRequestData api, RequestData_Base req)
	{
		// The action is split on '/' and needs at least one slash. The first part gets its first
		// letter upper-cased and the second is used as it stands. For example,
		// "short_ranking/Init" looks up GetShort_rankingInit.
		string apiName = api.action.Split ('/')[0];
		apiName = char.ToUpperInvariant (apiName [0]) + apiName.Substring (1);
		Type type = typeof(AppHttpRequest);
		string methodName = "Get" + apiName + api.action.Split ('/')[1];
		// Both public and non-public static methods are searched by exact name, so a builder has
		// to be a static member of AppHttpRequest. A missing builder logs a warning and returns
		// null, which SendCore then treats as a reply carrying response_code 100.
		MethodInfo method = type.GetMethod (methodName, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public);
		if (null == method)
		{
			DWDebug.LogWarning ("failed get dummy response data. " + api);
			return null;
		}
		// The request is passed as the only argument, so the builder's parameter type must accept
		// the request's runtime type or Invoke throws. A result that is not a ResponseData_Base
		// becomes null through the as cast.
		return method.Invoke (null, new object[]{ req }) as ResponseData_Base;
	}
	#endregion
	
	private static ResponseData_DownloadMasterData GetDownloadMasterData (RequestData_DownloadMasterData req)
	{
		// Loads packed master data from the Resources path Dummy/DummyMasterData and unpacks it
		// with the MsgPack ObjectPacker. GetTitleCheckResourceUpdate also calls this to read the
		// latest master version, so both dummy APIs need that asset.
		TextAsset textAsset = Resources.Load<TextAsset> ("Dummy/DummyMasterData");
		ObjectPacker packer = new ObjectPacker ();
		return packer.Unpack<ResponseData_DownloadMasterData> (textAsset.bytes);
	}
	
		
	private static ResponseData_LoginInit GetLoginInit (RequestData_LoginInit req)
	{
		ResponseData_LoginInit res = new ResponseData_LoginInit ();
		res.is_pending = false;
		return res;
	}

	private static ResponseData_LoginStartup GetLoginStartup (RequestData_LoginStartup req)
	{
		// Every offline login variant fixes user_id to 1 where it sets one and returns the same
		// literal token, name and codes, so an offline session always runs as one user.
		ResponseData_LoginStartup res = new ResponseData_LoginStartup ();
		res.user_id = 1;
		res.auth_token = "dummy-request";
		res.user_name = "dummy";
		res.user_code = "USERCODE";
		res.friend_code = "FRIENDCODE";
		res.transfar_code = "TRANSFERCODE";
		return res;
	}

	private static ResponseData_LoginAuth GetLoginAuth (RequestData_LoginAuth req)
	{
		ResponseData_LoginAuth res = new ResponseData_LoginAuth ();
		res.auth_token = "dummy-request";
		res.user_name = "dummy";
		res.user_code = "USERCODE";
		res.friend_code = "FRIENDCODE";
		res.transfar_code = "TRANSFERCODE";
		return res;
	}

	private static ResponseData_LoginTransfer GetLoginTransfer (RequestData_LoginTransfer req)
	{
		ResponseData_LoginTransfer res = new ResponseData_LoginTransfer ();
		res.user_id = 1;
		res.auth_token = "dummy-request";
		res.user_name = "dummy";
		res.user_code = "USERCODE";
		res.friend_code = "FRIENDCODE";
		res.transfar_code = "TRANSFERCODE";
		return res;
	}

	private static ResponseData_LoginResume GetLoginResume (RequestData_LoginResume req)
	{
		ResponseData_LoginResume res = new ResponseData_LoginResume ();
		return res;
	}

	private static ResponseData_TitleMaintenance GetTitleMaintenance (RequestData_TitleMaintenance req)
	{
		ResponseData_TitleMaintenance res = new ResponseData_TitleMaintenance ();
		res.play_enable = true;
		return res;
	}

	private static ResponseData_TitleCheckResourceUpdate GetTitleCheckResourceUpdate (RequestData_TitleCheckResourceUpdate req)
	{
		ResponseData_DownloadMasterData d = GetDownloadMasterData (null);
		int currentMasterVersion = MasterDataManager.MasterVersion;
		int latestMasterVersion = d.current_master_version;
		ResponseData_TitleCheckResourceUpdate res = new ResponseData_TitleCheckResourceUpdate ();
		// An update is required only when the local master version is below the version stored in
		// the dummy asset. For example, local 3 against asset 5 gives true, and equal versions
		// give false.
		res.require_update = currentMasterVersion < latestMasterVersion;
		return res;
	}
	
	private static ResponseData_HomeInit GetHomeInit (RequestData_HomeInit req)
	{
		ResponseData_HomeInit res = new ResponseData_HomeInit ();
		UserData userData = new UserData ();
		userData.user_id = 1;
		userData.name = "dummy";
		userData.stamina = 40;
		userData.stamina_max = 50;
		// stamina_recover_sec is filled with the current Unix time in seconds taken from
		// TimeUtility.
		userData.stamina_recover_sec = (int)TimeUtility.DateTimeToUnixTime (DateTime.Now);
		// Takes the single entry of a one-element person list and overwrites its user_id with the
		// requesting user's, so the leader data belongs to the caller.
		PersonDataGroup leaderPerson = CreatePersonGroup_Dummy (1) [0];
		leaderPerson.user_id = req.user_id;
		SerifData[] serif = new SerifData[3];
		serif [0] = new SerifData ();
		serif [0].type = 2;
		serif [0].text = "通常：ユニット1-1";
		serif [0].voice_id = 1;
		serif [1] = new SerifData ();
		serif [1].type = 2;
		serif [1].text = "通常：ユニット1-2";
		serif [1].voice_id = 2;
		serif [2] = new SerifData ();
		serif [2].type = 2;
		serif [2].text = "通常：ユニット1-3";
		serif [2].voice_id = 3;
		BannerData[] banner = CreateBannerData_Dummy ();
		LoginBonusData loginBonusData = new LoginBonusData ();
		loginBonusData.valid_from = 1441033200;
		loginBonusData.valid_to = 2114348399;
		loginBonusData.stamp_num = 3;
		loginBonusData.stamp = new LoginBonusStampData[5];
		loginBonusData.stamp [0] = new LoginBonusStampData ();
		loginBonusData.stamp [0].day = 1;
		loginBonusData.stamp [0].item_id = 102000001;
		loginBonusData.stamp [0].num = 50;
		loginBonusData.stamp [1] = new LoginBonusStampData ();
		loginBonusData.stamp [1].day = 2;
		loginBonusData.stamp [1].item_id = 102000001;
		loginBonusData.stamp [1].num = 60;
		loginBonusData.stamp [2] = new LoginBonusStampData ();
		loginBonusData.stamp [2].day = 3;
		loginBonusData.stamp [2].item_id = 102000001;
		loginBonusData.stamp [2].num = 70;
		loginBonusData.stamp [3] = new LoginBonusStampData ();
		loginBonusData.stamp [3].day = 4;
		loginBonusData.stamp [3].item_id = 102000001;
		loginBonusData.stamp [3].num = 80;
		loginBonusData.stamp [4] = new LoginBonusStampData ();
		loginBonusData.stamp [4].day = 5;
		loginBonusData.stamp [4].item_id = 102000001;
		loginBonusData.stamp [4].num = 90;
		string checkKey = "Territory_Dummy_LoginBonusCheck";
		// The stored value is the last day seen, formatted as a yyyyMMdd integer. These integers
		// grow with the date, so a smaller stored value, or the default 0 on a first run, means a
		// new day has started.
		int loginCheck = PlayerPrefs.GetInt (checkKey, 0);
		int todayInt = int.Parse (DateTime.Now.ToString ("yyyyMMdd"));
		bool today = loginCheck < todayInt;
		// Today's value is written back before the response is built, so a second HomeInit on the
		// same day sets login_bonus_data to null below.
		PlayerPrefs.SetInt (checkKey, todayInt);
		string[] telop = new string[3]{ "ダミーテロップ1です。", "ダミーテロップ2です。", "ダミーテロップ3です。" };
		ShortRankingUser shortRanking = new ShortRankingUser ();
		shortRanking.member = req.user_id;
		shortRanking.rank = 100;
		shortRanking.score = 1000;
		int eventIntervalTime = 30 * 60;
		// Floors the current timestamp to a 30-minute (1800 s) boundary and ends the window one
		// interval later. For example, a timestamp of 4000 gives 4000 / 1800 = 2, so the start is
		// 3600 and the end is 5400.
		shortRanking.start_timestamp = (RuntimeData.CurrentTimestamp / eventIntervalTime) * eventIntervalTime;
		shortRanking.end_timestamp = shortRanking.start_timestamp + eventIntervalTime;
		// Both ranking events reuse the short ranking's end time and differ only in schedule_type.
		// Both go into ranking_event_data_list.
		RankingEventData landigOn = new RankingEventData ();
		landigOn.event_id = 1;
		landigOn.name = "dummy event";
		landigOn.quest_id = 1;
		landigOn.resource = "Banner_Test_04";
		landigOn.schedule_type = "landing_on";
		landigOn.end_timestamp = shortRanking.end_timestamp;
		RankingEventData eventData = new RankingEventData ();
		eventData.event_id = 1;
		eventData.name = "dummy event";
		eventData.quest_id = 1;
		eventData.resource = "Banner_Test_04";
		eventData.schedule_type = "event";
		eventData.end_timestamp = shortRanking.end_timestamp;
		InterruptedBattleData interruptedBattle = new InterruptedBattleData ();
		interruptedBattle.quest_type = 2;
		interruptedBattle.stage_id = 1;
		
		// データ設定
		res.user_data = userData;
		res.game_money = 12345;
		res.free_money = 678;
		res.virtual_money = 999;
		res.present_num = 1;
		res.news_num = 3;
		res.bank_point = 3000;
		res.bank_prize_num = 2;
		res.person_data = leaderPerson;
		res.serif_list = serif;
		res.banner_list = banner;
		res.telop_requested = true;
		res.telop_list = telop;
		res.global_resource = "background_Header_01";
		res.home_resource = "background_main_01";
		res.game_target_text = "dummy : game target text";
		// login_bonus_data is non-null only on the first HomeInit of a day, as decided by the
		// PlayerPrefs check above.
		res.login_bonus_data = today ? loginBonusData : null;
		res.short_ranking_current = shortRanking;
		res.short_ranking_last_result = shortRanking;
		res.ranking_event_data_list = new RankingEventData[]{ eventData, landigOn };
		res.interrupted_battle = interruptedBattle;
		
		return res;
	}
	
	private static ResponseData_HomeGetPresentBox GetHomeGetPresentBox (RequestData_HomeGetPresentBox req)
	{
		ResponseData_HomeGetPresentBox res = new ResponseData_HomeGetPresentBox ();
		
		List<PresentContents> contents = new List<PresentContents> ();
		List<PresentMail> mail = new List<PresentMail> ();
		int presentBoxID = 0;
		int mailID = 1;
		// The received flag shifts both id ranges. Unreceived boxes get mails 1..5 with present
		// ids 1..10, and received boxes get mails 1001..1005 with present ids 1001..1010, read
		// flags set in both cases.
		if (req.received)
		{
			presentBoxID = 1000;
			mailID = 1001;
		}
		for (int i = mailID; i < mailID+5; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				PresentContents content = new PresentContents ();
				content.present_box_id = ++presentBoxID;
				content.mail_id = i;
				// Each mail holds two contents. For j = 0 the id steps by 100 through 15 values
				// keyed on the mail id (mail 3 gives 40000401), and for j = 1 the id is 51100012.
				content.item_id = 0 == j ? 40000101 + (i % 15) * 100 : 51100011 + j;
				content.level = 1;
				content.num = 1;
				content.is_read = req.received;
				content.receive_date = 0;
				content.valid_to = (int)TimeUtility.DateTimeToUnixTime (DateTime.Now);
				contents.Add(content);
			}
			PresentMail mailContent = new PresentMail ();
			mailContent.mail_id = i;
			mailContent.subject = i + "日目のログインボーナスです";
			mail.Add (mailContent);
		}
		
		res.contents = contents.ToArray ();
		res.mail = mail.ToArray ();
		res.present_max = 999;
		res.present_history_max = 100;
		return res;
	}
	
	private static ResponseData_HomeReceivePresentBox GetHomeReceivePresentBox (RequestData_HomeReceivePresentBox req)
	{
		ResponseData_HomeReceivePresentBox res = new ResponseData_HomeReceivePresentBox ();
		
		List<int> success = new List<int> ();
		// Every requested id is echoed back as received. A null present_box_ids throws in the
		// foreach.
		foreach (int presentBoxId in req.present_box_ids)
		{
			success.Add (presentBoxId);
		}
	
		res.success = success.ToArray ();
		
		QuantityData d = new QuantityData();
		d.num = 10;
		d.max = 50;
		res.equip_quantity = d;
		
		return res;
	}

	private static BannerData[] CreateBannerData_Dummy ()
	{
		// Four fixed banners, each giving a resource, a target scene name and a string parameter.
		// Home and all three quest list builders share them.
		BannerData[] banner = new BannerData[4];
		banner [0] = new BannerData ();
		banner [0].resource = "Banner_Test_01";
		banner [0].scene_name = "Gacha";
		banner [0].param = "0";
		banner [1] = new BannerData ();
		banner [1].resource = "Banner_Test_02";
		banner [1].scene_name = "Menu";
		banner [1].param = "1";
		banner [2] = new BannerData ();
		banner [2].resource = "Banner_Test_02";
		banner [2].scene_name = "Party";
		banner [2].param = "0";
		banner [3] = new BannerData ();
		banner [3].resource = "Banner_Test_01";
		banner [3].scene_name = "Menu";
		banner [3].param = "0";
		return banner;
	}
		
	private static ResponseData_QuestNormalQuestList GetQuestNormalQuestList (RequestData_QuestNormalQuestList req)
	{
		ResponseData_QuestNormalQuestList res = new ResponseData_QuestNormalQuestList ();
		// The argument indexes the title array in CreateQuestDataGroup_Dummy, so only 0, 1 or 2
		// are valid. This normal list passes 0, the force list passes 1 and the event list passes
		// 2, and the rest of the three builders is identical.
		res.quest_data_group = CreateQuestDataGroup_Dummy (0);
		int PARTY_NUM = 5;
		int UNIT_NUM = 5;
		res.party_data_group = CreatePartyDataGroup_Dummy (PARTY_NUM, UNIT_NUM);
		QuantityData equipQuantity = new QuantityData ();
		equipQuantity.max = 50;
		equipQuantity.num = 20;
		res.equip_quantity = equipQuantity;
		QuantityData unitQuantity = new QuantityData ();
		unitQuantity.max = 50;
		unitQuantity.num = 20;
		res.unit_quantity = unitQuantity;
		res.bank_point = 250;
		res.banner_list = CreateBannerData_Dummy ();
		return res;
	}

	private static ResponseData_QuestForceQuestList GetQuestForceQuestList (RequestData_QuestForceQuestList req)
	{
		ResponseData_QuestForceQuestList res = new ResponseData_QuestForceQuestList ();
		res.quest_data_group = CreateQuestDataGroup_Dummy (1);
		int PARTY_NUM = 5;
		int UNIT_NUM = 5 ;
		res.party_data_group = CreatePartyDataGroup_Dummy (PARTY_NUM, UNIT_NUM);
		QuantityData equipQuantity = new QuantityData ();
		equipQuantity.max = 50;
		equipQuantity.num = 20;
		res.equip_quantity = equipQuantity;
		QuantityData unitQuantity = new QuantityData();
		unitQuantity.max = 50;
		unitQuantity.num = 20;
		res.unit_quantity = unitQuantity;
		res.bank_point = 250;
		res.banner_list = CreateBannerData_Dummy ();
		return res;
	}

	private static ResponseData_QuestEventQuestList GetQuestEventQuestList (RequestData_QuestEventQuestList req)
	{
		ResponseData_QuestEventQuestList res = new ResponseData_QuestEventQuestList ();
		res.quest_data_group = CreateQuestDataGroup_Dummy (2);
		int PARTY_NUM = 5;
		int UNIT_NUM = 5 ;
		res.party_data_group = CreatePartyDataGroup_Dummy (PARTY_NUM, UNIT_NUM);
		QuantityData equipQuantity = new QuantityData ();
		equipQuantity.max = 50;
		equipQuantity.num = 20;
		res.equip_quantity = equipQuantity;
		QuantityData unitQuantity = new QuantityData();
		unitQuantity.max = 50;
		unitQuantity.num = 20;
		res.unit_quantity = unitQuantity;
		res.bank_point = 250;
		res.banner_list = CreateBannerData_Dummy ();
		return res;
	}

	private static ResponseData_QuestHelperList GetQuestHelperList (RequestData_QuestHelperList req)
	{
		ResponseData_QuestHelperList res = new ResponseData_QuestHelperList ();
		// Fifteen helpers with user ids 100, 200, … 1500, each carrying one unit and its
		// equipment.
		res.helper_data_group = CreatePersonGroup_Dummy (15);
		return res;
	}

	private static ResponseData_QuestNormalDecision GetQuestNormalDecision (RequestData_QuestNormalDecision req)
	{
		return new ResponseData_QuestNormalDecision ();
	}

	private static ResponseData_QuestForceDecision GetQuestForceDecision (RequestData_QuestForceDecision req)
	{
		return new ResponseData_QuestForceDecision ();
	}

	private static ResponseData_QuestEventDecision GetQuestEventDecision (RequestData_QuestEventDecision req)
	{
		return new ResponseData_QuestEventDecision ();
	}

	private static ResponseData_QuestRankingEventDecision GetQuestRankingEventDecision (RequestData_QuestRankingEventDecision req)
	{
		return new ResponseData_QuestRankingEventDecision ();
	}

	private static QuestDataGroup CreateQuestDataGroup_Dummy (int type)
	{
		// Builds 15 quests of 20 stages each, 300 stage entries in all, with global stage ids
		// 1..300. The stages of quest q occupy ids q*20+1 to q*20+20 (quest index from 0).
		QuestDataGroup group = new QuestDataGroup ();
		string[] title = new string[3]{ "通常", "ハード", "イベント" };
		int quest_num = 15;
		int stage_num = 20;
		QuestMaster[] quest = new QuestMaster[quest_num];
		for (int i = 0; i < quest_num; i++)
		{
			QuestMaster q = new QuestMaster ();
			q.quest_id = i + 1;
			q.name = "ダミー" + title [type] + "クエスト(" + (i + 1) + ")";
			q.valid_to = 0;
			q.order_no = i;
			q.stage_num = 5;
			quest [i] = q;
		}
		group.quest_list = quest;
		int total_num = stage_num * quest_num;
		// (int)(20 * 0.75f) = 15, so stages with in-quest index 0..14 are released with full data,
		// while 15..19 carry only quest_id, stage_id and is_release = false.
		int release_num = (int)(stage_num * 0.75f);
		List<StageMaster> sm = new List<StageMaster> ();
		for (int i = 0; i < total_num; i++) {
			int quest_index = i / stage_num;
			int index = i - quest_index * stage_num;
			if (index < release_num) {
				StageMaster stage = new StageMaster ();
				stage.quest_id = quest_index + 1;
				stage.stage_id = i + 1;
				stage.name = "ダミー" + title [type] + "ステージ(" + (i + 1) + ")";
				stage.order_no = index;
				// Stamina cost, bank point and reward ids all equal the in-quest index plus one,
				// so the first stage of each quest costs 1 and the fifteenth costs 15.
				stage.consume_stamina = ((index + 1) * 1);
				stage.get_bank_point = ((index + 1) * 1);
				stage.description = stage.name + "の説明です。";
				stage.first_reward_id = index + 1;
				stage.reward_id = index + 1;
				stage.resonance_type = index % 5;
				stage.is_release = true;
				sm.Add (stage);

			} else {
				StageMaster stage = new StageMaster ();
				stage.quest_id = quest_index + 1;
				stage.stage_id = i + 1;
				stage.is_release = false;
				sm.Add (stage);
			}
		}
		group.stage_list = sm.ToArray ();
		// Play records cover one stage fewer than the released count: in-quest indexes 0..13.
		// Index 0 gets play_count 15, clear_count 14 and hi_score 10000, and the counts fall by
		// one per stage.
		int play_stage_num = release_num - 1;
		List<StagePlayData> psl = new List<StagePlayData> ();
		for (int i = 0; i < total_num; i++) {
			int quest_index = i / stage_num;
			int index = i - quest_index * stage_num;
			if (index < play_stage_num) {
				StagePlayData info = new StagePlayData ();
				info.stage_id = i + 1;
				info.play_count = release_num - index;
				info.clear_count = info.play_count - 1;
				info.hi_score = (index + 1) * 10000;
				psl.Add (info);
			}
		}
		group.play_stage = psl.ToArray ();
		int attribute_num = 5;
		int attribute_max = 3;
		int attribute_total_num = total_num * attribute_max;
		List<StageAttributeMaster> sam = new List<StageAttributeMaster> ();
		for (int i = 0; i < attribute_total_num; i++) {
			int quest_index = i / play_stage_num;
			int index = i - quest_index * stage_num * attribute_max;
			if (index < release_num * attribute_max) {
				StageAttributeMaster info = new StageAttributeMaster ();
				// Three attribute rows are produced per stage id (i / 3 + 1). The attribute is a
				// random int from 1 to 5, because Unity's int Random.Range excludes its maximum,
				// and it is formatted into the resource name with two digits, for example 3 gives
				// Icon_Attribute_03.
				info.stage_id = i / attribute_max + 1;
				info.attribute = UnityEngine.Random.Range (1, attribute_num + 1);
				info.resource = "Icon_Attribute_" + info.attribute.ToString ("D2");
				sam.Add (info);
			}	
		}
		group.attribute_list = sam.ToArray ();
		// The mission group is built for all 300 stages, so missions and clear data line up with
		// the stage ids above.
		group.mission_data_group = CreateMissionDataGroup_Dummy (total_num, false);
		return group;
	}	

	private static MissionDataGroup CreateMissionDataGroup_Dummy (int stage_num, bool is_all_clear)
	{
		// Builds three missions per stage, each pointing at its own condition id i + 1. Each
		// condition id then gets four rank rows, and clear data is added per stage and mission
		// type. Conditions are emitted in runs of RANK_MAX with the same condition_id, so the
		// condition ids match the mission ids.
		MissionDataGroup group = new MissionDataGroup ();
		int MISSION_MAX = 3;
		int RANK_MAX = 4;
		int MISSION_RANK_MAX = MISSION_MAX * RANK_MAX;		
		int MISSION_NUM = stage_num * MISSION_MAX;
		List<MissionMaster> ml = new List<MissionMaster> ();
		for(int i = 0; i < MISSION_NUM; i++)
		{
			int stage_index = i / MISSION_MAX;
			MissionMaster m = new MissionMaster ();
			m.stage_id = stage_index + 1;
			m.mission_type = i % MISSION_MAX + 1;
			m.condition_id = i + 1;
			ml.Add (m);
		}
		group.mission_list = ml.ToArray ();
		int CONDITION_NUM = stage_num * MISSION_RANK_MAX;
		List<MissionConditionMaster> mcl = new List<MissionConditionMaster> ();
		for(int i = 0; i < CONDITION_NUM; i++)
		{
			MissionConditionMaster con = new MissionConditionMaster ();
			// For stage_num 1, missions get condition ids 1, 2 and 3. The twelve condition rows
			// are then ids 1,1,1,1,2,2,2,2,3,3,3,3 with ranks cycling 1..4.
			con.condition_id = i / RANK_MAX + 1;
			con.rank = i % RANK_MAX + 1;
			con.value = UnityEngine.Random.Range (0.0f, 100.0f);
			con.reward_id = 1;
			mcl.Add (con);
		}
		group.mission_condition = mcl.ToArray ();
		
		int CLEAR_NUM = stage_num * MISSION_MAX;
		List<MissionClearData> clearList = new List<MissionClearData> ();
		for (int i = 0; i < CLEAR_NUM; i++) {
			int stage_index = i / MISSION_MAX;
			MissionClearData data = new MissionClearData ();
			data.stage_id = stage_index + 1;
			data.mission_type = i % MISSION_MAX + 1;
			// With is_all_clear every mission reports the top rank 4. Otherwise a random int from
			// 0 to 4 is used, since the int overload excludes its maximum.
			data.rank = is_all_clear ? RANK_MAX : UnityEngine.Random.Range (0, 5);
            data.value = data.rank <= 0 ? 0.0f : UnityEngine.Random.Range(0.0f, 100.0f);//AddMissionResultWindow中のMVP判定の都合上とりあえず0か!0(100以下の任意の値)だけを返す
			clearList.Add (data);
		}
		group.clear_mission = clearList.ToArray ();
		group.reward_list = CreateRewardDataList_Dummy (1, 0);
		return group;
	}

	private static RewardData[] CreateRewardDataList_Dummy (int num, int unit_num = 0)
	{
		// Item rewards come first, then unit rewards, and reward ids restart at 1 in the second
		// loop. For example (5, 2) gives ids 1,2,3,4,5,1,2, and item ids cycle through
		// 51100011..51100013.
		List<RewardData> rdl = new List<RewardData> ();
		for (int i = 0; i < num; i++) {
			RewardData r = new RewardData ();
			r.reward_id = i + 1;
			r.item_id = 51100011 + i % 3;
			r.level = 1;
			r.num = 1;
			rdl.Add (r);
		}
		for (int i = 0; i < unit_num; i++) {
			RewardData r = new RewardData ();
			r.reward_id = i + 1;
			r.item_id = 40000101 + (i % 15) * 100;
			r.level = 1;
			r.num = 1;
			rdl.Add (r);
		}
		return rdl.ToArray ();
	}

	private static PartyDataGroup CreatePartyDataGroup_Dummy (int party_num, int unit_num, bool is_formation = false)
	{
		PartyDataGroup group = new PartyDataGroup ();
		
		// パーティフォーメーションデータ
		PartyFormationData[] pf = new PartyFormationData[PartyConst.MAX_PARTY_NUM];
		// A formation entry exists for every one of PartyConst.MAX_PARTY_NUM parties. Only the
		// first party_num get a name, the rest an empty string, and only the first party is marked
		// favorite.
		for (int i = 0; i < PartyConst.MAX_PARTY_NUM; i++)
		{
			PartyFormationData p = new PartyFormationData ();
			p.party_id = i + 1;
			p.party_name = i < party_num ? "ダミーパーティ_" + (i + 1) : string.Empty;
			p.is_favorite = (0 == i);
			pf[i] = p;
		}
		group.party_formation_data = pf;
		// パーティメンバーデータ
		int SLOT_NUM = 5;
		PartyMemberData[] pm = new PartyMemberData[PartyConst.MAX_PARTY_NUM * SLOT_NUM];
		for (int i = 0; i < pm.Length; i++)
		{
			PartyMemberData p = new PartyMemberData ();
			// Member rows are grouped five per party in party order. For parties within party_num,
			// slot_no repeats the sequence 1..5, so every such party references unit slots 1..5;
			// rows past party_num * 5 get slot_no 0.
			p.party_id = i / SLOT_NUM + 1;
			p.sequence_no = i % SLOT_NUM + 1;
			p.slot_no = i >= party_num * SLOT_NUM ? 0 : i % SLOT_NUM + 1;
			pm[i] = p;
		}
		group.party_member_data = pm;
		// With is_formation the group carries no inventories. GetPartyInit uses this and supplies
		// the unit and equipment lists on the response itself.
		if (!is_formation) {
			group.unit_inventory_list = CreateUnitInventoryDataList_Dummy (unit_num);
			group.equip_inventory_list = CreateEquipInventoryDataList_Dummy (unit_num);
		}
		
		return group;
	}
	
	/// <summary>
	/// ユニット所持リストを作成
	/// </summary>
	/// <param name="unit_num"></param>
	/// <returns></returns>
	private static UnitInventoryData[] CreateUnitInventoryDataList_Dummy (int unit_num)
	{
		// Item ids cycle through 15 values spaced 100 apart, for example i = 16 gives 40000101 + 1
		// * 100 = 40000201. slot_no is 1-based, and unit_num 0 yields an empty array.
		int baseItemId = 40000101;
		UnitInventoryData[] ui = new UnitInventoryData[unit_num];
		
		for (int i = 0; i < unit_num; i++)
		{
			UnitInventoryData u = new UnitInventoryData ();
			u.item_id = baseItemId + (i % 15) * 100;
			u.slot_no = i + 1;
			u.level = 1;
			u.exp = 50;
			u.main_equip_category = 501;
			u.limitbreak_count = 0;
			ui[i] = u;
		}
		return ui;
	}
	
	/// <summary>
	/// 装備所持リストを作成
	/// </summary>
	/// <returns></returns>
	private static EquipInventoryData[] CreateEquipInventoryDataList_Dummy (int unit_num)
	{
		int UNIT_EQUIP_NUM = 2;
		int EMPTY_EQUIP_NUM = 40;
		
		// Two pieces per unit plus 40 spare ones. For example, unit_num 5 gives 50 items, of which
		// 0..9 are equipped to unit slots 1..5 in pairs and 10..49 stay unassigned.
		int MAX_EQUIP_NUM = unit_num * UNIT_EQUIP_NUM + EMPTY_EQUIP_NUM;
		int[] equip_id_list = new int[]{
				51100011, //Equip_Main_01_00001_Weapon_01
				51100021, //Equip_Main_02_00002_Armor_01
				51100011,
				51100021,
				51100011,
				51100021,
				51100011,
				51100021,
				51100011,
				51100021,
				51100011,
				51100021,
			};
		EquipInventoryData[] items = new EquipInventoryData[MAX_EQUIP_NUM];
		
		items = new EquipInventoryData[MAX_EQUIP_NUM];
		for (int i = 0; i < MAX_EQUIP_NUM; i++) {
			// The id list alternates between two values, so even indexes get 51100011 and odd
			// indexes get 51100021, and each unit ends up with one of each.
			int index = i % equip_id_list.Length;
			EquipInventoryData item = new EquipInventoryData();
			item.item_id = equip_id_list[index];
			item.slot_no = i + 1;
			item.level = 1;
			// Only the first unit_num * 2 items point at a unit, using i / 2 + 1. Items past that
			// get unit_slot_no 0.
			if (i < MAX_EQUIP_NUM - EMPTY_EQUIP_NUM) {
				item.unit_slot_no = i / UNIT_EQUIP_NUM + 1;
			} else {
				item.unit_slot_no = 0;
			}
			item.skill_level = 1;
			items[i] = item;
		}
		return items;
	}

	/// <summary>
	/// アイテムリストを作成
	/// </summary>
	/// <returns></returns>
	private static ItemData[] CreateItemData_Dummy ()
	{
		List<ItemData> itemList = new List<ItemData> ();
		
		string[] names = new string[]{
			"成長素材１", "成長素材２", "成長素材３",
			"ユニット上限解放素材１", "ユニット上限解放素材２", "ユニット上限解放素材３", "ユニット上限解放素材４", "ユニット上限解放素材５",
			"装備進化素材１", "装備進化素材２", "装備進化素材３", "装備進化素材４", "装備進化素材５",
		};
		string[] descriptions = new string[]{
			"成長素材１の説明", "成長素材２の説明", "成長素材３の説明",
			"ユニット上限解放素材１の説明", "ユニット上限解放素材２の説明", "ユニット上限解放素材３の説明", "ユニット上限解放素材４の説明", "ユニット上限解放素材５の説明",
			"装備進化素材１の説明", "装備進化素材２の説明", "装備進化素材３の説明", "装備進化素材４の説明", "装備進化素材５の説明",
		};
		string[] resources = new string[]{
			"evolution_04_0005_Tail_01", "evolution_04_0005_Tail_01", "evolution_04_0005_Tail_01",
			"evolution_07_0005_StrongHorn_01", "evolution_07_0005_StrongHorn_01", "evolution_07_0005_StrongHorn_01", "evolution_07_0005_StrongHorn_01", "evolution_07_0005_StrongHorn_01",
			"evolution_01_0005_Liquid_01", "evolution_01_0005_Liquid_02", "evolution_01_0005_Liquid_03", "evolution_01_0005_Liquid_04", "evolution_01_0005_Liquid_05",
		};
		
		int growthItemBaseId = 304000001;
		int limitBreakItemBaseId = 305000001;
		int evolveItemBaseId = 306000001;
		
		int indexGrowth = 3;
		int indexLimitBreak = 8;
		int indexEvolve = 13;
		
		// The three index bounds split the 13 entries into categories 304 (indexes 0..2), 305
		// (3..7) and 306 (8..12), and each base id counts up from its bound. For example, i = 4
		// gives 305000001 + 4 - 3 = 305000002.
		for (int i = 0, num = names.Length; i < num; i++)
		{
			ItemData item = new ItemData ();
			if (i < indexGrowth)
			{
				item.item_id = growthItemBaseId + i;
				item.category = 304;
			}
			else if (i < indexLimitBreak)
			{
				item.item_id = limitBreakItemBaseId + i - indexGrowth;
				item.category = 305;
			}
			else if (i < indexEvolve)
			{
				item.item_id = evolveItemBaseId + i - indexLimitBreak;
				item.category = 306;
			}
			if (i < indexEvolve)
			{
				item.name = names [i];
				item.description = descriptions [i];
				item.resource = resources [i];
			}
			item.num = 100;
			// Rarity is a random int from 1 to 3, since the maximum of 4 is exclusive.
			item.rarity = UnityEngine.Random.Range (1, 4);
			itemList.Add (item);
		}
		return itemList.ToArray ();
	}
	
	/// <summary>
	/// アイテム所持リストを作成
	/// </summary>
	/// <returns></returns>
	private static ItemInventoryData[] CreateItemInventoryData_Dummy ()
	{
		List<ItemInventoryData> ii = new List<ItemInventoryData>();
		
		int statusItemBaseId = 1000001; //Item_Status_xxx
		int droppableItemBaseId = 2000010; //Item_Droppable_xxx
		int shopItemBaseId1 = 3000011; //Item_Shop_01_xxx
		int shopItemBaseId2 = 3000301; //Item_Shop_03_xxx
		
		int STATUS_ITEM_NUM = 3;
		int DROPPABLE_ITEM_NUM = 5;
		int SHOP_ITEM_NUM1 = 5;
		int SHOP_ITEM_NUM2 = 5;
		
		int indexStatus = STATUS_ITEM_NUM;
		int indexDroppable = indexStatus + DROPPABLE_ITEM_NUM;
		int indexShopItem1 = indexDroppable + SHOP_ITEM_NUM1;
		int indexShopItem2 = indexShopItem1 + SHOP_ITEM_NUM2;
		
		// Builds 18 entries in four consecutive blocks of 3, 5, 5 and 5. Droppable ids step by 10,
		// so i = 5 gives 2000010 + (5 - 3) * 10 = 2000030, while the two shop blocks step by 1.
		for(int i = 0, num = indexShopItem2; i < num; i++)
		{
			ItemInventoryData item = new ItemInventoryData();
			if(i < indexStatus)
			{
				item.item_id = statusItemBaseId + i % STATUS_ITEM_NUM;
			}
			else if(i < indexDroppable)
			{
				item.item_id = droppableItemBaseId + (i - indexStatus) % DROPPABLE_ITEM_NUM * 10;
			}
			else if(i < indexShopItem1)
			{
				item.item_id = shopItemBaseId1 + (i - indexDroppable) % SHOP_ITEM_NUM1;
			}
			else if(i < indexShopItem2)
			{
				item.item_id = shopItemBaseId2 + (i - indexShopItem1) % SHOP_ITEM_NUM2;
			}
			item.num = 100;
			ii.Add (item);
		}
		return ii.ToArray();
	}
	
	/// <summary>
	/// 助っ人リストを作成する
	/// </summary>
	/// <returns></returns>
	private static PersonDataGroup[] CreatePersonGroup_Dummy (int num)
	{
		List<PersonDataGroup> pg = new List<PersonDataGroup> ();
		
		int PARTY_UNIT_NUM = 1;
		// User ids are 100 times the 1-based position. CreateProfileGroup_Dummy reverses this to
		// choose follow flags, and CreateRankingUserListGroup_Dummy overwrites it.
		for (int i = 0; i < num; i++) {
			PersonDataGroup p = new PersonDataGroup ();
			p.user_id = (i + 1) * 100;
			p.name = "ダミー助っ人_" + (i + 1);
			p.affiliation_forces = 1;
			p.gvg_rank = 1;
			// Each person gets one unit and the equipment list built for one unit, which is 2
			// equipped pieces plus 40 unassigned ones.
			p.leader_unit_inventory = CreateUnitInventoryDataList_Dummy (PARTY_UNIT_NUM) [0];
			p.equip_inventory_list = CreateEquipInventoryDataList_Dummy (PARTY_UNIT_NUM);
			pg.Add (p);
		}
		
		return pg.ToArray ();
	}

	/// <summary>
	/// フレンドリストを作成する
	/// </summary>
	/// <returns></returns>
	private static PersonDataGroup[] CreateFriendList_Dummy (int num)
	{
		List<PersonDataGroup> pg = new List<PersonDataGroup> ();
		
		int PARTY_UNIT_NUM = 1;
		for (int i = 0; i < num; i++) {
			PersonDataGroup p = new PersonDataGroup ();
			p.user_id = (i + 1) * 100;
			p.name = "ダミーフレンド_" + (i + 1);
			// The follow state cycles through three patterns by position: mutual, following only,
			// then follower only.
			switch (i % 3) {
			case 0:
				p.is_follow = true;
				p.is_follower = true;
				break;
			case 1:
				p.is_follow = true;
				p.is_follower = false;
				break;
			case 2:
				p.is_follow = false;
				p.is_follower = true;
				break;
			}
			p.affiliation_forces = 1;
			p.gvg_rank = 1;
			p.leader_unit_inventory = CreateUnitInventoryDataList_Dummy (PARTY_UNIT_NUM) [0];
			p.equip_inventory_list = CreateEquipInventoryDataList_Dummy (PARTY_UNIT_NUM);
			p.last_login_time = 3600;
			pg.Add (p);
		}
		
		return pg.ToArray ();
	}

	/// <summary>
	/// プロフィールリストを作成する
	/// </summary>
	/// <returns></returns>
	private static ProfileDataGroup CreateProfileGroup_Dummy (int user_id)
	{
		ProfileDataGroup p = new ProfileDataGroup ();
		int PARTY_NUM = 5;
		int UNIT_NUM = 5 ;
		p.user_id = user_id;
		// The caller's own id gets the player name and comment. Any other id gets names that embed
		// the id.
		if (user_id == RuntimeData.UserID)
		{
			p.name = "ダミープレイヤー";
			p.profile_comment = "ダミープレイヤーコメント";
		}
		else
		{
			p.name = "ダミーフレンド_" + user_id;
			p.profile_comment = "ダミープレイヤー" + user_id + "コメント";
		}
		p.gvg_rank = 1;
		p.affiliation_forces = 1;
		p.is_follow = false;
		p.follow_time = 100000;
		p.is_follower = false;
		p.follower_time = 100000;
		p.last_login_time = 100100;
		p.leader_unit_inventory = null;
		p.equip_inventory_list = null;
		p.friend_code = "PPPPPPPPPPP";
		p.follow_num = 1;
		p.follower_num = 1;
		p.follow_max = 30;
		p.follower_max = 50;
		p.best_gvg_rank = 1;
		p.help_count = 10;
		p.party_data_group = CreatePartyDataGroup_Dummy (PARTY_NUM, UNIT_NUM);

		// Recovers the list position from the id built by CreateFriendList_Dummy and applies the
		// same three-way pattern. User 100 gives 0 (mutual), user 200 gives 1 (follow only) and
		// user 300 gives 2 (follower only). An id below 100 gives -1, which matches no case, so
		// both flags stay false.
		int i = (user_id / 100) - 1;
		switch (i % 3) {
		case 0:
			p.is_follow = true;
			p.is_follower = true;
			break;
		case 1:
			p.is_follow = true;
			p.is_follower = false;
			break;
		case 2:
			p.is_follow = false;
			p.is_follower = true;
			break;
		}
		return p;
	}
	
	private static PurchaseHistory[] CreatePurcaseHistory_Dummy ()
	{
		List<PurchaseHistory> history = new List<PurchaseHistory>();
		// Four entries counting the month down from 12 to 9, with deposits 1200, 1100, 1000 and
		// 900, each on the first of its month.
		for(int i = 12; i > 8; i--)
		{
			PurchaseHistory ph = new PurchaseHistory();
			ph.item_id = 201001;
			ph.deposit = i * 100;
			string day = string.Format("2014/{0:D2}/01 00:00:00", i);
			ph.created_time = (int)TimeUtility.DateTimeToUnixTime(DateTime.Parse(day));
			history.Add (ph);
		}
		// A hundred entries for days 1..10 of months 1..10, with deposit i * 100 + j, so month 3
		// day 5 gives 305. The text is parsed with DateTime.Parse and converted to Unix seconds.
		for(int i = 1; i <= 10; i++)
		{
			for(int j = 1; j <= 10; j++)
			{
				PurchaseHistory ph = new PurchaseHistory();
				ph.item_id = 201001;
				ph.deposit = i * 100 + j;
				string day = string.Format("2015/{0:D2}/{1:D2} 00:00:00", i, j);
				ph.created_time = (int)TimeUtility.DateTimeToUnixTime(DateTime.Parse(day));
				history.Add (ph);
			}
		}
		
		return history.ToArray ();
	}

	private static ResponseData_BattleInit GetBattleInit (RequestData_BattleInit req)
	{
		ResponseData_BattleInit res = new ResponseData_BattleInit ();
		int PARTY_NUM = 1;
		int UNIT_NUM = 6;
		res.party_data_group = CreatePartyDataGroup_Dummy (PARTY_NUM, UNIT_NUM);
		res.helper_data_group = CreatePersonGroup_Dummy (1) [0];
		BattleMaster bm = new BattleMaster ();
		bm.stage_id = 1;
		bm.map_id = 1;
		bm.enemy_group_id = 1;
		bm.battle_time = 90;
		bm.count_type = 0;
		bm.damage_rule = 0;
		bm.scroll_speed = 50000;
		bm.scroll_speed_max = 250000;
		bm.field_speed = 100000;
		res.battle_master = bm;
		BattleMapMaster bmm = new BattleMapMaster ();
		bmm.map_id = 1;
		bmm.resource = "Stage01_01";
		bmm.field_item_group_id = 1;
		bmm.energy_set_id = 1;
		res.battle_map_master = bmm;
		BattleEnergySetMaster[] esmList = new BattleEnergySetMaster[11];
		// Eleven energy sets with ids 0..10. Each set's attribute equals its id, and debris_id is
		// the id minus 7, so id 9 gives 2 and id 0 gives -7.
		for (int i = 0; i < esmList.Length; i++) {
			BattleEnergySetMaster esm = new BattleEnergySetMaster ();
			esm.energy_set_id = i;
			esm.attribute = i;
			esm.rate = 100;
			esm.debris_id = i - 7;
			esmList [i] = esm;
		}
		res.battle_energy_set_master = esmList;
		BattleEnergyPatternMaster[] epmList = new BattleEnergyPatternMaster[3];
		for (int i = 0; i < epmList.Length; i++) {
			BattleEnergyPatternMaster epm = new BattleEnergyPatternMaster ();
			epm.energy_pattern_id = i + 1;
			// The first pattern is kind 2 with three data slots, and the other two are kind 1 with
			// four. Every slot and attribute is -1.
			if (0 == i){
				epm.pattern_kind = 2;
				epm.datas = new int[3];
				for (int j = 0; j < 3; j++) {
					epm.datas [j] = -1;
				}
			} else {
				epm.pattern_kind = 1;
				epm.datas = new int[4];
				for (int j = 0; j < 4; j++) {
					epm.datas [j] = -1;
				}
			}
			epm.attribute = -1;
			epmList [i] = epm;
		}
		res.battle_energy_pattern_master = epmList;
		BattleDebrisData[] ddList = new BattleDebrisData[4];
		for (int i = 0; i < ddList.Length; i++) {
			BattleDebrisData dd = new BattleDebrisData ();
			dd.debris_id = i;
			dd.attribute = 0;
			dd.attack = 1000;
			dd.bullet_id = i;
			dd.time = 300000;
			dd.param1 = 0;
			dd.param2 = 0;
			dd.param3 = 0;
			dd.param4 = 0;
			ddList [i] = dd;
		}
		res.battle_debris_data = ddList;
		BattleEnemyData[] edList = new BattleEnemyData[3];
		for (int i = 0; i < edList.Length; i++) {
			BattleEnemyData ed = new BattleEnemyData ();
			ed.enemy_group_id = 1;
			ed.order_no = i + 1;
			ed.enemy_id = i + 1;
			ed.appear_type = 1;
			// Only the third enemy (i == 2) sets its appear and dead scene flags to 1. The other
			// two get 0 and still carry the same scene name.
			ed.appear_scene = (i == 2 ? 1 : 0);
			ed.appear_scene_name = "adv_test1_fullWindow";
			ed.dead_scene = (i == 2 ? 1 : 0);
			ed.dead_scene_name = "adv_test1_fullWindow";
			ed.name = "敵" + (i + 1);
			if(i == 0) ed.resource = "enemy0006_01_v01";
			else if(i == 1) ed.resource = "enemy0008_02_v01";
			else if(i == 2) ed.resource = "enemy0004_03_v01";
			else ed.resource = "enemy0006_" + (i + 1) + "_v01";
			if (i == 0) {
				ed.enemy_type = 0;
				ed.bgm_resource = "BGM_002";
				ed.hit_point = 450;
				ed.attack = 200;
				ed.defense = 10;
			} else if (i == 1) {
				ed.enemy_type = 1;
				ed.bgm_resource = "BGM_003";
				ed.hit_point = 700;
				ed.attack = 230;
				ed.defense = 10;
			} else {
				ed.enemy_type = 2;
				ed.bgm_resource = "BGM_004";
				ed.hit_point = 1000;
				ed.attack = 180;
				ed.defense = 5;
			}
			ed.recovery = 1000;
			ed.attribute = 1;
			ed.ai_resource = "ai_territory";
			ed.ai_id = 1001 + i;
			// Bullet ids refer to battle_bullet_master below, whose ids run 1..5. Each enemy gets
			// its own first bullet plus the shared ids 4 and 5.
			ed.bullet_ids = new int[] {i + 1, 4, 5};
            ed.skill_id = 1;
            ed.drop_item_id = 1;
			ed.ranking_event_point = 10;
			ed.short_ranking_point = 20;
			edList [i] = ed;
		}
		res.battle_enemy_data = edList;
		
		string[] bulletResourceList = new string[] {
			"skill_enemy_16000_01_01", //魔法コウモリ弾青
			"skill_enemy_11000_01_01", //魔法亜人女弾赤
			"skill_enemy_17000_01_01", //魔法ネコ弾緑
			"skill_enemy_16000_02_01", //魔法コウモリ弾デバフ
			"skill_enemy_22000_01", //アシッドクラウド炸裂
		};
		BattleBulletMaster[] bullets = new BattleBulletMaster[bulletResourceList.Length];
		for(int i = 0; i < bullets.Length; i++)
		{
			BattleBulletMaster bullet = new BattleBulletMaster();
			bullet.bullet_id = i + 1;
			bullet.name = "仮の弾" + (i + 1);
			bullet.resource = bulletResourceList[i];
			bullets[i] = bullet;
		}
		res.battle_bullet_master = bullets;
		string[] debrisBulletResourceList = new string[]{
			"skill_debris_11000_01_00", //隕石弾
			"skill_debris_11000_01_01", //隕石炸裂弾
		};
		BattleBulletMaster[] debrisBullets = new BattleBulletMaster[debrisBulletResourceList.Length];
		for(int i = 0; i < debrisBullets.Length; i++)
		{
			BattleBulletMaster debrisBullet = new BattleBulletMaster();
			debrisBullet.bullet_id = i + 1;
			debrisBullet.name = "仮の障害物弾" + (i + 1);
			debrisBullet.resource = debrisBulletResourceList[i];
			debrisBullets[i] = debrisBullet;
		}
		res.battle_debris_bullet_master = debrisBullets;
		int[] fieldItemParam1List = new int[]{
			1800, //オート無し時間
			50000, //打点クールタイム
			50000, //打点探索開始距離
			20000, //照準調整時間
			2200, //タレット回転速度
		};
		BattleFieldItem[] bfis = new BattleFieldItem[fieldItemParam1List.Length];
		for(int i = 0; i < fieldItemParam1List.Length; i++)
		{
			BattleFieldItem bfi = new BattleFieldItem();
			// The five field items differ only in slot number, resource name (two-digit, starting
			// at Battle_FieldItem_01) and param1, taken in order from the list above.
			bfi.field_item_group_id = 0;
			bfi.field_item_id = 0;
			bfi.rate = 10000;
			bfi.resource = "Battle_FieldItem_"+ (i + 1).ToString("00");
			bfi.field_no = i;
			bfi.param1 = fieldItemParam1List[i];
			bfis[i] = bfi;
		}
		res.battle_field_item = bfis;
		
		BattleDrop[] bds = new BattleDrop[3];
		for(int i = 0; i < bds.Length; i++)
		{
			BattleDrop bd = new BattleDrop();
			bd.enemy_order_no = i+1;
			// The enemy with order 2 drops item id 0, and the other two drop 102000001.
			bd.item_id = (i != 1) ? 102000001 : 0;
			bd.num = 1;
			bds[i] = bd;
		}
		res.battle_drop = bds;
		return res;
	}

	private static ResponseData_BattleReady GetBattleReady (RequestData_BattleReady req)
	{
		ResponseData_BattleReady res = new ResponseData_BattleReady ();
		return res;
	}

	private static ResponseData_BattleRetire GetBattleRetire (RequestData_BattleRetire req)
	{
		return new ResponseData_BattleRetire ();
	}

	private static ResponseData_BattleResult GetBattleResult (RequestData_BattleResult req)
	{
		ResponseData_BattleResult res = new ResponseData_BattleResult ();
		res.sale_price = 12345; 
		res.pickup_money = 500;
		res.exp = 1000;
		res.new_record = true;
		List<NoticeData> notices = new List<NoticeData>();
		NoticeData notice = new NoticeData();
		notice.notice_id = 1;
		notice.message = "【ダミークエスト】:【ダミーステージ】のハードステージが開放されました";
		notices.Add(notice);
		res.notice = notices.ToArray();
		int stageNum = 1; //stage_idが1のみを強制的に達成済みとしてデータ作成
		res.mission_data_group = CreateMissionDataGroup_Dummy (stageNum, true);

        // Converts the one-stage, all-clear mission group without prior achievement data. The
        // resulting contents then drive which achievement rows are reported.
        MissionContentsData[] contentsData = res.mission_data_group.Convert((MissionAchievementData[])null);
        List<MissionAchievementData> achievementData = new List<MissionAchievementData>();
        foreach (MissionContentsData d in contentsData)
        {
            // For each contents entry, every mission after its first becomes an achievement
            // carrying the contents' mission type and that mission's condition rank.
            for (int i = 0; i < d.MissionList.Length; i++)
            {            
                if (i > 0) //最低ランクは渡さない
                {
                    MissionAchievementData m = new MissionAchievementData();
                    m.mission_type = d.ContentsMissionType;
                    m.rank = d.MissionList[i].ConditionMaster.rank;
                    achievementData.Add(m);
                }
            }
        }
        res.mission_achievement = achievementData.ToArray();
        res.mission_reward_list = CreateRewardDataList_Dummy(5, 0);
        // First rewards add two unit rewards after the five item rewards, so their reward ids run
        // 1..5 and then 1, 2.
        res.first_reward_list = CreateRewardDataList_Dummy(5, 2);
        res.clear_reward_list = CreateRewardDataList_Dummy(5, 0);
        res.drop_reward_list = CreateRewardDataList_Dummy(5, 0);
        res.sale_reward_list = CreateRewardDataList_Dummy(2, 0);
        RankingRankChange change = new RankingRankChange();
        change.event_id = 1;
        change.before_rank = 10;
        change.after_rank = 20;
        change.time_left = 600;
        res.short_ranking = change;

        return res;
    }
	
	private static ResponseData_GachaInit GetGachaInit (RequestData_GachaInit req)
	{
		ResponseData_GachaInit res = new ResponseData_GachaInit ();
		
		res.gacha_data_group = new GachaDataGroup ();
		res.payment_data_group = new PaymentDataGroup ();
		int[] itemId = {105001,201001};
		int GROUP_NUM = 10;
		GachaGroupMaster[] ggmList = new GachaGroupMaster[GROUP_NUM];
		for(int i = 0; i < GROUP_NUM; i++)
		{
			GachaGroupMaster ggm = new GachaGroupMaster();
			ggm.gacha_group_id = i + 1;
			ggm.gacha_group_name = "dummy response";
			ggm.order_no = i + 1;
			// Button resources cycle through four banner names: i % 4 + 1 formatted as two digits,
			// so group 5 (i = 4) uses Banner_Test_01.
			ggm.button_resource = "Banner_Test_" + string.Format("{0:D2}", (i % 4 + 1));;
			ggm.poster_id = 1;
			ggm.display_rarity_table_id = i + 1;
			ggm.gacha_schedule_id = i + 1;
			ggm.valid_to = 0;	
			ggm.gacha_type = (i == 0) ? 2 : 4;
			ggmList[i] = ggm;
		}
		res.gacha_data_group.gacha_group_master_list = ggmList;
		int paymentGroupNum = 3;
		List<PaymentMaster> pm = new List<PaymentMaster> ();
		// Payment group i + 1 gets i + 1 entries with ids i * 1000 + j + 1. Group 1 has id 1,
		// group 2 has 1001 and 1002, and group 3 has 2001 to 2003. Only the very first entry has
		// item id 0, and the others alternate between the two item ids by j.
		for (int i = 0; i < paymentGroupNum; i++) {
			for (int j = 0; j < i + 1; j++) {
				PaymentMaster p = new PaymentMaster ();
				p.payment_id = i * 1000 + (j + 1);
				p.payment_group_id = i + 1;
				p.order_no = j + 1;
				p.item_id = i == 0 && j == 0 ? 0 : itemId [j % 2];
				p.num = 100;
				p.limit_count_total = 0;
				p.limit_count_daily = 0;
				p.last_reset_time = 0;
				pm.Add (p);
			}
		}
		res.payment_data_group.payment_master_list = pm.ToArray ();
		
		List<GachaMaster> gachaList = new List<GachaMaster> ();
		for (int i = 0; i < GROUP_NUM; i++) {
			// Each gacha group holds 1, 2 or 3 gachas depending on i % 3, with ids following the
			// same i * 1000 + j + 1 scheme as the payments.
			int gachaNum = i % 3 + 1;
			for (int j = 0; j < gachaNum; j++) {
				GachaMaster g = new GachaMaster ();
				g.gacha_id = i * 1000 + (j + 1);
				g.gacha_name = "dummy response";
				g.gacha_group_id = i + 1;
				g.order_no = j + 1;
				// The first gacha of the first group is pinned to payment group 1 and button
				// pattern 0. All others draw a payment group of 2 or 3 and a pattern from 1 to 3,
				// because the int Random.Range maximum is exclusive.
				g.payment_group_id = (i == 0 && j == 0) ? 1 : UnityEngine.Random.Range (2, paymentGroupNum + 1);
				g.button_pattern = (i == 0 && j == 0) ? 0 : UnityEngine.Random.Range (1, 4);
				g.draw_count_text = "dummy response";
				g.caption_text = "dummy response";
				g.start_time = "00:00:00";
				g.end_time = "00:00:00";
				gachaList.Add (g);
			}	
		}
		res.gacha_data_group.gacha_master_list = gachaList.ToArray ();
		
		int posterMax = 4;
		GachaPosterMaster[] ggpmList = new GachaPosterMaster[posterMax];
		for(int i = 0; i < posterMax; i++)
		{
			GachaPosterMaster p = new GachaPosterMaster();
			p.poster_id = 1;
			p.order_no = i + 1;
			p.is_webview = false;
			p.resource = "Banner_Test_" + string.Format("{0:D2}", (i % 4 + 1)); 
			ggpmList[i] = p;
		}
		res.gacha_data_group.gacha_poster_master_list = ggpmList;
		return res;
	}

	private static ResponseData_GachaPlayGacha GetGachaPlayGacha (RequestData_GachaPlayGacha req)
	{
		ResponseData_GachaPlayGacha res = new ResponseData_GachaPlayGacha ();
		int itemId = 51100011; //Equip_Main_01_00001_Weapon_01
		int bonusItemId = 40000501; //Item_Bonus_Unit_01
		GachaPrize p = new GachaPrize ();
		p.prize_id = 1;
		p.item_id = itemId;
		p.level = 1;
		p.bonus_item_id = bonusItemId;
		p.bonus_level = 1;
		List<GachaPrize> pl = new List<GachaPrize> ();
		// The list holds eleven references to the same GachaPrize instance.
		for (int i =0; i < 11; i++) {
			pl.Add (p);
		}
		res.prize_list = pl.ToArray ();
		// Both the prize item and its bonus item are reported as first-time acquisitions.
		res.first_get_ids = new int[]{ itemId, bonusItemId };
		return res;
	}
	
	private static ResponseData_UnitChangeMainEquip GetUnitChangeMainEquip (RequestData_UnitChangeMainEquip req)
	{
		return new ResponseData_UnitChangeMainEquip ();
	}

	private static ResponseData_UnitSell GetUnitSell (RequestData_UnitSell req)
	{
		ResponseData_UnitSell res = new ResponseData_UnitSell ();
		res.current_money = 5000;
		return res;
	}
	
	private static ResponseData_PartyInit GetPartyInit (RequestData_PartyInit req)
	{
		ResponseData_PartyInit res = new ResponseData_PartyInit ();
		int PARTY_NUM = 3;
		int UNIT_NUM = 80;
		
		// The party group is built without inventories. 80 units are added here along with 80 * 2
		// + 40 = 200 equipment items.
		res.party_data_group = CreatePartyDataGroup_Dummy (PARTY_NUM, UNIT_NUM, true);
		res.unit_inventory_list = CreateUnitInventoryDataList_Dummy (UNIT_NUM);
		res.equip_inventory_list = CreateEquipInventoryDataList_Dummy (UNIT_NUM);
		
		// プラスレベルテスト用
		for (int i = 0, num = 10; i < num; i++) {
			EquipInventoryData equip = res.equip_inventory_list [i];
			EquipMaster master = MasterDataManager.GetEquipMaster (equip.item_id);
			if (null != master) {
				equip.level = (master.max_level);
			}
		}
		
		res.item_inventory_list = CreateItemInventoryData_Dummy();
		
		res.equip_slot_max = 400;
		res.unit_slot_max = 100;
		return res;
	}

	private static ResponseData_PartyUpdateFormation GetPartyUpdateFormation (RequestData_PartyUpdateFormation req)
	{
		return new ResponseData_PartyUpdateFormation ();
	}
	
	private static ResponseData_EquipSell GetEquipSell (RequestData_EquipSell req)
	{
		ResponseData_EquipSell res = new ResponseData_EquipSell();
		res.current_money = 5000;
		return res;
	}
	
	private static ResponseData_EquipChange GetEquipChange (RequestData_EquipChange req)
	{
		return new ResponseData_EquipChange ();
	}
	
	private static ResponseData_EquipReinforce GetEquipReinforce (RequestData_EquipReinforce req)
	{
		ResponseData_EquipReinforce res = new ResponseData_EquipReinforce ();
		int itemId = 51100011;
		// A fixed item is returned at its master's max level in the slot the request named,
		// together with a fixed money total.
		EquipMaster master = MasterDataManager.GetEquipMaster (itemId);
		res.equip_inventory = new EquipInventoryData();
		res.equip_inventory.slot_no = req.equip_slot_no;
		res.equip_inventory.item_id = itemId;
		res.equip_inventory.level = master.max_level;
		res.equip_inventory.exp = 1000;
		res.equip_inventory.skill_level = 1;
		res.current_money = 5000;
		return res;
	}
	
	private static ResponseData_EquipEvolve GetEquipEvolve (RequestData_EquipEvolve req)
	{
		ResponseData_EquipEvolve res = new ResponseData_EquipEvolve ();
		int itemId = 51100011;
		EquipMaster master = MasterDataManager.GetEquipMaster(itemId);
		res.equip_inventory = new EquipInventoryData ();
		res.equip_inventory.slot_no = req.equip_slot_no;
		res.equip_inventory.item_id = itemId;
		res.equip_inventory.level = master.max_level;
		res.equip_inventory.skill_level = 1;
		res.current_money = 5000;
		res.item_inventory_list = CreateItemInventoryData_Dummy ();
		return res;
	}

	private static ResponseData_FriendInit GetFriendInit (RequestData_FriendInit req)
	{
		ResponseData_FriendInit res = new ResponseData_FriendInit ();
		res.friend_data_group = CreateFriendList_Dummy (15);
		res.follow_max = 30;
		res.follower_max = 50;
		return res;
	}
	
	private static ResponseData_FriendSearch GetFriendSearch (RequestData_FriendSearch req)
	{
		ResponseData_FriendSearch res = new ResponseData_FriendSearch ();
		// The search always returns the profile for user 100, which the follow pattern in
		// CreateProfileGroup_Dummy makes mutual.
		res.profile_data_group = CreateProfileGroup_Dummy (100);
		return res;
	}
	
	private static ResponseData_FriendAddFollow GetFriendAddFollow (RequestData_FriendAddFollow req)
	{
		return new ResponseData_FriendAddFollow ();
	}
	
	private static ResponseData_FriendDeleteFollow GetFriendDeleteFollow (RequestData_FriendDeleteFollow req)
	{
		return new ResponseData_FriendDeleteFollow ();
	}
	
	private static ResponseData_FriendDeleteFollower GetFriendDeleteFollower (RequestData_FriendDeleteFollower req)
	{
		return new ResponseData_FriendDeleteFollower ();
	}

	private static ResponseData_ProfileInit GetProfileInit (RequestData_ProfileInit req)
	{
		ResponseData_ProfileInit res = new ResponseData_ProfileInit ();
		res.profile_data_group = CreateProfileGroup_Dummy (req.target_user_id);
		return res;
	}

	private static ResponseData_ProfileUpdateComment GetProfileUpdateComment (RequestData_ProfileUpdateComment req)
	{
		return new ResponseData_ProfileUpdateComment ();
	}

	private static ResponseData_ProfileUpdateUserName GetProfileUpdateUserName (RequestData_ProfileUpdateUserName req)
	{
		return new ResponseData_ProfileUpdateUserName ();
	}

	private static ResponseData_ProfileUpdateAffiliationForces GetProfileUpdateAffiliationForces (RequestData_ProfileUpdateAffiliationForces req)
	{
		return new ResponseData_ProfileUpdateAffiliationForces ();
	}

	private static ResponseData_ProfileUpdateBirthDate GetProfileUpdateBirthDate (RequestData_ProfileUpdateBirthDate req)
	{
		return new ResponseData_ProfileUpdateBirthDate ();
	}
	
	private static ResponseData_MenuGetPurchaseHistory GetMenuGetPurchaseHistory (RequestData_MenuGetPurchaseHistory req)
	{
		ResponseData_MenuGetPurchaseHistory res = new ResponseData_MenuGetPurchaseHistory ();
		res.purchase_history_list = CreatePurcaseHistory_Dummy ();
		return res;
	}

	private static ResponseData_MenuUpdateUserOption GetMenuUpdateUserOption (RequestData_MenuUpdateUserOption req)
	{
		ResponseData_MenuUpdateUserOption res = new ResponseData_MenuUpdateUserOption ();
		// The requested options are echoed back unchanged.
		res.option_data = req.option_data;
		return res;
	}
	
	private static ResponseData_ShopInit GetShopInit (RequestData_ShopInit req)
	{
		ResponseData_ShopInit res = new ResponseData_ShopInit ();
		List<ShopGoodsMaster> shopMasterList = new List<ShopGoodsMaster>();
		//名前変更券
		ShopGoodsMaster shopGoods = new ShopGoodsMaster ();
		// Each shop good's payment_group_id points at the payment masters built further down
		// (10001, 20001, 30001 and 31001). Goods 1, 2, 3 and 7 share their id with their category.
		shopGoods.shop_goods_id = 1;
		shopGoods.shop_category = 1;
		shopGoods.order_no = 1;
		shopGoods.item_id = 300201;
		shopGoods.num = 1;
		shopGoods.payment_group_id = 10001;
		shopGoods.valid_to = 2114348399;
		shopMasterList.Add(shopGoods);
		//バトルコンティニュー
		shopGoods = new ShopGoodsMaster ();
		shopGoods.shop_goods_id = 2;
		shopGoods.shop_category = 2;
		shopGoods.order_no = 1;
		shopGoods.item_id = 300301;
		shopGoods.num = 1;
		shopGoods.payment_group_id = 20001;
		shopGoods.valid_to = 2114348399;
		shopMasterList.Add(shopGoods);
		//装備所持枠拡張
		shopGoods = new ShopGoodsMaster ();
		shopGoods.shop_goods_id = 3;
		shopGoods.shop_category = 3;
		shopGoods.order_no = 1;
		shopGoods.item_id = 300401;
		shopGoods.num = 0;
		shopGoods.payment_group_id = 30001;
		shopGoods.valid_to = 2114348399;
		shopMasterList.Add(shopGoods);
		shopGoods = new ShopGoodsMaster ();
		shopGoods.shop_goods_id = 7;
		shopGoods.shop_category = 7;
		shopGoods.order_no = 1;
		shopGoods.item_id = 300501;
		shopGoods.num = 1;
		shopGoods.payment_group_id = 31001;
		shopGoods.valid_to = 2114348399;
		shopMasterList.Add(shopGoods);
		res.shop_goods_master_list = shopMasterList.ToArray();

		List<ItemEffectMaster> effectMasterList = new List<ItemEffectMaster>();
		ItemEffectMaster effectGoods = new ItemEffectMaster ();
		// Effects are keyed by the shop goods' item ids, one per item with seq 1, and alternate
		// between the value types ratio and abs.
		effectGoods.item_id = 300201;
		effectGoods.seq = 1;
		effectGoods.effect_type = 2;
		effectGoods.value_type = "ratio";
		effectGoods.value = 100;
		effectMasterList.Add(effectGoods);
		effectGoods = new ItemEffectMaster ();
		effectGoods.item_id = 300301;
		effectGoods.seq = 1;
		effectGoods.effect_type = 3;
		effectGoods.value_type = "abs";
		effectGoods.value = 5;
		effectMasterList.Add(effectGoods);
		effectGoods = new ItemEffectMaster ();
		effectGoods.item_id = 300401;
		effectGoods.seq = 1;
		effectGoods.effect_type = 4;
		effectGoods.value_type = "ratio";
		effectGoods.value = 100;
		effectMasterList.Add(effectGoods);
		effectGoods = new ItemEffectMaster ();
		effectGoods.item_id = 300501;
		effectGoods.seq = 1;
		effectGoods.effect_type = 5;
		effectGoods.value_type = "abs";
		effectGoods.value = 5;
		effectMasterList.Add(effectGoods);
		res.item_effect_master_list = effectMasterList.ToArray();

		// 支払い方法
		PaymentDataGroup paymentDataGroup = new PaymentDataGroup ();
		List<PaymentMaster> paymentMasterList = new List<PaymentMaster> ();
		// Payment ids are the group number followed by a two-digit order, for example group 10001
		// with order 2 gives 1000102. The last two arguments are limit_count_total and
		// limit_count_daily.
		paymentMasterList.Add (CreatePaymentMaster_Dummy (1000101, 10001, 1, 105001, 1000, 0, 0));
		paymentMasterList.Add (CreatePaymentMaster_Dummy (1000102, 10001, 2, 201001, 50, 0, 1));
		paymentMasterList.Add (CreatePaymentMaster_Dummy (1000103, 10001, 3, 201001, 100, 0, 0));
		paymentMasterList.Add (CreatePaymentMaster_Dummy (2000101, 20001, 1, 105001, 1000, 0, 0));
		paymentMasterList.Add (CreatePaymentMaster_Dummy (2000102, 20001, 2, 201001, 50, 1, 0));
		paymentMasterList.Add (CreatePaymentMaster_Dummy (2000103, 20001, 3, 201001, 100, 0, 0));
		paymentMasterList.Add (CreatePaymentMaster_Dummy (3000101, 30001, 1, 105001, 100, 0, 0));
		paymentMasterList.Add (CreatePaymentMaster_Dummy (3000102, 30001, 2, 201001, 50, 0, 0));
		paymentMasterList.Add (CreatePaymentMaster_Dummy (3100101, 31001, 1, 105001, 1000, 0, 0));
		paymentMasterList.Add (CreatePaymentMaster_Dummy (3100102, 31001, 2, 201001, 50, 1, 0));
		paymentMasterList.Add (CreatePaymentMaster_Dummy (3100103, 31001, 3, 201001, 100, 0, 0));
		paymentDataGroup.payment_master_list = paymentMasterList.ToArray ();

		// 支払い回数
		List<PaymentCount> paymentCountList = new List<PaymentCount> ();
		// Arguments are shop_goods_id, shop_category, payment_id, count_total and count_daily.
		// Each row refers back to one shop good and the first payment of its group.
		paymentCountList.Add (CreatePaymentCount_Dummy (1, 1, 1000101, 1, 0));
		paymentCountList.Add (CreatePaymentCount_Dummy (2, 2, 2000101, 0, 1));
		paymentCountList.Add (CreatePaymentCount_Dummy (3, 2, 3000101, 0, 1));
		paymentCountList.Add (CreatePaymentCount_Dummy (7, 7, 3100101, 0, 1));
		paymentDataGroup.payment_count_list = paymentCountList.ToArray ();
		res.payment_data_group = paymentDataGroup;
		return res;
	}

	private static PaymentMaster CreatePaymentMaster_Dummy (int payment_id, int payment_group_id, int order_no, int item_id, int num, int limit_count_total, int limit_count_daily)
	{
		PaymentMaster payment = new PaymentMaster ();
		payment.payment_id = payment_id;
		payment.payment_group_id = payment_group_id;
		payment.order_no = order_no;
		payment.item_id = item_id;
		payment.num = num;
		payment.limit_count_total = limit_count_total;
		payment.limit_count_daily = limit_count_daily;
		// last_reset_time is 0 for every payment built here.
		payment.last_reset_time = 0;
		return payment;
	}

	private static PaymentCount CreatePaymentCount_Dummy (int shop_goods_id, int shop_category, int payment_id, int count_total, int count_daily)
	{
		PaymentCount count = new PaymentCount ();
		count.shop_goods_id = shop_goods_id;
		count.shop_category = shop_category;
		count.payment_id = payment_id;
		count.count_total = count_total;
		count.count_daily = count_daily;
		// last_payment_time is the current Unix time, so every count looks freshly used.
		count.last_payment_time = (int)TimeUtility.DateTimeToUnixTime (DateTime.Now);
		return count;
	}

	private static ResponseData_ShopStaminaRecovery GetShopStaminaRecovery (RequestData_ShopStaminaRecovery req)
	{
		ResponseData_ShopStaminaRecovery res = new ResponseData_ShopStaminaRecovery ();
		UserData userData = new UserData ();
		userData.user_id = 1;
		userData.name = "dummy";
		userData.stamina = 50;
		userData.stamina_max = 50;
		userData.stamina_recover_sec = (int)TimeUtility.DateTimeToUnixTime (DateTime.Now);
		res.user_data = userData;
		res.payment_item = CreatePaymentItem_Dummy ();
		return res;
	}

	private static ResponseData_ShopInventoryExtend GetShopInventoryExtend (RequestData_ShopInventoryExtend req)
	{
		ResponseData_ShopInventoryExtend res = new ResponseData_ShopInventoryExtend ();
		QuantityData equipQuantity = new QuantityData ();
		equipQuantity.num = 200;
		equipQuantity.max = 405;
		res.equip_quantity = equipQuantity;
		res.payment_item = CreatePaymentItem_Dummy ();
		return res;
	}

	private static ResponseData_ShopBattleContinue GetShopBattleContinue (RequestData_ShopBattleContinue req)
	{
		ResponseData_ShopBattleContinue res = new ResponseData_ShopBattleContinue ();
		res.payment_item = CreatePaymentItem_Dummy ();
		return res;
	}

	private static ResponseData_ShopUnitSlotExtend GetShopUnitSlotExtend (RequestData_ShopUnitSlotExtend req)
	{
		ResponseData_ShopUnitSlotExtend res = new ResponseData_ShopUnitSlotExtend ();
		QuantityData unitQuantity = new QuantityData ();
		unitQuantity.num = 80;
		unitQuantity.max = 105;
		res.unit_quantity = unitQuantity;
		res.payment_item = CreatePaymentItem_Dummy ();
		return res;
	}

	private static ItemData CreatePaymentItem_Dummy ()
	{
		ItemData paymentItem = new ItemData ();
		// Item id 0 with a count of 1000 is the payment item shared by all the shop responses that
		// call this.
		paymentItem.item_id = 0;
		paymentItem.num = 1000;
		return paymentItem;
	}

	private static ResponseData_ShopProductList GetShopProductList (RequestData_ShopProductList req)
	{
		ResponseData_ShopProductList res = new ResponseData_ShopProductList ();
		ShopProductItemData[] products = new ShopProductItemData[6];
		for (int i = 0; i < products.Length; i++)
		{
			ShopProductItemData product = new ShopProductItemData ();
			product.order_no = i + 1;
			product.goods_name = "ジオ";
			product.goods_resource = "Icon_Stone_02";
			product.product_id = "dummy" + (i + 1);
			// Product ids run dummy1..dummy6, and GetShopProductItemNum fills price, amount, bonus
			// and caption through the out fields. dummy1 has no case there and takes the default
			// values.
			GetShopProductItemNum (product.product_id, out product.price, out product.num, out product.num_bonus, out product.supplement_text);
			products [i] = product;
		}
		res.billing_amount = 0;
		res.product_list = products;
		return res;
	}

	private static ResponseData_ShopBillingSettlement GetShopBillingSettlement (RequestData_ShopBillingSettlement req)
	{
		int price;
		int num;
		int numBonus;
		string supplementText;
		GetShopProductItemNum (req.product_id, out price, out num, out numBonus, out supplementText);
		ResponseData_ShopBillingSettlement res = new ResponseData_ShopBillingSettlement ();
		// The purchase is added to the current runtime balances, so dummy4 adds 35 paid and 25
		// free currency.
		res.virtual_money_num = RuntimeData.ChargeVMoney + num;
		res.free_money_num = RuntimeData.FreeVMoney + numBonus;
		return res;
	}

	private static ResponseData_ShopBillingSettlement GetDebugShopBillingSettlement (RequestData_ShopBillingSettlement req)
	{
		// The debug settlement uses the same calculation as the normal one.
		return GetShopBillingSettlement (req);
	}

	private static void GetShopProductItemNum (string product_id, out int price, out int num, out int num_bonus, out string supplement_text)
	{
		// Any id without a case, including dummy1, an empty string or an unknown value, gets price
		// 120, one unit, no bonus and an empty caption.
		switch (product_id)
		{
		case "dummy2":
			price = 600;
			num = 5;
			num_bonus = 2;
			supplement_text = "＋神秘石×2";
			break;
		case "dummy3":
			price = 1200;
			num = 10;
			num_bonus = 6;
			supplement_text = "＋神秘石×6";
			break;
		case "dummy4":
			price = 4200;
			num = 35;
			num_bonus = 25;
			supplement_text = "＋神秘石×25";
			break;
		case "dummy5":
			price = 6000;
			num = 50;
			num_bonus = 38;
			supplement_text = "＋神秘石×38";
			break;
		case "dummy6":
			price = 8400;
			num = 70;
			num_bonus = 65;
			supplement_text = "＋神秘石×65";
			break;
		default:
			price = 120;
			num = 1;
			num_bonus = 0;
			supplement_text = string.Empty;
			break;
		}
	}

	private static ResponseData_BankInit GetBankInit (RequestData_BankInit req)
	{
		ResponseData_BankInit res = new ResponseData_BankInit ();
		res.bank_id = 1;
		res.bank_point = 2500;
		res.max_point = 999999999;
		res.bank_prize_list = new BankPrizeMaster[4];
		res.payment_data_group = new PaymentDataGroup ();
		for (int i = 0; i < res.bank_prize_list.Length; i++)
		{
			BankPrizeMaster prize = new BankPrizeMaster ();
			// Prize ids are bank_id * 10000 + position, so bank 1 gives 10001..10004. Required
			// points are 1000 to 4000 and amounts are 100 to 400.
			prize.bank_prize_id = res.bank_id * 10000 + (i + 1);
			prize.bank_id = res.bank_id;
			prize.require_point = 1000 * (i + 1);
			prize.item_id = 105001;
			prize.num = 100 * (i + 1);
			prize.level = 0;
			res.bank_prize_list [i] = prize;
		}
		PaymentMaster[] payments = new PaymentMaster[2];
		payments [0] = CreatePaymentMaster_Dummy (6000101, 60001, 1, 201001, 100, 1, 0);
		payments [1] = CreatePaymentMaster_Dummy (6000102, 60001, 2, 201001, 1000, 0, 0);
		res.payment_data_group.payment_master_list = payments;
		res.payment_data_group.payment_count_list = new PaymentCount[0];
		return res;
	}

	private static ResponseData_BankOpen GetBankOpen (RequestData_BankOpen req)
	{
		ResponseData_BankOpen res = new ResponseData_BankOpen ();
		res.bank_point = 1500;
		res.payment_item = new ItemData ();
		res.payment_item.item_id = 201001;
		res.payment_item.num = 100;
		res.payment_count_data = new PaymentCount ();
		res.payment_count_data.shop_category = 6;
		res.payment_count_data.shop_goods_id = 1;
		res.payment_count_data.payment_id = 6000101;
		res.payment_count_data.count_total = 1;
		res.payment_count_data.count_daily = 1;
		res.bank_prize_id_list = new int[]{ 10001, 10002 };
		return res;
	}

	private static ResponseData_Short_RankingInit GetShort_rankingInit (RequestData_Short_RankingInit req)
	{
		ResponseData_Short_RankingInit res = new ResponseData_Short_RankingInit ();
		res.event_list = new int[]{ 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 };
		res.event_id = 1;
		res.class_num = 3;
		int eventIntervalTime = 30 * 60;
		// Same 30-minute flooring as the home short ranking. A timestamp of 4000 gives a window of
		// 3600 to 5400.
		res.start_timestamp = (RuntimeData.CurrentTimestamp / eventIntervalTime) * eventIntervalTime;
		res.end_timestamp = res.start_timestamp + eventIntervalTime;
		res.ranking_user_list_group = CreateRankingUserListGroup_Dummy (1, 3);
		int[] rankRange = new int[]{ 1, 11, 21, 31, 41, 51, 61, 71, 81, 91, 101 };
		// One more range entry than there are past events. The ten listed events fill indexes
		// 0..9, and the current event fills the last slot, all sharing one rank-range array.
		res.range_list = new RankingRange[res.event_list.Length + 1];
		for (int i = 0; i < res.event_list.Length; i++)
		{
			RankingRange range = new RankingRange ();
			range.event_id = res.event_list [i];
			range.range_list = rankRange;
			res.range_list [i] = range;
		}
		RankingRange currentRange = new RankingRange ();
		currentRange.event_id = res.event_id;
		currentRange.range_list = rankRange;
		res.range_list [res.range_list.Length - 1] = currentRange;
		return res;
	}

	private static ResponseData_Short_RankingRanking GetShort_rankingRanking (RequestData_Short_RankingRanking req)
	{
		ResponseData_Short_RankingRanking res = new ResponseData_Short_RankingRanking ();
		// Builds page_end - page_start + 1 users starting at page_start, so pages 11 to 20 give
		// ten users ranked 11..20. A negative span is turned into 5 by the callee.
		res.ranking_user_list_group = CreateRankingUserListGroup_Dummy (req.page_start, req.page_end - req.page_start + 1);
		return res;
	}

	/// <summary>
	/// ランキングユーザーリストを作成する
	/// </summary>
	private static RankingUserListGroup CreateRankingUserListGroup_Dummy (int start_rank, int num)
	{
		// A negative count is replaced by 5. Zero is kept, giving an empty ranking list.
		if (num < 0)
		{
			num = 5;
		}
		RankingUserListGroup group = new RankingUserListGroup ();
		// The caller's own ranking is one user with member and rank 55 and score 1000.
		group.my_ranking = CreateRankingUserList_Dummy (1, 55) [0];
		group.ranking_list = CreateRankingUserList_Dummy (num, start_rank);
		// One person per ranked user plus one extra at the end. Their user ids are overwritten to
		// match the ranking members, and the last one matches my_ranking.
		PersonDataGroup[] persons = CreatePersonGroup_Dummy (num + 1);
		for (int i = 0; i < num; i++)
		{
			persons [i].user_id = group.ranking_list [i].member;
		}
		persons [persons.Length - 1].user_id = group.my_ranking.member;
		group.person_data_group_list = persons;
		return group;
	}

	private static RankingUser[] CreateRankingUserList_Dummy (int num, int base_rank)
	{
		RankingUser[] users = new RankingUser[num];
		for (int i = 0; i < num; i++)
		{
			RankingUser user = new RankingUser ();
			// Member id and rank both equal base_rank + i. Score is 1000 times the 1-based
			// position, so it rises with rank rather than falling.
			user.member = base_rank + i;
			user.rank = base_rank + i;
			user.score = (i + 1) * 1000;
			users [i] = user;
		}
		return users;
	}

	private static ResponseData_Ranking_EventInit GetRanking_eventInit (RequestData_Ranking_EventInit req)
	{
		ResponseData_Ranking_EventInit res = new ResponseData_Ranking_EventInit ();
		res.is_entry = false;
		res.event_data = new RankingEventData ();
		res.event_data.event_id = 0;
		res.event_data.name = "ダミーイベント";
		res.event_data.quest_id = req.quest_id;
		res.event_data.resource = string.Empty;
		res.event_data.schedule_type = "landing_on";
		res.event_data.end_timestamp = 0;
		res.next_reward_shortage_point = 100;
		ItemNumData reward = new ItemNumData ();
		reward.item_id = 503001001;
		reward.num = 1;
		res.next_reward_list = new ItemNumData[]{ reward };
		// With a count of 0 the person list has only the trailing entry for my_ranking, which is
		// why index 0 below is the caller's own person data.
		RankingUserListGroup group = CreateRankingUserListGroup_Dummy (1, 0);
		res.my_ranking = group.my_ranking;
		res.my_person_data = group.person_data_group_list [0];
		res.range_list = new int[]{ 1, 11, 21, 31, 41, 51, 61, 71, 81, 91, 101 };
		return res;
	}

	private static ResponseData_Ranking_EventEntry GetRanking_eventEntry (RequestData_Ranking_EventEntry req)
	{
		ResponseData_Ranking_EventEntry res = new ResponseData_Ranking_EventEntry ();
		return res;
	}

	private static ResponseData_TutorialSetProgress GetTutorialSetProgress (RequestData_TutorialSetProgress req)
	{
		ResponseData_TutorialSetProgress res = new ResponseData_TutorialSetProgress ();
		return res;
	}

	private static ResponseData_TutorialClearSubTutorial GetTutorialClearSubTutorial (RequestData_TutorialClearSubTutorial req)
	{
		ResponseData_TutorialClearSubTutorial res = new ResponseData_TutorialClearSubTutorial ();
		return res;
	}

	private static ResponseData_TutorialTutorialBattleDecision GetTutorialTutorialBattleDecision (RequestData_TutorialTutorialBattleDecision req)
	{
		ResponseData_TutorialTutorialBattleDecision res = new ResponseData_TutorialTutorialBattleDecision ();
		return res;
	}
	#endregion

	/// <summary>
	/// エラーコードから処理とメッセージを取得
	/// </summary>
	private static void CheckErrorType (int errorCode, ResponseData_Base response, out ResultCode resultCode, out string errorTitle, out string errorMessage)
	{
		errorTitle = string.Empty;
		errorMessage = string.Empty;
		// Defaults to going back to title. Only a code that ErrorDialogTypeDefine knows, and whose
		// text is not empty, changes the result.
		resultCode = ResultCode.ToTitle;
		ResultCode definedResult = ResultCode.ToTitle;
		// When the error code has a defined result, its message text is looked up. That text may
		// begin with a title in [t]…[/t] tags.
		if (string.IsNullOrEmpty (errorMessage) && ErrorDialogTypeDefine.GetResultCodeFromErrorCode (errorCode, out definedResult))
		{
			errorMessage = TextData.GetText (errorCode, "Error", errorCode);
			int titleStart = errorMessage.IndexOf (TITLE_TAG_START);
			int titleEnd = errorMessage.IndexOf (TITLE_TAG_END);
			// For the text [t]Notice[/t] followed by a newline and Body, the title becomes Notice,
			// and the message becomes Body once leading newlines are trimmed.
			if (0 <= titleStart && 0 < titleEnd)
			{
				titleStart += TITLE_TAG_START.Length;
				errorTitle = errorMessage.Substring (titleStart, titleEnd - titleStart);
				errorMessage = errorMessage.Substring (titleEnd + TITLE_TAG_END.Length).TrimStart ('\n');
			}
			else
			{
				// A lone start or end tag is logged as probably unclosed, and text 10000 is used
				// as the title while the message keeps the tag.
				if (0 <= titleStart || 0 <= titleEnd)
				{
					DWDebug.LogWarning ("エラーメッセージのタイトルタグが閉じられていない可能性があります。errorCode={0} message={1}", errorCode, errorMessage);
				}
				errorTitle = TextData.GetText (10000);
			}
			resultCode = definedResult;
		}
		// An unknown code, or a text lookup that comes back empty, falls back to the generic title
		// 10000 and message 10001 and forces ToTitle.
		if (string.IsNullOrEmpty (errorMessage))
		{
			errorTitle = TextData.GetText (10000);
			errorMessage = TextData.GetText (10001);
			resultCode = ResultCode.ToTitle;
		}
	}

	/// <summary>
	/// テロップのリクエスト時間をリセット
	/// </summary>
	public static void ResetHomeTelopRequestTime ()
	{
		// A negative time makes the next Home scene change ask for telops regardless of the
		// interval.
		homeTelopRequestTime = -1f;
	}

	/// <summary>
	/// シーン遷移時のリクエスト
	/// </summary>
	public static Coroutine SceneChangeRequest (string sceneName, AppSceneBase.SceneControlParam param, SuccessCallback<ResponseData_Base> success, FailedCallback<ResponseData_Base> failed)
	{
		// Each scene name selects its init API. Any other name returns null without sending, and
		// the callbacks are not called.
		switch (sceneName)
		{
		case "Title":
			return SceneChangeRequestCore<ResponseData_TitleMaintenance> (APINames.TITLE_MAINTENANCE, new RequestData_TitleMaintenance (), success, failed);
		case "Download":
			return SceneChangeRequestCore<ResponseData_DownloadMasterData> (APINames.DOWNLOAD_MASTERDATA, new RequestData_DownloadMasterData (), success, failed);
		case "Home":
		{
			int telop = 0;
			// Telops are requested on the first Home visit and after more than 15 minutes (900 s)
			// of real time since the last request. For example, last at 100 s and now at 1100 s
			// gives 1000 > 900, so telop becomes 1 and the time is reset.
			if (0f > homeTelopRequestTime || HOME_TELOP_REQUEST_INTERVAL < Time.realtimeSinceStartup - homeTelopRequestTime)
			{
				telop = 1;
				homeTelopRequestTime = Time.realtimeSinceStartup;
			}
			// TutorialManager is initialized for the current user before IsFinished is read, so
			// is_tutorial reflects that user.
			TutorialManager.Initialize (RuntimeData.UserID);
			RequestData_HomeInit homeReq = new RequestData_HomeInit ();
			homeReq.telop = telop;
			homeReq.is_tutorial = !TutorialManager.IsFinished ();
			return SceneChangeRequestCore<ResponseData_HomeInit> (APINames.HOME_INIT, homeReq, success, failed);
		}
		case "Quest":
		{
			QuestScene.QuestSceneParam questParam = param as QuestScene.QuestSceneParam;
			if (null != questParam)
			{
				// Quest type 2 loads the force list, and types 3 and 4 load the event list. Any
				// other type, a missing param or a param of another class loads the normal list.
				switch (questParam.quest_type)
				{
				case 2:
					return SceneChangeRequestCore<ResponseData_QuestForceQuestList> (APINames.QUEST_FORCEQUESTLIST, new RequestData_QuestForceQuestList (), success, failed);
				case 3:
				case 4:
					return SceneChangeRequestCore<ResponseData_QuestEventQuestList> (APINames.QUEST_EVENTQUESTLIST, new RequestData_QuestEventQuestList (), success, failed);
				}
			}
			return SceneChangeRequestCore<ResponseData_QuestNormalQuestList> (APINames.QUEST_NORMALQUESTLIST, new RequestData_QuestNormalQuestList (), success, failed);
		}
		case "Gacha":
		{
			TutorialManager.Initialize (RuntimeData.UserID);
			RequestData_GachaInit gachaReq = new RequestData_GachaInit ();
			gachaReq.is_tutorial = !TutorialManager.IsFinished ();
			return SceneChangeRequestCore<ResponseData_GachaInit> (APINames.GACHA_INIT, gachaReq, success, failed);
		}
		case "Party":
			return SceneChangeRequestCore<ResponseData_PartyInit> (APINames.PARTY_INIT, new RequestData_PartyInit (), success, failed);
		}
		return null;
	}

	private static Coroutine SceneChangeRequestCore<T> (HttpRequestData api, RequestData_Base req, SuccessCallback<ResponseData_Base> success, FailedCallback<ResponseData_Base> failed) where T : ResponseData_Base, new()
	{
		// Clears indicator on the passed api object, so SendCore does not open
		// connectingController for scene-change requests.
		api.indicator = false;
		// Wraps the base-typed callbacks so they can be passed where callbacks for the concrete
		// type T are expected. No raw-bytes callback is given.
		return Send<T> (api, req,
			(T response) => success (response),
			(int errCode, T response) => failed (errCode, response),
			null);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public static void Initialize (ConnectingController connect)
	{
		// Until this runs with a controller, ShowConnecting, HideConnecting and SendCore's
		// indicator handling do nothing.
		connectingController = connect;
	}

	/// <summary>
	/// 通信中表示を開く
	/// </summary>
	public static void ShowConnecting ()
	{
		if (null != connectingController)
		{
			connectingController.Open ();
		}
	}

	/// <summary>
	/// 通信中表示を閉じる
	/// </summary>
	public static void HideConnecting ()
	{
		if (null != connectingController)
		{
			connectingController.Close ();
		}
	}

	/// <summary>
	/// リクエストを送信
	/// </summary>
	public static Coroutine Send<T> (HttpRequestData api, RequestData_Base req, SuccessCallback<T> success, FailedCallback<T> failed = null, SuccessRawDataCallback<T> raw = null) where T : ResponseData_Base, new()
	{
		// Without a manager there is nothing to run the coroutine on, so the request is not sent,
		// no callback runs and the caller gets null.
		if (null == HttpRequestManager.Instance)
		{
			DWDebug.LogWarning ("HttpRequestManagerが存在しません。");
			return null;
		}
		return HttpRequestManager.Instance.StartCoroutine (SendCore<T> (api, req, success, failed, raw));
	}

	private static IEnumerator SendCore<T> (HttpRequestData api, RequestData_Base req, SuccessCallback<T> success, FailedCallback<T> failed = null, SuccessRawDataCallback<T> raw = null) where T : ResponseData_Base, new()
	{
		// The increment comes first so IsRequesting is true before the first yield. The matching
		// decrement is at the end of the method.
		requestCount++;
		if (null != connectingController && api.indicator)
		{
			connectingController.Open ();
		}
		// One id is generated per call and kept for every retry, in both the URL and request_id.
		string requestId = Guid.NewGuid ().ToString ("N");
		if (null == req)
		{
			req = new RequestData_Base ();
		}
		// Without network info the URL is only the action plus the id query.
		string appUrl = null == NetworkSetting.UseNetworkInfo ? string.Empty : NetworkSetting.UseNetworkInfo.appUrl;
		string url = string.Format ("{0}{1}?id={2}", appUrl, api.action, requestId);
		int retryCount = 0;
		while (true)
		{
			int errorCode = 100;
			ResultCode resultCode = ResultCode.Retry;
			string errorTitle = string.Empty;
			string errorMessage = string.Empty;
			// The common fields are refreshed on every attempt. After an AutoLogin re-login, for
			// example, the retry carries the new auth token and user id.
			req.request_id = requestId;
			req.user_id = RuntimeData.UserID;
			req.auth_token = RuntimeData.AuthToken;
			req.app_version = ApplicationSetting.Version;
			req.master_version = MasterDataManager.MasterVersion;
			req.resource_version = ApplicationSetting.ResourceVersion;
			// The platform string is the literal android in every build.
			req.platform = "android";

			Action<HttpMsgPackRequest, T> onResponse = null;
			HttpMsgPackRequest requester = HttpMsgPackRequest.Create<T> (url, req, onResponse = (HttpMsgPackRequest msgreq, T response) =>
			{
				// A missing or undecodable reply is replaced by an empty T with code 100, so
				// CheckErrorType still maps it to a dialog.
				if (null == response)
				{
					response = new T ();
					response.response_code = 100;
				}
				if (HttpResponseStatus.Success == msgreq.ResponseStatus)
				{
					// Transport success hands the server's response_code on. Only code 1 counts as
					// success further down.
					errorCode = response.response_code;
					resultCode = ResultCode.Success;
					RuntimeData.LastResponseServerTime = response.server_time;
				}
				else
				{
					// A transport failure sets errorCode to 1 with Retry and the network error
					// texts. Because errorCode is 1, the else branch below is skipped, so
					// CheckErrorType and the failed callback are not run for it.
					errorCode = 1;
					resultCode = ResultCode.Retry;
					errorTitle = TextData.GetText (10000);
					errorMessage = TextData.GetText (10002);
					DWDebug.LogWarning (msgreq.RequestWWW.error);
					// HTTP 401 switches to AutoLogin, so the loop re-logs in and resends instead
					// of showing a retry dialog.
					if (401 == msgreq.StatusCode)
					{
						resultCode = ResultCode.AutoLogin;
					}
				}
				if (1 == errorCode)
				{
					if (ResultCode.Success == resultCode)
					{
						// The raw callback gets the untouched object and the received bytes before
						// Convert runs, so the raw bytes come first, and then success gets the
						// converted response.
						if (null != raw)
						{
							raw (response, null == msgreq.RequestWWW ? null : msgreq.RequestWWW.bytes);
						}
						if (null != success)
						{
							response.Convert ();
							success (response);
						}
					}
				}
				else
				{
					// Any other server code is mapped to a dialog result. A failed callback that
					// returns true marks the error as handled, ending the loop with no dialog and
					// no success call.
					CheckErrorType (errorCode, response, out resultCode, out errorTitle, out errorMessage);
					if (null != failed && failed (errorCode, response))
					{
						resultCode = ResultCode.Success;
					}
				}
			}, false);
			// Outgoing bodies are compressed with a check-digit header, and incoming bytes are
			// verified and inflated by Decompress. The offline path below calls onResponse
			// directly and does not pass through these chains.
			requester.RequestBytesConvertChain.Add (Compress, 0);
			requester.ResponseBytesConvertChain.Add (Decompress, 0);
			// Offline mode takes the answer from the dummy responses instead of HTTP, a frame later,
			// and handles it as a response that arrived.
			if (NetworkSetting.UseOfflineMode)
			{
				yield return null;
				T dummy = GetDummyResponse (api, req) as T;
				if (null != dummy)
				{
					// Code 1 and the current time make the dummy count as a success. A null dummy
					// reaches onResponse as null and becomes code 100.
					dummy.response_code = 1;
					dummy.server_time = (int)TimeUtility.DateTimeToUnixTime (DateTime.Now);
				}
				requester.ResponseStatus = HttpResponseStatus.Success;
				onResponse (requester, dummy);
			}
			else
			{
				// Waits until HttpRequestManager has finished the request and invoked onResponse.
				yield return HttpRequestManager.Send (requester, true);
			}

			// Success here covers real success and errors a failed callback handled. Either way
			// the loop ends and goes on to the cleanup below.
			if (ResultCode.Success == resultCode)
			{
				break;
			}
			// Waits until any open error dialog has closed before SetData and Open below, so this
			// request does not replace a dialog that is already showing.
			while (ErrorDialog.IsOpen)
			{
				yield return null;
			}
			// Failed attempts 0 and 1 show a plain Retry dialog, and from retryCount 2 on a Retry
			// becomes RetryTitle, letting the user give up.
			if (ResultCode.Retry == resultCode && RETRY_NUM <= retryCount)
			{
				resultCode = ResultCode.RetryTitle;
			}
			// During Startup or Title there is no earlier state to return to, so title-bound
			// results are turned into their quit versions.
			if ("Startup" == SceneManager.CurrentSceneName || "Title" == SceneManager.CurrentSceneName)
			{
				if (ResultCode.ToTitle == resultCode)
				{
					resultCode = ResultCode.Quit;
				}
				else if (ResultCode.RetryTitle == resultCode)
				{
					resultCode = ResultCode.RetryQuit;
				}
			}

			bool dlgClosed = false;
			DialogResult dlgResult = DialogResult.Cancel;
			// Every dialog shares this handler. It records which button was pressed and releases
			// the matching wait loop.
			CommonDialog.OnButtonClickDelegate onButtonClick = (DialogResult btn) =>
			{
				dlgResult = btn;
				dlgClosed = true;
			};

			// ToClose only shows the message. The loop ends without calling success, and the
			// request is not retried.
			if (ResultCode.ToClose == resultCode)
			{
				ErrorDialog.SetData (errorMessage, errorTitle, ErrorDialog.ButtonStyle.Close, onButtonClick);
				ErrorDialog.Open ();
				while (!dlgClosed)
				{
					yield return null;
				}
				break;
			}
			if (ResultCode.ToTitle == resultCode)
			{
				// Returns to title after the user confirms. GoTitle stops every coroutine on
				// HttpRequestManager.Instance and reboots.
				ErrorDialog.SetData (errorMessage, errorTitle, ErrorDialog.ButtonStyle.Title, onButtonClick);
				ErrorDialog.Open ();
				while (!dlgClosed)
				{
					yield return null;
				}
				GoTitle ();
				break;
			}
			if (ResultCode.Retry == resultCode)
			{
				// Retry resends after the dialog closes, whatever button was pressed.
				ErrorDialog.SetData (errorMessage, errorTitle, ErrorDialog.ButtonStyle.Retry, onButtonClick);
				ErrorDialog.Open ();
				while (!dlgClosed)
				{
					yield return null;
				}
			}
			else if (ResultCode.RetryTitle == resultCode)
			{
				ErrorDialog.SetData (errorMessage, errorTitle, ErrorDialog.ButtonStyle.RetryTitle, onButtonClick);
				ErrorDialog.Open ();
				while (!dlgClosed)
				{
					yield return null;
				}
				// RetryTitle resends only on OK. Any other button reboots to title.
				if (DialogResult.OK != dlgResult)
				{
					GoTitle ();
					break;
				}
			}
			else if (ResultCode.Maintenance == resultCode)
			{
				ErrorDialog.SetData (errorMessage, errorTitle, ErrorDialog.ButtonStyle.Title, onButtonClick);
				ErrorDialog.Open ();
				while (!dlgClosed)
				{
					yield return null;
				}
				GoTitle ();
				break;
			}
			else if (ResultCode.VersionUp == resultCode)
			{
				// After the dialog closes the store page opens, and the loop does not break, so
				// the same request is sent again.
				ErrorDialog.SetData (errorMessage, errorTitle, ErrorDialog.ButtonStyle.OK, onButtonClick);
				ErrorDialog.Open ();
				while (!dlgClosed)
				{
					yield return null;
				}
				Application.OpenURL (URL.APP_STORE);
			}
			else if (ResultCode.AutoLogin == resultCode)
			{
				DWDebug.Log ("auto re-login sequence. user={0}", RuntimeData.UserID);
				// Runs the login sequence on the manager and then loops, so the refreshed
				// credentials are copied into req on the next attempt.
				yield return StartupLoginController.LoginSequence (HttpRequestManager.Instance, false);
			}
			else if (ResultCode.ResourceUpdate == resultCode)
			{
				ErrorDialog.SetData (errorMessage, errorTitle, ErrorDialog.ButtonStyle.OK, onButtonClick);
				ErrorDialog.Open ();
				while (!dlgClosed)
				{
					yield return null;
				}
				GoTitle ();
				break;
			}
			else if (ResultCode.Quit == resultCode)
			{
				ErrorDialog.SetData (errorMessage, errorTitle, ErrorDialog.ButtonStyle.Quit, onButtonClick);
				ErrorDialog.Open ();
				while (!dlgClosed)
				{
					yield return null;
				}
				SceneManager.Quit ();
				break;
			}
			else if (ResultCode.RetryQuit == resultCode)
			{
				// RetryQuit resends only on OK. Any other button quits the application.
				ErrorDialog.SetData (errorMessage, errorTitle, ErrorDialog.ButtonStyle.RetryQuit, onButtonClick);
				ErrorDialog.Open ();
				while (!dlgClosed)
				{
					yield return null;
				}
				if (DialogResult.OK != dlgResult)
				{
					SceneManager.Quit ();
					break;
				}
			}
			else
			{
				// Reached only for a value outside the named ResultCode members, since every named
				// one is handled or breaks earlier. It logs a warning and ends the loop without a
				// callback.
				DWDebug.LogWarning ("該当するエラーコードの処理が実装されていません。resultCode=" + resultCode);
				break;
			}
			// Every attempt that loops counts here, including VersionUp and AutoLogin ones, so
			// they bring the switch to RetryTitle closer.
			retryCount++;
		}
		// Closes the indicator only if it was opened for this request, mirroring the check at the
		// start.
		if (null != connectingController && api.indicator)
		{
			connectingController.Close ();
		}
		requestCount--;
	}

	/// <summary>
	/// タイトルに戻る
	/// </summary>
	private static void GoTitle ()
	{
		// Stops every coroutine started on HttpRequestManager.Instance, including other SendCore
		// requests in flight, before rebooting the app scenes.
		HttpRequestManager.Instance.StopAllCoroutines ();
		AppSceneBase.Reboot ();
	}

	/// <summary>
	/// 圧縮してチェックデジットを付与する
	/// </summary>
	public static byte[] Compress (byte[] buffer)
	{
		// Output layout is a 4-byte header followed by the raw deflate data. Each header byte is
		// the MD5 byte at CHECK_DIGIT_INDEX[i], taken from the hash of the deflate data alone.
		using (MemoryStream stream = new MemoryStream (buffer.Length))
		{
			int headerSize = CHECK_DIGIT_INDEX.Length;
			// The header space is skipped first, so deflate writes start at offset 4 and the
			// header can be filled in afterwards.
			stream.Position = headerSize;
			// leaveOpen is true, so disposing the deflate stream flushes its remaining output
			// without closing the MemoryStream, which is still read below.
			using (DeflateStream deflate = new DeflateStream (stream, CompressionMode.Compress, CompressionLevel.Default, true))
			{
				deflate.Write (buffer, 0, buffer.Length);
			}
			byte[] hash = null;
			using (MD5 md5 = new MD5CryptoServiceProvider ())
			{
				// Hashes only the compressed bytes after the header. GetBuffer is allowed because
				// the stream was created with a capacity, and stream.Length bounds the range.
				hash = md5.ComputeHash (stream.GetBuffer (), headerSize, (int)stream.Length - headerSize);
			}
			long endPosition = stream.Position;
			stream.Position = 0;
			for (int i = 0; i < headerSize; i++)
			{
				// Writes hash bytes 12, 5, 11 and 2 over the reserved header, in that order.
				// Decompress checks the same positions.
				stream.WriteByte (hash [CHECK_DIGIT_INDEX [i]]);
			}
			stream.Position = endPosition;
			return stream.ToArray ();
		}
	}

	/// <summary>
	/// Single-argument form used in the response convert chain. It passes a null work buffer, so
	/// the shared static buffer is used.
	/// </summary>
	private static byte[] Decompress (byte[] buffer)
	{
		return Decompress (buffer, null);
	}

	/// <summary>
	/// チェックデジットを確認して展開する
	/// </summary>
	public static byte[] Decompress (byte[] buffer, byte[] workBuffer)
	{
		if (null == workBuffer)
		{
			// Callers that pass no buffer share the static 1024-byte decompressWorkBuffer.
			workBuffer = decompressWorkBuffer;
		}
		using (MemoryStream stream = new MemoryStream (buffer))
		{
			int headerSize = CHECK_DIGIT_INDEX.Length;
			int length = buffer.Length;
			// Input shorter than the 4-byte header is rejected with null before any hashing.
			if (length < headerSize)
			{
				return null;
			}
			byte[] hash = null;
			using (MD5 md5 = new MD5CryptoServiceProvider ())
			{
				// The hash covers everything after the header, matching what Compress hashed.
				hash = md5.ComputeHash (buffer, headerSize, length - headerSize);
			}
			for (int i = 0; i < headerSize; i++)
			{
				// Any header byte that differs from its hash byte rejects the whole payload with
				// null, and nothing is inflated.
				if (buffer [i] != hash [CHECK_DIGIT_INDEX [i]])
				{
					return null;
				}
			}
			// Starts inflating just past the header, so the deflate stream sees only the
			// compressed data.
			stream.Position = headerSize;
			using (DeflateStream deflate = new DeflateStream (stream, CompressionMode.Decompress))
			using (MemoryStream output = new MemoryStream ())
			{
				int readSize;
				// Inflates in chunks the size of the work buffer until Read returns 0, appending
				// each chunk to the output.
				while (0 != (readSize = deflate.Read (workBuffer, 0, workBuffer.Length)))
				{
					output.Write (workBuffer, 0, readSize);
				}
				return output.ToArray ();
			}
		}
	}
}
