/*
 * Static wrappers for server calls about the room, furniture, room friends, crafting recipes,
 * reincarnation, ranks, element case storage, recycle points, the bank, party bonuses, relief
 * settings and defense rooms, plus a few small UI and rendering helpers. Most wrappers build a
 * request packet from their arguments and pass it to NetManager.inst.ExchangePacket together with
 * a callback, returning the Coroutine so callers can yield until the response is handled. Most
 * callbacks are wrapped to skip a null delegate and either forward the whole response or reduce it
 * to a ServerApiResult; a few hand the caller's delegate straight through. The iterator-returning
 * methods only build iterator objects that carry their arguments, and nothing in them runs until
 * something iterates them.
 */
using ICSharpCode.SharpZipLib.GZip;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.Scripting;
using UnityEngine.SceneManagement;

public partial class CommonApi : CommonUtil
{
	/// <summary>
	/// Reduces the response to its ServerApiResult, so callers learn only success or failure;
	/// changeType and layoutInfo go into the request unchanged.
	/// </summary>
	public static Coroutine ChangeMyRoomLayout(Action<ServerApiResult> dst, int changeType, MyRoomLayoutInfo layoutInfo)
	{
		// A null dst does not stop the request: the exchange still happens and the result is
		// dropped.
		return NetManager.inst.ExchangePacket<MyRoomChangeLayoutResponsePacket>(delegate (MyRoomChangeLayoutResponsePacket response)
		{
			if (dst != null)
			{
				dst(response.GetApiResult());
			}
		}, new MyRoomChangeLayoutRequestPacket(changeType, layoutInfo));
	}

	/// <summary>
	/// Sends an argument-free request and reports only the result code.
	/// </summary>
	public static Coroutine FinishMyRoomLayoutChange(Action<ServerApiResult> dst)
	{
		return NetManager.inst.ExchangePacket<MyRoomFinishLayoutChangeResponsePacket>(delegate (MyRoomFinishLayoutChangeResponsePacket response)
		{
			if (dst != null)
			{
				dst(response.GetApiResult());
			}
		}, new MyRoomFinishLayoutChangeRequestPacket());
	}

	/// <summary>
	/// Forwards the whole response packet rather than a result code, so the caller reads the garage
	/// data from it directly.
	/// </summary>
	public static Coroutine GetMyRoomGarage(Action<MyRoomGetHouseGarageResponsePacket> dst)
	{
		return NetManager.inst.ExchangePacket<MyRoomGetHouseGarageResponsePacket>(delegate (MyRoomGetHouseGarageResponsePacket response)
		{
			if (dst != null)
			{
				dst(response);
			}
		}, new MyRoomGetHouseGarageRequestPacket());
	}

	/// <summary>
	/// product_id and item_count are forwarded without any client-side range check, so zero or
	/// negative counts reach the server as given.
	/// </summary>
	public static Coroutine PurchaseMyRoomItem(Action<MyRoomPurchaseFurniureResponsePacket> dst, int product_id, int item_count)
	{
		return NetManager.inst.ExchangePacket<MyRoomPurchaseFurniureResponsePacket>(delegate (MyRoomPurchaseFurniureResponsePacket response)
		{
			if (dst != null)
			{
				dst(response);
			}
		}, new MyRoomPurchaseFurniureRequestPacket(product_id, item_count));
	}

	/// <summary>
	/// The item is identified by its long unique number, not by a product id as in the purchase
	/// call.
	/// </summary>
	public static Coroutine SellMyRoomItem(Action<MyRoomSellFurniureResponsePacket> dst, long item_unique_no)
	{
		return NetManager.inst.ExchangePacket<MyRoomSellFurniureResponsePacket>(delegate (MyRoomSellFurniureResponsePacket response)
		{
			if (dst != null)
			{
				dst(response);
			}
		}, new MyRoomSellFurniureRequestPacket(item_unique_no));
	}

	public static Coroutine ChangeMyRoomFriendOpen(Action<ServerApiResult> dst, bool open_flg)
	{
		return NetManager.inst.ExchangePacket<MyRoomChangeOpenStatusResponsePacket>(delegate (MyRoomChangeOpenStatusResponsePacket response)
		{
			if (dst != null)
			{
				dst(response.GetApiResult());
			}
		}, new MyRoomChangeOpenStatusRequestPacket(open_flg));
	}

