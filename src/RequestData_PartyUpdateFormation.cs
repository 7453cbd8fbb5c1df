/// <summary>
/// Request sending formation data and member data as two separate arrays.
/// </summary>
public class RequestData_PartyUpdateFormation : RequestData_Base
{
	public PartyFormationData[] party_formation_data;

	public PartyMemberData[] party_member_data;
}
