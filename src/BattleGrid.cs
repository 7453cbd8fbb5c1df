/*
 * Builds and scrolls a hexagonal field of energy cells. SetData creates one EnergyObject per grid
 * slot, picking each cell's EnergyData through weighted random draws, a master pattern sequence
 * and a rule against adjacent debris. The slot array is a ring: a cell with gridNo n lives at slot
 * n % GridNum(). Update recycles any row that has scrolled too low by lifting it one screen height
 * and adding GridNum() to its numbers. Each cell keeps the pattern state and grid random count
 * taken when it was drawn, which CreateComebackData and SetData use to rebuild the same field
 * after an interrupted battle.
 */
using UnityEngine;
using System;
using VelveRix;

public class BattleGrid : DWBehaviour {
	//============================================================
	//定義
	//============================================================
	// １ｽｸﾘｰﾝに配置されるグリッド数
	public const int GRID_LINE_A 	= 4;	// ９０°のラインのグリッド数
	public const int GRID_LINE_B 	= 3;	// ６０°のラインのグリッド数
	/// <summary>
	/// One row of gridNo values holds GRID_LINE = 7 cells. Columns 0-3 are the A line at the row's
	/// base height and columns 4-6 the B line half a row higher, so gridNo / GRID_LINE is the row
	/// and gridNo % GRID_LINE the column.
	/// </summary>
	public const int GRID_LINE		= (GRID_LINE_A + GRID_LINE_B);	// グリッド数のライン幅
	/// <summary>
	/// This evaluates to 0 and GRID_LINE_RIGHT to 3, the two outer A columns. B columns 4-6 never
	/// equal either, so the edge tests below only limit the A line.
	/// </summary>
	public const int GRID_LINE_LEFT		= (GRID_LINE_A - GRID_LINE_A);	// グリッド数のライン左
	public const int GRID_LINE_RIGHT	= (GRID_LINE_A - 1);	// グリッド数のライン右

	/// <summary>
	/// Threshold for the count in CheckCreateConnectDebris. The placed cell itself counts as 1, so
	/// finding one debris neighbour reaches 2 and ends the search.
	/// </summary>
	private const int CHECKMATE		= 2;
	//------------------------------------------------------------
	// パネルデータ
	//------------------------------------------------------------
	[DisplayName("Gridサイズ"), SerializeField]
	private Vector2 m_GridSize = new Vector2(192.0f, 110.0f);
	/// <summary>
	/// Height covered by one full set of rows. GridNum() takes whole rows from m_DispSizeY /
	/// m_GridSize.y, and ChangeEnergy lifts a recycled cell by exactly this amount (1210 / 110
	/// gives 11 rows by default).
	/// </summary>
	[DisplayName("縦の表示サイズ"), SerializeField]
	private int m_DispSizeY = 1210;

	//============================================================
	// オブジェクトパターンデータ
	//============================================================
	[Serializable]
	public class EnergyData{
		/// <summary>
		/// Each EnergyData is one selectable kind of cell: the asset to instantiate, its attribute,
		/// its weight in the roulette draws and the debris setup handed to BattleDebris.
		/// </summary>
		public GameObject			energyAsset;		// プレイ背景のアセット
		public BattleType.EGridAttribute	gridAttribute;		// グリッドの属性
		public float				rate;				// 属性ごとのレートMAX値1.0f
		public BattleDebrisData		debrisData;			// デブリのデータ 

		public EnergyData(BattleType.EGridAttribute grid_at, float rt, BattleDebrisData dd){
			// インスペクタ上で設定できない場合コンストラクターが必要っぽい
			energyAsset	 = null;
			gridAttribute = grid_at;
			rate = rt;
			debrisData	 = dd;
		}
		
		public void SetAsset(GameObject asset){
			energyAsset = asset;
		}

		/// <summary>
		/// True for the four debris attributes. The adjacency rule in GetEnergyPattern leaves out
		/// eDebrisMine, while GetRandomNonDebris and CheckGridAttributeDebrisEx treat all four as
		/// debris.
		/// </summary>
		public bool IsDebris()
		{
			if( gridAttribute == BattleType.EGridAttribute.eDebris1 ||
				gridAttribute == BattleType.EGridAttribute.eDebris2 ||
				gridAttribute == BattleType.EGridAttribute.eDebrisMine ||
				gridAttribute == BattleType.EGridAttribute.eDebrisRotaryBlade ){
				return true;
			}
			return false;
		}
	}
	
	//============================================================
	// 背景パターンデータ
	//============================================================
	public class BattleEnergyMaster
	{
		/// <summary>
		/// A weighted entry for GetRandomMaster; energy_pattern.datas is the attribute sequence
		/// that GetPatternData hands out one cell at a time.
		/// </summary>
		public BattleEnergyPatternMaster		energy_pattern;				// バックグランドパターン
		public float			rate;				// ランダムレート(計100%)

		public BattleEnergyMaster( BattleEnergyPatternMaster ep, float rt ){
			// インスペクタ上で設定できない場合コンストラクターが必要っぽい
			energy_pattern = ep;
			rate = rt;
		}
	}

	//============================================================
	// 背景オブジェクトクラス
	//============================================================
	public class EnergyObject
	{
		/// <summary>
		/// Live state of one ring slot. gridNo grows by GridNum() each time the slot is recycled,
		/// and every ChangeEnergy resets enable, activeEnable and debrisEnable to true.
		/// </summary>
		public GameObject			obj;		// 管理しているオブジェクト
		public Animation			anim;		// アニメーション
		public EnergyData	data;		// 管理しているエナジーデータ
		public int					gridNo;		// 管理しているオブジェクトIndex( BackgroundData.list のindex値 )
		public bool					activeEnable;
		public bool					debrisEnable;
		public bool					enable;
		public PatternData			pattern;
		public int					randomCount;

		public EnergyObject(
			GameObject gmo,
			EnergyData dt,
			int no,
			PatternData pt,
			int rc){
			obj				= gmo;
			// May be null when the object has no Animation; ChangeEnergy and SetGridAnim check for
			// that.
			anim			= obj.GetComponent<Animation>();
			data			= dt;
			gridNo			= no;
			activeEnable	= true;
			debrisEnable	= true;		// デフォルトはデブリあり
			enable			= true;
			// The pattern is copied because GetPatternData advances m_PatternData in place for
			// every later cell. The copy keeps the state as it was right after this cell's draw.
			if( pt != null ){
				pattern = new PatternData();
				pattern.Copy(pt);
			}else{
				pattern = null;
			}
			// Grid random count read before this cell's draws; CreateComebackData saves it as
			// randomNum.
			randomCount = rc;
		}
	}

	//============================================================
	// パターンデータ
	//============================================================
	public class PatternData
	{
		/// <summary>
		/// Progress through one master pattern. patternNo selects the m_EnergyMasterList entry,
		/// count and patternCount index the next entry of its datas, patternMax is that array's
		/// length, and attr is the value read from it. A negative attr leaves the random choice in
		/// place.
		/// </summary>
		public int				patternNo;			// 現在指示されているパターンのNoです
		public int				attr;				// Debugで指定する属性
		public int				count;				// 全体のデータ数 
		public int				patternCount;		// パターンの使用数 
		public int				patternMax;			// パターンの全体のデータ数 
		public PatternData(){
			// インスペクタ上で設定できない場合コンストラクターが必要っぽい
		}

		// コピー
		public void Copy(PatternData data)
		{
			patternNo		= data.patternNo;
			attr			= data.attr;
			count			= data.count;
			patternCount	= data.patternCount;
			patternMax		= data.patternMax;
		}
	}
	