	/// <summary>
	/// character_no selects whose room is checked; only the result code comes back.
	/// </summary>
	public static Coroutine CheckMyRoomEnter(Action<ServerApiResult> dst, int character_no)
	{
		return NetManager.inst.ExchangePacket<MyRoomCheckEnterResponsePacket>(delegate (MyRoomCheckEnterResponsePacket res)
		{
			if (dst != null)
			{
				dst(res.GetApiResult());
			}
		}, new MyRoomCheckEnterRequestPacket(character_no));
	}

	/// <summary>
	/// Both callback arguments come from the same response, and GetFriendInfo is read whatever the
	/// result code says, so callers should check the result before trusting the array.
	/// </summary>
	public static Coroutine GetMyRoomFriendInfo(Action<ServerApiResult, MyRoomFriendInfo[]> dst)
	{
		return NetManager.inst.ExchangePacket<MyRoomGetFriendResponsePacket>(delegate (MyRoomGetFriendResponsePacket response)
		{
			if (dst != null)
			{
				dst(response.GetApiResult(), response.GetFriendInfo());
			}
		}, new MyRoomGetFriendRequestPacket());
	}

	/// <summary>
	/// Same callback shape as GetMyRoomFriendInfo, and the room list is also read through
	/// GetFriendInfo.
	/// </summary>
	public static Coroutine GetMyRoomEnableRooms(Action<ServerApiResult, MyRoomFriendInfo[]> dst)
	{
		return NetManager.inst.ExchangePacket<MyRoomGetEnableRoomsResponsePacket>(delegate (MyRoomGetEnableRoomsResponsePacket response)
		{
			if (dst != null)
			{
				dst(response.GetApiResult(), response.GetFriendInfo());
			}
		}, new MyRoomGetEnableRoomsRequestPacket());
	}

	public static Coroutine AddMyRoomFriend(Action<ServerApiResult> dst, int friend_character_no)
	{
		return NetManager.inst.ExchangePacket<MyRoomAddFriendResponsePacket>(delegate (MyRoomAddFriendResponsePacket response)
		{
			if (dst != null)
			{
				dst(response.GetApiResult());
			}
		}, new MyRoomAddFriendRequestPacket(friend_character_no));
	}

	public static Coroutine RemoveMyRoomFriend(Action<ServerApiResult> dst, int friend_character_no)
	{
		return NetManager.inst.ExchangePacket<MyRoomRemoveFriendResponsePacket>(delegate (MyRoomRemoveFriendResponsePacket response)
		{
			if (dst != null)
			{
				dst(response.GetApiResult());
			}
		}, new MyRoomRemoveFriendRequestPacket(friend_character_no));
	}

	/// <summary>
	/// With params, calling this with no numbers sends an empty array; any number of friends go in
	/// one request, unlike AddMyRoomFriend's one-per-call.
	/// </summary>
	public static Coroutine AddMyRoomFriends(Action<ServerApiResult> dst, params int[] friend_character_nos)
	{
		return NetManager.inst.ExchangePacket<MyRoomAddFriendsResponsePacket>(delegate (MyRoomAddFriendsResponsePacket response)
		{
			if (dst != null)
			{
				dst(response.GetApiResult());
			}
		}, new MyRoomAddFriendsRequestPacket(friend_character_nos));
	}

	/// <summary>
	/// Batch counterpart of RemoveMyRoomFriend with the same empty-array behaviour as
	/// AddMyRoomFriends.
	/// </summary>
	public static Coroutine RemoveMyRoomFriends(Action<ServerApiResult> dst, params int[] friend_character_nos)
	{
		return NetManager.inst.ExchangePacket<MyRoomRemoveFriendsResponsePacket>(delegate (MyRoomRemoveFriendsResponsePacket response)
		{
			if (dst != null)
			{
				dst(response.GetApiResult());
			}
		}, new MyRoomRemoveFriendsRequestPacket(friend_character_nos));
	}

	/// <summary>
	/// The request actually sent is MyRoomRegistCapacityRequestPacket carrying person; only the
	/// result code comes back.
	/// </summary>
	public static Coroutine ChangeMyRoomProfileOpen(Action<ServerApiResult> dst, int person)
	{
		return NetManager.inst.ExchangePacket<MyRoomRegistCapacityResponsePacket>(delegate (MyRoomRegistCapacityResponsePacket response)
		{
			if (dst != null)
			{
				dst(response.GetApiResult());
			}
		}, new MyRoomRegistCapacityRequestPacket(person));
	}

