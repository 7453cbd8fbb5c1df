/// <summary>
/// User data after the stamina was taken.
/// </summary>
[System.Serializable]
public class ResponseData_BattleReady : ResponseData_Base
{
	public UserData user_data;
}
