/// <summary>
/// テキストカラーの定数
/// [カラーコード]テキスト文字列[-] のような使用法。
/// 閉じタグの[-]を忘れずに
/// </summary>
public class TextColor
{
    /// <summary>
    /// 白
    /// </summary>
    public const string TEXT_COLOR_WHITE = "[FFFFFFFF]";

    /// <summary>
    /// 青
    /// </summary>
    public const string TEXT_COLOR_BLUE = "[6FFFDBFF]";

    /// <summary>
    /// 赤
    /// </summary>
    public const string TEXT_COLOR_RED = "[FF67AAFF]";

    /// <summary>
    /// 黄
    /// </summary>
    public const string TEXT_COLOR_YELLOW = "[FFED00FF]";
}
