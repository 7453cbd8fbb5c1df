/// <summary>
/// 表示できる最大数
/// ダイアログ表示できる最大数([上限を超えた]というダイアログに表示できる最大数など)
/// </summary>
public class DisplayMaxConst 
{
    /// <summary>
    /// アイテム数
    /// </summary>
    public const int ITEM_INVENTORY_MAX_NUM = 9999;

    /// <summary>
    /// 武将の内政値
    /// </summary>
    public const int UNIT_FRIENDSHIP_POPUP_MAX_NUM = 99999;
}
