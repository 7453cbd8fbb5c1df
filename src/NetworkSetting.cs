using UnityEngine;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// The servers the app can talk to; useIndex picks the one in use. In offline mode no server is
/// used and saves and assets go to their offline folders.
/// </summary>
[Settings("ネットワーク", "", order = -100)]
public class NetworkSetting : DWScriptableObject<NetworkSetting>
{
	[System.Serializable]
	public class NetworkInfo
	{
		public string name = string.Empty;
		public string appUrl = string.Empty;
		public string resUrl = string.Empty;
	}

	public List<NetworkInfo> networkInfoList = new List<NetworkInfo>();
	public int useIndex;
	public bool offlineMode;

	/// <summary>
	/// Null when useIndex is outside the list.
	/// </summary>
	public static NetworkInfo UseNetworkInfo
	{
		get
		{
			var list = Instance.networkInfoList;
			return 0 <= Instance.useIndex && Instance.useIndex < list.Count ? list[Instance.useIndex] : null;
		}
	}

	public static bool UseOfflineMode
	{
		get { return Instance.offlineMode; }
	}
}
