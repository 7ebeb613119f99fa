using System;
using UnityEngine;

public partial class CommonApi
{
	/// <summary>Names windows are created under: the UI root and the windows' prefab paths.</summary>
	public static class UiName
	{
		public const string UiRoot = GameConstants.UI_ROOT_PATH;
		public const string SkillDetailWindow = "Prefab/UI/Skill/SkillDetailWindow";
	}

	/// <summary>The server's current date and time (the same "core.now" command GetServerTime sends).</summary>
	public static Coroutine ServerDateTimeStart(ServerDateTimeRequestPacket request, Action<DateTime> dst)
	{
		return GetServerTime(dst);
	}

	/// <summary>Sends the member settings of the player's guild; flag true applies them.</summary>
	public static Coroutine SendGuildMenberSetting(Action<ServerApiResult> dst, bool flag)
	{
		return GameCommandApi.CallCommand(args => dst(PServerApiResult.Parse(args[1])), "guild.member.setting", flag ? 1 : 0);
	}

	/// <summary>Deletes the guild room's floor blocks on the server before a layout is published again.</summary>
	public static Coroutine GuildRoomHouseFloorBlockDelete(Action<ServerApiResult> dst)
	{
		return GameCommandApi.CallCommand(args => dst(PServerApiResult.Parse(args[1])), "guildroom.house.floorblock.delete");
	}
}
