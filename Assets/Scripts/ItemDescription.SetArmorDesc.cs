using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static partial class ItemDescription
{
	/// <summary>
	/// Result handed back to the caller's callback.
	/// </summary>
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

	public static IEnumerator SetArmorDesc(Action<EQItemDesc> dst, int itemNo, long item_uid, bool isAuctionItem, bool isShopBuyWindow, bool isEquipWindow, int compareItemNo, byte arousalCount)
	{
		ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
		ItemInfoClothingResponsePacket selectItem = null;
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
			// Replies arrive through a shared event, so replies for other uids or other packet
			// kinds are ignored.
			PacketRecieveHandler handler = delegate (PacketType packetType, ResponsePacket packet)
			{
				if (packet is ItemInfoClothingResponsePacket pk && pk.inUniqueNo == item_uid)
				{
					selectItem = pk;
				}
			};
			NetManager.inst.packetRecieveEvent += handler;
			// Polls once per frame until a clothing reply with this uid arrives; there is no
			// timeout, so a lost or non-clothing reply keeps the coroutine waiting forever.
			while (selectItem == null)
			{
				yield return null;
			}
			NetManager.inst.packetRecieveEvent -= handler;
		}
		EquipListResponsePacket eqres = null;
		yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>(delegate (EquipListResponsePacket obj)
		{
			eqres = obj;
		}, new EquipListRequestPacket());
		// num indexes inEquipItemList; 100 marks "no slot to compare" and skips every lookup that
		// uses it.
		int num = 0;
		switch (element.itemsubKind)
		{
		case 1:
			num = 2;
			break;
		case 2:
			num = 3;
			break;
		case 3:
			num = 4;
			break;
		case 4:
			num = 5;
			break;
		case 42:
			num = 100;
			break;
		case 52:
			// Subkind 52 compares against slot 1 only in the shop buy window.
			if (isShopBuyWindow)
			{
				num = 1;
			}
			else
			{
				num = 100;
			}
			break;
		}
		// An accessory or shield can sit in more than one slot, so a slot chosen in the equip
		// window overrides the subkind mapping.
		if (isEquipWindow && ItemDescription.m_compareEquipSite >= 0 && (element.isAccessory || element.isShield))
		{
			num = ItemDescription.m_compareEquipSite;
		}
		// Reset after every call so a chosen slot applies to one description only.
		ItemDescription.m_compareEquipSite = -1;
		if (num != 100)
		{
			yield return GameSystem.inst.StartCoroutine(ItemDescription.GetCompareEquip(delegate (int no)
			{
				compareItemNo = no;
			}, item_uid, eqres.inEquipItemList[num], isAuctionItem));
		}
		ItemInfoClothingResponsePacket clothPacket = null;
		if (num != 100 && eqres.inEquipItemList[num] != 0L)
		{
			bool needClothInfo = true;
			// No clothing info is fetched when a non-shield item is compared with an equipped
			// shield.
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
				yield return NetManager.inst.ExchangePacket<ItemInfoClothingResponsePacket>(delegate (ItemInfoClothingResponsePacket obj)
				{
					clothPacket = obj;
				}, new ItemInfoRequestPacket(eqres.inEquipItemList[num]));
			}
		}

		ItemElement item = null;
		if (compareItemNo != 0)
		{
			item = GlobalResources.GLOBAL_RESOURCES.itemData.find(compareItemNo);
		}

		Action<EQItemDesc> dst2 = delegate (EQItemDesc arg1)
		{
			dst(arg1);
		};

		ItemDescription.SetArmorDescImpl(dst2, selectItem, element, 0, item, clothPacket, arousalCount);
		yield break;
	}

	private static IEnumerator GetInventoryItemNo(Action<int> result, long compare_uid)
	{
		yield return CommonApi.GetInventoryItemListStart(delegate (InventoryListResponsePacket obj)
		{
			foreach (InventoryListResponsePacket.Bag bag in obj.inBag)
			{
				if (bag.itemUniqueNo == compare_uid)
				{
					result(bag.itemNo);
				}
			}
		});
	}
}
