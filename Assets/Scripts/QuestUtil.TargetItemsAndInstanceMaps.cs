/*
 * Builds display strings and counts for quest target items and defeat targets, and supplies
 * enumerators for making and entering instance maps. The text builders choose between item
 * categories with the brmi and brml checks, then format values read from bag data or quest
 * definitions. Item counting runs through GetCollectItemCnt, isFinishItemEnable and isEquipItem,
 * so locked or equipped stacks never count. Missing accept info (a null QuestAcceptInfo?) is read
 * as zero progress throughout. The enumerator methods only capture their arguments in nested
 * iterator objects, so no work happens until something iterates them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed partial class QuestUtil : QuestUtilBase
{
	/// <summary>
	/// Builds the name in three stages: an optional prefix when the chara-name check or the
	/// enhanced check passes, a body chosen by item category, and an optional suffix driven by the
	/// same chara-name check. Each stage passes the current result to brkz or brmo, and the
	/// returned value becomes the new result.
	/// </summary>
	public static string ConvertTargetItemName(ItemElement _itemElement, QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo _uniqueInfo)
	{
		string result = string.Empty;
		string unlockEquipLvItemCharaName = CommonUtil.GetUnlockEquipLvItemCharaName(_uniqueInfo.BagItem);
		if (brlp(unlockEquipLvItemCharaName, string.Empty) || CommonUtil.GetItemTypeEnhanced(_uniqueInfo.BagItem))
		{
			result = brkz(result, Module.gwn<string>(2744395629u));
		}
		if (brmi(_itemElement))
		{
			string typeName = string.Empty;
			// A value of 1 skips the weapon-type lookup, so typeName stays empty and no type text
			// goes into the formatted body.
			if (_uniqueInfo.BagItem.uneven_reduce != 1)
			{
				WeaponTypeElement weaponType = brmj(GlobalResources.GLOBAL_RESOURCES.wepTypeData, _uniqueInfo.BagItem.uneven_reduce);
				typeName = weaponType.name;
			}
			string typeText = brmk(typeName, string.Empty) ? string.Empty : brkz(string.Empty, typeName);
			result = brkz(result, brkw(Module.gwm<string>(4205846823u), _itemElement.jpName, typeText, (object)_uniqueInfo.BagItemInfo.weoinResPacket.inUpgradeCount));
		}
		else if (brml(_itemElement))
		{
			if (brmm(_itemElement) || brmn(_itemElement))
			{
				result = brkz(result, _itemElement.jpName);
			}
			else
			{
				// The current result is copied and passed as the first array element, so the
				// prefix built above is kept in the combined string.
				string text = result;
				result = brmo(new object[] { text, _itemElement.jpName, Module.gwm<string>(864960155u), _uniqueInfo.BagItemInfo.clothResPacket.inUpgradeCount });
			}
		}
		else
		{
			result = brkz(result, _itemElement.jpName);
		}
		if (brlp(unlockEquipLvItemCharaName, string.Empty))
		{
			result = brkz(result, Module.gwl<string>(1484951926u));
		}
		return result;
	}
	/// <summary>
	/// For items that pass brmi or brml, the effect comes from ItemBagUIManager. Any other item
	/// formats the quest's required count. When _targetItem is null, the result is an empty string.
	/// </summary>
	public static string ConvertTargetItemEffect(ItemElement _itemElement, QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo _uniqueInfo, QuestTargetInfo _targetItem)
	{
		string result = string.Empty;
		if (brmi(_itemElement) || brml(_itemElement))
		{
			result = ItemBagUIManager.ItemEffectGet(_uniqueInfo.BagItemInfo);
		}
		else
		{
			if (_targetItem != null)
			{
				result = brmp(Module.gwo<string>(1551369345u), (object)_targetItem.num);
			}
		}
		return result;
	}
	/// <summary>
	/// The text depends only on _selectCount; the bag info is not read.
	/// </summary>
	public static string ConvertWorldTargetItemEffect(QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo _uniqueInfo, int _selectCount)
	{
		string text = string.Empty;
		text = brmp(Module.gwm<string>(2837019058u), (object)_selectCount);
		return text;
	}
	/// <summary>
	/// Works like ConvertTargetItemEffect, but for plain items it formats the held ItemCount
	/// instead of the quest's required number.
	/// </summary>
	public static string ConvertTargetItemListEffect(ItemElement _itemElement, QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo _uniqueInfo)
	{
		string result = string.Empty;
		if (brmi(_itemElement) || brml(_itemElement))
		{
			result = ItemBagUIManager.ItemEffectGet(_uniqueInfo.BagItemInfo);
		}
		else
		{
			result = brmp(Module.gwn<string>(2328944779u), (object)_uniqueInfo.ItemCount);
		}
		return result;
	}
	/// <summary>
	/// Formats the held count against the remaining world count. For example, a target num of 10
	/// with 4 already collected gives a remaining value of 6, which is formatted together with
	/// ItemCount and the slash table entry.
	/// </summary>
	public static string ConvertWorldTargetItemListEffect(ItemElement _itemElement, QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo _uniqueInfo, QuestElement _questElement, QuestAcceptInfo? _acceptQuestInfo)
	{
		string text = string.Empty;
		int worldTargetItemRemainNum = GetWorldTargetItemRemainNum(_itemElement, _questElement, _acceptQuestInfo);
		text = brkz(text, brkw(Module.gwo<string>(1937827007u), (object)_uniqueInfo.ItemCount, brkv(StringTable.TableData.C_SLASH), (object)worldTargetItemRemainNum));
		return text;
	}
	public static string ConvertTargetItemDetail(QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo _uniqueInfo)
	{
		return brld(Module.gwp<string>(1975004718u), _uniqueInfo.descInfo.desc, Module.gwm<string>(3882410139u));
	}
	/// <summary>
	/// Both branches set the sprite and the colour, so toggling never leaves a stale tint. True
	/// gives a translucent green (alpha 80), and false gives opaque white.
	/// </summary>
	public static void ChangeBarSpriteColor(bool _b, global::UISlicedSprite _sprite)
	{
		if (_b)
		{
			brmq(_sprite, Module.gwp<string>(525472270u));
			_sprite.color = new global::UnityEngine.Color32(84, 255, 0, 80);
		}
		else
		{
			_sprite.spriteName = Module.gwm<string>(1274375028u);
			_sprite.color = new global::UnityEngine.Color32(255, 255, 255, 255);
		}
	}
	/// <summary>
	/// Slot i pairs targetItem(i+1) with world_item(i+1)_total_col. Only the first slot whose id
	/// matches the item is used, and no match returns 0. Without accept info the collected value is
	/// 0, so the full num is returned. For example, num 10 with 4 collected returns 6, and the
	/// result goes negative when the collected total is above num.
	/// </summary>
	public static int GetWorldTargetItemRemainNum(ItemElement _itemElement, QuestElement _questElement, QuestAcceptInfo? _acceptQuestInfo)
	{
		int[] collectedTotals = new int[]
		{
			(!_acceptQuestInfo.HasValue) ? 0 : _acceptQuestInfo.Value.world_item1_total_col,
			(!_acceptQuestInfo.HasValue) ? 0 : _acceptQuestInfo.Value.world_item2_total_col,
			(!_acceptQuestInfo.HasValue) ? 0 : _acceptQuestInfo.Value.world_item3_total_col
		};
		int remainNum = 0;
		global::QuestTargetInfo[] targetInfos = new global::QuestTargetInfo[]
		{
			_questElement.targetItem1,
			_questElement.targetItem2,
			_questElement.targetItem3
		};
		for (int i = 0; i < targetInfos.Length; i++)
		{
			global::QuestTargetInfo questTargetInfo = targetInfos[i];
			if (_itemElement.itemNo == questTargetInfo.id)
			{
				remainNum = questTargetInfo.num - collectedTotals[i];
				break;
			}
		}
		return remainNum;
	}
	/// <summary>
	/// Only constructs the iterator with the quest and callback; the map request runs when the
	/// enumerator is stepped, for example as a coroutine.
	/// </summary>
	[global::System.Diagnostics.DebuggerHidden]
	public static global::System.Collections.IEnumerator MakeInstanceMap(global::System.Action<global::ServerApiResult> dst, global::QuestElement _questElement)
	{
		return new global::QuestUtil.dwf
		{
			_questElement = _questElement,
			dst = dst
		};
	}
	/// <summary>
	/// Captures the room id; entering happens only when the returned enumerator is iterated.
	/// </summary>
	[global::System.Diagnostics.DebuggerHidden]
	public static global::System.Collections.IEnumerator EnterInstanceMap(long _room_uid)
	{
		return new global::QuestUtil.dwh
		{
			_room_uid = _room_uid
		};
	}
	/// <summary>
	/// Same pattern as MakeInstanceMap, but the callback receives both a server result and a map
	/// result.
	/// </summary>
	[global::System.Diagnostics.DebuggerHidden]
	public static global::System.Collections.IEnumerator MakeInstanceWorldBossMap(global::System.Action<global::ServerApiResult, global::MapApiResult> dst, global::QuestElement _questElement)
	{
		return new global::QuestUtil.dwj
		{
			_questElement = _questElement,
			dst = dst
		};
	}
	[global::System.Diagnostics.DebuggerHidden]
	public static global::System.Collections.IEnumerator EnterInstanceWorldBossMap(long _room_uid)
	{
		return new global::QuestUtil.dwl
		{
			_room_uid = _room_uid
		};
	}
	/// <summary>
	/// Linear search that returns the first entry with a matching quest_id. A null list or no match
	/// returns a nullable with no value.
	/// </summary>
	public static global::QuestAcceptInfo? GetAcceptQuestInfo(global::System.Collections.Generic.List<global::QuestAcceptInfo> _questAcceptInfo, int _quest_id)
	{
		if (_questAcceptInfo != null)
		{
			foreach (global::QuestAcceptInfo questAcceptInfo in _questAcceptInfo)
			{
				if (_quest_id == questAcceptInfo.quest_id)
				{
					return new global::System.Nullable<global::QuestAcceptInfo>(questAcceptInfo);
				}
			}
		}
		return default(global::System.Nullable<global::QuestAcceptInfo>);
	}
	/// <summary>
	/// Same first-match search as GetAcceptQuestInfo, applied to world server status entries.
	/// </summary>
	public static global::QuestWorldServerStatusInfo? GetWorldQuestServerInfo(global::System.Collections.Generic.List<global::QuestWorldServerStatusInfo> _questSvrStatusInfo, int _quest_id)
	{
		if (_questSvrStatusInfo != null)
		{
			foreach (global::QuestWorldServerStatusInfo questWorldServerStatusInfo in _questSvrStatusInfo)
			{
				if (_quest_id == questWorldServerStatusInfo.quest_id)
				{
					return new global::System.Nullable<global::QuestWorldServerStatusInfo>(questWorldServerStatusInfo);
				}
			}
		}
		return default(global::System.Nullable<global::QuestWorldServerStatusInfo>);
	}
	/// <summary>
	/// First gathers item numbers from the first value of each repair-item const entry, skipping
	/// entries whose first value is null; int.Parse throws on text that is not numeric. Then it
	/// returns true as soon as any bag's itemNo matches one of those numbers. _inventory is
	/// iterated without a null check.
	/// </summary>
	public static bool isHaveDPRecoverItem(global::InventoryListResponsePacket.Bag[] _inventory)
	{
		global::System.Collections.Generic.List<int> recoverItemNos = new global::System.Collections.Generic.List<int>();
		global::System.Collections.Generic.List<global::ConstElement> recoverItemConsts = brmr(GlobalResources.GLOBAL_RESOURCES.constData, GameConstants.DUNGEON_POINT_REPAIR_ITEM);
		if (recoverItemConsts != null)
		{
			for (int i = 0; i < recoverItemConsts.Count; i++)
			{
				if (recoverItemConsts[i].value[0] != null)
				{
					recoverItemNos.Add(int.Parse(recoverItemConsts[i].value[0]));
				}
			}
		}
		global::InventoryListResponsePacket.Bag[] bags = _inventory;
		for (int i = 0; i < bags.Length; i++)
		{
			global::InventoryListResponsePacket.Bag bag = bags[i];
			foreach (int recoverItemNo in recoverItemNos)
			{
				if (recoverItemNo == bag.itemNo)
				{
					return true;
				}
			}
		}
		return false;
	}
	[global::System.Diagnostics.DebuggerHidden]
	public static global::System.Collections.IEnumerator UpdateBagItem()
	{
		return new global::QuestUtil.dwn();
	}
	/// <summary>
	/// Captures the quest id and result callback into the iterator; nothing runs until it is
	/// enumerated.
	/// </summary>
	[global::System.Diagnostics.DebuggerHidden]
	public static global::System.Collections.IEnumerator GraidNextQuestPortalExec(global::System.Action<bool> _dst, int quest_id)
	{
		return new global::QuestUtil.dwo
		{
			quest_id = quest_id,
			_dst = _dst
		};
	}
	/// <summary>
	/// Returns open_item_id only when some QUEST_OPEN_ITEM const lists it as its first value,
	/// otherwise 0. The const list is iterated without a null check.
	/// </summary>
	public static int GetQuestOpenItemID(global::QuestElement _questElement)
	{
		int result = 0;
		global::System.Collections.Generic.List<global::ConstElement> openItemConsts = brmr(GlobalResources.GLOBAL_RESOURCES.constData, GameConstants.QUEST_OPEN_ITEM);
		foreach (global::ConstElement constElement in openItemConsts)
		{
			if (_questElement.open_item_id == int.Parse(constElement.value[0]))
			{
				result = int.Parse(constElement.value[0]);
				break;
			}
		}
		return result;
	}
	/// <summary>
	/// A stack counts toward finishing only when it is both unlocked and not equipped.
	/// </summary>
	private static bool isFinishItemEnable(global::InventoryListResponsePacket.Bag _bagItem, global::EquipListResponsePacket _eqinfo)
	{
		return !_bagItem.locked && !isEquipItem(_bagItem.itemUniqueNo, _eqinfo);
	}
	/// <summary>
	/// An id of 0 or less, or a null packet, counts as not equipped. Otherwise the id is matched
	/// against the equip list first, then the avatar list.
	/// </summary>
	private static bool isEquipItem(long _unique_id, global::EquipListResponsePacket _eqinfo)
	{
		bool result = false;
		if (_unique_id > 0L && _eqinfo != null)
		{
			long[] equipItemIds = _eqinfo.inEquipItemList;
			for (int i = 0; i < equipItemIds.Length; i++)
			{
				long equipItemId = equipItemIds[i];
				if (_unique_id == equipItemId)
				{
					result = true;
					return result;
				}
			}
			long[] avatarItemIds = _eqinfo.avatarItemList;
			for (int i = 0; i < avatarItemIds.Length; i++)
			{
				long avatarItemId = avatarItemIds[i];
				if (_unique_id == avatarItemId)
				{
					result = true;
					return result;
				}
			}
		}
		return result;
	}
	/// <summary>
	/// Sums itemCount over every stack whose itemNo equals the target id, skipping locked or
	/// equipped stacks. For example, a free stack of 3 and a locked stack of 2 give 3. A target id
	/// of 0 or less, or a null bag, gives 0.
	/// </summary>
	public static int GetCollectItemCnt(global::QuestTargetInfo _target, global::InventoryListResponsePacket.Bag[] _bag, global::EquipListResponsePacket _eqinfo)
	{
		int collectCount = 0;
		if (_target.id > 0 && _bag != null)
		{
			global::InventoryListResponsePacket.Bag[] bags = _bag;
			for (int i = 0; i < bags.Length; i++)
			{
				global::InventoryListResponsePacket.Bag bag = bags[i];
				if (_target.id == bag.itemNo)
				{
					if (isFinishItemEnable(bag, _eqinfo))
					{
						collectCount += bag.itemCount;
					}
				}
			}
		}
		return collectCount;
	}
	/// <summary>
	/// Builds one entry per mob slot whose id resolves to a monster. Each entry shows the name,
	/// defeat label, defeat count and required num. Slots with no monster are skipped, and a null
	/// quest yields an empty string.
	/// </summary>
	private static string GetDefeatMobString(global::QuestElement _questElement, QuestAcceptInfo? _acceptQuestInfo)
	{
		string text = string.Empty;
		if (_questElement != null)
		{
			global::QuestUtil.ProgressInfo[] progressInfos = new global::QuestUtil.ProgressInfo[]
			{
				new global::QuestUtil.ProgressInfo(_questElement.targetMob1, (!_acceptQuestInfo.HasValue) ? 0 : _acceptQuestInfo.Value.mob1_defeat),
				new global::QuestUtil.ProgressInfo(_questElement.targetMob2, (!_acceptQuestInfo.HasValue) ? 0 : _acceptQuestInfo.Value.mob2_defeat),
				new global::QuestUtil.ProgressInfo(_questElement.targetMob3, (!_acceptQuestInfo.HasValue) ? 0 : _acceptQuestInfo.Value.mob3_defeat)
			};
			for (int i = 0; i < progressInfos.Length; i++)
			{
				global::QuestUtil.ProgressInfo progressInfo = progressInfos[i];
				global::Monster monster = brmf(GlobalResources.GLOBAL_RESOURCES.monsterData, progressInfo.target.id);
				if (monster != null)
				{
					text = brkz(text, brms(Module.gwm<string>(3802527677u), new object[] { monster.monster_jname, brkv(StringTable.TableData.C_DEFEAT), progressInfo.cnt, progressInfo.target.num }));
				}
			}
		}
		return text;
	}
}
