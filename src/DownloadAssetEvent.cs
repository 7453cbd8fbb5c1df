using System;

/// <summary>
/// The handlers a caller of DWResources.DownloadAndCacheAssetList gets its progress, notices and
/// errors through. OnError returns true to go on (retry, or space made free).
/// </summary>
public class DownloadAssetEvent
{
	public enum NotifyType
	{
		DownloadStart,
		DownloadOne,
		ExtractStart,
		ExtractOne,
		ExtractFinish,
		Complete,
	}

	public enum ProgressType
	{
		Download,
	}

	public enum ErrorType
	{
		DiskSizeShortage,
		DownloadError,
	}

	/// <summary>
	/// Argument of DownloadStart and DownloadOne.
	/// </summary>
	public struct ArgsDownload
	{
		public int downloadCount;
		public int totalCount;
	}

	/// <summary>
	/// Argument of ExtractStart and ExtractOne.
	/// </summary>
	public struct ArgsZipExtract
	{
		public int uncompressCount;
		public int totalCount;
	}

	/// <summary>
	/// Argument of DiskSizeShortage, in bytes.
	/// </summary>
	public struct ArgsDiskSizeShortage
	{
		public long freeSize;
		public long needTotalSize;
	}

	public Action<NotifyType, AssetData, object> OnNotify;
	public Action<ProgressType, AssetData, float> OnProgress;
	public Func<ErrorType, AssetData, object, bool> OnError;
}
