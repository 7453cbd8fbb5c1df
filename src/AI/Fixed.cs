/*
 * Each constant holds the same 10000 scale for time, rotation and rate.
 */
using UnityEngine;

namespace AI
{
	public struct Fixed
	{
		public const float TIME_FIXED = 10000.0f;
		public const float ROT_FIXED = 10000.0f;
		public const float RATE_FIXED = 10000.0f;
	}
}
