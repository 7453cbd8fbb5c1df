/// <summary>
/// Returns a play enable flag and a message string for display.
/// </summary>
public class ResponseData_TitleMaintenance : ResponseData_Base
{
	public bool play_enable;

	public string message;
}
