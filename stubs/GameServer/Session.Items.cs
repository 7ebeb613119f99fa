// Stands in for the game server's item handling: a reply that lists items lists the store its request names (the
// bag, a warehouse...) from what the character owns (Accounts), and buying, selling, moving, locking, using and
// dropping items and depositing money change what it owns. Prices are the shipped item table's. A character wears
// items of its bag at the places of its equipment list and keeps equipment sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Bag = InventoryListResponsePacket.Bag;

namespace GameServer
{
	internal partial class Session
	{
		/// <summary>The store of the crystal case (no inventory type names it).</summary>
		private const string crystalCase = "CrystalCase";

		/// <summary>Each guild's garage, which all its members deposit to and draw from.</summary>
		private static readonly ConditionalWeakTable<Accounts.Guild, List<Bag>> guildGarages = new ConditionalWeakTable<Accounts.Guild, List<Bag>>();

		/// <summary>Items on a page of a paged list (CommonApi's page_maxitem).</summary>
		private const int pageItems = 200;

		private void AnswerItems(object request, object reply)
		{
			Accounts.Character me = Me;
			if (ListsOf(reply.GetType(), typeof(Bag)))
			{
				PutAll(reply, Page(request, me.Store(StoreOf(request))));
				foreach (string count in new[] { "max", "capacity", "max_bags", "Capaciy" })
				{
					FieldInfo field = reply.GetType().GetField(count);
					if (field != null && field.FieldType == typeof(int))
					{
						field.SetValue(reply, Accounts.Capacity);
					}
				}
			}
			if (reply is GuildGarageListResponsePacket)
			{
				// The guild's garage (a character in no guild sees none).
				PutAll(reply, me.guild != null ? guildGarages.GetOrCreateValue(me.guild) : new List<Bag>());
			}
			if (reply is InventoryFullListResponsePacket full)
			{
				List<Bag> store = me.Store(StoreOf(request));
				full.inventoryItemList = store.ConvertAll(b => new InventoryFullListResponsePacket.InventoryItem { bag = b }).ToArray();
				full.inBag = store.ConvertAll(b => new FullItemInfo(b)).ToArray();
			}
			// The cases list their own stores, each a bag's room (the crystal case's size is the second value its
			// list gives, beside its items).
			if (reply is CrystalCaseListResponse crystals)
			{
				crystals.dataS = me.Store(crystalCase).ToArray();
				crystals.ret = new CrystalCaseListResponse.CaseList { bag = crystals.dataS, restoration_cost = Accounts.Capacity };
			}
			if (reply is ElementCaseListResponse elements)
			{
				elements.bags = elements.dataS = me.Store(InventoryType.ElementCase.ToString()).ToArray();
				elements.maxSlotNum = Accounts.Capacity;
			}
			if (reply is AvatarGarage.AvatarGarageGetInfoResponsePacket avatars)
			{
				avatars.GarageItems = me.Store(InventoryType.AvatarGarage.ToString()).ToArray();
				avatars.Capacity = Accounts.Capacity;
			}
			if (reply is MyRoomGetSelectableTypeResponsePacket selectable)
			{
				selectable.data = selectable.TypeIds = Rooms(me).ToArray();
			}
			if (reply is InventoryListResponsePacket bagList)
			{
				bagList.inBagItemCount = bagList.inBag.Length;
			}
			if (reply is BankStatusResponse bankStatus)
			{
				bankStatus.money = me.bank;
			}
			if (request is ItemInfoRequestPacket asked)
			{
				// An item's details, from what the store holding it says of it.
				foreach (List<Bag> store in me.stores.Values)
				{
					int at = store.FindIndex(b => b.itemUniqueNo == asked.itemUniqueNo);
					Bag held = at >= 0 ? store[at] : default(Bag);
					if (at >= 0 && reply is ItemInfoWeaponResponsePacket weapon)
					{
						weapon.SetDisguiseData(ref held);
					}
					else if (at >= 0 && reply is ItemInfoClothingResponsePacket cloth)
					{
						cloth.SetDisguiseData(ref held);
					}
				}
			}
			if (request is AuctionItemDetailRequest offered)
			{
				// An offered item (out of the stores): its details from the trade's or the stall's copy of it, else its unique number alone.
				Bag held = accounts.trades.SelectMany(t => t.items).Concat(stallGoods).Where(b => b.itemUniqueNo == offered.UniqueNo).DefaultIfEmpty(new Bag { itemUniqueNo = offered.UniqueNo }).First();
				(reply as ItemInfoWeaponResponsePacket)?.SetDisguiseData(ref held);
				(reply as ItemInfoClothingResponsePacket)?.SetDisguiseData(ref held);
			}
			if (reply is ChrStatResponsePacket stat)
			{
				stat.inHaveMoney = (int)me.money;
				stat.inJobNo = me.info.inJobNo;
				stat.inBaseLv = me.info.inLv;
				// Its life as the counter hits take it (the client keeps a status only with a maximum).
				stat.inMaxHP = fatalHits;
				stat.inHP = fatalHits - me.hits;
			}

			AnswerEquip(request, reply, me);
			AnswerMyRoom(request, reply, me);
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
			case GuildMovetoBagRequest garage:
				// A negative amount deposits from the bag (CommonApi.MoveToGuildGarageStart), a positive one draws to it; an item
				// or count not there (another member drew it first) is refused as the client's count check reads it.
				List<Bag> guildGarage = me.guild != null ? guildGarages.GetOrCreateValue(me.guild) : null;
				SetResult(reply, guildGarage == null ? ServerApiResult.SERVER_GUILD_INFO_FAIL
					: Move(garage.amount < 0 ? Bag(me) : guildGarage, garage.amount < 0 ? guildGarage : Bag(me), garage.item_uid, Math.Abs(garage.amount)) ? ServerApiResult.Success : ServerApiResult.INVENTORY_NUM_FAIL);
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
			case CrystalCaseCrystallizeRequestPacket crystallize:
				SetResult(reply, Move(me, crystallize.src_inventory.ToString(), crystalCase, crystallize.item_uid, crystallize.amount));
				break;
			case CrystalCaseRestoreRequestPacket restore:
				SetResult(reply, Move(me, crystalCase, restore.dst_inventory.ToString(), restore.item_uid, restore.amount));
				break;
			case ElementCaseInRequestPacket put:
				SetResult(reply, Move(me, put.src_inventory, InventoryType.ElementCase, put.item_uid, put.amount));
				break;
			case ElementCaseOutRequestPacket take:
				// The restore window names the case itself: what leaves the case goes to the bag.
				SetResult(reply, Move(me, InventoryType.ElementCase, take.dst_inventory == InventoryType.ElementCase ? InventoryType.Bag : take.dst_inventory, take.item_uid, take.amount));
				break;
			case AvatarGarage.AvatarGaragePutItemRequestPacket put:
				SetResult(reply, MoveAll(me, put.type, InventoryType.AvatarGarage, put.avatarInventoryRequestInfos));
				break;
			case AvatarGarage.AvatarGarageTakeOutItemRequestPacket take:
				SetResult(reply, MoveAll(me, InventoryType.AvatarGarage, take.type, take.avatarInventoryRequestInfos));
				break;
			case MyRoomChangeTypeRequestPacket change:
				// Only to a room the character owns.
				List<int> owned = Rooms(me);
				int changed = (int)change.myroom_type;
				SetResult(reply, owned.Contains(changed) ? ServerApiResult.Success : ServerApiResult.Failure);
				if (owned.Contains(changed))
				{
					owned.Remove(changed);
					owned.Insert(0, changed);
				}
				break;
			case MyRoomOpenRoomRequestPacket open:
				// A room kind not owned yet, for its level and money.
				MyRoomTypeElement kind = roomTypes.Find(open.myroom_type);
				bool affordable = kind != null && !Rooms(me).Contains(kind.myroom_type_id) && me.info.inLv >= kind.cost_level && me.money >= kind.cost_money;
				SetResult(reply, affordable ? ServerApiResult.Ok : ServerApiResult.Incompletion);
				if (affordable)
				{
					me.money -= kind.cost_money;
					Rooms(me).Add(kind.myroom_type_id);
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

		/// <summary>What a character wears, by the places of its equipment and avatar lists, and the sets it saved.</summary>
		private class Equipment
		{
			public long[] equip = new long[10];
			public long[] avatar = new long[9];
			public readonly Dictionary<int, EquipSetSaveRequest> sets = new Dictionary<int, EquipSetSaveRequest>();
		}

		/// <summary>The kinds of my room each character owns, the one it is in first.</summary>
		private static readonly Dictionary<Accounts.Character, List<int>> rooms = new Dictionary<Accounts.Character, List<int>>();

		private static readonly MyRoomTypeData roomTypes = Table<MyRoomTypeData>("glo_MyRoomTypeData");

		private static List<int> Rooms(Accounts.Character me)
		{
			List<int> owned;
			if (!rooms.TryGetValue(me, out owned))
			{
				owned = rooms[me] = new List<int> { 1 };
			}
			return owned;
		}

		private static readonly Dictionary<Accounts.Character, Equipment> worn = new Dictionary<Accounts.Character, Equipment>();

		/// <summary>The result code of a put on or take off that succeeded (the callers' 16).</summary>
		private const byte equipDone = (byte)EquipPutOnResponsePacket.Result.SUCCESS;

		private void AnswerEquip(object request, object reply, Accounts.Character me)
		{
			Equipment wears;
			if (!worn.TryGetValue(me, out wears))
			{
				wears = worn[me] = new Equipment();
			}
			switch (request)
			{
			case EquipPutOnRequestPacket on:
				int place = EquipPlace(me, on.itemUniqueId);
				int avatarPlace = AvatarPlace(me, on);
				if (place >= 0)
				{
					wears.equip[place] = on.itemUniqueId;
				}
				else if (avatarPlace >= 0)
				{
					wears.avatar[avatarPlace] = on.itemUniqueId;
				}
				((EquipPutOnResponsePacket)reply).inResult = place >= 0 || avatarPlace >= 0 ? equipDone : (byte)0;
				break;
			case EquipTakeOffRequestPacket off:
				bool taken = TakeOff(wears.equip, off.itemUniqueNo) | TakeOff(wears.avatar, off.itemUniqueNo);
				((EquipTakeOffResponsePacket)reply).inResult = taken ? equipDone : (byte)0;
				break;
			case EquipSetSaveRequest save:
				if (save.equipItemList != null && save.avatarItemList != null)
				{
					wears.sets[save.setNo] = save;
				}
				break;
			case EquipSetEquipRequest set:
				// The set's items that are still in the bag (a set never saved holds none).
				EquipSetSaveRequest saved;
				wears.sets.TryGetValue(set.setNo, out saved);
				if (!set.isAvatarOnly)
				{
					wears.equip = Array.ConvertAll(saved != null ? saved.equipItemList : new long[10], uid => Bag(me).Exists(b => b.itemUniqueNo == uid) ? uid : 0);
				}
				if (!set.isEquipOnly)
				{
					wears.avatar = Array.ConvertAll(saved != null ? saved.avatarItemList : new long[9], uid => Bag(me).Exists(b => b.itemUniqueNo == uid) ? uid : 0);
				}
				((EquipSetEquipResponse)reply).failList = new int[0];
				break;
			}
			if (reply is EquipListResponsePacket list)
			{
				list.inEquipItemList = (long[])wears.equip.Clone();
				list.avatarItemList = (long[])wears.avatar.Clone();
			}
			EquipSetSaveRequest loaded;
			if (reply is EquipSetLoadResponse load && wears.sets.TryGetValue(((EquipSetLoadRequest)request).setNo, out loaded))
			{
				long[] e = loaded.equipItemList, a = loaded.avatarItemList;
				Func<long[], int, long> at = (uids, i) => i < uids.Length ? uids[i] : 0;
				load.Weapon1UID = at(e, 0); load.Weapon2UID = at(e, 1); load.CapsUID = at(e, 2); load.TopsUID = at(e, 3);
				load.BottomsUID = at(e, 4); load.Accessory1UID = at(e, 5); load.Accessory2UID = at(e, 6);
				load.Accessory3UID = at(e, 8); load.Accessory4UID = at(e, 9);
				load.avatarTopsUID = at(a, 0); load.avatarBottomsUID = at(a, 1); load.avatarCapsUID = at(a, 2);
				load.avatarWeapon1UID = at(a, 3); load.avatarWeapon2UID = at(a, 4); load.avatarAccessory1UID = at(a, 5);
				load.avatarAccessory2UID = at(a, 6); load.avatarAccessory3UID = at(a, 7); load.avatarAccessory4UID = at(a, 8);
			}
		}

		/// <summary>
		/// Where an item of the bag is worn: a weapon in the right hand (0), a shield (armour sub kind 52) in the
		/// left (1), head, tops, bottoms and accessory (sub kinds 1 to 4) at 2 to 5; -1 for an item not worn or
		/// not in the bag, or one above the character's level.
		/// </summary>
		private int EquipPlace(Accounts.Character me, long uid)
		{
			int at = Bag(me).FindIndex(b => b.itemUniqueNo == uid);
			ItemElement item = at >= 0 ? accounts.items.find(Bag(me)[at].itemNo) : null;
			if (item == null || item.equipLv > me.info.inLv)
			{
				return -1;
			}
			if (item.itemKind == (int)ItemElementBase.NewItemKind.WEAPON)
			{
				return 0;
			}
			if (item.itemKind != (int)ItemElementBase.NewItemKind.ARMOR)
			{
				return -1;
			}
			return item.itemsubKind == 52 ? 1 : item.itemsubKind >= 1 && item.itemsubKind <= 4 ? item.itemsubKind + 1 : -1;
		}

		/// <summary>
		/// Where an avatar (item kind 6 or 7) of the bag is worn in the avatar list: the place the avatar screen
		/// asks for, sent as its list place plus one (AvatarChangeEquipWindow.UpdateEquipAvatar); -1 for another item.
		/// </summary>
		private int AvatarPlace(Accounts.Character me, EquipPutOnRequestPacket on)
		{
			int at = Bag(me).FindIndex(b => b.itemUniqueNo == on.itemUniqueId);
			ItemElement item = at >= 0 ? accounts.items.find(Bag(me)[at].itemNo) : null;
			bool avatar = item != null && (item.itemKind == (int)ItemElementBase.NewItemKind.AVATER_WEAPON || item.itemKind == (int)ItemElementBase.NewItemKind.AVATER_CLOATH);
			return avatar && on.iAvatarParts >= 1 && on.iAvatarParts <= 9 ? on.iAvatarParts - 1 : -1;
		}

		private static bool TakeOff(long[] places, long uid)
		{
			int at = Array.IndexOf(places, uid);
			if (at >= 0)
			{
				places[at] = 0;
			}
			return at >= 0 && uid != 0;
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
			if (payingGuild && me.guild != null)
			{
				me.guild.info.deliveryPoint += item != null ? item.paymentValue * amount : 0;
				return true;
			}
			me.money += item != null ? (long)item.sellPrice * amount : 0;
			return true;
		}

		private ServerApiResult Move(Accounts.Character me, InventoryType from, InventoryType to, long uid, int amount)
		{
			return Move(me, from.ToString(), to.ToString(), uid, amount);
		}

		private ServerApiResult Move(Accounts.Character me, string from, string to, long uid, int amount)
		{
			return from != to && Move(me.Store(from), me.Store(to), uid, amount) ? ServerApiResult.Success : ServerApiResult.Failure;
		}

		private bool Move(List<Bag> from, List<Bag> to, long uid, int amount)
		{
			Bag moved;
			if (!Accounts.Take(from, uid, amount, out moved))
			{
				return false;
			}
			// The piece itself moves, as it is (its number, enhance, slots and element); a stacking item joins the store's stack.
			accounts.Give(to, moved, amount);
			return true;
		}

		/// <summary>Moves the avatars listed, all or (at the first one missing) the rest not.</summary>
		private ServerApiResult MoveAll(Accounts.Character me, InventoryType from, InventoryType to, AvatarGarage.AvatarInventoryRequestInfo[] avatars)
		{
			ServerApiResult result = avatars != null && avatars.Length > 0 ? ServerApiResult.Success : ServerApiResult.Failure;
			for (int i = 0; avatars != null && i < avatars.Length && result == ServerApiResult.Success; i++)
			{
				result = Move(me, from, to, avatars[i].itemUniqueNo, avatars[i].count);
			}
			return result;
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

		/// <summary>Moves money into the bank less the deposit's fee, BANK_DEPOSIT_COMMISSION percent as the client states it
		/// (a negative amount out of it, with no fee).</summary>
		private static ServerApiResult Bank(Accounts.Character me, long amount)
		{
			if (amount > me.money || -amount > me.bank)
			{
				return ServerApiResult.NOT_ENOUGH_MONEY;
			}
			me.money -= amount;
			me.bank += amount - Math.Max(amount, 0) * int.Parse(constants.Find(GameConstants.BANK_DEPOSIT_COMMISSION).value[0]) / 100;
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
