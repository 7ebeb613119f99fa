/*
 * Builds the description of an armor item and hands it to a callback. When the item has a unique
 * id and isn't a jewel, the coroutine requests its details and waits for the reply. It then
 * fetches the player's equipment list and maps the item's sub-kind to an equipment slot. From that
 * slot it finds the equipped item to compare against and, in some cases, that item's details. It
 * passes all of this to SetArmorDescImpl.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static partial class ItemDescription
{
	public struct EQItemDesc
	{
		public string desc;
		public string param;
		public int upg_cnt;//強化値
		public ElementType attribute;//属性値
		public string attName;
		public string attIconName;
		public int slotCap;//スロット数
		public int slotCnt;//ジュエル数
		public List<int> slotInfo;//ジュエルの種類
		public int exp_per;//鍛錬値
	}

	/// <summary>
	/// A coroutine: dst receives the finished EQItemDesc. compareItemNo is only a starting value,
	/// because GetCompareEquip may overwrite it.
	/// </summary>
	public static IEnumerator SetArmorDesc(Action<EQItemDesc> dst, int itemNo, long item_uid, bool isAuctionItem, bool isShopBuyWindow, bool isEquipWindow, int compareItemNo, byte arousalCount)
	{
		ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
		ItemInfoClothingResponsePacket selectItem = null;
		// With a uid of 0, or for a jewel, no request is sent and selectItem stays null when it
		// reaches SetArmorDescImpl.
		if (item_uid != 0L && !element.isJewel)
		{
			if (isAuctionItem)
			{
				NetManager.inst.SendPacket(new AuctionItemDetailRequest(item_uid), true);
			}
			else
			{
				NetManager.inst.SendPacket(new ItemInfoRequestPacket(item_uid), true);
			}
			// Only a clothing reply whose inUniqueNo matches item_uid is accepted. The loop below
			// checks once per frame until that reply arrives, then removes the handler.
			PacketRecieveHandler handler = delegate (PacketType packetType, ResponsePacket packet)
			{
				if (packet is ItemInfoClothingResponsePacket pk && pk.inUniqueNo == item_uid)
				{
					selectItem = pk;
				}
			};
			NetManager.inst.packetRecieveEvent += handler;
			while (selectItem == null)
			{
				yield return null;
			}
			NetManager.inst.packetRecieveEvent -= handler;
		}
		EquipListResponsePacket eqres = null;
		yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>(delegate (EquipListResponsePacket equipList)
		{
			eqres = equipList;
		}, new EquipListRequestPacket());
		// equipSlot indexes inEquipItemList; 100 marks "no slot to compare" and skips every lookup
		// that uses it.
		int equipSlot = 0;
		// Sub-kinds 1 to 4 map to slots 2 to 5, so sub-kind 3 gives slot 4. Any sub-kind not
		// listed keeps slot 0. Sub-kind 52 uses slot 1 only in the shop buy window.
		switch (element.itemsubKind)
		{
		case 1:
			equipSlot = 2;
			break;
		case 2:
			equipSlot = 3;
			break;
		case 3:
			equipSlot = 4;
			break;
		case 4:
			equipSlot = 5;
			break;
		case 42:
			equipSlot = 100;
			break;
		case 52:
			if (isShopBuyWindow)
			{
				equipSlot = 1;
			}
			else
			{
				equipSlot = 100;
			}
			break;
		}
		// The stored compare site overrides the slot only for accessories and shields in the equip
		// window. It is reset to -1 right after, so it applies to this one call.
		if (isEquipWindow && ItemDescription.m_compareEquipSite >= 0 && (element.isAccessory || element.isShield))
		{
			equipSlot = ItemDescription.m_compareEquipSite;
		}
		ItemDescription.m_compareEquipSite = -1;
		if (equipSlot != 100)
		{
			yield return GameSystem.inst.StartCoroutine(ItemDescription.GetCompareEquip(delegate (int no)
			{
				compareItemNo = no;
			}, item_uid, eqres.inEquipItemList[equipSlot], isAuctionItem));
		}
		ItemInfoClothingResponsePacket clothPacket = null;
		// An id of 0 in the chosen slot means nothing is equipped there, so clothPacket stays
		// null.
		if (equipSlot != 100 && eqres.inEquipItemList[equipSlot] != 0L)
		{
			bool needClothInfo = true;
			// A non-shield item compared against an equipped shield skips the detail request.
			if (!element.isShield)
			{
				ItemElement equipped = GlobalResources.GLOBAL_RESOURCES.itemData.find(compareItemNo);
				if (equipped != null && equipped.isShield)
				{
					needClothInfo = false;
				}
			}
			if (needClothInfo)
			{
				yield return NetManager.inst.ExchangePacket<ItemInfoClothingResponsePacket>(delegate (ItemInfoClothingResponsePacket clothInfo)
				{
					clothPacket = clothInfo;
				}, new ItemInfoRequestPacket(eqres.inEquipItemList[equipSlot]));
			}
		}

		ItemElement comparedItem = null;
		if (compareItemNo != 0)
		{
			comparedItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(compareItemNo);
		}

		Action<EQItemDesc> dst2 = delegate (EQItemDesc desc)
		{
			dst(desc);
		};

		ItemDescription.SetArmorDescImpl(dst2, selectItem, element, 0, comparedItem, clothPacket, arousalCount);
		yield break;
	}

	/// <summary>
	/// Calls result once for each bag whose itemUniqueNo matches compare_uid, which may be zero or
	/// several times.
	/// </summary>
	private static IEnumerator GetInventoryItemNo(Action<int> result, long compare_uid)
	{
		yield return CommonApi.GetInventoryItemListStart(delegate (InventoryListResponsePacket inventory)
		{
			foreach (InventoryListResponsePacket.Bag bag in inventory.inBag)
			{
				if (bag.itemUniqueNo == compare_uid)
				{
					result(bag.itemNo);
				}
			}
		});
	}
}
