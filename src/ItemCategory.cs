/// <summary>
/// マスタでアイテムの種類を表す番号
/// </summary>
public class ItemCategory
{
    /// <summary>
    /// Categories are grouped by hundreds: 1xx money and points, 2xx stones, 3xx items and
    /// materials, 4xx units, 5xx equipment.
    /// </summary>
    public const int NOTHING = 0;

    /// <summary>
    /// Paid and free variants use neighbouring numbers, charge first.
    /// </summary>
    public const int GMONEY_CHARGE = 101;	//有償資金
    public const int GMONEY_FREE = 102;		//無償資金
    public const int FRIEND_POINT = 103;	//友好ポイント
    public const int FMONEY_CHARGE = 104;	//有償天下普請金
    public const int FMONEY_FREE = 105;		//無償天下普請金
    public const int BANK_POINT = 106;		//屋台寄付ポイント

    /// <summary>
    /// Matches RuntimeData's ChargeVMoney and FreeVMoney split.
    /// </summary>
    public const int VMONEY_CHARGE = 201;	//有償石
    public const int VMONEY_FREE = 202;		//無償石

    public const int EXPENDABLE_MOMENT = 301;	//消費アイテム1（瞬間効果）
    public const int EXPENDABLE = 302;		//消費アイテム2（一定期間効果）

    public const int GACHA_TICKET = 303;	//ガチャ引き換え/改宗チケット
    public const int GROWTH_MATERIAL = 304;	//guild_expendable_item_typeの成長素材コード
    public const int LIMITBREAK_MATERIAL = 305;	//guild_expendable_item_typeの上限突破素材コード
    public const int EVOLUTION_MATERIAL = 306;	//guild_expendable_item_typeの進化素材コード

    public const int UNIT = 401;			//武将

    public const int WEAPON = 501;			//武器
    public const int PROTECTOR = 502;		//防具
    public const int ACCESSORY = 503;		//秘術
}
