/// <summary>
/// Extends the maintenance response with an update flag and tutorial progress.
/// </summary>
public class ResponseData_TitleCheckResourceUpdate : ResponseData_TitleMaintenance
{
	public bool require_update;

	public int tutorial_progress;
}