	//============================================================
	// バトル中断データ
	//============================================================
	public class EnergyComebackData
	{
		/// <summary>
		/// Written by CreateComebackData and read by SetData: the grid height, the first gridNo of
		/// the lowest live row, the grid random count and the pattern state to resume from.
		/// </summary>
		public float			scrollPos;
		public int				gridNo;
		public int				randomNum;
		public PatternData		patternData;
		public EnergyComebackData(){
			// インスペクタ上で設定できない場合コンストラクターが必要っぽい
		}
	}
	
	//============================================================
	// 制御
	//============================================================
	[SerializeField, DisplayName("切り替えタイミング")]
	private float m_EnergyChangeTiming = -32.0f;		// エナジーみずらし開始地点
	/// <summary>
	/// GetGridNo ignores any cell farther than this radius from the queried point.
	/// </summary>
	[SerializeField, DisplayName("グリッド選択範囲(半径)")]
	private float m_GridSelectRadius = 64.0f;	// エナジー選択範囲1704

	/// <summary>
	/// Stays false until SetData finishes, so Update never reads m_EnergyObject before it exists.
	/// </summary>
	private bool 			m_RunEnable;
	/// <summary>
	/// Ring of GridNum() cells. Slot i*GRID_LINE always holds column 0 of some row, because start
	/// numbers are row aligned and GridNum() is a multiple of GRID_LINE.
	/// </summary>
	private EnergyObject[]	m_EnergyObject;
	/// <summary>
	/// Invoked at the end of every ChangeEnergy with the cell, the newData flag and enemyEnable.
	/// </summary>
	private Action<EnergyObject, bool, bool> m_FuncNewEnergy;
	/// <summary>
	/// Shared pattern cursor, advanced by every GetEnergyPattern call in generation order.
	/// </summary>
	private PatternData		m_PatternData;		// 獲得したパターン
	private EnergyData[]	m_EnergyList;
	private BattleEnergyMaster[]	m_EnergyMasterList;
	/// <summary>
	/// These three totals are the upper bounds of the roulette draws in GetRandom,
	/// GetRandomNonDebris and GetRandomMaster.
	/// </summary>
	private float			m_MaxRate;
	private float			m_MaxRateNonDebris;
	private float			m_MaxMasterRate;
	/// <summary>
	/// Number of master patterns started; GetRandomMaster cycles on it when all master rates are
	/// zero.
	/// </summary>
	private int				m_PatternCount;		// 全体のデータ数 
	/// <summary>
	/// First gridNo of the lowest row not yet recycled; CreateComebackData restarts generation
	/// there.
	/// </summary>
	private int				m_TargetGridNo;
	/// <summary>
	/// Grid random count read at the start of the latest GetEnergyPattern call.
	/// </summary>
	private int				m_RandomCount;		// 乱数のカウント
	private BattleManager	m_BattleManager;

	//============================================================
	// 関数
	//============================================================
	public int GridNum()
	{
		// Whole rows times cells per row. With 11 rows this is 11*4 + 11*3 = 77, which is always a
		// multiple of GRID_LINE.
		return (int)(m_DispSizeY / m_GridSize.y) * GRID_LINE_A + (int)(m_DispSizeY / m_GridSize.y) * GRID_LINE_B;
	}

	public int dispHeight {
		get { return m_DispSizeY; }
	}

	public Vector2 gridSize {
		get { return m_GridSize; }
	}

	/// <summary>
	/// The fields are assigned before CreateEnergy because it reads m_EnergyMasterList,
	/// m_BattleManager and m_PatternData.
	/// </summary>
	public void SetData(EnergyData[] energyList, BattleEnergyMaster[] energyMasterList, Action<EnergyObject, bool, bool> func, EnergyComebackData comebackData, BattleManager battlemanager){
		m_EnergyList		= energyList;
		m_EnergyMasterList	= energyMasterList;
		m_FuncNewEnergy		= func;
		m_PatternCount		= 0;		// カウントの初期値 
		m_BattleManager		= battlemanager;	// バトルマネージャー

		if(comebackData != null){
			// バトル中断からの復帰時にパターンの情報を戻す
			m_PatternData	= comebackData.patternData;
			// Discards randomNum results of BattleRandom.GridRange before any cell is drawn.
			// randomNum is the GetGridCount value recorded for the target cell before its draws.
			for(int i=0; i<comebackData.randomNum; i++){
				BattleRandom.GridRange(0, 1);
			}
			// Regenerates rows starting at the saved gridNo, then moves the grid to the saved
			// height so those cells sit where they were.
			CreateEnergy(energyList, comebackData.gridNo);
			SetScrollPos(comebackData.scrollPos);
			m_TargetGridNo	= comebackData.gridNo;
		}else{
			m_PatternData	= null;
			CreateEnergy(energyList, 0);
		}
		m_RunEnable		= true;
	}

	/// <summary>
	/// Moves both the optional BattleBG on the same object and the grid itself to the given height,
	/// keeping x and z.
	/// </summary>
	private void SetScrollPos( float scrollPos ){
		BattleBG battleBG = GetComponent<BattleBG>();
		if(battleBG != null){
			battleBG.SetScrollPos( new Vector3(0.0f, scrollPos, 0.0f) );
		}

		transform.localPosition = new Vector3(transform.localPosition.x, scrollPos, transform.localPosition.z);
	}

	private void CreateEnergy(
		EnergyData[] energyList,
		int startGridNo){
		// 全体数レートの設定(レートデータの存在が無い場合、等分になる)
		m_MaxRate = 0.0f;
		// Null entries are skipped in both rate sums.
		foreach( EnergyData e in energyList ){
			if( e != null ){
				m_MaxRate += e.rate;
				if( e.gridAttribute != BattleType.EGridAttribute.eDebris1 &&
					e.gridAttribute != BattleType.EGridAttribute.eDebris2 &&
					e.gridAttribute != BattleType.EGridAttribute.eDebrisMine &&
					e.gridAttribute != BattleType.EGridAttribute.eDebrisRotaryBlade){
					m_MaxRateNonDebris += e.rate;
				}
			}
		}
		m_MaxMasterRate = 0.0f;
		foreach( BattleEnergyMaster e in m_EnergyMasterList ){
			if( e != null ){
				m_MaxMasterRate += e.rate;
			}
		}

		// Energyの生成
		int numGrid = GridNum();
		// Cells startGridNo through startGridNo+numGrid-1 are drawn in order and stored at gridNo
		// % numGrid. For example, with 77 slots and start 14, gridNo 14..76 fill slots 14..76 and
		// 77..90 fill slots 0..13.
		m_EnergyObject = new EnergyObject[numGrid];
		for( int i=0; i<numGrid; i++ ){
			int gridNo	= startGridNo+i;
			// Drawing in ascending gridNo means lower neighbours already exist when the debris
			// check reads them. Slots not yet filled are null and count as non-debris.
			int energyNo = GetEnergyPattern(gridNo, energyList);
			int gridIndex = gridNo % numGrid;
			m_EnergyObject[gridIndex] = CreateEnergy(
				energyList[energyNo],
				gridNo,
				"Grid_"+gridNo.ToString("00"),
				GetGridPos(gridNo),
				transform,
				m_PatternData,
				m_RandomCount);
		}
	}

	//------------------------------------------------------------
	// エナジーの生成(CreateEnergy用の汎用的な処理)
	//------------------------------------------------------------
	private GameObject CreateEnergyObject(
		EnergyData data,
		string energyName,
		Vector3 pos,
		Transform parent){
		// Instantiates the entry's asset under parent, or an empty GameObject when it has none.
		// Debris assets also get their BattleDebris linked to the battle manager. The name and
		// local position are applied in both cases.
		GameObject obj = null;
		if( data.energyAsset != null ){
			// Assetがあるならそちらを使います。
			obj = ObjectManager.Instantiate(data.energyAsset, parent);
			if( data.IsDebris() ){
				BattleDebris battleDebris = obj.GetComponent<BattleDebris>();
				if( battleDebris != null && m_BattleManager != null ){
					battleDebris.SetData(m_BattleManager, data);
				}
			} 
		} else {
			// Asset指定がないならObject生成
			obj = new GameObject();
			obj.transform.parent = parent;
		}
		if( obj != null ){
			obj.name = energyName;
			obj.transform.localPosition = pos;
		}
		return obj;
	}

