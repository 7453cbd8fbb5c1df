/// <summary>
/// 編成関連
/// </summary>
public class PartyConst
{
    /// <summary>
    /// 1編成あたりの最大ユニット数
    /// </summary>
    public const int UNIT_PER_PARTY = 5;

    /// <summary>
    /// 編成数の最大値
    /// </summary>
    public static int MAX_PARTY_NUM { get { return MasterDataManager.GetConstantMaster<int>(ConstantNameType.PARTY_NUM_MAX); } }

    /// <summary>
    /// 編成名の最大文字数
    /// </summary>
    public const int MAX_PARTY_NAME_LENGTH = 10;
}
