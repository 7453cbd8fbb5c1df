/// <summary>
/// 装備関連
/// </summary>
public class EquipConst
{
    /// <summary>
    /// Starting levels; equipment begins at level 1, and so do its skills.
    /// </summary>
    public const int DEFAULT_LEVEL = 1;
    public const int DEFAULT_SKILL_LEVEL = 1;

    /// <summary>
    /// 売却した時にアラートを表示するレアリティの値。
    /// この値「以上」が警告対象になる
    /// </summary>
    public const int SELL_CAUTION_RARITY = 3;

    /// <summary>
    /// 強化した時にアラートを表示するレアリティの値。
    /// この値「以上」が警告対象になる
    /// </summary>
    public const int REINFORCE_CAUTION_RARITY = 3;
    
    /// <summary>
    /// ガチャで高レアと判定する値。
    /// この値「以上」が高レアリティになる
    /// </summary>
    public const int GACHA_HIGH_RARITY = 4;
}
