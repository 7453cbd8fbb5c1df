/*
 * Marshalable header for AI binary data: fixed six-character ID and version fields, a four-byte
 * type array, then a JSON string.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

namespace AI{
	public struct AIHeadBinary{
		public enum TYPE{NON}
		public const string AI_ID = "AI";
		public const string AI_VER = "1.04";
		public const float FROAT_PARAM = 10000.0f;

		/// <summary>
		/// ByValTStr with SizeConst 6 reserves room for a terminator, so at most five characters
		/// survive marshaling; AI_ID and AI_VER fit that limit.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)] public string ID;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)] public string Ver;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)] public byte[] Type;
		public string json;
	}
}
