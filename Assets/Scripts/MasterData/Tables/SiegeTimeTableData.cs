using System;
using System.Collections.Generic;

/// <summary>GlobalResources.siegeTimeTableData: rows of SiegeTimeTableElement, found by the first column of the file.</summary>
public class SiegeTimeTableData : MasterTable<SiegeTimeTableData, SiegeTimeTableElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class SiegeTimeTableElement
{
	public int game_end_time;
	public int game_period;
	public int game_start_time;
}
