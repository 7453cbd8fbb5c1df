using UnityEngine;

/// <summary>
/// シングルトンのDWBehaviour. Instance is the T woken last, until it is destroyed.
/// </summary>
public class DWBehaviour<T> : DWBehaviour where T : MonoBehaviour
{
	public static T Instance { get; private set; }

	protected virtual void Awake()
	{
		Instance = this as T;
	}

	protected virtual void OnDestroy()
	{
		if( ReferenceEquals(Instance, this) )
		{
			Instance = null;
		}
	}
}
