// Stands in for the game server's guild side past making and dissolving a guild (Session.Social.cs): the guild's
// bulletin board and notice, its recruiting list, applications and their acceptance.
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
	}
}
