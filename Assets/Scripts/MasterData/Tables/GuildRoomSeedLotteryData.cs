using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRoomSeedLotteryData: rows of GuildRoomSeedLotteryElement, found by the first column of the file.</summary>
public class GuildRoomSeedLotteryData : MasterTable<GuildRoomSeedLotteryData, GuildRoomSeedLotteryElement>
{
	/// <summary>The shortest and longest fishing time a lottery can draw; left as they are when the lottery has no rows.</summary>
	public void GetFishTime(int lottery_id, ref TimeSpan short_time, ref TimeSpan long_time)
	{
		bool found = false;
		foreach (GuildRoomSeedLotteryElement row in elements)
		{
			if (row.lottery_id != lottery_id)
			{
				continue;
			}
			if (!found || row.time < short_time)
			{
				short_time = row.time;
			}
			if (!found || row.time > long_time)
			{
				long_time = row.time;
			}
			found = true;
		}
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRoomSeedLotteryElement
{
	/// <summary>Lottery the row belongs to, and the time the draw gives.</summary>
	public int lottery_id;
	public TimeSpan time;
}
