/*
 * Static builders that turn caller arguments into request packets, each through a constructor
 * call, an object initializer, or both. None of them checks its arguments or keeps state, so they
 * can be called in any order and every call returns a new packet. CreatePacket works generically
 * and picks the constructor by reflection at run time, while the named builders fix the packet
 * type at compile time. The auction list overloads share one base builder and then add their item
 * filters and order.
 */
global using static RequestPacket;

using System;
using System.Collections.Generic;

/// <summary>
/// Builders of the request packets. CommonApi calls the Make*/CreatePacket builders without a class
/// name, so they are brought into scope for the whole assembly by the global using above.
/// </summary>
public abstract partial class RequestPacket
{
	/// <summary>
	/// Builds T with the constructor that takes args.
	/// </summary>
	public static T CreatePacket<T>(params object[] args) where T : RequestPacket
	{
		// Activator.CreateInstance picks the public constructor whose parameters fit the runtime
		// types of args, so a wrong count or type shows up only at run time, as
		// MissingMethodException. Example: CreatePacket<SiegeSendAppRequest>(3) runs the (int)
		// constructor, while CreatePacket<SportCancelEntryRequest>() runs the parameterless one.
		return (T)Activator.CreateInstance(typeof(T), args);
	}

	#region login / account
	public static LoginRequestPacket MakeLoginRequestPacket(NetManager netManager)
	{
		// Reads only dstServerId from netManager; a null netManager throws NullReferenceException
		// here.
		return new LoginRequestPacket { dst_server_id = netManager.dstServerId };
	}

	public static InformingRequestPacket MakeInformingRequestPacket(NetManager netManager)
	{
		// Same shape as the login builder: dst_server_id comes from netManager.dstServerId.
		return new InformingRequestPacket { dst_server_id = netManager.dstServerId };
	}

	public static KpiEventRequest MakeKpiEventRequestPacket(NetManager netManager, KpiEventRequest.KpiType kpi_type)
	{
		return new KpiEventRequest(kpi_type);
	}

	public static ChrAddRequestPacket MakeChrAddPacket(string name, int sexNo, int faceNo, int hairType, int hairColorNo, int bodyColorNo, int jobNo, int setNo)
	{
		// The arguments reach the constructor in a different order from this method's parameters.
		// faceNo goes seventh, after jobNo, and hairType goes third.
		return new ChrAddRequestPacket(name, sexNo, hairType, hairColorNo, bodyColorNo, jobNo, faceNo, setNo);
	}

	public static CharaDelRequest MakeChrDeletePacket(int playerNo)
	{
		return new CharaDelRequest(playerNo);
	}
	#endregion

	#region chat / party / friend
	public static ChatRequestPacket MakeChatSendPacket(string id, string text, sbyte type)
	{
		return new ChatRequestPacket(id, text, type);
	}

	/// <summary>
	/// Same as the overload above, then sets targetCharacterNo through the initializer after the
	/// constructor has run.
	/// </summary>
	public static ChatRequestPacket MakeChatSendPacket(int targetCharacterNo, string id, string text, sbyte type)
	{
		return new ChatRequestPacket(id, text, type) { targetCharacterNo = targetCharacterNo };
	}

	public static PartyInviteAskRequest MakePartyRequestPacket(int tgt_id, string messgae)
	{
		return new PartyInviteAskRequest(tgt_id, messgae);
	}

	/// <summary>
	/// Builds the same packet type as MakePartyRejectPacket below, with the answer flag fixed to
	/// true; the reject builder passes false.
	/// </summary>
	public static PartyInviteAnswerRequest MakePartyResponsePacket(int pc_no)
	{
		return new PartyInviteAnswerRequest(pc_no, true);
	}

	public static PartyInviteAnswerRequest MakePartyRejectPacket(int tgt_playerNo, string tgt_name)
	{
		return new PartyInviteAnswerRequest(tgt_playerNo, false);
	}

	public static PartyApplicateRequestPacket MakePartyApplicatePacket(PartyAcceptInfo info)
	{
		return new PartyApplicateRequestPacket { info = info };
	}