	//------------------------------------------------------------
	// エナジーの生成(初期用)
	//------------------------------------------------------------
	private EnergyObject CreateEnergy(
		EnergyData data,
		int gridNo,
		string energyName,
		Vector3 pos,
		Transform parent,
		PatternData pattern,
		int randomCount){

		// オブジェクト生成
		GameObject obj;
		// The EnergyObject constructor copies the pattern, so the shared cursor can keep
		// advancing.
		obj = CreateEnergyObject(
			data,
			energyName,
			pos,
			parent);

		// 管理クラスの生成をして返します。
		return new EnergyObject(obj, data, gridNo, pattern, randomCount);
	}

	//------------------------------------------------------------
	// エナジーの生成(初期を除く入れ替え用)
	//------------------------------------------------------------
	public EnergyObject CreateGainEnergy(
		int gridNo,
		string energyName,
		Transform parent){
		// Builds an extra object copying the data, pattern and randomCount of the cell now at
		// gridNo, under a caller-given parent. The result is not stored in m_EnergyObject, and
		// gridNo must be live in the ring.
		EnergyObject obj = GetEnergyObject(gridNo);
		return CreateEnergy(
			obj.data,
			gridNo,
			energyName,
			GetGridPos(gridNo),
			parent,
			obj.pattern,
			obj.randomCount);
	}

	//------------------------------------------------------------
	// ランダムでブロックを１つ生成させます。
	//------------------------------------------------------------
	private int GetRandom(EnergyData[] energyList)
	{
		// Roulette selection over the rates. With rates 0.5, 0.3, 0.2 and a draw of 0.6, the
		// running sum first exceeds 0.6 at 0.8, giving index 1. A draw not below any running sum
		// falls back to index 0.
		int no = 0;
		float rate = 0.0f;
		float rand = BattleRandom.GridRange(0.0f, m_MaxRate);
		for( no=0; no<energyList.Length; no++ ){
			rate += energyList[no].rate;
			if( rand < rate ){
				break;
			}
		}
		if( no >= energyList.Length ){
			no = 0;
		}
		return no;
	}
	//------------------------------------------------------------
	// ランダムでブロックを１つ生成させます。
	//------------------------------------------------------------
	private int GetRandomNonDebris(EnergyData[] energyList)
	{
		// Same roulette, but debris entries add nothing to the running sum, so they can never be
		// the first entry whose sum exceeds the draw. Only the fallback to index 0 can return a
		// debris entry.
		int no = 0;
		float rate = 0.0f;
		float rand = BattleRandom.GridRange(0.0f, m_MaxRateNonDebris);
		for( no=0; no<energyList.Length; no++ ){
			if( energyList[no].gridAttribute != BattleType.EGridAttribute.eDebris1 &&
				energyList[no].gridAttribute != BattleType.EGridAttribute.eDebris2 &&
				energyList[no].gridAttribute != BattleType.EGridAttribute.eDebrisMine &&
				energyList[no].gridAttribute != BattleType.EGridAttribute.eDebrisRotaryBlade){
				rate += energyList[no].rate;
			}
			if( rand < rate ){
				break;
			}
		}
		if( no >= energyList.Length ){
			no = 0;
		}
		return no;
	}

	//------------------------------------------------------------
	// ランダムでブロックをパターンNoを１つ生成させます。
	//------------------------------------------------------------
	private int GetRandomMaster()
	{
		// With no positive master weight, patterns are taken in turn: m_PatternCount 0, 1, 2, 3
		// with three masters gives 0, 1, 2, 0.
		if( m_MaxMasterRate <= 0.0f ){
			return m_PatternCount%m_EnergyMasterList.Length;
		}
		int no = 0;
		float rate = 0.0f;
		float rand = BattleRandom.GridRange(0.0f, m_MaxMasterRate);
		for( no=0; no<m_EnergyMasterList.Length; no++ ){
			rate += m_EnergyMasterList[no].rate;
			if( rand < rate ){
				break;
			}
		}
		if( no >= m_EnergyMasterList.Length ){
			no = 0;
		}
		return no;
	}
	
	//------------------------------------------------------------
	// ランダムでブロックとパターンエナジーを１つ生成させます。
	//------------------------------------------------------------
	private int GetEnergyPattern(int gridNo, EnergyData[] energyList)
	{
		// No:記録として残しておこう
		m_RandomCount = BattleRandom.GetGridCount();
		// 通常のランダムからエナジー選択
		int no = GetRandom(energyList);
		// The result is a weighted draw, overridden by the next master-pattern attribute when attr
		// is non-negative. A plain-debris result touching debris below or beside is then redrawn
		// from non-debris entries. The pattern cursor advances for every cell, even when attr ends
		// up unused.
		if( m_EnergyMasterList != null && m_EnergyMasterList.Length > 0){
			// 指定エナジー取得
			m_PatternData = GetPatternData(
				m_PatternData,
				energyList[no].gridAttribute,
				gridNo );
			if( m_PatternData != null && m_PatternData.attr >= 0 ){
				// attr is compared with each entry's attribute cast to int; when nothing matches,
				// index 0 is used.
				int searchNo = SearchEnergyListAttribute(m_PatternData.attr);
				if( searchNo < 0 ){
					// エナジーパターンの指定がおかしい
					DWDebug.Log("指定エナジー用のエナジーデータがありません。DBを確認してください。:"+m_PatternData.attr);
					searchNo = 0;
				}
				no = searchNo;
			}
		}
		// デブリのエナジーならば、２つ以上繋がっているかチェック
		if( energyList[no].gridAttribute == BattleType.EGridAttribute.eDebris1 ||
			energyList[no].gridAttribute == BattleType.EGridAttribute.eDebris2 ||
			energyList[no].gridAttribute == BattleType.EGridAttribute.eDebrisRotaryBlade ){
			int count = 0;
			// eDebrisMine is not in the test above, so mines may sit next to debris. The
			// replacement draw excludes all four debris kinds and is not checked for adjacency
			// again.
			if( CheckCreateConnectDebris(gridNo, ref count, true) ){
				no = GetRandomNonDebris( energyList );
			}
		}

		return no;
	}

	//------------------------------------------------------------
	// パターンデータを取得します。
	//------------------------------------------------------------
	private PatternData GetPatternData(
		PatternData data,
		BattleType.EGridAttribute gridAttribute,
		int gridNo
		)
	{
		if(data != null){
			// パターンチェックにひっかかるよりも前に取得してしまうのでひかせます
			data.patternCount++;
			data.count++;
		}
		// パターンを超えてしまっているか、お宝エナジーの数以下の配置はできないです。
		if(data == null || data.patternCount >= data.patternMax || data.patternCount <= 0)
		{
			// patternCount <= 0 catches a restored snapshot of a cell that had just started a
			// pattern. CreateComebackData lowers its 0 to -1, the increment above brings it back
			// to 0, and a new master pattern is drawn again at the same point. Increment-then-test
			// means successive cells read datas[0], [1], [2] for patternMax 3, and the fourth
			// starts a new pattern.
			data				= new PatternData();
			// Drawn before m_PatternCount is incremented, so the round-robin fallback uses the
			// count of patterns started before this one.
			data.patternNo		= GetRandomMaster();
			data.patternMax		= m_EnergyMasterList[data.patternNo].energy_pattern.datas.Length;
			data.patternCount	= 0;
			data.count			= 0;
			
			m_PatternCount++;		// 全体のデータ数 
		}
		// When datas is too short for count, attr keeps its previous value and the array contents
		// are logged.
		if(m_EnergyMasterList[data.patternNo].energy_pattern.datas.Length > data.count){
			data.attr			= m_EnergyMasterList[data.patternNo].energy_pattern.datas[data.count];
		}else{
			string log = string.Empty;
			for(int i=0; i<m_EnergyMasterList[data.patternNo].energy_pattern.datas.Length; i++ ){
				log += m_EnergyMasterList[data.patternNo].energy_pattern.datas[i].ToString()+",";
			}
			DWDebug.Log("マップエナジーパターンのデータが足りないようです。data.pattern.datas = "+log);
		}
		return data;
	}

