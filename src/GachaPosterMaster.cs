/// <summary>
/// Poster entry with order, webview flag, resource string and an integer validity window.
/// </summary>
public class GachaPosterMaster
{
	public int poster_id;

	public int order_no;

	public bool is_webview;

	public string resource;

	public int valid_from;

	public int valid_to;
}
