/*
 * Drives one battle enemy from setup to removal. SetData wires in the battle manager, bullet
 * manager, attack sequences, AI and HP gauge, then sets the mode to eInit. From there LateUpdate
 * steps EEnemyMode through appearance, running, ending and destruction, while Update runs the AI
 * until eEnd. While running, CalcBullet fires the per-slot intervals armed by SetAttackInterval or
 * SetAttackPosInterval, and counts down to the special attack armed by SetAttackSpecialInterval
 * with a warning effect, a darkened background and a popup that updates once per second. Player
 * bullets reach OnTriggerEnter through the collider callback, which applies damage, records result
 * statistics, spawns drops on defeat and moves the enemy to eEnd.
 */
using UnityEngine;
using System;
using VelveRix;

public class BattleEnemy : BattleUnit 
{
    [Serializable]
    /// <summary>
    ///  敵データ
    /// </summary>
    public class EnemyData 
    {
        public GameObject        enemyAsset;    // オブジェクトアセット
        public int               appearNo;      // 登場No
        public BattleEnemyData   data;          // 敵データ
        /// <summary>
        /// Checked on defeat in OnTriggerEnter; when true, a drop item is created with dropRarity
        /// minus one.
        /// </summary>
        public bool              dropItemEnable;    // ドロップアイテム有り
        public int               dropRarity;	// デロップレアリティ
       	/// <summary>
       	/// Advanced step by step in LateUpdate and compared by ordinal in Update and
       	/// OnTriggerEnter.
       	/// </summary>
       	public EEnemyMode        enemyMode;     // 敵モード

        /// <summary>
        /// 敵データ
        /// </summary>
        /// <param name="no">敵No</param>
        /// <param name="ap">登場タイプ</param>
        public EnemyData(BattleEnemyData dt, EAppearType ap, bool diEnable, int rarity) 
        {
            // The asset starts null and is filled by SetAsset; the mode starts at eNon and becomes
            // eInit only when BattleEnemy.SetData runs.
            enemyAsset   = null;
            data         = dt;
            enemyMode    = EEnemyMode.eNon;
            appearNo     = 0;
            dropItemEnable   = diEnable;
            dropRarity       = rarity;
        }
        /// <summary>
        /// アセット設定
        /// </summary>
        /// <param name="asset"></param>
       	public void SetAsset(GameObject asset)
        {
            enemyAsset = asset;
        }
    }

    // 敵状態
    public enum EEnemyMode
    {
        eNon,       // なし
        eInit,      // 初期化
        eStart,     // 初期マスセット
        eAppear,    // 登場中
        eAppearWait,// 登場待ち
        eAppearEnd, // 登場終了
        eRun,       // 動作中
        eTimeOver,  // タイムオーバー中
        /// <summary>
        /// The order of these values matters: Update runs the AI only below eEnd, and
        /// OnTriggerEnter ignores hits at eEnd or later.
        /// </summary>
        eEnd,       // 終了
        eDone,      // 終わり
    }
    /// <summary>
    /// 登場タイプ
    /// </summary>
    public enum EAppearType
    {
        eNon = 0,   // 指定なし
        eNow,       // 現在ターン
        eNext,      // 次のターン
        eBoss,      // ボスターン
    };

    /// <summary>
    /// Rect is x, y, width, height, so this default spans x from -320 to 320 and y from -288 to
    /// 432.
    /// </summary>
    [DisplayName("敵行動範囲")]
    public Rect                     m_BoundRect = new Rect(-320, -288, 640, 720);   // 敵行動範囲

    [DisplayName("行動コントローラ")]
    public TransformController      m_TransCtrl;

    [DisplayName("敵コライダー")]
    public BattleEnemyCollider      m_EnemyCollider;

    [DisplayName("敵位置用Transform")]
    [SerializeField]
    private Transform               m_EnemyTransform;

    private BattleManager           m_Battle;           // バトルマネージャ.
    private BattleBulletManager     m_BulletManager;    // バレットマネージャ.
    private EnemyData               m_Data;             // 敵データ.
    private AI.AIControl            m_AICtrl;           // AIコントローラ.
    private BattleEnemyHpGaugeController m_HpGauge;     // HPゲージ.
    private AI.AICtrlAction         m_AIPresent;        // AIの状態.
    /// <summary>
    /// Stays false until Update first runs with data set and no pause or timer stop, so LateUpdate
    /// does nothing until then; nothing in this class resets it.
    /// </summary>
    private bool                    m_UpdateEnable;     // アップデート可.

    /// <summary>
    /// Horizontal scale of the UI root, read in Awake; GetBulletLocalPosition divides world offsets
    /// by it to get UI-local units.
    /// </summary>
    private float                   m_WorldScale = 1;   // ワールドのスケール.
    private bool                    m_MoveEnable = true; // 移動可能.
    /// <summary>
    /// When false, ordinary and special shots are dropped; an ordinary shot still goes through if
    /// it is requested with absoluteEnable.
    /// </summary>
    private bool                    m_BulletEnable = true; // 弾可能.

    private BattleSkillSequence[]   m_Attacks;          // 弾設定No
    private BattleSkillSequence     m_AttackSpecial;    // スペシャル弾設定No
    /// <summary>
    /// Parallel to m_Attacks: entry i is the collider child named bullet01, bullet02 and so on, or
    /// null when no child has that name.
    /// </summary>
    private Transform[]             m_TransBullets;      // バレット設置位置

    /// <summary>
    /// Battle game time at which the eAppear step may reveal the collider.
    /// </summary>
    private float                   m_WaitTimer;        // 待ち時間
    /// <summary>
    /// The collider's local position, captured at the moment the collider becomes active in
    /// eAppear.
    /// </summary>
    private Vector3                 m_FirstPos = Vector3.zero;  // 初期位置
    private BattleAnimation         m_AppearEffect;     // 出現エフェクト
    /// <summary>
    /// Local Y offset for heal popups, derived from the collider texture height in SetData.
    /// </summary>
    private float                   m_HealViewPosY;     // 回復表示位置Y軸.
    private bool                    m_FixDamageEnable;  // 固定ダメージ有り.
    private int                     m_FixDamage;        // 固定ダメージ.

