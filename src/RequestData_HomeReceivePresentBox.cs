/// <summary>
/// Request listing present box ids to receive together in one call.
/// </summary>
public class RequestData_HomeReceivePresentBox : RequestData_Base
{
	public int[] present_box_ids;
}
