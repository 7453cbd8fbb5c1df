namespace VelveRix
{
	/// <summary>
	/// Names of the sound groups in SoundSetting.
	/// </summary>
	public static class SeCategoryType
	{
		public const string BGM = "BGM";
		public const string SE = "SE";
		public const string VOICE = "VOICE";
	}
}
