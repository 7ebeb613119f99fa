using System;

/// <summary>
/// Settings the planners publish as PlannerSetting.xml (read by CommonUtil.LoadPlannerSettingTask
/// into instance): the in-game web stream and the WvW mode switch. Until it is read, the stream
/// has no URL and the switch is off.
/// </summary>
public class PlannerSetting
{
	public static PlannerSetting instance = new PlannerSetting();

	/// <summary>The in-game web stream: its URL and when it is open (start inclusive, end exclusive, server time).</summary>
	public class WebStream
	{
		public string url = string.Empty;
		public DateTime startDate;
		public DateTime endDate;
	}

	public WebStream inGameWebStream = new WebStream();

	/// <summary>WvW is held in the ASF (guild battle) mode.</summary>
	public bool isWvWASFMode;
}