	/// <summary>
	/// The caller's delegate is handed to ExchangePacket directly, without the null-checking
	/// wrapper used elsewhere, so null handling is whatever ExchangePacket does.
	/// </summary>
	public static Coroutine GetMyRoomCreateInfo(Action<MyRoomGetCreateInfoResponsePacket> dst)
	{
		return NetManager.inst.ExchangePacket(dst, new MyRoomGetCreateInfoRequestPacket());
	}

	public static Coroutine GetMyRoomDeliveryInfo(Action<MyRoomGetDeliveryInfoResponsePacket> dst)
	{
		return NetManager.inst.ExchangePacket(dst, new MyRoomGetDeliveryInfoRequestPacket());
	}

	/// <summary>
	/// recipe_id and the delivery_items array are sent together in one request.
	/// </summary>
	public static Coroutine MyRoomDeliveryItem(Action<ServerApiResult> dst, int recipe_id, MyRoomDeliveryItemInfo[] delivery_items)
	{
		return NetManager.inst.ExchangePacket<MyRoomDeliveryItemResponsePacket>(delegate (MyRoomDeliveryItemResponsePacket response)
		{
			if (dst != null)
			{
				dst(response.GetApiResult());
			}
		}, new MyRoomDeliveryItemRequestPacket(recipe_id, delivery_items));
	}

	/// <summary>
	/// slot_id picks the slot that AcceptMyRoomRecipe later names to collect the finished item.
	/// </summary>
	public static Coroutine CreateStartMyRoomRecipe(Action<ServerApiResult> dst, int recipe_id, int slot_id)
	{
		return NetManager.inst.ExchangePacket<MyRoomStartCreateResponsePacket>(delegate (MyRoomStartCreateResponsePacket response)
		{
			if (dst != null)
			{
				dst(response.GetApiResult());
			}
		}, new MyRoomStartCreateRequestPacket(recipe_id, slot_id));
	}

	/// <summary>
	/// Takes only the slot id; the recipe is not needed to collect.
	/// </summary>
	public static Coroutine AcceptMyRoomRecipe(Action<ServerApiResult> dst, int slot_id)
	{
		return NetManager.inst.ExchangePacket<MyRoomReceiveCreateItemResponsePacket>(delegate (MyRoomReceiveCreateItemResponsePacket response)
		{
			if (dst != null)
			{
				dst(response.GetApiResult());
			}
		}, new MyRoomReceiveCreateItemRequestPacket(slot_id));
	}

	/// <summary>
	/// This overload fixes exclude_lock_item to true; both overloads run the iterator on the
	/// UIManager singleton's _gm, so it lives and dies with that MonoBehaviour, as Unity coroutines
	/// stop when their owner is disabled or destroyed.
	/// </summary>
	public static Coroutine GetItemStacksStart(Action<CompactDictionary<int, int>> dst)
	{
		return SingletonMonoBehaviour<UIManager>._gm.StartCoroutine(GetItemStacksTask(dst, true));
	}

	public static Coroutine GetItemStacksStart(Action<CompactDictionary<int, int>> dst, bool exclude_lock_item)
	{
		return SingletonMonoBehaviour<UIManager>._gm.StartCoroutine(GetItemStacksTask(dst, exclude_lock_item));
	}

	/// <summary>
	/// Only stores the arguments on a new iterator object; no work happens until the caller
	/// iterates it, as StartCoroutine does in GetItemStacksStart.
	/// </summary>
	[DebuggerHidden]
	public static IEnumerator GetItemStacksTask(Action<CompactDictionary<int, int>> dst, bool exclude_lock_item)
	{
		return new GetItemStacksTaskIterator
		{
			exclude_lock_item = exclude_lock_item,
			dst = dst
		};
	}

	[DebuggerHidden]
	public static IEnumerator AllDumpInSubbagItem()
	{
		return new AllDumpInSubbagItemIterator();
	}

	/// <summary>
	/// reinItemCount defaults to 0 and is a short, so callers passing an int need a cast.
	/// </summary>
	public static Coroutine ReincarnationExecStart(Action<ReinCarnationExecResponsePacket> dst, short reinItemCount = 0)
	{
		return NetManager.inst.ExchangePacket<ReinCarnationExecResponsePacket>(delegate (ReinCarnationExecResponsePacket response)
		{
			if (dst != null)
			{
				dst(response);
			}
		}, new ReinCarnationExecRequestPacket(reinItemCount));
	}

