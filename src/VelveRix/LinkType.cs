using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// How a LinkPrefab gets its prefab: the object it references, or a load by path.
	/// </summary>
	public enum LinkType
	{
		Reference,
		Load,
	}
}
