using UnityEngine;

/// <summary>
/// GameObjectの拡張.
/// </summary>
public static class GameObjectExtension
{
	/// <summary>
	/// SetActive that does nothing on null or when the state already matches.
	/// </summary>
	public static void SafeActive(this GameObject go, bool enable)
	{
		if( null != go && go.activeSelf != enable )
		{
			go.SetActive( enable );
		}
	}

	/// <summary>
	/// Sets the layer on the object and all its children.
	/// </summary>
	public static void SetLayer(this GameObject go, int layer)
	{
		go.layer = layer;
		foreach( Transform child in go.transform )
		{
			child.gameObject.SetLayer( layer );
		}
	}

	public static void SetTag(this GameObject go, string tag)
	{
		go.tag = tag;
	}
}
