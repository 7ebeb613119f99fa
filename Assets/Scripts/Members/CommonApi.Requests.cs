/// <summary>
/// The request builders the CommonApi "...Start" calls send (CommonApi.6): each makes the packet
/// of its call from the call's arguments.
/// </summary>
public partial class CommonApi
{
	/// <summary>
	/// Each builder in this part only wraps its arguments, in the order given, into a new request
	/// object; none of them checks a value, sends anything or reads a reply.
	/// </summary>
	private static MailPostRequest MailPost(MailGroup group, int tgt_no, string title, string message, long item_uid, int item_count)
	{
		return new MailPostRequest(group, tgt_no, title, message, item_uid, item_count);
	}

	private static MailDeleteRequest MailDelete(MailGroup group, long id)
	{
		return new MailDeleteRequest(group, id);
	}

	/// <summary>
	/// The id array goes into the request as given, so an empty or null array is passed on too.
	/// </summary>
	private static DeleteSendGuildMailRequestPacket DeleteSendGuildMail(int[] mailIds)
	{
		return new DeleteSendGuildMailRequestPacket(mailIds);
	}

	private static DeleteSendFriendMailRequestPacket DeleteSendFriendMail(int[] mailIds)
	{
		return new DeleteSendFriendMailRequestPacket(mailIds);
	}

	/// <summary>
	/// to_garage is passed on unchanged; this builder does not pick between bag and garage itself.
	/// </summary>
	private static MailGainItemRequest MailGainItem(MailGroup group, long id, int amount, bool to_garage)
	{
		return new MailGainItemRequest(group, id, amount, to_garage);
	}

	/// <summary>
	/// Both flags are nullable and go into the request as they are, so a flag the caller leaves
	/// null reaches the request as null.
	/// </summary>
	private static MailModifyRequest MailModifyStatus(MailGroup group, long id, bool? protected_flg, bool? already_flg)
	{
		return new MailModifyRequest(group, id, protected_flg, already_flg);
	}

	/// <summary>After items came out of a mail, the bag known so far is out of date: the next fetch asks again.</summary>
	private static void HintMailGainItem(MailGainItemResponse data)
	{
		// A null reply or any result other than SUCCESS leaves the bag block list alone, so only a
		// mail whose items really came out makes the next inventory fetch go back to the server.
		if (data != null && data.result == ServerApiResult.SUCCESS)
		{
			ResetBlockRequestedInventoryList();
		}
	}

	private static GuildStyleUseRequest GuildStyleUse(int style_no, int day)
	{
		return new GuildStyleUseRequest(style_no, day);
	}

	private static GuildStyleListRequest GuildStyleList()
	{
		return new GuildStyleListRequest();
	}

	private static QuestRandomAutoAcceptRequest QuestRandomAutoAccept(int trigger_quest_id, bool cache_update)
	{
		return new QuestRandomAutoAcceptRequest(trigger_quest_id, cache_update);
	}

	/// <summary>
	/// finishItemSelect, useOpenItem and campaignId go into the request in this order next to
	/// quest_id; nothing here picks defaults for them.
	/// </summary>
	private static QuestFinishRequest QuestFinish(int quest_id, long[] finishItemSelect, bool useOpenItem, int campaignId)
	{
		return new QuestFinishRequest(quest_id, finishItemSelect, useOpenItem, campaignId);
	}

	private static QuestClearReserveRequest QuestClearReserve(int quest_id)
	{
		return new QuestClearReserveRequest(quest_id);
	}

	private static QuestWorldItemSendRequest QuestWorldItemSend(int quest_id, QuestUtilInfo.WorldItemSendInfo[] sendInfo)
	{
		return new QuestWorldItemSendRequest(quest_id, sendInfo);
	}

	private static QuestAcceptListRequest QuestAcceptList()
	{
		return new QuestAcceptListRequest();
	}

	private static QuestClearListRequest QuestClearList()
	{
		return new QuestClearListRequest();
	}

	private static AchiveAccountListRequest AchiveAccountListGet()
	{
		return new AchiveAccountListRequest();
	}

	private static MigrationRequest Migration(string migration_code, string src_garnorex_id)
	{
		return new MigrationRequest(migration_code, src_garnorex_id);
	}

	private static JobModifyRequest JobModify(int job_no, int master_skillitem_no)
	{
		return new JobModifyRequest(job_no, master_skillitem_no);
	}

	private static JobStrageRequest JobStrageGet()
	{
		return new JobStrageRequest();
	}

	private static DungeonClearListRequest DungeonGetClearList()
	{
		return new DungeonClearListRequest();
	}

	private static SkillBoostListRequestPacket SkillBoostGetList()
	{
		return new SkillBoostListRequestPacket();
	}

	private static SkillBoostUseRequestPacket SkillBoostUse(int skillItemNo)
	{
		return new SkillBoostUseRequestPacket(skillItemNo);
	}

	/// <summary>
	/// The money, the item list and the premium uid list go into the request side by side; nothing
	/// here checks that they agree or that pay_money is not negative.
	/// </summary>
	private static TradeUploadRequest TradeUpload(long target_display_no, int limit_player_no, bool from_garage, int pay_money, MinimumItemInfo[] pay_itemS, long[] pay_premium_uidS)
	{
		return new TradeUploadRequest(target_display_no, limit_player_no, from_garage, pay_money, pay_itemS, pay_premium_uidS);
	}

	private static TradeDownloadRequest TradeDownload(long display_no, long exchange_display_no, bool to_garage)
	{
		return new TradeDownloadRequest(display_no, exchange_display_no, to_garage);
	}

	private static TradeExchangeRequest TradeExchange(long display_no, long exchange_display_no)
	{
		return new TradeExchangeRequest(display_no, exchange_display_no);
	}

	/// <summary>
	/// start and count go into the request unchecked, so a negative start or a zero count reaches
	/// the server as given; option_display_noS may be null just as the caller passes it.
	/// </summary>
	private static TradeListRequest TradeList(int start, int count, TradeListRequest.ListType type, long[] option_display_noS)
	{
		return new TradeListRequest(start, count, type, option_display_noS);
	}

	/// <summary>A mail's flags could not be changed: say so in the log (the mail list shows the flags the server keeps).</summary>
	private static void HintMailModify(MailModifyResponse data)
	{
		// A null reply or a SUCCESS result logs nothing; any other result is written as its enum
		// name after the fixed prefix "mail modify: ".
		if (data != null && data.result != ServerApiResult.SUCCESS)
		{
			UnityEngine.Debug.LogWarning("mail modify: " + data.result);
		}
	}

	private static ShopCourseAffectRequest ShopCourseAffect()
	{
		return new ShopCourseAffectRequest();
	}
}
