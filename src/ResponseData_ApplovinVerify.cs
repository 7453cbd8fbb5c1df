/// <summary>
/// reward_receive false with retry_count above 0 asks for a retry after retry_interval seconds.
/// </summary>
[System.Serializable]
public class ResponseData_ApplovinVerify : ResponseData_Base
{
	public bool reward_receive;

	public UserData user_data;

	public int retry_count;

	public int retry_interval;
}
