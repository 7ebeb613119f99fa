using System;
using System.Collections.Generic;

/// <summary>
/// The answer to the player's own application to an official PvP team (OPvPRecAppAns): who
/// answered (charName, empty when nobody has), how (rec: 1, -1 or 2) and the team.
/// </summary>
public class OfficialPvPAppRecData
{
	public string charName = string.Empty;
	public int possTimes;
	public int rec;
	public ServerApiResult result;
	public string team_name;

	public OfficialPvPAppRecData()
	{
	}

	/// <summary>From the reply (its record, when it carries one), its result and the team's name.</summary>
	public OfficialPvPAppRecData(PacketReceiveInfo receiveInfo, ServerApiResult result, string team_name)
	{
		OPvPRecAppResponse response = receiveInfo != null ? receiveInfo.packet as OPvPRecAppResponse : null;
		if (response != null && response.info != null)
		{
			charName = response.info.charName ?? string.Empty;
			possTimes = response.info.possTimes;
			rec = response.info.rec;
		}
		this.result = result;
		this.team_name = team_name;
	}
}
