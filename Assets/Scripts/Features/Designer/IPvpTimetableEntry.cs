namespace Designer
{
	/// <summary>
	/// One entry of a stage effect's timetable; tables run from the largest start time down.
	/// </summary>
	public interface IPvpTimetableEntry
	{
		int StartTimeSeconds { get; }
	}
}
