/// <summary>
/// Options kept on the server.
/// </summary>
[System.Serializable]
public class OptionData
{
	public bool use_push_notification;

	public bool use_auto_sale;
}
