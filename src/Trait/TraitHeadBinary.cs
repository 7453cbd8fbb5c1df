/*
 * Sequentially laid-out header record with fixed-size ID and version text, a four-byte type field
 * and a JSON string; the constants give the expected ID and version.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace Trait
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct TraitHeadBinary
    {
        public enum TYPE
        {
            NON
        }

        public const string TRAIT_ID = "TRAIT";
        public const string TRAIT_VER = "1.03";

        public const float FROAT_PARAM = 1000f;

        /// <summary>
        /// Six ANSI characters include the terminator, so only five fit, and "TRAIT" fills them
        /// exactly.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public string ID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public string Ver;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Type;
        public string json;
    }
}