	//------------------------------------------------------------
	// デブリが２つ以上繋がっているかチェックします。
	//------------------------------------------------------------
	private bool CheckCreateConnectDebris(int gridNo, ref int count, bool firstEnable)
	{
		// Every recursive call either fails the debris test and returns false, or raises count to
		// CHECKMATE and returns true. So the search goes only one step from the start cell and
		// returns true as soon as one checked neighbour is debris. All neighbours checked have
		// smaller numbers, which are cells already generated.
		if( !firstEnable && !CheckGridAttributeDebrisEx(gridNo) ){
			return false;
		}

		count++;
		if( CHECKMATE <= count ){
			return true;
		}
		// 左右方向のチェック
		if( gridNo%BattleGrid.GRID_LINE != BattleGrid.GRID_LINE_LEFT ){
			// 左上方向
			if( gridNo % BattleGrid.GRID_LINE != BattleGrid.GRID_LINE_A && CheckCreateConnectDebris(gridNo-1, ref count, false) ){
				return true;
			}
			// 左下方向
			if( CheckCreateConnectDebris(gridNo-BattleGrid.GRID_LINE_A, ref count, false) ){
				return true;
			}
			// 検索の開始地点の時だけ許可
			if(firstEnable){
				// 上に２つある場合
				if( gridNo % BattleGrid.GRID_LINE == BattleGrid.GRID_LINE_RIGHT && CheckGridAttributeDebrisEx(gridNo-BattleGrid.GRID_LINE_A) && CheckCreateConnectDebris(gridNo-2*GRID_LINE-1, ref count, false) ){
					return true;
				}
				// 下に２つある場合
				if( gridNo%BattleGrid.GRID_LINE == BattleGrid.GRID_LINE_A && CheckGridAttributeDebrisEx(gridNo-BattleGrid.GRID_LINE_A) && CheckCreateConnectDebris(gridNo-GRID_LINE-GRID_LINE_B, ref count, false) ){
					return true;
				}
			}
		}
		// 中央方向
		if( CheckCreateConnectDebris(gridNo-BattleGrid.GRID_LINE, ref count, false) ){
			return true;
		}
		// gridNo-GRID_LINE, tested just above, is the cell directly below. gridNo-GRID_LINE_B is
		// the lower-right neighbour, which column 3 lacks.
		if( gridNo % BattleGrid.GRID_LINE != BattleGrid.GRID_LINE_RIGHT ){
			// 右上方向
			if( CheckCreateConnectDebris(gridNo-BattleGrid.GRID_LINE_B, ref count, false) ){
				return true;
			}
			// 検索の開始地点の時だけ許可
			if(firstEnable){
				// 上に２つある場合
				if( gridNo%BattleGrid.GRID_LINE == BattleGrid.GRID_LINE_LEFT && CheckGridAttributeDebrisEx(gridNo-BattleGrid.GRID_LINE_B) && CheckCreateConnectDebris(gridNo-2*GRID_LINE+1, ref count, false) ){
					return true;
				}
				// 下に２つある場合
				if( gridNo%BattleGrid.GRID_LINE == GRID_LINE-1 && CheckGridAttributeDebrisEx(gridNo-BattleGrid.GRID_LINE_B) && CheckCreateConnectDebris(gridNo-GRID_LINE-GRID_LINE_A, ref count, false) ){
					return true;
				}
			}
		}
		return false;
	}

	//------------------------------------------------------------
	// 属性からエナジーリストのIndexを検索します。
	//------------------------------------------------------------
	private int SearchEnergyListAttribute(int gridAttribute)
	{
		// Returns the first index whose attribute cast to int equals the value, or -1, which every
		// caller logs and treats as a data error.
		for(int i=0; i<m_EnergyList.Length; i++){
			if( (int)m_EnergyList[i].gridAttribute == gridAttribute ){
				return i;
			}
		}
		return -1;
	}
	
	//------------------------------------------------------------
	// 呼び出し用
	// lineNo : 0 ~ 7(時計の右上を0として)
	// energyAttribute : グリッドの属性
	//------------------------------------------------------------
	public void ChangeEnergyScreenHeight(int lineNo, int energyAttribute, bool enemyEnable){
		int energyListNo = SearchEnergyListAttribute(energyAttribute);
		if( energyListNo < 0 ){
			// エナジーパターンの指定がおかしい
			DWDebug.Log("指定エナジー用のエナジーデータがありません。DBを確認してください。");
			return;
		}
		foreach(EnergyObject energyObj in m_EnergyObject ){
			if( energyObj.enable ){
				// 縦のライン検索
				int checkLineNo = energyObj.gridNo%GRID_LINE;
				// A columns map to even numbers 0, 2, 4, 6 and B columns to odd 1, 3, 5, ordering
				// the seven columns left to right by x. For example, column 5 (B line, x 0 by
				// default) gives (5-4)*2+1 = 3.
				if( checkLineNo < GRID_LINE_A ){
					// 一つ飛びの番号を確認
					checkLineNo = checkLineNo*2;
				}else{
					// 一つ飛びの番号を確認する変換
					checkLineNo = (checkLineNo-GRID_LINE_A)*2+1;
				}
				if( checkLineNo == lineNo){
					// newData false keeps the cell in place; only its content and flags change.
					ChangeEnergy(energyObj, energyListNo, false, enemyEnable);
				}
			}
		}
		DWDebug.Log("※縦ラインのエナジーを別指定属性のエナジーに変換：lineNo = "+lineNo+" : 変換Attribute = "+energyAttribute);
	}
			
	//------------------------------------------------------------
	// 呼び出し用
	// check : 切り替えるラインの間隔
	// energyAttribute : グリッドの属性
	//------------------------------------------------------------
	public void ChangeEnergyScreenWidth(int check, int energyAttribute, bool enemyEnable){
		int energyListNo = SearchEnergyListAttribute(energyAttribute);
		if( energyListNo < 0 ){
			// エナジーパターンの指定がおかしい
			DWDebug.Log("指定エナジー用のエナジーデータがありません。DBを確認してください。");
			return;
		}
		if( check <= 0 ){
			check = 1;
		}
		foreach(EnergyObject energyObj in m_EnergyObject ){
			if( energyObj.enable ){
				// 縦のライン検索
				bool changeEnable = false;
				int line = energyObj.gridNo/GRID_LINE;
				// Rows whose number % check is 1 are kept and the rest convert. With check 3, rows
				// 0, 2, 3, 5, 6 convert and rows 1, 4, 7 stay. Check 1, also used for zero or
				// negative input, converts every row because x % 1 is 0.
				if( line%check != 1 ){
					changeEnable = true;
				}
				if( changeEnable ){
					ChangeEnergy(energyObj, energyListNo, false, enemyEnable);
				}
			}
		}
		DWDebug.Log("※切り替えラインのエナジーを別指定属性のエナジーに変換：check = "+check+" : 変換Attribute = "+energyAttribute);
	}

