using System;

/// <summary>
/// The clock of the quest screens: the device time (GetOriginalTime) moved by the offset to the
/// server's time zone (CommonUtilBase.GetTimeOnLocale), so time checks do not depend on the device zone.
/// </summary>
public static class UpdateTime
{
	/// <summary>The device clock as it reads.</summary>
	public static DateTime GetOriginalTime()
	{
		return DateTime.Now;
	}

	/// <summary>Difference between the server's time and the device clock.</summary>
	public static TimeSpan OffsetTime
	{
		get
		{
			DateTime now = GetOriginalTime();
			return CommonUtilBase.GetTimeOnLocale(now) - now;
		}
	}

	/// <summary>The time now on the server's clock.</summary>
	public static DateTime CurrentTime
	{
		get { return GetOriginalTime().Add(OffsetTime); }
	}
}
