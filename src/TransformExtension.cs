using UnityEngine;

/// <summary>
/// Transformの拡張.
/// </summary>
public static class TransformExtension
{
	/// <summary>
	/// The nearest T on the parents, starting at the parent; null if none.
	/// </summary>
	public static T FindParentComponent<T>(this Transform transform) where T : Component
	{
		for( Transform t = transform.parent; null != t; t = t.parent )
		{
			T component = t.GetComponent<T>();
			if( null != component )
			{
				return component;
			}
		}
		return null;
	}

	/// <summary>
	/// The descendant at a path of child names separated by '/'.
	/// </summary>
	public static Transform FindPath(this Transform transform, string path)
	{
		return transform.Find( path );
	}

	public static void SetLocalPositionX(this Transform transform, float x)
	{
		Vector3 position = transform.localPosition;
		position.x = x;
		transform.localPosition = position;
	}

	public static void SetLocalPositionY(this Transform transform, float y)
	{
		Vector3 position = transform.localPosition;
		position.y = y;
		transform.localPosition = position;
	}

	public static void SetLocalEulerAnglesZ(this Transform transform, float z)
	{
		Vector3 angles = transform.localEulerAngles;
		angles.z = z;
		transform.localEulerAngles = angles;
	}
}
