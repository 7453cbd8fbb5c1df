using System;

/// <summary>
/// Unix time (seconds since 1970-01-01 UTC) to and from the device's local time.
/// </summary>
public static class TimeUtility
{
	public static long DateTimeToUnixTime(DateTime time)
	{
		return new DateTimeOffset(time).ToUnixTimeSeconds();
	}

	public static DateTime UnixTimeToDateTime(int unixTime)
	{
		return DateTimeOffset.FromUnixTimeSeconds(unixTime).LocalDateTime;
	}

	public static string UnixTimeFormat(int unixTime, string format)
	{
		return UnixTimeToDateTime(unixTime).ToString(format);
	}
}
