/// <summary>
/// One asset bundle row per resource version; data holds the AssetData as JSON.
/// </summary>
[System.Serializable]
public class AssetBundleMaster
{
	public int version;

	public int type;

	public string data;
}
