/// <summary>
/// Player's data that the server sends back.
/// </summary>
[System.Serializable]
public class UserData
{
	public int user_id;

	public string name;

	public int stamina;

	public int stamina_max;

	public int stamina_recover_sec;

	public int stamina_shard;

	public int affiliation_forces;

	public int birth_month;

	public int birth_day;
}
