/// <summary>
/// Request choosing a stage, a party id and a helper user id.
/// </summary>
public class RequestData_QuestForceDecision : RequestData_Base
{
	public int stage_id;

	public int party_id;

	public int helper_user_id;
}
