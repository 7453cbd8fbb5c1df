using UnityEngine;

namespace VelveRix
{
	//****************************************************
	/// <summary>
	/// デリゲートに登録する時の優先度.
	/// </summary>
	//****************************************************
	public static class DelegatePriority
	{
		/// <summary>
		/// 高.
		/// </summary>
		public const int High = -127;

		/// <summary>
		/// 通常.
		/// </summary>
		public const int Normal = 0;

		/// <summary>
		/// 低.
		/// </summary>
		public const int Low = 127;
	}
}
