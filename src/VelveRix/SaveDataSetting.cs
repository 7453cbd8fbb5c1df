/*
 * Describes where and how save files are written: a base directory, an optional password, and a
 * list mapping class names to file names and cache flags. The static members read the shared
 * settings instance, so they reflect whatever values it holds at the time of the call.
 */
using UnityEngine;
using VelveRix;
using System.Collections.Generic;
using System.IO;

namespace VelveRix
{
	[Settings("セーブデータ", "", order = -100)]
	public class SaveDataSetting : DWScriptableObject<SaveDataSetting>
	{
		[System.Serializable]
		public class DataInfo
		{
			public bool cache;
			public string classname = string.Empty;
			public string filename = string.Empty;
			
			public DataInfo() {}
		};
		
		
		public bool encryption;
		public string directory = string.Empty;
		public bool isNetworkEnvironment = true;
		public string password = string.Empty;
		public List<DataInfo> dataList = new List<DataInfo>();

		public static string Directory
		{
			get {
				var dir = DWScriptableObject<SaveDataSetting>.Instance.directory;
				
				if(DWScriptableObject<SaveDataSetting>.Instance.isNetworkEnvironment) {
					if(NetworkSetting.UseOfflineMode) {
						// For example, directory "Save" becomes "Save/offline" in offline mode, or
						// "Save/" plus the network info name otherwise. Backslashes from
						// Path.Combine are turned into forward slashes.
						dir = Path.Combine(dir, "offline").Replace("\\", "/");
					} else {
						var networkInfo = NetworkSetting.UseNetworkInfo;
						dir = Path.Combine(dir, networkInfo.name).Replace("\\", "/");
					}
				}
				return dir;
			}
		}

		public static string Password
		{
			get {
				// An empty string is returned whenever encryption is off, even if a password is
				// stored.
				return DWScriptableObject<SaveDataSetting>.Instance.encryption ? DWScriptableObject<SaveDataSetting>.Instance.password : string.Empty;
			}
		}
		
		public static bool Contains(string classname)
		{
			return DWScriptableObject<SaveDataSetting>.Instance.dataList.Find((obj) => obj.classname == classname) != null;
		}
		
		public static string GetFilename(string classname)
		{
			// List.Find returns the first entry with that class name. A missing entry yields null
			// here and false in IsCacheData.
			var data = DWScriptableObject<SaveDataSetting>.Instance.dataList.Find((obj) => obj.classname == classname);
			return data != null ? data.filename : null;
		}
		
		public static bool IsCacheData(string classname)
		{
			var data = DWScriptableObject<SaveDataSetting>.Instance.dataList.Find((obj) => obj.classname == classname);
			return data != null ? data.cache : false;
		}

		public static System.Type[] GetDataTypes()
		{
			var list = DWScriptableObject<SaveDataSetting>.Instance.dataList;
			var array = new System.Type[list.Count];
			for (int i = 0, imax = array.Length; i < imax; ++i)
			{
				// Type.GetType returns null for a name it cannot resolve, so the array keeps one
				// slot per list entry but may hold nulls.
				array[i] = System.Type.GetType(list[i].classname);
			}
			
			return array;
		}
	}
}
