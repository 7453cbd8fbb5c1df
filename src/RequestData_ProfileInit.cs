/// <summary>
/// Request naming the target user id whose profile is loaded.
/// </summary>
public class RequestData_ProfileInit : RequestData_Base
{
	public int target_user_id;
}
