/// <summary>
/// Request asking for rates of one rarity table by its id.
/// </summary>
public class RequestData_GachaGetRate : RequestData_Base
{
	public int rarity_table_id;
}