	public static Coroutine ReincarnationHistoryStart(Action<ReinCarnationHistoryResponsePacket> dst)
	{
		return NetManager.inst.ExchangePacket<ReinCarnationHistoryResponsePacket>(delegate (ReinCarnationHistoryResponsePacket response)
		{
			if (dst != null)
			{
				dst(response);
			}
		}, new ReinCarnationHistoryRequestPacket());
	}

	/// <summary>
	/// itemUID names the item, srcBonusSkillItemNo the bonus skill being replaced and
	/// changeBonusSkillItemNo its replacement; the full response is forwarded.
	/// </summary>
	public static Coroutine ReincarnationBonusSkillChangeStart(Action<ReinCarnationChangeBonusSkillResponsePacket> dst, long itemUID, int srcBonusSkillItemNo, int changeBonusSkillItemNo)
	{
		return NetManager.inst.ExchangePacket<ReinCarnationChangeBonusSkillResponsePacket>(delegate (ReinCarnationChangeBonusSkillResponsePacket response)
		{
			if (dst != null)
			{
				dst(response);
			}
		}, new ReinCarnationChangeBonusSkillRequestPacket(itemUID, srcBonusSkillItemNo, changeBonusSkillItemNo));
	}

	public static Coroutine ReincarnationBonusSkillLearningStart(Action<ReinCarnationLearningBonusSkillResponsePacket> dst)
	{
		return NetManager.inst.ExchangePacket<ReinCarnationLearningBonusSkillResponsePacket>(delegate (ReinCarnationLearningBonusSkillResponsePacket response)
		{
			if (dst != null)
			{
				dst(response);
			}
		}, new ReinCarnationLearningBonusSkillRequestPacket());
	}

	/// <summary>
	/// Argument-free request whose full response is forwarded, unlike the result-only wrappers
	/// above.
	/// </summary>
	public static Coroutine ReincarnationBonusSkillChangeCheckStart(Action<ReinCarnationChangeCheckBonusSkillResponsePacket> dst)
	{
		return NetManager.inst.ExchangePacket<ReinCarnationChangeCheckBonusSkillResponsePacket>(delegate (ReinCarnationChangeCheckBonusSkillResponsePacket response)
		{
			if (dst != null)
			{
				dst(response);
			}
		}, new ReinCarnationChangeCheckBonusSkillRequestPacket());
	}

	/// <summary>
	/// Direct delegate pass-through like GetMyRoomCreateInfo, so there is no local null check.
	/// </summary>
	public static Coroutine WvWGetRankInfo(Action<WvWGetRankInfoResponsePacket> dst)
	{
		return NetManager.inst.ExchangePacket(dst, new WvWGetRankInfoRequestPacket());
	}

	public static Coroutine WvWRegisterRank(Action<ServerApiResult> dst, int rank_id)
	{
		return NetManager.inst.ExchangePacket<WvWRegisterRankResponsePacket>(delegate (WvWRegisterRankResponsePacket response)
		{
			if (dst != null)
			{
				dst(response.GetApiResult());
			}
		}, new WvWRegisterRankRequestPacket(rank_id));
	}

	/// <summary>
	/// Also passes dst straight through; the explicit type argument only names the response type
	/// the inferred form would pick.
	/// </summary>
	public static Coroutine WvWMoveStart(Action<WvWMoveResponsePacket> dst, int wvw_move_id)
	{
		return NetManager.inst.ExchangePacket<WvWMoveResponsePacket>(dst, new WvWMoveRequestPacket(wvw_move_id));
	}

	public static Coroutine ItemExchangeStart(Action<ItemExchangeExecResponsePacket> dst, int item_exchagne_id)
	{
		return NetManager.inst.ExchangePacket(dst, new ItemExchangeExecRequestPacket(item_exchagne_id));
	}

	/// <summary>
	/// src_inventory names where the items come from and amount how many of item_uid move into the
	/// case; only the result code is returned.
	/// </summary>
	public static Coroutine ElementCaseInStart(Action<ServerApiResult> dst, long item_uid, int amount, InventoryType src_inventory)
	{
		return NetManager.inst.ExchangePacket<ElementCaseInResponse>(delegate (ElementCaseInResponse response)
		{
			if (dst != null)
			{
				dst(response.GetApiResult());
			}
		}, new ElementCaseInRequestPacket(item_uid, amount, src_inventory));
	}