	/// <summary>
	/// Builds the same packet as MakePartyRequestPacket, from the same two arguments.
	/// </summary>
	public static PartyInviteAskRequest MakePartyInviteAskRequestPacket(int charactor_no, string message)
	{
		return new PartyInviteAskRequest(charactor_no, message);
	}

	/// <summary>
	/// General form of the two answer builders above, with the flag chosen by the caller.
	/// </summary>
	public static PartyInviteAnswerRequest MakePartyInviteAnswerRequestPacket(int charactor_no, bool answer)
	{
		return new PartyInviteAnswerRequest(charactor_no, answer);
	}

	public static SetPartySettingRequest MakeSetPartySettingRequestPacket(bool isShareExp, bool isLevelSync)
	{
		// partyDivision is not set, so it stays at the enum's zero value. Sending another division
		// needs SetPartySettingRequest's three-argument constructor.
		return new SetPartySettingRequest { isShareExp = isShareExp, isLevelSync = isLevelSync };
	}

	public static GetPartySettingRequest MakeGetPartySettingRequestPacket()
	{
		return new GetPartySettingRequest();
	}

	public static FriendAskRequest MakeFriendAskRequestPacket(int charactor_no, string message)
	{
		return new FriendAskRequest(charactor_no) { message = message };
	}

	/// <summary>
	/// The split here is the reverse of the ask builder's. The answer goes through the constructor
	/// and charactor_no through the initializer, whereas the ask builder passes charactor_no to the
	/// constructor and message through the initializer.
	/// </summary>
	public static FriendAnswerRequest MakeFriendAnswerRequestPacket(int charactor_no, bool answer)
	{
		return new FriendAnswerRequest(answer) { charactor_no = charactor_no };
	}

	public static FriendDelRequest MakeFriendDelRequestPacket(int charactor_no)
	{
		return new FriendDelRequest(charactor_no);
	}

	public static FriendInfoRequestPacket MakeFriendInfoRequestPacket(bool request_login)
	{
		return new FriendInfoRequestPacket { request_login = request_login };
	}
	#endregion

	#region shop / inventory / garage
	public static BuyRequestPacket MakeBuyItemRequestPacket(int item_id, int amount)
	{
		return new BuyRequestPacket { item_id = item_id, amount = amount };
	}

	/// <summary>
	/// Selling names a held item by its long item_uid, whereas buying takes an int item_id.
	/// </summary>
	public static SelRequestPacket MakeSelItemRequestPacket(long item_uid, int amount)
	{
		return new SelRequestPacket { item_uid = item_uid, amount = amount };
	}

	/// <summary>
	/// Sets only the parallel item_uids and amounts arrays, without checking that their lengths
	/// match; itemDatas, num and win stay unset.
	/// </summary>
	public static SellSomeItemsRequestPacket MakeSelSomeItemsRequestPacket(long[] item_uids, int[] amounts)
	{
		return new SellSomeItemsRequestPacket { item_uids = item_uids, amounts = amounts };
	}

	/// <summary>
	/// Sets only itemDatas; the two arrays stay null.
	/// </summary>
	public static SellSomeItemsRequestPacket MakeSelSomeItemsRequestPacket(List<ItemUidAndAmount> itemDatas)
	{
		return new SellSomeItemsRequestPacket { itemDatas = itemDatas };
	}

	public static GarageMovetoBagRequest CreateGarageMovetoBag(InventoryType type, long item_uid, int amount, InventoryType to_type)
	{
		return new GarageMovetoBagRequest { inventoryType = type, item_uid = item_uid, amount = amount, to_type = to_type };
	}

	public static InventoryItemDumpRequestPacket CreateInventoryItemDump(long item_uid, int item_count, InventoryType type)
	{
		return new InventoryItemDumpRequestPacket(item_uid, item_count, type);
	}

	public static GarageListRequestPacket CreateGarageListupBag(InventoryType type)
	{
		return new GarageListRequestPacket(type);
	}

