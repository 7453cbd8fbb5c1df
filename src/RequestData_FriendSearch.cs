/// <summary>
/// Request searching for another user by a friend code string.
/// </summary>
public class RequestData_FriendSearch : RequestData_Base
{
	public string friend_code;
}
