/// <summary>
/// Finds assets of the asset master by id.
/// </summary>
public static class DWAssetDataManager
{
	/// <summary>
	/// The asset of the main (not tutorial) asset master with the id, or null.
	/// </summary>
	public static AssetData FindMain(int id)
	{
		return MasterDataManager.GetAssetBundleMasterList().Find(asset => id == asset.Id);
	}
}