    // スペシャルカウントダウン.
    private int                     m_SpecialCountEffectTime = 6;       // スペシャルエフェクト表示時間.
    /// <summary>
    /// SetData overwrites this and sets the effect time to one more; with 5, the warning effect and
    /// darkened background start 6 seconds before the special and the number popup starts 5 seconds
    /// before.
    /// </summary>
    private int                     m_SpecialCountDownMax = 5;          // スペシャルカウントダウン表示用秒数.
    /// <summary>
    /// The last whole second shown by the countdown. int.MaxValue means nothing is shown, so the
    /// next second that is shown always refreshes the popup.
    /// </summary>
    private int                     m_OldRestTime = int.MaxValue;       // スペシャル放出前の秒数.
    private BattleValuePopup        m_SpecialCountDownPopup;            // スペシャルカウントダウンポップアップ.
    [Serializable]
    public class IntervalData
    {
        /// <summary>
        /// One firing slot. A bulletNum of 0 means no shot limit, because CalcBullet only skips
        /// slots whose count has reached a nonzero bulletNum.
        /// </summary>
        public int          bulletNo;                       // バレットNo.
        public float        bulletTime;                     // バレットを放出する秒数.
        public int          bulletNum;                      // バレットを放出する最大数.
        public bool         attackEnable;                   // 弾丸を放出する.
        /// <summary>
        /// Compared with battleEnemyTime: a shot fires once battleEnemyTime passes this value, and
        /// the value then moves to the current time plus bulletTime.
        /// </summary>
        public float        nextBulletTime;                 // バレットを放出するゲーム時間.
        public int          bulletCount;                    // 放出したバレット数.
        public bool         targetEnable;                   // ターゲットを有効にする.
        /// <summary>
        /// Degrees about Z applied to a 1000-unit downward offset from the muzzle to get the aim
        /// point.
        /// </summary>
        public float        targetRot;                      // ターゲット角度.
        /// <summary>
        /// Set as soon as a warning effect is requested, so the effect and darkened background
        /// start only once per countdown.
        /// </summary>
        public bool         attackEffectEnable;             // エフェクト再生中.
        public VelveRix.ParticleEffectManager.EffectData   attackEffect;        // 再生エフェクト.
    };
    /// <summary>
    /// Sized to the attack list in SetData, so slot indexes match those of m_Attacks and
    /// m_TransBullets.
    /// </summary>
    private IntervalData[]     m_IntervalDatas;             // 射撃間隔.
    private IntervalData       m_IntervalSpecialData;       // スペシャルの射撃間隔.
    public bool moveEnable
    {
        set { m_MoveEnable = value; }
        get { return m_MoveEnable; }
    }
    public bool bulletEnable
    {
        set { m_BulletEnable = value; }
        get { return m_BulletEnable; }
    }
    public EnemyData data
    {
        get { return m_Data; }
    }
    public override void Awake()
    {
        // Marks this unit as an enemy for the shared BattleUnit code.
        m_UnitType = BattleType.EUnitType.eEnemy;

        // 最初のスケール値を求める.
        AppSceneBase scene = VelveRix.SceneManager.CurrentScene as AppSceneBase;
        // Without a scene or UI root the scale stays 1, so bullet positions are used unscaled.
        if (scene != null && scene.UIRoot != null)
        {
            m_WorldScale = scene.UIRoot.transform.localScale.x;
        }
    }
    /// <summary>
    /// 準備終了.
    /// </summary>
    public void SetData( BattleManager battle, BattleBulletManager bulletManager, EnemyData data,
        BattleSkillSequence[] attackList, BattleSkillSequence attackSpecial, AI.AIControl aiCtrl, BattleEnemyHpGaugeController hpGauge, int specialCountDownMax)
    {
        // m_Present must already hold HP values, because the gauge and the battle manager are
        // filled from it here. Update ignores the enemy until m_Data is assigned, and the method
        // ends by setting the mode to eInit.
        m_Battle = battle;
        m_BulletManager = bulletManager;
        m_Data = data;
        m_Attacks = attackList;
        m_AttackSpecial = attackSpecial;
        m_AICtrl = aiCtrl;
        m_HpGauge = hpGauge;
        m_SpecialCountDownMax = specialCountDownMax;
        // The effect lead is one second longer than the countdown, so the warning appears one
        // second before the first number.
        m_SpecialCountEffectTime = m_SpecialCountDownMax + 1;        
        
        // The collider forwards its trigger events to OnTriggerEnter. It stays inactive until the
        // eAppear step, so no hit can land before the enemy is shown.
        m_EnemyCollider.SetData(OnTriggerEnter);
        m_EnemyCollider.gameObject.SafeActive(false);

        UITexture[] texture = m_EnemyCollider.GetComponentsInChildren<UITexture>(true);
        if ((texture != null) && (texture.Length > 0))
        {
            // With a texture height of 200, the gauge offset is 100 and heal popups sit at -100 +
            // 30 = -70; without a texture, the fixed values 180 and -75 are used.
            m_HpGauge.SetData(m_Present.m_Hp, m_Present.m_HpMax, data.data.attribute, (float)texture[0].height / 2);
            m_HealViewPosY = -( (float)texture[0].height / 2) + 30;
        }
        else
        {
            m_HpGauge.SetData(m_Present.m_Hp, m_Present.m_HpMax, data.data.attribute, 180);
            m_HealViewPosY = -75;
        }

        m_Battle.SetEnemyHp(this, m_Present.m_Hp, m_Present.m_HpMax, 2f);
        // 敵の属性名表示
        m_Battle.m_Header.SetEnemyName(data.data.name, data.data.attribute);

        // バレット設置位置を探す
        m_TransBullets = new Transform[attackList.Length];
        if (m_EnemyCollider != null)
        {
            for(int i = 0; i < attackList.Length; i++)
            {
                // Two-digit padding means index 0 looks for bullet01 and index 9 for bullet10; an
                // unmatched name leaves null, which the getters below fall back from.
                m_TransBullets[i] = m_EnemyCollider.transform.Find("bullet" + (i+1).ToString("00"));
            }
        }

        // バレット射撃間隔のインスタンス.
        m_IntervalDatas = new IntervalData[attackList.Length];
        // Each slot starts with attackEnable false, so nothing fires until one of the SetAttack
        // interval methods arms it.
        for(int i = 0; i < m_IntervalDatas.Length; i++)
        {
             m_IntervalDatas[i] = new IntervalData();
        }
        // スペシャル射撃.
        m_IntervalSpecialData = new IntervalData();

        // 敵AIを設定.
        if (m_AICtrl != null)
        {
            // The AI state is created from the enemy's ai_id and stepped by Update on each frame
            // without a pause or timer stop.
            m_AIPresent = m_AICtrl.Create(m_Data.data.ai_id);
        }
        m_Data.enemyMode = EEnemyMode.eInit;
    }
    /// <summary>
    /// HP値を変更.
    /// </summary>
    /// <param name="_hp">HP値</param>
    /// <param name="_hpMax">HP最大値</param>
    /// <param name="_sec">迎合う時間</param>
    public void SetHp(float _hp, float _hpMax, float _sec)
    {
        m_HpGauge.SetHp(_hp, _hpMax, _sec);
    }

