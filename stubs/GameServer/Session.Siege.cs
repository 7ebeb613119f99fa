// Stands in for the game server's siege: a guild's master founds an alliance (numbered as its guild), which the
// guild then belongs to (GuildInfo.alli_no); an alliance's info and guilds are those of the guilds that belong to it
// (alliance 0: the asker's). The forts (glo_FoundationBase) are listed with the alliance holding each: none at first.
// A challenge dungeon's room is played on its first floor's field (its floors: Session.Challenge.cs).
using System;
using System.Linq;

namespace GameServer
{
	internal partial class Session
	{
		private static readonly SiegeFortsData forts = Table<SiegeFortsData>("glo_FoundationBase");
		private static readonly ChallengeDungeonFloorData floors = Table<ChallengeDungeonFloorData>("glo_ChallengeDungeonFloorData");

		private void AnswerSiege(object request, object reply)
		{
			Accounts.Guild guild = Me.guild;
			AnswerChallenge(request, reply);
			switch (request)
			{
			case SiegeMakeAllianceRequest _:
				if (guild == null || guild.info.leader_no != Me.No || guild.info.alli_no > 0)
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				guild.info.alli_no = guild.info.guild_no;
				break;
			case SiegeGetAllianceInfoRequest info:
				AllianceData[] guilds = AllianceGuilds(info.value);
				((SiegeGetAllianceInfoResponse)reply).info = guilds.Length > 0 ? guilds[0] : default(AllianceData);
				break;
			case SiegeGetAllianceGuildRequest list:
				((SiegeGetAllianceGuildResponse)reply).list = AllianceGuilds(list.value);
				break;
			case FortInfoListRequest _:
				((FortInfoListResponse)reply).list = forts.elements.Select(f => new SiegeFortSimpleInfo { fort_no = f.fort_no }).ToArray();
				break;
			}
		}

		/// <summary>The field of a challenge dungeon's first floor, where its room is played.</summary>
		private static int FirstFloorField(int dungeonNo)
		{
			ChallengeDungeonFloorElement[] rows = floors.Find(dungeonNo);
			return rows.Length > 0 ? rows[0].field_no : 0;
		}

		/// <summary>The guilds of the alliance (0: the asker's), each with the alliance's number and size.</summary>
		private AllianceData[] AllianceGuilds(int alliNo)
		{
			int no = alliNo > 0 ? alliNo : Me.guild != null ? Me.guild.info.alli_no : 0;
			Accounts.Guild[] members = no > 0 ? accounts.guilds.Where(g => g.info.alli_no == no).ToArray() : new Accounts.Guild[0];
			return members.Select(g => new AllianceData { alli_no = no, alliance_cnt = members.Length, guild_no = g.info.guild_no, guild_name = g.info.name }).ToArray();
		}
	}
}
