using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CommonUtil
{
	/// <summary>The main atlas a resource list load may leave behind (loadResourceListTask clears it).</summary>
	static UIAtlas main_atlas;

	/// <summary>Weapons (the weapon item kind).</summary>
	public static bool IsWeaponItem(ItemElement item)
	{
		return item != null && (item.isWeapon || item.itemKind == ItemElementBase.ITEMKIND.WEAPON);
	}

	/// <summary>IsWeaponItem of an element a caller may have looked up in place.</summary>
	public static bool IsWeaponItem(ref ItemElement item)
	{
		return IsWeaponItem(item);
	}

	/// <summary>Armour (the worn equipment that is not a weapon).</summary>
	public static bool IsClothItem(ItemElement item)
	{
		return item != null && item.isArmor;
	}

	/// <summary>Items that take build levels (they have an upgrade limit).</summary>
	public static bool IsBuildableItem(ItemElement item)
	{
		return IsUpgradeItem(item);
	}

	/// <summary>IsEquipItem of an item number (the master data row).</summary>
	public static bool IsEquipItem(int itemNo)
	{
		return IsEquipItem(GlobalResources.GLOBAL_RESOURCES.itemData.GetItemElement(itemNo));
	}

	/// <summary>Items whose unique info (build, options) must be fetched by packet.</summary>
	public static bool IsNewItemPacket(ItemElement item)
	{
		return item != null && item.isEquipUniqueInfo;
	}

	/// <summary>
	/// Gets the weapon and armour unique info of the bag items from the server (one request each)
	/// and hands them to dst by unique number.
	/// </summary>
	static IEnumerator StartPacketControl(Action<(Dictionary<long, ItemInfoWeaponResponsePacket> wep, Dictionary<long, ItemInfoClothingResponsePacket> cloth)> dst, List<InventoryListResponsePacket.Bag> itemList)
	{
		var wep = new Dictionary<long, ItemInfoWeaponResponsePacket>();
		var cloth = new Dictionary<long, ItemInfoClothingResponsePacket>();
		foreach (InventoryListResponsePacket.Bag bag in itemList)
		{
			long uniqueNo = bag.itemUniqueNo;
			if (wep.ContainsKey(uniqueNo) || cloth.ContainsKey(uniqueNo))
			{
				continue;
			}
			ItemElement item = bag.itemElement ?? GlobalResources.GLOBAL_RESOURCES.itemData.GetItemElement(bag.itemNo);
			if (IsWeaponItem(item))
			{
				var request = new ItemInfoWeaponRequestPacket();
				request.uniqueNo = (int)uniqueNo;
				yield return NetManager.inst.ExchangePacket<ItemInfoWeaponResponsePacket>(result =>
				{
					if (result != null)
					{
						wep[uniqueNo] = result;
					}
				}, request);
			}
			else
			{
				var request = new ItemInfoClothingRequestPacket();
				request.uniqueNo = (int)uniqueNo;
				yield return NetManager.inst.ExchangePacket<ItemInfoClothingResponsePacket>(result =>
				{
					if (result != null)
					{
						cloth[uniqueNo] = result;
					}
				}, request);
			}
		}
		dst((wep, cloth));
	}

	/// <summary>
	/// Ends the wait of a unique info fetch: the connect dialog shown meanwhile is closed. cancel
	/// belongs to the dialog's cancel button, which has not been pressed once the data is in.
	/// </summary>
	static IEnumerator ResponseCancelDialog(Action cancel)
	{
		CommonUtilBase.DeleteConnectDialog();
		yield break;
	}

	/// <summary>The status a purchase page lists for a stat value: the value itself, none below 0.</summary>
	public static int GetWeaponStastus(int value)
	{
		return Math.Max(0, value);
	}

	/// <summary>
	/// The purchase page address of an item: the tags with their values, then the notes, options
	/// and attributes with their indexes (pairs by position), on the given page.
	/// </summary>
	static string GetPurchaseUrl(string[] tags, int[] tagValues, int[] notes, int[] noteIndexes, int[] options, int[] optionIndexes, int[] attributes, int page)
	{
		var query = new System.Text.StringBuilder(GameConstants.ResourceServerUrl + "purchase?page=" + page);
		for (int i = 0; i < tags.Length && i < tagValues.Length; i++)
		{
			if (!string.IsNullOrEmpty(tags[i]))
			{
				query.Append("&tag_" + tags[i] + "=" + tagValues[i]);
			}
		}
		AppendPairs(query, "note", notes, noteIndexes);
		AppendPairs(query, "option", options, optionIndexes);
		for (int i = 0; i < attributes.Length; i++)
		{
			query.Append("&attribute=" + attributes[i]);
		}
		return query.ToString();
	}

	static void AppendPairs(System.Text.StringBuilder query, string name, int[] keys, int[] values)
	{
		for (int i = 0; i < keys.Length && i < values.Length; i++)
		{
			query.Append("&" + name + "_" + keys[i] + "=" + values[i]);
		}
	}

	/// <summary>The weapon whose build GetWeaponUniqueInfo works out last (filled by CorrectEachRarity).</summary>
	static CommonUtilBase.WeaponUniqueInfos UniqueInfos;

	/// <summary>
	/// The build of a weapon from its tokens: each up token is a build level (no more than the
	/// item takes), adding the item's per-level values as BattleCalcWeaponPower does; the evolve
	/// tokens are the bone rate. normal_result is the build actually given.
	/// </summary>
	static void CorrectEachRarity(long itemNo, int upTokenCount, int uppTokenCount, int evoTokenCount, ItemUpgradeManager.ItemUpgradeDataRow upgrade, out int physicalPower, out int magicalPower, out int boneRate, out int normalResult)
	{
		int levels = Math.Max(0, upTokenCount + uppTokenCount);
		if (upgrade.maxLv > 0)
		{
			levels = Math.Min(levels, upgrade.maxLv);
		}
		physicalPower = upgrade.physicUpVal * levels;
		magicalPower = upgrade.magicUpVal * levels;
		boneRate = evoTokenCount;
		normalResult = levels;
	}

	/// <summary>The error message of the last server answer that failed; null when none did.</summary>
	public static string errorMessage;

	/// <summary>The server's time as last asked (UpdateServerClock).</summary>
	public static DateTime serverClock = DateTime.Now;

	/// <summary>Asks the server for its time and keeps it in serverClock.</summary>
	public static void UpdateServerClock()
	{
		CommonApi.GetServerTime(now => serverClock = now);
	}

	/// <summary>The items of the number now in the bag (read from the server), for telling the player what was gained.</summary>
	public static IEnumerator GainBagItemConfirmation(Action<FullItemInfo[]> dst, int itemNo)
	{
		var gained = new List<FullItemInfo>();
		yield return GetInventoryItemList(false, (bag, garage) =>
		{
			foreach (InventoryListResponsePacket.Bag item in bag)
			{
				if (item.itemNo != itemNo)
				{
					continue;
				}
				var info = new FullItemInfo();
				info.item_uid = item.itemUniqueNo;
				info.item_no = item.itemNo;
				info.item_amount = item.itemCount;
				info.locked = item.locked;
				info.uneven_reduce = item.uneven_reduce;
				info.released_character_no = item.released_character_no;
				info.arousal_count = item.arousal_count;
				gained.Add(info);
			}
		});
		dst(gained.ToArray());
	}

	/// <summary>Lists the gained items (GConst.RESULT_GAIN_CONFIRMATION_TYPE_*) in the item confirmation window; onClose runs when it is closed.</summary>
	public static IValuableItemConfirmationWindow CreateResultGainConfirmationWindow(Action onClose, FullItemInfo[] items, int type, string title, string message)
	{
		return CreateValuableItemConfirmationWindow(result =>
		{
			if (onClose != null)
			{
				onClose();
			}
		}, title, message, string.Empty, StringTable.GetStringTable(StringTable.TableData.ButtonOk), items, null, false);
	}

	/// <summary>The handler a request's parameters call with its answer (the given action).</summary>
	public static Action<T> ExcuteFunc<T>(Action<T> func)
	{
		return func;
	}

	/// <summary>
	/// Runs the shop request whose parameters setup fills (owner names the asker) and hands the
	/// answer to the parameters' handler: the paid shop data revision (PaidShopUtil.GetShopRevision;
	/// null when it could not be read).
	/// </summary>
	public static IEnumerator RunFunc<TParam, TResult>(Action<TParam> setup, string owner) where TParam : new()
	{
		var param = new TParam();
		setup(param);
		var revisionParam = param as PaidShopDataRevisionRequest.Param;
		if (revisionParam == null)
		{
			Debug.LogWarning(owner + ": no shop request for " + typeof(TParam));
			yield break;
		}
		string revision = null;
		yield return PaidShop.PaidShopUtil.GetShopRevision((text, ok) => revision = ok ? text : null);
		if (revisionParam.dst != null)
		{
			revisionParam.dst(revision);
		}
	}

	/// <summary>
	/// The jobs (job ids) that may equip the item: every job for an equip item, as the item rows
	/// restrict no job; none for other items.
	/// </summary>
	public static List<int> GetJobFromItemId(ItemElement item)
	{
		var jobs = new List<int>();
		JobData jobData = GlobalResources.GLOBAL_RESOURCES.jobData;
		if (!IsEquipItem(item) || jobData == null)
		{
			return jobs;
		}
		for (int i = 0; i < jobData.GetElementCount(); i++)
		{
			jobs.Add(jobData.FindByIndex(i).id);
		}
		return jobs;
	}

	/// <summary>Items bound to their owner get the limited icon frame.</summary>
	public static bool IsLimitedIconItem(ItemElement item)
	{
		return item != null && item.fixing_owner_flg;
	}

	/// <summary>Equipment of the earth element is described as such.</summary>
	public static bool IsNeedEarthEquipName(ItemElement item)
	{
		return IsEquipItem(item) && ItemData.GetElementType(item) == ElementType.EARTH;
	}

	/// <summary>Items that are materials of equipment (they have a material category) are described as such.</summary>
	public static bool IsNeedEquipMaterialName(ItemElement item)
	{
		return item != null && item.material_category != 0;
	}
}
