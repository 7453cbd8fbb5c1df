// Stand-in for the device's native services: no other app is installed, the clipboard is a plain property, free storage is the drive's.
using System.IO;
using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// The device services the app asks for. No other app is installed on this player.
	/// </summary>
	public static class NativeAccessor
	{
		/// <summary>
		/// Bytes kept back from the free storage that GetInternalStorageFreeSize reports.
		/// </summary>
		public static int StorageFreeSizeOffset;

		public static string Clipboard { get; set; }

		public static bool IsInstalled(string packageName)
		{
			return false;
		}

		public static void OpenStore(string packageName)
		{
			Application.OpenURL("market://details?id=" + packageName);
		}

		/// <summary>
		/// Free internal storage in KB, less StorageFreeSizeOffset.
		/// </summary>
		public static long GetInternalStorageFreeSize()
		{
			long free = new DriveInfo(Path.GetFullPath(Application.persistentDataPath)).AvailableFreeSpace;
			return (free - StorageFreeSizeOffset) / 1024;
		}
	}
}
