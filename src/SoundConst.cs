using UnityEngine;

/// <summary>
/// Volume rates are fractions of full volume, from 0 to 1.
/// </summary>
public class SoundConst
{
    /// <summary>
    /// BGMのデフォルト音量設定
    /// </summary>
    public const float BGM_VOLUME_RATE = 0.5f;

    /// <summary>
    /// SEのデフォルト音量設定
    /// </summary>
    public const float SE_VOLUME_RATE = 0.8f;

    /// <summary>
    /// ボイスのデフォルト音量設定
    /// </summary>
    public const float VOICE_VOLUME_RATE = 1.0f;
}
