using System;
using System.Collections;

public partial class GuildManager
{
	/// <summary>
	/// Fetches the player's own guild (guild number 0) with its members, without any message of
	/// its own: result gets SUCCESS and info the guild when a reply came, else API_ERROR and info
	/// is not called.
	/// </summary>
	public IEnumerator GuildInformationGetQuiet(Action<ServerApiResult> result, Action<GuildInfo, GuildMemberInfo[]> info)
	{
		GuildInfoGetRespons response = null;
		yield return NetManager.inst.ExchangePacket((GuildInfoGetRespons res) =>
		{
			response = res;
		}, new GuildInfoGetRequest(0, true, false, false));
		if (response == null)
		{
			result(ServerApiResult.API_ERROR);
			yield break;
		}
		info(response.info, response.memberInfoSS != null && response.memberInfoSS.available ? response.memberInfoSS.value : null);
		result(ServerApiResult.SUCCESS);
	}
}
