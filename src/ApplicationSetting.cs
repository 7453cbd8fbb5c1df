using UnityEngine;
using VelveRix;

/// <summary>
/// The app's version ("major.minor.patch"), the resource version its assets are built for, and
/// its bundle id.
/// </summary>
[Settings("アプリケーション", "", order = -100)]
public class ApplicationSetting : DWScriptableObject<ApplicationSetting>
{
	public string version = "1.0.0";
	public int resourceVersion;
	public string bundleId = string.Empty;

	public static string Version
	{
		get { return Instance.version; }
	}

	/// <summary>
	/// Each part of the version in three digits: "1.2.3" is 1002003.
	/// </summary>
	public static int VersionValue
	{
		get
		{
			int value = 0;
			foreach (string part in Instance.version.Split('.'))
			{
				value = value * 1000 + int.Parse(part);
			}
			return value;
		}
	}

	public static int ResourceVersion
	{
		get { return Instance.resourceVersion; }
	}

	public static string BundleId
	{
		get { return Instance.bundleId; }
	}
}
