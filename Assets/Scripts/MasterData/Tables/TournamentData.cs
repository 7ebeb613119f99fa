using System;
using System.Collections.Generic;

/// <summary>The next battle of a team in the official PvP tournament (OTPvPGetNextBattleInfo); round_no 0 or less when there is none.</summary>
public struct TournamentData
{
	public int round_no;
	/// <summary>Start and end of the battle, unix time in milliseconds.</summary>
	public long finish;
	public long start;
	/// <summary>Team numbers of the battle (0 for an empty slot).</summary>
	public int team1;
	public int team2;
	public int team3;
	public int team4;

	public static TournamentData Create(OTPvPGetNextBattleInfoResponse response)
	{
		return response.info;
	}
}
