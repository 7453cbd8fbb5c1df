/// <summary>
/// Which asset list an asset master row belongs to.
/// </summary>
public enum AssetBundleMasterType
{
	Normal,
	Tutorial,
}
