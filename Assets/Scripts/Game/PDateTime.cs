using System;
using System.Globalization;

/// <summary>Reads the dates and times the game commands send back as text.</summary>
public static class PDateTime
{
	/// <summary>A date and time in the invariant culture's usual forms.</summary>
	public static DateTime Parse(string text)
	{
		return DateTime.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>A date and time written exactly in the given pattern (e.g. "yyyy/MM/dd HH:mm:ss").</summary>
	public static DateTime ParseOnSystem(string text, string format)
	{
		return DateTime.ParseExact(text, format, CultureInfo.InvariantCulture);
	}
}
