// Stands in for the game server's side of equipment arousal, type enhance and buffs. A character made at the arousal's
// level (55, e.g. GAME_SERVER_START_LEVEL=55) or above carries an upgrade kit: two bronze helms (the first piece of
// an evolution group, whose pieces are each other's arousal material), an absorb stone, an arousal orb, and two
// iron ore and a timber (the type enhances' cost items), two fire crystals and a water crystal (element items). A type enhance (glo_ItemTypeEnhance) takes its cost items
// and makes the piece strong against its race (the piece's monster_type); refused without them. A used item whose
// value names a buff (glo_BuffEx) gives the character that buff, listed with its time used until it runs out. An
// element granted takes the element item and gives the piece its element (the item's number, as the piece keeps it).
// The kit also holds an iron sword and a chain mail, each with its slot open (a piece comes with glo_ItemData's
// slot_cap open), and three power jewels: a jewel set in a piece goes into its slot's list; refused when the piece has no open slot left.
// A steel sword's slot comes sealed: a slot chisel (two in the kit) opens it, refused when the piece has none sealed;
// jewel pliers take a jewel out of a piece's slot, back to the bag.
// An enhance puts its materials' experience (glo_ItemData upgExp) into the piece, a coin a point: the piece counts up
// as each next upgrade count's experience (glo_ItemLevelData) is reached, to its upgMaxLv; refused with materials or money short.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Bag = InventoryListResponsePacket.Bag;

namespace GameServer
{
	internal partial class Session
	{
		/// <summary>The level arousal opens at (EquipArousalManager.CheckPlayer's default) and its kit's items.</summary>
		private const int arousalLevel = 55;
		private const int bronzeHelm = 1101, absorbStone = 2101, arousalOrb = 2102, fireCrystal = 2105, waterCrystal = 2106;
		private const int ironSword = 1003, chainMail = 1005, powerJewel = 2107;
		private const int steelSword = 1007, slotChisel = 2108, jewelPliers = 2109;

		/// <summary>The shipped type enhances.</summary>
		private static readonly ItemTypeEnhanceData typeEnhances = Table<ItemTypeEnhanceData>("glo_ItemTypeEnhance");

		/// <summary>The experience of each upgrade count.</summary>
		private static readonly ItemLevelData itemLevels = Table<ItemLevelData>("glo_ItemLevelData");

		/// <summary>The shipped buffs, and each character's buffs with the time each was given.</summary>
		private static readonly BuffExData buffTable = Table<BuffExData>("glo_BuffEx");
		private static readonly ConditionalWeakTable<Accounts.Character, List<KeyValuePair<BuffExInfo, DateTime>>> buffs =
			new ConditionalWeakTable<Accounts.Character, List<KeyValuePair<BuffExInfo, DateTime>>>();

		/// <summary>Before the bag answers a use (which takes the item): the buff the used item gives.</summary>
		private void AnswerBuffItem(object request)
		{
			InventoryUseRequestPacket use = request as InventoryUseRequestPacket;
			int at = use != null ? Bag(Me).FindIndex(b => b.itemUniqueNo == use.itemUniqueNo) : -1;
			ItemElement item = at >= 0 ? accounts.items.find(Bag(Me)[at].itemNo) : null;
			BuffExElementList buff = item != null && item.isUseItem ? buffTable.find(item.generalValue1) : null;
			if (buff != null && buff.list.Count > 0)
			{
				BuffExInfo given = new BuffExInfo { id = buff.id, item_no = item.itemNo, isEnable = true, time_end = buff.list[0].effect_time };
				buffs.GetOrCreateValue(Me).Add(new KeyValuePair<BuffExInfo, DateTime>(given, DateTime.Now));
			}
		}

