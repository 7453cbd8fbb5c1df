/// <summary>
/// Returns only the current money value after the sale completes.
/// </summary>
public class ResponseData_EquipSell : ResponseData_Base
{
	public int current_money;
}
