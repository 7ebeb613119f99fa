// Stands in for the game server's item handling: a reply that lists items lists the store its request names (the
// bag, a warehouse...) from what the character owns (Accounts), and buying, selling, moving, locking, using and
// dropping items and depositing money change what it owns. Prices are the shipped item table's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Bag = InventoryListResponsePacket.Bag;

namespace GameServer
{
	internal partial class Session
	{
		/// <summary>Items on a page of a paged list (CommonApi's page_maxitem).</summary>
		private const int pageItems = 200;

		private void AnswerItems(object request, object reply)
		{
			Accounts.Character me = Me;
			if (ListsOf(reply.GetType(), typeof(Bag)))
			{
				PutAll(reply, Page(request, me.Store(StoreOf(request))));
				foreach (string count in new[] { "max", "capacity", "max_bags" })
				{
					FieldInfo field = reply.GetType().GetField(count);
					if (field != null && field.FieldType == typeof(int))
					{
						field.SetValue(reply, Accounts.Capacity);
					}
				}
			}
			if (reply is InventoryFullListResponsePacket full)
			{
				List<Bag> store = me.Store(StoreOf(request));
				full.inventoryItemList = store.ConvertAll(b => new InventoryFullListResponsePacket.InventoryItem { bag = b }).ToArray();
				full.inBag = store.ConvertAll(b => new FullItemInfo(b)).ToArray();
			}
			if (reply is ChrStatResponsePacket stat)
			{
				stat.inHaveMoney = (int)me.money;
				stat.inJobNo = me.info.inJobNo;
				stat.inBaseLv = me.info.inLv;
			}

			switch (request)
			{
			case BuyRequestPacket buy:
				ItemElement item = accounts.items.find(buy.item_id);
				long price = item != null ? (long)item.buyPrice * buy.amount : -1;
				if (item == null || buy.amount <= 0 || price > me.money)
				{
					SetResult(reply, item == null ? ServerApiResult.Error : ServerApiResult.NOT_ENOUGH_MONEY);
					break;
				}
				me.money -= price;
				accounts.Give(Bag(me), buy.item_id, buy.amount);
				break;
			case SelRequestPacket sel:
				SetResult(reply, Sell(me, sel.item_uid, sel.amount) ? ServerApiResult.Success : ServerApiResult.Error);
				break;
			case SellSomeItemsRequestPacket some:
				bool sold = some.item_uids != null;
				for (int i = 0; sold && i < some.item_uids.Length; i++)
				{
					sold = Sell(me, some.item_uids[i], some.amounts != null && i < some.amounts.Length ? some.amounts[i] : 1);
				}
				SetResult(reply, sold ? ServerApiResult.Success : ServerApiResult.Error);
				break;
			case MovetoBagRequest move:
				// A negative amount moves the other way (CommonApi.MoveToGarageStart).
				bool back = move.amount < 0;
				SetResult(reply, Move(me, back ? move.inventoryType3 : move.inventoryType, back ? move.inventoryType : move.inventoryType3, move.item_uid, Math.Abs(move.amount)));
				break;
			case GarageMovetoBagRequest move:
				// The one-item form names the item by uniqueNo and sends it from the store it names to the garage.
				bool whole = move.uniqueNo != 0;
				SetResult(reply, Move(me, move.inventoryType, whole ? InventoryType.Garage : move.to_type, whole ? move.uniqueNo : move.item_uid, whole ? Count(me, move.inventoryType, move.uniqueNo) : move.amount));
				break;
			case ItemLockRequest lockRequest:
				SetResult(reply, Lock(me, lockRequest.item_id, lockRequest.locked) ? ServerApiResult.Success : ServerApiResult.Error);
				break;
			case InventoryItemDumpRequestPacket dump:
				if (!Drop(me, dump.type, dump.item_uid, dump.item_count))
				{
					Fail(reply, "NOT_EXIST");
				}
				break;
			case InventoryDumpRequestPacket dump:
				if (!Drop(me, InventoryType.Bag, dump.itemUniqueNo, dump.m_NowCount))
				{
					Fail(reply, "eNO_ITEM");
				}
				break;
			case InventoryUseRequestPacket use:
				Bag used;
				if (!Accounts.Take(Bag(me), use.itemUniqueNo, 1, out used))
				{
					Fail(reply, "ITEM_NUM_IS_ZERO");
				}
				break;
			case BankDepositRequest deposit:
				SetResult(reply, Bank(me, deposit.depositMoney));
				break;
			case BankWithdrawRequest withdraw:
				SetResult(reply, Bank(me, -withdraw.withdrawMoney));
				break;
			}
		}

		private static List<Bag> Bag(Accounts.Character me)
		{
			return me.Store(InventoryType.Bag.ToString());
		}

		/// <summary>
		/// The store a request's reply lists: the inventory type it names, else its own (a guild garage, a crystal
		/// case...), the bag for the plain inventory list.
		/// </summary>
		private static string StoreOf(object request)
		{
			foreach (FieldInfo field in PacketCodec.FieldsOf(request.GetType()))
			{
				if (field.FieldType == typeof(InventoryType))
				{
					return field.GetValue(request).ToString();
				}
			}
			return request is InventoryListRequestPacket ? InventoryType.Bag.ToString() : request.GetType().Name;
		}

