/// <summary>
/// Request carrying the target user id to add as a follow.
/// </summary>
public class RequestData_FriendAddFollow : RequestData_Base
{
	public int target_user_id;
}
