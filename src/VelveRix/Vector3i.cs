/*
 * A whole-number 3D vector that widens implicitly to a Unity Vector3, truncates explicitly from
 * one, and compares field by field, with Equals and GetHashCode agreeing with ==.
 */
using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// 整数の3次元ベクトル. Equal when all three values are.
	/// </summary>
	public struct Vector3i
	{
		public int x;
		public int y;
		public int z;

		public Vector3i(int x, int y, int z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static implicit operator Vector3(Vector3i v)
		{
			return new Vector3( v.x, v.y, v.z );
		}

		/// <summary>
		/// Drops the fractions.
		/// </summary>
		public static explicit operator Vector3i(Vector3 v)
		{
			return new Vector3i( (int)v.x, (int)v.y, (int)v.z );
		}

		public static bool operator ==(Vector3i a, Vector3i b)
		{
			return a.x == b.x && a.y == b.y && a.z == b.z;
		}

		public static bool operator !=(Vector3i a, Vector3i b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is Vector3i && this == (Vector3i)obj;
		}

		public override int GetHashCode()
		{
			// This mixes the fields with 31, so (1, 2, 3) hashes to (1*31+2)*31+3 = 1026.
			return (this.x * 31 + this.y) * 31 + this.z;
		}
	}
}
