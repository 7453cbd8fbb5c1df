/// <summary>
/// マスタでガチャの種類を表す番号
/// </summary>
public class GachaType
{
    /// <summary>
    /// ガチャなし
    /// 例えばgacha_powder_exchange_itemのItem検索用に、-1だとエラーで、0だとガチャなしで引けそうな気がした。
    /// </summary>
    public const int NOTHING = 0;	// 通常の0の値で判定している処があるのでこのままで。

    /// <summary>
    /// チュートリアルガチャ
    /// </summary>
    public const int TUTORIAL = 1;

    /// <summary>
    /// 通常ガチャ（無料）
    /// </summary>
    public const int REGULAR_FREE = 2;

    /// <summary>
    /// 通常ガチャ（有料）
    /// </summary>
    public const int REGULAR_CHARGE = 3;

    /// <summary>
    /// 期間限定ガチャ
    /// </summary>
    public const int LIMITED = 4;

    /// <summary>
    /// ピックアップガチャ
    /// </summary>
    public const int REDRAW = 5;

    /// <summary>
    /// はじめての募集
    /// </summary>
    public const int BEGINNER = 6;
}