    public Transform GetTransform()
    {
        // LateUpdate keeps this collider transform aligned with m_EnemyTransform; heal popups are
        // parented to it.
        return m_EnemyCollider.transform;
    }

    /// <summary>
    /// バレット射出位置を取得
    /// </summary>
    /// <param name="bulletNo">バレットNo</param>
    /// <returns></returns>
    public Vector3 GetBulletLocalPosition(int bulletNo)
    {
        if(m_TransBullets != null && m_TransBullets.Length > bulletNo)
        {
            if (m_TransBullets[bulletNo] != null)
            {
                // Converts the marker's world offset from the enemy's parent into UI units: with a
                // world scale of 0.5, a 10-unit world offset becomes 20.
                return (m_TransBullets[bulletNo].position - base.transform.parent.position) * (1 / m_WorldScale);
            }
        }

        // 専用のバレット射出位置がない場合.
        if (m_EnemyCollider != null)
        {
            // Without a marker for this index, the collider's local position is used, and without
            // a collider, this object's own local position.
            return m_EnemyCollider.transform.localPosition;
        }
        return transform.localPosition;
    }

    /// <summary>
    /// バレット射出位置を取得
    /// </summary>
    /// <param name="bulletNo">バレットNo</param>
    /// <returns></returns>
    public Transform GetBulletTransform(int bulletNo)
    {
        if (m_TransBullets != null && m_TransBullets.Length > bulletNo)
        {
            if (m_TransBullets[bulletNo] != null)
            {
                // Without a marker for this index, the fallbacks are the bullet01 marker, then the
                // collider, then this object.
                return m_TransBullets[bulletNo];
            }
        }
        // 専用バレット射出位置がない場合.
        if (m_TransBullets.Length >0 && m_TransBullets[0] != null)
        {
            return m_TransBullets[0];
        }
        if (m_EnemyCollider != null)
        {
            return m_EnemyCollider.transform;
        }
        return transform;
    }
    /// <summary>
    /// 固定ダメージ情報を設定.
    /// </summary>
    /// <param name="enable">固定ダメージ有効.</param>
    /// <param name="value">固定ダメージ.</param>
    public void SetFixDamage(bool enable, int value)
    {
        // When enabled, OnTriggerEnter replaces each computed player-bullet damage with this
        // value, after the popup scale has been chosen from the computed damage.
        m_FixDamageEnable = enable;
        m_FixDamage = value;
    }
    /// <summary>
    /// 敵処理更新
    /// </summary>
    public void Update()
    {
        if (m_Data == null)
        {
            // Nothing runs until SetData supplies data.
            return;
        }

        // ポーズ中はアニメーションしない.
        if (m_Battle.isPause)
        {
            // A pause and a timer stop both freeze the transform controller and skip the AI. The
            // controller resumes on the first frame in which neither holds.
            m_TransCtrl.Pause();
            return;
        }

        // 時間停止中.
        if (m_Battle.IsStopTimer())
        {
            m_TransCtrl.Pause();
            return;
        }
        m_TransCtrl.Resume();

        m_UpdateEnable = true;

        // AI移動.
        if (m_Data.enemyMode < EEnemyMode.eEnd)
        {
            // The AI stops once the enemy reaches eEnd.
            if (m_AICtrl != null)
            {
                m_AICtrl.Run(m_AIPresent);
            }
        }
    }

    public override void LateUpdate()
    {
        // base.LateUpdate runs before m_HitEnable is cleared, so it still sees a hit recorded by
        // this frame's trigger events.
        base.LateUpdate();

        if (m_UpdateEnable == false)
        {
            return;
        }
        // Cleared every frame; SetHitCount sets it again when a player bullet lands.
        m_Present.m_HitEnable = false;

        // コライダー位置補正.
        m_EnemyCollider.transform.position = m_EnemyTransform.position;
        // The collider copies the position and rotation of the enemy position transform every
        // frame, so hits and bullet origins follow the moving enemy.
        m_EnemyCollider.transform.rotation = m_EnemyTransform.rotation;


        // アイテムスピード計算
        if (m_Present.m_SpeedCalcEnable)
        {
            // The speed rate is recomputed only when something sets m_SpeedCalcEnable, and the
            // flag is then consumed.
            m_TransCtrl.SetItemSpeedRate(m_Battle.CalcSpeedEnemy(0));
            m_Present.m_SpeedCalcEnable = false;
        }

        switch (m_Data.enemyMode)
        {
            case EEnemyMode.eInit:   // 初期化.
                // eInit lasts a single frame before the wait in eStart.
                m_Data.enemyMode = EEnemyMode.eStart;
                break;

            case EEnemyMode.eStart: // 初期化
                // 敵の準備が終わったか確認
                if (m_Battle.IsEnemyAppear() == false)
                {
                    // Stays in eStart until the battle manager reports that enemies may appear.
                    return;
                }
                {
                    // 敵出現演出再生
                    GameObject go = m_Battle.battleScene.CreateEnemyAppear( true );
                    go.transform.localPosition = m_EnemyCollider.transform.localPosition;
                    m_AppearEffect = go.GetComponent<BattleAnimation>();
                    // The collider is revealed 0.5 seconds of battle game time after the appear
                    // effect starts.
                    m_WaitTimer = m_Battle.battleGameTime + 0.5f;
                    m_Data.enemyMode = EEnemyMode.eAppear;
                    m_Battle.battleScene.WaitPlayVoiceEnemy(81);
                }
                break;
            case EEnemyMode.eAppear: // 登場中
                if (m_WaitTimer > m_Battle.battleGameTime)
                {
                    break;
                }
                m_FirstPos = m_EnemyCollider.transform.localPosition;
                m_EnemyCollider.gameObject.SafeActive(true);
                m_Data.enemyMode = EEnemyMode.eAppearWait;
                break;
            case EEnemyMode.eAppearWait: // 登場待ち.
                // Waits while the appear animation still reports playing; with no effect there is
                // no wait.
                if (m_AppearEffect != null && m_AppearEffect.CheckAnimator() == true)
                {
                    break;
                }
                // エフェクト削除.
                if( m_AppearEffect != null ) {
                    GameObject.Destroy( m_AppearEffect.gameObject );
                    m_AppearEffect = null;
                }

                m_Data.enemyMode = EEnemyMode.eAppearEnd;
                break;
            case EEnemyMode.eAppearEnd: // 登場演出終了.
                // eAppearEnd lasts a single frame before eRun.
                m_Data.enemyMode = EEnemyMode.eRun;
                break;

            // 動作終了待ち
            case EEnemyMode.eRun:   // 動作中.
                // Shots and the special countdown run only in eRun.
                CalcBullet();
                break;

            // 終了
            case EEnemyMode.eEnd:
                // OnTriggerEnter sets eEnd on defeat; CallEnd hides everything, and the object is
                // destroyed in the step that handles eDone.
                CallEnd();
                m_Data.enemyMode = EEnemyMode.eDone;
                break;

            case EEnemyMode.eDone:
                GameObject.Destroy(this.gameObject);
                break;
        }

    }

