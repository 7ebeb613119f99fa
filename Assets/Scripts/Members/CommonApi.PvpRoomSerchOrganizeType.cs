using System;
using UnityEngine;

public partial class CommonApi
{
	/// <summary>
	/// Which recruitments a room list asks for (sent as the organize type of PvpListRoomRequestPacket;
	/// 0, as the int overloads pass, is every open room).
	/// </summary>
	public enum PvpRoomSerchOrganizeType
	{
		ANY_JOIN = 0,
		GUILD = 1,
		FULL_LEVEL = 2,
	}

	/// <summary>Fetches the player's own guild (guild number 0) with its members.</summary>
	public static Coroutine GetGuildInfoStart(Action<GuildInfo, GuildMemberInfo[]> dst)
	{
		return GetGuildInfoStart(dst, 0, true);
	}
}