	/// <summary>
	/// Mirror of ElementCaseInStart: dst_inventory is where the items go, not the callback.
	/// </summary>
	public static Coroutine ElementCaseOutStart(Action<ServerApiResult> dst, long item_uid, int amount, InventoryType dst_inventory)
	{
		return NetManager.inst.ExchangePacket<ElementCaseOutResponse>(delegate (ElementCaseOutResponse response)
		{
			if (dst != null)
			{
				dst(response.GetApiResult());
			}
		}, new ElementCaseOutRequestPacket(item_uid, amount, dst_inventory));
	}

	/// <summary>
	/// The callback gets the bag array and maxSlotNum but no ServerApiResult, so a failed call
	/// cannot be told apart from its data here.
	/// </summary>
	public static Coroutine ListupElementCaseStart(Action<InventoryListResponsePacket.Bag[], int> dst)
	{
		return NetManager.inst.ExchangePacket<ElementCaseListResponse>(delegate (ElementCaseListResponse response)
		{
			if (dst != null)
			{
				dst(response.bags, response.maxSlotNum);
			}
		}, new ElementCaseListRequestPacket());
	}

	public static Coroutine ElementCaseGetAddStatusStart(Action<ElementCaseGetAddStatusResponse> dst)
	{
		return NetManager.inst.ExchangePacket<ElementCaseGetAddStatusResponse>(delegate(ElementCaseGetAddStatusResponse response)
		{
			if (dst != null)
			{
				dst(response);
			}
		}, new ElementCaseGetAddStatusRequest());
	}

	public static Coroutine RecyclePointGetPoint(Action<Recycle.RecycleGetInfoResponsePacket> dst)
	{
		return NetManager.inst.ExchangePacket<Recycle.RecycleGetInfoResponsePacket>(delegate (Recycle.RecycleGetInfoResponsePacket response)
		{
			if (dst != null)
			{
				dst(response);
			}
		}, new Recycle.RecycleGetInfoRequestPacket());
	}

	/// <summary>
	/// All items to convert are sent in one request as the changeItems array.
	/// </summary>
	public static Coroutine RecyclePointConvertPoint(Action<Recycle.RecycleExchageItemForPointResponsePacket> dst, Recycle.ExchangeItemInfo[] changeItems)
	{
		return NetManager.inst.ExchangePacket<Recycle.RecycleExchageItemForPointResponsePacket>(delegate (Recycle.RecycleExchageItemForPointResponsePacket response)
		{
			if (dst != null)
			{
				dst(response);
			}
		}, new Recycle.RecycleExchageItemForPointRequestPacket(changeItems));
	}

	/// <summary>
	/// tradeCount is a byte, so a single trade is limited to 0–255 units.
	/// </summary>
	public static Coroutine RecyclePointTradeItem(Action<Recycle.RecycleExchagePointForItemResponsePacket> dst, int shopItemID, byte tradeCount)
	{
		return NetManager.inst.ExchangePacket<Recycle.RecycleExchagePointForItemResponsePacket>(delegate (Recycle.RecycleExchagePointForItemResponsePacket response)
		{
			if (dst != null)
			{
				dst(response);
			}
		}, new Recycle.RecycleExchagePointForItemRequestPacket(shopItemID, tradeCount));
	}

	/// <summary>
	/// The amount is an int; the full response is forwarded so the caller can read the outcome.
	/// </summary>
	public static Coroutine BankDepositStart(Action<BankDepositResponse> dst, int depositMoney)
	{
		return NetManager.inst.ExchangePacket<BankDepositResponse>(delegate (BankDepositResponse response)
		{
			if (dst != null)
			{
				dst(response);
			}
		}, new BankDepositRequest(depositMoney));
	}

	public static Coroutine BankWithdrawStart(Action<BankWithdrawResponse> dst, int withdrawMoney)
	{
		return NetManager.inst.ExchangePacket<BankWithdrawResponse>(delegate (BankWithdrawResponse response)
		{
			if (dst != null)
			{
				dst(response);
			}
		}, new BankWithdrawRequest(withdrawMoney));
	}

