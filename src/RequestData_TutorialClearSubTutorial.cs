/// <summary>
/// Request carrying a single type integer for the sub tutorial.
/// </summary>
public class RequestData_TutorialClearSubTutorial : RequestData_Base
{
	public int type;
}
