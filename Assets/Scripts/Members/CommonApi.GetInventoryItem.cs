using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// CommonApi members the parts 5, 7, 8, 20 and 25 call that none of them declares.
/// </summary>
public partial class CommonApi
{
	/// <summary>The weapon detail of the item kinds asked for (the first weapon reply).</summary>
	private static IEnumerator GetInventoryItem(Action<ItemInfoWeaponResponsePacket> onItem, Action<string> onFailure, Action onComplete, ItemDataRequestPacket.Type[] types)
	{
		return GetInventoryItem(reply => onItem((ItemInfoWeaponResponsePacket)reply), onFailure, onComplete, types, reply => reply is ItemInfoWeaponResponsePacket);
	}

	/// <summary>The clothing detail of the item kinds asked for (the first clothing reply).</summary>
	private static IEnumerator GetInventoryItem(Action<ItemInfoClothingResponsePacket> onItem, Action<string> onFailure, Action onComplete, ItemDataRequestPacket.Type[] types)
	{
		return GetInventoryItem(reply => onItem((ItemInfoClothingResponsePacket)reply), onFailure, onComplete, types, reply => reply is ItemInfoClothingResponsePacket);
	}

	/// <summary>
	/// Asks for the item details of the kinds given (every kind when null) and hands the first
	/// detail reply that check accepts to onItem; onFailure gets a message when none came;
	/// onComplete runs last in either case. Each callback may be null.
	/// </summary>
	private static IEnumerator GetInventoryItem(Action<ResponsePacket> onItem, Action<string> onFailure, Action onComplete, ItemDataRequestPacket.Type[] types, Func<ResponsePacket, bool> check)
	{
		ItemDataRequestPacket request = new ItemDataRequestPacket();
		request.types = types ?? (ItemDataRequestPacket.Type[])Enum.GetValues(typeof(ItemDataRequestPacket.Type));
		ResponsePacket item = null;
		yield return NetManager.inst.ExchangePacketWithTrap<ResponsePacket>(reply => item = reply, request, reply => check == null || check(reply));
		if (item != null)
		{
			if (onItem != null)
			{
				onItem(item);
			}
		}
		else if (onFailure != null)
		{
			onFailure("no item detail was received");
		}
		if (onComplete != null)
		{
			onComplete();
		}
	}

	/// <summary>
	/// After an item moved out of the guild garage into the bag: the bag known so far is out of
	/// date, so the next fetch of the bag and garage lists asks the server again.
	/// </summary>
	private static IEnumerator InitGarageList()
	{
		ResetBlockRequestedInventoryList();
		yield break;
	}

	/// <summary>
	/// Goes to watch an official PvP room (OPvPOvservStart): dst(true) once the player is sent into
	/// the room, dst(false) when the room is gone, over or closed to watchers. Which side is shown
	/// (team_no) the server tells from the room.
	/// </summary>
	private sealed class OPvPTaskIterator : TaskIterator
	{
		internal long room_uid;
		internal int team_no;
		internal Action<bool> dst;

		protected override IEnumerator Run()
		{
			PvpRoomDetailInfo? detail = null;
			yield return PvpGetRoomDetailStart(res => detail = res, room_uid);
			bool canWatch = detail.HasValue && !detail.Value.finished && detail.Value.inspection_ok;
			if (canWatch)
			{
				NetManager.inst.LastEnteredFieldNo = NetManager.inst.channelFieldNo;
				PvpEnterMap(room_uid);
			}
			if (dst != null)
			{
				dst(canWatch);
			}
		}
	}
}

public partial class CommonApi
{
	/// <summary>Seconds the tower wait (waitingTower) is made longer by, to try slow replies while debugging.</summary>
	public float debug_wait_time;

	/// <summary>Makes token the one the player is signed in with, for the points and the web contents.</summary>
	public static void SwitchPointToken(string token)
	{
		AccountInfo.default_garnorex_token = token;
		MyAuthData.garnorex_contents_token = token;
	}

	/// <summary>
	/// One quick call of the web API: args[0] is the page, args[1] the command and the rest its
	/// arguments (sent as arg1, arg2 ...). res gets the reply's fields (the body split on ','),
	/// or null when the call failed.
	/// </summary>
	public static IEnumerator connectQuickConnect(string[] args, Action<string[]> res)
	{
		string postParam = WWWUtil.GetWebAPIRequestParamBase() + "&cmd=" + WWW.EscapeURL(args.Length > 1 ? args[1] : string.Empty);
		for (int i = 2; i < args.Length; i++)
		{
			postParam = postParam + "&arg" + (i - 1) + "=" + WWW.EscapeURL(args[i]);
		}
		string text = null;
		string error = null;
		yield return WWWUtil.WebAPIRequestTask((replyText, replyError, status) =>
		{
			text = replyText;
			error = replyError;
		}, GameConstants.WebAPIHttpHost, "/" + args[0], postParam, NetManager.inst);
		if (res != null)
		{
			res(text == null || error != null ? null : text.Trim().Split(','));
		}
	}
}

public partial class CommonApi
{
	/// <summary>A copy of the loaded asset (the request prefabs CommonApi sends, the map LoadMapScene loaded).</summary>
	public static UnityEngine.Object Instantiate(UnityEngine.Object original)
	{
		return UnityEngine.Object.Instantiate(original);
	}
}