		private void AnswerUpgrade(object request, object reply)
		{
			switch (reply)
			{
			case BuffExListResponsePacket list:
				List<KeyValuePair<BuffExInfo, DateTime>> held = buffs.GetOrCreateValue(Me);
				held.RemoveAll(b => (DateTime.Now - b.Value).TotalSeconds >= b.Key.time_end);
				list.BuffEx = held.ConvertAll(b => { BuffExInfo info = b.Key; info.time_use = (int)(DateTime.Now - b.Value).TotalSeconds; return info; }).ToArray();
				break;
			case ChrAddResponsePacket added:
				Accounts.Character made = added.CharacterNo != 0 ? accounts.Find(added.CharacterNo) : null;
				if (made != null && made.info.inLv >= arousalLevel)
				{
					List<Bag> kit = Bag(made);
					accounts.Give(kit, bronzeHelm, 2);
					accounts.Give(kit, absorbStone, 1);
					accounts.Give(kit, arousalOrb, 1);
					accounts.Give(kit, ironOre, 2);
					accounts.Give(kit, timber, 1);
					accounts.Give(kit, fireCrystal, 2);
					accounts.Give(kit, waterCrystal, 1);
					accounts.Give(kit, powerJewel, 3);
					accounts.Give(kit, ironSword, 1);
					accounts.Give(kit, chainMail, 1);
					accounts.Give(kit, steelSword, 1);
					int sealedAt = kit.FindIndex(b => b.itemNo == steelSword);
					Bag sealedSword = kit[sealedAt];
					sealedSword.slot_cnt = 0;
					kit[sealedAt] = sealedSword;
					accounts.Give(kit, slotChisel, 2);
					accounts.Give(kit, jewelPliers, 1);
				}
				break;
			case WeaponElementAddResponse granted:
				WeaponElementAddRequest grant = (WeaponElementAddRequest)request;
				List<Bag> pieces = Bag(Me);
				int worn = pieces.FindIndex(b => b.itemUniqueNo == grant.itemId);
				bool given = worn >= 0 && TakeItems(pieces, grant.value, 1);
				if (given)
				{
					worn = pieces.FindIndex(b => b.itemUniqueNo == grant.itemId);
					Bag element = pieces[worn];
					element.element = grant.value;
					pieces[worn] = element;
				}
				granted.result = given ? ServerApiResult.OK : ServerApiResult.ERROR;
				break;
			case WeaponSlotInstallingResponse installed:
				WeaponSlotInstallingRequest install = (WeaponSlotInstallingRequest)request;
				List<Bag> store = Bag(Me);
				int into = store.FindIndex(b => b.itemUniqueNo == install.itemId);
				// A jewel set (value1), or one taken out (value2) with a tool (value3), which goes back to the bag.
				bool set = into >= 0 && (install.value1 > 0 ? store[into].slot_item_no.Length < store[into].slot_cnt && TakeItems(store, install.value1, 1)
					: Array.IndexOf(store[into].slot_item_no, install.value2) >= 0 && TakeItems(store, install.value3, 1));
				if (set)
				{
					into = store.FindIndex(b => b.itemUniqueNo == install.itemId);
					Bag slotted = store[into];
					List<int> jewels = new List<int>(slotted.slot_item_no);
					if (install.value1 > 0)
					{
						jewels.Add(install.value1);
					}
					else
					{
						jewels.Remove(install.value2);
						accounts.Give(store, install.value2, 1);
						into = store.FindIndex(b => b.itemUniqueNo == install.itemId);
					}
					slotted.slot_item_no = jewels.ToArray();
					store[into] = slotted;
				}
				installed.result = set ? ServerApiResult.OK : ServerApiResult.ERROR;
				break;
			case WeaponSlotLockReleaseResponse released:
				// A sealed slot of the piece opened with the tool (value).
				WeaponSlotLockReleaseRequest release = (WeaponSlotLockReleaseRequest)request;
				List<Bag> owned = Bag(Me);
				int sealedPiece = owned.FindIndex(b => b.itemUniqueNo == release.itemId);
				bool opened = sealedPiece >= 0 && owned[sealedPiece].slot_cnt < owned[sealedPiece].slot_cap && TakeItems(owned, release.value, 1);
				if (opened)
				{
					sealedPiece = owned.FindIndex(b => b.itemUniqueNo == release.itemId);
					Bag unsealed = owned[sealedPiece];
					unsealed.slot_cnt++;
					owned[sealedPiece] = unsealed;
				}
				released.result = opened ? ServerApiResult.OK : ServerApiResult.ERROR;
				break;
			case ItemTypeEnhancesResponse enhanced:
				ItemTypeEnhancesRequestPacket ask = (ItemTypeEnhancesRequestPacket)request;
				List<Bag> bag = Bag(Me);
				int at = bag.FindIndex(b => b.itemUniqueNo == ask.targetItemUniqueID);
				ItemTypeEnhanceElement type = typeEnhances.Find(ask.enhanceTypeID);
				bool done = at >= 0 && type != null && Held(bag, type.cost_item1.id) >= type.cost_item1.num;
				if (done)
				{
					TakeItems(bag, type.cost_item1.id, type.cost_item1.num);
					at = bag.FindIndex(b => b.itemUniqueNo == ask.targetItemUniqueID);
					Bag piece = bag[at];
					piece.monster_type = type.type;
					bag[at] = piece;
				}
				enhanced.result = done ? ServerApiResult.SUCCESS : ServerApiResult.ERROR;
				break;
			case ItemBuildup2Respons built:
				built.result = Buildup(Me, (ItemBuildup2Request)request) ? ServerApiResult.SUCCESS : ServerApiResult.ERROR;
				break;
			}
		}

		private bool Buildup(Accounts.Character me, ItemBuildup2Request build)
		{
			List<Bag> bag = Bag(me);
			ItemElement target = accounts.items.find(bag.Find(b => b.itemUniqueNo == build.item_uid).itemNo);
			int exp = 0;
			bool held = true;
			for (int i = 0; i < build.cost_item_uidS.Length; i++)
			{
				Bag material = bag.Find(b => b.itemUniqueNo == build.cost_item_uidS[i]);
				held &= material.itemCount >= build.cost_amountS[i] && !material.locked;
				exp += held ? accounts.items.find(material.itemNo).upgExp * build.cost_amountS[i] : 0;
			}
			if (target == null || !held || exp <= 0 || exp > me.money)
			{
				return false;
			}
			for (int i = 0; i < build.cost_item_uidS.Length; i++)
			{
				Accounts.Take(bag, build.cost_item_uidS[i], build.cost_amountS[i], out Bag _);
			}
			me.money -= exp;
			int at = bag.FindIndex(b => b.itemUniqueNo == build.item_uid);
			Bag piece = bag[at];
			piece.exp += exp;
			for (ItemLevelElement now = itemLevels.find(piece.upgrade_count), next = itemLevels.find(piece.upgrade_count + 1);
				piece.upgrade_count < target.upgMaxLv && now != null && next != null && piece.exp >= next.exp - now.exp;
				now = next, next = itemLevels.find(piece.upgrade_count + 1))
			{
				piece.exp -= next.exp - now.exp;
				piece.upgrade_count++;
			}
			bag[at] = piece;
			return true;
		}
	}
}
