using System;
using System.Collections.Generic;

/// <summary>Reply to hiring a guardian (GuildGuardianGet): the result and the monster hired.</summary>
public struct GuardianGetData
{
	public PacketReceiveInfo receiveInfo;
	public ServerApiResult result;
	/// <summary>Monster number of the guardian hired.</summary>
	public int mob_no;

	public GuardianGetData(PacketReceiveInfo receiveInfo, ServerApiResult result, int new_guardian)
	{
		this.receiveInfo = receiveInfo;
		this.result = result;
		mob_no = new_guardian;
	}
}
