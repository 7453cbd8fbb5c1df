/*
 * Tracks the bullets it spawns in battle. CreateBullet instantiates a bullet prefab under the
 * caller's parent, finds or adds its BattleBullet, adds it to one shared list and tags it by side.
 * Pause, Resume, Stop and CheckBullet then act on that list, filtered by the side tag. SetData
 * must run first: the battle manager it stores is handed to each new bullet, and the debris skill
 * list it stores is read back by debris objects through GetDebrisDataList. Update drops entries
 * whose objects have been destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using VelveRix;

public class BattleBulletManager : DWBehaviour
{
	/// <summary>
	/// プレイヤー弾表示用親オブジェクト
	/// </summary>	
	[DisplayName("プレイヤー弾表示用親オブジェクト")]
	public GameObject			m_ParentBulletPlayer;
	/// <summary>
	/// 敵弾表示用親オブジェクト
	/// </summary>
	[DisplayName("敵弾表示用親オブジェクト")]
	public GameObject			m_ParentBulletEnemy;
	/// <summary>
	/// 弾のスクロール領域
	/// </summary>
	[DisplayName("弾のスクロール領域")]
	public GameObject			m_bulletScroll;
	/// <summary>
	/// バウンドする弾の範囲
	/// </summary>
	[DisplayName("バウンドする弾の範囲")]
	public Rect					m_BoundRect = new Rect( -320f , -288f , 640f , 720f );

	/// <summary>
	/// バトルマネージャー
	/// </summary>
	private BattleManager				m_Battle;
	/// <summary>
	/// 残骸のスキルリスト
	/// </summary>
	private BattleSkillSequence[]		m_DebrisSkillList;
	/// <summary>
	/// 弾リスト
	/// </summary>
	private List<BattleBullet>			m_BulletList = new List<BattleBullet>();

	/// <summary>
	/// プレイヤー弾表示用親オブジェクト
	/// </summary>
	public GameObject playerParent
	{
		get{ return m_ParentBulletPlayer; }
	}

	/// <summary>
	/// 敵弾表示用親オブジェクト
	/// </summary>
	public GameObject enemyParent
	{
		get{ return m_ParentBulletEnemy; }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Awake()
	{

	}

	// <summary>
	/// データを設定する
	/// </summary>
	public void SetData( BattleManager battle , BattleSkillSequence[] debrisData )
	{
		m_Battle			= battle;
		m_DebrisSkillList	= debrisData;
	}
	
	// <summary>
	/// 残骸のスキルリストを取得
	/// </summary>
	public BattleSkillSequence[] GetDebrisDataList()
	{
		return m_DebrisSkillList;
	}

	/// <summary>
	/// 弾を作成
	/// </summary>
	public BattleBullet CreateBullet( 	BattleBullet.BulletData data,
	                              		GameObject bulletAsset , 
	                              		BattleBullet.StatusData status,
	                              		BattleBullet.PresentData present,
	                              		BattleSkillSequence.EffectData	effectdata
	                              		)
	{
		// レイヤー名を取得.
		string		tag;
		// Any unit type other than ePlayer gets the enemy tag here, while the filters below
		// default the other way, so there only eEnemy selects enemy bullets.
		if (	status.m_Unit.unitType == BattleType.EUnitType.ePlayer	){	tag = "BulletPlayer";	}
		else															{	tag = "BulletEnemy";	}


		// 弾を取得.
		BattleBullet	bullet = CreateBulletCore(	data , bulletAsset, status, present, effectdata );
		if ( bullet != null ){
			bullet.transform.localPosition = present.m_FirstPos;
			// The tag is applied only after CreateBulletCore has run BattleBullet.SetData and
			// listed the bullet, so during SetData the object still carries the prefab's tag.
			bullet.gameObject.SetTag( tag );
		}

		return bullet;
	}

	
	/// <summary>
	/// 弾を作成
	/// </summary>
	private BattleBullet CreateBulletCore(	BattleBullet.BulletData data,
	                                      	GameObject bulletAsset , 
	                                      	BattleBullet.StatusData status,
	                                      	BattleBullet.PresentData present,
	                                      	BattleSkillSequence.EffectData	effectdata
	                                      	)
	{
		// Without a parent nothing is instantiated and null is returned, which CreateBullet passes
		// straight back to its caller.
		if (	present.m_ParentObj == null	){	return null; }

		// オブジェクトを取得
		GameObject		obj			= ObjectManager.Instantiate( bulletAsset , present.m_ParentObj.transform );

		BattleBullet	bullet		= null;
		// データがあるかどうか
		if (	obj != null	)
		{
			obj.SetLayer( present.m_LayerNo );
			bullet	= obj.GetComponent<BattleBullet>();
			// 再チェック
			if ( bullet == null ){
				// A prefab lacking a BattleBullet gets one added, so any asset can serve as a
				// bullet.
				bullet	= obj.AddComponent<BattleBullet>();
			}
			if ( bullet != null ){
				// 作成.
				bullet.SetData( m_Battle , data, status, present , effectdata );
				// Only bullets added here are reached by the side-filtered calls below.
				m_BulletList.Add( bullet );
			}
		}else{
			DWDebug.LogWarning( bulletAsset.name + "がない、もしくはインスタンス作成できませんでした。" , new object[0] );
		}
		
		return bullet;
	}
	
	/**
	 * 一時停止
	 */
	public void Pause( BattleType.EUnitType unitType )
	{
		// レイヤー名を取得.
		string		tag			= "BulletPlayer";
		if (	unitType == BattleType.EUnitType.eEnemy	){	tag = "BulletEnemy";	}
		
		// Null entries are skipped, not removed; destroyed bullets stay listed until the next
		// Update drops them.
		foreach( var bullet in m_BulletList )
		{
			if (	bullet != null && bullet.gameObject.tag == tag	){
				bullet.Pause();
			}
		}
	}

	/**
	 * 一時停止解除
	 */
	public void Resume( BattleType.EUnitType unitType )
	{
		// レイヤー名を取得.
		string		tag			= "BulletPlayer";
		if (	unitType == BattleType.EUnitType.eEnemy	){	tag = "BulletEnemy";	}
		
		foreach( var bullet in m_BulletList )
		{
			if (	bullet != null && bullet.tag == tag		){
				bullet.Resume();
			}
		}
	}
	
	/**
	 * 弾停止
	 */
	public void Stop( BattleType.EUnitType unitType )
	{
		// レイヤー名を取得.
		string		tag			= "BulletPlayer";
		if (	unitType == BattleType.EUnitType.eEnemy	){	tag = "BulletEnemy";	}
		
		foreach( var bullet in m_BulletList )
		{
			if (	bullet != null && bullet.tag == tag		){
				bullet.Stop();
			}
		}
	}

	/// <summary>
	/// 弾のリストを取得
	/// </summary>
	public List<BattleBullet> GetBulletList()
	{
		// Returns the live list, not a copy, so callers that add or remove entries change what
		// this manager tracks.
		return m_BulletList;
	}

	/// <summary>
	/// 弾を調べる
	/// </summary>
	public bool CheckBullet( BattleType.EUnitType unitType , int attackId )
	{
		// レイヤー名を取得.
		string		tag			= "BulletPlayer";
		if (	unitType == BattleType.EUnitType.eEnemy	){	tag = "BulletEnemy";	}
		
		foreach( var bullet in m_BulletList )
		{
			// Returns at the first bullet of that side carrying the attack id, so it answers
			// whether any such bullet is still listed.
			if (	bullet != null && bullet.tag == tag	&&
					bullet.status.m_AttackId == attackId ){
				return true;
			}
		}

		return false;
	}

	/**
	 * 更新
	 */
	public void Update()
	{
		// Walks backwards so RemoveAt does not shift entries still to be visited; the null test
		// also matches bullets whose GameObjects Unity has destroyed.
		for( var i = m_BulletList.Count - 1 ; i >= 0 ; i-- )
		{
			if (	m_BulletList[i] == null	){
				m_BulletList.RemoveAt( i );
			}
		}
	}
}
