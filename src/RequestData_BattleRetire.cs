/// <summary>
/// Gives up the current battle.
/// </summary>
[System.Serializable]
public class RequestData_BattleRetire : RequestData_Base
{
}