    // 終了処理
    private void CallEnd()
    {
        // Hides the enemy, the countdown popup, the special warning effect and the darkened
        // background, and clears every attack sequence that is set.
        gameObject.SafeActive(false);

        if (m_SpecialCountDownPopup != null)
        {
            m_SpecialCountDownPopup.gameObject.SafeActive(false);
        }

        if (m_IntervalSpecialData.attackEffect != null)
        {
            m_IntervalSpecialData.attackEffect.Stop();
        }
        m_IntervalSpecialData.attackEffectEnable = false;

        CloseEnemySpecialBG();

        foreach (var attack in m_Attacks)
        {
            if (attack != null)
            {
                attack.ClearAll();
            }
        }
    }

    /// <summary>
    /// ワールド初期位置を取得.
    /// </summary>
    /// <returns>ワールド初期位置.</returns>
    public Vector3 GetFirstPos()
    {
        return m_FirstPos;
    }

    /// <summary>
    /// 弾出現位置設定　角度で指定.
    /// </summary>
    /// <param name="rot">角度</param>
    public void SetAttack( int bulletNo, bool absoluteEnable = false )
    {
        // 弾生成.
        CreateAttack(bulletNo, absoluteEnable);
        // Public entry used by CalcBullet; absoluteEnable lets the shot through even when
        // bulletEnable is false.
        return;
    }
    /// <summary>
    /// 弾出現位置設定　位置で指定.
    /// </summary>
    /// <param name="pos">位置</param>
    public void SetAttackPos(int bulletNo, Vector3 pos, bool absoluteEnable = false )
    {
        // 弾生成.
        CreateAttackPos(bulletNo, pos, absoluteEnable);
        return;
    }
    /// <summary>
    /// 弾発射間隔を設定する.
    /// </summary>
    /// <param name="no">弾Index.</param>
    /// <param name="tm">設定間隔時間.</param>
    public void SetAttackInterval(int no, float tm, int num)
    {
        // Index no is also the marker and attack sequence index; indexes at or past the array
        // length are ignored.
        if (m_IntervalDatas.Length > no)
        {
            m_IntervalDatas[no].bulletNo = no;
            m_IntervalDatas[no].bulletTime = tm;
            m_IntervalDatas[no].bulletNum = num;
            // Arms the slot for untargeted shots and drops any effect handle from a previous use.
            m_IntervalDatas[no].attackEnable = true;
            m_IntervalDatas[no].attackEffectEnable = false;
            m_IntervalDatas[no].attackEffect = null;
            m_IntervalDatas[no].nextBulletTime = m_Battle.battleEnemyTime - 1.0f; // 1.0f秒前のショットを設定すると即打ちする or m_Battle.battleEnemyTime（設定した次の Update 内で打つ）
            m_IntervalDatas[no].bulletCount = 0;
            m_IntervalDatas[no].targetEnable = false;
            m_IntervalDatas[no].targetRot = 0.0f;
        }
    }

    /// <summary>
    /// 弾発射間隔を設定する.（対象指定あり）
    /// </summary>
    /// <param name="no">弾Index.</param>
    /// <param name="tm">設定間隔時間.</param>
    public void SetAttackPosInterval(int no, float tm, int num, float rot)
    {
        // Same as SetAttackInterval, except that the slot is marked targeted: CalcBullet aims each
        // shot rot degrees about Z from straight down.
        if (m_IntervalDatas.Length > no)
        {
            m_IntervalDatas[no].bulletNo = no;
            m_IntervalDatas[no].bulletTime = tm;
            m_IntervalDatas[no].bulletNum = num;
            m_IntervalDatas[no].attackEnable = true;
            m_IntervalDatas[no].attackEffectEnable = false;
            m_IntervalDatas[no].attackEffect = null;
            m_IntervalDatas[no].nextBulletTime = m_Battle.battleEnemyTime - 1.0f; // 1.0f秒前のショットを設定すると即打ちする or m_Battle.battleEnemyTime（設定した次の Update 内で打つ）
            m_IntervalDatas[no].bulletCount = 0;
            m_IntervalDatas[no].targetEnable = true;
            m_IntervalDatas[no].targetRot = rot;
        }
    }

    /// <summary>
    /// 弾射撃間隔を開放する.
    /// </summary>
    /// <param name="no">指定しない場合は全て開放する.</param>
    public void ClearAttackInterval(int no = -1)
    {
        // Any negative no clears every slot.
        if (no < 0)
        {
            for (int i = 0; i < m_IntervalDatas.Length; i++)
            {
                ClearAttackIntervalCore(i);
            }
        }
        else
        {
            ClearAttackIntervalCore(no);
        }
    }
    private void ClearAttackIntervalCore(int no )
    {
        // Out-of-range indexes are ignored. Clearing attackEnable also ends CalcBullet's loop at
        // this slot, so later slots stop firing too.
        if (m_IntervalDatas.Length > no)
        {
            m_IntervalDatas[no].bulletNo = 0;
            m_IntervalDatas[no].bulletTime = 0.0f;
            m_IntervalDatas[no].bulletNum = 0;
            m_IntervalDatas[no].attackEnable = false;
            m_IntervalDatas[no].attackEffectEnable = false;
            m_IntervalDatas[no].attackEffect = null;
            m_IntervalDatas[no].nextBulletTime = 0.0f;
            m_IntervalDatas[no].bulletCount = 0;
            m_IntervalDatas[no].targetEnable = false;
            m_IntervalDatas[no].targetRot = 0.0f;
        }
    }

