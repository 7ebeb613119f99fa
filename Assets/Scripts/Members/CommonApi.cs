public partial class CommonApi
{
	/// <summary>The rest time in hours or minutes, never in days (GetRestTimeText without date indication).</summary>
	public static string GetRestTimeText(System.TimeSpan rest_time)
	{
		return GetRestTimeText(rest_time, false);
	}
}
