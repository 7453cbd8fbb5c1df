using UnityEngine;
using System.IO;

/// <summary>
/// The app's folders: StoragePath keeps data, CachePath what can be fetched again.
/// </summary>
public static class FileAccessor
{
	public static string StoragePath
	{
		get { return Application.persistentDataPath; }
	}

	public static string CachePath
	{
		get { return Application.temporaryCachePath; }
	}

	/// <summary>
	/// Null when there is no such file.
	/// </summary>
	public static byte[] LoadBytes(string path)
	{
		return File.Exists(path) ? File.ReadAllBytes(path) : null;
	}

	/// <summary>
	/// Writes the file, making its folder first.
	/// </summary>
	public static void SaveBytes(string path, byte[] bytes)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, bytes);
	}
}
