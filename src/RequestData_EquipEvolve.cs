/// <summary>
/// Request identifying the single equip slot number to evolve.
/// </summary>
public class RequestData_EquipEvolve : RequestData_Base
{
	public int equip_slot_no;
}
