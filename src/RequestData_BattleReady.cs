/// <summary>
/// Takes the stamina for the battle about to start.
/// </summary>
[System.Serializable]
public class RequestData_BattleReady : RequestData_Base
{
}
