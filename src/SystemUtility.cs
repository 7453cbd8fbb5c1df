using UnityEngine;
using System.IO;
using System.Security.Cryptography;

public static class SystemUtility
{
	public class DiskFreeSpace
	{
		/// <summary>
		/// Bytes free on the drive of the app's storage.
		/// </summary>
		public long free;
	}

	/// <summary>
	/// MD5 of the bytes as 32 lower-case hex digits.
	/// </summary>
	public static string ComputeHashMD5(byte[] bytes)
	{
		return System.Convert.ToHexStringLower(MD5.HashData(bytes));
	}

	public static DiskFreeSpace GetDiskFreeSpace()
	{
		DiskFreeSpace space = new DiskFreeSpace();
		space.free = new DriveInfo(Path.GetFullPath(FileAccessor.StoragePath)).AvailableFreeSpace;
		return space;
	}
}
