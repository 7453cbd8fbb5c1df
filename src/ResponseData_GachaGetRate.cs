/// <summary>
/// Returns one rate info group for each rarity in the table.
/// </summary>
public class ResponseData_GachaGetRate : ResponseData_Base
{
	public GachaRateInfoGroup[] rate_info_list;
}
