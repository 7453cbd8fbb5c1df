/// <summary>
/// アイテム関連
/// solution/cs_maps/masterdata_list/constant.csv
/// のkeyと対応
/// </summary>
public class ItemConst
{
    /// <summary>
    /// 資金ID
    /// </summary>
    public static int GAME_MONEY_ITEM_ID { get { return MasterDataManager.GetConstantMaster<int>(ConstantNameType.GAME_MONEY_ITEM_ID); } }
}
