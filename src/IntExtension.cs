using UnityEngine;
using VelveRix;

/// <summary>
/// intの拡張.
/// </summary>
public static class IntExtension
{
	/// <summary>
	/// The text of TextData with this id.
	/// </summary>
	public static string ToText(this int textId)
	{
		return TextData.GetText( textId );
	}

	/// <summary>
	/// This unix time in local time, formatted.
	/// </summary>
	public static string UnixTimeFormat(this int unixTime, string format)
	{
		return TimeUtility.UnixTimeFormat( unixTime, format );
	}
}
