/// <summary>
/// Shared request base adding an event id and page_start and page_end bounds.
/// </summary>
public class RequestData_Ranking_Base : RequestData_Base
{
	public int event_id;

	public int page_start;

	public int page_end;
}
