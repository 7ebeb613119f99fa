using System;
using System.Collections.Generic;

/// <summary>GlobalResources.totalPointRankingEventRoomData: rows of TotalPointRankingEventRoomElement, found by the first column of the file.</summary>
public class TotalPointRankingEventRoomData : MasterTable<TotalPointRankingEventRoomData, TotalPointRankingEventRoomElement>
{
	/// <summary>The rows whose eventID is the value.</summary>
	public TotalPointRankingEventRoomElement[] findArrayFromEventID(long value) { return FindByColumn("eventID", value); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class TotalPointRankingEventRoomElement
{
	public int eventID;
	public int limitTimeSec;
	/// <summary>Points a clear of the room gives for its rating and for its defeated enemies.</summary>
	public int ratePoint;
	public int subjugationPoint;
	/// <summary>Expected number of watchers shown for the room.</summary>
	public int suppositionInspection;
	public int roomID;
	public string roomName;
	public string[] value;
	public int waitTimeSec;
}