	//------------------------------------------------------------
	// 画面内の縦のラインをランダム対象でリストを作り変換
	// num
	// energyAttribute : グリッドの属性
	//------------------------------------------------------------
	public void ChangeEnergyScreenWidthRand(int numLine, int energyAttribute, float rectUp, float rectDown, bool enemyEnable){
		int energyListNo = SearchEnergyListAttribute(energyAttribute);
		if( energyListNo < 0 ){
			// エナジーパターンの指定がおかしい
			DWDebug.Log("指定エナジー用のエナジーデータがありません。DBを確認してください。");
			return;
		}

		// Half a row height, because A and B lines alternate every half row; a height of 110 gives
		// bands of 55.
		float gridInterval = gridSize.y * 0.5f;	// 縦の変換で均等に選択するため
		// 自陣の最頂点から数えて表示範囲のbaseNoを算出
		int totalLine = (int)((rectUp-rectDown)/gridInterval)-1;
		if(totalLine <= 0){
			totalLine = 1;
		}

		int[] lineNos = new int[totalLine];
		for(int i=0;i<totalLine;i++){
			lineNos[i] = i;
		}

		// After the shuffle, the first numLine entries are the chosen bands.
		lineNos = ShuffleInt(lineNos);

		foreach(EnergyObject energyObj in m_EnergyObject ){
			if(!energyObj.enable){
				continue;
			}
			// 自軍から上下指定分の範囲外のエナジーは、変換データから外す
			Vector2 gridPosToScreen = GetGridPosToScreen( GetGridPos(energyObj.gridNo) );
			// 画面上の上部と下部の座標以内の範囲
			if(gridPosToScreen.y >= rectUp || gridPosToScreen.y <= rectDown){
				continue;
			}

			// Band index counted down from rectUp: a cell at screen y 450 with rectUp 600 lands in
			// band (int)(150/55) = 2. Bands numbered totalLine or higher are never chosen.
			int count = (int)((rectUp-gridPosToScreen.y)/gridInterval);
			// 範囲内は数を数える
			if( !SearchNo(lineNos, numLine, count) ){
				continue;
			}

			ChangeEnergy(energyObj, energyListNo, false, enemyEnable);
		}
		DWDebug.Log("※エナジー横ランダム変換(自陣の最頂点からのランダム)：int = "+numLine+" : 変換Attribute = "+energyAttribute);
	}

	//------------------------------------------------------------
	// ランダム変換(エナジーの総数から均等にランダムに変換される)
	// num
	// energyAttribute : グリッドの属性
	//------------------------------------------------------------
	public void ChangeEnergyScreenRandom(int num, int energyAttribute, float rectUp, float rectDown, bool enemyEnable){
		int energyListNo = SearchEnergyListAttribute(energyAttribute);
		if( energyListNo < 0 ){
			// エナジーパターンの指定がおかしい
			DWDebug.Log("指定エナジー用のエナジーデータがありません。DBを確認してください。");
			return;
		}
		// エナジーオブジェクトの参照リストをシャッフルする
		EnergyObject[] energyObject = (EnergyObject[])m_EnergyObject.Clone();
		energyObject = ShuffleEnergyObject(energyObject);

		// 上記の順番でAttributeが決まっているので、一つ一つリフレッシュかける。
		int count = 0;
		foreach(EnergyObject energyObj in energyObject ){
			if(!energyObj.enable){
				continue;
			}
			// Cells already of the target attribute are skipped and do not count toward num.
			if( energyObj.data.gridAttribute == m_EnergyList[energyListNo].gridAttribute ){
				continue;
			}
			// Checked before the range test, so at most num in-range cells convert and
			// out-of-range cells never use up the quota.
			if( count >= num ){
				// 設定した数に達していたら終わり
				break;
			}
			// 自軍から上下指定分の範囲外のエナジーは、変換データから外す
			Vector2 gridPosToScreen = GetGridPosToScreen( GetGridPos(energyObj.gridNo) );
			// 画面上の上部と下部の座標以内の範囲
			if(gridPosToScreen.y >= rectUp || gridPosToScreen.y <= rectDown){
				continue;
			}
			
			ChangeEnergy(energyObj, energyListNo, false, enemyEnable);
			count++;
		}
		DWDebug.Log("※ランダムでエナジーを別指定属性のエナジーに変換：count = "+count+"/"+num+" : 変換Attribute = "+energyAttribute);
	}
	
	//------------------------------------------------------------
	// ランダム変換(エナジーの指定されたAttributeの総数から指定されたAttributeをランダムに変換される)
	// num
	// energyAttribute : グリッドの属性
	//------------------------------------------------------------
	public void ChangeEnergyScreenRandom(int changeAttribute, int energyAttribute, int num, float rectUp, float rectDown, bool enemyEnable){
		int energyListNo = SearchEnergyListAttribute(energyAttribute);
		if( energyListNo < 0 ){
			// エナジーパターンの指定がおかしい
			DWDebug.Log("指定エナジー用のエナジーデータがありません。DBを確認してください。");
			return;
		}
		// エナジーオブジェクトの参照リストをシャッフルする
		EnergyObject[] energyObject = (EnergyObject[])m_EnergyObject.Clone();
		energyObject = ShuffleEnergyObject(energyObject);

		// 上記の順番でAttributeが決まっているので、一つ一つリフレッシュかける。
		int count = 0;
		foreach(EnergyObject energyObj in energyObject ){
			if(!energyObj.enable){
				continue;
			}
			// Only cells whose current attribute equals changeAttribute are candidates.
			if( (int)energyObj.data.gridAttribute != changeAttribute ){
				continue;
			}
			if( count >= num ){
				// 設定した数に達していたら終わり
				break;
			}
			// 自軍から上下指定分の範囲外のエナジーは、変換データから外す
			Vector2 gridPosToScreen = GetGridPosToScreen( GetGridPos(energyObj.gridNo) );
			// 画面上の上部と下部の座標以内の範囲
			if(gridPosToScreen.y >= rectUp || gridPosToScreen.y <= rectDown){
				continue;
			}

			ChangeEnergy(energyObj, energyListNo, false, enemyEnable);
			count++;
		}
		DWDebug.Log("※ランダムで指定エナジーを別指定属性のエナジーに変換：count = "+count+"/"+num+"変換：元Attribute = "+changeAttribute+" : 変換Attribute = "+energyAttribute);
	}
	
	//------------------------------------------------------------
	// オブジェクトをシャッフル
	//------------------------------------------------------------
	private EnergyObject[] ShuffleEnergyObject( EnergyObject[] ary ){
      // Fisher-Yates from the end: each position n, last first, swaps with k drawn by
      // BattleRandom.BattleRange(0, n+1). The array is shuffled in place and returned, and draws
      // come from BattleRange, not GridRange.
      int n = ary.Length;
      while(n > 1){
         n--;
         int k = BattleRandom.BattleRange(0, n+1);
         EnergyObject tmp = ary[k];
         ary[k] = ary[n];
         ary[n] = tmp;
      }
      return ary;
	}

	//------------------------------------------------------------
	// 数値の配列をシャッフル
	//------------------------------------------------------------
	private int[] ShuffleInt( int[] ary ){
      // Same in-place shuffle as ShuffleEnergyObject, for band numbers.
      int n = ary.Length;
      while(n > 1){
         n--;
         int k = BattleRandom.BattleRange(0, n+1);
         int tmp = ary[k];
         ary[k] = ary[n];
         ary[n] = tmp;
      }
      return ary;
	}

