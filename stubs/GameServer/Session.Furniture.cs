// Stands in for the game server's furniture shop of a character's room: a piece bought for its shop price
// (glo_MyRoomShopItemData) goes to the room's store, which the store's list (MyRoomGetHouseGarageRequestPacket)
// shows; a piece sold from the store pays its item's sell price. Crafting (glo_MyRoomRecipeData): the bag's materials
// delivered to a recipe are kept for it; a recipe whose materials are all delivered starts in the character's one
// creation slot for its cost, and its piece, once its minutes have passed, is taken into the store.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Bag = InventoryListResponsePacket.Bag;

namespace GameServer
{
	internal partial class Session
	{
		private static readonly MyRoomShopItemData furnitureGoods = Table<MyRoomShopItemData>("glo_MyRoomShopItemData");
		private static readonly MyRoomRecipeData furnitureRecipes = Table<MyRoomRecipeData>("glo_MyRoomRecipeData");

		/// <summary>A character's furniture making: the materials delivered to each recipe, and its creation slots
		/// (the recipe in each, 0 when free, and its finish time).</summary>
		private class Workshop
		{
			public readonly Dictionary<int, int[]> delivered = new Dictionary<int, int[]>();
			public readonly int[] slots = new int[1];
			public readonly DateTime[] finish = new DateTime[1];
		}

		private static readonly ConditionalWeakTable<Accounts.Character, Workshop> workshops = new ConditionalWeakTable<Accounts.Character, Workshop>();

		private void AnswerFurniture(object request, object reply)
		{
			Accounts.Character me = Me;
			List<Bag> store = me.Store(garage);
			Workshop shop = workshops.GetValue(me, c => new Workshop());
			if (reply is MyRoomGetCreateInfoResponsePacket slots)
			{
				List<MyRoomCreateSlotInfo> active = new List<MyRoomCreateSlotInfo>();
				List<int> empty = new List<int>();
				for (int i = 0; i < shop.slots.Length; i++)
				{
					int left = (int)Math.Ceiling(Math.Max(0, (shop.finish[i] - DateTime.Now).TotalSeconds));
					if (shop.slots[i] != 0)
					{
						active.Add(new MyRoomCreateSlotInfo { SlotIndex = i, RecipeId = shop.slots[i], LeftTime = left });
					}
					else
					{
						empty.Add(i);
					}
				}
				slots.ActiveSlotArray = active.ToArray();
				slots.EmptySlotIndexArray = empty.ToArray();
			}
			if (reply is MyRoomGetDeliveryInfoResponsePacket deliveries)
			{
				deliveries.DeliveryInfoArray = Array.ConvertAll(new List<int>(shop.delivered.Keys).ToArray(), r => new MyRoomDeliveryInfo(r, shop.delivered[r]));
			}
			switch (request)
			{
			case MyRoomDeliveryItemRequestPacket deliver:
				// Each item handed in counts toward the recipe's material of its kind, as far as the recipe needs it.
				MyRoomRecipeElement wanted = furnitureRecipes.Find(deliver.recipe_id);
				bool handed = wanted != null && deliver.delivery_items != null;
				foreach (MyRoomDeliveryItemInfo given in handed ? deliver.delivery_items : new MyRoomDeliveryItemInfo[0])
				{
					int at = Bag(me).FindIndex(b => b.itemUniqueNo == given.UniqueItemId);
					int need = at >= 0 ? Array.FindIndex(wanted.material_items, m => m.item_id == Bag(me)[at].itemNo) : -1;
					int[] amounts = shop.delivered.TryGetValue(wanted.id, out int[] had) ? had : new int[wanted.material_item_count];
					Bag part;
					handed = need >= 0 && amounts[need] + given.ItemCount <= wanted.material_items[need].item_amount
						&& Accounts.Take(Bag(me), given.UniqueItemId, given.ItemCount, out part);
					if (!handed)
					{
						break;
					}
					amounts[need] += given.ItemCount;
					shop.delivered[wanted.id] = amounts;
				}
				SetResult(reply, handed ? ServerApiResult.Success : ServerApiResult.Error);
				break;
			case MyRoomStartCreateRequestPacket start:
				// A free slot, every material delivered and the cost in hand.
				MyRoomRecipeElement recipe = furnitureRecipes.Find(start.recipe_id);
				int[] done = recipe != null && shop.delivered.TryGetValue(recipe.id, out int[] got) ? got : new int[0];
				bool ready = recipe != null && start.slot_id >= 0 && start.slot_id < shop.slots.Length && shop.slots[start.slot_id] == 0
					&& recipe.cost <= me.money && (recipe.material_item_count == 0 || done.Length > 0);
				for (int i = 0; ready && i < recipe.material_item_count; i++)
				{
					ready = done[i] >= recipe.material_items[i].item_amount;
				}
				SetResult(reply, ready ? ServerApiResult.Success : ServerApiResult.Error);
				if (ready)
				{
					me.money -= recipe.cost;
					shop.delivered.Remove(recipe.id);
					shop.slots[start.slot_id] = recipe.id;
					shop.finish[start.slot_id] = DateTime.Now.AddMinutes(recipe.create_time);
				}
				break;
			case MyRoomReceiveCreateItemRequestPacket receive:
				// A slot's piece once made.
				int slot = receive.slot_id;
				MyRoomRecipeElement made = slot >= 0 && slot < shop.slots.Length && shop.finish[slot] <= DateTime.Now ? furnitureRecipes.Find(shop.slots[slot]) : null;
				SetResult(reply, made != null ? ServerApiResult.Success : ServerApiResult.Error);
				if (made != null)
				{
					accounts.Give(store, made.create_item, 1);
					shop.slots[slot] = 0;
				}
				break;
			case MyRoomPurchaseFurniureRequestPacket buy:
				MyRoomShopItemElement goods = furnitureGoods.Find(buy.product_id);
				long price = goods != null ? (long)goods.purchase_price * buy.item_count : -1;
				bool paid = goods != null && buy.item_count > 0 && price <= me.money;
				SetResult(reply, paid ? ServerApiResult.Success : ServerApiResult.NOT_ENOUGH_MONEY);
				if (paid)
				{
					me.money -= price;
					accounts.Give(store, goods.item_id, buy.item_count);
				}
				break;
			case MyRoomSellFurniureRequestPacket sell:
				Bag sold;
				bool taken = Accounts.Take(store, sell.item_unique_no, 1, out sold);
				SetResult(reply, taken ? ServerApiResult.Success : ServerApiResult.Error);
				ItemElement piece = taken ? accounts.items.find(sold.itemNo) : null;
				me.money += piece != null ? piece.sellPrice : 0;
				break;
			}
		}
	}
}
