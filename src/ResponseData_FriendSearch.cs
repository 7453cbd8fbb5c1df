/// <summary>
/// Returns the single profile data group found by the search.
/// </summary>
public class ResponseData_FriendSearch : ResponseData_Base
{
	public ProfileDataGroup profile_data_group;
}
