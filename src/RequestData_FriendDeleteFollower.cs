/// <summary>
/// Request carrying the target user id removed from the follower list.
/// </summary>
public class RequestData_FriendDeleteFollower : RequestData_Base
{
	public int target_user_id;
}
