using System;
using System.Collections.Generic;

/// <summary>GlobalResources.wvwFieldData: rows of WvWFieldElement, found by the first column of the file.</summary>
public class WvWFieldData : MasterTable<WvWFieldData, WvWFieldElement>
{
	public bool IsLobbyField(long fieldNo)
	{
		WvWFieldElement row = find(fieldNo);
		return row != null && row.is_lobby;
	}

	/// <summary>The lobby field of a team (rows are keyed by field number); 0 when none.</summary>
	public int GetLobbyRoomFieldNo(int team)
	{
		int at = Array.FindIndex(elements, row => row.is_lobby && row.team == team);
		return at < 0 ? 0 : Convert.ToInt32(KeyAt(at));
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class WvWFieldElement
{
	public int team;
	public bool is_lobby;
}
