// Stands in for the game server's social side: what characters do with each other is kept in Accounts and given
// back. Mails sent are listed for their recipients (and the sender), with a notice pushed to a recipient in the
// field; a friend or party request is pushed to the character asked, and its answer goes back to the one who
// asked; friends, party members and a guild's members (its maker leads it) are listed; the characters in the
// field are the nearby ones; chat goes to everyone in the field, a whisper to its receiver; an account has the emotes
// of the items its character holds; trade offers are listed for the character they name and exchanged as their
// owners agree; each keeps its block list; a party
// asking for members is listed and joined with its password; the campaign crier lists its table's campaigns, takes
// one entry to each (paid with its items) and keeps a campaign code of the serial code's form; the campaigns of the
// HUD's bonus entry are applied for once each.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace GameServer
{
	internal partial class Session
	{
		/// <summary>FriendAskRespons / PartyInviteAskRespons.status of the answer the asker waits for (CommonApi.AskApplicationFriend).</summary>
		private const int answered = 114;

		/// <summary>The campaigns the campaign crier lists (UnitCampaignControl).</summary>
		private static readonly UnitCampaignData unitCampaigns = Table<UnitCampaignData>("glo_UnitCampaignData");
		/// <summary>The campaigns one applies for from the HUD (CampaignApplyControl).</summary>
		private static readonly CampaignData startCampaigns = Table<CampaignData>("glo_CampaignData");
		/// <summary>The emotes, each given by an item (glo_Emotion item_no).</summary>
		private static readonly EmotionData emotions = Table<EmotionData>("glo_Emotion");

		/// <summary>Requests waiting for this connection's character to answer: the asker and the reply it waits for.</summary>
		private readonly List<KeyValuePair<Accounts.Character, ResponsePacket>> asks = new List<KeyValuePair<Accounts.Character, ResponsePacket>>();

		/// <summary>False when the reply is held back until another character answers.</summary>
		private bool AnswerSocial(object request, object reply)
		{
			Accounts.Character me = Me;
			AnswerMails(request, reply);
			if (ListsOf(reply.GetType(), typeof(FriendInfo)))
			{
				PutAll(reply, me.friends.ConvertAll(FriendOf));
			}
			switch (request)
			{
			case FriendAskRequest ask:
				return Ask(ask.charactor_no, (FriendAskRespons)reply, c => me.friends.Contains(c), c => new FriendPromptRespons { charactor_no = me.No, charactor_name = me.Name, message = ask.message });
			case FriendAnswerRequest answer:
				Accounts.Character friend = Answer(answer.charactor_no, answer.accept);
				if (friend != null && answer.accept && !me.friends.Contains(friend))
				{
					me.friends.Add(friend);
					friend.friends.Add(me);
				}
				break;
			case FriendDelRequest gone:
				me.friends.RemoveAll(c => c.No == gone.charactor_no);
				Accounts.Character former = accounts.Find(gone.charactor_no);
				if (former != null)
				{
					former.friends.Remove(me);
				}
				break;
			case PartyInviteAskRequest invite:
				return Ask(invite.charactor_no, (PartyInviteAskRespons)reply, c => me.party != null && me.party == c.party, c => new PartyInvitePromptRespons { charactor_no = me.No, charactor_name = me.Name, message = invite.message, party_no = me.party != null ? (int)me.party.no : 0 });
			case PartyInviteAnswerRequest join:
				Accounts.Character inviter = Answer(join.charactor_no, join.accept);
				if (inviter != null && join.accept)
				{
					if (inviter.party == null)
					{
						inviter.party = new Accounts.Party { no = accounts.NextSerial(), leader = inviter };
						inviter.party.members.Add(inviter);
					}
					Leave(me);
					me.party = inviter.party;
					me.party.members.Add(me);
				}
				break;
			case PartyTakeupAllChannelRequest takeup:
				// Joins the party asking for members whose leader is named, with its password.
				Accounts.Character leader = accounts.Find(takeup.leader_no);
				Accounts.Party joined = leader != null && leader.session != null ? leader.party : null;
				if (joined == null || joined.accept == null || joined.accept.Value.password != (takeup.text ?? "") || joined.members.Count > joined.accept.Value.amount)
				{
					((PartyTakeupAllChannelResponse)reply).result = (int)ServerApiResult.Error;
					break;
				}
				Leave(me);
				me.party = joined;
				joined.members.Add(me);
				break;
			case BlackListChangeRequestPacket block:
				Accounts.Character blocked = accounts.Find(block.character_no);
				me.blocked.Remove(blocked);
				if (block.enable && blocked != null)
				{
					me.blocked.Add(blocked);
				}
				break;
			case AccountEmotionListRequestPacket _:
				// The emotes of the items the character holds, in any of its stores (as ret, which the emote menu reads, and
				// emotion_id, which the event API's callers read).
				AccountEmotionListResponsePacket emotes = (AccountEmotionListResponsePacket)reply;
				emotes.ret = emotes.emotion_id = Array.ConvertAll(Array.FindAll(emotions.elements, e => e.item_no != 0
					&& new List<List<InventoryListResponsePacket.Bag>>(me.stores.Values).Exists(store => store.Exists(b => b.itemNo == e.item_no))), e => e.emotion_no);
				break;
			case NearCharacterInfoRequest near:
				((NearCharacterInfoResponse)reply).infos = OthersInField().ConvertAll(c => new NearCharacterInfoResponse.NearCharacterInfo { seat_no = c.Seat, player_no = c.No, name = c.Name, level = c.info.inLv, job_no = c.info.inJobNo }).ToArray();
				break;
			case ChatRequestPacket chat:
				ChatResponsePacket said = (ChatResponsePacket)reply;
				said.inCharacterNo = me.No;
				said.inName = me.Name;
				said.inMessage = chat.msg;
				said.inChatType = chat.type;
				said.inTargetCharacterNo = chat.targetCharacterNo;
				foreach (Accounts.Character other in accounts.Online())
				{
					if (other != me && (chat.targetCharacterNo == 0 ? other.info.inFieldNo == me.info.inFieldNo : other.No == chat.targetCharacterNo))
					{
						other.session.Send(said);
					}
				}
				break;
			}
			if (reply is GetCharacterProfileRespons profile && request is GetCharacterProfileRequest asked)
			{
				// The profile of the character asked for: its name, level, job and guild.
				Accounts.Character shown = accounts.Find(asked.character_no);
				profile.player_no = me.No;
				profile.character_info = profile.info = shown == null ? null : new GetCharacterProfileRespons.CharacterProfileInfo { character_no = shown.No, character_name = shown.Name, level = shown.info.inLv, job_no = shown.info.inJobNo, create_date = shown.created, guild_name = shown.guild != null ? shown.guild.info.name : "", guild_no = shown.guild != null ? shown.guild.info.guild_no : 0 };
			}
			if (reply is BlackListGetResponsePacket blockList)
			{
				blockList.list = me.blocked.ConvertAll(c => new BlackListElement { charactor_no = c.No, name = c.Name, level = c.info.inLv, job_no = c.info.inJobNo }).ToArray();
			}
			FieldInfo accepts = reply.GetType().GetField("infoS");
			if (accepts != null && accepts.FieldType == typeof(PartyAcceptInfo[]))
			{
				// The parties asking for members whose leaders are in the field.
				accepts.SetValue(reply, accounts.Online().FindAll(c => c.party != null && c.party.leader == c && c.party.accept != null).ConvertAll(c => c.party.accept.Value).ToArray());
			}
			if (reply is PartyInfoFromPartyNoResponse byNo && request is PartyInfoFromPartyNoRequest asking)
			{
				// The members of the party numbered as asked.
				Accounts.Character member = accounts.Online().Find(c => c.party != null && c.party.no == (asking.party_no != 0 ? asking.party_no : asking.party_id));
				byNo.MemberInfos = member == null ? new List<PartyInfoFromPartyNoResponse.MemberInfo>() : member.party.members.ConvertAll(c => new PartyInfoFromPartyNoResponse.MemberInfo { info = PartyMemberOf(c) });
			}
			if (reply is GetVirtualCurrencyListResponsePacket campaigns)
			{
				// The campaigns of the crier's table, each with the entries made to it.
				campaigns.VirtualCurrencyInfoList = new List<VirtualCurrencyInfo>(Array.ConvertAll(unitCampaigns.elements, c => new VirtualCurrencyInfo { eventNo = c.id, element = c.id, applyCount = me.campaigns.TryGetValue(c.id, out int lots) ? lots : 0, characterNo = me.No }));
			}
			if (request is ApplyVirtualCurrencyRequestPacket entry)
			{
				// An entry to a campaign: once each, paid with lots times its item amount of its item.
				UnitCampaignElement campaign = Array.Find(unitCampaigns.elements, c => c.id == entry.eventNo);
				int stack = Bag(me).FindIndex(b => b.itemUniqueNo == entry.itemUid);
				SetResult(reply, campaign == null ? ServerApiResult.APPLY_VIRTUAL_UNIT_NOT_EXIST
					: me.campaigns.ContainsKey(campaign.id) ? ServerApiResult.APPLY_VIRTUAL_CURRENCY_APPLYED
					: stack < 0 || Bag(me)[stack].itemNo != campaign.applyItemNo || !Accounts.Take(Bag(me), entry.itemUid, entry.lot * campaign.itemAmount, out InventoryListResponsePacket.Bag _) ? ServerApiResult.APPLY_VIRTUAL_NOT_ITEM_COUNT
					: ServerApiResult.Success);
				if (((ApplyVirtualCurrencyResponsePacket)reply).Result == ServerApiResult.Success)
				{
					me.campaigns[campaign.id] = entry.lot;
				}
			}
			if (reply is GetCampaignListResponsePacket offered)
			{
				// The campaigns one may apply for (the HUD's bonus entry), each marked once applied for.
				offered.CampaignInfoList = new List<CampaignInfo>(Array.ConvertAll(startCampaigns.elements, c => new CampaignInfo { CampaignNo = c.id, IsApplied = me.applied.Contains(c.id) }));
			}
			if (request is ApplyCampaignRequestPacket apply)
			{
				SetResult(reply, me.applied.Add(apply.campaignNo) ? ServerApiResult.Success : ServerApiResult.ERR_CAMPAIGN_ALREADY_APPLIED);
			}
			if (reply is RegisteredAddressVirtualCurrencyResponsePacket registered)
			{
				registered.Address = me.campaignCode;
			}
			if (request is AddressVirtualCurrencyRequestPacket code)
			{
				// A campaign code is kept when it has the serial code's form.
				string typed = (code.address ?? "").ToUpperInvariant();
				bool valid = LocalWebServer.IsSerialCode(typed);
				SetResult(reply, valid ? ServerApiResult.Success : ServerApiResult.Error);
				me.campaignCode = valid ? typed : me.campaignCode;
			}
			if (reply is PartyInfoResponse party)
			{
				Accounts.Party mine = me.party;
				List<PartyMemberInfo> members = mine != null ? mine.members.ConvertAll(PartyMemberOf) : new List<PartyMemberInfo>();
				PutAll(reply, members);
				party.leader = party.leaderInfo = mine != null ? PartyMemberOf(mine.leader) : default(PartyMemberInfo);
				party.partyComment = new PartyInfoResponse.PartyCommentData { PartyNo = mine != null ? mine.no : 0 };
				party.party_id = mine != null ? mine.no : 0;
			}
			AnswerGuild(request, reply);
			AnswerTrade(request, reply);
			return true;
		}

		/// <summary>
		/// A friend or party request to the character numbered no: pushed to it when it is in the field, not
		/// already joined with this one and not blocking it, its reply held until it answers; else answered at once as refused.
		/// </summary>
		private bool Ask(int no, ResponsePacket reply, Predicate<Accounts.Character> joined, Func<Accounts.Character, ResponsePacket> prompt)
		{
			Accounts.Character asked = accounts.Find(no);
			FieldInfo status = reply.GetType().GetField("status");
			status.SetValue(reply, answered);
			reply.GetType().GetField("charactor_no").SetValue(reply, no);
			if (asked == null || asked == Me || asked.session == null || joined(asked) || asked.blocked.Contains(Me))
			{
				SetResult(reply, ServerApiResult.Error);
				return true;
			}
			asked.session.asks.Add(new KeyValuePair<Accounts.Character, ResponsePacket>(Me, reply));
			asked.session.Send(prompt(asked));
			return false;
		}

		/// <summary>Answers the request the character numbered no made of this one; the asker, or null when it made none.</summary>
		private Accounts.Character Answer(int no, bool accept)
		{
			int at = asks.FindIndex(a => a.Key.No == no);
			if (at < 0)
			{
				return null;
			}
			KeyValuePair<Accounts.Character, ResponsePacket> ask = asks[at];
			asks.RemoveAt(at);
			ask.Value.GetType().GetField("requestConfirmed").SetValue(ask.Value, accept);
			if (ask.Key.session != null)
			{
				ask.Key.session.Send(ask.Value);
			}
			return ask.Key;
		}

		/// <summary>
		/// What the party requests with no reply do: a party asking for members (made with this character its leader when
		/// it has none), or asking no more; a member leaving, or expelled by its leader.
		/// </summary>
		private void Recruit(object request)
		{
			Accounts.Character me = Me;
			switch (request)
			{
			case PartyChangeAcceptRequest cancel when me.party != null && !cancel.arg0:
				me.party.accept = null;
				break;
			case PartyLeaveRequest _:
				Leave(me);
				break;
			case PartyExpelRequest expel when me.party != null && me.party.leader == me:
				Accounts.Character expelled = me.party.members.Find(c => c.No == expel.tgt_playerNo && c != me);
				if (expelled != null)
				{
					Leave(expelled);
				}
				break;
			case PartyChangeAcceptAllChannelRequest recruit:
				if (me.party == null)
				{
					me.party = new Accounts.Party { no = accounts.NextSerial(), leader = me };
					me.party.members.Add(me);
				}
				me.party.accept = !recruit.arg0 ? (PartyAcceptInfo?)null : new PartyAcceptInfo { party_no = (int)me.party.no, seatNo = me.Seat, leader_no = me.No, leader_name = me.Name, channel_no = 1, comment = recruit.Empty, password = recruit.arg5 ?? "", amount = recruit.amountNum, minLv = recruit.limitLevelMin, maxLv = recruit.limitLevelMax, minReincarnation = recruit.limitReincarnationMin, maxReincarnation = recruit.limitReincarnationMax };
				break;
			}
		}

		/// <summary>
		/// Takes the character out of its party: a party left with one member breaks up, and a leader leaving hands the
		/// party to the next member, asking for none.
		/// </summary>
		private static void Leave(Accounts.Character character)
		{
			Accounts.Party party = character.party;
			if (party != null)
			{
				party.members.Remove(character);
				character.party = null;
				if (party.members.Count == 1)
				{
					Leave(party.members[0]);
				}
				else if (party.leader == character && party.members.Count > 0)
				{
					party.leader = party.members[0];
					party.accept = null;
				}
			}
		}

		private static FriendInfo FriendOf(Accounts.Character c)
		{
			return new FriendInfo { inCharaNo = c.No, inCharaName = c.Name, inJobNo = c.info.inJobNo, inLevel = c.info.inLv, inLogined = c.session != null, login_channel = 1, login_date = DateTime.Now };
		}

		private static PartyMemberInfo PartyMemberOf(Accounts.Character c)
		{
			return new PartyMemberInfo { playerNo = c.No, seatNo = c.Seat, name = c.Name, jobNo = c.info.inJobNo, lv = c.info.inLv, logined = c.session != null, login_channel = 1, hpRate = 1f, mpRate = 1f };
		}

		#region Mail
		/// <summary>Mails sent (to friends, one friend or the guild), listed by group, read, kept, deleted and emptied of their items.</summary>
		private void AnswerMails(object request, object reply)
		{
			Accounts.Character me = Me;
			switch (request)
			{
			case FriendMailMultiPostRequestPacket multi:
				SetResult(reply, Post(MailGroup.FRIEND_RECEIVE, Array.ConvertAll(multi.send_list ?? new int[0], accounts.Find), multi.title, multi.message, default(InventoryListResponsePacket.Bag)));
				break;
			case MailPostRequest post:
				InventoryListResponsePacket.Bag attached = default(InventoryListResponsePacket.Bag);
				if (post.value2 != 0 && !Accounts.Take(Bag(me), post.value2, Math.Max(1, post.value3), out attached))
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				SetResult(reply, Post(post.group, new[] { accounts.Find(post.value1) }, post.text1, post.text2, attached));
				break;
			case GuilAllMailRequestPacket guild:
				SetResult(reply, me.guild == null ? ServerApiResult.Error : Post(MailGroup.GUILD_RECEIVE, me.guild.members.FindAll(c => c != me).ToArray(), guild.title, guild.message ?? guild.mail, default(InventoryListResponsePacket.Bag)));
				break;
			case MailDeleteRequest delete:
				me.mails.RemoveAll(m => m.mail_no == delete.mailId);
				break;
			case DeleteSendFriendMailRequestPacket delete:
				me.mails.RemoveAll(m => m.group == MailGroup.FRIEND_TRANSMISSION && Array.IndexOf(delete.mailIds ?? new int[0], (int)m.mail_no) >= 0);
				break;
			case MailModifyRequest modify:
				int at = me.mails.FindIndex(m => m.mail_no == modify.mailId);
				if (at >= 0)
				{
					MailInfo mail = me.mails[at];
					mail.protected_flg = modify.flag1 ?? mail.protected_flg;
					mail.is_already_read = modify.flag2 ?? mail.is_already_read;
					me.mails[at] = mail;
				}
				break;
			case MailGainItemRequest gain:
				int with = me.mails.FindIndex(m => m.mail_no == gain.mailId);
				if (with < 0)
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				MailInfo taken = me.mails[with];
				if (taken.appended_item_no != 0)
				{
					accounts.Give(me.Store((gain.flag ? InventoryType.Garage : InventoryType.Bag).ToString()), taken.appended_item_no, Math.Max(1, taken.appended_item_count));
				}
				taken.appended_item_no = taken.appended_item_count = 0;
				taken.is_already_read = true;
				me.mails[with] = taken;
				break;
			}
			if (ListsOf(reply.GetType(), typeof(MailInfo)))
			{
				MailGroup group = GroupOf(request);
				List<MailInfo> mails = me.mails.FindAll(m => m.group == group);
				// A paged list (pos, len) gets its page; the count is of the whole mailbox.
				FieldInfo pos = request.GetType().GetField("pos");
				FieldInfo len = request.GetType().GetField("len");
				if (pos != null && len != null)
				{
					int from = Math.Min((short)pos.GetValue(request), mails.Count);
					PutAll(reply, mails.GetRange(from, Math.Max(0, Math.Min((short)len.GetValue(request), mails.Count - from))));
				}
				else
				{
					PutAll(reply, mails);
				}
				foreach (string count in new[] { "unread_mail_count", "mails" })
				{
					FieldInfo field = reply.GetType().GetField(count);
					if (field != null && field.FieldType == typeof(int))
					{
						field.SetValue(reply, count == "mails" ? mails.Count : mails.FindAll(m => !m.is_already_read).Count);
					}
				}
			}
		}

		/// <summary>
		/// Sends a mail from this character to each receiver (in the group given, a copy in the matching sent group
		/// here), with the item attached to the first; a notice goes to each receiver in the field.
		/// </summary>
		private ServerApiResult Post(MailGroup group, Accounts.Character[] to, string title, string message, InventoryListResponsePacket.Bag item)
		{
			Accounts.Character me = Me;
			if (to.Length == 0 || Array.Exists(to, c => c == null))
			{
				return ServerApiResult.Error;
			}
			foreach (Accounts.Character receiver in to)
			{
				MailInfo mail = new MailInfo(group, accounts.NextSerial(), title, me.Name, me.No, message, false, item.itemNo, item.itemCount, false, DateTime.Now, item.itemNo, to.Length > 1, false, false);
				receiver.mails.Add(mail);
				mail.group = group == MailGroup.GUILD_RECEIVE ? MailGroup.GUILD_TRANSMISSION : MailGroup.FRIEND_TRANSMISSION;
				mail.player_name = receiver.Name;
				mail.player_no = receiver.No;
				me.mails.Add(mail);
				item = default(InventoryListResponsePacket.Bag);
				if (receiver.session != null)
				{
					receiver.session.Send(new MailNoticePacket { type = group == MailGroup.GUILD_RECEIVE ? MailNotifyWindow.NotifyType.Guild : MailNotifyWindow.NotifyType.Friend });
				}
			}
			return ServerApiResult.Success;
		}

		/// <summary>The shipped total login bonuses (glo_LoginBonuss), a row for each day logged in.</summary>
		private static readonly LoginBonussData loginBonuses = Table<LoginBonussData>("glo_LoginBonuss");

		/// <summary>
		/// Sends the character the total login bonus of its day-th day logged in (the table's days over again) as a
		/// management mail carrying the day's item; false when the table has no item that day.
		/// </summary>
		private bool MailLoginBonus(Accounts.Character to, int day)
		{
			LoginBonussElement last = loginBonuses.getFinalDay();
			LoginBonussElement row = last == null ? null : loginBonuses.find((day - 1) % last.day + 1);
			if (row == null || row.item_no == 0)
			{
				return false;
			}
			to.mails.Add(new MailInfo(MailGroup.Manage, accounts.NextSerial(), "Login bonus", string.Empty, 0, "Day " + day + " of your logins.", false, row.item_no, row.item_num, false, DateTime.Now, row.item_no, false, false, false));
			return true;
		}

		/// <summary>The mail group a request lists: the one it names, else the one its class is for.</summary>
		private static MailGroup GroupOf(object request)
		{
			FieldInfo field = request.GetType().GetField("group");
			if (field != null && field.FieldType == typeof(MailGroup))
			{
				return (MailGroup)field.GetValue(request);
			}
			switch (request.GetType().Name)
			{
			case nameof(FriendSendMailRequestPacket):
				return MailGroup.FRIEND_TRANSMISSION;
			case nameof(GuildMailRequestPacket):
				return MailGroup.GUILD_RECEIVE;
			case nameof(GuildSendMailRequestPacket):
				return MailGroup.GUILD_TRANSMISSION;
			default:
				return MailGroup.FRIEND_RECEIVE;
			}
		}
		#endregion

		#region Guild
		/// <summary>A guild made is led by its maker; its info and members are listed; dissolving it frees its members.</summary>
		private void AnswerGuild(object request, object reply)
		{
			Accounts.Character me = Me;
			AnswerGuildJobs(request, reply);
			switch (request)
			{
			case GuildCreateRequest create:
				if (me.guild != null || string.IsNullOrEmpty(create.name) || accounts.guilds.Exists(g => g.info.name == create.name))
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				if (create.cost_money > me.money)
				{
					SetResult(reply, ServerApiResult.NOT_ENOUGH_MONEY);
					break;
				}
				me.money -= create.cost_money;
				Accounts.Guild made = new Accounts.Guild();
				made.info = new GuildInfo { guild_no = (int)accounts.NextSerial(), name = create.name, message = create.comment, leader_no = me.No, guild_master_no = me.No, create_date = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), enable = true, lv = 1 };
				made.members.Add(me);
				me.guild = made;
				accounts.guilds.Add(made);
				SendStatus();
				break;
			case GuildDeleteRequest _:
				if (me.guild == null || me.guild.info.leader_no != me.No)
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				accounts.guilds.Remove(me.guild);
				foreach (Accounts.Character member in me.guild.members.ToArray())
				{
					member.guild = null;
				}
				break;
			}
			if (reply is GuildInfoGetRespons info)
			{
				GuildInfoGetRequest asked = request as GuildInfoGetRequest;
				int no = asked == null ? 0 : asked.guild_no != 0 ? asked.guild_no : (int)asked.guild_no0;
				Accounts.Guild guild = no == 0 ? me.guild : accounts.guilds.Find(g => g.info.guild_no == no);
				info.info = guild != null ? guild.info : default(GuildInfo);
				info.memberInfoSS = new GuildInfoGetRespons.MemberInfoSSData { available = true, value = guild != null ? guild.members.ConvertAll(GuildMemberOf).ToArray() : new GuildMemberInfo[0] };
			}
		}

		private static GuildMemberInfo GuildMemberOf(Accounts.Character c)
		{
			return new GuildMemberInfo { charactor_no = c.No, name = c.Name, lv = c.info.inLv, job_no = c.info.inJobNo, permission_scout = c.guild != null && c.guild.info.leader_no == c.No, login_active = c.session != null, login_channel = 1, login_date = DateTime.Now };
		}
		#endregion

		#region Trade
		/// <summary>
		/// Trade offers: an upload takes its items and money from the owner and names who may answer (or the
		/// offer it answers); the lists show the offers made to this character, its own open ones, and the answers
		/// to given offers; an exchange joins an offer and its answer, a refusal marks the offer; a download hands
		/// its owner the joined trade's goods (or its own back, with no exchange) and closes the owner's trade.
		/// </summary>
		private void AnswerTrade(object request, object reply)
		{
			Accounts.Character me = Me;
			switch (request)
			{
			case TradeUploadRequest upload:
				Accounts.Trade trade = new Accounts.Trade();
				List<InventoryListResponsePacket.Bag> from = me.Store((upload.flag ? InventoryType.Garage : InventoryType.Bag).ToString());
				foreach (MinimumItemInfo offered in upload.items ?? new MinimumItemInfo[0])
				{
					InventoryListResponsePacket.Bag item;
					if (!Accounts.Take(from, offered.item_uid, Math.Max(1, offered.item_amount), out item))
					{
						SetResult(reply, ServerApiResult.Error);
						return;
					}
					trade.items.Add(item);
				}
				if (upload.value3 > me.money)
				{
					SetResult(reply, ServerApiResult.NOT_ENOUGH_MONEY);
					return;
				}
				me.money -= upload.value3;
				Accounts.Trade answers = accounts.trades.Find(t => t.info.display_no == upload.value1);
				trade.info.display_no = accounts.NextSerial();
				trade.info.request_display_no = upload.value1;
				trade.info.owner_player_no = me.No;
				trade.info.limit_player_no = answers != null ? answers.info.owner_player_no : upload.value2;
				trade.info.money = upload.value3;
				trade.info.create_date = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				trade.info.itemS = trade.items.ConvertAll(i => new MinimumItemInfo { item_uid = i.itemUniqueNo, item_no = i.itemNo, item_amount = i.itemCount }).ToArray();
				trade.info.used_premium_flgS = new bool[trade.items.Count];
				accounts.trades.Add(trade);
				break;
			case TradeExchangeRequest exchange:
				Accounts.Trade offer = accounts.trades.Find(t => t.info.display_no == exchange.value1);
				Accounts.Trade answer = accounts.trades.Find(t => t.info.display_no == exchange.value2);
				if (offer == null || answer == null || offer.info.finished || answer.info.finished)
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				if (offer == answer)
				{
					offer.info.refused = true;
					break;
				}
				offer.info.exchange_display_no = answer.info.display_no;
				answer.info.exchange_display_no = offer.info.display_no;
				break;
			case TradeDownloadRequest download:
				Accounts.Trade own = accounts.trades.Find(t => t.info.display_no == download.value1 && t.info.owner_player_no == me.No);
				Accounts.Trade joined = accounts.trades.Find(t => t.info.display_no == download.value2);
				if (own == null || own.info.finished)
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				own.info.finished = true;
				Hand(joined ?? own, me);
				break;
			case TradeListRequest list:
				long[] nos = list.values ?? new long[0];
				Predicate<Accounts.Trade> listed;
				switch (list.listType)
				{
				case TradeListRequest.ListType.Received:
					listed = t => t.info.limit_player_no == me.No && !t.info.finished && !t.info.refused;
					break;
				case TradeListRequest.ListType.Send:
					listed = t => t.info.owner_player_no == me.No && !t.info.finished;
					break;
				case TradeListRequest.ListType.RequestDisplayNo:
				case TradeListRequest.ListType.SelectDisplayNo:
					listed = t => Array.IndexOf(nos, t.info.request_display_no) >= 0;
					break;
				default:
					listed = t => Array.IndexOf(nos, t.info.display_no) >= 0;
					break;
				}
				((TradeListResponse)reply).display_info = accounts.trades.FindAll(listed).ConvertAll(t => t.info).ToArray();
				((TradeListResponse)reply).other_created = false;
				break;
			}
		}

		/// <summary>Gives a trade's goods (items and money) to the character.</summary>
		private void Hand(Accounts.Trade trade, Accounts.Character to)
		{
			if (to == null)
			{
				return;
			}
			foreach (InventoryListResponsePacket.Bag item in trade.items)
			{
				accounts.Give(Bag(to), item, item.itemCount);
			}
			to.money += trade.info.money;
			trade.items.Clear();
		}
		#endregion
	}
}
