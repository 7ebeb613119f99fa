/*
 * Static networking wrappers for inventory, storage, auction, profile, skill and tutorial
 * requests. Almost every method builds a request with a RequestPacket factory and hands it to
 * NetManager.inst together with a typed response handler. The handler unpacks the response and
 * calls the caller's dst only when dst is not null. The method returns NetManager's Coroutine so
 * the caller can yield on it. _WaitDialog variants also pass a cancel action, and WithTrap
 * variants also pass a predicate over the response. The log and inspection-notify calls return
 * nothing and take no reply handler.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public partial class CommonApi : CommonUtil
{
	#region INVENTORY
	/// <summary>
	/// Moves amount units of item_uid out of storage of the given type. dst receives the response's
	/// GetResult value once the reply arrives.
	/// </summary>
	public static Coroutine MoveFromGarageStart(System.Action<ServerApiResult> dst, InventoryType type, long item_uid, int amount)
	{
		// A null dst does not stop the request from being sent; only the result is dropped.
		System.Action<GarageMovetoBagRespons> callback = delegate (GarageMovetoBagRespons res)
		{
			if (dst != null)
			{
				dst(res.GetResult());
			}
		};
		// Always targets the bag, whatever storage type the item comes from; MoveToGarageStart
		// shares this request builder and differs only by letting the caller choose the
		// destination.
		return NetManager.inst.ExchangePacket(callback, RequestPacket.CreateGarageMovetoBag(type, item_uid, amount, InventoryType.inventory));
	}
	/// <summary>
	/// With to_type left at its default of inventory, this builds exactly the same request as
	/// MoveFromGarageStart with the same arguments.
	/// </summary>
	public static Coroutine MoveToGarageStart(System.Action<ServerApiResult> dst, InventoryType type, long item_uid, int amount, InventoryType to_type=InventoryType.inventory)
	{
		System.Action<GarageMovetoBagRespons> callback = delegate (GarageMovetoBagRespons res)
		{
			if (dst != null)
			{
				dst(res.GetResult());
			}
		};
		return NetManager.inst.ExchangePacket(callback, RequestPacket.CreateGarageMovetoBag(type, item_uid, amount, to_type));
	}
	/// <summary>
	/// Discards item_count of item_uid from the given inventory type. Unlike the move calls, dst
	/// receives the packet's own Result enum instead of a ServerApiResult.
	/// </summary>
	public static Coroutine InventoryItemDump(System.Action<InventoryItemDumpResponsePacket.Result> dst, long item_uid, int item_count, InventoryType type)
	{
		return NetManager.inst.ExchangePacket(delegate (InventoryItemDumpResponsePacket res)
		{
			if (dst != null) dst(res.result);
		}, RequestPacket.CreateInventoryItemDump(item_uid, item_count, type));
	}
	#endregion


	#region GARAGE
	/// <summary>
	/// Requests the bag list of one storage type. On success dst gets the bags and max_bags from
	/// the response.
	/// </summary>
	public static Coroutine ListupSubBagStart(System.Action<InventoryListResponsePacket.Bag[], int> dst, InventoryType type)
	{
		return NetManager.inst.ExchangePacket(delegate (GarageListResponsePacket res)
		{
			if (dst != null)
			{
				if (res.result == GarageListResponsePacket.Result.Success)
				{
					dst(res.bags, res.max_bags);
				}
				else
				{
					// On any failure the caller gets a null array and 0, so callers must check for
					// null before reading bags.
					dst(null, 0);
				}
			}
		}, RequestPacket.CreateGarageListupBag(type));
	}
	/// <summary>
	/// Sends the same request with the same null/0 failure rule as ListupSubBagStart, but through
	/// ExchangePacketWithDialog, which also takes the caller's cancel action.
	/// </summary>
	public static Coroutine ListupGarageStart_WaitDialog(System.Action<InventoryListResponsePacket.Bag[], int> dst, System.Action cancel, InventoryType type)
	{
		return NetManager.inst.ExchangePacketWithDialog(delegate (GarageListResponsePacket res)
		{
			if (dst != null)
			{
				if (res.result == GarageListResponsePacket.Result.Success)
				{
					dst(res.bags, res.max_bags);
				}
				else
				{
					dst(null, 0);
				}
			}
		}, cancel, RequestPacket.CreateGarageListupBag(type));
	}
	/// <summary>
	/// This overload passes the whole response to dst without the null/0 mapping, so the caller
	/// must check res.result itself.
	/// </summary>
	public static Coroutine ListupGarageStart_WaitDialog(System.Action<GarageListResponsePacket> dst, System.Action cancel, InventoryType type)
	{
		return NetManager.inst.ExchangePacketWithDialog(delegate (GarageListResponsePacket res) { if( dst != null ) dst(res); }, cancel, RequestPacket.CreateGarageListupBag(type));
	}
	#endregion

	#region GUILD_GARAGE
	/// <summary>
	/// Guild storage takes no storage type. The amount is sent unchanged, as a positive value,
	/// which is the opposite direction to the negated amount in MoveToGuildGarageStart.
	/// </summary>
	public static Coroutine MoveFromGuildGarageStart(System.Action<ServerApiResult> dst, long item_uid, int amount)
	{
		System.Action<GuildGarageMovetoBagRespons> callback = delegate (GuildGarageMovetoBagRespons res)
		{
			if (dst != null)
			{
				dst(res.GetResult());
			}
		};
		return NetManager.inst.ExchangePacket(callback, RequestPacket.CreateGuildGarageMovetoBag(item_uid, amount));
	}
	public static Coroutine MoveToGuildGarageStart(System.Action<ServerApiResult> dst, long item_uid, int amount)
	{
		System.Action<GuildGarageMovetoBagRespons> callback = delegate (GuildGarageMovetoBagRespons res)
		{
			if (dst != null)
			{
				dst(res.GetResult());
			}
		};
		// The same move request serves both directions; the sign of the amount selects it, so a
		// negated amount moves from bag into guild storage. Passing an already negative amount
		// would flip the direction back.
		return NetManager.inst.ExchangePacket(callback, RequestPacket.CreateGuildGarageMovetoBag(item_uid, -amount));
	}
	/// <summary>
	/// The guild list result is checked against GarageListResponsePacket.Result.Success, the same
	/// enum as the personal storage list. Failure maps to null and 0 in the same way.
	/// </summary>
	public static Coroutine ListupGuildGarageStart(System.Action<InventoryListResponsePacket.Bag[], int> dst)
	{
		return NetManager.inst.ExchangePacket(delegate (GuildGarageListResponsePacket res)
		{
			if (dst != null)
			{
				if (res.result == GarageListResponsePacket.Result.Success)
				{
					dst(res.bags, res.max_bags);
				}
				else
				{
					dst(null, 0);
				}
			}
		}, RequestPacket.CreateGuildGarageListupBag());
	}
	#endregion


	#region AVATAR_GARAGE
	/// <summary>
	/// Unlike the other list calls, the avatar response holds AvatarItem records. They are rebuilt
	/// here into Bag entries, and each item_id is mapped through
	/// AvatarItemIDToServerInventoryItemID.
	/// </summary>
	public static Coroutine ListupAvatarGarageStart(System.Action<InventoryListResponsePacket.Bag[], int> dst)
	{
		return NetManager.inst.ExchangePacket(delegate (AvatarGarage.AvatarGarageGetInfoResponsePacket res)
		{
			if (dst != null)
			{
				if (res.result == AvatarGarage.AvatarGarageGetInfoResponsePacket.Result.Success)
				{
					List<InventoryListResponsePacket.Bag> bags = new List<InventoryListResponsePacket.Bag>();
					foreach(AvatarItem ai in res.list)
					{
						// Each avatar item becomes a bag entry with count 1 and -1 in the last
						// field; its uid is cast to uint, which drops the upper bits of a long
						// uid.
						bags.Add(new InventoryListResponsePacket.Bag(AvatarItemIDToServerInventoryItemID(ai.item_id), 1,ai.expire_time ,(uint)ai.item_uid, (int)ai.slot.num, -1));
					}

					// Avatar storage sends no bag limit, so 0 is passed as the maximum, the same
					// value used for failure.
					dst(bags.ToArray(), 0);
				}
				else
				{
					dst(null, 0);
				}
			}
		}, RequestPacket.CreateAvatarGarageListupBag());
	}
	#endregion


	#region CHARACTOR
	/// <summary>
	/// Sends message as the second argument of the profile request, with null as the first; dst
	/// gets the converted result.
	/// </summary>
	public static Coroutine SetCharacterProfileStart(System.Action<ServerApiResult> dst, string message)
	{
		return NetManager.inst.ExchangePacket(delegate (SetCharacterProfileRespons res)
		{
			if (dst != null)
			{
				dst(res.GetResult());
			}
		}, RequestPacket.CreateSetCharacterProfile(null, message));
	}
	#endregion

	#region CHARACTOR_PROFILE
	/// <summary>
	/// Fetches the profile of character_no through ExchangePacketWithTrap. The predicate returns
	/// true for a response whose player_no is 0 or the field player's number, so
	/// PlayerController.inst.fieldPlayer must exist when a reply is checked. dst gets
	/// character_info, or null when the response has none.
	/// </summary>
	public static Coroutine GetCharacterProfileStart(System.Action<GetCharacterProfileRespons.CharacterProfileInfo> dst, int character_no)
	{
		return NetManager.inst.ExchangePacketWithTrap(delegate (GetCharacterProfileRespons res)
		{
			if (dst != null)
			{
				if (res.character_info != null)
				{
					dst(res.character_info);
				}
				else
				{
					dst(null);
				}
			}
		}, RequestPacket.CreateGetCharacterProfile(character_no), delegate (GetCharacterProfileRespons e) { return e.player_no == 0 || e.player_no == PlayerController.inst.fieldPlayer.playerNo; });
	}
	/// <summary>
	/// Dialog variant of GetCharacterProfileStart, with the same predicate and null rule plus the
	/// caller's cancel action.
	/// </summary>
	public static Coroutine GetCharacterProfileStart_WaitDialog(System.Action<GetCharacterProfileRespons.CharacterProfileInfo> dst, System.Action cancel, int character_no)
	{
		return NetManager.inst.ExchangePacketWithTrapAndDialog(delegate (GetCharacterProfileRespons res)
		{
			if (dst != null)
			{
				if (res.character_info != null)
				{
					dst(res.character_info);
				}
				else
				{
					dst(null);
				}
			}
		}, cancel, RequestPacket.CreateGetCharacterProfile(character_no), delegate (GetCharacterProfileRespons e) { return e.player_no == 0 || e.player_no == PlayerController.inst.fieldPlayer.playerNo; });
	}
	#endregion

	#region INSPECTION_FUNCTION
	/// <summary>
	/// Builds the inspection notify request and passes true as the second argument of SendPacket.
	/// </summary>
	public static void ActionInspectionNotifyStart()
	{
		// Sent without waiting for a reply, so there is no result to report.
		NetManager.inst.SendPacket(RequestPacket.CreateInspectionPenetrator(), true);
	}
	/// <summary>
	/// Sends the isEnabled flag and hands the full response to dst.
	/// </summary>
	public static Coroutine ChangeInspectionDisplayEnabledStart(System.Action<InspectionDisplayResponsePacket> dst, bool isEnabled)
	{
		return NetManager.inst.ExchangePacket(delegate (InspectionDisplayResponsePacket res)
		{
			if (dst != null) dst(res);
		}, RequestPacket.CreateInspectionDisplay(isEnabled));
	}
	/// <summary>
	/// Reads the inspection display setting; dst gets only res.display.
	/// </summary>
	public static Coroutine GetInspectionDisplayStart(System.Action<bool> dst)
	{
		return NetManager.inst.ExchangePacket(delegate (InspectionDisplayFlagResponsePacket res)
		{
			if (dst != null) dst(res.display);
		}, RequestPacket.CreateInspectionDisplayFlagGet());
	}
	#endregion

	#region AUCTION
	/// <summary>
	/// Lists an item for auction, from storage when from_garage is true. The nullable guild limit,
	/// character limit and premium uid may each be null and are forwarded as given.
	/// </summary>
	public static Coroutine AuctionUploadStart(System.Action<ServerApiResult> dst, bool from_garage, long item_uid, int amount, int unitprice, int? limit_guild_no, int? limit_chara_no, string password, long? premium_uid)
	{
		return NetManager.inst.ExchangePacket(delegate (AuctionUploadRespons res)
		{
			if (dst != null)
			{
				dst(res.GetResult());
			}
		}, RequestPacket.CreateAuctionUpload(from_garage, item_uid, amount, unitprice, limit_guild_no, limit_chara_no, password, premium_uid));
	}
	/// <summary>
	/// Overload with a required premium_uid and is_premium_buyer, both forwarded to the matching
	/// CreateAuctionUpload overload.
	/// </summary>
	public static Coroutine AuctionUploadStart(System.Action<ServerApiResult> dst, bool from_garage, long item_uid, int amount, int unitprice, int? limit_guild_no, int? limit_chara_no, string password, long premium_uid, bool is_premium_buyer)
	{
		return NetManager.inst.ExchangePacket(delegate (AuctionUploadRespons res)
		{
			if (dst != null)
			{
				dst(res.GetResult());
			}
		}, RequestPacket.CreateAuctionUpload(from_garage, item_uid, amount, unitprice, limit_guild_no, limit_chara_no, password, premium_uid , is_premium_buyer));
	}
	/// <summary>
	/// Buys amount units of the listing auction_display_no, into storage when to_garage is true;
	/// password is forwarded unchanged.
	/// </summary>
	public static Coroutine AuctionBuyStart(System.Action<ServerApiResult> dst, AuctionDisplayNo auction_display_no, int amount, bool to_garage, string password)
	{
		return NetManager.inst.ExchangePacket(delegate (AuctionDownloadRespons res)
		{
			if (dst != null)
			{
				dst(res.GetResult());
			}
		}, RequestPacket.CreateAuctionDownload(auction_display_no, amount, to_garage, password));
	}
	/// <summary>
	/// The same purchase with a premium ticket uid added to the request.
	/// </summary>
	public static Coroutine AuctionBuyStart(System.Action<ServerApiResult> dst, AuctionDisplayNo auction_display_no, int amount, bool to_garage, string password, long premiumticket_uid)
	{
		return NetManager.inst.ExchangePacket(delegate (AuctionDownloadRespons res)
		{
			if (dst != null)
			{
				dst(res.GetResult());
			}
		}, RequestPacket.CreateAuctionDownload(auction_display_no, amount, to_garage, password, premiumticket_uid));
	}
	/// <summary>
	/// Withdrawal reuses the download request with amount -1 and a null password. Besides the
	/// result, dst receives res.unitprice from the reply.
	/// </summary>
	public static Coroutine AuctionWithdrawalStart(System.Action<ServerApiResult, int> dst, AuctionDisplayNo auction_display_no, bool to_garage)
	{
		return NetManager.inst.ExchangePacket(delegate (AuctionDownloadRespons res)
		{
			if (dst != null)
			{
				dst(res.GetResult(), res.unitprice);
			}
		}, RequestPacket.CreateAuctionDownload(auction_display_no, -1, to_garage, null));
	}
	/// <summary>
	/// dst receives display_lists exactly as sent, with no result check.
	/// </summary>
	public static Coroutine AuctionDisplayListByOwnStart(System.Action<AuctionDisplayInfo[]> dst)
	{
		return NetManager.inst.ExchangePacket(delegate (AuctionDisplayListRespons res)
		{
			if (dst != null)
			{
				dst(res.display_lists);
			}
		}, RequestPacket.CreateAuctionDisplayListByOwn());
	}
	/// <summary>
	/// The same own-listings request, through the dialog exchange with the caller's cancel action.
	/// </summary>
	public static Coroutine AuctionDisplayListByOwnStart_WaitDialog(System.Action<AuctionDisplayInfo[]> dst, System.Action cancel)
	{
		return NetManager.inst.ExchangePacketWithDialog(delegate (AuctionDisplayListRespons res) { if (dst != null) dst(res.display_lists); }, cancel, RequestPacket.CreateAuctionDisplayListByOwn());
	}

	/// <summary>
	/// The single recnt_count byte is sent as both recentCount and limit, so one value from 0 to
	/// 255 sets both. dst also gets exist_repeat.
	/// </summary>
	public static Coroutine AuctionDisplayListRecentStart(System.Action<AuctionDisplayInfo[], bool> dst, byte recnt_count, int order_start_index, int min_money, int max_money ,bool isIgnoreTicket , bool isIgnorePasswordProduct)
	{
		return NetManager.inst.ExchangePacket(delegate (AuctionDisplayListRespons res)
		{
			if (dst != null)
			{
				dst(res.display_lists, res.exist_repeat);
			}
		}, RequestPacket.CreateAuctionDisplayList(recentCount: recnt_count, limit: recnt_count, order_start_index: order_start_index, min_money: min_money, max_money: max_money , isIgnoreTicket: isIgnoreTicket, isIgnorePasswordProduct: isIgnorePasswordProduct));
	}

	/// <summary>
	/// Searches listings by the item numbers in item_noS, using the caller's order, start index,
	/// price range and two ignore flags.
	/// </summary>
	public static Coroutine AuctionDisplayListByItemNoStart(System.Action<AuctionDisplayInfo[], bool> dst, byte limit, int[] item_noS, AuctionOrder order, int order_start_index, int min_money, int max_money, bool isIgnoreTicket, bool isIgnorePasswordProduct)
	{
		return NetManager.inst.ExchangePacket(delegate (AuctionDisplayListRespons res)
		{
			if (dst != null)
			{
				dst(res.display_lists, res.exist_repeat);
			}
		}, RequestPacket.CreateAuctionDisplayList(limit, item_noS, order, order_start_index, min_money, max_money , isIgnoreTicket, isIgnorePasswordProduct));
	}
	/// <summary>
	/// The category becomes an item-number range of 1000 numbers. For example, category 3 sends
	/// 3000 as the low bound and 1000*4-1 = 3999 as the high bound. The ushort casts keep both
	/// bounds in range only while category is at most 64.
	/// </summary>
	public static Coroutine AuctionDisplayListByItemCategoryStart(System.Action<AuctionDisplayInfo[], bool> dst, byte limit, ItemElementBase.NewItemKind category, AuctionOrder order, int order_start_index, int min_money, int max_money, bool isIgnoreTicket, bool isIgnorePasswordProduct)
	{
		return NetManager.inst.ExchangePacket(delegate (AuctionDisplayListRespons res)
		{
			if (dst != null)
			{
				dst(res.display_lists, res.exist_repeat);
			}
		}, RequestPacket.CreateAuctionDisplayList(limit, (ushort)(1000 * (int)category), (ushort)(1000 * ((int)category + 1) - 1), order, order_start_index, min_money, max_money , isIgnoreTicket, isIgnorePasswordProduct));
	}

	/// <summary>
	/// Low and high bounds are the same single number, 1000*category+subcategory. For example,
	/// category 3 with subcategory 5 sends 3005 to 3005.
	/// </summary>
	public static Coroutine AuctionDisplayListByItemCategoryStart(System.Action<AuctionDisplayInfo[], bool> dst, byte limit, ItemElementBase.NewItemKind category, ItemElementBase.NewItemSubKind subcategory, AuctionOrder order, int order_start_index, int min_money, int max_money, bool isIgnoreTicket, bool isIgnorePasswordProduct)
	{
		return NetManager.inst.ExchangePacket(delegate (AuctionDisplayListRespons res)
		{
			if (dst != null) dst(res.display_lists, res.exist_repeat);
		}, RequestPacket.CreateAuctionDisplayList(limit, (ushort)(1000 * (int)category + (int)subcategory), (ushort)(1000 * (int)category + (int)subcategory), order, order_start_index, min_money, max_money, isIgnoreTicket, isIgnorePasswordProduct));
	}
	/// <summary>
	/// Lists bids from start_bid_no, sending 0 for item number, category and player and a default
	/// display number. dst also receives is_finished.
	/// </summary>
	public static Coroutine AuctionBidListAllStart(System.Action<AuctionBidInfo[], bool> dst, byte limit, AuctionBidNo start_bid_no)
	{
		return NetManager.inst.ExchangePacket(delegate (AuctionBidListRespons res)
		{
			if (dst != null) dst(res.bid_lists, res.is_finished);
		}, RequestPacket.CreateAuctionBidList(limit, start_bid_no, 0, 0, 0, default(AuctionDisplayNo)));
	}

	/// <summary>
	/// Bids for the local player, paged by limit and start_bid_no like AuctionBidListAllStart.
	/// </summary>
	public static Coroutine AuctionBidListByOwnSelStart(System.Action<AuctionBidInfo[], bool> dst, byte limit, AuctionBidNo start_bid_no)
	{
		// The category value 0 is not used by any item kind, so it is fixed at 0 here.
		ItemElementBase.NewItemKind item_category = (ItemElementBase.NewItemKind)0; // NOTE: 0 は 無いので、ここでの指定値は 0 固定
		// Read when the request is built, so the list is filtered to the local player as of this
		// call.
		int player_no = PlayerController.inst.fieldPlayer.playerNo;
		return NetManager.inst.ExchangePacket(delegate (AuctionBidListRespons res)
		{
			if (dst != null) dst(res.bid_lists, res.is_finished);
		}, RequestPacket.CreateAuctionBidList(limit, start_bid_no, 0, item_category, player_no , default(AuctionDisplayNo)));
	}

	public static Coroutine AuctionBidListByOwnBuyStart(System.Action<AuctionBidInfo[], bool> dst, byte limit, AuctionBidNo start_bid_no)
	{
		// Same fixed 0 category as AuctionBidListByOwnSelStart.
		ItemElementBase.NewItemKind item_category = (ItemElementBase.NewItemKind)0; // NOTE: 0 は 無いので、ここでの指定値は 0 固定
		// This request is built exactly like AuctionBidListByOwnSelStart; both send the local
		// player's number with the same arguments.
		int player_no = PlayerController.inst.fieldPlayer.playerNo;
		return NetManager.inst.ExchangePacket(delegate (AuctionBidListRespons res)
		{
			if (dst != null) dst(res.bid_lists, res.is_finished);
		}, RequestPacket.CreateAuctionBidList(limit, start_bid_no, 0, item_category, player_no , default(AuctionDisplayNo)));
	}

	/// <summary>
	/// Filters by target_item_no only, while category and player stay 0.
	/// </summary>
	public static Coroutine AuctionBidListByItemStart(System.Action<AuctionBidInfo[], bool> dst, byte limit, AuctionBidNo start_bid_no, int target_item_no)
	{
		return NetManager.inst.ExchangePacket(delegate (AuctionBidListRespons res)
		{
			if (dst != null) dst(res.bid_lists, res.is_finished);
		}, RequestPacket.CreateAuctionBidList(limit, start_bid_no, target_item_no , 0 , 0, default(AuctionDisplayNo)));
	}
	/// <summary>
	/// Sends limit 1 from a default bid number, keyed by display_no. dst receives a nullable
	/// AuctionBidInfo.
	/// </summary>
	public static Coroutine AuctionBidListByDisplayNo(System.Action<AuctionBidInfo?> dst, AuctionDisplayNo display_no)
	{
		return NetManager.inst.ExchangePacket(delegate (AuctionBidListRespons res)
		{
			if (dst != null)
			{
				// Asks for one bid by display number; an empty list is reported as null. The list
				// itself is assumed non-null.
				if (res.bid_lists.Length > 0)
				{
					dst(res.bid_lists[0]);
				}
				else
				{
					dst(null);
				}
			}
		}, RequestPacket.CreateAuctionBidList(1, default(AuctionBidNo), 0, 0, 0, display_no));
	}
	/// <summary>
	/// The predicate accepts a reply whose ssl_command_no equals item_uid, so the item uid is what
	/// matches this answer. dst receives the base ResponsePacket.
	/// </summary>
	public static Coroutine AuctionItemGetDatailStart(System.Action<ResponsePacket> dst, long item_uid)
	{
		return NetManager.inst.ExchangePacketWithTrap(delegate (ResponsePacket res)
		{
			if (dst != null)
			{
				dst(res);
			}
		}, RequestPacket.CreateAuctionItemGetDatail(item_uid), delegate (ResponsePacket r) { return r.ssl_command_no == item_uid; });
	}
	#endregion


	#region MOB_FIELD

	/// <summary>
	/// Sends force_entrance in the request; dst gets the converted result.
	/// </summary>
	public static Coroutine DoDeadReturnStart(System.Action<ServerApiResult> dst, bool force_entrance)
	{
		return NetManager.inst.ExchangePacket(delegate (MobfieldDeadReturnResponse res)
		{
			if (dst != null)
			{
				dst(res.GetResult());
			}
		}, RequestPacket.CreateMobfieldDeadReturn(force_entrance));
	}
	/// <summary>
	/// dst gets res.info for field_no, with no result check.
	/// </summary>
	public static Coroutine GetMobfieldInfoStart(System.Action<MobfieldInfo[]> dst, int field_no)
	{
		return NetManager.inst.ExchangePacket(delegate (MobfieldInfoRespons res)
		{
			if (dst != null)
			{
				dst(res.info);
			}
		}, RequestPacket.CreateMobfieldInfo(field_no));
	}
	#endregion

	#region SSL_REP_API
	/// <summary>
	/// Sends text as the only argument of the api/send_client_log command through GameCommandApi,
	/// with no callback and no coroutine.
	/// </summary>
	public static void SendClientLog(string text)
	{
		GameCommandApi.RequestCommand("api/send_client_log", new object[] { text });
	}

	/// <summary>
	/// Same shape for the beta log command. SendClientLogBetaStart runs SendClientLogBetaWithAuth
	/// instead of calling this method.
	/// </summary>
	private static void SendClientLogBeta(string text)
	{
		GameCommandApi.RequestCommand("api/record_client_log_beta", new object[] { text });
	}

	/// <summary>
	/// The coroutine runs on the NetManager instance, so under Unity it stops if that object is
	/// disabled or destroyed.
	/// </summary>
	public static Coroutine SendClientLogBetaStart(string text)
	{
		if (NetManager.inst != null)
		{
			// NetManager.inst is checked first because this may run when no network manager
			// exists; then null is returned and nothing is sent.
			return NetManager.inst.StartCoroutine(SendClientLogBetaWithAuth(text));
		}
		return null;
	}
	#endregion

	#region JOB
	/// <summary>
	/// dst gets the result together with res.release_num from the reply.
	/// </summary>
	public static Coroutine JobChangeStart(System.Action<ServerApiResult, int> dst, int job_no)
	{
		return NetManager.inst.ExchangePacket(delegate (JobChangeRespons res)
		{
			if (dst != null) dst(res.GetResult(), res.release_num);
		}, RequestPacket.CreateJobChange(job_no));
	}
	#endregion

	#region CHR_STATUS
	/// <summary>
	/// Sends the five stat values and wvw_mode, which defaults to false, to the stat calculation
	/// request.
	/// </summary>
	public static Coroutine CalcChangeStatusStart(System.Action<StatusApplyResponsepPacket.Result, ChrStatResponsePacket> dst, short in_DEX, short in_STR, short in_INT, short in_MEN, short in_VIT, bool wvw_mode = false)
	{
		return NetManager.inst.ExchangePacket(delegate (ChrStatCalcResponsePacket res)
		{
			if (dst != null)
			{
				// Success is judged on res.result, but dst receives res.apply_result as its first
				// argument in both branches.
				if (res.result == StatusApplyResponsepPacket.Result.Success)
				{
					dst(res.apply_result, res.result_param);
				}
				else
				{
					// On failure an empty stat packet is passed instead of null, along with the
					// apply result, so callers can read fields without a null check.
					dst(res.apply_result, new ChrStatResponsePacket());
				}
			}
		}, RequestPacket.CreateChrStatCalc(in_DEX, in_STR, in_INT, in_MEN, in_VIT, wvw_mode));
	}
	#endregion

	#region LERNING_SKILL
	/// <summary>
	/// Every LerningSkillLoadListStart overload sends this request through ExchangePacketWithTrap,
	/// using the same player_no predicate as the profile calls. They differ in the two request
	/// flags and in how much of the reply reaches dst.
	/// </summary>
	public static Coroutine LerningSkillLoadListStart(System.Action<int[]> dst)
	{
		return NetManager.inst.ExchangePacketWithTrap(delegate (LerningSkillLoadResponsePacket res)
		{
			// Skill item numbers are widened to int. Only the item numbers are requested, without
			// gauge data.
			if (dst != null) dst(System.Array.ConvertAll(res.lerning_skill_skillitem, c => (int)c));
		}, RequestPacket.CreateLerningSkillLoadList(false, false), (LerningSkillLoadResponsePacket response) => { return response.player_no == 0 || response.player_no == PlayerController.inst.fieldPlayer.playerNo; });
	}

	/// <summary>
	/// The same as the first overload, except that request_all comes from the caller; the gauge
	/// flag stays false.
	/// </summary>
	public static Coroutine LerningSkillLoadListStart(System.Action<int[]> dst, bool request_all)
	{
		return NetManager.inst.ExchangePacketWithTrap(delegate (LerningSkillLoadResponsePacket res)
		{
			if (dst != null) dst(System.Array.ConvertAll(res.lerning_skill_skillitem, c => (int)c));

		}, RequestPacket.CreateLerningSkillLoadList(request_all, false), (LerningSkillLoadResponsePacket response) => { return response.player_no == 0 || response.player_no == PlayerController.inst.fieldPlayer.playerNo; });
	}

	/// <summary>
	/// dst receives the full LerningSkillInfo records instead of plain numbers.
	/// </summary>
	public static Coroutine LerningSkillLoadListStart(System.Action<LerningSkillLoadResponsePacket.LerningSkillInfo[]> dst, bool request_all, bool request_gage)
	{
		return NetManager.inst.ExchangePacketWithTrap(delegate (LerningSkillLoadResponsePacket res)
		{
			if (dst != null) dst(res.lerning_skill_skillitem_info);
		}, RequestPacket.CreateLerningSkillLoadList(request_all, request_gage), (LerningSkillLoadResponsePacket response) => { return response.player_no == 0 || response.player_no == PlayerController.inst.fieldPlayer.playerNo; });
	}

	public static Coroutine LerningSkillLoadListStart(System.Action<int[], int[], int[]> dst, bool request_all, bool request_gage)
	{
		return NetManager.inst.ExchangePacketWithTrap(delegate (LerningSkillLoadResponsePacket res)
		{
			if (dst != null)
			{
				// The learned skills, then those the slots and the reincarnation bonus grant.
				int[] skillids = new int[res.lerning_skill_skillitem_info.Length];

				// Copies skillitem_no out of each record in order. For example, three records give
				// a three-element array in the same order.
				for (int i = 0; i < res.lerning_skill_skillitem_info.Length; ++i)
				{
					skillids[i] = res.lerning_skill_skillitem_info[i].skillitem_no;
				}

				dst(skillids, res.slot_skillitem_noS, res.reincarnation_bonus_skillitem_noS);
			}
		}, RequestPacket.CreateLerningSkillLoadList(request_all, request_gage), (LerningSkillLoadResponsePacket response) => { return response.player_no == 0 || response.player_no == PlayerController.inst.fieldPlayer.playerNo; });
	}

	/// <summary>
	/// The same three lists as the previous overload, but the learned skills stay LerningSkillInfo
	/// records.
	/// </summary>
	public static Coroutine LerningSkillLoadListStart(System.Action<LerningSkillLoadResponsePacket.LerningSkillInfo[], int[], int[]> dst, bool request_all, bool request_gage)
	{
		return NetManager.inst.ExchangePacketWithTrap(delegate (LerningSkillLoadResponsePacket res)
		{
			if (dst != null)
			{
				dst(res.lerning_skill_skillitem_info, res.slot_skillitem_noS, res.reincarnation_bonus_skillitem_noS);
			}
		}, RequestPacket.CreateLerningSkillLoadList(request_all, request_gage), (LerningSkillLoadResponsePacket response) => { return response.player_no == 0 || response.player_no == PlayerController.inst.fieldPlayer.playerNo; });
	}

	/// <summary>
	/// Sends the reset request; dst gets only the converted result.
	/// </summary>
	public static Coroutine LerningSkillResetStart(System.Action<ServerApiResult> dst)
	{
		return NetManager.inst.ExchangePacket(delegate (LerningSkillResetResponsePacket res)
		{
			if (dst != null) dst(res.GetResult());
		}, RequestPacket.CreateLerningSkillReset());
	}
	/// <summary>
	/// Sends skillitem_no; dst gets only the converted result.
	/// </summary>
	public static Coroutine LerningSkillLernStart(System.Action<ServerApiResult> dst, int skillitem_no)
	{
		return NetManager.inst.ExchangePacket(delegate (LerningSkillLernResponsePacket res)
		{
			if (dst != null) dst(res.GetResult());
		}, RequestPacket.CreateLerningSkillLern(skillitem_no));
	}

	/// <summary>
	/// skillitem_no and enable are both forwarded in the request.
	/// </summary>
	public static Coroutine LerningSkillUseStart(System.Action<ServerApiResult> dst, int skillitem_no, bool enable)
	{
		return NetManager.inst.ExchangePacket(delegate (LerningSkillUseResponse res)
		{
			if (dst != null) dst(res.GetResult());
		}, RequestPacket.CreateLerningSkillUse(skillitem_no, enable));
	}
	#endregion

	#region TUTORIAL_SPECIAL
	/// <summary>
	/// The body is a comma-joined key list without enclosing braces. For example, item_no 100 and
	/// amount 3 give "item_no":100,"amount":3.
	/// </summary>
	public static Coroutine CallTutorialSpecialGetItemStart(System.Action<ServerApiResult> dst, int item_no, int amount)
	{
		return NetManager.inst.ExchangePacket(delegate (TutorialSpecialResponsePacket res)
		{
			if (dst != null) dst(res.GetResult());
		}, RequestPacket.CreateTutorialSpecial("tutorial_special/get_item", string.Format("\"item_no\":{0},\"amount\":{1}", item_no, amount)));
	}

	/// <summary>
	/// Appends the position to the key list. For example, mob_no 7, mob_lv 10 and pos (1, 0, -2)
	/// give "mob_no":7,"mob_lv":10,"x":1,"y":0,"z":-2.
	/// </summary>
	public static Coroutine CallTutorialSpecialPopMobStart(System.Action<ServerApiResult> dst, int mob_no, int mob_lv, Vector3 pos)
	{
		return NetManager.inst.ExchangePacket(delegate (TutorialSpecialResponsePacket res)
		{
			if (dst != null) dst(res.GetResult());
		}, RequestPacket.CreateTutorialSpecial("tutorial_special/pop_mob", string.Format("\"mob_no\":{0},\"mob_lv\":{1},\"x\":{2},\"y\":{3},\"z\":{4}", mob_no, mob_lv, pos.x, pos.y, pos.z)));
	}

	#endregion
}