	/// <summary>
	/// A negative amount moves from the bag into the guild garage.
	/// </summary>
	public static GuildMovetoBagRequest CreateGuildGarageMovetoBag(long item_uid, int amount)
	{
		// The sign passes through unchanged: -3 is stored as amount -3, with no conversion to a
		// direction flag here.
		return new GuildMovetoBagRequest { item_uid = item_uid, amount = amount };
	}

	public static GuildGarageListRequestPacket CreateGuildGarageListupBag()
	{
		return new GuildGarageListRequestPacket();
	}

	public static AvatarGarage.AvatarGarageGetInfoRequestPacket CreateAvatarGarageListupBag()
	{
		return new AvatarGarage.AvatarGarageGetInfoRequestPacket();
	}
	#endregion

	#region character
	/// <summary>
	/// name null leaves the name as it is.
	/// </summary>
	public static SetCharacterProfileRequest CreateSetCharacterProfile(string name, string message)
	{
		// height and weight stay at 0, since only name and profile_text are set.
		return new SetCharacterProfileRequest { name = name, profile_text = message };
	}

	public static GetCharacterProfileRequest CreateGetCharacterProfile(int character_no)
	{
		return new GetCharacterProfileRequest(character_no);
	}

	public static JobChangeRequest CreateJobChange(int job_no)
	{
		return new JobChangeRequest { job_id = job_no };
	}

	public static ChrStatCalcRequestPacket CreateChrStatCalc(short in_DEX, short in_STR, short in_INT, short in_MEN, short in_VIT, bool wvw_mode)
	{
		return new ChrStatCalcRequestPacket(in_DEX, in_STR, in_INT, in_MEN, in_VIT, wvw_mode);
	}

	/// <summary>
	/// This builder and the next three Lerning builders only forward their arguments to the
	/// matching constructor.
	/// </summary>
	public static LerningSkillLoadRequestPacket CreateLerningSkillLoadList(bool request_all, bool request_gage)
	{
		return new LerningSkillLoadRequestPacket(request_all, request_gage);
	}

	public static LerningSkillResetRequestPacket CreateLerningSkillReset()
	{
		return new LerningSkillResetRequestPacket();
	}

	public static LerningSkillLernRequestPacket CreateLerningSkillLern(int skillitem_no)
	{
		return new LerningSkillLernRequestPacket(skillitem_no);
	}

	public static LerningSkillUseRequest CreateLerningSkillUse(int skillitem_no, bool enable)
	{
		return new LerningSkillUseRequest(skillitem_no, enable);
	}

	public static TutorialSpecialRequestPacket CreateTutorialSpecial(string command, string args)
	{
		return new TutorialSpecialRequestPacket(command, args);
	}
	#endregion

	#region inspection
	public static InspectionPenetratorRequestPacket CreateInspectionPenetrator()
	{
		return new InspectionPenetratorRequestPacket();
	}

	public static InspectionDisplayRequestPacket CreateInspectionDisplay(bool isEnabled)
	{
		return new InspectionDisplayRequestPacket { isEnabled = isEnabled };
	}

	/// <summary>
	/// Takes no argument, unlike CreateInspectionDisplay, which sets isEnabled.
	/// </summary>
	public static InspectionDisplayFlagRequestPacket CreateInspectionDisplayFlagGet()
	{
		return new InspectionDisplayFlagRequestPacket();
	}
	#endregion

	#region auction
	public static AuctionUploadRequest CreateAuctionUpload(bool from_garage, long item_uid, int amount, int unitprice, int? limit_guild_no, int? limit_chara_no, string password, long? premium_uid, bool is_premium_buyer = false)
	{
		// item_uid is stored as uniqueNo. The nullable limits and premium_uid stay null when null
		// is passed, and is_premium_buyer is false unless given.
		return new AuctionUploadRequest
		{
			from_garage = from_garage,
			uniqueNo = item_uid,
			amount = amount,
			unitprice = unitprice,
			limit_guild_no = limit_guild_no,
			limit_chara_no = limit_chara_no,
			password = password,
			premium_uid = premium_uid,
			is_premium_buyer = is_premium_buyer,
		};
	}