	//------------------------------------------------------------
	// 先頭からnumLine個の中に番号があるか検索
	//------------------------------------------------------------
	private bool SearchNo(int[] lineNos, int numLine, int refNo){
      // Only the first numLine entries are searched. numLine 0 or less matches nothing, and
      // numLine beyond the length searches the whole array.
      for(int i=0;i<lineNos.Length;i++){
         if(i >= numLine){
         	break;
         }
         if(lineNos[i] == refNo){
         	return true;
         }
      }
      return false;
	}

	//------------------------------------------------------------
	// 呼び出し用
	// changeAttribute : 変換前グリッドの属性 
	// energyAttribute : 変換後するグリッドの属性
	//------------------------------------------------------------
	public void ChangeEnergyScreen(int changeAttribute, int energyAttribute, bool enemyEnable){
		int energyListNo = SearchEnergyListAttribute(energyAttribute);
		if( energyListNo < 0 ){
			// エナジーパターンの指定がおかしい
			DWDebug.Log("指定エナジー用のエナジーデータがありません。DBを確認してください。");
			return;
		}
		// Converts every enabled cell of attribute changeAttribute, with no range or count limit.
		foreach(EnergyObject energyObj in m_EnergyObject ){
			if( energyObj.enable && (int)energyObj.data.gridAttribute == changeAttribute ){
				ChangeEnergy(energyObj, energyListNo, false, enemyEnable);
			}
		}
		DWDebug.Log("※指定エナジーを別指定属性のエナジーに変換：元Attribute = "+changeAttribute+" : 変換Attribute = "+energyAttribute);
	}

	//------------------------------------------------------------
	// 呼び出し用
	// changeAttribute : 変換前グリッドの属性 
	// energyAttribute : 変換後するグリッドの属性
	//------------------------------------------------------------
	public void ChangeEnergyScreen(int changeAttribute, int energyAttribute, int maxNum, float rectUp, float rectDown, bool enemyEnable){
		int energyListNo = SearchEnergyListAttribute(energyAttribute);
		if( energyListNo < 0 ){
			// エナジーパターンの指定がおかしい
			DWDebug.Log("指定エナジー用のエナジーデータがありません。DBを確認してください。");
			return;
		}
		// Cells are walked in ring order rather than shuffled. The limit is tested after a
		// conversion, so maxNum 0 or less still converts one cell.
		int count = 0;
		foreach(EnergyObject energyObj in m_EnergyObject ){
			if( energyObj.enable && (int)energyObj.data.gridAttribute == changeAttribute ){
				// 自軍から上下指定分の範囲外のエナジーは、変換データから外す
				Vector2 gridPosToScreen = GetGridPosToScreen( GetGridPos(energyObj.gridNo) );
				// 画面上の上部と下部の座標以内の範囲
				if(gridPosToScreen.y >= rectUp || gridPosToScreen.y <= rectDown){
					continue;
				}
				ChangeEnergy(energyObj, energyListNo, false, enemyEnable);
				count++;
				if(count >= maxNum){
					// 変換の数を超えたら終わり
					break;
				}
			}
		}
		DWDebug.Log("※指定エナジーを別指定属性のエナジーに変換：元Attribute = "+changeAttribute+" : 変換Attribute = "+energyAttribute);
	}

	//------------------------------------------------------------
	// 呼び出し用
	// energyAttribute : 変換後するグリッドの属性
	//------------------------------------------------------------
	public void ChangeEnergyScreen(int energyAttribute, bool enemyEnable){
		int energyListNo = SearchEnergyListAttribute(energyAttribute);
		if( energyListNo < 0 ){
			// エナジーパターンの指定がおかしい
			DWDebug.Log("指定エナジー用のエナジーデータがありません。DBを確認してください。");
			return;
		}
		// Cells already holding the target data are not rebuilt by ChangeEnergy, but they still
		// get their flags reset and the callback.
		foreach(EnergyObject energyObj in m_EnergyObject ){
			if( energyObj.enable ){
				ChangeEnergy(energyObj, energyListNo, false, enemyEnable);
			}
		}
	}

	//------------------------------------------------------------
	// ブロックを変換
	//------------------------------------------------------------
	public void ChangeEnergy(
		EnergyObject energy,
		int energyNo,
		bool newData,
		bool enemyEnable,
		PatternData pattern = null,
		int randomCount = 0){
		// The object is rebuilt only when the data differs; the pattern and randomCount are
		// updated when the data changes or the row is recycled.
		bool dataChanged = (energy.data != m_EnergyList[energyNo]);
		if(dataChanged){
			// Unity's Destroy takes effect at the end of the frame, so the old object's position
			// can still be read on the following lines for the replacement.
			Destroy(energy.obj);
			energy.obj = CreateEnergyObject(
				m_EnergyList[energyNo],
				"createEnergy",
				energy.obj.transform.localPosition,
				transform);
			energy.anim = energy.obj.GetComponent<Animation>();
			energy.data		= m_EnergyList[energyNo];
		}
		// The public conversion methods pass no pattern, so a rebuilt cell keeps its old pattern
		// values and its randomCount becomes 0.
		if(dataChanged || newData){
			if(pattern != null){
				energy.pattern.Copy(pattern);
			}
			energy.randomCount = randomCount;
		}
		GameObject obj = energy.obj;
		// Recycling moves the cell up by m_DispSizeY and its gridNo by GridNum(). With defaults, a
		// cell at y 110 with gridNo 7 becomes y 1320 with gridNo 84, keeping ring slot 84 % 77 =
		// 7.
		if( newData ){
			// 切り替わりの処理
			if(energy.anim != null){
				energy.anim.Stop();
			}
			obj.transform.localPosition = new Vector3(
				obj.transform.localPosition.x,
				obj.transform.localPosition.y+m_DispSizeY,
				obj.transform.localPosition.z);
			obj.transform.localScale = Vector3.one;
			energy.gridNo += GridNum();
		}
		// Replaces the temporary name set when the object was rebuilt.
		obj.name = "Grid_"+energy.gridNo.ToString("00");
		energy.activeEnable = true;
		energy.debrisEnable = true;
		energy.enable = true;

		// 新規
		obj.SetActive(true);
		// Runs for both conversions and recycles; newData tells the receiver which one.
		if(m_FuncNewEnergy != null){
			m_FuncNewEnergy(energy, newData, enemyEnable);
		}
	}

	//------------------------------------------------------------
	// Update
	//------------------------------------------------------------
	public void Update(){
		// Each row is checked through its column-0 slot, which holds the row's lowest gridNo.
		if(!m_RunEnable){
			return;
		}
		for( int i=0; i < GridNum()/GRID_LINE; i++){
			GameObject obj = m_EnergyObject[i*GRID_LINE].obj;
			Vector3 basePos = transform.localPosition;
			// Grid height plus cell height gives the cell's y in the parent space. With the grid
			// at -200 and the cell at 110, -90 is below the default -32, so the row recycles as
			// the new top row.
			if( (basePos.y+obj.transform.localPosition.y) < m_EnergyChangeTiming ){
				// 変化するパターンを変える
				m_TargetGridNo = m_EnergyObject[i*GRID_LINE].gridNo + GRID_LINE;
				for(int j=0; j<GRID_LINE; j++){
					int gridIndex = i*GRID_LINE+j;
					// 一列いっぺんに変換させるためパターン取ってきてます。
					int no = GetEnergyPattern(gridIndex, m_EnergyList);
					// newData true lifts the cell and stores copies of the pattern cursor and grid
					// count captured for it.
					ChangeEnergy(m_EnergyObject[gridIndex], no, true, false, m_PatternData, m_RandomCount);
				}
			}
		}
	}

