using UnityEngine;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// マスタデータファイルキャッシュ用のセーブデータ。
/// </summary>
public class SDMasterCache : SaveDataBase
{
	/// <summary>
	/// データのバージョン
	/// </summary>
	public int version = 0;

	/// <summary>
	/// AssetCacheList（参照用）のバージョン
	/// </summary>
	public int asset_cache_version = 0;

	/// <summary>
	/// マスタファイルリスト
	/// </summary>
	public List<MasterDataFile> files = new List<MasterDataFile>();

	/// <summary>
	/// マスタファイル
	/// </summary>
	public class MasterDataFile
	{
		public string name = string.Empty;
		public string filename = string.Empty;
	}
}
