using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// The persistent system object: it outlives every scene and hosts the coroutines that must survive a scene change.
	/// Made on first use when the launch didn't make one.
	/// </summary>
	public class DWSystem : MonoBehaviour
	{
		private static DWSystem s_Instance;

		public static DWSystem Instance
		{
			get
			{
				if( null == s_Instance )
				{
					new GameObject( "DWSystem" ).AddComponent<DWSystem>();
				}
				return s_Instance;
			}
		}

		/// <summary>
		/// 端末ID.
		/// </summary>
		public static string DeviceId
		{
			get
			{
				return SystemInfo.deviceUniqueIdentifier;
			}
		}

		private void Awake()
		{
			if( null == s_Instance )
			{
				s_Instance = this;
				DontDestroyOnLoad( this.gameObject );
			}
		}

		private void Update()
		{
			SceneManager.CheckScreenClick();
		}
	}
}
