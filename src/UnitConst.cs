/// <summary>
/// ユニット関連
/// </summary>
public class UnitConst
{
    /// <summary>
    /// 装備最大数
    /// </summary>
    public const int MAX_EQUIP_NUM = 3;

    /// <summary>
    /// ユニットの最低レベル
    /// </summary>
    public const int DEFAULT_LEVEL = 1;

    /// <summary>
    /// ユニットの親密度の最低レベル
    /// </summary>
    public const int DEFAULT_CLOSENESS_LEVEL = 1;
}
