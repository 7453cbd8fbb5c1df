namespace BattleType
{
    //==========================================================================
    // 定義
    //==========================================================================

    /// <summary>
    /// デブリ
    /// </summary>
    public struct Debris
    {
        public const int MAX_DEBRIS = 4;
    };

    /// <summary>
    /// 飛来物の出現方法
    /// </summary>
    public enum EAppear
    {
        /// <summary>
        /// eNon is 0, so an unset appearance field means no method is given.
        /// </summary>
        eNon,       // 指定なし
        eNormal,    // 通常:インターバルで出現する
        eSame,      // 全く同じ:直前と同じ出現方法で出現する
        eAI         // AI:AIで決める
    };

    /// <summary>
    /// カウントの種類
    /// </summary>
    public enum ECountType
    {
        eDown,  // 減っていく
        eUp,    // 増えていく
    };

    public enum EGridAttribute
    {
        eBlank = 0, // 何もない、空
        eFire,
        eWater,
        eGrass,
        eLight,
        eDarkness,
        eRecovery,
        eDebris1,
        eDebris2,
        eDebrisMine,
        eDebrisRotaryBlade,

        /// <summary>
        /// eDebrisEnd is 11, one past eDebrisRotaryBlade at 10, so it equals the count of
        /// attributes from eBlank onward. New attributes must go above it to keep that count right.
        /// </summary>
        eDebrisEnd,//デブリがなくなったところまで
        /// <summary>
        /// eEMax is an alias rather than a new member: it equals eDebrisEnd and compares equal to
        /// it.
        /// </summary>
        eEMax = eDebrisEnd,// 終わり
    }

    /// <summary>
    /// ダメージの種類
    /// </summary>
    public enum EHit
    {
        eDamage, // 与ダメージ
        eHeal    // 回復
    }

    public enum EResult
    {
        eNon,
        eWin,
        eLose
    }

    /// <summary>
    /// ターゲット位置の種類
    /// </summary>
    public enum ETargetPosNo
    {
        eFirstPos,
        eCenter,
        eGrid,
        eSDPlayer,
        eLine,
    };

    /// <summary>
    /// タイミング
    /// </summary>
    public enum ETiming
    {
        eNon,//指定なし
        eLine,//直線、直接
        eLineEnd,//管理(本体)終了時
        eLineCancel,//管理(本体)キャンセル時

    };

    public enum ETransType
    {
        eLocal,	// 方向をそのまま使う
        eWorld,	// グローバルからの方向にして使う
        eScroll,// スクロール方向で使う
    };

    /// <summary>
    /// ユニットのタイプ
    /// </summary>
    public enum EUnitType
    {
        [DisplayName("その他")]eNone,
        [DisplayName("プレイヤー")]ePlayer,
        [DisplayName("エネミー")]eEnemy
    }

    /// <summary>
    /// 定数
    /// </summary>
    public struct Fixed
    {
        // 時間の計算
        public const float TIME_FIXED = 10000.0f;
        // 回転値計算
        public const float ROT_FIXED = 10000.0f;
        // レート値
        public const float RATE_FIXED = 10000.0f;
        /// <summary>
        /// SPEED_FIXED uses the same 10000 as the others. AI.Fixed has no counterpart for it.
        /// </summary>
        public const float SPEED_FIXED = 10000.0f;
    }

    /// <summary>
    /// どちらか
    /// </summary>
    public enum LR
    {
        eLeft,
        eRight,
        /// <summary>
        /// eCenter comes last at 2, which keeps eLeft at 0 and eRight at 1.
        /// </summary>
        eCenter, // センター
    }
}
