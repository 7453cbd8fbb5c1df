/// <summary>
/// マスタで属性の種類を表す番号
/// </summary>
public class AttributeType
{
    /// <summary>
    /// Zero means no attribute.
    /// </summary>
    public const int NOTHING = 0;
    public const int FIRE = 1;
    public const int WATER = 2;
    public const int GRASS = 3;
    public const int LIGHT = 4;
    public const int DARKNESS = 5;

    /// <summary>
    /// Numbering resumes at 11, leaving 6 to 10 unused, so these are not contiguous with 0 to 5.
    /// </summary>
    public const int HEAL = 11;
    public const int SPECIAL = 12;
    public const int SECRET = 13;
}
