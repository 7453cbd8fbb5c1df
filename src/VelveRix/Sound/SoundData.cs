namespace VelveRix.Sound
{
	/// <summary>
	/// One sound of a SoundSetting group; its clip is SoundName in the group's resource directory.
	/// </summary>
	[System.Serializable]
	public class SoundData
	{
		[DisplayName("サウンド名")]
		public string SoundName = string.Empty;
	}
}
