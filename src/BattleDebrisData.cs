/// <summary>
/// Debris released by an energy; time is in 1/10000 seconds.
/// </summary>
[System.Serializable]
public class BattleDebrisData
{
	public int debris_id;

	public int attribute;

	public int attack;

	public int bullet_id;

	public int time;

	public int param1;

	public int param2;

	public int param3;

	public int param4;
}
