/*
 * Wraps the my-room server requests as static methods. Each sends one request packet through
 * NetManager.inst.ExchangePacket, passes the response's result and payload to a caller-supplied
 * delegate, and returns the Coroutine so callers can yield on it. Instance coroutines chain these
 * calls: they store the delegate's values in locals, yield until the exchange is done, then check
 * the result and choose the next request's arguments from what came back, such as the next room
 * type or the first friend entry. The local character number comes from PlayerController.inst, and
 * the room-type order comes from GlobalResources. Private wrappers pass data on only for accepted
 * results, and the Show* and *Test coroutines do nothing further with what comes back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The instance coroutines have to run through StartCoroutine on this component. OpenMyRoom also
/// starts its follow-up coroutines on this component, so they end if it is destroyed or its
/// GameObject is deactivated.
/// </summary>
public class MyRoomApiDebug : MonoBehaviour
{
	/// <summary>
	/// Forwards packet.Result and packet.Info unchanged, so dst receives Info even when Result
	/// reports a failure.
	/// </summary>
	public static Coroutine GetMyRoomBaseInfo(Action<ServerApiResult, MyRoomBaseInfo> dst, int character_no)
	{
		return NetManager.inst.ExchangePacket<MyRoomGetBaseInfoResponsePacket>((MyRoomGetBaseInfoResponsePacket packet) => {
			dst(packet.Result, packet.Info);
		}, new MyRoomGetBaseInfoRequestPacket(character_no));
	}

	/// <summary>
	/// Fetches base info for the local player's charaNo. result starts as Unknown, so if the
	/// delegate never sets it, the check below fails and callback is not invoked. callback sees
	/// only Success or MyRoomNotOpened, with whatever Info the server sent.
	/// </summary>
	private IEnumerator GetMyRoomBaseInfo(Action<ServerApiResult, MyRoomBaseInfo> callback)
	{
		ServerApiResult result = ServerApiResult.Unknown;
		MyRoomBaseInfo baseInfo = null;
		// Yielding the returned Coroutine suspends this coroutine until the exchange finishes, and
		// only then are result and baseInfo read.
		yield return MyRoomApiDebug.GetMyRoomBaseInfo(delegate(ServerApiResult res, MyRoomBaseInfo info)
		{
			result = res;
			baseInfo = info;
		}, PlayerController.inst.playerStatus.charaNo);
		if (result == ServerApiResult.Success || result == ServerApiResult.MyRoomNotOpened)
		{
			callback(result, baseInfo);
		}
	}

	/// <summary>
	/// Runs the base-info fetch with an empty callback.
	/// </summary>
	public IEnumerator ShowMyRoomBaseInfo()
	{
		yield return this.GetMyRoomBaseInfo(delegate(ServerApiResult result, MyRoomBaseInfo baseInfo)
		{
		});
	}

	/// <summary>
	/// Opens room type 0. OpenMyRoom uses this when the server reports that no room has been opened
	/// yet.
	/// </summary>
	private IEnumerator OpenDefaultRoom()
	{
		yield return MyRoomApiDebug.OpenMyRoom(delegate(ServerApiResult result)
		{
		}, 0);
	}

	/// <summary>
	/// Opens the room type that follows the current one in myRoomTypeData.elements, so the table's
	/// order defines what "next" means.
	/// </summary>
	private IEnumerator OpenNextRoom()
	{
		MyRoomBaseInfo info = null;
		yield return this.GetMyRoomBaseInfo(delegate(ServerApiResult result, MyRoomBaseInfo baseInfo)
		{
			// Only Success is kept here. MyRoomNotOpened also reaches this delegate but leaves
			// info null, which stops the coroutine below.
			if (result == ServerApiResult.Success)
			{
				info = baseInfo;
			}
		});
		if (info == null)
		{
			yield break;
		}
		// Example: if the element ids are [10, 20, 30] and the current type is 20, index is 1 and
		// type 30 is opened. If the current type is 30, index is 2, index + 1 equals Length, and
		// nothing is sent. A type missing from the table gives -1 and also stops.
		int index = Array.FindIndex<MyRoomTypeElement>(GlobalResources.GLOBAL_RESOURCES.myRoomTypeData.elements, (MyRoomTypeElement ele) => ele.myroom_type_id == info.MyRoomType);
		if (index < 0 || index + 1 >= GlobalResources.GLOBAL_RESOURCES.myRoomTypeData.elements.Length)
		{
			yield break;
		}
		MyRoomTypeElement nextRoomEle = GlobalResources.GLOBAL_RESOURCES.myRoomTypeData.elements[index + 1];
		yield return MyRoomApiDebug.OpenMyRoom(delegate(ServerApiResult result)
		{
		}, nextRoomEle.myroom_type_id);
	}

	/// <summary>
	/// Chooses the follow-up from the base-info result: Success opens the next room type, and
	/// MyRoomNotOpened opens the default type.
	/// </summary>
	public IEnumerator OpenMyRoom()
	{
		yield return this.GetMyRoomBaseInfo(delegate(ServerApiResult result, MyRoomBaseInfo baseInfo)
		{
			if (result == ServerApiResult.Success)
			{
				// The follow-up is started rather than yielded, so this coroutine can finish
				// before the open request completes. OpenNextRoom fetches base info again on its
				// own.
				this.StartCoroutine(this.OpenNextRoom());
				return;
			}
			if (result == ServerApiResult.MyRoomNotOpened)
			{
				this.StartCoroutine(this.OpenDefaultRoom());
				return;
			}
		});
	}

	/// <summary>
	/// Sends myroom_type as the room type to open and passes only the response result to dst.
	/// </summary>
	public static Coroutine OpenMyRoom(Action<ServerApiResult> dst, int myroom_type)
	{
		return NetManager.inst.ExchangePacket<MyRoomOpenRoomResponsePacket>((MyRoomOpenRoomResponsePacket packet) => {
			dst(packet.Result);
		}, new MyRoomOpenRoomRequestPacket(myroom_type));
	}

	/// <summary>
	/// Forwards chara_no to CommonApi.MapChangeCharactorRoom.
	/// </summary>
	public static void GotoMyRoom(int chara_no)
	{
		CommonApi.MapChangeCharactorRoom(chara_no);
	}

	public static void GotoEditRoom(int chara_no)
	{
		CommonApi.MapChangeCharactorEditRoom();
	}

	public static Coroutine GetSelectableMyRoomTypes(Action<ServerApiResult, int[]> dst)
	{
		// Passes the result together with packet.TypeIds unchanged, so dst may receive a null or
		// empty array on failure.
		return NetManager.inst.ExchangePacket<MyRoomGetSelectableTypeResponsePacket>((MyRoomGetSelectableTypeResponsePacket packet) => {
			dst(packet.Result, packet.TypeIds);
		}, new MyRoomGetSelectableTypeRequestPacket());
	}

	/// <summary>
	/// Invokes callback only on Success with a non-empty array. Callers can therefore index the
	/// array without checking it again.
	/// </summary>
	private IEnumerator GetSelectableMyRoomTypes(Action<int[]> callback)
	{
		ServerApiResult result = ServerApiResult.Unknown;
		int[] typeIds = null;
		yield return MyRoomApiDebug.GetSelectableMyRoomTypes(delegate(ServerApiResult res, int[] typeIdArray)
		{
			result = res;
			typeIds = typeIdArray;
		});
		if (result != ServerApiResult.Success || typeIds == null || typeIds.Length <= 0)
		{
			yield break;
		}
		callback(typeIds);
	}

	public IEnumerator ShowSelectableMyRoomTypes()
	{
		yield return this.GetSelectableMyRoomTypes(delegate(int[] typeIds)
		{
		});
	}

	public static Coroutine ChangeMyRoomType(Action<ServerApiResult> dst, int myroomType)
	{
		return NetManager.inst.ExchangePacket<MyRoomChangeTypeResponsePacket>((MyRoomChangeTypeResponsePacket packet) => {
			dst(packet.Result);
		}, new MyRoomChangeTypeRequestPacket(myroomType));
	}

	/// <summary>
	/// Moves the room to the selectable type that comes after the current one, wrapping back to the
	/// first. The selectable list is fetched first; if that fails, the base-info request is never
	/// sent.
	/// </summary>
	public IEnumerator ChangeMyRoomType()
	{
		ServerApiResult result = ServerApiResult.Unknown;
		int[] typeIds = null;
		int currentType = 0;
		yield return this.GetSelectableMyRoomTypes(delegate(int[] typeIdArray)
		{
			typeIds = typeIdArray;
		});
		if (typeIds == null)
		{
			yield break;
		}
		yield return this.GetMyRoomBaseInfo(delegate(ServerApiResult res, MyRoomBaseInfo baseInfo)
		{
			result = res;
			// currentType is set only on Success. MyRoomNotOpened also reaches this delegate, but
			// the check below stops the coroutine.
			if (res == ServerApiResult.Success)
			{
				currentType = baseInfo.MyRoomType;
			}
		});
		if (result != ServerApiResult.Success)
		{
			yield break;
		}
		int idx = 0;
		// Example: with typeIds [3, 5, 8] and a current type of 5, find_idx is 1 and idx becomes
		// 2, sending 8. With a current type of 8, find_idx + 1 is 3, which is not below 3, so idx
		// stays 0 and 3 is sent. A current type not in the list also sends the first entry.
		int find_idx = Array.FindIndex<int>(typeIds, (int id) => id == currentType);
		if (find_idx >= 0 && find_idx + 1 < typeIds.Length)
		{
			idx = find_idx + 1;
		}
		// typeIds[idx] is in range because the private wrapper only hands over non-empty arrays,
		// and idx is either 0 or a checked find_idx + 1.
		yield return MyRoomApiDebug.ChangeMyRoomType(delegate(ServerApiResult res)
		{
		}, typeIds[idx]);
	}

	/// <summary>
	/// Sends open_flg as the new friend-open setting and passes only the response result to dst.
	/// </summary>
	public static Coroutine ChangeMyRoomFriendOpen(Action<ServerApiResult> dst, bool open_flg)
	{
		return NetManager.inst.ExchangePacket<MyRoomChangeOpenStatusResponsePacket>((MyRoomChangeOpenStatusResponsePacket packet) => {
			dst(packet.Result);
		}, new MyRoomChangeOpenStatusRequestPacket(open_flg));
	}

	/// <summary>
	/// Reads the current FriendEnterRoomFlg and sends its negation, so each successful run flips
	/// the friend-open setting.
	/// </summary>
	public IEnumerator ChangeOpenStatus()
	{
		ServerApiResult result = ServerApiResult.Unknown;
		MyRoomBaseInfo baseinfo = null;
		yield return this.GetMyRoomBaseInfo(delegate(ServerApiResult res, MyRoomBaseInfo info)
		{
			result = res;
			baseinfo = info;
		});
		if (result != ServerApiResult.Success)
		{
			yield break;
		}
		yield return MyRoomApiDebug.ChangeMyRoomFriendOpen(delegate(ServerApiResult res)
		{
		}, !baseinfo.FriendEnterRoomFlg);
	}

	/// <summary>
	/// Passes the result together with packet.Infos unchanged.
	/// </summary>
	public static Coroutine GetMyRoomFriendInfo(Action<ServerApiResult, MyRoomFriendInfo[]> dst)
	{
		return NetManager.inst.ExchangePacket<MyRoomGetFriendResponsePacket>((MyRoomGetFriendResponsePacket packet) => {
			dst(packet.Result, packet.Infos);
		}, new MyRoomGetFriendRequestPacket());
	}

	/// <summary>
	/// Treats MyRoomFriendNotFound as an accepted outcome along with Success. For that reason,
	/// callers check the array for null or length themselves before using it.
	/// </summary>
	private IEnumerator GetFriendInfo(Action<MyRoomFriendInfo[]> callback)
	{
		yield return MyRoomApiDebug.GetMyRoomFriendInfo(delegate(ServerApiResult result, MyRoomFriendInfo[] friendInfos)
		{
			if (result == ServerApiResult.Success || result == ServerApiResult.MyRoomFriendNotFound)
			{
				callback(friendInfos);
			}
		});
	}

	public IEnumerator ShowFriendInfo()
	{
		yield return this.GetFriendInfo(delegate(MyRoomFriendInfo[] infos)
		{
		});
	}

	/// <summary>
	/// Asks the server whether character_no's room can be entered and passes only the result to
	/// dst.
	/// </summary>
	public static Coroutine CheckMyRoomEnter(Action<ServerApiResult> dst, int character_no)
	{
		return NetManager.inst.ExchangePacket<MyRoomCheckEnterResponsePacket>((MyRoomCheckEnterResponsePacket packet) => {
			dst(packet.Result);
		}, new MyRoomCheckEnterRequestPacket(character_no));
	}

	public static Coroutine GetMyRoomEnableRooms(Action<ServerApiResult, MyRoomFriendInfo[]> dst)
	{
		return NetManager.inst.ExchangePacket<MyRoomGetEnableRoomsResponsePacket>((MyRoomGetEnableRoomsResponsePacket packet) => {
			dst(packet.Result, packet.Infos);
		}, new MyRoomGetEnableRoomsRequestPacket());
	}

	/// <summary>
	/// Applies the same Success or MyRoomFriendNotFound filter as GetFriendInfo before handing the
	/// array to dst.
	/// </summary>
	private IEnumerator GetEnableRooms(Action<MyRoomFriendInfo[]> dst)
	{
		yield return MyRoomApiDebug.GetMyRoomEnableRooms(delegate(ServerApiResult result, MyRoomFriendInfo[] infos)
		{
			if (result == ServerApiResult.Success || result == ServerApiResult.MyRoomFriendNotFound)
			{
				dst(infos);
			}
		});
	}

	/// <summary>
	/// Runs the enterable-rooms fetch with an empty callback.
	/// </summary>
	public IEnumerator ShowEnableRooms()
	{
		yield return this.GetEnableRooms(delegate(MyRoomFriendInfo[] infos)
		{
		});
	}

	/// <summary>
	/// Sends an enter check for the first friend entry whose Enable matches isEnter.
	/// </summary>
	public IEnumerator ShowCheckEnter(bool isEnter)
	{
		MyRoomFriendInfo[] friendInfos = null;
		yield return this.GetFriendInfo(delegate(MyRoomFriendInfo[] infos)
		{
			friendInfos = infos;
		});
		if (friendInfos == null)
		{
			yield break;
		}
		// Example: if the entries have Enable values [false, true] and isEnter is true, idx is 1
		// and that friend's CharacterNo is checked. If no entry matches, idx is -1 and no request
		// is sent.
		int idx = Array.FindIndex<MyRoomFriendInfo>(friendInfos, (MyRoomFriendInfo info) => info.Enable == isEnter);
		if (idx >= 0)
		{
			yield return MyRoomApiDebug.CheckMyRoomEnter(delegate(ServerApiResult result)
			{
			}, friendInfos[idx].CharacterNo);
		}
	}

	public static Coroutine AddMyRoomFriend(Action<ServerApiResult> dst, int friend_character_no)
	{
		return NetManager.inst.ExchangePacket<MyRoomAddFriendResponsePacket>((MyRoomAddFriendResponsePacket packet) => {
			dst(packet.Result);
		}, new MyRoomAddFriendRequestPacket(friend_character_no));
	}

	/// <summary>
	/// Sends an add request for the first entry in the friend list. An empty or null list sends
	/// nothing.
	/// </summary>
	public IEnumerator AddFriend()
	{
		MyRoomFriendInfo info = null;
		yield return this.GetFriendInfo(delegate(MyRoomFriendInfo[] infos)
		{
			if (infos != null && infos.Length > 0)
			{
				info = infos[0];
			}
		});
		if (info != null)
		{
			yield return MyRoomApiDebug.AddMyRoomFriend(delegate(ServerApiResult result)
			{
			}, info.CharacterNo);
		}
	}

	public static Coroutine RemoveMyRoomFriend(Action<ServerApiResult> dst, int friend_character_no)
	{
		return NetManager.inst.ExchangePacket<MyRoomRemoveFriendResponsePacket>((MyRoomRemoveFriendResponsePacket packet) => {
			dst(packet.Result);
		}, new MyRoomRemoveFriendRequestPacket(friend_character_no));
	}

	/// <summary>
	/// Sends a remove request for the first entry in the friend list. An empty or null list sends
	/// nothing.
	/// </summary>
	public IEnumerator RemoveFriend()
	{
		MyRoomFriendInfo info = null;
		yield return this.GetFriendInfo(delegate(MyRoomFriendInfo[] infos)
		{
			if (infos != null && infos.Length > 0)
			{
				info = infos[0];
			}
		});
		if (info != null)
		{
			yield return MyRoomApiDebug.RemoveMyRoomFriend(delegate(ServerApiResult result)
			{
			}, info.CharacterNo);
		}
	}

	/// <summary>
	/// Requests the layout entries for character_no and forwards the result and packet.Infos
	/// unchanged.
	/// </summary>
	public static Coroutine GetMyRoomLayoutInfos(Action<ServerApiResult, MyRoomLayoutInfo[]> dst, int character_no)
	{
		return NetManager.inst.ExchangePacket<MyRoomGetLayoutInfoResponsePacket>((MyRoomGetLayoutInfoResponsePacket packet) => {
			dst(packet.Result, packet.Infos);
		}, new MyRoomGetLayoutInfoRequestPacket(character_no));
	}

	/// <summary>
	/// layoutInfos is set only on Success, so a failed request and an empty array both end without
	/// calling callback.
	/// </summary>
	private IEnumerator GetMyRoomLayoutInfos(Action<MyRoomLayoutInfo[]> callback)
	{
		ServerApiResult result = ServerApiResult.Unknown;
		MyRoomLayoutInfo[] layoutInfos = null;
		yield return MyRoomApiDebug.GetMyRoomLayoutInfos(delegate(ServerApiResult res, MyRoomLayoutInfo[] infos)
		{
			result = res;
			if (res == ServerApiResult.Success)
			{
				layoutInfos = infos;
			}
		}, PlayerController.inst.playerStatus.charaNo);
		if (layoutInfos == null || layoutInfos.Length <= 0)
		{
			yield break;
		}
		callback(layoutInfos);
	}

	/// <summary>
	/// Fetches the local player's layout entries into a local that nothing else reads.
	/// </summary>
	public IEnumerator ShowMyRoomLayoutInfo()
	{
		MyRoomLayoutInfo[] layoutInfos = null;
		yield return this.GetMyRoomLayoutInfos(delegate(MyRoomLayoutInfo[] infos)
		{
			layoutInfos = infos;
		});
	}

	/// <summary>
	/// Sends changeType together with one layout entry and passes only the result to dst.
	/// </summary>
	public static Coroutine ChangeLayout(Action<ServerApiResult> dst, int changeType, MyRoomLayoutInfo layoutInfo)
	{
		return NetManager.inst.ExchangePacket<MyRoomChangeLayoutResponsePacket>((MyRoomChangeLayoutResponsePacket packet) => {
			dst(packet.Result);
		}, new MyRoomChangeLayoutRequestPacket(changeType, layoutInfo));
	}

	/// <summary>
	/// changeType chooses where the entry comes from. Cases 0 and 2 send the first layout entry of
	/// the local character. Case 1 builds an entry from the first garage bag item. Any other value
	/// sends nothing.
	/// </summary>
	public IEnumerator ChangeMyRoomLayout(int changeType)
	{
		MyRoomLayoutInfo[] layoutInfos = null;
		ServerApiResult roRoomResult = ServerApiResult.Unknown;
		InventoryListResponsePacket.Bag[] items = null;
		ServerApiResult toGarageResult = ServerApiResult.Unknown;
		MyRoomLayoutInfo[] arrangeLayoutInfos = null;
		ServerApiResult arrangeResult = ServerApiResult.Unknown;
		switch (changeType)
		{
		case 0:
			yield return this.GetMyRoomLayoutInfos(delegate(MyRoomLayoutInfo[] infos)
			{
				layoutInfos = infos;
			});
			if (layoutInfos == null || layoutInfos.Length <= 0)
			{
				yield break;
			}
			yield return MyRoomApiDebug.ChangeLayout(delegate(ServerApiResult res)
			{
				roRoomResult = res;
			}, changeType, layoutInfos[0]);
			break;
		case 1:
			// Uses the private garage wrapper, which calls back only with a non-empty bag array,
			// so the null and length check below guards the case where no callback ran.
			yield return this.GetMyRoomGarage(delegate(InventoryListResponsePacket.Bag[] bagItems)
			{
				items = bagItems;
			});
			if (items == null || items.Length <= 0)
			{
				yield break;
			}
			// Only itemUniqueNo and itemNo come from the garage item; every other constructor
			// argument is zero.
			MyRoomLayoutInfo layoutInfo = new MyRoomLayoutInfo(items[0].itemUniqueNo, 0, 0L, 0, items[0].itemNo, 0, 0);
			yield return MyRoomApiDebug.ChangeLayout(delegate(ServerApiResult res)
			{
				toGarageResult = res;
			}, changeType, layoutInfo);
			break;
		case 2:
			yield return this.GetMyRoomLayoutInfos(delegate(MyRoomLayoutInfo[] infos)
			{
				arrangeLayoutInfos = infos;
			});
			if (arrangeLayoutInfos == null || arrangeLayoutInfos.Length <= 0)
			{
				yield break;
			}
			yield return MyRoomApiDebug.ChangeLayout(delegate(ServerApiResult res)
			{
				arrangeResult = res;
			}, changeType, arrangeLayoutInfos[0]);
			break;
		}
	}

	/// <summary>
	/// Sends an empty finish request and passes only the response result to dst.
	/// </summary>
	public static Coroutine FinishLayoutChange(Action<ServerApiResult> dst)
	{
		return NetManager.inst.ExchangePacket<MyRoomFinishLayoutChangeResponsePacket>((MyRoomFinishLayoutChangeResponsePacket packet) => {
			dst(packet.Result);
		}, new MyRoomFinishLayoutChangeRequestPacket());
	}

	/// <summary>
	/// Sends the finish request and ignores the result.
	/// </summary>
	public IEnumerator FinishLayoutChange()
	{
		yield return MyRoomApiDebug.FinishLayoutChange(delegate(ServerApiResult res)
		{
		});
	}

	/// <summary>
	/// Hands the whole response packet to dst instead of a result code, so callers read BagItems
	/// from it directly.
	/// </summary>
	public static Coroutine GetMyRoomGarage(Action<MyRoomGetHouseGarageResponsePacket> dst)
	{
		return NetManager.inst.ExchangePacket<MyRoomGetHouseGarageResponsePacket>((MyRoomGetHouseGarageResponsePacket packet) => {
			dst(packet);
		}, new MyRoomGetHouseGarageRequestPacket());
	}

	/// <summary>
	/// Calls back only when the packet arrived and BagItems is non-null and non-empty. No result
	/// code is checked here.
	/// </summary>
	private IEnumerator GetMyRoomGarage(Action<InventoryListResponsePacket.Bag[]> callback)
	{
		MyRoomGetHouseGarageResponsePacket resPacket = null;
		yield return MyRoomApiDebug.GetMyRoomGarage(delegate(MyRoomGetHouseGarageResponsePacket res)
		{
			resPacket = res;
		});
		if (resPacket == null || resPacket.BagItems == null || resPacket.BagItems.Length <= 0)
		{
			yield break;
		}
		callback(resPacket.BagItems);
	}

	/// <summary>
	/// Fetches the garage bag items into a local that nothing else reads.
	/// </summary>
	public IEnumerator ShowMyRoomGarage()
	{
		InventoryListResponsePacket.Bag[] items = null;
		yield return this.GetMyRoomGarage(delegate(InventoryListResponsePacket.Bag[] res)
		{
			items = res;
		});
	}

	/// <summary>
	/// Forwards product_id and item_count in the purchase request and returns the full response
	/// packet to dst.
	/// </summary>
	public static Coroutine PurchaseMyRoomItem(Action<MyRoomPurchaseFurniureResponsePacket> dst, int product_id, int item_count)
	{
		return NetManager.inst.ExchangePacket<MyRoomPurchaseFurniureResponsePacket>((MyRoomPurchaseFurniureResponsePacket packet) => {
			dst(packet);
		}, new MyRoomPurchaseFurniureRequestPacket(product_id, item_count));
	}

	/// <summary>
	/// Buys product 1 with a count of 1.
	/// </summary>
	public IEnumerator PurchaseMyRoomItemTest()
	{
		MyRoomPurchaseFurniureResponsePacket resPacket = null;
		yield return MyRoomApiDebug.PurchaseMyRoomItem(delegate(MyRoomPurchaseFurniureResponsePacket res)
		{
			resPacket = res;
		}, 1, 1);
	}

	/// <summary>
	/// Sells the item identified by item_unique_no and returns the full response packet to dst.
	/// </summary>
	public static Coroutine SellMyRoomItem(Action<MyRoomSellFurniureResponsePacket> dst, long item_unique_no)
	{
		return NetManager.inst.ExchangePacket<MyRoomSellFurniureResponsePacket>((MyRoomSellFurniureResponsePacket packet) => {
			dst(packet);
		}, new MyRoomSellFurniureRequestPacket(item_unique_no));
	}

	/// <summary>
	/// Sells the first bag item in the garage; an empty garage stops before any sell request is
	/// sent.
	/// </summary>
	public IEnumerator SellMyRoomItemTest()
	{
		MyRoomGetHouseGarageResponsePacket garageResPacket = null;
		yield return MyRoomApiDebug.GetMyRoomGarage(delegate(MyRoomGetHouseGarageResponsePacket res)
		{
			garageResPacket = res;
		});
		if (garageResPacket == null || garageResPacket.BagItems.Length <= 0)
		{
			yield break;
		}
		MyRoomSellFurniureResponsePacket resPacket = null;
		yield return MyRoomApiDebug.SellMyRoomItem(delegate(MyRoomSellFurniureResponsePacket res)
		{
			resPacket = res;
		}, garageResPacket.BagItems[0].itemUniqueNo);
	}

	/// <summary>
	/// Passes the result together with packet.DeliveryInfoArray unchanged.
	/// </summary>
	public static Coroutine GetDeliveryInfo(Action<ServerApiResult, MyRoomDeliveryInfo[]> dst)
	{
		return NetManager.inst.ExchangePacket<MyRoomGetDeliveryInfoResponsePacket>((MyRoomGetDeliveryInfoResponsePacket packet) => {
			dst(packet.Result, packet.DeliveryInfoArray);
		}, new MyRoomGetDeliveryInfoRequestPacket());
	}

	/// <summary>
	/// Runs the delivery-info fetch with an empty callback.
	/// </summary>
	public IEnumerator ShowDeliveryInfo()
	{
		yield return MyRoomApiDebug.GetDeliveryInfo(delegate(ServerApiResult res, MyRoomDeliveryInfo[] infos)
		{
		});
	}

	/// <summary>
	/// Because infos is a params array, callers can list the items inline. All of them go into a
	/// single request together with recipe_id.
	/// </summary>
	public static Coroutine DeliveryItem(Action<ServerApiResult> dst, int recipe_id, params MyRoomDeliveryItemInfo[] infos)
	{
		return NetManager.inst.ExchangePacket<MyRoomDeliveryItemResponsePacket>((MyRoomDeliveryItemResponsePacket packet) => {
			dst(packet.Result);
		}, new MyRoomDeliveryItemRequestPacket(recipe_id, infos));
	}

	/// <summary>
	/// Delivers for recipe 1 with one item info built from 1L.
	/// </summary>
	public IEnumerator DeliveryItemTest()
	{
		yield return MyRoomApiDebug.DeliveryItem(delegate(ServerApiResult res)
		{
		}, 1, new MyRoomDeliveryItemInfo[]
		{
			new MyRoomDeliveryItemInfo(1L)
		});
	}

	/// <summary>
	/// Splits the response into the active slot array and the empty slot index array, which reach
	/// dst as separate arguments.
	/// </summary>
	public static Coroutine GetCreateInfo(Action<ServerApiResult, MyRoomCreateSlotInfo[], int[]> dst)
	{
		return NetManager.inst.ExchangePacket<MyRoomGetCreateInfoResponsePacket>((MyRoomGetCreateInfoResponsePacket packet) => {
			dst(packet.Result, packet.ActiveSlotArray, packet.EmptySlotIndexArray);
		}, new MyRoomGetCreateInfoRequestPacket());
	}

	/// <summary>
	/// Runs the create-info fetch with an empty callback.
	/// </summary>
	public IEnumerator ShowCreateInfo()
	{
		yield return MyRoomApiDebug.GetCreateInfo(delegate(ServerApiResult res, MyRoomCreateSlotInfo[] active_infos, int[] empty_infos)
		{
		});
	}

	/// <summary>
	/// Sends recipe_id together with the slot index where creation should start.
	/// </summary>
	public static Coroutine StartCreate(Action<ServerApiResult> dst, int recipe_id, int create_slot_index)
	{
		return NetManager.inst.ExchangePacket<MyRoomStartCreateResponsePacket>((MyRoomStartCreateResponsePacket packet) => {
			dst(packet.Result);
		}, new MyRoomStartCreateRequestPacket(recipe_id, create_slot_index));
	}

	/// <summary>
	/// Starts recipe 1 in slot 0.
	/// </summary>
	public IEnumerator StartCreate()
	{
		yield return MyRoomApiDebug.StartCreate(delegate(ServerApiResult res)
		{
		}, 1, 0);
	}

	/// <summary>
	/// Requests the finished item from create_slot_index and passes only the result to dst.
	/// </summary>
	public static Coroutine ReceiveCreateItem(Action<ServerApiResult> dst, int create_slot_index)
	{
		return NetManager.inst.ExchangePacket<MyRoomReceiveCreateItemResponsePacket>((MyRoomReceiveCreateItemResponsePacket packet) => {
			dst(packet.Result);
		}, new MyRoomReceiveCreateItemRequestpacket(create_slot_index));
	}

	/// <summary>
	/// Collects the item from slot 0.
	/// </summary>
	public IEnumerator ReceiveCreate()
	{
		yield return MyRoomApiDebug.ReceiveCreateItem(delegate(ServerApiResult res)
		{
		}, 0);
	}
}
