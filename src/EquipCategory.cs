/// <summary>
/// マスタで装備品の種類を表す番号
/// </summary>
public class EquipCategory
{
    /// <summary>
    /// The hundreds digit matches the ItemCategory equipment slot: 1 weapon, 2 protector, 3
    /// accessory.
    /// </summary>
    public const int NOTHING = 0;
    public const int WEAPON_SHORT_SWORD = 101;//足軽の武器
    public const int WEAPON_SWORD = 102;//剣豪の武器
    public const int WEAPON_JAPANESE_SWORD = 103;//太刀の武器
    public const int WEAPON_GUN = 104;//繰銃の種類
    public const int WEAPON_ROD = 105;//棍棒の種類
    public const int WEAPON_BOOK = 106;//書物の種類

    public const int PROTECTOR_CLOTHES = 201;//服の種類
    public const int PROTECTOR_HAT = 202;//烏帽子
    public const int PROTECTOR_KABUTO = 203;//兜
    public const int PROTECTOR_ARMOR = 204;//鎧
    public const int PROTECTOR_ROBE = 205;//着物
    public const int PROTECTOR_SHIELD = 206;//まほう

    /// <summary>
    /// Accessories have only this single category.
    /// </summary>
    public const int ACCESSORY = 301;		//秘術
}