	public static AuctionDownloadRequest CreateAuctionDownload(AuctionDisplayNo auction_display_no, int amount, bool to_garage, string password, long premiumticket_uid = 0)
	{
		// premiumticket_uid is 0 when the caller omits it.
		return new AuctionDownloadRequest
		{
			auction_display_no = auction_display_no,
			amount = amount,
			to_garage = to_garage,
			password = password,
			premiumticket_uid = premiumticket_uid,
		};
	}

	public static AuctionDisplayListRequest CreateAuctionDisplayListByOwn()
	{
		// Only by_own is set; every filter and paging field keeps its default.
		return new AuctionDisplayListRequest { by_own = true };
	}

	public static AuctionDisplayListRequest CreateAuctionDisplayList(byte recentCount, byte limit, int order_start_index, int min_money, int max_money, bool isIgnoreTicket, bool isIgnorePasswordProduct)
	{
		// Base for the two overloads below, which call it with recentCount 0 and then add their
		// filters. Here item_noS, item_no_min, item_no_max and order keep their defaults.
		return new AuctionDisplayListRequest
		{
			recent_count = recentCount,
			limit = limit,
			order_start_index = order_start_index,
			min_money = min_money,
			max_money = max_money,
			isIgnoreTicket = isIgnoreTicket,
			isIgnorePasswordProduct = isIgnorePasswordProduct,
		};
	}

	public static AuctionDisplayListRequest CreateAuctionDisplayList(byte limit, int[] item_noS, AuctionOrder order, int order_start_index, int min_money, int max_money, bool isIgnoreTicket, bool isIgnorePasswordProduct)
	{
		// recentCount is fixed at 0, so every packet from this overload has recent_count 0, with
		// item_noS and order added afterwards.
		AuctionDisplayListRequest packet = CreateAuctionDisplayList(0, limit, order_start_index, min_money, max_money, isIgnoreTicket, isIgnorePasswordProduct);
		packet.item_noS = item_noS;
		packet.order = order;
		return packet;
	}

	/// <summary>
	/// Lists the items whose item numbers lie in [item_no_min, item_no_max].
	/// </summary>
	public static AuctionDisplayListRequest CreateAuctionDisplayList(byte limit, ushort item_no_min, ushort item_no_max, AuctionOrder order, int order_start_index, int min_money, int max_money, bool isIgnoreTicket, bool isIgnorePasswordProduct)
	{
		// Example: item_no_min 100 and item_no_max 120 are stored as given. Nothing checks that
		// min does not exceed max, and item_noS stays null.
		AuctionDisplayListRequest packet = CreateAuctionDisplayList(0, limit, order_start_index, min_money, max_money, isIgnoreTicket, isIgnorePasswordProduct);
		packet.item_no_min = item_no_min;
		packet.item_no_max = item_no_max;
		packet.order = order;
		return packet;
	}

	public static AuctionBidListRequest CreateAuctionBidList(byte limit, AuctionBidNo start_bid_no, int target_item_no, ItemElementBase.NewItemKind item_category, int player_no, AuctionDisplayNo display_no)
	{
		return new AuctionBidListRequest
		{
			limit = limit,
			start_bid_no = start_bid_no,
			target_item_no = target_item_no,
			item_category = item_category,
			player_no = player_no,
			display_no = display_no,
		};
	}

	public static AuctionItemDetailRequest CreateAuctionItemGetDatail(long item_uid)
	{
		// item_uid goes into UniqueNo, capitalized, unlike the upload builder's uniqueNo.
		return new AuctionItemDetailRequest { UniqueNo = item_uid };
	}
	#endregion

	#region field
	public static MobfieldDeadReturnRequest CreateMobfieldDeadReturn(bool force_entrance)
	{
		return new MobfieldDeadReturnRequest(force_entrance);
	}

	public static MobfieldInfoRequest CreateMobfieldInfo(int field_no)
	{
		return new MobfieldInfoRequest(field_no);
	}
	#endregion
}
