/*
 * Builds an item's detail description text and keeps pieces of it in static state. The
 * SetDescription coroutines gather character stats, buffs and the item status list, waiting frame
 * by frame for GameManager callbacks, then pass the result of CreateDescriptionImpl to the
 * caller's callback. CreateDescription and SetDescriptionImpl build the same kind of result
 * directly from data the caller already holds. CreateDescriptionImpl leaves the base text in
 * nowDesc and may set randamStatusText, and AttributeTimeUpdate later joins both around a
 * countdown line, so it only makes sense after a description has been built.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

// カーソル下のアイテムの詳細説明を表示するクラス
public static partial class ItemDescription
{
	private const string BLUE_COLOR = "[4CCCFF]";

	/// <summary>
	/// Wraps nowDesc, the description without the attribute countdown line; each description build
	/// overwrites it and AttributeTimeUpdate reads it.
	/// </summary>
	public static string Desc { get { return nowDesc; } set { nowDesc = value; } }
	private static string nowDesc;
	public static int CompareEquipSite { set { m_compareEquipSite = value; } }
	private static int m_compareEquipSite;
	/// <summary>
	/// Random-status text held back so AttributeTimeUpdate can place it after the countdown; set to
	/// empty when the random status goes at the front instead.
	/// </summary>
	private static string randamStatusText;

	// マスターから武器タイプ遠距離種を取得
	public static readonly int WEP_TYPE_WEAK = int.Parse(StringTable.Get(STRING_CATEGORY.GEAR, "WEP_TYPE_WEAK"));

	/// <summary>
	/// Meant to be called repeatedly: deltaTime is owned by the caller and accumulates time since
	/// the description was built. Nothing happens unless the attribute differs from the default and
	/// is above level 1.
	/// </summary>
	public static void AttributeTimeUpdate(ref ItemDescInfo descInfo, ref float deltaTime, UILabel descLabel)
	{
		if (descInfo.attribute != descInfo.defaultAttribute)
		{
			if (CheckAttUpgrade(descInfo.attribute) == true)
			{
				// Unscaled time keeps the countdown moving while Time.timeScale is zero.
				deltaTime += UnityEngine.Time.unscaledDeltaTime;
				if (0f <= descInfo.attRemainTime.TotalSeconds - deltaTime)
				{
					// Example: attRemainTime of 3725 s and deltaTime of 5 s leave 3720 s, shown as
					// 1:02:00.
					var t = TimeSpan.FromSeconds(descInfo.attRemainTime.TotalSeconds - deltaTime);
					var attDesc = string.Format("\n[4CCCFF]{0}[-]\n{1}あと{2}{3}:{4:00}:{5:00}"
						, StringTable.GetStringTable(StringTable.TableData.ATTRIBUTE_UPGRADE), descInfo.attName, StringTable.GetStringTable(StringTable.TableData.REMAIN), t.Hours, t.Minutes, t.Seconds
					);
					descLabel.text = Desc + attDesc + randamStatusText;
				}
				else
				{
					// Restoring the default attribute makes the outer check fail on later calls,
					// so the reverted message is written only once.
					descInfo.attribute = descInfo.defaultAttribute;
					descInfo.attName = CommonUtil.GetElementTypeName(descInfo.defaultAttribute, true);
					deltaTime = (float)descInfo.attRemainTime.TotalSeconds;

					var attDesc = string.Format("\n[4CCCFF]{0}[-]\n{1}に戻りました",
						StringTable.GetStringTable(StringTable.TableData.ATTRIBUTE_UPGRADE), descInfo.attName
					);
					descLabel.text = Desc + attDesc + randamStatusText;
					return;
				}
			}
		}
	}

	public static ElementType AttLvDown(ElementType eleType)
	{
		return CommonUtil.GetElementLevel1(eleType);
	}

	public static bool CheckAttUpgrade(ElementType eleType)
	{
		// An attribute counts as upgraded only when its level is above 1.
		return (1 < CommonUtil.GetElementLevel(eleType));
	}

	public static IEnumerator SetDescription( InventoryListResponsePacket.Bag bag, int compareItemNo, Action<ItemDescInfo> dst )
	{
		// The shorter overloads pass false for every flag they do not take.
		return SetDescription(bag, compareItemNo, dst, isAuctionItem: false, isEquipWindow: false, isShopBuyWindow: false);
	}

	public static IEnumerator SetDescription( InventoryListResponsePacket.Bag bag, int compareItemNo, Action<ItemDescInfo> dst, bool isAuctionItem )
	{
		return SetDescription(bag, compareItemNo, dst, isAuctionItem, isEquipWindow: false, isShopBuyWindow: false);
	}

	public static IEnumerator SetDescription( InventoryListResponsePacket.Bag bag, int compareItemNo, Action<ItemDescInfo> dst, bool isAuctionItem, bool isEquipWindow )
	{
		return SetDescription(bag, compareItemNo, dst, isAuctionItem, isEquipWindow, isShopBuyWindow: false);
	}

	public static IEnumerator SetDescription(
		InventoryListResponsePacket.Bag bag,
		int compareItemNo,
		Action<ItemDescInfo> dst,
		bool isAuctionItem,
		bool isEquipWindow,
		bool isShopBuyWindow)
	{
		ChrStatResponsePacket chrStatPacket = default(ChrStatResponsePacket);
		GetItemStatusResponse itemStatus = default(GetItemStatusResponse);
		GetItemStatusInfoListResponse itemStatusList = default(GetItemStatusInfoListResponse);
		BuffExInfo[] buffInfos = default(BuffExInfo[]);
		int registItemNo = 0;//解析書の記録済みかどうか

		{
			// 戦レベ、職業
			{
				// Each wait uses its own local flag set inside the callback; the coroutine yields
				// one frame at a time and goes no further until a callback sets it.
				bool isFinish = false;

				GameManager.getInstance()
					.getAreaInfo(() =>
					{
						chrStatPacket = ItemDesc.getChrStatus();
						isFinish = true;
					});
				while ( ! isFinish) {
					yield return null;
				}
			}

			// 装備しているキャラのステ
			if (bag.released_mode != (int)ISH_Partner.eFPartnerType.NONE)
			{
				Debug.Log("Inventry GetItemStatus Mod" + bag.released_mode);
				bool isFinish = false;
				GameManager.getInstance().getPartnerStatus( bag.released_character_no,
					stat=>
					{
						chrStatPacket = stat;
						isFinish = true;
					},
					()=>
					{
						isFinish = true;
					});
				while ( ! isFinish) {
					yield return null;
				}
			}
		}

		// バフ情報
		{
			ChrBuffExResponsePacket res = ItemDesc.getChrBuffEx();
			if (res != null)
			{
				buffInfos = res.inBuffExAry;
			}
			else
			{
				// A missing buff response becomes an empty array so the buff loop in
				// CreateDescriptionImpl can read its Length.
				buffInfos = new BuffExInfo[0];
			}
		}

		{
			// Unlike SetDescriptionImpl, only statusup_infoS is filled in below; the other fields
			// keep their defaults.
			itemStatus = new GetItemStatusResponse();
		}

		// アイテムステータスリスト
		{
			bool isFinish = false;
			GameManager.getInstance().getItemStatusInfoList( res=>
			{
				itemStatusList = res;
				isFinish = true;
			});
			while ( ! isFinish) {
				yield return null;
			}
		}

		// Keeps only entries with a positive success rate.
		itemStatus.statusup_infoS = System.Array.FindAll<ItemStatusInfo>( itemStatusList.infoS, v=>
		{
			return (v.success_rate > 0);
		});

		// registItemNo is still 0 here, so the copy-paper branch looks up item 0.
		ItemDescInfo itemDescInfo = CreateDescriptionImpl(
			bag, null, isAuctionItem, isEquipWindow,
			chrStatPacket, itemStatus, buffInfos, registItemNo);

		dst.Invoke(itemDescInfo);
	}

	/// <summary>
	/// Builds the description synchronously from a FullItemInfo. Weapons and armor get a zeroed
	/// packet filled from the item, then SetWeaponDescImpl or SetArmorDescImpl produces the
	/// equipment text into eq_desc; other items leave eq_desc null. Buffs are empty and no recorded
	/// item is passed.
	/// </summary>
	public static ItemDescInfo CreateDescription(FullItemInfo item_info, ChrStatResponsePacket chrStatPacket, GetItemStatusInfoListResponse itemStatusList, bool isFrontRandomValue)
	{
		ItemElement elem = GlobalResources.GLOBAL_RESOURCES.itemData.FindItemElement(item_info.item_no);
		EQItemDesc? eq_desc = null;

		// 強さ
		if ( isWeapon(elem)) {
			ItemInfoWeaponResponsePacket packet = getZeroItemInfoWeaponResponsePacket();
			packet.element_no = item_info.element_item_no;

			setExp(packet, item_info.build_exp);

			// Slot fields are copied only when the item has slots; otherwise they keep the zeroed
			// packet's values.
			if (item_info.slot_amount > 0)
			{
				packet.slot_cnt = item_info.slot_amount;
				packet.slot_cap = item_info.slot_capcity;
				packet.slot_item_no = (int[])getIntArray(item_info.extend_item_noS);
			}

			// エンハンス値
			packet.inUpgradeCount = item_info.build_lv;
			packet.adjusted_exp = item_info.build_exp;
			packet.inUniqueNo = item_info.item_uid;

			CommonUtil.BattleCalcWeaponPower( out packet.inMinATK, out packet.inMaxATK, out packet.inMinMATK, out packet.inMaxMATK, elem, item_info);

			ItemInfoWeaponResponsePacket inPacket = packet;
			// eq_desc receives the result only through this callback.
			ItemDescription.SetWeaponDescImpl(
				desc => eq_desc = desc, inPacket, elem, item_info.uneven_reduce, null, null,
				item_info.arousal_count ?? 0);
		}
		else if ( isArmor(elem)) {
			ItemInfoClothingResponsePacket packet = getZeroItemInfoClothingResponsePacket();
			packet.adjusted_exp = item_info.build_exp;
			packet.element_no = item_info.element_item_no;

			props_clothPacket(packet, item_info.build_exp);

			packet.inUpgradeCount = item_info.build_lv;
			packet.inUniqueNo = item_info.item_uid;

			if (item_info.slot_amount > 0)
			{
				packet.slot_cnt = item_info.slot_amount;
				packet.slot_cap = item_info.slot_capcity;
				packet.slot_item_no = (int[])getIntArray(item_info.extend_item_noS);
			}

			// 防御・魔防
			CommonUtil.BattleCalcArmorPower( out packet.inDEF, out packet.inMDEF, elem, item_info);

			ItemInfoClothingResponsePacket inPacket = packet;
			ItemDescription.SetArmorDescImpl(
				desc => eq_desc = desc, inPacket, elem, item_info.uneven_reduce, null, null,
				item_info.arousal_count ?? 0);
		}

		// GetItemStatus の代替
		GetItemStatusResponse itemStatus = getZeroGetItemStatusResponse();
		itemStatus.item_uid = item_info.item_uid;
		itemStatus.owner_player_no = item_info.released_character_no;
		// A null awakening count is treated as 0.
		itemStatus.arosal_count = item_info.arousal_count ?? 0;
		itemStatus.statusup_infoS = Array.FindAll( itemStatusList.infoS, v=>(v.success_rate > 0));

		// バフ情報
		BuffExInfo[] buffInfos = new BuffExInfo[0];

		return CreateDescriptionImpl(
			item_info.ToBagItem(), eq_desc, false, false,
			chrStatPacket, itemStatus, buffInfos, 0,
			isFrontRandomValue);
	}

	/// <summary>
	/// Same result as the coroutine, but from data the caller already has; here the owner, uid and
	/// awakening count are also filled in from the bag.
	/// </summary>
	public static void SetDescriptionImpl(Action<ItemDescInfo> dst,
		InventoryListResponsePacket.Bag bag,
		EQItemDesc? eq_desc,
		bool isAuctionItem,
		bool isEquipWindow,
		ChrStatResponsePacket chrStatPacket,
		GetItemStatusInfoListResponse itemStatusList, int registItemNo, BuffExInfo[] buffInfos)
	{
		GetItemStatusResponse itemStatus = getZeroGetItemStatusResponse();
		itemStatus.owner_player_no = bag.released_character_no;
		itemStatus.item_uid = bag.itemUniqueNo;
		itemStatus.arosal_count = bag.arousal_count ?? 0;
		itemStatus.statusup_infoS = Array.FindAll( itemStatusList.infoS, v=>(v.success_rate > 0));

		ItemDescription.ItemDescInfo itemDescInfo = CreateDescriptionImpl(bag, eq_desc, isAuctionItem, isEquipWindow, chrStatPacket, itemStatus, buffInfos, registItemNo);

		dst.Invoke(itemDescInfo);
	}

	/// <summary>
	/// Order: explanation text, then ItemStatusText adds stats and sets the attribute, then a
	/// snapshot into nowDesc, then the attribute line and buffs, then placement of the random
	/// status.
	/// </summary>
	private static ItemDescInfo CreateDescriptionImpl(InventoryListResponsePacket.Bag bag, EQItemDesc? eq_desc, bool isAuctionItem, bool isEquipWindow, ChrStatResponsePacket chrStatPacket, GetItemStatusResponse itemStatus, BuffExInfo[] buffInfos, int registItemNo, bool isFrontRandomValue = true)
	{
		ItemDescInfo originalInfo = new ItemDescInfo();
		originalInfo.Init();

		var eq = GlobalResources.GLOBAL_RESOURCES.itemData.FindItemElement(bag.itemNo);
		var description = string.Empty;

		int? copyPaperItemNo = getConstValue(GlobalResources.GLOBAL_RESOURCES.constData, GameConstants.COLLECT_BOOK_COPY_PAPER_ITEM_ID);

		// A missing constant is compared as 0.
		if ((copyPaperItemNo ?? 0) == bag.itemNo)
		{
			// 解析書に記録されているアイテム
			ItemElement registElement = GlobalResources.GLOBAL_RESOURCES.itemData.FindItemElement(registItemNo);
			if (registElement != null)
			{
				string levelText = string.Empty;
				// The level suffix is added only to weapons and armor that are not special
				// equipment.
				if ((isWeapon(registElement) || isArmor(registElement)) && !isSpecialEquip(registElement))
				{
					levelText = string.Format("Lv{0}", registElement.itemLv);
				}
				description += "\n" + getItemExplanation(eq) + "「" + registElement.jpName + levelText + "」";
			}
		}
		else if (hasTimeLimit(eq))
		{
			// 有効期限（日数）
			int? timeLimit = getConstValue(GlobalResources.GLOBAL_RESOURCES.constData, "FURIKAEPAE_POINT_TIME_LIMIT");
			if (!timeLimit.HasValue)
			{
				timeLimit = 2592000;
			}
			// Seconds are rounded up to whole days, e.g. 90000 s is about 1.04 days and shows as
			// 2.
			int days = Mathf.CeilToInt(timeLimit.Value / 60f / 60f / 24f);

			StringBuilder builder = new StringBuilder();
			builder.Append(getItemExplanation(eq));
			builder.Append("\n");
			builder.AppendFormat(StringTable.GetStringTable(StringTable.TableData.TIME_LIMIT_DAYS), days);
			// Unlike the other branches, this one replaces the text instead of appending to it
			// with a leading newline.
			description = builder.ToString();
		}
		else
		{
			description += "\n" + getItemExplanation(eq);
		}

		originalInfo.desc = description;

		ItemStatusText(eq, chrStatPacket.inBaseLv, chrStatPacket.inJobNo, eq_desc, bag, ref originalInfo, itemStatus);
		// Taken before the attribute line is added, so AttributeTimeUpdate can append its own
		// countdown line instead.
		nowDesc = originalInfo.desc;

		// 属性と属性強化バフ
		if (isWeapon(eq) || (isArmor(eq) && !isSpecialEquip(eq) && !isAttributeless(eq)))
		{
			if (originalInfo.attribute != default(ElementType))
			{
				originalInfo.desc += string.Format("\n[4CCCFF]{0}[-]：{1}",
					StringTable.GetStringTable(StringTable.TableData.ATTRIBUTE_UPGRADE), originalInfo.attName);

				// Every buff aimed at this item with an upgraded element overwrites the attribute,
				// so the last one in the array wins.
				for (int i = 0; i < buffInfos.Length; i++)
				{
					BuffExInfo buff = buffInfos[i];
					if (!buff.target_item_uid.HasValue || buff.target_item_uid.Value != bag.itemUniqueNo)
					{
						continue;
					}

					ElementType buffElement = CommonUtil.GetElemntTypeByBuffID(buff.id);
					if (!CheckAttUpgrade(buffElement))
					{
						continue;
					}

					originalInfo.attribute = buffElement;
					originalInfo.attName = CommonUtil.GetElementTypeName(buffElement, true);

					// The larger of the two remaining spans is used, e.g. 500−200=300 and
					// 1000−900=100 give 300 s.
					int remain = buff.time_end - buff.time_use;
					int absRemain = buff.time_abs_end - buff.time_abs_use;
					if (remain < absRemain)
					{
						remain = absRemain;
					}
					originalInfo.attRemainTime = TimeSpan.FromSeconds(remain);
				}
			}
		}

		// Items with unique number 0 skip the random status, and randamStatusText keeps whatever
		// value it had before.
		if (bag.itemUniqueNo == 0)
		{
			return originalInfo;
		}

		// ランダムステータス
		if (isFrontRandomValue)
		{
			string randomStatus = SetRandomStatusDesc(bag.additional_status_array);
			if (!string.IsNullOrEmpty(randomStatus))
			{
				originalInfo.desc = randomStatus + "\n" + originalInfo.desc;
				nowDesc = randomStatus + "\n" + nowDesc;
			}
			randamStatusText = string.Empty;
		}
		else if (CheckAttUpgrade(originalInfo.attribute))
		{
			randamStatusText = SetRandomStatusDesc(bag.additional_status_array);
		}
		else
		{
			originalInfo.desc += SetRandomStatusDesc(bag.additional_status_array);
		}

		return originalInfo;
	}
}
