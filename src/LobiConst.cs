using UnityEngine;

/// <summary>
/// Lobi関連の定数
/// </summary>
public class LobiConst
{
    /// <summary>
    /// LobiのゲームID
    /// </summary>
    public const string LOBI_GAME_ID = "YOUR_LOBI_GAME_ID";

    /// <summary>
    /// Lobiからブラウザに戻るためのURLスキーム
    /// </summary>
    public static string LOBI_BACK_SCHEME { get { return Application.bundleIdentifier + "://"; } }
}
