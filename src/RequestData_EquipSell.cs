/// <summary>
/// Request listing the equip slot numbers to sell in one call.
/// </summary>
public class RequestData_EquipSell : RequestData_Base
{
	public int[] slot_no_list;
}
