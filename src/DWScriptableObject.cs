using UnityEngine;
using VelveRix;

/// <summary>
/// 設定アセット. Instance is loaded once from Resources at "Settings/" + the class name (src/Resources/Settings/), and
/// OnLoaded runs on it then.
/// </summary>
public abstract class DWScriptableObject<T> : ScriptableObject where T : DWScriptableObject<T>
{
	private static T s_Instance;

	public static T Instance
	{
		get
		{
			if( null == s_Instance )
			{
				s_Instance = Resources.Load<T>( "Settings/" + typeof(T).Name );
				if( null == s_Instance )
				{
					DWDebug.LogError( "設定ファイルがありません。path=Settings/{0}", typeof(T).Name );
					return null;
				}
				s_Instance.OnLoaded();
			}
			return s_Instance;
		}
	}

	public virtual void OnLoaded()
	{
	}
}
