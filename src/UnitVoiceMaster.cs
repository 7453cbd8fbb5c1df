/// <summary>
/// Voice of a unit; voice_id is one of VoiceType.
/// </summary>
[System.Serializable]
public class UnitVoiceMaster
{
	public enum UnitVoiceType
	{
		LoginBonus = VoiceType.LOGIN_BONUS,
	}

	public int item_id;

	public int voice_id;

	public string resource;
}
