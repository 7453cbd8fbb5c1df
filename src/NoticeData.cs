/// <summary>
/// Notice sent with a battle result.
/// </summary>
[System.Serializable]
public class NoticeData
{
	public int notice_id;

	public string message;
}