		/// <summary>
		/// The page a paged list asks for (its idx or page, from 0 or 1): every item on the first, none after, as a
		/// store holds fewer than a page.
		/// </summary>
		private static List<Bag> Page(object request, List<Bag> store)
		{
			foreach (string name in new[] { "idx", "page" })
			{
				FieldInfo field = request.GetType().GetField(name);
				if (field != null && field.FieldType == typeof(int) && (int)field.GetValue(request) > 1)
				{
					return new List<Bag>();
				}
			}
			return store.Count > pageItems ? store.GetRange(0, pageItems) : store;
		}

		private bool Sell(Accounts.Character me, long uid, int amount)
		{
			Bag sold;
			if (!Accounts.Take(Bag(me), uid, amount, out sold))
			{
				return false;
			}
			ItemElement item = accounts.items.find(sold.itemNo);
			me.money += item != null ? (long)item.sellPrice * amount : 0;
			return true;
		}

		private ServerApiResult Move(Accounts.Character me, InventoryType from, InventoryType to, long uid, int amount)
		{
			Bag moved;
			if (from == to || !Accounts.Take(me.Store(from.ToString()), uid, amount, out moved))
			{
				return ServerApiResult.Failure;
			}
			accounts.Give(me.Store(to.ToString()), moved.itemNo, amount);
			return ServerApiResult.Success;
		}

		private static int Count(Accounts.Character me, InventoryType store, long uid)
		{
			Bag found = me.Store(store.ToString()).Find(b => b.itemUniqueNo == uid);
			return found.itemCount;
		}

		private static bool Drop(Accounts.Character me, InventoryType store, long uid, int amount)
		{
			Bag dropped;
			return Accounts.Take(me.Store(store.ToString()), uid, amount, out dropped);
		}

		/// <summary>Locks or unlocks the item (in any store) with the unique number; false when there is none.</summary>
		private static bool Lock(Accounts.Character me, long uid, bool locked)
		{
			foreach (List<Bag> store in me.stores.Values)
			{
				int at = store.FindIndex(b => b.itemUniqueNo == uid);
				if (at >= 0)
				{
					Bag bag = store[at];
					bag.locked = locked;
					store[at] = bag;
					return true;
				}
			}
			return false;
		}

		/// <summary>Moves money into the bank (a negative amount out of it).</summary>
		private static ServerApiResult Bank(Accounts.Character me, long amount)
		{
			if (amount > me.money || -amount > me.bank)
			{
				return ServerApiResult.NOT_ENOUGH_MONEY;
			}
			me.money -= amount;
			me.bank += amount;
			return ServerApiResult.Success;
		}

		/// <summary>Whether the type has an array or list field of the element type.</summary>
		private static bool ListsOf(Type type, Type element)
		{
			foreach (FieldInfo field in PacketCodec.FieldsOf(type))
			{
				if (ElementOf(field.FieldType) == element)
				{
					return true;
				}
			}
			return false;
		}

		private static Type ElementOf(Type type)
		{
			return type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
		}

		/// <summary>
		/// Sets every array or list field of the reply whose elements are the values' type to the values (a reply
		/// carries one list under several names).
		/// </summary>
		private static void PutAll<T>(object reply, IList<T> values)
		{
			foreach (FieldInfo field in PacketCodec.FieldsOf(reply.GetType()))
			{
				if (ElementOf(field.FieldType) != typeof(T))
				{
					continue;
				}
				field.SetValue(reply, field.FieldType.IsArray ? (object)new List<T>(values).ToArray() : new List<T>(values));
			}
		}

		/// <summary>Sets every result field of the reply: ServerApiResult ones to the result, others to success or not.</summary>
		private static void SetResult(object reply, ServerApiResult result)
		{
			if (result != ServerApiResult.Success)
			{
				Fail(reply);
			}
			foreach (FieldInfo field in PacketCodec.FieldsOf(reply.GetType()))
			{
				if (field.FieldType == typeof(ServerApiResult))
				{
					field.SetValue(reply, result);
				}
			}
		}

		/// <summary>
		/// Marks the reply failed: ServerApiResult fields Error, a result enum the first of the names it declares
		/// (else its first value that is no success).
		/// </summary>
		private static void Fail(object reply, params string[] names)
		{
			foreach (FieldInfo field in PacketCodec.FieldsOf(reply.GetType()))
			{
				Type type = field.FieldType;
				if (type == typeof(ServerApiResult))
				{
					field.SetValue(reply, ServerApiResult.Error);
				}
				else if (type.IsEnum && field.Name.IndexOf("result", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					string name = Array.Find(names, n => Enum.IsDefined(type, n)) ?? Array.Find(Enum.GetNames(type), n => Array.IndexOf(successNames, n) < 0);
					if (name != null)
					{
						field.SetValue(reply, Enum.Parse(type, name));
					}
				}
			}
		}
	}
}
