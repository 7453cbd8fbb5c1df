/*
 * Scope shape choice: none, distance-based, or rectangle-based.
 */
using UnityEngine;

namespace AI
{
	public enum EScopeType
	{
		eNon,
		eDist,
		eRect
	}
}
