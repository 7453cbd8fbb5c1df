/*
 * Spawns battle enemies in numbered appearance groups and reports when each group, and the whole
 * sequence, is finished. SetData gives every master entry a group number and must run first. Then,
 * on each unpaused frame, Update checks whether the spawned enemies have all lost their HP, spawns
 * pending entries of the current group, and raises a flag once nothing spawned and everyone is
 * down. Callers poll CheckNext or CheckEnd and call NextAppearNo to move on, which spawns the next
 * group at once. Progress is saved and restored as the group number plus each entry's mode,
 * matched by array index.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleEnemyManager : DWBehaviour
{ 
	/// <summary>エネミースキル効果管理情報</summary>
	[DisplayName("エネミースキル効果管理情報")]
	public BattleTraitManager m_TraitManager = null;
	/// <summary>戦闘クラス</summary>
	private BattleManager m_Battle = null;
	/// <summary>弾クラス</summary>
	private BattleBulletManager m_BulletManager = null;
	/// <summary>エネミーのマスターデータ</summary>
	private BattleEnemy.EnemyData[] m_AssetEnemys = null;

	/// <summary>敵が攻撃に使う弾のデータ</summary>
	private BattleSkillSequence[] m_EnemyAttacks = null;
	/// <summary>
	/// Only the first element is used: CheckAppear hands m_EnemyAttackSpecials[0] to every spawned
	/// enemy, so this array must be non-empty before any enemy spawns.
	/// </summary>
	private BattleSkillSequence[] m_EnemyAttackSpecials = null;
	/// <summary>必中攻撃カウントダウン開始秒数</summary>
	[SerializeField][DisplayName("敵必中攻撃カウントダウン開始秒数")]
	private int m_SpecialCountDownMax = 5;

	/// <summary>敵インスタンスのリスト</summary>
	private List<BattleEnemy> m_EnemyList = new List<BattleEnemy>();
	/// <summary>現在出現中の敵の番号</summary>
	private int m_AppearNo = 0;
	/// <summary>最後の敵の出現番号</summary>
	private int m_LastAppearNo = 0;
	/// <summary>次の登場への切り替えフラグ</summary>
	private bool m_NextEnable = false;

	/// <summary>AI制御の敵情報</summary>
	private AI.AIControl m_AICtrl = null;
	
	//---------------------------------------------------------------------------------
	/// <summary>現在の出現場所</summary>
	public int appearNo { get { return m_AppearNo; } }
	/// <summary>
	/// バフ・トラップ管理情報のフィールドを取得
	/// </summary>
	public BattleTraitManager traitManager 
	{
		get { return m_TraitManager; } 
	}
	
	
	/// <summary>
	/// コンポーネント起動（初期化前処理）
	/// </summary>
	public void Awake()
	{
	}


	//---------------------------------------------------------------------------------
	/// <summary>
	/// 敵のマスタデータセット
	/// </summary>
	/// <param name="battle">戦闘クラスへの参照</param>
	/// <param name="bulletManager">弾クラスへの参照</param>
	/// <param name="assetEnemys">敵アセットデータ</param>
	/// <param name="enemyAttacks">敵の弾のアセットデータ</param>
	/// <param name="enemyAttackSpecials">敵の必中弾のアセットデータ</param>
	/// <param name="aiCtrl">AI制御敵情報</param>
	/// <returns>エネミーの出現グループ数</returns>
	public int SetData(BattleManager battle, BattleBulletManager bulletManager, BattleEnemy.EnemyData[] assetEnemys,
		BattleSkillSequence[] enemyAttacks, BattleSkillSequence[] enemyAttackSpecials, AI.AIControl aiCtrl,
		EnemyComebackData comeback) {
		m_Battle = battle;
		m_BulletManager = bulletManager;
		m_AssetEnemys = assetEnemys;
		m_EnemyAttacks = enemyAttacks;
		m_EnemyAttackSpecials = enemyAttackSpecials;
		m_AICtrl = aiCtrl;
		if (m_AICtrl != null) {
			m_AICtrl.SetData(battle);
		}

		// Progress is reset with group 0 current and -1 meaning no group numbered yet, so the
		// first eNormal or eAI entry becomes group 0.
		m_AppearNo = 0;
		m_LastAppearNo = -1;
		m_NextEnable = false;

		if (assetEnemys != null)
		{
			// Entries are numbered in array order: eNormal and eAI open a new group, and eSame
			// joins the latest one. For the types eNormal, eSame, eAI, eNormal the groups are 0,
			// 0, 1, 2, m_LastAppearNo ends at 2 and SetData returns 3. An eSame entry before any
			// opening entry gets -1.
			foreach (var data in assetEnemys)
			{
				// The same appear_type value is read again as BattleEnemy.EAppearType in
				// CheckAppear to decide spawn timing.
				switch ((BattleType.EAppear)data.data.appear_type) {
				case BattleType.EAppear.eNormal:
					m_LastAppearNo++;
					data.appearNo = m_LastAppearNo;
					break;
				case BattleType.EAppear.eSame:
					data.appearNo = m_LastAppearNo;
					break;
				case BattleType.EAppear.eAI:
					m_LastAppearNo++;
					data.appearNo = m_LastAppearNo;
					break;
				// Any other type gets -1, which no group counting up from 0 reaches, so
				// CheckAppear does not spawn it there.
				default:
					data.appearNo = -1;
					break;
				}
			}
		}

		// 帰還機能
		if (comeback != null) {
			// Restoring resumes at the saved group. Only entries of earlier groups get their saved
			// mode back, so entries of the current and later groups keep the mode they were loaded
			// with. Modes are matched by array index, so the asset array must be in the same order
			// as when CreateComebackData ran. Entries beyond the saved array are left alone.
			m_AppearNo = comeback.appearNo;
			int idx = 0;
			foreach (var data in m_AssetEnemys) {
				if (data.appearNo < m_AppearNo && comeback.enemyModes.Length > idx) {
					data.enemyMode = comeback.enemyModes[idx];
				}
				++idx;
			}
		}

		// This is the group count: the highest group number plus one, or 0 when no entry opened a
		// group.
		return m_LastAppearNo + 1;
	}

	/// <summary>
	/// 帰還機能用の戦闘経過符号化
	/// </summary>
	/// <returns></returns>
	public EnemyComebackData CreateComebackData()
	{
		// Captures the current group and every asset entry's mode in array order, the same
		// indexing SetData reads back. m_AssetEnemys must already be set.
		var comebackData = new EnemyComebackData();
		comebackData.appearNo = m_AppearNo;
		comebackData.enemyModes = new BattleEnemy.EEnemyMode[m_AssetEnemys.Length];
		var idx = 0;
		foreach (var data in m_AssetEnemys) {
			comebackData.enemyModes[idx] = data.enemyMode;
			++idx;
		}
		return comebackData;
	}



	//---------------------------------------------------------------------------------
	/// <summary>
	/// 次の出現グループへ設定
	/// </summary>
	public void NextAppearNo() 
	{
		// Instances of the finished group are only dropped from the list here, not destroyed.
		// Clearing m_NextEnable makes CheckNext and CheckEnd wait until Update sees the new group
		// finished.
		m_EnemyList.Clear();
		m_AppearNo++;
		m_NextEnable = false;
		// Spawning right away means the new group exists before the next Update. If no entry
		// spawns, the list stays empty and the next Update flags the group as done.
		CheckAppear();

		return;
	}


	/// <summary>
	/// エネミーの出現
	/// </summary>
	/// <returns>true:出現完了 false:非出現</returns>
	private bool CheckAppear()
	{
		// Scans every asset entry on each call. The result is true when at least one enemy was
		// instantiated by this call, not when the group is complete.
		bool appear = false;
		if (m_AssetEnemys == null)
		{
			return false;
		}
		for (int no = 0; no < m_AssetEnemys.Length; no++)
		{
			BattleEnemy.EnemyData enemyData = m_AssetEnemys[no];
			if (enemyData.appearNo != m_AppearNo)
			{
				continue;
			}
			// Only entries still in eNon are spawned. Because Update calls this every frame, an
			// entry spawns again on each frame its mode is still eNon.
			if (enemyData.enemyMode != BattleEnemy.EEnemyMode.eNon)
			{
				continue;
			}
			
			bool appearCheck = false;
			// Appear types other than eNow and eNext leave appearCheck false.
			switch ((BattleEnemy.EAppearType)enemyData.data.appear_type)
			{
			case BattleEnemy.EAppearType.eNow:
				appearCheck = true;
				break;
			case BattleEnemy.EAppearType.eNext:
				// eNext waits for the previous asset entry (not the previous group) to be at eEnd
				// or later; the first entry spawns at once.
				if (no == 0 || m_AssetEnemys[no-1].enemyMode >= BattleEnemy.EEnemyMode.eEnd)
				{
					appearCheck = true;
				}
				break;
			}
			if (appearCheck)
			{
				// The instance is parented under this manager. If the asset has no BattleEnemy
				// component, nothing is added to the list and the entry does not count as spawned.
				GameObject enemyObj = VelveRix.ObjectManager.Instantiate(enemyData.enemyAsset, transform);
				if (enemyObj != null)
				{
					var enemy = enemyObj.GetComponent<BattleEnemy>();
					if (enemy != null)
					{
						enemy.Init(enemyData.data);
						if (m_TraitManager != null) {
							m_TraitManager.SetData(m_Battle, enemy, m_Battle.battleData.traitDataList);
						}
						// Bullet ids are resolved against m_EnemyAttacks. Ids with no match leave
						// null slots (see CreateBulletList).
						BattleSkillSequence[] bullets = CreateBulletList(enemyData.data.bullet_ids);
						// The HP gauge is created by the battle scene and tied to the enemy
						// collider's transform.
						BattleEnemyHpGaugeController hpGauge = m_Battle.battleScene.CreateEnemyHpGauge(enemy.m_EnemyCollider.transform);
						enemy.SetData(m_Battle, m_BulletManager, enemyData, bullets, m_EnemyAttackSpecials[0], m_AICtrl, hpGauge, m_SpecialCountDownMax);
						m_EnemyList.Add(enemy);
						appear = true;
					}
				}
			}
		}

		return appear;
	}


	/// <summary>
	/// 次の出現へ切り替えチェック
	/// </summary>
	/// <returns>true:切り替えOK false:切り替え不可</returns>
	public bool CheckNext()
	{
		return m_NextEnable;
	}


	/// <summary>
	/// 敵の出現フェイズ全終了チェック
	/// </summary>
	/// <returns>true:全終了 false:処理中</returns>
	public bool CheckEnd()
	{
		// The sequence is finished when the current group is done and is the last one. With 3
		// groups m_LastAppearNo is 2, so this is true only after NextAppearNo has run twice and
		// Update has flagged group 2.
		if (m_NextEnable && m_AppearNo >= m_LastAppearNo)
		{
			return true;
		}

		return false;
	}


	/// <summary>
	/// 敵がすべて出現したかのチェック
	/// </summary>
	/// <returns>true:すべて出現した false:まだ出現途中</returns>
	public bool IsAppear()
	{
		// An empty list counts as not appeared. Otherwise every listed enemy must be in eRun or
		// eAppearEnd, so a single enemy still entering keeps this false.
		if (m_EnemyList == null || m_EnemyList.Count <= 0)
		{
			return false;
		}
		
		foreach (var enemy in m_EnemyList)
		{
			if (   enemy.data.enemyMode != BattleEnemy.EEnemyMode.eRun
			    && enemy.data.enemyMode != BattleEnemy.EEnemyMode.eAppearEnd)
			{
				return false;
			}
		}
		
		return true;
	}


	/// <summary>
	/// 弾のリスト作成
	/// </summary>
	/// <param name="ids">弾のID群</param>
	/// <returns>弾アセットのリスト</returns>
	private BattleSkillSequence[] CreateBulletList(int[] ids)
	{
		// Returns null for null ids. Otherwise it returns an array of the same length, keeping
		// positions aligned with bullet_ids.
		BattleSkillSequence[] list = null;
		if (ids != null)
		{
			list = new BattleSkillSequence[ids.Length];
			for (int no = 0; no < ids.Length; no++)
			{
				list[no] = SearchSkill(m_EnemyAttacks, ids[no]);
			}
		}
		return list;
	}
	/// <summary>
	/// A linear search that returns the first non-null sequence whose skillId matches, or null.
	/// </summary>
	private BattleSkillSequence SearchSkill(BattleSkillSequence[] skillList, int id)
	{
		if (skillList != null)
		{
			int num = skillList.Length;
			for (int no = 0; no < num; no++)
			{
				if (skillList[no] != null && skillList[no].skillId == id)
				{
					return skillList[no];
				}
			}
		}
		return null;
	}


	/// <summary>
	/// 毎フレーム更新
	/// </summary>
	public void Update() 
	{
		// Does nothing until SetData has supplied asset data, and nothing while the battle is
		// paused.
		if (m_AssetEnemys == null)
		{
			return;
		}
		
		if (m_Battle.isPause)
		{
			return;
		}

		// Enemy bullets stop as soon as every spawned enemy is down, even if entries of the group
		// may still spawn later.
		bool allEnemyDown = CheckDie();
		if (allEnemyDown)
		{
			m_BulletManager.Stop(BattleType.EUnitType.eEnemy);
		}
		// The done flag needs a frame in which nothing new spawned and every listed enemy is at 0
		// HP or below. An empty list counts as all down.
		if (!CheckAppear())
		{	// 出現終了
			if (allEnemyDown)
			{			                                 
				m_NextEnable = true;
			}
		}

		return;
	}


	/// <summary>
	/// エネミーのやられ終了チェック
	/// </summary>
	/// <returns></returns>
	private bool CheckDie()
	{
		// Any enemy with HP above 0 makes the result false. An empty list gives true.
		bool allEnemyDown = true;
		for (int i = (m_EnemyList.Count-1); i>=0; i--)
		{
			if (m_EnemyList[i].m_Present.m_Hp > 0) {
				allEnemyDown = false;
			}
		}
		return allEnemyDown;
	}
	/// <summary>
	/// エネミーインスタンス取得
	/// </summary>
	/// <param name="no">出現中の番号（一体なら0）</param>
	/// <returns>エネミーインスタンス</returns>
	public BattleEnemy GetEnemy(int no = 0)
	{
		// The index is the spawn order within the current group. Indices past the end return null.
		if (m_EnemyList.Count > no)
		{
			return m_EnemyList[no];
		}

		return null;
	}
	/// <summary>
	/// 現在出現中の敵総数を返す。2体以上出現しているときなどに使う。
	/// </summary>
	/// <returns>表示中の敵総数を返す</returns>
	public int GetEnemyNum()
	{
		return m_EnemyList.Count;
	}
	/// <summary>
	/// エネミーのゲーム空間上のTrasform参照を取得
	/// </summary>
	/// <param name="no">出現中の番号（一体なら0）</param>
	/// <returns>エネミーのゲーム空間上のTrasform参照</returns>
	public Transform GetEnemyTransform(int no = 0)
	{
		BattleEnemy enemy = GetEnemy(no);
		if (enemy != null)
		{
			return enemy.GetTransform();
		}

		return null;
	}
	public Transform GetEnemyBulletTransform(int no, int bulletNo)
	{
		BattleEnemy enemy = GetEnemy(no);
		if (enemy != null)
		{
			return enemy.GetBulletTransform(bulletNo);
		}

		return null;
	}
	public Vector3 GetEnemyBulletLocalPosition(int no, int bulletNo)
	{
		BattleEnemy enemy = GetEnemy(no);
		if (enemy != null)
		{
			return enemy.GetBulletLocalPosition(bulletNo);
		}
		
		return Vector3.zero;
	}

	/// <summary>
	/// 既に倒された敵のIDリストを作る
	/// </summary>
	/// <returns>倒した敵IDリスト</returns>
	public int[] GetDeathEnemyIDList()
	{
		// Covers every asset entry across all groups, in array order. An enemy_id shared by
		// several defeated entries appears once per entry.
		var store_ids = new List<int>();
		if (m_AssetEnemys != null)
		{
			foreach (var data in m_AssetEnemys)
			{
				// Relies on EEnemyMode ordering: eEnd and every later value count as defeated.
				if (data.enemyMode >= BattleEnemy.EEnemyMode.eEnd)
				{
					store_ids.Add(data.data.enemy_id);
				}
			}
		}
		return store_ids.ToArray();
	}

	/// <summary>
	/// 敵が既に倒されたかどうかを確認する
	/// </summary>
	/// <param name="order_no">表示順ナンバー</param>
	/// <returns>倒したかどうか</returns>
	public bool CheckDeathEnemyOrderNo(int order_no)
	{
		// Returns true if any entry with this order_no is at eEnd or later. Every entry sharing
		// the order_no is checked.
		if (m_AssetEnemys != null)
		{
			foreach (var data in m_AssetEnemys)
			{
				if (data.data.order_no == order_no)
				{
					if (data.enemyMode >= BattleEnemy.EEnemyMode.eEnd)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Holds saved progress: the group number to resume at and one mode per asset entry, indexed
	/// like the asset array.
	/// </summary>
	public class EnemyComebackData {
		public int appearNo;
		public BattleEnemy.EEnemyMode[] enemyModes;
	}
}