	//------------------------------------------------------------
	// バトルからの復帰用データを作る
	//------------------------------------------------------------
	public EnergyComebackData CreateComebackData()
	{
		// Saves the grid height and the lowest live row's first gridNo with that cell's pattern
		// and grid count. count and patternCount are lowered by one because GetPatternData raises
		// them before use, so the restored first cell reads the same entry again. If the target is
		// not live, no pattern and a count of 0 are saved.
		EnergyComebackData data = new EnergyComebackData();
		data.scrollPos	= transform.localPosition.y;
		data.gridNo		= m_TargetGridNo;
		EnergyObject energyObj = GetEnergyObject(m_TargetGridNo);
		if( energyObj != null ){
			data.patternData= energyObj.pattern;
			if( data.patternData != null ){
				data.patternData.count--;
				data.patternData.patternCount--;
			}
			data.randomNum	= energyObj.randomCount;
		} else {
			data.patternData= null;
			data.randomNum = 0;
		}

		return data;
	}

	//------------------------------------------------------------
	// 現在ブロック
	//------------------------------------------------------------
	public EnergyObject[] GetEnergyObjectList(){
		return m_EnergyObject;
	}

	//------------------------------------------------------------
	// グリッドオブジェトを取得
	//------------------------------------------------------------
	public EnergyObject GetEnergyObject(int gridNo)
	{
		// Returns a slot only if it currently holds that exact number. With 77 slots, gridNo 84 is
		// found only after slot 7 is recycled from 7 to 84, and gridNo 7 returns null after that.
		int index = gridNo%GridNum();
		if( m_EnergyObject[index] == null ){
			return null;
		}
		if( m_EnergyObject[index].gridNo == gridNo ){
			return m_EnergyObject[index];
		}
		return null;
	}

	//------------------------------------------------------------
	// グリッドのPositionを取得
	//------------------------------------------------------------
	public Vector3 GetEnergyObjectIndex2Pos( int index ){
		// Index-based access to the ring; indexes past the end give Vector3.zero.
		if( m_EnergyObject.Length <= index ){
			return Vector3.zero;
		}
		return m_EnergyObject[index].obj.transform.localPosition;
	}

	//------------------------------------------------------------
	// グリッドのgridNoを取得
	//------------------------------------------------------------
	public int GetEnergyObjectIndex2No( int index ){
		// Index-based access to the ring; indexes past the end give -1.
		if( m_EnergyObject.Length <= index ){
			return -1;
		}
		return m_EnergyObject[index].gridNo;
	}

	//------------------------------------------------------------
	// グリッド属性をGet
	//------------------------------------------------------------
	public BattleType.EGridAttribute GetGridAttribute( int gridNo )
	{
		EnergyObject energyObj = GetEnergyObject(gridNo);
		if( energyObj != null ){
			return energyObj.data.gridAttribute;
		}
		// eBlank when gridNo is not live.
		return BattleType.EGridAttribute.eBlank;
	}

	//------------------------------------------------------------
	// グリッド属性がデブリなら消して
	//------------------------------------------------------------
	public void SetGridAttributeDebris( int gridNo, bool enable )
	{
		EnergyObject energyObj = GetEnergyObject(gridNo);
		if( energyObj != null ){
			energyObj.debrisEnable = enable;
		}
	}
	
	//------------------------------------------------------------
	// グリッド属性がデブリ取得
	//------------------------------------------------------------
	public bool CheckGridAttributeDebris( int gridNo )
	{
		// True only for a live cell whose debrisEnable flag is set and whose attribute
		// IsDebrisPass rejects. The attribute is not tested against the debris kinds here.
		EnergyObject energyObj = GetEnergyObject(gridNo);
		if( energyObj == null ){
			return false;
		}
		if(energyObj.debrisEnable){
			BattleType.EGridAttribute gridAttribute = energyObj.data.gridAttribute;
			if( !m_BattleManager.m_PlayerManager.IsDebrisPass(gridAttribute) ){
				// 零式ネーブル時はデブリ２でもスルー
				return true;
			}
		}
		return false;
	}
	
	//------------------------------------------------------------
	// グリッド属性がデブリ取得
	//------------------------------------------------------------
	private bool CheckGridAttributeDebrisEx( int gridNo )
	{
		// 左方向にEXCEPTION用に調整
		if(gridNo < 0){
			gridNo += GridNum();
		}
		// Unlike GetEnergyObject, this reads whatever the slot holds without matching gridNo and
		// ignores debrisEnable, as generation reads neighbours by slot. A negative number is first
		// shifted up by one GridNum(), so -4 with 77 slots reads slot 73. Empty slots count as
		// non-debris.
		int gridIndex = gridNo%GridNum(); 	// Indexとgridは1周するとLoopしている
		if( m_EnergyObject[gridIndex] == null ){
			return false;
		}
		if( m_EnergyObject[gridIndex].data.gridAttribute != BattleType.EGridAttribute.eDebris1 &&
			m_EnergyObject[gridIndex].data.gridAttribute != BattleType.EGridAttribute.eDebris2 &&
			m_EnergyObject[gridIndex].data.gridAttribute != BattleType.EGridAttribute.eDebrisMine &&
			m_EnergyObject[gridIndex].data.gridAttribute != BattleType.EGridAttribute.eDebrisRotaryBlade ){
			return false;
		}
		return true;
	}
	
	//------------------------------------------------------------
	// グリッドの表示、非表示
	//------------------------------------------------------------
	public void SetGridActive( int gridNo, bool enable )
	{
		EnergyObject energyObj = GetEnergyObject(gridNo);
		if( energyObj != null ){
			// Sets both the GameObject's active state and the activeEnable flag that GetGridActive
			// reports; ChangeEnergy later sets both back to true.
			energyObj.obj.SetActive(enable);
			energyObj.activeEnable = enable;
		}
	}
	
	//------------------------------------------------------------
	// グリッドの表示、非表示
	//------------------------------------------------------------
	public bool GetGridActive( int gridNo )
	{
		EnergyObject energyObj = GetEnergyObject(gridNo);
		if( energyObj != null ){
			return 	energyObj.activeEnable;
		}
		return false;
	}
	
	//------------------------------------------------------------
	// グリッドの有効
	//------------------------------------------------------------
	public void SetGridEnable( int gridNo, bool enable )
	{
		EnergyObject energyObj = GetEnergyObject(gridNo);
		if( energyObj != null ){
			// Disabled cells are skipped by every ChangeEnergyScreen method, until a ChangeEnergy
			// call such as a recycle sets enable back to true.
			energyObj.enable = enable;
		}
	}
	
	//------------------------------------------------------------
	// グリッドの有効
	//------------------------------------------------------------
	public bool GetGridEnable( int gridNo )
	{
		EnergyObject energyObj = GetEnergyObject(gridNo);
		if( energyObj != null ){
			return 	energyObj.enable;
		}
		return false;
	}
	
	//------------------------------------------------------------
	// グリッドの序所変化アニメーション
	//------------------------------------------------------------
	public void SetGridAnim( int gridNo, int animNo )
	{
		EnergyObject energyObj = GetEnergyObject(gridNo);
		if( energyObj != null && energyObj.anim != null){
			// Only animNo 0 and 1 play a clip; other values, and cells without an Animation, do
			// nothing.
			if(animNo == 0){
				energyObj.anim.Play("Battle_EnergyExtension_01");
			}else if(animNo == 1){
				energyObj.anim.Play("Battle_EnergyContraction_01");
			}
		}
	}
	
	//------------------------------------------------------------
	// グリッドの検索
	//------------------------------------------------------------
	public int GetGridNo( Vector2 pos )
	{
		// The point is converted to grid space, then the nearest cell closer than
		// m_GridSelectRadius is chosen. The result is that cell's current gridNo, or -1 when none
		// is close enough.
		Vector2 retPos = GetScreenToGridPos(pos);
		float minDis = float.MaxValue;
		int minIndex = -1;
		for(int i=0,max=GridNum(); i<max; i++){
			GameObject energyObj = m_EnergyObject[i].obj;
			float dis = Vector2.Distance( energyObj.transform.localPosition, retPos );
			if(dis < m_GridSelectRadius && dis < minDis){
				minDis = dis;	
				minIndex = m_EnergyObject[i].gridNo;
			}
		}
		return minIndex;
	}

