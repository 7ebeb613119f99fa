using System;
using System.Collections;
using UnityEngine;

public partial class CommonApi
{
	/// <summary>
	/// Delivers several items to the guardian guardian_no: item_nos and amounts are colon-separated
	/// lists in matching order ("101:205", "3:1"). From the pair at start_index on, one delivery
	/// request is sent per pair; with stop_on_error the first failing result ends the run. dst
	/// receives the first failing result, or the last result when every delivery went through.
	/// </summary>
	public static Coroutine GuildGuardianDelive(Action<ServerApiResult> dst, int guardian_no, string item_nos, string amounts, int start_index, bool stop_on_error)
	{
		return StartCoroutine(GuildGuardianDeliveTask(dst, guardian_no, item_nos, amounts, start_index, stop_on_error));
	}

	private static IEnumerator GuildGuardianDeliveTask(Action<ServerApiResult> dst, int guardian_no, string item_nos, string amounts, int start_index, bool stop_on_error)
	{
		string[] nos = item_nos.Split(':');
		string[] counts = amounts.Split(':');
		ServerApiResult failed = ServerApiResult.NONE;
		ServerApiResult last = ServerApiResult.NONE;
		for (int i = Math.Max(start_index, 0); i < nos.Length && i < counts.Length; i++)
		{
			ServerApiResult result = ServerApiResult.NONE;
			yield return GuildGuardianDelive(res => result = res, int.Parse(nos[i]), int.Parse(counts[i]), guardian_no);
			last = result;
			if (result != ServerApiResult.NO_ERROR)
			{
				if (failed == ServerApiResult.NONE)
				{
					failed = result;
				}
				if (stop_on_error)
				{
					break;
				}
			}
		}
		dst(failed != ServerApiResult.NONE ? failed : last);
	}

	/// <summary>Dumps item_count of the item item_uid from the favorite bag.</summary>
	public static Coroutine FavoriteItemDump(Action<FavoriteDumpItemResponsePacket.Result> dst, long item_uid, int item_count)
	{
		return NetManager.inst.ExchangePacket(delegate (FavoriteDumpItemResponsePacket res)
		{
			if (dst != null) dst(res.result);
		}, new FavoriteDumpItemRequestPacket(item_uid, item_count));
	}

	/// <summary>The items of the inventory type; null when it holds none (or the reply is empty).</summary>
	public static Coroutine ListupInventoryStart(Action<InventoryListResponsePacket.Bag[]> dst, InventoryType type)
	{
		return NetManager.inst.ExchangePacket(delegate (InventoryItemListResponsePacket res)
		{
			if (dst != null)
			{
				dst(res == null || res.inBag == null || res.inBag.Length == 0 ? null : res.inBag);
			}
		}, new InventoryItemListRequestPacket(type));
	}

	/// <summary>
	/// The count to dump of each item of bags, by item unique number in listing order; locked
	/// items are left out when exclude_lock_item is set.
	/// </summary>
	public static IEnumerator MakeDumpList(InventoryListResponsePacket.Bag[] bags, bool exclude_lock_item, Action<ListDictionary<KeyData.ID, int>> dst)
	{
		var list = new ListDictionary<KeyData.ID, int>();
		foreach (var bag in bags)
		{
			if (exclude_lock_item && bag.locked)
			{
				continue;
			}
			KeyData.ID key = bag.itemUniqueNo;
			int count;
			list.TryGetValue(key, out count);
			list[key] = count + bag.itemCount;
		}
		dst(list);
		yield break;
	}

	/// <summary>
	/// Asks whether items can be put in the element case; the reply goes to the handler
	/// GetCaseInformationState registered. Waits like the other case commands.
	/// </summary>
	private static IEnumerator InCaseUnder()
	{
		GameCommandApi.RequestCommand("pkt_svr_inventory1_c_case_get_add_status_packet");
		while (!SystemUI.InputLock(false))
		{
			yield return null;
		}
	}
}
