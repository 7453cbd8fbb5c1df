using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// 整数の2次元ベクトル.
	/// </summary>
	public struct Vector2i
	{
		public int x;
		public int y;

		public Vector2i(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// Drops the fractions.
		/// </summary>
		public static explicit operator Vector2i(Vector2 v)
		{
			return new Vector2i( (int)v.x, (int)v.y );
		}
	}
}