	public static Coroutine BankGetStatusStart(Action<BankStatusResponse> dst)
	{
		return NetManager.inst.ExchangePacket<BankStatusResponse>(delegate(BankStatusResponse response)
		{
			if (dst != null)
			{
				dst(response);
			}
		}, new BankStatusRequest());
	}

	public static Coroutine PartyGetBonusInfoStart(Action<PartyGetBonusInfoResponse> dst)
	{
		return NetManager.inst.ExchangePacket<PartyGetBonusInfoResponse>(delegate(PartyGetBonusInfoResponse response)
		{
			if (dst != null)
			{
				dst(response);
			}
		}, new PartyGetBonusInfoRequest());
	}

	/// <summary>
	/// roomUid selects the room and relief is the on or off setting sent for it.
	/// </summary>
	public static Coroutine ReliefSetting(Action<ReliefSetingsResponsePacket> dst, long roomUid, bool relief)
	{
		return NetManager.inst.ExchangePacket<ReliefSetingsResponsePacket>(delegate (ReliefSetingsResponsePacket response)
		{
			if (dst != null)
			{
				dst(response);
			}
		}, new ReliefSetingsRequestPacket(roomUid, relief));
	}

	public static Coroutine ReliefList(Action<ReliefListResponsePacket> dst)
	{
		return NetManager.inst.ExchangePacket<ReliefListResponsePacket>(delegate (ReliefListResponsePacket response)
		{
			if (dst != null)
			{
				dst(response);
			}
		}, new ReliefListRequestPacket());
	}

	/// <summary>
	/// Builds a yes/no dialog whose body text depends on NetUtil.IsRegularUser for the current
	/// server: otherwise a three-part message is composed from two SYS messages and a module
	/// string, else a single SYS message is used; the user's choice is passed to dst.
	/// </summary>
	public static void CreateLogoutDialog(Action<bool> dst)
	{
		// The starting value is replaced in both branches below, so it never reaches the dialog.
		string empty = string.Empty;
		if (!NetUtil.IsRegularUser(ServerInfo.currentServerInfo))
		{
			empty = UIUtil.GetMessageOut3(FormatUtil.GetMessage(StringTable.Type.SYS, 1070), Module.gwm<string>(3882410139u), FormatUtil.GetMessage(StringTable.Type.SYS, 1071));
		}
		else
		{
			empty = FormatUtil.GetMessage(StringTable.Type.SYS, 4086);
		}
		// dst is checked inside the callback, so a null dst still shows the dialog and ignores the
		// choice.
		YesNoExec.Create(delegate (bool selected)
		{
			if (dst != null)
			{
				dst(selected);
			}
		}, FormatUtil.GetMessage(StringTable.Type.SYS, 1069), empty);
	}

	/// <summary>
	/// Trims by text elements rather than UTF-16 chars, so surrogate pairs and combining sequences
	/// are never cut in half. Example: "ab😀c" is 5 chars but 4 text elements; with textMax 3 the
	/// result is "ab😀". A null input returns an empty string instead of throwing.
	/// </summary>
	public static string StringLengthCheck(string in_text, int textMax)
	{
		string text = in_text;
		if (text == null)
		{
			return string.Empty;
		}
		StringInfo stringInfo = new StringInfo(text);
		// Text already within the limit is returned as the same string without a substring call.
		if (stringInfo.LengthInTextElements > textMax)
		{
			text = stringInfo.SubstringByTextElements(0, textMax);
		}
		return text;
	}

	/// <summary>
	/// Stores the callback on a new iterator object; nothing runs until it is iterated.
	/// </summary>
	[DebuggerHidden]
	public static IEnumerator DebugInputTask(Action<string> text)
	{
		return new DebugInputTaskIterator
		{
			text = text
		};
	}

	/// <summary>
	/// Adds a component only when none of type T is found, so repeated calls never stack
	/// duplicates; a null game_object throws on the GetComponent call.
	/// </summary>
	public static T GetOrAddComponent<T>(GameObject game_object) where T : Component
	{
		T val = game_object.GetComponent<T>();
		// Uses Unity's overloaded == on Component for the missing check.
		if (val == null)
		{
			val = game_object.AddComponent<T>();
		}
		return val;
	}

	/// <summary>
	/// Argument-free iterator factory; the exit logic runs only when iterated.
	/// </summary>
	[DebuggerHidden]
	public static IEnumerator ExitRoomTask()
	{
		return new ExitRoomTaskIterator();
	}

