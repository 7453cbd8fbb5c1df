/// <summary>
/// Returns only the current money value after the sale completes.
/// </summary>
public class ResponseData_UnitSell : ResponseData_Base
{
	public int current_money;
}