    /// <summary>
    /// スペシャル弾発射間隔を設定する.
    /// </summary>
    /// <param name="tm">設定間隔時間.</param>
    public void SetAttackSpecialInterval(float tm, int num)
    {
        m_IntervalSpecialData.bulletNo = 0;
        m_IntervalSpecialData.bulletTime = tm;
        m_IntervalSpecialData.bulletNum = num;
        m_IntervalSpecialData.attackEnable = true;
        m_IntervalSpecialData.attackEffectEnable = false;
        m_IntervalSpecialData.attackEffect = null;
        // Reset so that the first countdown second always updates the popup and plays the sound.
        m_OldRestTime = int.MaxValue;
        m_IntervalSpecialData.nextBulletTime = m_Battle.battleEnemyTime + tm; // バトル開始直後に即打ちしないよう設定間隔後に放出する
        m_IntervalSpecialData.bulletCount = 0;
    }
    /// <summary>
    /// バレット射撃間隔を開放する.
    /// </summary>
    /// <param name="no">バレットインデックス</param>
    public void ClearAttackSpecialInterval()
    {
        // スペシャルエフェクトの再生の停止を指示.
        if (m_IntervalSpecialData.attackEffect != null)
        {
            // Only asks the effect to stop; this method also disarms the special and removes the
            // countdown popup and the darkened background.
            m_IntervalSpecialData.attackEffect.Stop();
        }
        m_IntervalSpecialData.bulletNo = 0;
        m_IntervalSpecialData.bulletTime = 0.0f;
        m_IntervalSpecialData.bulletNum = 0;
        m_IntervalSpecialData.attackEnable = false;
        m_IntervalSpecialData.attackEffectEnable = false;
        m_IntervalSpecialData.attackEffect = null;
        m_IntervalSpecialData.nextBulletTime = 0.0f;
        m_IntervalSpecialData.bulletCount = 0;

        if (m_SpecialCountDownPopup != null)
        {
            m_SpecialCountDownPopup.gameObject.SafeActive(false);
        }
        CloseEnemySpecialBG();
    }

    /// <summary>
    /// スペシャル弾発射間隔をリセットして当初残っている秒数からスペシャル発動を再開する。
    /// </summary>
    public void ResetAttackSpecialInterval()
    {
        // スペシャルエフェクトの再生の停止を指示.
        if (m_IntervalSpecialData.attackEffect != null)
        {
            // StopImmediate cuts the effect off at once. If the special is armed, its timer
            // restarts a full bulletTime from now; a disarmed special stays disarmed.
            m_IntervalSpecialData.attackEffect.StopImmediate();
        }

        m_IntervalSpecialData.attackEffect = null;
        m_IntervalSpecialData.attackEffectEnable = false;

        if (m_IntervalSpecialData.attackEnable == true)
        {
            m_IntervalSpecialData.nextBulletTime = m_Battle.battleEnemyTime + m_IntervalSpecialData.bulletTime;
            m_OldRestTime = int.MaxValue;
        }

        if (m_SpecialCountDownPopup != null)
        {
            m_SpecialCountDownPopup.gameObject.SafeActive(false);
        }
        CloseEnemySpecialBG();
    }

