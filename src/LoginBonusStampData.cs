/// <summary>
/// One login bonus stamp giving the day, item id and count.
/// </summary>
public class LoginBonusStampData
{
	public int day;

	public int item_id;

	public int num;
}
