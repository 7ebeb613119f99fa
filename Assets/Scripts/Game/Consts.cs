/// <summary>
/// Fixed display texts and formats of the technical battle and ranking screens (times as
/// minutes:seconds.hundredths, points with their unit).
/// </summary>
public class Consts
{
	private static readonly Consts instance = new Consts();

	public static Consts GetInstance()
	{
		return instance;
	}

	/// <summary>Shown in place of a time when there is no record yet.</summary>
	public readonly string GET_STATUSTEXT = "--:--.--";
	/// <summary>Shown in place of a score when there is no record.</summary>
	public readonly string CLEARED_NO = "---";
	/// <summary>Minutes, seconds, hundredths (also filled with hours, minutes, seconds).</summary>
	public readonly string BESTSCORE_FORMAT = "{0:00}:{1:00}.{2:00}";
	/// <summary>Minutes, seconds, hundredths in the record style.</summary>
	public readonly string BESTSCORE_FORMAT2 = "{0:00}'{1:00}\"{2:00}";
	/// <summary>Minutes and seconds.</summary>
	public readonly string BESTTIMEMM_FORMAT = "{0:00}:{1:00}";
	/// <summary>Minutes and seconds of a best score time.</summary>
	public readonly string BESTSCORETIMEMM_FORMAT = "{0:00}:{1:00}";
	/// <summary>Hours, minutes, seconds.</summary>
	public readonly string HOURMINSEC_TIME = "{0:00}:{1:00}:{2:00}";
	/// <summary>Hours added to the time left until the defense points are repaired.</summary>
	public readonly int DP_REPAIRTIME_TIME = 0;
	/// <summary>Unit after a guild battle ranking point count.</summary>
	public readonly string STRING_GVGRANKING_PT = "pt";
}
