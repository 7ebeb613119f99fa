/*
 * Static coroutines on CommonApi that each send one or more request packets through
 * NetManager.inst.ExchangePacket and pass the response fields to a caller-supplied callback. They
 * cover the inventory and garages (including guild and avatar garages), character profiles,
 * inspection display, auction listing, bidding, upload and download, mob field start and return,
 * client logging and job change. A caller must run each one as a coroutine, by yielding it or
 * starting it; the callbacks run inside the exchange once a response arrives. The inventory
 * listing is the only multi-step flow: the first page reports how many pages exist, and the
 * remaining pages are fetched in batches and joined in page order. Apart from the NetManager.inst
 * singleton, the methods share no state; each call keeps its partial results in its own locals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using System.Security.Cryptography;

public partial class CommonApi : CommonUtil
{
    /// <summary>
    /// Fetches weapon data through GetInventoryItem, limited to the WEAPON type, and passes a
    /// single packet to dst once the completion callback runs. Every item received is stored under
    /// the same uniqueId key. The failure callback is empty, so failure messages are dropped here.
    /// </summary>
    public static IEnumerator GetInventoryWeapon(long uniqueId, System.Action<ItemInfoWeaponResponsePacket> dst)
    {
        CompactDictionary<long, ItemInfoWeaponResponsePacket> weaponDic = new CompactDictionary<long, ItemInfoWeaponResponsePacket>();
        yield return GetInventoryItem((item) =>
        {
            GenericDictionaryExtention.Add(weaponDic, uniqueId, item);
        }, (failureMsg) =>
        {
        }, () =>
        {
            // If no item arrived, dst still gets a callback, with a freshly constructed packet in
            // place of data.
            if (weaponDic.Count > 0)
            {
                dst(weaponDic[uniqueId]);
            }
            else
            {
                dst(new ItemInfoWeaponResponsePacket());
            }
        }, new[] { ItemDataRequestPacket.Type.WEAPON });
    }

    /// <summary>
    /// Works the same way as GetInventoryWeapon, but for the CLOTHING type and clothing packets,
    /// including the default packet when nothing arrives.
    /// </summary>
    public static IEnumerator GetInventoryClothing(long uniqueId, System.Action<ItemInfoClothingResponsePacket> dst)
    {
        CompactDictionary<long, ItemInfoClothingResponsePacket> clothDic = new CompactDictionary<long, ItemInfoClothingResponsePacket>();
        yield return GetInventoryItem((item) =>
        {
            GenericDictionaryExtention.Add(clothDic, uniqueId, item);
        }, (failureMsg) =>
        {
        }, () =>
        {
            if (clothDic.Count > 0)
            {
                dst(clothDic[uniqueId]);
            }
            else
            {
                dst(new ItemInfoClothingResponsePacket());
            }
        }, new[] { ItemDataRequestPacket.Type.CLOTHING });
    }

    /// <summary>
    /// Returns the InitializeInventoryList enumerator itself instead of wrapping it, so running
    /// this runs that coroutine. The combined response is split into its bag array and capacity for
    /// dst.
    /// </summary>
    public static IEnumerator GetInventoryList(System.Action<InventoryListResponsePacket.Bag[], int> dst)
    {
        return InitializeInventoryList((response) =>
        {
            dst(response.dataS, response.capacity);
        });
    }

    /// <summary>
    /// Builds the full inventory bag list across all server pages and delivers it to dst exactly
    /// once, at the end.
    /// </summary>
    public static IEnumerator InitializeInventoryList(System.Action<GarageListResponsePacket> dst)
    {
        var itemList = new List<InventoryListResponsePacket.Bag>();

        int maxPage = 0;
        int capacity = 0;

        // The first page request also reports the page count (maxSplit) and the capacity used in
        // the final result.
        yield return NetManager.inst.ExchangePacket<GarageListByPageResponsePacket>((response) =>
        {
            itemList.AddRange(response.dataS);
            maxPage = response.maxSplit;
            capacity = response.capacity;
        },
        new GarageListByPageRequest(InventoryType.Inventory, 0, 3));

        // With zero or one page, the first response is the whole list and no further requests go
        // out.
        if (maxPage <= 1)
        {
            var response = new GarageListResponsePacket();
            response.capacity = capacity;
            response.dataS = itemList.ToArray();
            dst(response);
        }
        else
        {
            // ListList holds one list per extra page, indexed page - 1, so results can be joined
            // in page order whatever order the requests finish in.
            List<Coroutine> ListCoroutine = new List<Coroutine>();
            List<List<InventoryListResponsePacket.Bag>> ListList = new List<List<InventoryListResponsePacket.Bag>>();

            // Up to 10 pages: a ListupGarageTask Coroutine is obtained for every page from 1 to
            // maxPage - 1 before any of them is awaited. The waits and appends then run in page
            // order.
            if (maxPage <= 10)
            {
                for (int page = 1; page < maxPage; ++page)
                {
                    ListList.Add(new List<InventoryListResponsePacket.Bag>());
                    ListCoroutine.Add(ListupGarageTask(page, ListList[page - 1]));
                }

                for (int i = 0; i < ListCoroutine.Count; ++i)
                {
                    yield return ListCoroutine[i];
                    itemList.AddRange(ListList[i]);
                }
            }
            else
            {
                // Over 10 pages: the work is split into two batches at mempage. For maxPage = 20,
                // mempage = 10, so pages 1–9 are launched and awaited, then pages 10–19. For
                // maxPage = 11, mempage = 5, giving pages 1–4, then 5–10.
                var mempage = maxPage / 2;
                int page = 1;
                while (page < maxPage)
                {
                    while (page < maxPage)
                    {
                        ListList.Add(new List<InventoryListResponsePacket.Bag>());
                        ListCoroutine.Add(ListupGarageTask(page, ListList[page - 1]));
                        ++page;

                        // The break can only happen during the first batch; after it, page is past
                        // mempage, so the inner loop then runs up to maxPage.
                        if (page == mempage)
                        {
                            break;
                        }
                    }

                    for (int i = 0; i < ListCoroutine.Count; ++i)
                    {
                        yield return ListCoroutine[i];
                    }
                    // Only the coroutine handles are cleared. ListList keeps growing across
                    // batches, so the page - 1 indexing stays valid.
                    ListCoroutine.Clear();
                }

                // All batches are complete at this point, so every page's list is appended after
                // the first page's items, in ascending page order.
                for (int i = 0; i < ListList.Count; ++i)
                {
                    itemList.AddRange(ListList[i]);
                }
            }

            var result = new GarageListResponsePacket();
            result.capacity = capacity;
            result.dataS = itemList.ToArray();
            dst(result);
        }
    }

    /// <summary>
    /// Sends GarageMovetoBagRequest with the given unique number and InventoryType.Inventory, then
    /// forwards only the server's result code.
    /// </summary>
    public static IEnumerator MovetoGarage(int uniqueNo, System.Action<ServerApiResult> dst)
    {
        yield return NetManager.inst.ExchangePacket<GarageMovetoBagRespons>((response) =>
        {
            dst(response.result);
        },
        new GarageMovetoBagRequest(uniqueNo, InventoryType.Inventory));
    }

    /// <summary>
    /// Sends the same request type and arguments as MovetoGarage, GarageMovetoBagRequest with
    /// InventoryType.Inventory, and forwards the result code.
    /// </summary>
    public static IEnumerator MovetoBag(int uniqueNo, System.Action<ServerApiResult> dst)
    {
        yield return NetManager.inst.ExchangePacket<GarageMovetoBagRespons>((response) =>
        {
            dst(response.result);
        },
        new GarageMovetoBagRequest(uniqueNo, InventoryType.Inventory));
    }

    /// <summary>
    /// Identifies the item by its string id rather than a unique number. The callback receives the
    /// dump response's own Result type, not ServerApiResult.
    /// </summary>
    public static IEnumerator MovetoGarageById(string itemId, System.Action<InventoryItemDumpResponsePacket.Result> dst)
    {
        yield return NetManager.inst.ExchangePacket<InventoryItemDumpResponsePacket>((response) =>
        {
            dst(response.result);
        },
        new MovetoGarageByIdRequest(itemId));
    }

    /// <summary>
    /// Keeps the exchange enumerator in a local before yielding it; this behaves the same as
    /// yielding the call directly. dst receives the guild garage bags and capacity.
    /// </summary>
    public static IEnumerator GetGuildGarageList(System.Action<InventoryListResponsePacket.Bag[], int> dst)
    {
        var ExchangePacketResult = NetManager.inst.ExchangePacket<GuildGarageListResponsePacket>((response) =>
        {
            dst(response.dataS, response.capacity);
        },
        new GuildGarageListRequestPacket());

        yield return ExchangePacketResult;
    }

    /// <summary>
    /// Sends GuildMovetoBagRequest with the unique number and forwards the result code.
    /// </summary>
    public static IEnumerator MovetoGuildGarage(int uniqueNo, System.Action<ServerApiResult> dst)
    {
        yield return NetManager.inst.ExchangePacket<GuildGarageMovetoBagRespons>((response) =>
        {
            dst(response.result);
        },
        new GuildMovetoBagRequest(uniqueNo));
    }

    /// <summary>
    /// Sends the same GuildMovetoBagRequest as MovetoGuildGarage. It then also runs InitGarageList,
    /// so a caller waiting on this coroutine waits for that step too.
    /// </summary>
    public static IEnumerator MovetoBagFromGuildGarage(int uniqueNo, System.Action<ServerApiResult> dst)
    {
        yield return NetManager.inst.ExchangePacket<GuildGarageMovetoBagRespons>((response) =>
        {
            dst(response.result);
        },
        new GuildMovetoBagRequest(uniqueNo));

        yield return InitGarageList();
    }

    /// <summary>
    /// Forwards the avatar garage items and capacity from the response, in the same (bags,
    /// capacity) shape the other garage listings use.
    /// </summary>
    public static IEnumerator GetAvatarGarageInfo(System.Action<InventoryListResponsePacket.Bag[], int> dst)
    {
        yield return NetManager.inst.ExchangePacket<AvatarGarage.AvatarGarageGetInfoResponsePacket>((response) =>
        {
            dst(response.GarageItems, response.Capacity);
        },
        new AvatarGarage.AvatarGarageGetInfoRequestPacket());
    }
    /// <summary>
    /// Requests a profile without naming a character, and forwards the profile info from whatever
    /// response arrives.
    /// </summary>
    public static IEnumerator GetCharacterProfile(System.Action<GetCharacterProfileRespons.CharacterProfileInfo> dst)
    {
        yield return NetManager.inst.ExchangePacket<GetCharacterProfileRespons>((response) =>
        {
            dst(response.info);
        },
        new GetCharacterProfileRequest());
    }

    /// <summary>
    /// The extra check passed to ExchangePacket accepts a response only when its info.character_no
    /// equals the requested number. This keeps a response for a different character from being
    /// taken as this request's answer.
    /// </summary>
    public static IEnumerator GetCharacterProfile(int character_no, System.Action<GetCharacterProfileRespons.CharacterProfileInfo> dst)
    {
        yield return NetManager.inst.ExchangePacket<GetCharacterProfileRespons>((response) =>
        {
            dst(response.info);
        },
        new GetCharacterProfileRequest(character_no), check =>
        {
            return check.info.character_no == character_no;
        });
    }

    /// <summary>
    /// Sends height, weight and profile text together in one request; dst receives only the result
    /// code.
    /// </summary>
    public static IEnumerator SetCharacterProfile(int height, int weight, string profile_text, System.Action<ServerApiResult> dst)
    {
        yield return NetManager.inst.ExchangePacket<SetCharacterProfileRespons>((response) =>
        {
            dst(response.result);
        },
        new SetCharacterProfileRequest(height, weight, profile_text));
    }

    /// <summary>
    /// Unlike most wrappers here, this hands over the whole response packet instead of picking
    /// fields from it.
    /// </summary>
    public static IEnumerator GetInspectionDisplayInfo(System.Action<InspectionDisplayResponsePacket> dst)
    {
        yield return NetManager.inst.ExchangePacket<InspectionDisplayResponsePacket>((response) =>
        {
            dst(response);
        },
        new InspectionDisplayRequestPacket());
    }

    /// <summary>
    /// Reduces the flag response to its IsRelease boolean.
    /// </summary>
    public static IEnumerator GetInspectionDisplayFlag(System.Action<bool> dst)
    {
        yield return NetManager.inst.ExchangePacket<InspectionDisplayFlagResponsePacket>((packet) =>
        {
            dst((packet).IsRelease);
        }
        , new InspectionDisplayFlagRequestPacket());
    }

    /// <summary>
    /// Full auction listing: the caller picks the inventory type, starting and buyout gold, time
    /// type and finish time.
    /// </summary>
    public static IEnumerator AuctionUpload(long uniqueNo, InventoryType inventory_type, int default_gold, int buyout_gold, string time_type, int finish_time, System.Action<ServerApiResult> dst)
    {
        yield return NetManager.inst.ExchangePacket<AuctionUploadRespons>((response) =>
        {
            dst(response.result);
        },
        new AuctionUploadRequest(uniqueNo, inventory_type, default_gold, buyout_gold, time_type, finish_time));
    }

    /// <summary>
    /// Short form of the upload above, which fills in InventoryType.Inventory, AuctionTime.TWELVE
    /// and a finish time of 0.
    /// </summary>
    public static IEnumerator AuctionUpload(long uniqueNo, int default_gold, int buyout_gold, System.Action<ServerApiResult> dst)
    {
        yield return NetManager.inst.ExchangePacket<AuctionUploadRespons>((response) =>
        {
            dst(response.result);
        },
        new AuctionUploadRequest(uniqueNo, InventoryType.Inventory, default_gold, buyout_gold, AuctionTime.TWELVE, 0));
    }

    /// <summary>
    /// Downloads an auction by number alone. The overloads below also send a buyout gold amount,
    /// and the last of them reports the response's gain_money as well.
    /// </summary>
    public static IEnumerator AuctionDownload(long auctionNo, System.Action<ServerApiResult> dst)
    {
        yield return NetManager.inst.ExchangePacket<AuctionDownloadRespons>((response) =>
        {
            dst(response.result);
        },
        new AuctionDownloadRequest(auctionNo));
    }

    public static IEnumerator AuctionDownload(long auctionNo, int buyout_gold, System.Action<ServerApiResult> dst)
    {
        yield return NetManager.inst.ExchangePacket<AuctionDownloadRespons>((response) =>
        {
            dst(response.result);
        },
        new AuctionDownloadRequest(auctionNo, buyout_gold));
    }

    public static IEnumerator AuctionDownload(long auctionNo, int buyout_gold, System.Action<ServerApiResult, int> dst)
    {
        yield return NetManager.inst.ExchangePacket<AuctionDownloadRespons>((response) =>
        {
            dst(response.result, response.gain_money);
        },
        new AuctionDownloadRequest(auctionNo, buyout_gold));
    }

    /// <summary>
    /// The log line is written only after the exchange coroutine has finished, so it comes after
    /// dst has run.
    /// </summary>
    public static IEnumerator GetAuctionDisplayList(System.Action<AuctionDisplayInfo[]> dst)
    {
        yield return NetManager.inst.ExchangePacket<AuctionDisplayListRespons>((response) =>
        {
            dst(response.infoS);
        },
        new AuctionDisplayListRequest());
        LogManager.Info("AuctionDisplayListRequest");
    }

    public static IEnumerator GetAuctionDisplayList(AuctionCategory category, System.Action<AuctionDisplayInfo[]> dst)
    {
        yield return NetManager.inst.ExchangePacket<AuctionDisplayListRespons>((response) =>
        {
            dst(response.infoS);
        },
        new AuctionDisplayListRequest(category));
        LogManager.Info("AuctionDisplayListRequest");
    }

    /// <summary>
    /// Filtered listing by category, keyword, class type and search text. The second callback
    /// argument is the response's exist_repeat flag.
    /// </summary>
    public static IEnumerator GetAuctionDisplayList(AuctionCategory category, AuctionKeyword keyword, int class_type, string search_text, System.Action<AuctionDisplayInfo[], bool> dst)
    {
        yield return NetManager.inst.ExchangePacket<AuctionDisplayListRespons>((response) =>
        {
            dst(response.infoS, response.exist_repeat);
        },
        new AuctionDisplayListRequest(category, keyword, class_type, search_text));
        LogManager.Info("AuctionDisplayListRequest");
    }

    public static IEnumerator GetAuctionDisplayList(AuctionCategory category, PurchaseInfo info)
    {
        // Pages come in windows of 10, taken from the 1-based info.reqIdx. For reqIdx 1 the window
        // is 1 to 11, for reqIdx 2 it is 11 to 21; End equals the next window's Start.
        int Start = (((info.reqIdx - 1) * 10) + 1);
        int End = info.reqIdx * 10 + 1;
        yield return NetManager.inst.ExchangePacket<AuctionDisplayListRespons>((response) =>
        {
            // Results are appended to info.purchase instead of replacing it, so repeated calls
            // with rising reqIdx build up the list. exist_repeat is overwritten on every call.
            info.purchase.AddRange(response.infoS);
            info.exist_repeat = response.exist_repeat;
        },
        new AuctionDisplayListRequest(Start, End, category, AuctionKeyword.NONE, 0, ""));
        LogManager.Info("AuctionDisplayListRequest");
    }

    public static IEnumerator GetAuctionDisplayList(User_Inf User, System.Action<AuctionDisplayInfo[], bool> dst)
    {
        yield return NetManager.inst.ExchangePacket<AuctionDisplayListRespons>((response) =>
        {
            dst(response.infoS, response.exist_repeat);
        },
        new AuctionDisplayListRequest((User.User_Exhibition - 1) * 10 + 1, User.User_Exhibition * 10 + 1));
        LogManager.Info("AuctionDisplayListRequest");
    }

    /// <summary>
    /// The caller gives the start and end range directly instead of a page index.
    /// </summary>
    public static IEnumerator GetAuctionBidList(int Bit_Start, int Bit_End, System.Action<AuctionBidInfo[], bool> dst)
    {
        yield return NetManager.inst.ExchangePacket<AuctionBidListRespons>((response) =>
        {
            dst(response.infoS, response.exist_repeat);
        },
        new AuctionBidListRequest(Bit_Start, Bit_End));
        LogManager.Info("AuctionBidListRequest");
    }

    public static IEnumerator GetAuctionBidList(System.Action<AuctionBidInfo[], bool> dst)
    {
        yield return NetManager.inst.ExchangePacket<AuctionBidListRespons>((response) =>
        {
            dst(response.infoS, response.exist_repeat);
        },
        new AuctionBidListRequest());
        LogManager.Info("AuctionBidListRequest");
    }

    public static IEnumerator GetAuctionBidList(AuctionCategory category, AuctionKeyword keyword, int class_type, string search_text, System.Action<AuctionBidInfo[], bool> dst)
    {
        yield return NetManager.inst.ExchangePacket<AuctionBidListRespons>((response) =>
        {
            dst(response.infoS, response.exist_repeat);
        },
        new AuctionBidListRequest(category, keyword, class_type, search_text));
        LogManager.Info("AuctionBidListRequest");
    }

    public static IEnumerator GetAuctionBidList(AuctionCategory category, PurchaseInfo info)
    {
        // Same 10-item window as the display-list overload: reqIdx 3 gives Start 21 and End 31.
        int Start = (((info.reqIdx - 1) * 10) + 1);
        int End = info.reqIdx * 10 + 1;
        yield return NetManager.inst.ExchangePacket<AuctionBidListRespons>((response) =>
        {
            info.purchase.AddRange(response.infoS);
            info.exist_repeat = response.exist_repeat;
        },
        new AuctionBidListRequest(Start, End, category, AuctionKeyword.NONE, 0, ""));
        LogManager.Info("AuctionBidListRequest");
    }

    /// <summary>
    /// Asks for a single auction by passing auction_no as both range bounds. dst receives the first
    /// entry, or null when the list comes back empty.
    /// </summary>
    public static IEnumerator GetAuctionBidList(UInt64 auction_no, System.Action<AuctionBidInfo?> dst)
    {
        yield return NetManager.inst.ExchangePacket<AuctionBidListRespons>((response) =>
        {
            dst(response.infoS.Length > 0 ? (AuctionBidInfo?)response.infoS[0] : null);
        },
        new AuctionBidListRequest(auction_no, auction_no));
        LogManager.Info("AuctionBidListRequest_SingleTarget");
    }

    /// <summary>
    /// Passes null for the failure, completion and type-filter arguments of GetInventoryItem. The
    /// check matches weapon, clothing and unknown-item packets whose inUniqueNo equals item_uid,
    /// and rejects any other packet type.
    /// </summary>
    public static IEnumerator GetInventoryItemByUniqueId(long item_uid, System.Action<ResponsePacket> dst)
    {
        yield return GetInventoryItem((response) =>
        {
            dst(response);
        }, null, null, null, check =>
        {
            if (check is ItemInfoWeaponResponsePacket && (check as ItemInfoWeaponResponsePacket).inUniqueNo == item_uid)
            {
                return true;
            }
            else if (check is ItemInfoClothingResponsePacket && (check as ItemInfoClothingResponsePacket).inUniqueNo == item_uid)
            {
                return true;
            }
            else if (check is ItemInfoUnkownResponsePacket && (check as ItemInfoUnkownResponsePacket).inUniqueNo == item_uid)
            {
                return true;
            }
            return false;
        });
    }

    /// <summary>
    /// Exchanges a MobfieldDeadReturnResponse with no callback and no explicit request, so the
    /// outcome is not reported.
    /// </summary>
    public static IEnumerator Death()
    {
        yield return NetManager.inst.ExchangePacket<MobfieldDeadReturnResponse>();
    }

    /// <summary>
    /// Uses the same response type as Death, but forwards the result code to dst.
    /// </summary>
    public static IEnumerator MobfieldDeadReturn(System.Action<ServerApiResult> dst)
    {
        yield return NetManager.inst.ExchangePacket<MobfieldDeadReturnResponse>((response) =>
        {
            dst(response.result);
        });
    }

    public static IEnumerator GetListMobfieldInfo(System.Action<MobfieldInfo[]> dst)
    {
        yield return NetManager.inst.ExchangePacket<MobfieldInfoRespons>((response) =>
        {
            dst(response.infoS);
        });
    }

    /// <summary>
    /// Starts the mob field with no id. The overload below passes a MobfieldStartRequest carrying
    /// one and, like this one, registers no callback.
    /// </summary>
    public static IEnumerator StartMobfield()
    {
        yield return NetManager.inst.ExchangePacket<MobfieldStartResponse>();
    }

    /// <summary>
    /// モブフィールドスタートIDを含む走り出し
    /// </summary>
    /// <param name="mobfieldId">モブフィールドID</param>
    /// <returns></returns>
    public static IEnumerator StartMobfield(string mobfieldId)
    {
        yield return NetManager.inst.ExchangePacket<MobfieldStartResponse>(null, new MobfieldStartRequest(mobfieldId));
    }

    /// <summary>
    /// Opens an auth session only when none is active, and closes only a session it opened itself,
    /// leaving an existing login as it was.
    /// </summary>
    public static IEnumerator SendClientLogBetaWithAuth(string text)
    {
        bool isAuthRequired = !NetManager.inst.isAuthLogin;
        if (isAuthRequired)
        {
            yield return NetManager.inst.StartAuth();
        }

        // SendClientLogBeta is called directly rather than yielded, so EndAuth follows straight
        // after this call returns.
        CommonApi.SendClientLogBeta(text);

        if (isAuthRequired)
        {
            NetManager.inst.EndAuth();
        }
    }

    /// <summary>
    /// dst receives the result code and the response's takeOff value.
    /// </summary>
    public static IEnumerator JobChange(int job_id, System.Action<ServerApiResult, int> dst)
    {
        yield return NetManager.inst.ExchangePacket<JobChangeRespons>((response) =>
        {
            dst(response.result, response.takeOff);
        },
        new JobChangeRequest(job_id));
    }
}
