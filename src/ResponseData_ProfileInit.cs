/// <summary>
/// Returns the requested user's profile data group in one field.
/// </summary>
public class ResponseData_ProfileInit : ResponseData_Base
{
	public ProfileDataGroup profile_data_group;
}
