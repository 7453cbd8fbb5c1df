/// <summary>
/// Request carrying the target user id whose follow is removed.
/// </summary>
public class RequestData_FriendDeleteFollow : RequestData_Base
{
	public int target_user_id;
}
