/// <summary>
/// Line of the home character with its voice.
/// </summary>
[System.Serializable]
public class SerifData
{
	public int type;

	public string text;

	public int voice_id;
}
