/// <summary>
/// Request naming a unit slot and the item counts used for it.
/// </summary>
public class RequestData_UnitReinforce : RequestData_Base
{
	public int unit_slot_no;

	public ItemNumData[] item_num_data;
}
