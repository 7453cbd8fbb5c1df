/*
 * Converts between Unity colours, 32-bit integers and hex strings, packing red into the top byte
 * and alpha into the lowest. The Color overloads hand over to the Color32 versions through Unity's
 * implicit Color-to-Color32 conversion. For example, r=0x12, g=0x34, b=0x56, a=0x78 packs to
 * 0x12345678 and prints as "12345678", or "123456" without alpha.
 */
using UnityEngine;

public static class ColorUtility
{
    public static int ToInt(Color color)
    {
        return ToInt32(color);
    }

    public static Color FromInt(int color)
    {
        return FromInt32(color);
    }

    public static string ToString(Color color, bool alpha = true)
    {
        return ToString32(color, alpha);
    }

    public static Color FromString(string color, bool alpha = true)
    {
        return FromString32(color, alpha);
    }

    public static int ToInt32(Color32 color)
    {
        // A red value of 128 or more sets the sign bit, so the int is negative. FromInt32 still
        // recovers it because each byte is masked after the shift.
        return (color.r << 0x18) | (color.g << 0x10) | (color.b << 0x8) | (color.a);
    }

    public static Color32 FromInt32(int color)
    {
        return new Color32(
            (byte)((color >> 0x18) & 0xFF),
            (byte)((color >> 0x10) & 0xFF),
            (byte)((color >> 0x8) & 0xFF),
            (byte)((color >> 0x0) & 0xFF)
        );
    }

    public static string ToString32(Color32 color, bool alpha = true)
    {
        return  (System.Convert.ToString(color.r, 16).PadLeft(2, '0')) +
                (System.Convert.ToString(color.g, 16).PadLeft(2, '0')) +
                (System.Convert.ToString(color.b, 16).PadLeft(2, '0')) +
                (!alpha ? string.Empty : System.Convert.ToString(color.a, 16).PadLeft(2, '0'));
    }

    /// <summary>
    /// The string needs at least 6 hex digits, or 8 when alpha is true, or Substring throws.
    /// Without alpha the colour comes back fully opaque (255).
    /// </summary>
    public static Color32 FromString32(string color, bool alpha = true)
    {
        return new Color32(
            byte.Parse(color.Substring(0, 2), System.Globalization.NumberStyles.HexNumber),
            byte.Parse(color.Substring(2, 2), System.Globalization.NumberStyles.HexNumber),
            byte.Parse(color.Substring(4, 2), System.Globalization.NumberStyles.HexNumber),
            !alpha ? (byte)255 : byte.Parse(color.Substring(6, 2), System.Globalization.NumberStyles.HexNumber)
        );
    }
}