	//------------------------------------------------------------
	// グリッド配置位置を返す（ローカル空間)
	//　０　１　２　３
	//　７　４　９　８
	//　１８．１１．２２．１９
	//　２５．１２．１７．２８
	//　２６．２３．１８．２９
	//　・・・
	//------------------------------------------------------------
	public Vector2 GetGridPos(int no)
	{
		// Cells lie on two interleaved lines. With the default size, A columns 0-3 sit at x -288,
		// -96, 96, 288 and y row*110, and B columns 4-6 at x -192, 0, 192 and y 55 + row*110. For
		// example, gridNo 12 (row 1, column 5) gives (0, 165).
		if(no%GRID_LINE < GRID_LINE_A){
			// 一つ飛びの番号を算出する変換
			int baseNo = (no/GRID_LINE)*GRID_LINE_A + ((no%GRID_LINE >= GRID_LINE_A) ? 0 : no%GRID_LINE );
			int pos = no%GRID_LINE;
			float baseY = m_GridSize.y * (baseNo / GRID_LINE_A);
			return new Vector2( -(m_GridSize.x/2.0f+m_GridSize.x) + (pos*m_GridSize.x), baseY);
		}else{
			// 一つ飛びの番号を算出する変換
			int baseNo = (no/GRID_LINE)*GRID_LINE_B + ((no%GRID_LINE >= GRID_LINE_A) ? no%GRID_LINE-GRID_LINE_A : 0 );
			int pos = no%GRID_LINE-GRID_LINE_A;
			float baseY = m_GridSize.y/2.0f + m_GridSize.y * (baseNo / GRID_LINE_B);
			return new Vector2( -m_GridSize.x + (pos*m_GridSize.x), baseY);
		}
	}

	//------------------------------------------------------------
	// スクリーン座標からGrid座標を返す
	//------------------------------------------------------------
	public Vector2 GetScreenToGridPos(Vector2 screenPos)
	{
		// Removes the grid's own and its parent's local y, the inverse of GetGridPosToScreen; x
		// passes through unchanged, and the grid needs a parent.
		return new Vector2( screenPos.x, screenPos.y - (transform.localPosition.y + transform.parent.localPosition.y) );
	}

	//------------------------------------------------------------
	// Grid座標からスクリーン座標を返す
	//------------------------------------------------------------
	public Vector2 GetGridPosToScreen(Vector2 gridPos)
	{
		return new Vector2( gridPos.x, gridPos.y + (transform.localPosition.y + transform.parent.localPosition.y) );
	}

	//------------------------------------------------------------
	// １画面に対しての横のラインの算出
	// 画面に映っている一番初めと最後のグリッドNoを返す。
	// 4・・・7・・・
	// 3・・・6・・・
	//------------------------------------------------------------
	public VelveRix.Vector2i GetWHGridNo(float firstY, float lastY)
	{
		// firstX and secondX are the column-0 and column-4 numbers of the lowest A and B rows at
		// or above firstY. lastX and thirdX are the column-3 and column-6 numbers of the highest A
		// and B rows at or below lastY. The smaller start and the larger end are returned. For
		// example, height 110, firstY 100 and lastY 400 give 7, 11, 24 and 27, so (7, 27).
		int firstX = (int)( System.Math.Ceiling( (double)(firstY/m_GridSize.y) ) ) * GRID_LINE;					// 中心より上の切り上げした高さを計算
		int secondX = (int)( System.Math.Ceiling( (double)((firstY-m_GridSize.y/2.0f)/m_GridSize.y ) ) ) * GRID_LINE + GRID_LINE_A;	// 中心より上の切り上げした高さを計算
		int lastX = (int)( System.Math.Floor( (double)(lastY/m_GridSize.y) ) ) * GRID_LINE + GRID_LINE_A-1;							// 中心より下の切り捨て高さを計算
		int thirdX = (int)( System.Math.Floor( (double)((lastY-m_GridSize.y/2.0f)/m_GridSize.y) ) ) * GRID_LINE + GRID_LINE-1;		// 中心より下の切り捨て高さを計算
		return new VelveRix.Vector2i(
			(firstX >= secondX) ? secondX : firstX,
			(lastX <= thirdX) ? thirdX : lastX);
	}

	//------------------------------------------------------------
	// グリッドの隣接チェック
	//------------------------------------------------------------
	public bool CheckGridAdjoin( int gridNo, int referNo )
	{
		// Adjoining cells are: the same column one row up or down; the left neighbours
		// gridNo+GRID_LINE_B (above) and gridNo-GRID_LINE_A (below) unless in column 0; and the
		// right neighbours gridNo+GRID_LINE_A (above) and gridNo-GRID_LINE_B (below) unless in
		// column 3. A cell also counts as adjoining itself.
		if( gridNo+GRID_LINE == referNo ){
			return true;
		}
		if( gridNo-GRID_LINE == referNo ){
			return true;
		}
		if( gridNo % GRID_LINE != GRID_LINE_LEFT ){
			if( gridNo+GRID_LINE_B == referNo ){
				return true;
			}
			if( gridNo-GRID_LINE_A == referNo ){
				return true;
			}
		}
		if( gridNo % GRID_LINE != GRID_LINE_RIGHT ){
			if( gridNo+GRID_LINE_A == referNo ){
				return true;
			}
			if( gridNo-GRID_LINE_B == referNo ){
				return true;
			}
		}
		if( gridNo == referNo ){
			return true;
		}
		return false;
	}
	
	//------------------------------------------------------------
	// ある方向のグリッドNoを返す
	// dir	XY平面での方向を -π ～ πで指定
	//------------------------------------------------------------
	public int GetGridDirAdjoin( int gridNo, float dir )
	{
		// 30°幅に分割
		if( dir >= -Mathf.PI/6 && dir <= Mathf.PI/6 ){
			// ±30°
			return gridNo + GRID_LINE;
		}
		else if( dir < -(Mathf.PI-Mathf.PI/6) || dir > (Mathf.PI-Mathf.PI/6) ){
			// (180°±30°)
			return gridNo - GRID_LINE;
		}
		// Angle 0 gives the cell one row up and about ±π the one below. Negative angles give the
		// upper-left (-30° to -90°) or lower-left neighbour, and positive angles the upper-right
		// or lower-right, matching CheckGridAdjoin. Column 0 has no left and column 3 no right
		// neighbours, so those directions return -1, e.g. column 0 with dir -π/3.
		if( gridNo % GRID_LINE != GRID_LINE_LEFT ){
			if( dir < -Mathf.PI/6 && dir >= -(Mathf.PI/2) ){
				// (-30°～ -90°)
				return gridNo + GRID_LINE_B;
			}else if( dir < -(Mathf.PI/2) && dir >= -(Mathf.PI-Mathf.PI/6) ){
				// (-90° ～ -150°)
				return gridNo - GRID_LINE_A;
			}
		}
		if( gridNo % GRID_LINE != GRID_LINE_RIGHT ){
			if( dir > Mathf.PI/6 && dir <= Mathf.PI/2 ){
				// (30° ～ 90°)
				return gridNo + GRID_LINE_A;
			}else if( dir > Mathf.PI/2 && dir <= Mathf.PI-Mathf.PI/6 ){
				// (90° ～ 150°)
				return gridNo - GRID_LINE_B;
			}
		}
		return -1;
	}
}
