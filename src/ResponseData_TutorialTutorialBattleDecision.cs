/// <summary>
/// Empty response deriving from ResponseData_Base; carries only the base fields.
/// </summary>
public class ResponseData_TutorialTutorialBattleDecision : ResponseData_Base
{
}
