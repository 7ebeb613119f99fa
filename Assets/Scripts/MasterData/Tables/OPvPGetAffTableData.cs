using System;
using System.Collections.Generic;

/// <summary>
/// The player's standing in the tournament (OPvPGetAffTable): entries left (possTimes), the last
/// result (rec, charName), whether the final was seen (final_flg 0: not yet) and the team.
/// </summary>
public class OPvPGetAffTableData
{
	public string charName;
	public int final_flg;
	public int possTimes;
	public int rec;
	public string team_name;
	public ServerApiResult result;

	public OPvPGetAffTableData()
	{
	}

	/// <summary>From the reply (its record, when it carries one) and its result.</summary>
	public OPvPGetAffTableData(PacketReceiveInfo receiveInfo, ServerApiResult result)
	{
		OPvPGetAffTableResponse response = receiveInfo != null ? receiveInfo.packet as OPvPGetAffTableResponse : null;
		if (response != null && response.info != null)
		{
			charName = response.info.charName;
			final_flg = response.info.final_flg;
			possTimes = response.info.possTimes;
			rec = response.info.rec;
			team_name = response.info.team_name;
		}
		this.result = result;
	}
}