    private void CalcBullet()
    {
        // Slots are read in order, and the loop ends at the first disarmed slot. Armed slots
        // therefore fire only when every slot before them is armed.
        for( int i = 0; i < m_IntervalDatas.Length; i++)
        {
            // 残りのインターバルが有効でなければ抜ける
            if( m_IntervalDatas[i].attackEnable == false)
            {
                break;
            }
            // A bulletNum of 0 means unlimited; otherwise a slot that has fired bulletNum times is
            // skipped but stays armed.
            if( m_IntervalDatas[i].bulletNum != 0 && m_IntervalDatas[i].bulletCount >= m_IntervalDatas[i].bulletNum)
            {
                continue;
            }
            // 射撃時間を越えたのか.
            if ( m_IntervalDatas[i].nextBulletTime < m_Battle.battleEnemyTime)
            {
                if( m_IntervalDatas[i].targetEnable )
                {
                    // 指定位置射撃.
                    Quaternion turnRot = Quaternion.Euler(0f, 0f, m_IntervalDatas[i].targetRot);
                    // With rot 0, the target is 1000 units straight below the muzzle; with rot 90,
                    // the offset turns to (1000, 0, 0).
                    Vector3 pos = GetBulletLocalPosition(m_IntervalDatas[i].bulletNo) + turnRot * new Vector3(0f, -1000f, 0f);
                    SetAttackPos(m_IntervalDatas[i].bulletNo, pos); // 追尾を想定しているので絶対座標指定なし.
                }
                else
                {
                    SetAttack(m_IntervalDatas[i].bulletNo ); // 追尾を想定しているので絶対座標指定なし.
                }

                // The next shot is scheduled from the current time, not from the previous
                // schedule, so a late frame pushes the following shots back.
                m_IntervalDatas[i].nextBulletTime = m_Battle.battleEnemyTime + m_IntervalDatas[i].bulletTime;
                m_IntervalDatas[i].bulletCount++;
            }
        }

        // スペシャルの射撃間隔が有効であれば処理する.
        if (m_IntervalSpecialData.attackEnable)
        {
            // Seconds left until the special fires. It can be negative on the frame that fires it.
            float rest = m_IntervalSpecialData.nextBulletTime - m_Battle.battleEnemyTime;
            // スペシャルエフェクトを再生する
            if (rest < m_SpecialCountEffectTime && m_IntervalSpecialData.attackEffectEnable == false)
            {
                // The effect handle arrives through the callback, so a stop request is only
                // possible once the callback has stored it.
                m_Battle.m_EffectManager.CreateEffect("ef_btl_EnemyAttackReady_01", m_Battle.battleScene.BGPanel.transform, Vector3.zero, Quaternion.identity,
                       (VelveRix.ParticleEffectManager.EffectData effectData) =>
                       {
                           m_IntervalSpecialData.attackEffect = effectData;
                       });

                m_IntervalSpecialData.attackEffectEnable = true;

                // 背景を黒くする
                OpenEnemySpecialBG();
            }

            // スペシャルカウントダウン
            if (rest < m_SpecialCountDownMax)
            {
                if (m_SpecialCountDownPopup == null)
                {
                    // Created on first use and reused for later countdowns.
                    m_SpecialCountDownPopup = CreateEnemySpecialCount();
                }
                m_SpecialCountDownPopup.gameObject.SafeActive(true);
                // With rest at 3.7, sec is 3 and the popup reads 4. With a max of 5, the color
                // value is 1 - 3/4 = 0.25; it is 0 while 5 is shown and 1 while 1 is shown.
                int sec = (int)rest;

                if (m_OldRestTime != sec)
                {
                    m_SpecialCountDownPopup.SetData(((int)rest + 1).ToString());
                    m_SpecialCountDownPopup.SetColor(1.0f - (float)sec / (m_SpecialCountDownMax - 1)); // （残り時間が） m_SpecialCountDownMax 秒 から 1秒 までの範囲で 0.0f ～ 1.0f として色を変える。
                    // The text, color and sound update only when the whole second changes.
                    VelveRix.SEPlayer.Play("SE_SE_0068");
                }
                m_OldRestTime = (int)rest;
            }
            else
            {
                // Outside the countdown window, the popup hides and the stored second resets, so
                // the next countdown starts fresh.
                m_OldRestTime = int.MaxValue;
                if (m_SpecialCountDownPopup != null)
                {
                    m_SpecialCountDownPopup.gameObject.SafeActive(false);
                }
            }

            // スペシャルを吐き出す
            if (m_IntervalSpecialData.nextBulletTime < m_Battle.battleEnemyTime)
            {
                // Fires the special, schedules the next one a full bulletTime later, and ends the
                // warning effect and darkened background.
                CreateAttackSpacial();
                m_IntervalSpecialData.nextBulletTime = m_Battle.battleEnemyTime + m_IntervalSpecialData.bulletTime;
                m_IntervalSpecialData.bulletCount++;

                // スペシャルエフェクトの再生の停止を指示.
                if (m_IntervalSpecialData.attackEffect != null)
                {
                    m_IntervalSpecialData.attackEffect.Stop();
                }
                m_IntervalSpecialData.attackEffect = null;
                m_IntervalSpecialData.attackEffectEnable = false;

                // 背景の黒を戻す
                CloseEnemySpecialBG();
            }
        }
        // スペシャルカウントダウン表示中なら非表示に
        else if (m_SpecialCountDownPopup != null)
        {
            // When no special is armed, a leftover countdown popup is hidden.
            m_SpecialCountDownPopup.gameObject.SafeActive(false);
        }
    }

    /// <summary>
    /// スペシャルカウントダウンポップアップを作る.
    /// </summary>
    BattleValuePopup CreateEnemySpecialCount()
    {
        BattleValuePopup m_Popup = m_Battle.battleScene.CreateEnemySpecialCount(m_Battle.battleScene.BGPanel.transform);
        return m_Popup;
    }

    /// <summary>
    /// 敵のスペシャル暗くする為の黒背景を開ける.
    /// </summary>
    private void OpenEnemySpecialBG()
    {
        m_Battle.battleScene.OpenEnemySpecialBG(m_Battle.battleScene.BGPanel.transform);
    }

    /// <summary>
    /// 敵のスペシャル暗くする為の黒背景を閉じる.
    /// </summary>
    private void CloseEnemySpecialBG()
    {
        m_Battle.battleScene.CloseEnemySpecialBG();
    }

    /// <summary>
    /// 攻撃情報を作る.
    /// </summary>
    /// <param name="bulletNo">設定No</param>
    private void CreateAttack(int bulletNo, bool absoluteEnable = false)
    {
        CreateAttackCore(bulletNo, false, Vector3.zero, absoluteEnable);
    }
    private void CreateAttackPos(int bulletNo, Vector3 pos, bool absoluteEnable = false)
    {
        CreateAttackCore(bulletNo, true, pos, absoluteEnable);
    }
    private void CreateAttackCore(int bulletNo, bool aiEnable, Vector3 pos, bool absoluteEnable = false )
    {
        // Dropped when bullets are disabled, unless absoluteEnable overrides that; the attack
        // counter does not move in that case.
        if (m_BulletEnable == false && absoluteEnable == false)
        {
            return;
        }

        // aiEnable marks the path with a target position, and pos carries that target. The origin
        // is the collider's local position under the enemy bullet parent.
        BattleBullet.StatusData status = new BattleBullet.StatusData(m_Present.m_AttackCount, this, 0, bulletNo, m_BulletManager.enemyParent, m_EnemyCollider.transform.localPosition, 0, null, 0, 0, 1f, null, false, pos, aiEnable, false);

        if (m_Attacks != null && m_Attacks.Length > bulletNo && m_Attacks[bulletNo] != null)
        {
            // The aria phase returns the id that the fire phase must reuse, and only the fire
            // phase receives CallAttack as its callback.
            int createID = -1;
            createID = m_Attacks[bulletNo].Play(createID, BattleSkillSequence.ETimingType.eAria, status, 0, null, null, null);
            m_Attacks[bulletNo].Play(createID, BattleSkillSequence.ETimingType.eFire, status, 0, CallAttack, null, null);
        }

        // The counter and attack time advance even when bulletNo has no sequence.
        m_Present.m_AttackCount++;
        m_Present.m_AttackTime = m_Battle.battleEnemyTime;
    }

