/*
 * Tracks which triangles of a BattleGrid board are claimed, spawns circle objects, fill meshes and
 * outlines for them, and answers ownership and border queries. A triangle is a Vector3i of three
 * grid numbers, (x, x+7, x+3) or (x, x+7, x+4), and all neighbour and strip arithmetic works on
 * those numbers in blocks of 7. Awake builds the mesh helpers, and then SetData or SetResumeData
 * must run to size the per-grid enable array and set up the grid before anything is placed.
 * AddTerritory groups a claimed list into the largest 54-, 24- and 6-triangle shapes it can,
 * covers the rest with single circles, and draws one fill and outline for the list. Update
 * destroys groups that scroll below zero, and CreateComebackData and SetResumeData save and
 * rebuild the placed lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// バトル魔法陣クラス
/// </summary>
public class BattleTerritory : DWBehaviour {
	//================================================================================
	// 列挙
	//================================================================================
	public enum ELR {
		/// <summary>
		/// CheckLRTerritory returns this when z equals x + 3 and returns eRight for any other
		/// triangle. For example, (22, 29, 25) is eLeft and (22, 29, 26) is eRight.
		/// </summary>
		eLeft,
		eRight,
	}

	/// <summary>
	/// These are the run lengths reported by SearchTerritoryLR, ordered by size. The method returns
	/// the longest run it confirmed, capped at the level requested, so a request for eFour can
	/// still come back as eTwo.
	/// </summary>
	public enum ECheckTypeLR {
		eNon,		// ブロック無し
		eTwo,	    // 並んだ２つのブロック
		eFour,		// 並んだ４つのブロック
		eSix,		// 並んだ６つのブロック
	}

	/// <summary>
	/// These are the results of CheckGrid. NON is returned for debris or unclaimed grids, OWN_SEL
	/// for a claimed grid with at least one formable surrounding triangle not placed, and OWN when
	/// every formable surrounding triangle is placed.
	/// </summary>
	public enum GRID_TYPE {
		NON,			// 所有権無し
		OWN_SEL,		// 所有権検討中
		OWN,			// 所有権アリ
	}

    public enum GRID_AROUND
    {
        NON,          // 触れていないブロック
        V1,     // : - 2(左右のみ)
        ALL = 99,     // : - 3(上下左右)
    }

    /// <summary>
    /// These are the results of SearchTwoGridTerritory for the edge between two grids. NON means no
    /// placed triangle holds both grids, EXIST means some do but fewer than expected, and AROUND
    /// means the expected count was reached (two, or one when both grids sit on the same board-edge
    /// position).
    /// </summary>
    public enum LINE_AROUND {
        NON,
        EXIST,
        AROUND,
    }



    //=========================================================================
    // 定数
    //=========================================================================

    // 囲いのブロックの数
    public const int MAX_GRID_AROUND = 6;
	public const int MAX_GRID_AROUND_L = 4;
	public const int MAX_GRID_AROUND_R = 4;

	//=========================================================================
	// クラス
	//=========================================================================

	// 魔法陣データ
	[Serializable]
	public class TerritoryObject {
		/// <summary>
		/// CreateTerritoryObject clones this prefab, and scale is applied to all three axes of the
		/// clone.
		/// </summary>
		public GameObject	obj;	// 魔法陣１
		public float		scale;	// スケール
	}

	// ブロック上の魔法陣情報(一応、サーチで探すのが良い)
	public class GridTerritoryData {
		/// <summary>
		/// SetTerritoryEnable sets this for every vertex of a claimed triangle, and CheckGrid and
		/// GetGridTerritory read it.
		/// </summary>
		public bool	enable;			// 有効ブロック
	}

	// 魔法陣データ
	public class TerritoryData {
		/// <summary>
		/// There is one entry per spawned circle. The length of territorys (1, 6, 24 or 54) picked
		/// the circle's size, and Update destroys obj once every triangle in it is below zero after
		/// scrolling.
		/// </summary>
		public Vector3i[]	territorys;	// 魔法陣位置、(x, z, y) xは右下上の順
		public GameObject	obj;		// オブジェクト

		public TerritoryData(Vector3i[] ts, GameObject o) {
			territorys = ts;
			obj = o;
		}
	}

	// 魔法陣BGデータ
	public class TerritoryBGData {
		/// <summary>
		/// Holds the fill mesh and outline built by one CreateTerritory or AddTerritory call.
		/// terList keeps that call's triangles so CreateComebackData can save them.
		/// </summary>
		public GameObject	bg;		// BG
		/// <summary>
		/// This is null when CreateBGLine found no boundary edge to draw.
		/// </summary>
		public GameObject	line;	// 囲いのライン
		public Vector3i[]	terList;

		public TerritoryBGData(GameObject b, GameObject l, Vector3i[] tl) {
			bg = b;
			line = l;
			terList = tl;
		}
	}

	// 魔法陣プールデータ
	public class TerritoryPoolData {
		public LinkedList<GameObject> objList1 = new LinkedList<GameObject>();
		public LinkedList<GameObject> objList2 = new LinkedList<GameObject>();
		public LinkedList<GameObject> objList3 = new LinkedList<GameObject>();
		public LinkedList<GameObject> objList4 = new LinkedList<GameObject>();
	}

    // 復帰用魔法陣データ
    public class TerritoryComebackData {
        /// <summary>
        /// Holds the triangle list of one placed group. SetResumeData replays each of these lists
        /// through AddTerritory.
        /// </summary>
        public Vector3i[]   terList;
    }

    //=========================================================================
    // 変数(Inspector)
    //=========================================================================

    // ギミックボードのグリッド情報
    [SerializeField]
	[DisplayName("グリッド情報")]
	private BattleGrid	m_BattleGrid	= null;

	// 囲いラインの太さ係数
	[SerializeField]
	[DisplayName("囲いラインの太さ")]
	private float	m_LineThickness = 5.0f;

	// 魔法陣オブジェクト、1ｘ1
	[SerializeField]
	[DisplayName("魔法陣オブジェクト,1x1")]
	private TerritoryObject	m_TerritoryObject1	= null;

	// 魔法陣オブジェクト、2ｘ3
	[SerializeField]
	[DisplayName("魔法陣オブジェクト,2x3")]
	private TerritoryObject	m_TerritoryObject2	= null;

	// 魔法陣オブジェクト、4ｘ7
	[SerializeField]
	[DisplayName("魔法陣オブジェクト,4x7")]
	private TerritoryObject	m_TerritoryObject3	= null;

	// 魔法陣オブジェクト、6ｘ11
	[SerializeField]
	[DisplayName("魔法陣オブジェクト,6x11")]
	private TerritoryObject	m_TerritoryObject4	= null;

	// 魔法陣マテリアル
	[SerializeField]
	[DisplayName("魔法陣マテリアル")]
	private Material m_MaterialMaker = null;

	// ラインマテリアル
	[SerializeField]
	[DisplayName("ラインマテリアル")]
	private Material m_MaterialLine	= null;

	// ライン接点マテリアル
	[SerializeField]
	[DisplayName("ライン接点マテリアル")]
	private Material m_MaterialPoint = null;

	// 接点サイズ[ドラッグ可能接点]
	[SerializeField]
	[DisplayName("接点サイズ[ドラッグ可能接点]")]
	private float	m_DiamondSize = 15.0f;

    //=========================================================================
    // 変数
    //=========================================================================

    // ブロック用魔法陣データ
    private GridTerritoryData[]	    m_GridTerritoryData = null;

	// 魔法陣データ
	private List<TerritoryData>		m_TerritoryData	    = new List<TerritoryData>();

	// BGデータ
	private List<TerritoryBGData>	m_TerritoryBGData	= new List<TerritoryBGData>();

	// テリトリー数
	private int	m_TerritoryNum;

	// メッシュ
	private BattleMesh m_MeshMaker = null;

	// メッシュライン
	private BattleMeshLine m_MeshLineMaker = null;

	// ポーズ状態
	private bool m_PauseEnable;

	// パーティクルのアニメ速度
	private Animator[] m_PauseAnimators;
	/// <summary>
	/// Runs parallel to m_PauseAnimators. Pause saves each Animator's speed here by index before
	/// zeroing it, and Resume writes the speeds back and clears both arrays.
	/// </summary>
	private float[] m_PauseAnimatorSpeeds = null;

	// バトルマネージャー
	private BattleManager m_BattleManager = null;	// callback呼出の為。

    //=========================================================================
    // プロパティ
    //=========================================================================

    public BattleGrid battleGrid {
		get {
			return m_BattleGrid;
		}
	}

    /// <summary>
    /// Returns the grid transform's local position, used as the scroll offset. A local grid y plus
    /// this y that falls below zero counts as off the bottom in SearchGrid and Update.
    /// </summary>
    public Vector3 scrollPosition {
        get {
            return m_BattleGrid.transform.localPosition;
        }
    }

    //=========================================================================
    // メソッド
    //=========================================================================
    public void Awake() {
        // CreateTerritory, AddTerritory and CreateBGLine all use these helpers, so they must exist
        // before SetData or SetResumeData places anything.
        m_MeshMaker     = new BattleMesh( m_MaterialMaker );
        m_MeshLineMaker = new BattleMeshLine( m_MaterialLine, m_MaterialPoint);
    }

    /// <summary>
    /// データ設定処理
    /// </summary>
    /// <param name="energyData">Energy data.</param>
    /// <param name="energyMasterList">Energy master list.</param>
    /// <param name="func">Func.</param>
    public void SetData( BattleGrid.EnergyData[] energyData, BattleGrid.BattleEnergyMaster[] energyMasterList, System.Action<BattleGrid.EnergyObject, bool, bool> func, bool firstFixedEnable, BattleManager battleManager) {
		
        // ブロック情報作成,配置
        m_TerritoryNum = m_BattleGrid.GridNum() * 2;
		// The array holds twice GridNum entries, and GetGridTerritoryData indexes it modulo that
		// length. It has to be allocated before the SetTerritoryEnable call below writes into it.
		m_GridTerritoryData = new GridTerritoryData[ m_TerritoryNum ];
        m_BattleManager = battleManager;

        for( int i = 0; i < m_TerritoryNum; ++i ) {
			m_GridTerritoryData[ i ] = new GridTerritoryData();
		}

		// エネルギーの作成
        m_BattleGrid.SetData( energyData, energyMasterList, func, null, battleManager );

        // グリッドWH
		Vector2i	gridWH = m_BattleGrid.GetWHGridNo( 280, 520 );
		DWDebug.Log( "gridWH : "+ gridWH );

		// 魔法陣位置(グリッド番号)
        Vector3i terNo;
        // The fixed start (22, 29, 25) is a left-form triangle, since z = x + 3 and 22 % 7 = 1 is
        // not the refused position 0. Otherwise RandomTerritory draws a start inside gridWH.
        if( firstFixedEnable) {
            terNo = new Vector3i(22, 29, 25);
        } else {
            terNo = RandomTerritory( gridWH );
        }
        DWDebug.Log( "terNo : "+ terNo );

        // ブロック有効化
		SetTerritoryEnable( terNo, true );

		// エネルギー球無効化
		SetEnergyEnable( terNo, false );

		// デブリ化無効
		battleGrid.SetGridEnable( terNo.x, false );
		battleGrid.SetGridEnable( terNo.y, false );
		battleGrid.SetGridEnable( terNo.z, false );
		// Passes false for the debris attribute on all three vertices. CheckGrid reports NON for
		// any grid BattleGrid still flags as debris, so the start grids could not read as claimed
		// while flagged.
		SetGridAttributeDebris( terNo, false );

        // ローカルブロックに魔法陣設置
        CreateTerritory( new Vector3i[] { terNo } );
	}

    /// <summary>
    /// 復帰用データ設定処理
    /// </summary>
    public void SetResumeData(BattleGrid.EnergyData[] energyData, BattleGrid.BattleEnergyMaster[] energyMasterList, System.Action<BattleGrid.EnergyObject, bool, bool> func, SDBattleData.BattleComeback comebackData, BattleManager battleManager) {

        // ブロック情報作成,配置
        m_TerritoryNum = m_BattleGrid.GridNum() * 2;
        m_GridTerritoryData = new GridTerritoryData[m_TerritoryNum];
        m_BattleManager = battleManager;

        for(int i = 0; i < m_TerritoryNum; ++i) {
            m_GridTerritoryData[i] = new GridTerritoryData();
        }

        // エネルギーの作成
        m_BattleGrid.SetData(energyData, energyMasterList, func, comebackData.m_EnergyData, m_BattleManager );

        // ブロック有効化、魔法陣設置
        foreach( TerritoryComebackData tcd in comebackData.m_TerritoryDatas ) {
            // AddTerritory regroups each saved list into shapes, enables every vertex's grid
            // entry, and rebuilds the fill and outline. Energy on each vertex is switched off
            // afterwards.
            AddTerritory( tcd.terList );

            // エネルギー球無効化
            foreach( Vector3i grid in tcd.terList ) {
                SetEnergyEnable( grid, false );
            }
        }
    }

    /// <summary>
    /// 復帰用データ生成
    /// </summary>
    /// <returns></returns>
    public TerritoryComebackData[] CreateComebackData() {
        if( m_TerritoryBGData == null ) {
            return null;
        }

        // Returns one entry per background group, in list order. Each entry holds the group's
        // terList array itself rather than a copy.
        TerritoryComebackData[] tcdList = new TerritoryComebackData[m_TerritoryBGData.Count];

        int i = 0;
        foreach( TerritoryBGData tbgd in m_TerritoryBGData)
        {
            tcdList[i] = new TerritoryComebackData();
            tcdList[i].terList = tbgd.terList;
            ++i;
        }

        return tcdList;
    }

	/// <summary>
	/// ポーズ
	/// </summary>
	/// <param name="enable">If set to <c>false</c> enable.</param>
	public void SetPause(bool enable) {
		// true pauses and false resumes. Resume does nothing unless a Pause set m_PauseEnable
		// first.
		if(enable) {
			Pause();
		}
		else {
			Resume();
		}
	}

	/// <summary>
	/// ポーズ
	/// </summary>
	private void Pause() {
		m_PauseEnable = true;

		//パーティクルの再生を停止
		ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
		// Every ParticleSystem currently under this object is paused. Resume later calls Play on
		// whatever systems are under it at that time.
		foreach( ParticleSystem p in particles ) {
			if(p != null) {
				p.Pause();
			}
		}
		//アニメーションを停止
		Animation[] animations = GetComponentsInChildren<Animation>();
		// Legacy Animation states are frozen by zeroing normalizedSpeed, and Resume sets them back
		// to 1 rather than to any earlier value.
		foreach( Animation a in animations ) {
			//アニメーションの再生速度を0にすることで、一時停止のようなものを再現
			foreach( AnimationState ast in a ) {
				if(ast != null) {
					ast.normalizedSpeed = 0.0f;
				}
			}
		}

		// アニメーター
		m_PauseAnimators = GetComponentsInChildren<Animator>();
		// Animator speeds are saved by index so Resume can restore the exact values instead of
		// assuming 1.
		m_PauseAnimatorSpeeds = new float[m_PauseAnimators.Length];
		int index = 0;
		foreach(Animator p in m_PauseAnimators) {
			m_PauseAnimatorSpeeds[index] = p.speed;
			p.speed = 0.0f;
			++index;
		}

	}

	/// <summary>
	/// ポーズ解除
	/// </summary>
	private void Resume() {
        // Only a preceding Pause fills m_PauseAnimators, so this flag keeps the restore loop from
        // running over a null array.
        if( m_PauseEnable) {
			m_PauseEnable = false;

			//パーティクルの再生を再開
			ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
			foreach( ParticleSystem p in particles ) {
				if(p != null) {
					p.Play();
				}
			}
			//アニメーションを再開
			Animation[] animations = GetComponentsInChildren<Animation>();
			foreach( Animation a in animations ) {
				//アニメーションの再生速度を1にすることで、再開
				foreach( AnimationState ast in a ) {
					if(ast != null) {
						ast.normalizedSpeed = 1.0f;
					}
				}
			}

			int index = 0;
			// Restores speeds in the order Pause stored them. Animators added after Pause are not
			// in this array and keep whatever speed they have.
			foreach (Animator p in m_PauseAnimators ) {
				p.speed = m_PauseAnimatorSpeeds[index];
				++index;
			}

			m_PauseAnimators = null;
			m_PauseAnimatorSpeeds = null;
		}
	}


	/// <summary>
	/// ブロック魔法陣データ取得
	/// </summary>
	/// <returns>The grid territory data.</returns>
	/// <param name="gridNo">Grid no.</param>
	public GridTerritoryData GetGridTerritoryData( int gridNo ) {
		// Wraps gridNo modulo the array length. For example, with 120 entries grid 125 reads entry
		// 5.
		return m_GridTerritoryData[ gridNo % m_TerritoryNum ];
	}

	/// <summary>
	/// 表示空間の最下部のY座標取得
	/// </summary>
	/// <returns></returns>
	public float GetUnderLine() {
		// Follows the grid's scroll. With the grid at local y 100, this returns 180.
		return 280.0f - m_BattleGrid.transform.localPosition.y;
	}

    //=========================================================================
    // 魔法陣オブジェクト作成
    //=========================================================================

    /// <summary>
    /// 魔法陣オブジェクト作成
    /// </summary>
    /// <param name="terList"></param>
    private void CreateTerritoryObject( Vector3i[] terList ) {
		// The list length chooses the prefab and the local position. Length 1 uses the centroid of
		// the three vertex positions, and length 6 anchors at the first triangle's x grid. Lengths
		// 24 and 54 anchor there too, then move down one and two grid heights. Any other length is
		// logged, and nothing is spawned or recorded.
		TerritoryObject terObj = null;
		Vector3 pos = Vector3.zero;

		switch( terList.Length ) {
		// 1x1
		case 1:
			terObj	= m_TerritoryObject1;
			pos		= (m_BattleGrid.GetGridPos( terList[0].x ) + 
						m_BattleGrid.GetGridPos( terList[0].y ) + 
						m_BattleGrid.GetGridPos( terList[0].z ) ) / 3.0f;
			break;

		// 2x3
		case 6:
			terObj = m_TerritoryObject2;
			pos = m_BattleGrid.GetGridPos( terList[0].x );
			break;

		// 4x7
		case 24:
			terObj = m_TerritoryObject3;
			pos = m_BattleGrid.GetGridPos( terList[0].x );
			pos = new Vector3( pos.x, pos.y - m_BattleGrid.gridSize.y, pos.z );
			break;

		// 6x11
		case 54:
			terObj = m_TerritoryObject4;
			pos = m_BattleGrid.GetGridPos( terList[0].x );
			pos = new Vector3( pos.x, pos.y - m_BattleGrid.gridSize.y * 2.0f, pos.z );
			break;

		default:
			DWDebug.Log( "魔法陣サイズが合いません！！！" );
			break;
		}

		if( terObj != null ) {
			// 魔法陣のオブジェクトを作成
			GameObject obj = ObjectManager.Instantiate( terObj.obj, transform );
			obj.transform.localScale = new Vector3( terObj.scale, terObj.scale, terObj.scale );

			obj.transform.localPosition = pos;
            // The name carries the triangle count in two digits, for example magicSquare01,
            // magicSquare06 or magicSquare54.
            obj.name = "magicSquare"+ terList.Length.ToString( "00" );

            // 配列に入れる
			m_TerritoryData.Add( new TerritoryData( terList, obj ) );
		}
	}

	/// <summary>
	/// 次の魔法陣６データ取得
	/// </summary>
	/// <returns>The territory6 list.</returns>
	/// <param name="terNo">Ter no.</param>
	public Vector3i[] CreateTerritory6List( Vector3i terNo ) {
		// Builds three rows of two: the start triangle and its right neighbour, then two steps up
		// (direction 1), each with its right neighbour. A missing right neighbour leaves its slot
		// at the array default, and a failed step up returns early with later slots unfilled.
		// CreateTerritory6 tests the same steps first, so every slot is found when called from
		// there.
		Vector3i[] ret = new Vector3i[6];
		ret[0] = terNo;

		Vector3i tmpTer = new Vector3i( 0, 0, 0 );

		// 右取得
		if( GetTerritoryRight( terNo, ref tmpTer ) ) {
			ret[1] = tmpTer;
		}

		// 隣接取得
		Vector3i nextTer = new Vector3i( 0, 0, 0 );
		if( !GetTerritoryAdjoin( terNo, 1, ref nextTer ) ) {
			return ret;
		}
		ret[2] = nextTer;

		// 右取得
		if( GetTerritoryRight( nextTer, ref tmpTer ) ) {
			ret[3] = tmpTer;
		}

		// 隣接取得
		Vector3i nextTer2 = new Vector3i( 0, 0, 0 );
		if( !GetTerritoryAdjoin( nextTer, 1, ref nextTer2 ) ) {
			return ret;
		}
		ret[4] = nextTer2;

		// 右取得
		if( GetTerritoryRight( nextTer2, ref tmpTer ) ) {
			ret[5] = tmpTer;
		}

		return ret;
	}

	/// <summary>
	/// 次の魔法陣２４データ取得
	/// </summary>
	/// <returns>The territory24 list.</returns>
	/// <param name="terNo">Ter no.</param>
	public Vector3i[] CreateTerritory24List( Vector3i terNo ) {
		// Fills a row of 2, five rows of 4 and a top row of 2, giving 2 + 5×4 + 2 = 24. Each
		// middle row holds the stepped-up triangle, its left, its right and the right of that
		// right. i advances only on success, so a missing neighbour packs later entries forward.
		Vector3i[] ret = new Vector3i[24];
		int i = 0;
		ret[i++] = terNo;
		Vector3i tmpTer = new Vector3i( 0, 0, 0 );

		// 右取得
		if( GetTerritoryRight( terNo, ref tmpTer ) ) {
			ret[i++] = tmpTer;
		}

		// 隣接取得
		Vector3i	tmpGrid = terNo;
		Vector3i	tmpGrid2 = new Vector3i( 0, 0, 0 );
		// With MAX_GRID_AROUND = 6, j runs from 2 to 6, giving the five middle rows.
		for( int j = 2; j <= MAX_GRID_AROUND; ++j ) {
			if( !GetTerritoryAdjoin( tmpGrid, 1, ref tmpGrid2)) {
				return ret;
			}
			ret[i++] = tmpGrid2;
			if( GetTerritoryLeft( tmpGrid2, ref tmpTer ) ) {
				ret[i++] = tmpTer;
			}
			if( GetTerritoryRight( tmpGrid2, ref tmpTer ) ) {
				ret[i++] = tmpTer;
			}
			// Steps right again from tmpTer, which the line above set to the row's right neighbour
			// when that call succeeded.
			if( GetTerritoryRight( tmpTer, ref tmpTer ) ) {
				ret[i++] = tmpTer;
			}

			tmpGrid = tmpGrid2;
		}

		if( !GetTerritoryAdjoin( tmpGrid, 1, ref tmpGrid2 ) ) {
			return ret;
		}
		ret[i++] = tmpGrid2;

		if( GetTerritoryRight( tmpGrid2, ref tmpTer ) ) {
			ret[i++] = tmpTer;
		};

		return ret;
	}

	/// <summary>
	/// 次の魔法陣５４データ取得
	/// </summary>
	/// <returns>The territory54 list.</returns>
	/// <param name="terNo">Ter no.</param>
	public Vector3i[] CreateTerritory54List( Vector3i terNo ) {
		// Rows are 2, 4, seven rows of 6, 4 and 2, giving 2 + 4 + 7×6 + 4 + 2 = 54, the shape
		// CreateTerritory54 tests for. Each six-wide row is gathered as centre, left, left of
		// left, right, right of right, and one more right.
		Vector3i[] ret = new Vector3i[54];
		int i = 0;
		ret[i++] = terNo;
		Vector3i tmpTer = new Vector3i( 0, 0, 0 );

		// 右取得
		if( GetTerritoryRight( terNo, ref tmpTer ) ) {
			ret[i++] = tmpTer;
		}

		// 隣接取得
		Vector3i	tmpGrid = terNo;
		Vector3i	tmpGrid2 = new Vector3i( 0, 0, 0 );
		if( !GetTerritoryAdjoin( tmpGrid, 1, ref tmpGrid2)) {
			return ret;
		}

		ret[i++] = tmpGrid2;
		if( GetTerritoryLeft( tmpGrid2, ref tmpTer ) ) {
			ret[i++] = tmpTer;
		}
		if( GetTerritoryRight( tmpGrid2, ref tmpTer ) ) {
			ret[i++] = tmpTer;
		}
		if( GetTerritoryRight( tmpTer, ref tmpTer ) ) {
			ret[i++] = tmpTer;
		}
		tmpGrid = tmpGrid2;

		// 隣接取得
		for( int j = 3; j <= MAX_GRID_AROUND + 3; ++j ) {
			if( !GetTerritoryAdjoin( tmpGrid, 1, ref tmpGrid2)) {
				return ret;
			}
			ret[i++] = tmpGrid2;
			if( GetTerritoryLeft( tmpGrid2, ref tmpTer ) ) {
				ret[i++] = tmpTer;
			}
			// tmpTer is the left neighbour just found, so this reaches two to the left. The next
			// call restarts from tmpGrid2 to walk the right side.
			if( GetTerritoryLeft( tmpTer, ref tmpTer ) ) {
				ret[i++] = tmpTer;
			}
			if( GetTerritoryRight( tmpGrid2, ref tmpTer ) ) {
				ret[i++] = tmpTer;
			}
			if( GetTerritoryRight( tmpTer, ref tmpTer ) ) {
				ret[i++] = tmpTer;
			}
			if( GetTerritoryRight( tmpTer, ref tmpTer ) ) {
				ret[i++] = tmpTer;
			}

			tmpGrid = tmpGrid2;
		}

		if( !GetTerritoryAdjoin( tmpGrid, 1, ref tmpGrid2 ) ) {
			return ret;
		}
		ret[i++] = tmpGrid2;

		// 左右取得
		if( GetTerritoryLeft( tmpGrid2, ref tmpTer ) ) {
			ret[i++] = tmpTer;
		}
		if( GetTerritoryRight( tmpGrid2, ref tmpTer ) ) {
			ret[i++] = tmpTer;
		}
		if( GetTerritoryRight( tmpTer, ref tmpTer ) ) {
			ret[i++] = tmpTer;
		}
		tmpGrid = tmpGrid2;

		if( !GetTerritoryAdjoin( tmpGrid, 1, ref tmpGrid2 ) ) {
			return ret;
		}
		ret[i++] = tmpGrid2;

		if( GetTerritoryRight( tmpGrid2, ref tmpTer ) ) {
			ret[i++] = tmpTer;
		};

		return ret;
	}

    //=========================================================================
    // 魔法陣作成
    //=========================================================================

    /// <summary>
    /// 魔法陣作成
    /// </summary>
    /// <param name="terList"></param>
    public void CreateTerritory( Vector3i[] terList ) {
		// Spawns at most one circle for the whole list, without grouping and without enabling grid
		// data. A list whose length is not 1, 6, 24 or 54 gets no circle but still gets a fill and
		// outline. SetData uses this for the single start triangle after enabling it separately.
		CreateTerritoryObject( terList );

		// BG作成
		GameObject objTerBG = m_MeshMaker.CreateMesh( m_BattleGrid, "territoryBG", terList, gameObject, 2.0f );
		if( objTerBG != null ) {
			GameObject objLine = CreateBGLine( terList, 1.0f );

			m_TerritoryBGData.Add( new TerritoryBGData( objTerBG, objLine, terList ) );
		}
	}

	/// <summary>
	/// 魔法陣追加
	/// </summary>
	/// <param name="terList"></param>
	public void AddTerritory( Vector3i[] terList ) {
		// checkList runs parallel to terList and marks triangles already absorbed into a larger
		// shape. Every grouping pass skips flagged entries, both as starts and as members.
		bool[] checkList = new bool[ terList.Length ];

		// サイズチェック
		CreateTerritory54( terList, checkList );

		CreateTerritory24( terList, checkList );
		CreateTerritory6( terList, checkList );

		// Every triangle's three vertices are enabled, grouped or not. Only triangles left
		// unflagged get their own 1x1 circle.
		for( int i = 0; i < terList.Length; ++i ) {
			SetTerritoryEnable( terList[i], true );
			if( !checkList[i] ) {
				CreateTerritoryObject( new Vector3i[] { terList[i] } );
			}
		}

		// BG
		GameObject objTerBG = m_MeshMaker.CreateMesh( m_BattleGrid, "territoryBG", terList, gameObject, 2.0f );
		if( objTerBG != null ) {
			// 囲いライン作成
			GameObject objLine = CreateBGLine( terList, 1.0f );

			m_TerritoryBGData.Add( new TerritoryBGData( objTerBG, objLine, terList ) );
		}
	}

	/// <summary>
	/// 魔法陣数取得
	/// </summary>
	/// <returns>The magic grid.</returns>
	public int GetMagicNum() {
		// Counts spawned circles, not triangles, so a 54-triangle shape adds 1.
		return m_TerritoryData.Count;
	}

    //=========================================================================
    // 魔法陣サイズカウント
    //=========================================================================

    /// <summary>
    /// 魔法陣サイズカウント
    /// </summary>
    /// <param name="counts"></param>
    /// <param name="magicCount"></param>
    public void GetMagicSizeNum( ref int[] counts, int magicCount ) {
		// counts needs room for the four sizes. A shorter array is logged and left as it was.
		if( counts.Length < 4 ) {
			DWDebug.Log( "魔法陣の数より格納数が小さいです" );
			return;
		}

		// カウントのクリア
		for( int i = 0; i < 4; ++i ) {
			counts[i] = 0;
		}

		// Starts at index magicCount, so circles placed before that index are excluded. For
		// example, sizes [1, 6, 1, 24] with magicCount 1 give counts {1, 1, 1, 0}.
		for( int i = magicCount; i < m_TerritoryData.Count; ++i ) {
			switch( m_TerritoryData[i].territorys.Length ) {
			// 1x1
			case 1:
				++counts[0];
				break;

			// 2x3
			case 6:
				++counts[1];
				break;

			// 4x7
			case 24:
				++counts[2];
				break;

			// 6x11
			case 54:
				++counts[3];
				break;
			}
		}
	}

    //=========================================================================
    // 魔法陣６作成
    //=========================================================================

    /// <summary>
    /// 魔法陣６作成
    /// </summary>
    /// <param name="terList">魔法陣位置</param>
    /// <param name="checkList">確認用フラグ</param>
    public void CreateTerritory6( Vector3i[] terList, bool[] checkList ) {
		// A start must be an unflagged triangle whose right neighbour is also present and
		// unflagged. The same pair check must then pass one step up and again two steps up, giving
		// three rows of two.
		for( int num = 0; num < terList.Length; ++num ) {

			// 作成済みは飛ばす
			if( checkList[num] ) {
				continue;
			}

			// 左右ブロック
			ELR lr = CheckLRTerritory( terList[num] );
			// Only left-form triangles can start a shape.
			if( lr != ELR.eLeft ) {
				continue;
			}

			// 右が２連続ブロック？
			if( SearchTerritoryLR( terList[num], terList, checkList, ECheckTypeLR.eTwo ) == ECheckTypeLR.eNon ) {
				continue;
			}

			// 隣接ブロック(one x 2)
			Vector3i nextTer = new Vector3i( 0, 0, 0 );
			Vector3i nextTer2 = new Vector3i( 0, 0, 0 );
			if( !GetTerritoryAdjoin( terList[num], 1, ref nextTer ) ) {
				continue;
			}

			// 隣接ブロックに２連続ブロックがあるか？
			ECheckTypeLR	const2 = SearchTerritoryLR( nextTer, terList, checkList, ECheckTypeLR.eTwo );
			// The second row must be a full pair.
			if( const2 != ECheckTypeLR.eTwo ) {
				continue;
			}

			// no x 2 のブロックも魔法陣がある 
			if( !GetTerritoryAdjoin( nextTer, 1, ref nextTer2 ) ) {
				continue;
			}

			// With an eTwo request the only results are eNon or eTwo, so this test also demands a
			// full third pair.
			if( SearchTerritoryLR( nextTer2, terList, checkList, ECheckTypeLR.eTwo ) == ECheckTypeLR.eNon ) {
				continue;
			}

			// リストの数で、6データにする。
			Vector3i[] terList2 = CreateTerritory6List( terList[num] );

			// 魔法陣生成
			CreateTerritoryObject( terList2 );

			// 確認用のチェックフラグを入れる
			CheckFlag( terList, terList2, checkList );
		}
	}

    //=========================================================================
    // 魔法陣24作成
    //=========================================================================

    /// <summary>
    /// 魔法陣24作成
    /// </summary>
    /// <param name="terList">魔法陣位置</param>
    /// <param name="checkList">確認用フラグ</param>
    public void CreateTerritory24( Vector3i[] terList, bool[] checkList ) {
		// The shape tested is a start pair, five rows of four stepping up each time, and a top
		// pair. Any row that fails abandons this start.
		for( int num = 0; num < terList.Length; ++num ) {

			// 作成済みは飛ばす
			if( checkList[num] ) {
				continue;
			}

			// 左右ブロック
			ELR lr = CheckLRTerritory( terList[num] );
			if( lr != ELR.eLeft ) {
				continue;
			}

			// 右が２連続ブロック？
			if( SearchTerritoryLR( terList[num], terList, checkList, ECheckTypeLR.eTwo ) == ECheckTypeLR.eNon ) {
				continue;
			}

			// 隣接ブロック(two x 2)
			Vector3i nextGrid	 = terList[num];
			Vector3i nextGrid2 = new Vector3i( 0, 0, 0 );
			int i = 2;
			// The loop runs i from 2 to 6. A break leaves i at 6 or below and the start is
			// skipped, while completing all five rows ends with i = 7.
			for( ; i <= MAX_GRID_AROUND; ++i ) {
				if( !GetTerritoryAdjoin( nextGrid, 1, ref nextGrid2)) {
					break;
				}

				// 隣接ブロックに４連続ブロックがあるか？
				ECheckTypeLR	const2 = SearchTerritoryLR( nextGrid2, terList, checkList, ECheckTypeLR.eFour );
				if( const2 != ECheckTypeLR.eFour ) {
					break;
				}

				nextGrid = nextGrid2;
			}

			if( i <= MAX_GRID_AROUND ){
				continue;
			}

			// no x 2 のブロックも魔法陣がある 
			if( !GetTerritoryAdjoin( nextGrid, 1, ref nextGrid2 ) ) {
				continue;
			}

			if( SearchTerritoryLR( nextGrid2, terList, checkList, ECheckTypeLR.eTwo ) == ECheckTypeLR.eNon ) {
				continue;
			}

			// リストの数で、24データにする。
			Vector3i[] terList2 = CreateTerritory24List( terList[num] );

			// 魔法陣生成
			CreateTerritoryObject( terList2 );

			// 確認用のチェックフラグを入れる
			CheckFlag( terList, terList2, checkList );
		}
	}

    //=========================================================================
    // 魔法陣54作成
    //=========================================================================

    /// <summary>
    /// 魔法陣54作成
    /// </summary>
    /// <param name="terList">魔法陣位置</param>
    /// <param name="checkList">確認用フラグ</param>
    public void CreateTerritory54( Vector3i[] terList, bool[] checkList ) {
		// The shape tested is a start pair, one row of four, seven rows of six, one row of four
		// and a top pair. This is the layout CreateTerritory54List then gathers.
		for( int num = 0; num < terList.Length; ++num ) {

			// 作成済みは飛ばす
			if( checkList[num] ) {
				continue;
			}

			// 左右ブロック
			ELR lr = CheckLRTerritory( terList[num] );
			if( lr != ELR.eLeft ) {
				continue;
			}

			// 右が２連続ブロック？
			if( SearchTerritoryLR( terList[num], terList, checkList, ECheckTypeLR.eTwo ) == ECheckTypeLR.eNon ) {
				continue;
			}

			// 隣接ブロック(three x 3)
			Vector3i nextGrid	 = terList[num];
			Vector3i nextGrid2 = new Vector3i( 0, 0, 0 );
			if( !GetTerritoryAdjoin( nextGrid, 1, ref nextGrid2)) {
				continue;
			}

			ECheckTypeLR	const2 = SearchTerritoryLR( nextGrid2, terList, checkList, ECheckTypeLR.eFour );
			if( const2 != ECheckTypeLR.eFour ) {
				continue;
			}

			nextGrid = nextGrid2;
			int i = 3;
			// i runs from 3 to 9. Only finishing all seven rows of six leaves i = 10 and lets this
			// start continue.
			for( ; i <= MAX_GRID_AROUND + 3; ++i ) {
				if( !GetTerritoryAdjoin( nextGrid, 1, ref nextGrid2)) {
					break;
				}

				// 隣接ブロックに６連続ブロックがあるか？
				const2 = SearchTerritoryLR( nextGrid2, terList, checkList, ECheckTypeLR.eSix );
				if( const2 != ECheckTypeLR.eSix ) {
					break;
				}

				nextGrid = nextGrid2;
			}

			if( i <= MAX_GRID_AROUND + 3 ){
				continue;
			}

			if( !GetTerritoryAdjoin( nextGrid, 1, ref nextGrid2)) {
				continue;
			}

			const2 = SearchTerritoryLR( nextGrid2, terList, checkList, ECheckTypeLR.eFour );
			if( const2 != ECheckTypeLR.eFour ) {
				continue;
			}

			nextGrid = nextGrid2;

			// no x 2 のブロックも魔法陣がある 
			if( !GetTerritoryAdjoin( nextGrid, 1, ref nextGrid2 ) ) {
				continue;
			}

			if( SearchTerritoryLR( nextGrid2, terList, checkList, ECheckTypeLR.eTwo ) == ECheckTypeLR.eNon ) {
				continue;
			}

			// リストの数で、54データにする。
			Vector3i[] terList2 = CreateTerritory54List( terList[num] );

			// 魔法陣生成
			CreateTerritoryObject( terList2 );

			// 確認用のチェックフラグを入れる
			CheckFlag( terList, terList2, checkList );
		}
	}

    /// <summary>
    /// terListをrefListのからの比較でチェックフラグを入れ替える
    /// </summary>
    /// <param name="terList"></param>
    /// <param name="refList"></param>
    /// <param name="checkList"></param>
    public void CheckFlag( Vector3i[] terList, Vector3i[] refList, bool[] checkList ) {
		// For each triangle in refList, marks the first index in terList holding an equal
		// triangle. refList entries absent from terList mark nothing, and later duplicates in
		// terList stay unflagged.
		foreach( Vector3i tList in refList ) {
			int i = 0;
			int len = terList.Length;

			for( i = 0; i < len; ++i ) {
				if( terList[i] == tList ) {
					checkList[i] = true;
					break;
				}
			}
		}
	}

	/// <summary>
	/// 囲いラインの表示
	/// </summary>
	/// <param name="terList"></param>
	/// <returns></returns>
	private GameObject CreateBGLine( Vector3i[] terList, float depth ) {
		// Collects one segment per triangle edge that lies on the group boundary. Edge j is drawn
		// when the neighbour in direction j does not exist or is not in terList. Edges shared by
		// two members produce nothing, so the segments together outline the whole group.
		List<BattleMeshLine.MeshLineData>	lineData = new List<BattleMeshLine.MeshLineData>();

		foreach( Vector3i tList in terList ) {
			bool b;
			Vector3i nextGrid = new Vector3i();

			for( int j = 0; j < 3; ++ j ) {
				b = false;

				// Direction j is the edge that GetTerritoryAdjoin's neighbour shares: 0 is the x–y
				// edge, 1 the x–z edge and 2 the y–z edge, matching GetTerritoryLine.
				if( GetTerritoryAdjoin( tList, j, ref nextGrid ) ) {
					// 隣接ブロックが存在するか？
					if( !SearchTerritory( nextGrid, terList ) ) {
						b = true;
					}
				}
				else {
					b = true;
				}

				// ライン取得
				if( b ) {
					switch( j ) {
					// 左右タイプ
					case 0:
						// For the x–y edge, the side is chosen by where z lies horizontally. z at
						// or left of x gives eLeft, otherwise eRight.
						Vector2 grid = m_BattleGrid.GetGridPos( tList.z );
						if( grid.x <= m_BattleGrid.GetGridPos( tList.x ).x ) {
							lineData.Add( new BattleMeshLine.MeshLineData( tList.x, tList.y, BattleMeshLine.EGridDir.eLeft ) );
						}
						else {
							lineData.Add( new BattleMeshLine.MeshLineData( tList.x, tList.y, BattleMeshLine.EGridDir.eRight ) );
						}
						break;

					// 上タイプ
					case 1:
						lineData.Add( new BattleMeshLine.MeshLineData( tList.x, tList.z, BattleMeshLine.EGridDir.eUp ) );
						break;

					// 下タイプ
					case 2:
						lineData.Add( new BattleMeshLine.MeshLineData( tList.z, tList.y, BattleMeshLine.EGridDir.eDown ) );
						break;
					}
				}
			}
		}

		// Returns null when no segment was collected, and the caller stores that null as the
		// group's line.
		if( lineData.Count > 0 ) {
			return m_MeshLineMaker.CreateMesh( m_BattleGrid, "territoryBGLine", lineData, m_LineThickness, m_DiamondSize, gameObject, depth );
		}

		return null; 
	}

	/// <summary>
	/// ランダム魔法陣の取得
	/// </summary>
	/// <param name="gridWH"></param>
	/// <returns></returns>
	public Vector3i RandomTerritory( Vector2i gridWH ) {
		// Picks a grid p from BattleRange over gridWH.x to gridWH.y - 7, plus an orientation, then
		// builds (p, p + 7, z). When the chosen form cannot exist at p, the other form is used.
		// For example, p = 14 with lr = 0 gives (14, 21, 18), and p = 10 with lr = 1 gives (10,
		// 17, 13).
		int p = 0;

		// ランダムブロックの位置をとる
		p = BattleRandom.BattleRange( gridWH.x, gridWH.y - 7 );

		// 左右決め
		int lr = BattleRandom.BattleRange( 0, 1 );

		// 右上はmax+4、左上はmax+3
		int gridAround = 0;
		if( lr == 0 ) {
			if( p % 7 == 0 ) {
				gridAround = p + 4;
			}
			else {
				gridAround = p + 3;
			}
		}
		else {
			if( p % 7 == 3 ) {
				gridAround = p + 3;
			}
			else {
				gridAround = p + 4;
			}
		}

		return new Vector3i( p, p + 7, gridAround );
	}

	/// <summary>
	/// 左右魔法陣か？
	/// </summary>
	/// <param name="territory"></param>
	/// <returns></returns>
	public ELR CheckLRTerritory( Vector3i territory ) {
		// Only z - x decides the form, and any difference other than 3 is treated as right.
		if( ( territory.z - territory.x ) == 3 ) {
			return ELR.eLeft;
		}

		return ELR.eRight;
	}

	/// <summary>
	/// 片側魔法陣取得
	/// </summary>
	/// <param name="gridNo"></param>
	/// <param name="lr"></param>
	/// <param name="territory"></param>
	/// <returns></returns>
	public bool GetGrid2Territory( int gridNo, ELR lr, ref Vector3i territory ) {
		// Builds the triangle whose x is gridNo. The left form (x, x+7, x+3) is refused at x % 7
		// == 0, and the right form (x, x+7, x+4) at x % 7 == 3. For example, 21 cannot be left and
		// 24 cannot be right, while 22 gives (22, 29, 25) or (22, 29, 26).
		int gridNo2;

		// 左右魔法陣決め 
		if( lr == ELR.eLeft ) {
			if( ( gridNo % 7 ) == 0 ) {
				return false;
			}
			gridNo2 = gridNo + 3;
		}
		else {
			if( ( gridNo % 7 ) == 3 ) {
				return false;
			}
			gridNo2 = gridNo + 4;
		}

		territory = new Vector3i( gridNo, gridNo + 7, gridNo2 );

		return true;
	}

	/// <summary>
	/// 隣接魔法陣の取得
	/// </summary>
	/// <param name="ter"></param>
	/// <param name="no"></param>
	/// <param name="terNo"></param>
	/// <returns></returns>
	public bool GetTerritoryAdjoin( Vector3i ter, int no, ref Vector3i nextTer ) {
		// 左右
		if( no == 0 ) {
			// 左
			if( ter.x + 3 == ter.z ) {
				// Direction 0 keeps x and y and flips the form. A left-form triangle's z rises by
				// one, refused when x % 7 == 0, and a right-form triangle's z drops by one,
				// refused when x % 7 == 3. For example, (22, 29, 25) becomes (22, 29, 26).
				if( ( ter.x % 7 ) == 0 ) {
					return false;
				}
				nextTer = 	new Vector3i( ter.x, ter.y, ter.z + 1 );
			}
			// 右
			else {
				if( ( ter.x % 7 ) == 3 ) {
					return false;
				}
				nextTer = 	new Vector3i( ter.x, ter.y, ter.z - 1 );
			}
		}
		// 上
		else if( no == 1 ) {
			// 左
			if( ter.x + 3 == ter.z ) {
				// Direction 1 always succeeds and gives the opposite form sharing this triangle's
				// x–z edge. Left (x, x+7, x+3) yields (x-4, x+3, x), and right (x, x+7, x+4)
				// yields (x-3, x+4, x). For example, (22, 29, 25) becomes (18, 25, 22). No bounds
				// check is made here.
				nextTer = 	new Vector3i( ter.x - 4, ter.z, ter.x );
			}
			// 右
			else {
				nextTer = 	new Vector3i( ter.x - 3, ter.z, ter.x );
			}
		}
		// 下
		else if( no == 2 ) {
			// 左
			if( ter.x + 3 == ter.z ) {
				// Direction 2 also always succeeds, sharing the y–z edge. Left gives (x+3, x+10,
				// x+7), and right gives (x+4, x+11, x+7). For example, (22, 29, 25) becomes (25,
				// 32, 29).
				nextTer = 	new Vector3i( ter.z, ter.y + 3, ter.y );
			}
			// 右
			else {
				nextTer = 	new Vector3i( ter.z, ter.y + 4, ter.y );
			}
		}

		// A no other than 0, 1 or 2 leaves nextTer untouched but still returns true.
		return true;
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="ter"></param>
	/// <param name="no"></param>
	/// <returns></returns>
	public Vector2i GetTerritoryLine( Vector3i ter, int no ) {
		// Returns the two grids of edge no, numbered as in GetTerritoryAdjoin. Any other no is
		// logged and yields (0, 0).
		if( no == 0 ) {
			return new Vector2i( ter.x, ter.y );
		}
		else if( no == 1 ) {
			return new Vector2i( ter.x, ter.z );
		}
		else if( no == 2 ) {
			return new Vector2i( ter.y, ter.z );
		}

		DWDebug.Log( "テリトリーから指定面のライン取得エラー" );
		return new Vector2i( 0, 0 );
	}

	/// <summary>
	/// 左取得
	/// </summary>
	/// <param name="ter"></param>
	/// <param name="nextTer"></param>
	/// <returns></returns>
	public bool GetTerritoryLeft( Vector3i ter, ref Vector3i nextTer ) {
		// A right-form triangle's left is its direction-0 partner with the same x. A left-form
		// triangle's left is the right-form triangle at x - 1. For example, (22, 29, 26) gives
		// (22, 29, 25), and (22, 29, 25) gives (21, 28, 25).
		if( CheckLRTerritory( ter ) == ELR.eRight ) {
			return GetTerritoryAdjoin( ter, 0, ref nextTer );
		}
		else {
			return GetBeforeGrid2RightTerritory( ter, ref nextTer );
		}
	}

	/// <summary>
	/// 右取得
	/// </summary>
	/// <param name="ter"></param>
	/// <param name="nextTer"></param>
	/// <returns></returns>
	public bool GetTerritoryRight( Vector3i ter, ref Vector3i nextTer ) {
		// Mirrors GetTerritoryLeft: a left-form triangle's right is its direction-0 partner, and a
		// right-form triangle's right is the left-form triangle at x + 1. For example, (22, 29,
		// 25) gives (22, 29, 26), which gives (23, 30, 26). Repeated calls walk a strip of
		// alternating forms, which SearchTerritoryLR and the list builders rely on.
		if( CheckLRTerritory( ter ) == ELR.eLeft ) {
			return GetTerritoryAdjoin( ter, 0, ref nextTer );
		}
		else {
			return GetNextGrid2LeftTerritory( ter, ref nextTer );
		}
	}

	/// <summary>
	/// terNoの左横が、右横の魔法陣
	/// </summary>
	/// <param name="ter"></param>
	/// <param name="nextTer"></param>
	/// <returns></returns>
	private bool GetBeforeGrid2RightTerritory( Vector3i ter, ref Vector3i nextTer ) {
		int no = ter.x;

		// Fails at x % 7 == 0. At x % 7 == 4, x - 1 sits at position 3, where GetGrid2Territory
		// would refuse the right form anyway.
		if( ( no % 7 ) == 0 ) {
			return false;
		}

		if( ( no % 7 ) == 4 ) {
			return false;
		}

		return GetGrid2Territory( no - 1, ELR.eRight, ref nextTer );
	}

	/// <summary>
	/// terNoの右横が、左横の魔法陣
	/// </summary>
	/// <param name="ter"></param>
	/// <param name="nextTer"></param>
	/// <returns></returns>
	private bool GetNextGrid2LeftTerritory( Vector3i ter, ref Vector3i nextTer ) {
		int no = ter.x;

		// Fails at x % 7 == 3. At x % 7 == 6, x + 1 sits at position 0, where GetGrid2Territory
		// would refuse the left form anyway.
		if( ( no % 7 ) == 3 ) {
			return false;
		}

		if( ( no % 7 ) == 6 ) {
			return false;
		}

		return GetGrid2Territory( no + 1, ELR.eLeft, ref nextTer );
	}

	/// <summary>
	/// 魔法陣のグリッド有効化(地面を含む)
	/// </summary>
	/// <param name="terNo"></param>
	/// <param name="enable"></param>
	public void SetTerritoryEnable( Vector3i terNo, bool enable ) {
		// Writes all three vertices, so a grid shared by several triangles holds whatever the last
		// call set.
		GetGridTerritoryData( terNo.x ).enable = enable;
		GetGridTerritoryData( terNo.y ).enable = enable;
		GetGridTerritoryData( terNo.z ).enable = enable;
	}

	/// <summary>
	/// エネルギーの有効化
	/// </summary>
	/// <param name="terNo"></param>
	/// <param name="enable"></param>
	public void SetEnergyEnable( Vector3i terNo, bool enable ) {
		m_BattleGrid.SetGridActive( terNo.x, enable );
		m_BattleGrid.SetGridActive( terNo.y, enable );
		m_BattleGrid.SetGridActive( terNo.z, enable );
	}

	/// <summary>
	/// デブリ化
	/// </summary>
	/// <param name="terNo"></param>
	/// <param name="enable"></param>
	public void SetGridAttributeDebris( Vector3i terNo, bool enable ) {
		m_BattleGrid.SetGridAttributeDebris( terNo.x, enable );
		m_BattleGrid.SetGridAttributeDebris( terNo.y, enable );
		m_BattleGrid.SetGridAttributeDebris( terNo.z, enable );
	}

	/// <summary>
	/// 一つ一つの所有グリッドのチェック
	/// </summary>
	/// <param name="gridNo"></param>
	/// <returns></returns>
	public GRID_TYPE CheckGrid( int gridNo ) {

		// デブリ化しているか？
		if( m_BattleGrid.CheckGridAttributeDebris( gridNo ) ) {
			// Debris takes priority over ownership, so a debris grid reports NON even when its
			// enable flag is set.
			return GRID_TYPE.NON;
		}

		// 所有権の有り無し
		if( GetGridTerritoryData( gridNo ).enable ) {

			// ブロックの囲いの数で、所有状態を返す
			if( CheckGridAroundMax( gridNo ) ) {
				// OWN needs every formable surrounding triangle to be placed. With one missing the
				// grid stays OWN_SEL, the state SearchGrid walks through.
				return GRID_TYPE.OWN;
			}
			else {
				return GRID_TYPE.OWN_SEL;
			}
		}

		return GRID_TYPE.NON;
	}

	/// <summary>
	/// ブロック所有確認
	/// </summary>
	/// <param name="gridNo"></param>
	/// <returns></returns>
	public bool GetGridTerritory( int gridNo ) {
		return GetGridTerritoryData( gridNo ).enable ;
	}

	/// <summary>
	/// ブロックのカウント
	/// </summary>
	/// <param name="gridNo"></param>
	/// <returns></returns>
	private int CheckGridAround( int gridNo ) {
		// Counts claimed grids among up to six neighbours: gridNo ± 7, then gridNo + 3 and - 4
		// (skipped at position 0 of the block of 7), then gridNo + 4 and - 3 (skipped at position
		// 3). These are the same offsets SearchGrid steps through.
		int count = 0;

		if( GetGridTerritoryData( gridNo + 7 ).enable ) {
			++count;
		}

		if( GetGridTerritoryData( gridNo - 7 ).enable ) {
			++count;
		}

		if( ( gridNo % 7 ) != 0 ) {
			if( GetGridTerritoryData( gridNo + 3 ).enable ) {
				++count;
			}

			if( GetGridTerritoryData( gridNo - 4 ).enable ) {
				++count;
			}
		}

		if( ( gridNo % 7 ) != 3 ) {
			if( GetGridTerritoryData( gridNo + 4 ).enable ) {
				++count;
			}

			if( GetGridTerritoryData( gridNo - 3 ).enable ) {
				++count;
			}
		}

		return count;
	}

	/// <summary>
	/// ブロックのカウント(境界ボス用)
	/// </summary>
	/// <param name="gridNo"></param>
	/// <returns></returns>
	private bool CheckGridAroundMax( int gridNo ) {
        // Checks the up to six triangles with gridNo as a vertex: both forms with x = gridNo, the
        // right form at gridNo - 4 and the left at gridNo - 3 (z = gridNo), and both forms at
        // gridNo - 7 (y = gridNo). Any formable one missing from the placed circles returns false,
        // and forms GetGrid2Territory refuses are skipped.
        Vector3i terNo = new Vector3i(0, 0, 0);

        // 左側確認
        if( ( gridNo % 7 ) != 0 ) {
			if( GetGrid2Territory( gridNo, ELR.eLeft,  ref terNo ) ) {
				if( !SearchTerritory( terNo ) ) {
					return false;
				}
			}

			if( GetGrid2Territory( gridNo - 4, ELR.eRight,  ref terNo ) ) {
				if( !SearchTerritory( terNo ) ) {
					return false;
				}
			}

			if( GetGrid2Territory( gridNo - 7, ELR.eLeft,  ref terNo ) ) {
				if( !SearchTerritory( terNo ) ) {
					return false;
				}
			}
		}

		// 右側確認
		if( ( gridNo % 7 ) != 3 ) {
			if( GetGrid2Territory( gridNo, ELR.eRight,  ref terNo ) ) {
				if( !SearchTerritory( terNo ) ) {
					return false;
				}
			}

			if( GetGrid2Territory( gridNo - 3, ELR.eLeft,  ref terNo ) ) {
				if( !SearchTerritory( terNo ) ) {
					return false;
				}
			}

			if( GetGrid2Territory( gridNo - 7, ELR.eRight,  ref terNo ) ) {
				if( !SearchTerritory( terNo ) ) {
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// グリッドの実線囲いリストを取得
	/// </summary>
	/// <param name="gridNo">現在グリッド</param>
	/// <param name="oldGridNo">直前グリッド</param>
	/// <param name="targetGridNo">目的グリッド</param>
	/// <param name="checkGrid">対象判定済みグリッド</param>
	/// <param name="gridLine">実線描画可能グリッド</param>
	public bool SearchGrid( int gridNo, int oldGridNo, int targetGridNo, List<int> checkGrid, List<int> gridLine ) {
		// グリッドサーチ終了
		if( gridNo < 0 ) {
			// Performs a depth-first walk from gridNo toward targetGridNo over OWN_SEL grids. It
			// steps only along edges that SearchTwoGridTerritory reports as EXIST, so the path
			// follows the border of the claimed area. A negative number, which the minus offsets
			// can produce, ends that branch.
			return false;
		}

		// 対象グリッドの高さが画面下以下で終わる
		if( m_BattleGrid.GetGridPos( gridNo ).y + scrollPosition.y < 0 ) {
            // 地面は無効だが地面ブロックにはラインを描画したい
            gridLine.Add(gridNo);

			// The add above happens before the visited check, so a below-screen grid reached from
			// several neighbours is listed more than once.
			return false;
		}

		// 魔法陣のないブロックを弾く。
		if( CheckGrid( gridNo ) != GRID_TYPE.OWN_SEL ) {
			// Unclaimed, debris and fully surrounded OWN grids all end the branch here.
			return false;
		}

		// 直前のブロック回りの魔法陣
		if( oldGridNo >= 0 ) {
			// The first call passes a negative oldGridNo to skip this check. After that, an edge
			// claimed on both sides (AROUND) or on neither side (NON) is not followed.
			if( SearchTwoGridTerritory( gridNo, oldGridNo ) != LINE_AROUND.EXIST ) {
				return false;
			}
		}

		// 検索終了
		if( targetGridNo == gridNo ) {
			// The target is added and reported before the visited check, so it is listed once for
			// each path that reaches it.
			gridLine.Add( gridNo );
			return true;
		}

		// 無効判定
		if( SearchCheckList( checkGrid, gridNo ) ) {
			// checkGrid is shared by every branch, so each grid is expanded at most once per
			// search.
			return false;
		}

		// 対象判定リストにブロックをいれる
		checkGrid.Add( gridNo );

		// 実線は真ん中のブロック回りの魔法陣
		bool b = false;

		// 右下
		if( SearchGrid( gridNo + 7, gridNo, targetGridNo, checkGrid, gridLine ) ) {
			// All six directions are tried even after one succeeds, so gridLine gathers every
			// border path to the target. A grid is added after its children, so the target is
			// added first.
			b = true;
		}
		// 左上
		if( SearchGrid( gridNo - 7, gridNo, targetGridNo, checkGrid, gridLine ) ) {
			b = true;
		}
		// 左下
		if( ( gridNo % 7 ) != 0 ) {
			// Offsets +3 and -4 are skipped at position 0 of each block of 7, and +4 and -3 at
			// position 3, matching the limits in GetGrid2Territory.
			if( SearchGrid( gridNo + 3, gridNo, targetGridNo, checkGrid, gridLine ) ) {
				b = true;
			}
		}
		// 左上
		if( ( gridNo % 7 ) != 0 ) {
			if( SearchGrid( gridNo - 4, gridNo, targetGridNo, checkGrid, gridLine ) ) {
				b = true;
			}
		}
		// 右下
		if( ( gridNo % 7 ) != 3 ) {
			if( SearchGrid( gridNo + 4, gridNo, targetGridNo, checkGrid, gridLine ) ) {
				b = true;
			}
		}
		// 右上
		if( ( gridNo % 7 ) != 3 ) {
			if( SearchGrid( gridNo - 3, gridNo, targetGridNo, checkGrid, gridLine ) ) {
				b = true;
			}
		}

		if( b ) {
            // 描画対象グリッドへ登録（実線）
			gridLine.Add( gridNo );
			return true;
		}

		return false;
	}

	/// <summary>
	/// 直前のブロック２つ囲いが魔法陣に存在するか？
	/// </summary>
	/// <param name="gridNo"></param>
	/// <param name="gridNo2"></param>
	/// <returns></returns>
	private LINE_AROUND SearchTwoGridTerritory( int gridNo, int gridNo2 ) {
		int count = 0;
		// len is how many placed triangles an edge needs to count as fully surrounded: 2 normally,
		// or 1 when both grids are at position 0 or both at position 3 of their block. For
		// example, grids 7 and 14 need only one.
		int len = 2;

		if( gridNo % 7 == 0 ) {
			if( ( gridNo2 % 7 ) == 0 ) {
				len = 1;
			}
		}
		else if( gridNo % 7 == 3 ) {
			if( ( gridNo2 % 7 ) == 3 ) {
				len = 1;
			}
		}

		// Counts placed triangles holding both grids. Reaching len returns AROUND at once;
		// otherwise any match gives EXIST and none gives NON.
		foreach( TerritoryData data in m_TerritoryData ) {
			foreach( Vector3i t in data.territorys ) {
				bool b = false;

				// ブロックの右下上があるか
				if( t.x == gridNo ){
					b = true;
				}
				else if( t.y == gridNo ){
					b = true;
				}
				else if( t.z == gridNo ){
					b = true;
				}

				if( b ) {
					if( t.x == gridNo2 ) {
						++count;
						if( count >= len ) {
							return LINE_AROUND.AROUND;
						}
					}
					else if( t.y == gridNo2 ) {
						++count;
						if( count >= len ) {
							return LINE_AROUND.AROUND;
						}
					}
					else if( t.z == gridNo2 ) {
						++count;
						if( count >= len ) {
							return LINE_AROUND.AROUND;
						}
					}
				}
			}
		}

		if( count > 0 ) {
			return LINE_AROUND.EXIST;
		}

		return LINE_AROUND.NON;
	}

	/// <summary>
	/// 判定リスト内のチェック
	/// </summary>
	/// <param name="checkGrid"></param>
	/// <param name="gridNo"></param>
	/// <returns></returns>
	private bool SearchCheckList( List<int> checkGrid, int gridNo ) {
		// Linear scan, so its cost grows with the number of grids visited so far in the search.
		foreach( int no in checkGrid ) {
			if( no == gridNo ){
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 魔法陣の存在取得
	/// </summary>
	/// <param name="territory"></param>
	/// <returns></returns>
	public bool SearchTerritory( Vector3i territory ) {
		// Looks through every placed circle's triangles, including 1x1 circles, since all of them
		// are recorded in m_TerritoryData.
		foreach( TerritoryData data in m_TerritoryData ) {
			foreach( Vector3i ter in data.territorys ) {
				if( ter == territory ) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// ２グリッド魔法陣の存在取得
	/// </summary>
	/// <param name="grid1"></param>
	/// <param name="grid2"></param>
	/// <returns></returns>
	public bool SearchTerritoryTwoGrid( int grid1, int grid2 ) {
		// Returns true when some placed triangle has two vertices that each equal grid1 or grid2.
		// When grid1 equals grid2, only one vertex can match, so the result is false.
		foreach( TerritoryData data in m_TerritoryData ) {
			foreach( Vector3i ter in data.territorys ) {
				int count = 0;
				for( int i = 0; i < 3; ++i ) {
					int check;

					if( i == 0 ) {
						check = ter.x;
					}
					else if( i == 1 ) {
						check = ter.y;
					}
					else {
						check = ter.z;
					}

					if( check == grid1 ) {
						++count;
					}
					else if( check == grid2 ) {
						++count;
					}
				}

				if( count >= 2 ) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// 魔法陣の存在取得
	/// </summary>
	/// <param name="territory"></param>
	/// <param name="terList"></param>
	/// <param name="checkList"></param>
	/// <returns></returns>
	public bool SearchTerritory( Vector3i territory, Vector3i[] terList, bool[] checkList = null ) {
		// With a checkList, entries already flagged count as absent. checkList must be at least as
		// long as terList.
		if( checkList == null ) {
			foreach( Vector3i ter in terList ) {
				if( ter == territory ) {
					return true;
				}
			}
		}
		else {
			for( int i = 0, len = terList.Length; i < len; ++i ) {
				if( checkList[i] ) {
					continue;
				}

				if( terList[i] == territory ) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// ブロックの片側２or４or６所有でバンク作成のチェック
	/// </summary>
	/// <param name="territory">魔法陣位置</param>
	/// <param name="terList">渡された魔法陣</param>
	/// <param name="checkList">チェフラグ</param>
	/// <param name="lr">カウント数</param>
	public ECheckTypeLR SearchTerritoryLR( Vector3i territory, Vector3i[] terList, bool[] checkList, ECheckTypeLR lr ) {

		// 特定の魔法陣位置に存在するか
		bool b = SearchTerritory( territory, terList, checkList );

		// Each level adds neighbours on the strip walked by GetTerritoryLeft and
		// GetTerritoryRight. eTwo is the start and its right, eFour adds the left and the right of
		// the right, and eSix adds the left of the left and a third step right. The first missing
		// member returns the last complete level; a missing start or right gives eNon.
		if( !b ) {
			return ECheckTypeLR.eNon;
		}

		// 左右ブロック magicTerNo の右側
		Vector3i tmpTer = new Vector3i( 0, 0, 0 );
		if( !GetTerritoryRight( territory, ref tmpTer ) ) {
			return ECheckTypeLR.eNon;
		}

		// 隣接ブロックも確認 rightTerNo
		b = SearchTerritory( tmpTer, terList, checkList );

		if( !b ) {
			return ECheckTypeLR.eNon;
		}

		if( lr == ECheckTypeLR.eTwo ) {
			return ECheckTypeLR.eTwo;
		}

		// 左ブロック
		Vector3i tmpTer2 = new Vector3i( 0, 0, 0 );
		if( !GetTerritoryLeft( territory, ref tmpTer2 ) ) {
			return ECheckTypeLR.eTwo;
		}

		// 隣接ブロックも確認
		b = SearchTerritory( tmpTer2, terList, checkList );
		if( !b ) {
			return ECheckTypeLR.eTwo;
		}

		// 左の右を確認
		Vector3i tmpTer3 = new Vector3i( 0, 0, 0 );
		// tmpTer3 extends from tmpTer, the right neighbour, so the four-wide run is left, start,
		// right, right of right.
		if( !GetTerritoryRight( tmpTer, ref tmpTer3 ) ) {
			return ECheckTypeLR.eTwo;
		}
		// 左の右の魔法陣確認
		b = SearchTerritory( tmpTer3, terList, checkList );
		if( !b ) {
			return ECheckTypeLR.eTwo;
		}

		if( lr == ECheckTypeLR.eFour ) {
			return ECheckTypeLR.eFour;
		}

		// 左の左を確認
		Vector3i tmpTer4 = new Vector3i( 0, 0, 0 );
		if( !GetTerritoryLeft( tmpTer2, ref tmpTer4 ) ) {
			return ECheckTypeLR.eFour;
		}

		// 左の左の魔法陣確認
		b = SearchTerritory( tmpTer4, terList, checkList );
		if( !b ) {
			return ECheckTypeLR.eFour;
		}

		// 左右の右が魔法陣か確認
		Vector3i tmpTer5 = new Vector3i( 0, 0, 0 );
		if( !GetTerritoryRight( tmpTer3, ref tmpTer5 ) ) {
			return ECheckTypeLR.eFour;
		}

		b = SearchTerritory( tmpTer5, terList, checkList );
		if( !b ) {
			return ECheckTypeLR.eFour;
		}

		return ECheckTypeLR.eSix;
	}

	/// <summary>
	/// テリトリーの一番上のグリッド位置を取得する
	/// </summary>
	/// <returns></returns>
	public Vector2 GetTerritoryTopPotision() {
		// Compares only each triangle's x grid position. With no circles placed, the result stays
		// at float.MinValue on both axes.
		Vector2	vec2 = new Vector2( float.MinValue, float.MinValue );

		foreach( TerritoryData data in m_TerritoryData ) {
			foreach( Vector3i d in data.territorys ) {
				Vector2 vec = m_BattleGrid.GetGridPos( d.x );
				if( vec.y > vec2.y ) {
					vec2 = vec;
				}
			}
		}

		return vec2;
	}

	/// <summary>
	/// テリトリーの一番上のグリッドNo.を取得する。
	/// </summary>
	/// <returns></returns>
	public int GetTerritoryTopGridNo() {
		// Compares each triangle's x grid position but returns that triangle's y grid number, or
		// -1 when nothing is placed. Because the test is strictly greater, a tie keeps the first
		// triangle found.
		int ret = -1;

		Vector2	vec2 = new Vector2( float.MinValue, float.MinValue );
		foreach( TerritoryData data in m_TerritoryData ) {
			foreach( Vector3i d in data.territorys ) {
				Vector2 vec = m_BattleGrid.GetGridPos( d.x );
				if( vec.y > vec2.y ) {
					vec2 = vec;
					ret = d.y;
				}
			}
		}

		return ret;
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	public void Update() {

		// 画面からいなくなったデータの破棄
		for( int i = m_TerritoryData.Count - 1; i >= 0; --i ) {
			// Walks backwards so Remove does not shift entries not yet visited. A circle's height
			// is the highest y-vertex position among its triangles, so it is destroyed only once
			// all of them are below zero after adding the scroll offset.
			float yPosi = float.MinValue;
			foreach( Vector3i d in m_TerritoryData[i].territorys ) {
				// グリッドの一番上
				Vector2 vec = m_BattleGrid.GetGridPos( d.y );

				if( vec.y > yPosi ) {
					yPosi = vec.y;
				}
			}

			// ローカル空間とスクロールの補正値をを見て削除
			if( yPosi + scrollPosition.y < 0 ) {
				Destroy( m_TerritoryData[i].obj );

				// 削除
				m_TerritoryData.Remove( m_TerritoryData[i] );
			}
		}

		// BG
		for( int i = m_TerritoryBGData.Count - 1; i >= 0; --i ) {
			// Background groups are judged by the fill mesh's own local y rather than by their
			// triangles, and the fill and its outline are destroyed together.
			Vector3 vec = m_TerritoryBGData[i].bg.transform.localPosition;

			// ローカル空間とスクロールの補正値をを見て削除
			if( vec.y + scrollPosition.y < 0 ) {
				Destroy( m_TerritoryBGData[i].bg );
				Destroy( m_TerritoryBGData[i].line );

				// 削除
				m_TerritoryBGData.Remove( m_TerritoryBGData[i] );
			}
		}
	}
}
