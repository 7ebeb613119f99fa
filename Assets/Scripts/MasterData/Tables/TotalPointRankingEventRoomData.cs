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
	public int roomID;
	public string roomName;
	public string[] value;
	public int waitTimeSec;
}
