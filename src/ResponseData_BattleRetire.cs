/// <summary>
/// Reply to RequestData_BattleRetire; it adds no fields to ResponseData_Base.
/// </summary>
[System.Serializable]
public class ResponseData_BattleRetire : ResponseData_Base
{
}
