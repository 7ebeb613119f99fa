namespace Designer
{
	/// <summary>
	/// The stage effect timetables, numbered in the order a match runs through them; a search that
	/// finds nothing in one table falls back to the lower-numbered ones.
	/// </summary>
	public enum PvpTimetableId
	{
		None,
		Waiting,
		Playing,
		Exiting,
	}
}