	/// <summary>
	/// Turns bloom on or off on the battle canvas object. Enabling needs a SceneRenderSettings in
	/// the scene that does not set bloomNotUsed; otherwise it returns without activating anything.
	/// Disabling always deactivates the object and flushes any existing bloom component.
	/// </summary>
	public static void SetBloom(bool flag)
	{
		GameObject gameObject = BattleCanvasManager.GetGo();
		// Fetched before branching so both paths work on the component already present, if any.
		UnityStandardAssets.ImageEffects.BloomOptimized bloomOptimized = gameObject.GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>();
		if (flag)
		{
			SceneRenderSettings sceneRenderSettings = UnityEngine.Object.FindObjectOfType<SceneRenderSettings>();
			// Without scene settings there are no threshold or intensity values to copy, so
			// enabling is skipped.
			if (sceneRenderSettings == null)
			{
				return;
			}
			if (sceneRenderSettings.bloomNotUsed)
			{
				return;
			}
			PrefabUtil.SetActive(BattleCanvasManager.GetGo(), true);
			// Added only when missing, so repeated enables reuse one component.
			if (bloomOptimized == null)
			{
				bloomOptimized = gameObject.AddComponent<UnityStandardAssets.ImageEffects.BloomOptimized>();
			}
			// The shader is reloaded and threshold and intensity copied on every enable, so the
			// current scene's settings always win.
			bloomOptimized.fastBloomShader = Resources.Load<Shader>(Module.gwn<string>(1465930680u));
			bloomOptimized.threshold = sceneRenderSettings.bloomThreshold;
			bloomOptimized.intensity = sceneRenderSettings.bloomIntensity;
		}
		else
		{
			PrefabUtil.SetActive(BattleCanvasManager.GetGo(), false);
			// Only flushed when a component exists; disabling a canvas that never had bloom just
			// deactivates it.
			if (bloomOptimized != null)
			{
				Flush(bloomOptimized);
				bloomOptimized = null;
			}
		}
	}

	/// <summary>
	/// Reuses the PvP make-room request with FieldVsRule.DEFENSE, PvpRoomMode.ALL, TeamType.NONE
	/// and fixed defaults for the other PvP options; the callback gets both the server result and
	/// the map result.
	/// </summary>
	public static Coroutine DefenseMakeRoomStart(Action<ServerApiResult, MapApiResult> dst, int map_no, int maximum_jon, int timeLimit_sec, int waitTime_sec, string comment, string password, int mission_no, int limit_lv_min, int limit_lv_max, int limit_rein_min, int limit_rein_max)
	{
		return NetManager.inst.ExchangePacket<PvpMakeRoomResponsePacket>(delegate (PvpMakeRoomResponsePacket response)
		{
			if (dst != null)
			{
				dst(response.GetApiResult(), response.mapApiResult);
			}
		}, new PvpMakeRoomRequestPacket(map_no, maximum_jon, timeLimit_sec, waitTime_sec, comment, password, FieldVsRule.DEFENSE, 0, PvpRoomMode.ALL, mission_no, limit_lv_min, limit_lv_max, false, PvRuleElement.TeamType.NONE, false, limit_rein_min, limit_rein_max, string.Empty, false, 0));
	}

	/// <summary>
	/// The callback receives the current room uid alongside the room list from the same response,
	/// with no result code.
	/// </summary>
	public static Coroutine DefenseListRoomStart(Action<long, PvpRoomInfo[]> dst, int serch_organize_type)
	{
		return NetManager.inst.ExchangePacket<PvpListRoomResponsePacket>(delegate (PvpListRoomResponsePacket response)
		{
			if (dst != null)
			{
				dst(response.current_room_uid, response.GetRoomInfo());
			}
		}, new PvpListRoomRequestPacket(false, serch_organize_type, PvpRoomMode.ALL, PvRuleElement.TeamType.DEFAULT, false));
	}

	/// <summary>
	/// Argument-free request whose whole response is forwarded to the caller.
	/// </summary>
	public static Coroutine DefenseDataInitStart(Action<DefenseDataInitResponse> dst)
	{
		return NetManager.inst.ExchangePacket<DefenseDataInitResponse>(delegate (DefenseDataInitResponse response)
		{
			if (dst != null)
			{
				dst(response);
			}
		}, new DefenseDataInitRequest());
	}
}
