/// <summary>
/// Extends LoginBonusData with a schedule id, name and login bonus type.
/// </summary>
public class SpLoginBonusData : LoginBonusData
{
	public int schedule_id;

	public string name;

	public int login_bonus_type;
}
