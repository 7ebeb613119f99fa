using System;
using System.Collections.Generic;

/// <summary>GlobalResources.myRoomLevelUpTableData: rows of MyRoomLevelUpTableElement, found by the first column of the file.</summary>
public class MyRoomLevelUpTableData : MasterTable<MyRoomLevelUpTableData, MyRoomLevelUpTableElement>
{
	/// <summary>How many friends a room of the level may hold (rows are keyed by level); 0 when none.</summary>
	public int GetFriendCount(long level)
	{
		MyRoomLevelUpTableElement row = find(level);
		return row != null ? row.friend_count : 0;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class MyRoomLevelUpTableElement
{
	public int friend_count;
}
