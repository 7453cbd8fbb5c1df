/*
 * Wraps in-app purchasing in a static controller and defines the request and response data types
 * the app exchanges with its server, several of which reshape their raw payload in Convert.
 * AppPurchaseRequest uses one processing flag as a single lock: Restore, LoadProductList and Buy
 * each refuse to start while it is set, then run a coroutine on DWSystem that polls until an event
 * handler or a failure path clears it. Product IDs being bought are saved in a trying list before
 * the store call, and confirmed purchases go to an added list. SendPurchaseData posts each added
 * purchase to the server and drops it once settled. Initialize must run first so saved state is
 * loaded and handlers are hooked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelveRix;

//*****************************************************************************
// ブラウザリクエストタイプ
//*****************************************************************************
public struct HttpRequestData
{
	/// <summary>
	/// Value type, so copies are independent; action is the only part ToString reports.
	/// </summary>
	public string action;
	public bool indicator;//true:くるくる 中央ポップアップ
	public override string ToString()
	{
		return "API action=" + action;
	}
}

//*****************************************************************************
// アプリ内課金リクエストクラス
//*****************************************************************************
public static class AppPurchaseRequest
{
	/// <summary>
	/// Persisted purchase state with three lists: trying holds product IDs sent to the store but
	/// not yet confirmed, added holds confirmed purchases not yet settled with the server, and
	/// removed holds refund records. It is null until Initialize runs LoadPurchase.
	/// </summary>
	static SDPurchase	loadData;
	/// <summary>
	/// Shared lock for all purchase coroutines. It is set by the public entry points and cleared by
	/// OnStoreClosed, OnRestoreFinished, the product-load callback or an immediate plugin failure;
	/// the polling loops wait on it.
	/// </summary>
	static bool			processing = false;
	/// <summary>
	/// Written by OnRestoreFinished and read by RequestRestore after its wait, to decide whether
	/// pending trying entries may be discarded.
	/// </summary>
	static bool			lastRestoreSuccess;

	//*************************************************************************
	// プロパティ
	//*************************************************************************
	public static bool IsProcessing
	{
		// Callers can check this before calling Restore, LoadProductList or Buy, which return null
		// instead of starting while it is true.
		get {
			return processing;
		}
	}

	//*************************************************************************
	// 初期化's
	//*************************************************************************
	public static void Initialize ()
	{
		// Loading first means loadData is non-null before any handler below can fire and touch its
		// lists.
		LoadPurchase ();

		// イベントハンドルに登録
		PurchaseManager.OnItemAdded += OnItemAdded;
		// Handlers are attached before the plugin is initialized, so events raised during or right
		// after initialization are not missed.
		PurchaseManager.OnItemRemoved += OnItemRemoved;
		PurchaseManager.OnStoreClosed += OnStoreClosed;
		PurchaseManager.OnRestoreFinished += OnRestoreFinished;

		// プラグイン初期化
		PurchaseManager.Initialize (LisenceKey.ANDROID);
	}

	//*************************************************************************
	// 購入リストア処理
	//*************************************************************************
	public static Coroutine Restore ()
	{
		// Only one purchase operation may run at a time; a second request is logged and gets a
		// null Coroutine, so callers yielding on the result simply continue.
		if (processing) {
			DWDebug.LogWarning ("別の課金処理中のリストアリクエスト");
			return null;
		}
		// The flag is set synchronously before the coroutine starts, so a second call in the same
		// frame is already rejected.
		processing = true;

		return DWSystem.Instance.StartCoroutine (RequestRestore ());
	}

	//*************************************************************************
	// 商品リスト取得
	//*************************************************************************
	public static Coroutine LoadProductList (string[] productIds, System.Action<Dictionary<string, ProductInfo>> callback)
	{
		// Same single-operation rule as Restore; on rejection the callback is never invoked.
		if (processing) {
			DWDebug.LogWarning ("別の課金処理中の商品読み込みリクエスト");
			return null;
		}
		processing = true;

		return DWSystem.Instance.StartCoroutine (RequestLoadProduct (productIds, callback));
	}

	//*************************************************************************
	// 購入処理
	//*************************************************************************
	public static Coroutine Buy (ShopProductItemData item)
	{
		// Same single-operation rule; a rejected Buy leaves trying and the save data untouched.
		if (processing) {
			DWDebug.LogWarning ("別の課金処理中の課金購入リクエスト");
			return null;
		}
		processing = true;

		return DWSystem.Instance.StartCoroutine (RequestPurchase (item));
	}

	//*************************************************************************
	// 購入リストア処理
	//*************************************************************************
	static IEnumerator RequestRestore ()
	{
		// Reset so a result left over from an earlier restore cannot cause trying to be cleared
		// this time.
		lastRestoreSuccess = false;

		// 復元がバンクロックの可能性があるので問い合わせをしてリストアするか判定する
		string[] prodctIdList = null;
		{
			// Asks the server which product IDs to restore before touching the store.
			RequestData_LoginShopProductList req = new RequestData_LoginShopProductList ();

			// The success callback fills prodctIdList from the server response. If it never runs,
			// the list stays null and the saved trying list is used as a fallback below.
			yield return AppHttpRequest.Send<ResponseData_LoginShopProductList> (APINames.LOGIN_SHOPPRODUCTLIST, req,
				(response) => {
					prodctIdList = response.product_list;
				},
				(errorCode, response) => {
					// The error callback only returns true and leaves prodctIdList null, so a
					// failed lookup falls through to the trying-list fallback.
					return true;
				});
		}

		// ヘルパーから受信できなかったが直前に課金に失敗している場合
		if (prodctIdList == null && 0 < loadData.trying.Count) {
			// Example: a Buy that saved one ID in trying and never got a confirmation makes that
			// single ID the restore list when the server gave none.
			prodctIdList = loadData.trying.ToArray ();
		}

		// 販売中の商品と一致している名前のアイテムがあれば購入済みとして認識しレシートを送信する
		if (prodctIdList != null && 0 < prodctIdList.Length) {
			// A false return means the plugin did not start a restore, so no finish event will
			// come; the flag is cleared here so the wait loop below ends at once.
			if (PurchaseManager.Restore (prodctIdList) == false) {
				processing = false;
			}
		} else {
			// With nothing to restore the flag is cleared directly, and the coroutine goes
			// straight to sending any added purchases.
			processing = false;
		}

		// Polls once per frame until OnRestoreFinished or OnStoreClosed clears the flag; during
		// this time OnItemAdded may move restored items from trying into added.
		while (processing) {
			yield return null;
		}

		// 仮想トランザクションをクリア
		if (lastRestoreSuccess && 0 < loadData.trying.Count) {
			// Pending IDs are dropped only after a reported successful restore; after a failure or
			// skipped restore they stay, so a later Restore or LoadProductList retries them.
			loadData.trying.Clear ();
		}

		// トランザクション情報を送信
		yield return DWSystem.Instance.StartCoroutine (SendPurchaseData ());
	}

	//*************************************************************************
	// 商品リスト取得
	//*************************************************************************
	static IEnumerator RequestLoadProduct (string[] productIds, System.Action<Dictionary<string, ProductInfo>> callback)
	{
		// The connecting indicator is shown before the pending restore so it covers both steps,
		// and every exit below hides it.
		AppHttpRequest.ShowConnecting ();

		// 復帰トランザクションがあれば送信する
		if (0 < loadData.trying.Count) {
			// RequestRestore runs inline. Its wait loop only ends with processing false, so the
			// lock is released while it finishes.
			yield return DWSystem.Instance.StartCoroutine (RequestRestore ());

			// 復帰トランザクションが残っていたら課金処理開始させずに終了
			if (0 < loadData.trying.Count) {
				// If unconfirmed IDs remain after the restore, the product list is not loaded and
				// the callback is never called; processing is already false here.
				AppHttpRequest.HideConnecting ();
				yield break;
			}
			// Takes the lock again because RequestRestore released it, and the wait loop below
			// needs it set until the product load finishes.
			processing = true;
		}

		Dictionary<string, ProductInfo> dictionary = null;
		// Completion callback handed to the plugin; it builds the result, calls the caller back
		// and then releases the lock that ends the wait loop.
		System.Action<string> loadProductFinish = (error) => {

			// 指定IDの商品列を返す
			dictionary = new Dictionary<string, ProductInfo> ();
			if (string.IsNullOrEmpty (error)) {
				// Only IDs the plugin knows are included; example: asking for three IDs where one
				// is unknown to GetProduct yields a two-entry dictionary. A duplicate ID in
				// productIds would make Add throw.
				foreach (string id in productIds) {
					ProductInfo product = PurchaseManager.GetProduct (id);
					if (product != null) {
						dictionary.Add (id, product);
					}
				}
			} else {
				DWDebug.LogWarning ("load product failed. product_id=" + string.Join (",", productIds) + " error=" + error);
			}

			if (callback != null) {
				callback (dictionary);
			}

			// Cleared last, after the callback, so the coroutine does not resume before the caller
			// has the data.
			processing = false;
		};

		// 商品情報を取得
		if (PurchaseManager.LoadProductList (loadProductFinish, productIds) == false) {
			// A false return means loadProductFinish will not run; clearing the flag keeps the
			// loop below from waiting forever, and the callback is not called.
			processing = false;
		}

		while (processing) {
			yield return null;
		}

		AppHttpRequest.HideConnecting ();
	}

	//*************************************************************************
	// 購入処理
	//*************************************************************************
	static IEnumerator RequestPurchase (ShopProductItemData item)
	{
		AppHttpRequest.ShowConnecting ();
		// Waits one frame so the indicator shown above is drawn before the store call begins.
		yield return null;

		// 購入前に仮想トランザクションを完了させてしまう
		if (loadData.trying.Contains (item.product_id) == false) {
			loadData.trying.Add (item.product_id);
			SavePurchase ();
		}

		// 購入する
		if (PurchaseManager.Buy (item.product_id) == false) {
			processing = false;
			AppHttpRequest.HideConnecting ();
			yield break;
		}

		// Waits until the store closes, which is when OnStoreClosed clears the flag; OnItemAdded
		// has by then moved a confirmed purchase into added.
		while (processing) {
			yield return null;
		}

		// トランザクション情報を送信
		yield return DWSystem.Instance.StartCoroutine (SendPurchaseData ());

		// Hidden only after settlement, so the indicator covers the store flow and the server
		// send.
		AppHttpRequest.HideConnecting ();
	}

	//*************************************************************************
	// トランザクション情報送信
	//*************************************************************************
	static IEnumerator SendPurchaseData ()
	{
		// Sends every unsettled purchase, including ones left over from earlier sessions, one
		// request at a time in list order.
		if (0 < loadData.added.Count) {
			// Iterates a snapshot because the response callbacks remove items from loadData.added,
			// and changing a List during its own foreach would throw.
			PurchaseInfo[] purchaseAdded = loadData.added.ToArray ();
			foreach (PurchaseInfo purchase in purchaseAdded) {
				RequestData_ShopBillingSettlement req = new RequestData_ShopBillingSettlement ();
				req.order_id = purchase.TransactionId;
				req.product_id = purchase.ProductId;
				req.signature = purchase.Signature;
				// Deferred purchases are sent with code 2 and every other state with 0.
				req.family_share_code = (purchase.PurchaseState == PurchaseInfo.State.Deferred) ? 2 : 0;
				req.receipt = purchase.OriginalJson;

				// Each Send is awaited before the next, so server balances from later responses
				// overwrite earlier ones in order.
				yield return AppHttpRequest.Send<ResponseData_ShopBillingSettlement> (APINames.SHOP_BILLINGSETTLEMENT, req,
					(response) => {
						// 購入処理完了
						loadData.added.Remove (purchase);
						// Wallet totals are replaced with the server's values, not incremented
						// locally.
						RuntimeData.ChargeVMoney = response.virtual_money_num;
						RuntimeData.FreeVMoney = response.free_money_num;
						
						// AppsFlyer
						Dictionary<string, string> eventValue = new Dictionary<string, string>();
						eventValue.Add("af_currency", "JPY");
						// Reported revenue is the purchase's own Price as text, while the currency
						// is fixed as JPY.
						eventValue.Add("af_revenue", purchase.Price.ToString());
						eventValue.Add("af_quantity", "1");
						eventValue.Add("af_receipt_id", purchase.TransactionId);
						AppsFlyer.trackRichEvent("af_purchase", eventValue);
					},
					(errorCode, response) => {
						// Only the four listed error codes drop the purchase from added; with any
						// other error it stays and is resent on the next SendPurchaseData.
						switch (errorCode) {
						case 109302:
						case 109303:
						case 109304:
						case 109305:
							// 復入方法エラーの場合は再度送信しない
							loadData.added.Remove (purchase);
							break;
						}

						// The error callback returns false for every error code, including the
						// four that were dropped.
						return false;
					});
			}
		}

		if (0 < loadData.removed.Count) {
			// 返金アイテムが存在するのでリトライしない
		}

		// Saves once after the loop, persisting all removals and balance-driven changes to the
		// added list together.
		SavePurchase ();
	}

	//*************************************************************************
	// イベントハンドラ
	//*************************************************************************
	static void OnItemAdded (PurchaseInfo purchase)
	{
		string productId = purchase.ProductId;
		// Only Purchased and Refunded states are acted on; any other state is ignored and leaves
		// the save data unchanged.
		if (purchase.PurchaseState == PurchaseInfo.State.Purchased) {
			// 課金に成功しているアイテム

			// 購入フローに残っている仮想トランザクションを削除
			if (loadData.trying.Contains (productId)) {
				// Removing the ID marks the pending buy as confirmed, so a later restore will not
				// retry it.
				loadData.trying.Remove (productId);
			}

			// 追加アイテムリストに登録
			loadData.added.Add (purchase);
			// The purchase is saved to added before the plugin is told it was received, so the
			// record exists on disk by the time Received is called.
			SavePurchase ();

			// トランザクション受領成功
			PurchaseManager.Received (productId);
		}
		else if (purchase.PurchaseState == PurchaseInfo.State.Refunded) {
			// 返金されたアイテム
			OnItemRemoved (productId);
		}
	}

	/// <summary>
	/// Used both by the plugin's removal event and by OnItemAdded for refunded purchases; each call
	/// appends a new record, so the same product can be recorded more than once.
	/// </summary>
	static void OnItemRemoved (string productID)
	{
		// 返金アイテムリストに登録
		SDPurchase.PurchaseRefunded refund = new SDPurchase.PurchaseRefunded ();
		// Local device time, formatted as year/month/day then 24-hour time.
		refund.time = System.DateTime.Now.ToString ("yyyy/MM/dd HH:mm:ss");
		refund.productId = productID;

		loadData.removed.Add (refund);
		SavePurchase ();
	}

	/// <summary>
	/// Releases the lock, ending whichever wait loop is polling, whether the purchase completed or
	/// was cancelled.
	/// </summary>
	static void OnStoreClosed ()
	{
		processing = false;
	}

	/// <summary>
	/// Clears the lock before the result is stored; both happen inside this handler, so
	/// RequestRestore's loop sees the result by the time it resumes.
	/// </summary>
	static void OnRestoreFinished (bool success)
	{
		processing = false;
		lastRestoreSuccess = success;
	}

	//*************************************************************************
	// データ関連's
	//*************************************************************************
	static void LoadPurchase ()
	{
		// Loads from storage only on the first call, so later calls reuse data already in memory.
		if (SaveDataAccessor<SDPurchase>.IsLoaded == false) {
			SaveDataAccessor<SDPurchase>.Load ();
		}

		loadData = SaveDataAccessor<SDPurchase>.Data;
	}

	/// <summary>
	/// Writes loadData back into the accessor before saving, so whatever object loadData refers to
	/// is what gets stored.
	/// </summary>
	static void SavePurchase ()
	{
		SaveDataAccessor<SDPurchase>.Data = loadData;
		SaveDataAccessor<SDPurchase>.Save ();
	}
}

//*****************************************************************************
// レスポンス情報クラス
//*****************************************************************************
public class ResponseData_Base
{
	/// <summary>
	/// Shared status fields that every response type below inherits.
	/// </summary>
	public int		response_code;
	public int		server_time;

	/// <summary>
	/// Kept parameterless, as are the constructors of all derived request and response types.
	/// </summary>
	public ResponseData_Base ()
	{
	}

	/// <summary>
	/// レスポンス情報後処理用
	/// </summary>
	public virtual void Convert ()
	{
	}
}

//*****************************************************************************
// リクエスト情報
//*****************************************************************************
public class RequestData_BattleInit : RequestData_Base
{
	/// <summary>
	/// Carries no fields of its own; only what RequestData_Base defines is sent.
	/// </summary>
	public RequestData_BattleInit ()
	{
	}
}

//*****************************************************************************
// レスポンス情報
//*****************************************************************************
public class ResponseData_BattleInit : ResponseData_Base
{
	/// <summary>
	/// Filled by Convert rather than from the payload; the raw fields below are the sources it is
	/// built from.
	/// </summary>
	public BattleData			battleData;					// バトル情報
	public PartyDataGroup		party_data_group;			// パーティ情報
	public PersonDataGroup		helper_data_group;			// ヘルパー情報
	public BattleMaster			battle_master;				// ステージ情報
	public BattleMapMaster		battle_map_master;			// ステージマップ情報
	public BattleEnergySetMaster[]		battle_energy_set_master;		// エナジーセット情報
	public BattleEnergyPatternMaster[]	battle_energy_pattern_master;	// エナジーパターン情報
	public BattleFieldItem[]	battle_field_item;			// フィールドアイテム情報
	public BattleEnemyData[]	battle_enemy_data;			// エネミー情報
	public BattleDrop[]			battle_drop;				// バトルドロップ情報
	public BattleBulletMaster[]	battle_bullet_master;		// バレット情報
	public BattleBulletMaster[]	battle_debris_bullet_master;// 破片バレット情報
	public StageMaster			stage_master;				// ステージマスタ情報
	public int					short_ranking_user_point;	// ショートランキングのユーザポイント
	public int					ranking_event_user_point;	// ランキングイベントのユーザポイント
	public int					point_icon_id;				// イベントポイントのアイコンID
	public StagePlayData		play_stage;					// クエスト情報（お助けNPCのレベル取得のために必要）
	public EffectItemMaster[]	effect_item_master_list;	// 効果アイテムマスター
	public BattleItemEffectData[]	battle_item_effect_data;// バトル効果アイテム情報
	public BattleDebrisData[]	battle_debris_data;			// 破片情報

	/// <summary>
	/// Parameterless; the raw fields are filled from the payload and then reshaped by Convert.
	/// </summary>
	public ResponseData_BattleInit ()
	{
	}

	/// <summary>
	/// レスポンス情報後処理用
	/// </summary>
	public override void Convert ()
	{
		// エネミーHPの計算時にエフェクトアイテム情報を引く必要があるため
		battleData = new BattleData ();

		// エフェクトアイテムマスター
		ParamData.EnhanceEnabled = true;
		// Sets global ParamData state as a side effect, so converting this response changes
		// settings read elsewhere in battle setup.
		ParamData.EffectItemMasterList = effect_item_master_list;

		// 共鳴タイプ
		if (stage_master != null) {
			// Without a stage master the resonance type keeps its previous value and stageName
			// keeps its empty default.
			ParamData.CurrentResonanceType = stage_master.resonance_type;
			battleData.stageName = stage_master.name;
		}

		battleData.point_icon_id = point_icon_id;
		battleData.play_stage = play_stage;

		// パーティ情報
		battleData.partyList = party_data_group.Convert ();
		if (battleData.partyList.Length > 0) {
			battleData.unitList = battleData.partyList [0].UnitList;
		}

		// ヘルパー情報
		if (helper_data_group != null) {
			// The helper's leader unit is built first, so friendUnit gets the converted unit.
			helper_data_group.ConvertLeaderUnitData ();
			battleData.friendUnit = helper_data_group.LeaderUnit;
		}
		else {
			battleData.friendUnit = null;
		}

		// バトル情報
		battleData.battleData = battle_master;

		// マップ情報
		battleData.mapData = battle_map_master;

		// エナジーセット
		battleData.energySetDataList = battle_energy_set_master;

		// エナジーパターン
		battleData.energyPatternDataList = battle_energy_pattern_master;

		// アイテム情報
		battleData.fieldItemDataList = battle_field_item;

		// 破片情報
		battleData.debrisDataList = battle_debris_data;

		// エネミー情報
		if (battle_enemy_data != null) {
			// エネミーポイントの計算を行う
			if (battle_item_effect_data != null) {
				// Point bonuses change the enemy entries in place, so the same objects stored in
				// enemyDataList carry the boosted values.
				foreach (BattleEnemyData enemyData in battle_enemy_data) {
					// Bonuses are summed from the enemy's original points, so several effects do
					// not compound on each other.
					int event_point = 0;
					int short_point = 0;
					foreach (BattleItemEffectData effectData in battle_item_effect_data) {
						switch (effectData.effect_type) {
						// Types 2 and 4 add a flat amount, and types 3 and 5 add a per-mille share
						// rounded up; example: 155 points with effect_value 100 gives ceil(155 ×
						// 100 / 1000) = ceil(15.5) = 16. Other types are ignored.
						case 2:
							event_point += effectData.effect_value;
							// The flag is set whenever a matching effect exists, even when it adds
							// zero points.
							battleData.event_point_bonus = true;
							break;
						case 3:
							event_point += Mathf.CeilToInt ((float)enemyData.ranking_event_point * (float)effectData.effect_value / 1000f);
							battleData.event_point_bonus = true;
							break;
						case 4:
							short_point += effectData.effect_value;
							battleData.short_point_bonus = true;
							break;
						case 5:
							short_point += Mathf.CeilToInt ((float)enemyData.short_ranking_point * (float)effectData.effect_value / 1000f);
							battleData.short_point_bonus = true;
							break;
						}
					}
					// Example: base 150 with a type 2 effect of 20 and a type 3 effect of 100
					// gives 20 + 15, so the enemy ends with 185.
					enemyData.ranking_event_point += event_point;
					enemyData.short_ranking_point += short_point;
				}
			}

			// Assigned even when no effect data came, in which case points are unchanged.
			battleData.enemyDataList = battle_enemy_data;
		}

		// バレット情報
		battleData.bulletDataList = battle_bullet_master;
		// The debris bullet array is stored separately from regular bullets.
		battleData.debrisBulletDataList = battle_debris_bullet_master;

		// ドロップ情報
		if (battle_drop != null) {
			// 報酬アイテム情報を検索
			foreach (BattleDrop drop in battle_drop) {
				// Null drops and drops without an item master are skipped and keep whatever
				// drop_rarity they came with.
				if (drop == null) {
					continue;
				}

				ItemMaster itemMaster = MasterDataManager.GetItemMaster (drop.item_id);
				if (itemMaster == null) {
					continue;
				}
						
				// Rarity comes from the local item master, not the server payload.
				drop.drop_rarity = itemMaster.rarity;
			}
		}
		// Assigned whether or not the array was null.
		battleData.battleDropList = battle_drop;

		// コンボ補正マスタ
		battleData.coefficientComboMaster = MasterDataManager.GetCoefficientComboMaster ();

		// エナジー補正マスタ
		battleData.coefficientEnergyMaster = MasterDataManager.GetCoefficientEnergyMaster ();

		// 攻撃用エナジー補正マスタ
		battleData.coefficientEnergyAttack = MasterDataManager.GetCoefficientEnergyAttackMaster ();

		// HP回復コンボ補正
		battleData.coefficientHealCombo = MasterDataManager.GetCoefficientHealComboMaster ();

		// HP回復エナジー補正
		battleData.coefficientHealEnergy = MasterDataManager.GetCoefficientHealEnergyMaster ();

		// ショートランキングのユーザポイント
		battleData.shortRankingUserPoint = short_ranking_user_point;

		// ランキングイベントのユーザポイント
		battleData.rankingEventUserPoint = ranking_event_user_point;

		// 特性スキル内容
		{
			// Flattens the trait master dictionary into an array of TraitInfo, one entry per trait
			// ID, each holding its TraitData list in the same order.
			Dictionary<int, List<BattleTraitMaster>> dictTraitMaster = MasterDataManager.GetTraitMaster ();

			if (dictTraitMaster != null) {
				// dictionary → array に変更
				battleData.traitDataList = new BattleTraitManager.TraitInfo[dictTraitMaster.Count];
				int idx = 0;
				foreach (KeyValuePair<int, List<BattleTraitMaster>> pair in dictTraitMaster) {
					battleData.traitDataList [idx] = new BattleTraitManager.TraitInfo ();
					battleData.traitDataList [idx].trait_id = pair.Key;
					battleData.traitDataList [idx].datas = new BattleTraitManager.TraitData[pair.Value.Count];
					// Example: a trait key with three masters yields a TraitInfo whose datas has
					// three TraitData entries, one built from each master.
					for (int i = 0; i < pair.Value.Count; i++) {
						battleData.traitDataList [idx].datas [i] = new BattleTraitManager.TraitData (pair.Value [i]);
					}
					idx++;
				}
			}
			
			// Assigned whether or not the trait master exists, and may be null when no helper
			// came.
			battleData.helperData = helper_data_group;
		}
	}
}

//*****************************************************************************
// バトルデータ
//*****************************************************************************
public class BattleData
{
	/// <summary>
	/// Built by ResponseData_BattleInit.Convert; fields hold either payload arrays passed through,
	/// enemy data with bonuses applied, or local master lists.
	/// </summary>
	public int							point_icon_id;				// イベントポイントのアイコンID
	public StagePlayData				play_stage;					// クエスト情報（お助けNPCのレベル取得のために必要）
	/// <summary>
	/// These two flags are set only by Convert when a matching point effect exists.
	/// </summary>
	public bool							short_point_bonus;			// ショートランキングのポイントボーナス
	public bool							event_point_bonus;			// ランキングイベントのポイントボーナス
	public BattleMaster					battleData;					// バトル情報
	public BattleMapMaster				mapData;					// ステージマップ情報
	public BattleEnergySetMaster[]		energySetDataList;			// エナジーセット情報
	public BattleEnergyPatternMaster[]	energyPatternDataList;		// エナジーパターン情報
	public BattleFieldItem[]			fieldItemDataList;			// フィールドアイテム情報
	public BattleDebrisData[]			debrisDataList;				// 破片情報
	public List<CoefficientComboMaster> coefficientComboMaster;	// コンボ補正情報
	public List<CoefficientEnergyMaster> coefficientEnergyMaster;	// エナジー補正マスタ
	public List<CoefficientEnergyMaster> coefficientEnergyAttack;	// エナジー補正攻撃用
	public List<CoefficientComboMaster> coefficientHealCombo;		// HP回復コンボ補正
	public List<CoefficientEnergyMaster> coefficientHealEnergy;	// HP回復エナジー補正
	public int							shortRankingUserPoint;		// ショートランキングのユーザポイント
	public int							rankingEventUserPoint;		// ランキングイベントのユーザポイント
	public string						stageName = string.Empty;	// ステージ名
	public BattleEnemyData[]			enemyDataList;				// エネミー情報
	public BattleBulletMaster[]			bulletDataList;				// バレット情報
	public BattleBulletMaster[]			debrisBulletDataList;		// 破片バレット情報
	public BattleDrop[]					battleDropList;				// ドロップアイテム情報
	public BattleTraitManager.TraitInfo[]		traitDataList;			// 特性情報
	/// <summary>
	/// Every party from the response; unitList below is the first party's units only.
	/// </summary>
	public PartyData[]					partyList;					// パーティ情報（全員）
	public UnitData[]					unitList;					// ユニット情報（１パーティ分）
	public UnitData						friendUnit;					// フレンドユニット情報
	public PersonDataGroup			    helperData;                 // お助けNPCの情報
}

//*****************************************************************************
// リクエスト情報
//*****************************************************************************
public class RequestData_BattleResult : RequestData_Base
{
	/// <summary>
	/// Request body sent after a battle; all fields are plain values or arrays set by the caller.
	/// </summary>
	public int				result;				// 勝敗
	public int				score;				// 殲滅スコア
	public int				clear_time;			// クリアタイム
	public int				progress_time;		// 経過時間
	public int				combo;				// コンボ数
	public int[]			enemy_id_list;		// 殲滅エネミーのID
	public BattleResultData	result_data;		// 結果情報
	public string			operations;			// 操作情報

	public RequestData_BattleResult ()
	{
	}
}

//*****************************************************************************
// レスポンス情報
//*****************************************************************************
public class ResponseData_BattleResult : ResponseData_Base
{
	/// <summary>
	/// Filled by Convert; the other fields come straight from the payload.
	/// </summary>
	public MissionContentsData[]	m_MissionContentsData;		// ミッションコンテンツ情報

	public bool						new_record;					// 初クリアフラグ						結果表示に使用
	public int						sale_price;					// 補充品達成数							結果表示に使用
	public int						pickup_money;				// 獲得マネー							結果表示に使用
	public int						exp;						// 獲得経験値							結果表示に使用
	public NoticeData[]				notice;						// アプリから強制送信されるお知らせ情報	結果表示に使用

	public MissionDataGroup			mission_data_group;			// バトル用ミッションデータ
	public RewardData[]				mission_reward_list;		// バトル用ミッション報酬情報
	public MissionAchievementData[]	mission_achievement;		// ミッション達成状況

	public RewardData[]				drop_reward_list;			// ドロップ報酬情報
	public RewardData[]				first_reward_list;			// 初回報酬情報
	public RewardData[]				clear_reward_list;			// クリア報酬情報
	public RewardData[]				rank_event_pt_reward_list;	// ランキングイベントポイント報酬情報
	public RewardData[]				sale_reward_list;			// 売却報酬情報

	public int[]					first_get_item_ids;			// アイテム新規獲得フラグ
	public QuantityData				follow_quantity;			// 所持上限数
	public UserData					user_data;					// プレイヤーデータ情報
	public RankingRankChange		short_ranking;				// ショートランキング情報
	public RankingRankChange		rank_event_ranking;			// ランキングイベントランキング情報
	public int						current_present_num;		// 所持切手シール数
	public bool						is_first_quest_clear;		// 初回クリアフラグ
	public int						point_icon_id;				// イベントポイントのアイコンID

	public ResponseData_BattleResult ()
	{
	}

	/// <summary>
	/// Expects mission_data_group to be present; achievement data is combined with it to build the
	/// mission contents.
	/// </summary>
	public override void Convert ()
	{
		// ミッション情報
		m_MissionContentsData = mission_data_group.Convert (mission_achievement);
	}
}

//*****************************************************************************
// ガチャ交換情報
//*****************************************************************************
// 取得レスポンス
public class ResponseData_GachaInit : ResponseData_Base
{
	public GachaGroupData[]		m_GachaData;		// ガチャ情報
	public PaymentData[]		m_PaymentDataList;	// 交換商品情報
	public GachaDataGroup		gacha_data_group;	// ガチャ情報一覧
	public PaymentDataGroup		payment_data_group;	// 交換商品情報一覧

	public ResponseData_GachaInit ()
	{
	}

	public override void Convert ()
	{
		// A missing group becomes an empty array, so the loops below run zero times and
		// payment_data_group is not touched.
		m_GachaData = gacha_data_group==null ? new GachaGroupData[0] : gacha_data_group.Convert ();

		// 交換商品一覧の割り当て
		foreach (GachaGroupData group in m_GachaData) {
			// Each gacha gets its own payment data from its payment group ID and gacha ID;
			// payment_data_group must be present when any gacha exists.
			foreach (GachaData data in group.GachaDataList) {
				data.SetData (payment_data_group.GetPaymentDataList (data.Master.payment_group_id, data.Master.gacha_id));
			}
		}
	}
}

// 実行レスポンス
public class ResponseData_GachaPlayGacha : ResponseData_Base
{
	/// <summary>
	/// Filled by Convert; stays null when prize_list is missing.
	/// </summary>
	public GachaPrizeData[]		m_PrizeDataList;	// 抽選結果
	public GachaPrize[]			prize_list;			// 抽選結果「配列」
	public ItemData[]			bonus_list;			// 確定枠
	public PaymentCount			payment_count;		// 交換回数
	public ItemData				payment_item;		// 交換アイテム情報
	public int[]				first_get_ids;		// N初
	public bool					one_chance;
	
	public ResponseData_GachaPlayGacha ()
	{
	}
	
	public override void Convert ()
	{
		// With no prize list, the converted list stays null rather than empty.
		if (prize_list == null) return;
		m_PrizeDataList = GachaPrizeData.Convert(prize_list, first_get_ids);
	}
}

// 再抽選レスポンス
public class ResponseData_GachaRedraw : ResponseData_Base
{
	/// <summary>
	/// Filled by Convert; stays null when prize_list is missing.
	/// </summary>
	public GachaPrizeData[]		m_PrizeDataList;	// 抽選結果
	public GachaPrize[]			prize_list;			// 抽選結果「配列」
	public int[]				first_get_ids;		// N初
	public bool					one_chance;
	
	public ResponseData_GachaRedraw ()
	{
	}
	
	public override void Convert ()
	{
		// Same null rule as ResponseData_GachaPlayGacha.
		if (prize_list == null) return;
		m_PrizeDataList = GachaPrizeData.Convert(prize_list, first_get_ids);
	}
}

// 抽選結果確定レスポンス
public class ResponseData_GachaDecision : ResponseData_Base
{
	/// <summary>
	/// Filled by Convert; stays null when prize_list is missing.
	/// </summary>
	public GachaPrizeData[]		m_PrizeDataList;	// 抽選結果
	public GachaPrize[]			prize_list;			// 抽選結果「配列」
	public int[]				first_get_ids;		// N初
	
	public ResponseData_GachaDecision ()
	{
	}
	
	public override void Convert ()
	{
		// Same null rule as the other gacha responses.
		if (prize_list == null) return;
		m_PrizeDataList = GachaPrizeData.Convert(prize_list, first_get_ids);
	}
}

//*****************************************************************************
// 部隊情報クラス
//*****************************************************************************
// 取得リクエスト
public class RequestData_PartyInit : RequestData_Base
{
	/// <summary>
	/// Carries no fields of its own beyond RequestData_Base.
	/// </summary>
	public RequestData_PartyInit ()
	{
	}
}

// 取得レスポンス
public class ResponseData_PartyInit : ResponseData_Base
{
	/// <summary>
	/// The four arrays starting with m_ are filled by Convert; the rest come from the payload.
	/// </summary>
	public EquipData[]				m_EquipDataList;		// 装備情報
	public UnitData[]				m_UnitDataList;			// ユニット情報
	public PartyData[]				m_PartyDataList;		// パーティ情報
	public ItemData[]				m_ItemDataList;			// アイテム情報
	public PartyDataGroup			party_data_group;		// パーティ情報一覧
	public UnitInventoryData[]		unit_inventory_list;	// ユニット在庫情報一覧
	public EquipInventoryData[]		equip_inventory_list;	// 装備在庫情報一覧
	public ItemInventoryData[]		item_inventory_list;	// アイテム在庫情報一覧
	public int						equip_slot_max;			// 装備スロット最大値
	public int						unit_slot_max;			// ユニットスロット最大値

	public ResponseData_PartyInit ()
	{
	}

	public override void Convert ()
	{
		// Order matters: equipment is converted first so units can be built with it, and units
		// before parties, which refer to them.
		m_EquipDataList = ItemConvert.ConvertEquipInventoryList (equip_inventory_list, null);
		m_UnitDataList = ItemConvert.ConvertUnitInventoryList (unit_inventory_list, m_EquipDataList);
		// A missing party group or item inventory gives an empty array, unlike the quest list
		// responses below, which leave null.
		m_PartyDataList = party_data_group==null ? new PartyData[0] : party_data_group.Convert(m_UnitDataList);
		m_ItemDataList = item_inventory_list==null ? new ItemData[0] : ItemConvert.ConvertItemInventoryList (item_inventory_list);
	}
}

//*****************************************************************************
// クエスト情報クラス
//*****************************************************************************
// お助け一覧を取得リクエスト
public class RequestData_QuestHelperList : RequestData_Base
{
	/// <summary>
	/// Carries no fields of its own beyond RequestData_Base.
	/// </summary>
	public RequestData_QuestHelperList ()
	{
	}
}

// お助け一覧を取得レスポンス
public class ResponseData_QuestHelperList : ResponseData_Base
{
	/// <summary>
	/// Filled by Convert with the same array as helper_data_group, not a copy.
	/// </summary>
	public PersonDataGroup[]		m_HelperData;			// 人情報
	public PersonDataGroup[]		helper_data_group;		// 人情報一覧
	public ResponseData_QuestHelperList ()
	{
	}
	
	public override void Convert ()
	{
		// Builds each helper's leader unit in place; null entries are skipped and stay in the
		// array.
		if (helper_data_group != null) {
			foreach (PersonDataGroup buf in helper_data_group) {
				if (buf != null) {
					buf.ConvertLeaderUnitData ();
				}
			}
		}
		m_HelperData = helper_data_group;
	}
}

// 通常クエスト情報取得リクエスト
public class RequestData_QuestNormalQuestList : RequestData_Base
{
	/// <summary>
	/// Controls how much the server returns, as the existing note describes.
	/// </summary>
	public bool is_quest_data_only;		// true: クエスト情報のみ取得、false: バナー情報、出陣ユニット情報、各在庫数も取得する

	public RequestData_QuestNormalQuestList ()
	{
	}
}

// 通常クエスト情報取得レスポンス
public class ResponseData_QuestNormalQuestList : ResponseData_Base
{
	/// <summary>
	/// The two arrays starting with m_ are filled by Convert; the rest come from the payload.
	/// </summary>
	public QuestData[]			m_QuestData;					// クエスト情報
	public PartyData[]			m_PartyData;					// パーティ情報
	public QuestDataGroup		quest_data_group;				// クエスト情報一覧
	public PartyDataGroup		party_data_group;				// パーティ情報一覧（※参考用：出撃ユニット設定情報）
	public QuantityData			equip_quantity;					// 装備数情報（※参考用：上限）
	public QuantityData			unit_quantity;					// ユニット数情報（※参考用：上限）
	public int					bank_point;						// バンクポイント
	public int					current_event_type;				// 現在開催しているイベント種別
	public BannerData[]			banner_list;					// バナーリスト
	public ShortRankingUser		short_ranking_current;			// ショートランキング
	public UserBankOpenBonus	user_bank_open_bonus;			// バンクオープンによるスターボーナス

	public ResponseData_QuestNormalQuestList ()
	{
	}
	
	public override void Convert ()
	{
		// Missing groups give null here rather than empty arrays, so callers must check.
		m_PartyData = party_data_group==null ? null : party_data_group.Convert();
		m_QuestData = quest_data_group==null ? null : quest_data_group.Convert();
	}
}

// 強制クエスト情報取得レスポンス
public class ResponseData_QuestForceQuestList : ResponseData_Base
{
	/// <summary>
	/// The two arrays starting with m_ are filled by Convert; the rest come from the payload.
	/// </summary>
	public QuestData[]			m_QuestData;					// クエスト情報
	public PartyData[]			m_PartyData;					// パーティ情報
	public QuestDataGroup		quest_data_group;				// クエスト情報一覧
	public PartyDataGroup		party_data_group;				// パーティ情報一覧（※参考用：出撃ユニット設定情報）
	public QuantityData			equip_quantity;					// 装備数情報（※参考用：上限）
	public QuantityData			unit_quantity;					// ユニット数情報（※参考用：上限）
	public int					bank_point;						// バンクポイント
	public int					current_event_type;				// 現在開催しているイベント種別
	public BannerData[]			banner_list;					// バナーリスト
	public ShortRankingUser		short_ranking_current;			// ショートランキング
	public UserBankOpenBonus	user_bank_open_bonus;			// バンクオープンによるスターボーナス

	public ResponseData_QuestForceQuestList ()
	{
	}
	
	public override void Convert ()
	{
		// Same null rule as the normal quest list.
		m_PartyData = party_data_group==null ? null : party_data_group.Convert();
		m_QuestData = quest_data_group==null ? null : quest_data_group.Convert();
	}
}

// イベントクエスト情報取得レスポンス
public class ResponseData_QuestEventQuestList : ResponseData_Base
{
	/// <summary>
	/// The two arrays starting with m_ are filled by Convert; the rest come from the payload.
	/// </summary>
	public QuestData[]					m_QuestData;					// クエスト情報
	public PartyData[]					m_PartyData;					// パーティ情報
	public QuestDataGroup				quest_data_group;				// クエスト情報一覧
	public PartyDataGroup				party_data_group;				// パーティ情報一覧（※参考用：出撃ユニット設定情報）
	public QuantityData					equip_quantity;					// 装備数情報（※参考用：上限）
	public QuantityData					unit_quantity;					// ユニット数情報（※参考用：上限）
	public int							bank_point;						// バンクポイント
	public int							current_event_type;				// 現在開催しているイベント種別
	public BannerData[]					banner_list;					// バナーリスト
	public ShortRankingUser				short_ranking_current;			// ショートランキング
	public RankingEventBonus[]			ranking_event_bonus_list;		// ランキングイベントスコアボーナス情報
	public UserBankOpenBonus			user_bank_open_bonus;			// バンクオープンによるスターボーナス

	public RankingEventUser[]			ranking_event_user_data_list;	// ユーザ情報付きのイベントランキング上位プレイヤー情報リスト

	public ResponseData_QuestEventQuestList ()
	{
	}
	
	public override void Convert ()
	{
		// Same null rule as the normal quest list; bonuses are only assigned when both quests and
		// bonuses exist.
		m_PartyData = party_data_group==null ? null : party_data_group.Convert();
		m_QuestData = quest_data_group==null ? null : quest_data_group.Convert();

		// 賞与情報を割り当て
		if (m_QuestData != null && ranking_event_bonus_list != null) {
			// Each bonus goes to the first quest with the same quest_id and the inner loop stops
			// there; a bonus with no matching quest is dropped, and a later bonus for the same
			// quest overwrites an earlier one.
			foreach (RankingEventBonus bonus in ranking_event_bonus_list) {
				foreach (QuestData questData in m_QuestData) {
					if (questData.Master.quest_id == bonus.quest_id) {
						questData.RankingEventBonus = bonus;
						break;
					}
				}
			}
		}
	}
}

// 特定レイドイベントクエスト情報取得レスポンス
public class ResponseData_QuestSpecificEventQuestList : ResponseData_Base
{
	/// <summary>
	/// The two arrays starting with m_ are filled by Convert; the rest come from the payload.
	/// </summary>
	public QuestData[]			m_QuestData;					// クエスト情報
	public PartyData[]			m_PartyData;					// パーティ情報
	public string				event_name;						// イベント名
	public QuestDataGroup		quest_data_group;				// クエスト情報一覧
	public PartyDataGroup		party_data_group;				// パーティ情報一覧（※参考用：出撃ユニット設定情報）
	public QuantityData			equip_quantity;					// 装備数情報（※参考用：上限）
	public QuantityData			unit_quantity;					// ユニット数情報（※参考用：上限）
	public int					bank_point;						// バンクポイント
	public int					current_event_type;				// 現在開催しているイベント種別
	public BannerData[]			banner_list;					// バナーリスト
	public ShortRankingUser		short_ranking_current;			// ショートランキング
	public UserBankOpenBonus	user_bank_open_bonus;			// バンクオープンによるスターボーナス
	public RankingEventBonus[]	ranking_event_bonus_list;		// ランキングイベントスコアボーナス情報

	public ResponseData_QuestSpecificEventQuestList ()
	{
	}
	
	public override void Convert ()
	{
		// Same conversion and null rules as the event quest list.
		m_PartyData = party_data_group==null ? null : party_data_group.Convert();
		m_QuestData = quest_data_group==null ? null : quest_data_group.Convert();

		// 賞与情報を割り当て
		if (m_QuestData != null && ranking_event_bonus_list != null) {
			// Same first-match bonus assignment as the event quest list, where a later bonus for
			// the same quest_id replaces an earlier one.
			foreach (RankingEventBonus bonus in ranking_event_bonus_list) {
				foreach (QuestData questData in m_QuestData) {
					if (questData.Master.quest_id == bonus.quest_id) {
						questData.RankingEventBonus = bonus;
						break;
					}
				}
			}
		}
	}
}

//*****************************************************************************
// ショップ情報クラス
//*****************************************************************************
// ショップ情報取得
public class ResponseData_ShopInit : ResponseData_Base
{
	/// <summary>
	/// Filled by Convert; null when the payment group is missing.
	/// </summary>
	public PaymentData[]			m_PaymentDataList;			// 支払情報

	/// <summary>
	/// Chosen by UpdateRequireCurrency and exposed through the read-only properties below.
	/// </summary>
	PaymentData						m_FreePaymentData = null;	// 無料魔法石
	PaymentData						m_ChargePaymentData = null;	// 課金魔法石

	/// <summary>
	/// Raw payload lists read by the lookup methods below; both must be present when those methods
	/// run.
	/// </summary>
	public ShopGoodsMaster[]		shop_goods_master_list;		// ショップ商品情報一覧
	public ItemEffectMaster[]       item_effect_master_list;    // ショップ商品効果情報
    public PaymentDataGroup			payment_data_group;			// 支払情報一覧

	public ResponseData_ShopInit ()
	{
	}

	public PaymentData FreePaymentData { get { return m_FreePaymentData; } }
	public PaymentData ChargePaymentData { get { return m_ChargePaymentData; } }

	public override void Convert ()
	{
		// Convert must run before the currency properties hold anything.
		m_PaymentDataList = payment_data_group==null ? null : payment_data_group.Convert();
		UpdateRequireCurrency ();
	}

	/// <summary>
	/// 無料魔法石と、課金魔法石のPaymentDataを検索し更新する
	/// </summary>
	public void UpdateRequireCurrency ()
	{
		// Sorts the converted array in place, so m_PaymentDataList itself ends up ordered by
		// order_no.
		PaymentData[] paymentDatas = m_PaymentDataList;
		if (paymentDatas == null) {
			return;
		}
		System.Array.Sort (paymentDatas, (x, y) => {
			// Ascending order_no, so the lowest-numbered available entry of each currency wins.
			return x.Master.order_no - y.Master.order_no;
		});
		foreach (PaymentData buf in paymentDatas) {
			// Unavailable entries are never chosen, even when they sort first.
			if (!buf.IsAvailable()) {
				continue;
			}
			
			CurrencyType currencyType = AppUtil.getCurrencyTypeFromItemId(buf.Master.item_id);

			// Picks only when the slot is empty, so calling this again keeps earlier picks instead
			// of replacing them.
			if (currencyType == CurrencyType.FreeVMoney) {
				if (m_FreePaymentData == null) {
					m_FreePaymentData = buf;
				}
			}

			if (currencyType == CurrencyType.ChargeVMoney) {
				if (m_ChargePaymentData == null) {
					m_ChargePaymentData = buf;
				}
			}

			// Example: available entries with order_no 3 (free), 1 (charge) and 2 (free) sort to
			// 1, 2, 3; charge takes 1, free takes 2, and the loop stops before 3.
			if (m_FreePaymentData != null && m_ChargePaymentData != null) {
				break;
			}
		}
	}
	
	/// <summary>
	/// 指定したショップ区分の商品情報（ゲーム内のもの）を取得します
	/// </summary>
	public ShopGoodsMaster GetShopGoodsMasterByCategory (int shop_category)
	{
		// Returns the first entry in payload order with a matching category, or null when there is
		// none.
		foreach (ShopGoodsMaster buf in shop_goods_master_list) {
			if (buf.shop_category == shop_category) {
				return buf;
			}
		}
		
		return null;
	}

	/// <summary>
	/// 指定したショップ区分の効果値を取得します
	/// </summary>
	public int GetItemEffectValueByCategory (int shop_category)
	{
		// Chains two lookups: category to goods item_id, then item_id to effect value.
		ShopGoodsMaster goodMaster = GetShopGoodsMasterByCategory (shop_category);
		if (goodMaster != null) {
			// The first effect with the goods item's ID is used; further matches are ignored.
			foreach (ItemEffectMaster effectMaster in item_effect_master_list) {
				if (effectMaster.item_id == goodMaster.item_id) {
					return effectMaster.value;
				}
			}
		}

		// A missing goods entry or effect gives 0, which callers cannot tell apart from a real
		// value of 0.
		VelveRix.DWDebug.Log ("GetItemEffectValueByShopCategory : [shop_category = " + shop_category + "] not exist. return 0");
		return 0;
	}
}

//*****************************************************************************
// ショップ商品情報クラス（課金タイプ用）
//*****************************************************************************
public class ShopProductItemData
{
	/// <summary>
	/// Display and purchase data for a billing product; only product_id is read by
	/// AppPurchaseRequest.Buy.
	/// </summary>
	public int		order_no;				// 表示順
	public string	goods_name;				// 商品名
	public string	goods_resource;			// 商品画像
	public int		price;					// 価格
	public int		num;					// 商品数
	public int		num_bonus;				// 商品数(オマケ)
	public string	supplement_text;		// 補足情報
	public string	product_id;				// BillingProductID
	/// <summary>
	/// Defaults to purchasable unless set otherwise.
	/// </summary>
	public bool		buy_enable = true;		// 購入可能にする

	public ShopProductItemData(){}
}

//*****************************************************************************
// 人情報データグループ
//*****************************************************************************
public class PersonDataGroup
{
	public int				user_id;					// ユーザID
	public string			name;						// ユーザ名
	public int				gvg_rank;					// ユーザランク
	public int				affiliation_forces;			// 陣営
	public bool				is_follow;					// フォロー（フレンド）しているか？
	public int				follow_time;				// フォローした日時
	public bool				is_follower;				// フォロワーか？
	public int				follower_time;				// フォローされた日時
	public int				last_login_time;			// 最終ログイン日時
	
	/// <summary>
	/// Raw payload for the leader; LeaderUnit is built from it by ConvertLeaderUnitData.
	/// </summary>
	public UnitInventoryData		leader_unit_inventory;		// 隊長ユニット情報
	public EquipInventoryData[]		equip_inventory_list;		// 装備情報一覧

	/// <summary>
	/// Stays null until ConvertLeaderUnitData runs with a leader inventory, or until LeaderUnit is
	/// assigned directly.
	/// </summary>
	UnitData						m_LeaderUnit;				// 隊長ユニット情報

	public PersonDataGroup(){}

	public UnitData LeaderUnit { get {return m_LeaderUnit;} set {m_LeaderUnit = value;} }

	public void ConvertLeaderUnitData ()
	{
		// Without a leader inventory nothing is built and any earlier LeaderUnit value is kept.
		if (leader_unit_inventory == null) {
			return;
		}
		EquipInventoryData[] equips = null;
		if (equip_inventory_list!=null) {
			// Keeps only equipment whose unit_slot_no matches the leader's slot_no; example: with
			// pieces on slots 1, 1 and 2 and a leader on slot 1, two pieces are kept.
			equips = System.Array.FindAll (equip_inventory_list, (x) => {
				return x.unit_slot_no==leader_unit_inventory.slot_no;
			});
		}
		// When the equipment list is missing, null is passed on to the converter.
		EquipData[] eqs = ItemConvert.ConvertEquipInventoryList (equips, null);

		m_LeaderUnit = leader_unit_inventory.Convert(eqs);
	}
}
