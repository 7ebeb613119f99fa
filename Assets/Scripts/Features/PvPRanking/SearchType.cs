namespace PvPRanking
{
	/// <summary>
	/// Whether a ranking list covers every player or only those of one job. The window's pull-down
	/// names the whole list All, the acquisitions name it Total: both are the same value.
	/// </summary>
	public enum SearchType
	{
		Total,
		Feature,
		All = Total,
	}
}
