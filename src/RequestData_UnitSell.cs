/// <summary>
/// Request listing the unit slot numbers to sell in one call.
/// </summary>
public class RequestData_UnitSell : RequestData_Base
{
	public int[] slot_no_list;
}