    /// <summary>
    /// 敵の弾発射を処理する
    /// </summary>
    private void CreateAttackSpacial()
    {
        // SetAttack/SetAttackPos 経由ではないようなので移動停止のタイミングによりバレットが出る。
        // 有効にするのは、ここ。
        if (m_BulletEnable == false)
        {
            return;
        }

        //敵の位置情報構築
        BattleBullet.StatusData status = new BattleBullet.StatusData(m_Present.m_AttackCount, this, 0, 0, m_BulletManager.enemyParent, m_EnemyCollider.transform.localPosition,0, 
            null, 0, 0, 1f, null, false, Vector3.zero, false, false );

        // Uses bullet number 0 in the status, with no target position and no absoluteEnable
        // override.
        if (m_AttackSpecial != null)
        {
            // 静止状態で発射
            int createID = -1;
            createID = m_AttackSpecial.Play(createID, BattleSkillSequence.ETimingType.eAria, status, 0, null, null, null);
            m_AttackSpecial.Play(createID, BattleSkillSequence.ETimingType.eFire, status, 0, CallAttack, null, null);
        }
        
        m_Present.m_AttackCount++;
        m_Present.m_AttackTime = m_Battle.battleEnemyTime;
    }

    /// <summary>
    /// 弾を発射する
    /// </summary>
    /// <param name="_effect"></param>
    public void CallAttack(BattleBullet.StatusData status, BattleBullet.PresentData present) 
    {
        // 敵の弾発射のコールバック.


        if (present.m_HitEffectEnable == true)
        {
            // With m_HitEffectEnable, the damage to the player is computed from this enemy and
            // shown directly. Otherwise the attack's trait is cleared, checked again and stored in
            // the status, enemy buffs are rebuilt, and CalcDirectHeal runs.
            VelveRix.DWDebug.Log("必中攻撃！！！");
            int damage = (int)m_Battle.CalcMagicDamagePlayer(this);
            m_Battle.m_PlayerManager.SetDamagePopup(damage);
        }
        else
        {
            // The trait id is read from the attack sequence at the status bullet number.
            m_Battle.m_EnemyManager.m_TraitManager.ClearSkill(BattleTraitManager.ESkillKind.eEnemy, m_Attacks[status.m_BulletNo].traitId);
            status.SetTrait(m_Attacks[status.m_BulletNo].traitId, m_Battle.m_EnemyManager.m_TraitManager.Check(m_Attacks[status.m_BulletNo].traitId, BattleTraitManager.ESkillKind.eEnemy, status.m_No, status.m_AttackId, status.m_AttrEnergyNums));

            // スキルダメージを消す
            m_Battle.m_EnemyManager.m_TraitManager.ClearBuff(BattleTraitManager.ESkillKind.eEnemy);
            // スキル発動											
            m_Battle.m_EnemyManager.m_TraitManager.CalcBuff(BattleTraitManager.ESkillKind.eEnemy, false, false, null, 0);


            // 棘の様な敵からプレイヤーへの反射ダメージ
            m_Battle.m_EnemyManager.m_TraitManager.CalcDirectHeal(status.m_AttackId);
        }
    }


    /// <summary>
    /// ダメージポップアップを表示.
    /// </summary>
    /// <param name="attribute">属性.</param>
    /// <param name="damage">弱点.</param>
    public void SetDamagePopup(int attribute, int damage)
    {
        float scale = 1;
        // Big hits get a larger popup: with HpMax 1000 and a rate of 0.1, damage of 100 or more
        // uses m_BattleBigDamageViewSize.
        if (damage >= (int)(m_Present.m_HpMax * m_Battle.m_BattleBigDamageRate))
        {
            scale = m_Battle.m_BattleBigDamageViewSize;
        }

        // Shown 75 units above the collider.
        m_Battle.battleScene.CreateDamageEnemyPopup(attribute, damage, m_EnemyCollider.transform.localPosition + new Vector3(0, 75f, 0f), scale, m_Battle.m_ParentUIGame.transform);

        // HP changes through SetDamage before the new value is sent to the battle manager.
        SetDamage(damage);
        m_Battle.SetEnemyHp(this, m_Present.m_Hp, m_Present.m_HpMax, 2f);
    }

    /// <summary>
    /// HP回復.
    /// </summary>
    public void AddHealValue()
    {
        // The popup shows the full heal, but HP is capped: 900 of 1000 healed by 250 ends at 1000
        // while the popup shows 250.
        int heal = (int)m_Battle.CalcHealEnemy();

        float scale = 1;
        m_Battle.battleScene.CreateHealEnemyPopup(heal, new Vector3(0, m_HealViewPosY, 0), scale, GetTransform());

        m_Present.m_Hp += heal;
        if (m_Present.m_Hp > m_Present.m_HpMax)
        {
            m_Present.m_Hp = m_Present.m_HpMax;
        }
        m_Battle.SetEnemyHp(this, m_Present.m_Hp, m_Present.m_HpMax, 2f);
    }
    /// <summary>
    /// 固定値でHPを回復.
    /// </summary>
    /// <param name="heal">回復値</param>
    public void AddHealFix(int heal)
    {
        float scale = 1;
        // Same as AddHealValue, but the amount comes from the caller instead of the battle
        // manager.
        m_Battle.battleScene.CreateHealEnemyPopup(heal, new Vector3(0, m_HealViewPosY, 0), scale, GetTransform());

        m_Present.m_Hp += heal;
        if (m_Present.m_Hp > m_Present.m_HpMax)
        {
            m_Present.m_Hp = m_Present.m_HpMax;
        }
        m_Battle.SetEnemyHp(this, m_Present.m_Hp, m_Present.m_HpMax, 2f);
    }

