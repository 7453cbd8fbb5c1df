/// <summary>
/// Returns a pending flag, resource URL and a title call asset bundle entry.
/// </summary>
public class ResponseData_LoginInit : ResponseData_Base
{
	public bool is_pending;

	public string resource_url;

	public AssetBundleMaster title_call_asset;
}
