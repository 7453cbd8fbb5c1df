/*
 * Wait kind choice: no wait, timed wait, or movement wait.
 */
using UnityEngine;

namespace AI
{
	public enum EWaitType
	{
		eNon,
		eTime,
		eMove
	}
}
