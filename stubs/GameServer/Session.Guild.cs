// Stands in for the game server's guild side past making and dissolving a guild (Session.Social.cs): the guild's
// bulletin board and notice, its recruiting list (every guild but the asker's), one application a character at a time
// and the leader's answer, which the applicant reads once.
using System;
using System.Collections.Generic;

namespace GameServer
{
	internal partial class Session
	{
		private void AnswerGuildJobs(object request, object reply)
		{
			Accounts.Character me = Me;
			Accounts.Guild guild = me.guild;
			switch (request)
			{
			case GuildMessagePostRequest post:
				if (guild == null || string.IsNullOrEmpty(post.text))
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				guild.messages.Insert(0, new GuildMessageElement { name = me.Name, message = post.text, update_date = DateTime.Now });
				break;
			case GuildMessageListRequest list:
				List<GuildMessageElement> page = new List<GuildMessageElement>();
				int count = list.row_count > 0 ? list.row_count : int.MaxValue;
				for (int i = Math.Max(0, list.limit_start); guild != null && i < guild.messages.Count && page.Count < count; i++)
				{
					page.Add(guild.messages[i]);
				}
				((GuildMessageListResponse)reply).info = new GuildMessageListResponse.Info { messages = page.ToArray(), has_next = guild != null && list.limit_start + page.Count < guild.messages.Count && page.Count == count ? 1 : 0 };
				break;
			case GuildRecruitListRequest _:
				GuildRecruitListRespons recruits = (GuildRecruitListRespons)reply;
				recruits.list = recruits.infoS = Recruiting(me);
				recruits.remnants = recruits.exist_next = false;
				break;
			case GuildRecruitListRecommendedRequestPacket _:
				GuildRecruitListRecommendedRespons recommended = (GuildRecruitListRecommendedRespons)reply;
				recommended.ret = recommended.infoS = Recruiting(me);
				break;
			case GuildApplicationSetRequest apply:
				// One application at a time: a new one (or 0) withdraws the last.
				accounts.guilds.ForEach(g => { g.applicants.Remove(me); g.answers.Remove(me); });
				Accounts.Guild asked = accounts.guilds.Find(g => g.info.guild_no == apply.guild_no);
				if (apply.guild_no != 0 && (asked == null || guild != null))
				{
					SetResult(reply, ServerApiResult.Error);
				}
				else if (asked != null)
				{
					asked.applicants.Add(me);
				}
				break;
			case GuildApplicationGetRequest _:
				GuildApplicationGetRespons state = (GuildApplicationGetRespons)reply;
				Accounts.Guild pending = accounts.guilds.Find(g => g.applicants.Contains(me) || g.answers.ContainsKey(me));
				state.available = state.enable = pending != null && pending.applicants.Contains(me);
				state.guildNo = state.guild_no = pending != null ? pending.info.guild_no : 0;
				state.lastResult = state.last_result = pending != null && pending.answers.ContainsKey(me) ? pending.answers[me] : (bool?)null;
				break;
			case GuildApplicationListRequest _:
				GuildApplicationListRespons applications = (GuildApplicationListRespons)reply;
				applications.applications = applications.infoS = guild == null ? new GuildApplicationListRespons.GuildApplicationInfo[0] : guild.applicants.ConvertAll(c => new GuildApplicationListRespons.GuildApplicationInfo { name = c.Name, lv = c.info.inLv, charactor_no = c.No, job_no = c.info.inJobNo }).ToArray();
				break;
			case GuildMemberAddRequest add:
				Accounts.Character joining = guild != null ? guild.applicants.Find(c => c.No == add.charactor_no) : null;
				if (joining == null || joining.guild != null)
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				guild.applicants.Remove(joining);
				guild.answers[joining] = true;
				guild.members.Add(joining);
				joining.guild = guild;
				break;
			case GuildApplicationRefuseRequest refuse:
				Accounts.Character refused = guild != null ? guild.applicants.Find(c => c.No == refuse.charactor_no || c.No == refuse.character_no) : null;
				if (refused == null)
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				guild.applicants.Remove(refused);
				guild.answers[refused] = false;
				break;
			case GuildPermissionGetRequest permission:
				// Its leader may take members in and use the garage.
				GuildPermissionGetRespons granted = (GuildPermissionGetRespons)reply;
				Accounts.Character asker = accounts.Find(permission.charactor_no != 0 ? permission.charactor_no : permission.character_no) ?? me;
				granted.charactor_no = asker.No;
				granted.guild_no = asker.guild != null ? asker.guild.info.guild_no : 0;
				granted.scout_permission = granted.permission_scout = granted.garage_permission = granted.permission_garage = asker.guild != null && asker.guild.info.leader_no == asker.No;
				break;
			case GuildInfoSetRequest set:
				if (guild == null)
				{
					SetResult(reply, ServerApiResult.Error);
				}
				else if (set.message != null)
				{
					guild.info.message = set.message;
				}
				break;
			}
		}

		/// <summary>The guilds that take members, but the asker's own.</summary>
		private GuildRecruitListRespons.GuildRecruitInfo[] Recruiting(Accounts.Character asker)
		{
			return accounts.guilds.FindAll(g => g != asker.guild).ConvertAll(g => new GuildRecruitListRespons.GuildRecruitInfo { guild_no = g.info.guild_no, name = g.info.name, message = g.info.message, guild_master_no = g.info.leader_no }).ToArray();
		}
	}
}
