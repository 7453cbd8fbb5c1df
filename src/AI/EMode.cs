/*
 * Two-value mode switch in the AI namespace: normal or priority.
 */
using UnityEngine;

namespace AI
{
	public enum EMode
	{
		eNormal,
		ePriority
	}
}