    /// <summary>
    /// コライダーが接触した.
    /// </summary>
    /// <param name="other">コライダー.</param>
    private void OnTriggerEnter(Collider other)
    {
        // 実行中でなければダメージ処理しない.
        if( m_Data.enemyMode >= EEnemyMode.eEnd)
        {
            // Hits at eEnd or later are ignored, so a defeated enemy takes no more damage and
            // spawns no more drops.
            return;
        }

        // Only objects tagged BulletPlayer are handled.
        if (other.gameObject.CompareTag("BulletPlayer"))	// プレイヤーの弾
        {
            // 弾のステータス情報取得.
            BattleBullet bullet = m_Battle.SearchBattleBullet(other.gameObject);

            // プレイヤーの攻撃後に反応するトラブルシュート.
            if (m_Battle.m_PlayerManager.m_TraitManager != null)
            {
                // Player traits react to the bullet before the damage is calculated.
                m_Battle.m_PlayerManager.m_TraitManager.CalcDirectDamage(bullet);
            }

            int damage = (int)m_Battle.CalcDamageEnemy(bullet, bullet.status.m_SkillDirectEnable);

            float fScale = 1;
            if (damage >= (int)(m_Present.m_HpMax * m_Battle.m_BattleBigDamageRate))
            {
                fScale = m_Battle.m_BattleBigDamageViewSize;
            }

            // 弱点判定.
            var weak = m_Battle.GetAttributeWeak(m_Present.m_Attribute, m_Battle.m_PlayerManager.unitList[bullet.status.m_No].Attribute, 1);
            // A negative weakness value swaps in the weak-hit scale, or the weak-and-big scale
            // when the big-damage scale was already chosen.
            if (weak < 0)
            {
                if (fScale <= 1.0f)
                {
                    fScale = m_Battle.m_BattleWeakDamageViewSize;
                }
                else
                {
                    fScale = m_Battle.m_BattleWeakBigDamageViewSize;
                }
            }

            if( m_FixDamageEnable == true )
            {
                // Applied after the scale is chosen, so the popup size still reflects the computed
                // damage.
                damage = m_FixDamage;
            }

            m_Battle.battleScene.CreateDamageEnemyPopup(bullet.status.attribute, damage, m_EnemyCollider.transform.localPosition + new Vector3(0, 75f, 0f), fScale, m_Battle.m_ParentUIGame.transform);

            SetDamage(damage);
            m_Battle.SetEnemyHp(this, m_Present.m_Hp, m_Present.m_HpMax, 2f);

            // 衝突エフェクト発射.
            bullet.present.m_Sequence.Play(bullet.present.m_CreateID, BattleSkillSequence.ETimingType.eImpact, bullet.status, 0f, null, bullet, null);

            VelveRix.SEPlayer.Play("SE_SE_0010");

            SetHitCount(damage, bullet.status.attribute, bullet.status.category);

            // The bullet stops after its impact sequence has been played.
            bullet.Stop();

            // 撃破？
            if (m_Present.m_Hp <= 0)
            {
                // 撃破エフェクト.
                m_Battle.m_EffectManager.CreateEffect("ef_btl_Death_01", m_Battle.m_EffectManager.uiParent.transform, m_EnemyCollider.transform.localPosition, Quaternion.identity, null);

                // Each extra reward spawns one second later than the one before. An event-quest
                // enemy with both point kinds gets delays 0, 1 and 2, and the last delay becomes
                // the dead wait time.
                float fDropTime = 0;
                if (m_Data.dropItemEnable == true)
                {
                    // ドロップアイテム生成
                    m_Battle.CreateEnemyDropItem(m_EnemyCollider.transform.localPosition, m_Battle.GetEnemyDropPosition(), fDropTime, m_Data.dropRarity - 1);
                }

                // Tutorial battles skip ranking points and the dead wait time.
                if (!m_Battle.battleScene.tutorialEnable)
                {
                    // イベントの敵の場合はランキングポイントを獲得.
                    if (m_Battle.battleData.battleData.quest_type == 4 && m_Data.data.ranking_event_point != 0)
                    {
                        fDropTime += 1;
                        m_Battle.CreateEventRankingPoint(m_Data.data.ranking_event_point, m_EnemyCollider.transform.localPosition, m_Battle.GetEnemyDropPosition(), fDropTime);
                    }

                    // ランキングアイテム生成
                    if (m_Data.data.short_ranking_point != 0)
                    {
                        fDropTime += 1;
                        m_Battle.Create30RankingPoint(m_Data.data.short_ranking_point, m_EnemyCollider.transform.localPosition, m_Battle.GetEnemyDropPosition(), fDropTime);
                    }

                    m_Battle.SetEnemyDeadWaitTime(fDropTime);
                }

                // Setting eEnd lets LateUpdate run CallEnd on its next pass.
                m_Data.enemyMode = EEnemyMode.eEnd;
            }

            if (m_Battle.m_PlayerManager.m_TraitManager != null)
            {
                // Bullets from direct skills rebuild player buffs with beforeEnable false. Normal
                // and leader kinds are both cleared, then recalculated for the unit that fired.
                bool beforeEnable = true;
                // 炎花.
                if (bullet.status.m_SkillDirectEnable == true)
                {
                    beforeEnable = false;
                }

                // スキル攻撃後発動
                m_Battle.m_PlayerManager.m_TraitManager.ClearBuff(BattleTraitManager.ESkillKind.eNormal);
                m_Battle.m_PlayerManager.m_TraitManager.ClearBuff(BattleTraitManager.ESkillKind.eLeader);
                m_Battle.m_PlayerManager.m_TraitManager.CalcBuff(BattleTraitManager.ESkillKind.eNormal, beforeEnable, false, m_Battle.m_PlayerManager, bullet.status.m_No);
                m_Battle.m_PlayerManager.m_TraitManager.CalcBuff(BattleTraitManager.ESkillKind.eLeader, beforeEnable, false, m_Battle.m_PlayerManager, bullet.status.m_No);
            }
        }
    }

    /// <summary>
    /// 命中情報を設定.
    /// </summary>
    /// <param name="damage">ダメージ値.</param>
    /// <param name="attribute">攻撃の属性.</param>
    /// <param name="category">攻撃のカテゴリー.</param>
    private void SetHitCount(int damage, int attribute, int category)
    {
        // Battle-wide result totals and this unit's hit state are updated together, on every hit.
        m_Battle.resultData.hit_count++;
        if (m_Battle.resultData.max_damage < damage)
        {
            m_Battle.resultData.max_damage = damage;
        }
        // The minimum values only move when a smaller damage arrives, so their starting values
        // decide how the first hit is recorded.
        if (m_Battle.resultData.min_damage > damage)
        {
            m_Battle.resultData.min_damage = damage;
        }
        if (m_Battle.resultData.one_coin_max_damage < damage)
        {
            m_Battle.resultData.one_coin_max_damage = damage;
        }
        if (m_Battle.resultData.one_coin_min_damage > damage)
        {
            m_Battle.resultData.one_coin_min_damage = damage;
        }

        m_Battle.resultData.total_damage += damage;

        m_Present.m_HitCount++;
        m_Present.m_DamageValue += damage;
        // The ratio of this single hit's damage to max HP, so 250 of 1000 gives 0.25; it is not a
        // running total.
        m_Present.m_HitRate = (float)damage / (float)m_Present.m_HpMax;
        m_Present.m_HitAttribute = attribute;
        m_Present.m_HitCategory = category;
        m_Present.m_HitEnable = true;
    }
}
