/// <summary>
/// One asset the app downloads and caches, as the asset master gives it in JSON (keys are the
/// field names; Type values are numbers).
/// </summary>
public class AssetData
{
	public enum Type
	{
		DefaultAssetBundle,
		AssetBundleManifest,
		ZipArchive,
	}

	/// <summary>
	/// An asset of the bundle and the resource path it is loaded by.
	/// </summary>
	public class Contents
	{
		public string AssetName;
		public string ResourcePath;
	}

	/// <summary>
	/// A file to fetch: its path under the resource URL, format and MD5 (lower-case hex).
	/// </summary>
	public class DownloadFile
	{
		public Type FileType;
		public string Path;
		public string Hash;
	}

	/// <summary>
	/// Each asset downloads as one file.
	/// </summary>
	public static int LengthDownloadFile
	{
		get { return 1; }
	}

	public int Id;
	public Type AssetType;
	public string BundleName;
	public string AssetName;
	/// <summary>
	/// The cached file's name under the asset cache folder.
	/// </summary>
	public string FileName;
	public string Hash;
	public long Size;
	/// <summary>
	/// Lower values download first.
	/// </summary>
	public int Priority;
	/// <summary>
	/// Ids of the assets this one needs.
	/// </summary>
	public int[] DependIds;
	public Contents[] ContentsList = new Contents[0];
	public DownloadFile[] DownloadFileList = new DownloadFile[0];

	/// <summary>
	/// The asset's file, or null when it has none.
	/// </summary>
	public DownloadFile DownloadFileInfo
	{
		get { return 0 < DownloadFileList.Length ? DownloadFileList[0] : null; }
	}

	/// <summary>
	/// True when the file is a zip archive to be extracted.
	/// </summary>
	public bool HasCompressFile
	{
		get { return null != DownloadFileInfo && Type.ZipArchive == DownloadFileInfo.FileType; }
	}
}
