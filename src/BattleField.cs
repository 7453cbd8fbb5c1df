/*
 * Scrolls the battle field and scatters collectible items over it, creating and removing their
 * objects as they scroll into and out of view. SetData turns item rates into expected counts per
 * batch, then rolls the first batch or restores a saved one. On each unpaused frame, Update moves
 * the field and rolls a new batch once the next mark row is within display height. It also
 * instantiates pending on-screen items and drops at most one address and one object that scrolled
 * below zero. HitItem and MoveGainItem take picked items off the field and fly them along a curve
 * until they are destroyed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using VelveRix;

using Math = System.Math;

/// <summary>
/// 戦闘フィールドクラス
/// </summary>
public class BattleField : DWBehaviour
{
	/// <summary>
	/// Pairs an item's master row with its prefab. The prefab arrives through SetAsset and
	/// CreateItem instantiates it, so it must be set before items of this index reach the screen.
	/// </summary>
	public class FieldItemAssetData {
		public GameObject itemAsset;
		public string itemName;
		public BattleFieldItem data;

		public FieldItemAssetData(string nm, BattleFieldItem dt) {
			this.itemName = nm;
			this.data = dt;
		}

		public void SetAsset(GameObject asset) {
			this.itemAsset = asset;
		}
	}

	/// <summary>
	/// Describes one rolled placement. itemIndex indexes m_AssetList, fieldNo.x is the mark grid
	/// row, and fieldNo.y is the side (0 or 1, read as BattleTerritory.ELR). entryEnable is set
	/// once an object was created for it, and gainEnable once it was picked up.
	/// </summary>
	public class FieldItemAddress {
		public int itemIndex;
		public Vector2i fieldNo;
		public bool entryEnable;
		public bool gainEnable;

		public FieldItemAddress() {
		}

		public FieldItemAddress(int index, Vector2i no) {
			itemIndex = index;
			fieldNo = no;
			entryEnable = false;
			gainEnable = false;
		}
	}

	/// <summary>
	/// Ties a live item object to its address and asset data. The address is the same object held
	/// in m_ItemList, so flags set through it are seen there.
	/// </summary>
	public class FieldEntryObject {
		public GameObject obj;
		public FieldItemAddress address;
		public FieldItemAssetData data;

		public FieldEntryObject(GameObject gmo, FieldItemAddress ad, FieldItemAssetData dt) {
			this.obj = gmo;
			this.address = ad;
			this.data = dt;
		}
	}

	// 帰還機能のための各種オブジェクトのパラメータを保存する
	public class FieldComebackData {
		public int markGridNo;
		public float[] fieldItemCounts;
		public FieldItemAddress[] itemList;
		/// <summary>
		/// Only the y component of the field's local position is kept.
		/// </summary>
		public float fieldScrollPosition;
	}




	/// <summary>戦闘クラス</summary>
	private BattleManager m_Battle = null;
	/// <summary>領域管理クラス</summary>
	private BattleTerritory m_Territory = null;
	/// <summary>スクロールスピード</summary>
	[DisplayName("スクロールスピード")]
	public float m_ScrollSpeed = 8;
	/// <summary>アイテムアセットのリスト</summary>
	private FieldItemAssetData[] m_AssetList = null;
	/// <summary>アイテムの各発生率リスト</summary>
	private float[] m_FieldItemNums = null;
	/// <summary>アイテムの各発生数カウント</summary>
	private float[] m_FieldItemCounts = null;

	/// <summary>アイテムの発生場所・発生チェック済みリスト</summary>
	private List<FieldItemAddress> m_ItemList = new List<FieldItemAddress>();
	/// <summary>アイテムの実体リスト</summary>
	private List<FieldEntryObject> m_FieldEntryList = new List<FieldEntryObject>();
	/// <summary>アイテムを発生させるグリッド位置</summary>
	private int m_MarkGridNo = -1;

	/// <summary>ポーズリクエストフラグリクエスト</summary>
	private bool m_PauseEnable = false;
	/// <summary>スクロール有効フラグ</summary>
	private bool m_ScrollEnable = false;
	/// <summary>ベーススピード</summary>
	private float m_BaseSpeed = 1;

	//---------------------------------------------------------------------------------
	/// <summary>
	/// フィールドのスクロール位置を返す。
	/// </summary>
	public Vector3 fieldScrollPosition { get { return transform.localPosition; } }
	/// <summary>
	/// コンポーネント起動（初期化前処理）
	/// </summary>
	public virtual void Awake () {
	}


	//---------------------------------------------------------------------------------
	// データセット
	public void SetData(BattleManager battle, FieldItemAssetData[] assetList, float speed, FieldComebackData comebackData) {
		m_Battle = battle;
		m_Territory = battle.m_Territory;
		m_AssetList = assetList;
		m_ScrollSpeed = speed;
		if (assetList != null && assetList.Length > 0) {
			m_FieldItemNums = new float[assetList.Length];
			m_FieldItemCounts = new float[assetList.Length];

			for(int no = 0; no < assetList.Length; no++) {
				// Rates are scaled by 1/10000 into items per batch: a rate of 2500 gives 0.25, and
				// 15000 gives 1.5.
				m_FieldItemNums[no] = assetList[no].data.rate / 10000.0f;
				m_FieldItemCounts[no] = 0;
			}
		} else {
			m_FieldItemNums = null;
			m_FieldItemCounts = null;
		}

		// On a fresh battle, item rows start at mark grid 40. A restore overwrites this value.
		m_MarkGridNo = 40;

		if (comebackData != null) // 帰還に関するもの
		{
			m_MarkGridNo = comebackData.markGridNo;
			for (int idx = 0; comebackData.fieldItemCounts != null && idx < comebackData.fieldItemCounts.Length; idx++) {
				// Saved counters beyond the current asset count are dropped.
				if (idx >= m_FieldItemCounts.Length) {
					break;
				}
				m_FieldItemCounts[idx] = comebackData.fieldItemCounts[idx];
			}

			for (int idx = 0; idx < comebackData.itemList.Length; idx++) {
				// Saved addresses are re-added with entryEnable cleared, so CreateEntryItem
				// rebuilds their objects. Picked-up addresses keep gainEnable and are skipped.
				comebackData.itemList[idx].entryEnable = false;
				m_ItemList.Add(comebackData.itemList[idx]);
			}

			// スクロール位置の復元
			transform.localPosition = new Vector3(transform.localPosition.x,
				comebackData.fieldScrollPosition, transform.localPosition.z);
		} else {
			// 初回起動時のアイテム生成
			CreateItemData(m_FieldItemNums);
		}
		// Creates the objects already on screen right away instead of waiting for the first
		// Update.
		CreateEntryItem(m_ItemList);
	}
	
	//---------------------------------------------------------------------------------
	/// <summary>
	/// アイテムの抽選
	/// </summary>
	/// <param name="nums">アイテムの発生率リスト</param>
	private void CreateItemData(float[] nums) {
		if (nums == null || nums.Length <= 0) {
			return;
		}

		// グリッド数×左右で最大となる
		int gridMaxNum = (m_Territory.battleGrid.GridNum() * 2);

		// There is one slot per row and side for GridNum rows starting at m_MarkGridNo. Slot i
		// maps to row m_MarkGridNo + i/2 and side i%2.
		int[] createList = new int[gridMaxNum];
		int createNo = 0;

		for (int no = 0; no < nums.Length; no++) {
			// Each batch adds the rate to a running counter. The whole part becomes that many
			// items, and the fraction is a percent chance of one more, paid for by subtracting 1.
			// At 1.5 that is one item, 0.5 left, and a roll against 50. At 0.25, a winning roll
			// drops the counter to -0.75, so later batches add nothing until it climbs back above
			// 0.
			m_FieldItemCounts[no] += nums[no];
			int num = (int)m_FieldItemCounts[no];
			for (int cnt = 0; cnt < num; cnt++)
			{
				// Once every slot is filled, further items are dropped for this batch, but their
				// counter's whole part is still consumed below.
				if (createNo >= gridMaxNum)
				{	// 最大値超えたら終了
					break;
				}
				createList[createNo] = no;
				createNo++;
			}
			m_FieldItemCounts[no] -= (int)m_FieldItemCounts[no];

			if (m_FieldItemCounts[no] > 0) {
				int per = (int)(m_FieldItemCounts[no] * 100);
				if (per > 0) {
					int rand = BattleRandom.FieldRange(0, 99);
					if (rand < per && createNo < gridMaxNum) {
						createList[createNo] = no;
						createNo++;
						m_FieldItemCounts[no] -= 1;
					}
				}
			}
		}

		// Unfilled slots are marked -1, so they stay empty after shuffling.
		for (int no = createNo; no < gridMaxNum; no++) {
			createList[no] = -1;
		}

		// データをランダムに入れ替え
		int[] gridList = Shuffle(createList);

		// グリッド位置をチェックする
		int checkMarkGridNo = -1;
		// Remembers the last placed row and side so that two consecutive placements never share a
		// cell. After the loop m_MarkGridNo advances by GridNum + 1 rows, for example from 40 to
		// 51 for 10 rows, leaving row 50 empty.
		int checkSideNo = -1;

		for (int no = 0; no < gridMaxNum; no++) {
			if (gridList[no] < 0) {
				continue;
			}
			// Example: with m_MarkGridNo at 40, slot 5 maps to row 42, side 1.
			int markGridNo = (no / 2) + m_MarkGridNo;
			int sideNo = (no % 2);

			// 一定間隔で配置する側を固定する
			const int cMargin = 7;
			// Every seventh row is forced to eRight, and rows with remainder 3 are forced to
			// eLeft. Both slots of such a row then name the same cell, so when both are filled the
			// check below skips the second.
			if ((markGridNo % cMargin) == 0) {
				sideNo = (int)BattleTerritory.ELR.eRight;
			} else if ((markGridNo % cMargin) == (cMargin / 2)) {
				sideNo = (int)BattleTerritory.ELR.eLeft;
			}

			// 直前と同じ位置には置かない
			if (markGridNo == checkMarkGridNo && sideNo == checkSideNo) {
				continue;
			}

			// 生成列表に追加
			m_ItemList.Add(new FieldItemAddress(gridList[no], new Vector2i(markGridNo, sideNo)));

			checkMarkGridNo = markGridNo;
			checkSideNo = sideNo;
		}
		// 次のグリッド位置の決定
		m_MarkGridNo += ((gridMaxNum / 2) + 1);
	}

	/// <summary>
	/// リストの配置をランダムに再配置する
	/// </summary>
	/// <param name="ary">対象のリスト</param>
	/// <returns>再配置済みのリスト</returns>
	private int[] Shuffle(int[] ary) {
		// Shuffles in place from the last index down, swapping each position with an index drawn
		// by BattleRandom.FieldRange(0, n + 1). It returns the same array.
		int n = ary.Length;
		while (n > 1) {
			n--;
			int k = BattleRandom.FieldRange(0, n + 1);
			int value = ary[k];
			ary[k] = ary[n];
			ary[n] = value;
		}
		return ary;
	}

	/// <summary>
	/// 帰還機能用の戦闘経過符号化
	/// </summary>
	/// <returns></returns>
	public FieldComebackData CreateComebackData() {
		// fieldItemCounts refers to the live counter array. itemList is a new array holding the
		// same address objects.
		var comebackData = new FieldComebackData();
		// アイテム生成カウンタ現在値
		comebackData.fieldItemCounts = m_FieldItemCounts;
		// アイテム生成グリッド位置
		comebackData.markGridNo = m_MarkGridNo;
		// アイテム生成リスト
		comebackData.itemList = m_ItemList.ToArray();
		// スクロール位置
		comebackData.fieldScrollPosition = fieldScrollPosition.y;
		
		return comebackData;
	}

	/// <summary>
	/// アイテム発生リストから出力対象のアイテムの発生処理を行う
	/// </summary>
	/// <param name="itemList">アイテム発生リスト</param>
	private void CreateEntryItem(List<FieldItemAddress> itemList) {

		// Walks the addresses in list order and instantiates each pending one. It stops at the
		// first pending address whose y plus the field scroll exceeds dispHeight, so later
		// addresses wait for a later frame.
		foreach (FieldItemAddress item in itemList) {
			if (item.entryEnable) {
				continue;
			}
			
			// 取得済みのアイテムは生成しない
			if (item.gainEnable) {
				continue;
			}

			Vector3 entryPos = GetItemPos(item.fieldNo);
			if ((entryPos.y + fieldScrollPosition.y) > m_Territory.battleGrid.dispHeight) {
				break;
			}

			FieldEntryObject entryItem = CreateItem(item, "itemName", entryPos, this.transform);
			m_FieldEntryList.Add(entryItem);
			item.entryEnable = true;
		}
	}

	// アイテムの実体を生成する
	private FieldEntryObject CreateItem(FieldItemAddress item, string itemName, Vector3 pos, Transform parent) {
		// itemIndex must be a valid index into m_AssetList with its asset set. The object sits in
		// this field's local space, so it scrolls with the field.
		GameObject obj = VelveRix.ObjectManager.Instantiate(m_AssetList[item.itemIndex].itemAsset, parent);
		obj.name = itemName;
		obj.transform.localPosition = pos;

		return new FieldEntryObject(obj, item, m_AssetList[item.itemIndex]);
	}

	/// <summary>
	/// Converts a row and side into the centroid of the three grid points of the territory cell
	/// they name. When the territory has no cell there, it logs and returns the origin.
	/// </summary>
	private Vector3 GetItemPos(Vector2i fieldNo) {
		Vector3i gridNo = new Vector3i();
		if (m_Territory.GetGrid2Territory(fieldNo.x, (BattleTerritory.ELR)fieldNo.y, ref gridNo)) {
			return
				(m_Territory.battleGrid.GetGridPos(gridNo.x) +
				m_Territory.battleGrid.GetGridPos(gridNo.y) +
				m_Territory.battleGrid.GetGridPos(gridNo.z)) / 3;
		}
		DWDebug.Log("エラー：指定場所にフィールドアイテムが置けません");
		return new Vector3i(0, 0, 0);
	}

	// フィールド上の位置を領域のスクロール基準の位置に変換
	private Vector3 GetField2GridPos(Vector3 fieldPos) {
		// Shifts y by the field scroll minus the territory scroll. For example, a field scroll of
		// -30 and a territory scroll of -10 add -20.
		return new Vector3(fieldPos.x, fieldPos.y + (fieldScrollPosition.y - m_Territory.scrollPosition.y), fieldPos.z);
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// アイテムの取得判定
	/// </summary>
	/// <param name="terList">押した場所</param>
	public List<FieldEntryObject> HitItem(Vector3i[] terList) {

		// Runs backwards so that RemoveAt does not skip the next entry. Each touched cell is
		// reduced to the bounding rectangle of its three grid points, and an item inside or on the
		// edge of any rectangle is collected.
		List<FieldEntryObject> gainList = new List<FieldEntryObject>();
		for (int i = (m_FieldEntryList.Count - 1); i >= 0; i--) {
			// フィールド上のアイテムの位置を取得
			Vector3 itemPos = GetItemPos(m_FieldEntryList[i].address.fieldNo);

			Vector3 checkItemPos = GetField2GridPos(itemPos);
			foreach (Vector3i ter in terList) {
				Vector3[] minGridPos = new Vector3[3];
				minGridPos[0] = m_Territory.battleGrid.GetGridPos(ter.x);
				minGridPos[1] = m_Territory.battleGrid.GetGridPos(ter.y);
				minGridPos[2] = m_Territory.battleGrid.GetGridPos(ter.z);
				
				// 3点を囲む矩形で判定する
				Vector2 minPos = new Vector2(float.MaxValue, float.MaxValue);
				Vector2 maxPos = new Vector2(float.MinValue, float.MinValue);
				Array.ForEach(minGridPos, ps => minPos.x = Math.Min(minPos.x, ps.x));
				Array.ForEach(minGridPos, ps => minPos.y = Math.Min(minPos.y, ps.y));
				Array.ForEach(minGridPos, ps => maxPos.x = Math.Max(maxPos.x, ps.x));
				Array.ForEach(minGridPos, ps => maxPos.y = Math.Max(maxPos.y, ps.y));
				
				if ((minPos.x <= checkItemPos.x) && (maxPos.x >= checkItemPos.x) &&
				    (minPos.y <= checkItemPos.y) && (maxPos.y >= checkItemPos.y))
				{
					gainList.Add(m_FieldEntryList[i]);
					// gainEnable keeps CreateEntryItem from rebuilding the item. Its object is not
					// destroyed here but is returned to the caller.
					m_FieldEntryList[i].address.gainEnable = true;
					m_FieldEntryList.RemoveAt(i);
					// The break stops later cells from adding the same removed entry again.
					break;
				}
			}
		}
		
		return gainList;
	}

	/// <summary>
	/// アイテムの移動ネタ
	/// </summary>
	/// <param name="itemObj">アイテム情報</param>
	/// <param name="targetPos">移動先</param>
	public void MoveGainItem(FieldEntryObject itemObj, Vector3 targetPos, float timeCount, Transform parent) {
		// With worldPositionStays false the local position numbers are kept. They are then
		// converted from field to territory scroll and on to screen space as the curve's start.
		itemObj.obj.transform.SetParent(parent, false);
		itemObj.obj.layer = parent.gameObject.layer;

		// ベジェ曲線による移動
		CurveBezier bezier = itemObj.obj.AddComponent<CurveBezier>();
		Vector3 startPos = m_Territory.battleGrid.GetGridPosToScreen(GetField2GridPos(itemObj.obj.transform.localPosition));
		// The middle control point sits 150 right and 50 up from the start, which bends the path.
		// timeCount is passed straight to SetCurveInfo.
		Vector3 middlePos = new Vector3(startPos.x + 150, startPos.y + 50, startPos.z);
		bezier.SetCurveInfo(new[]{ startPos, middlePos, targetPos }
			,timeCount, OnGainItemUpdate, OnGainItemEnd);
	}

	/// <summary>
	/// The curve calls this on each update. It follows the field's pause flag, so flying items stop
	/// and resume with the field.
	/// </summary>
	private void OnGainItemUpdate(CurveBezier bezier) {
		if(m_PauseEnable) {
			bezier.Pause();
		} else {
			bezier.Resume();
		}
	}
	/// <summary>
	/// Destroys the item object when the curve finishes.
	/// </summary>
	private void OnGainItemEnd(GameObject obj) {
		Destroy(obj);
	}

	//---------------------------------------------------------------------------------
	/// <summary>
	/// アイテムの削除
	/// </summary>
	/// <param name="itemList">アイテムの定義リスト</param>
	private void DeleteItemData(List<FieldItemAddress> itemList) {
		// Removes at most one address per call: the first in list order whose y plus the field
		// scroll is below 0. The break is needed because changing the list inside foreach would
		// make the next iteration throw.
		if (itemList != null)
		{
			foreach (FieldItemAddress item in itemList)
			{
				Vector3 itemPos = GetItemPos(item.fieldNo);
				if ((itemPos.y + fieldScrollPosition.y) < 0)
				{
					itemList.Remove(item);
					break;
				}
			}
		}
	}
	/// <summary>
	/// アイテムの実体リストの削除
	/// </summary>
	/// <param name="entryList">アイテム実体リスト</param>
	private void DeleteEntryItem(List<FieldEntryObject> entryList) {
		// Applies the same rule to live objects: it destroys and drops the first entry that has
		// scrolled below 0, at most one per call.
		if (entryList != null)
		{
			foreach (FieldEntryObject item in entryList)
			{
				Vector3 itemPos = GetItemPos(item.address.fieldNo);
				if ((itemPos.y + fieldScrollPosition.y) < 0)
				{
					Destroy(item.obj);
					entryList.Remove(item);
					break;
				}
			}
		}
	}

	//---------------------------------------------------------------------------------
	/// <summary>
	/// スクロールをとめる
	/// </summary>
	public void Pause() {
		// Also pauses items flying toward their target, through OnGainItemUpdate.
		m_PauseEnable = true;
	}

	/// <summary>
	/// スクロールを再開する
	/// </summary>
	public void Resume() {
		m_PauseEnable = false;
	}

	/// <summary>
	/// スクロールを調整する
	/// </summary>
	/// <param name="speed">スクロールベーススピード</param>
	public void SetSpeed(float speed) {
		// Acts as a multiplier on m_ScrollSpeed rather than replacing it.
		m_BaseSpeed = speed;
	}

	/// <summary>
	/// スクロールの有効、無効を設定する
	/// </summary>
	public void SetScrollEnable(bool enable, bool absoluteEnable = false) {
		// Calls without absoluteEnable set to true are ignored, so only callers passing it can
		// start or stop scrolling.
		if(!absoluteEnable) {
			return;
		}
		m_ScrollEnable = enable;
	}

	private void Update() {
		// While paused, nothing moves, spawns or is removed.
		if (m_PauseEnable) {
			return;
		}

		// スクロールさせる
		if (m_ScrollEnable)
		{
			// Moves the field down by deltaTime × m_ScrollSpeed × m_BaseSpeed. At speed 8, base 1
			// and 0.5 s, that is 4 units.
			Vector3 space = Vector3.up * m_Battle.deltaTime * m_ScrollSpeed * m_BaseSpeed;
			transform.localPosition -= space;
		}

		// フィールドアイテムの発生リストを更新
		if (m_MarkGridNo >= 0) {
			Vector3 pos = m_Territory.battleGrid.GetGridPos(m_MarkGridNo);
			if((pos.y + fieldScrollPosition.y) < m_Territory.battleGrid.dispHeight) {
				CreateItemData(m_FieldItemNums);
			}
		}
		// フィールドアイテムの実体を更新
		if (m_ItemList != null) {
			CreateEntryItem(m_ItemList);
		}

		// Removal runs after creation each frame, dropping at most one address and one object.
		DeleteItemData(m_ItemList);
		DeleteEntryItem(m_FieldEntryList);
	}
}
