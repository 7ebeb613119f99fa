using System;
using System.Collections.Generic;

/// <summary>GlobalResources.siegeTimeTableData: rows of SiegeTimeTableElement, found by the first column of the file.</summary>
public class SiegeTimeTableData : MasterTable<SiegeTimeTableData, SiegeTimeTableElement>
{
	/// <summary>
	/// Whether a siege is being held at the time: a row is in session when its day (game_period's
	/// date) is today and the time lies strictly between its start and end times. The row in session,
	/// else the next one to come, is handed to table (nothing when the table has no later row).
	/// </summary>
	public bool IsSession(Action<SiegeTimeTableElement> table, DateTime now)
	{
		SiegeTimeTableElement next = null;
		DateTime next_start = DateTime.MaxValue;
		foreach (SiegeTimeTableElement row in elements)
		{
			DateTime start = row.game_period.Date + TimeSpan.Parse(row.game_start_time);
			DateTime end = row.game_period.Date + TimeSpan.Parse(row.game_end_time);
			if (start < now && now < end)
			{
				table(row);
				return true;
			}
			if (now <= start && start < next_start)
			{
				next = row;
				next_start = start;
			}
		}
		if (next != null)
		{
			table(next);
		}
		return false;
	}

}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class SiegeTimeTableElement
{
	public string game_end_time;
	public DateTime game_period;
	public string game_start_time;
}
