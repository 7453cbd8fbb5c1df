/// <summary>
/// マスタで縁故の影響度を表す番号
/// </summary>
public class ResonanceType
{
    /// <summary>
    /// Zero marks no resonance; the types run 1 to 10 and each constant equals its own suffix, so a
    /// value can be range-checked as 1..10.
    /// </summary>
    public const int NOTHING = 0;
    public const int RESONANCE_TYPE_1 = 1;
    public const int RESONANCE_TYPE_2 = 2;
    public const int RESONANCE_TYPE_3 = 3;
    public const int RESONANCE_TYPE_4 = 4;
    public const int RESONANCE_TYPE_5 = 5;
    public const int RESONANCE_TYPE_6 = 6;
    public const int RESONANCE_TYPE_7 = 7;
    public const int RESONANCE_TYPE_8 = 8;
    public const int RESONANCE_TYPE_9 = 9;
    public const int RESONANCE_TYPE_10 = 10;
}
