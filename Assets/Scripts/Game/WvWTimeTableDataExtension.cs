using System;

/// <summary>Looks up WvW periods (StartDate to EndDate) by local time.</summary>
public static class WvWTimeTableDataExtension
{
	/// <summary>The period under way at time (start included, end excluded); null when none is.</summary>
	public static WvWTimeTableElement FindPeriod(this WvWTimeTableData table, DateTime time)
	{
		return table.find((WvWTimeTableElement e) => e.StartDate <= time && time < e.EndDate);
	}

	/// <summary>The soonest period starting after time; null when none is scheduled.</summary>
	public static WvWTimeTableElement FindPeriodNext(this WvWTimeTableData table, DateTime time)
	{
		WvWTimeTableElement next = null;
		foreach (WvWTimeTableElement e in table.Elements)
		{
			if (e.StartDate > time && (next == null || e.StartDate < next.StartDate))
			{
				next = e;
			}
		}
		return next;
	}
}
