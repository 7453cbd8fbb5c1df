/// <summary>
/// Holds the sound handle that SEPlayer, VoicePlayer and BGMPlayer hand to their callbacks.
/// </summary>
public class Sound
{
	/// <summary>
	/// The pooled object that plays one sound (see VelveRix.Sound.SoundObject).
	/// </summary>
	public class SoundObject : VelveRix.Sound.SoundObject
	{
	}
}
