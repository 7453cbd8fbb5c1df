/// <summary>
/// Returns follow and follower maximums plus an array of person data groups.
/// </summary>
public class ResponseData_FriendInit : ResponseData_Base
{
	public int follow_max;

	public int follower_max;

	public PersonDataGroup[] friend_data_group;
}
