/*
 * Builds display data for weapon and clothing items from an inventory bag entry plus a per-item
 * packet, and decodes element types into names, icons and colours. The packet either comes from a
 * server request made by a coroutine, where XML is copied into it by setChildNodeData, or is built
 * locally with SetDisguiseData. Either way the packet and the bag go to one builder per item kind,
 * which looks the item up in GlobalResources and hands a filled info object to a callback. The
 * coroutine overloads return an IEnumerator without running it, so the caller must drive it. The
 * element helpers treat an ElementType value as a base kind (the value mod 10) and a level (the
 * value / 10 + 1).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Xml;

public partial class CommonUtil : CommonApiBase
{

   
    /// <summary>
    /// Only builds and returns the enumerator of the id-based overload, so nothing is requested
    /// until the caller runs it.
    /// </summary>
    public static IEnumerator GetWeaponUniqueInfoInAuction(InventoryListResponsePacket.Bag bag, long display_no, System.Action<CommonUtilBase.WeaponUniqueInfos> dst)
    {
        return GetWeaponUniqueInfoInAuction(bag.itemUniqueNo, display_no, (_uid, wepPacket) =>
        {

            // The unique number handed to the lambda is ignored; the captured bag is used for the
            // item lookup.
            CommonUtil.GetWeaponUniqueInfo(bag, wepPacket, dst, false);
        });
    }

    /// <summary>
    /// Needs no request: the packet is built from the bag alone and the builder runs synchronously
    /// before this returns.
    /// </summary>
    public static void GetWeaponUniqueInfoNotSever(InventoryListResponsePacket.Bag bag, System.Action<CommonUtilBase.WeaponUniqueInfos> dst,bool isNameAddLv)
    {
        // The ref passed here refers to this method's own parameter, not to the caller's variable.
        GetWeaponUniqueInfo(bag, CommonUtil.GetDisguiseWeaponUniquePacket(ref bag), dst,isNameAddLv);
    }

    public static ItemInfoWeaponResponsePacket GetDisguiseWeaponUniquePacket(ref InventoryListResponsePacket.Bag bag)
    {
        ItemInfoWeaponResponsePacket wepPacket = new ItemInfoWeaponResponsePacket();
        // The packet is filled only from the bag, so it holds no more than the bag carries.
        wepPacket.SetDisguiseData(ref bag);
        return wepPacket;
    }

    /// <summary>
    /// Lets callers pass a bag without ref; the ref given on refers to this parameter, so the
    /// caller's variable can never be reassigned through it.
    /// </summary>
    public static ItemInfoWeaponResponsePacket GetDisguiseWeaponUniquePacket(InventoryListResponsePacket.Bag bag)
    {
        return GetDisguiseWeaponUniquePacket(ref bag);
    }
    /// <summary>
    /// 武器装備用ユニークデータ取得
    /// </summary>
    public static void
        GetWeaponUniqueInfo(InventoryListResponsePacket.Bag bag, ItemInfoWeaponResponsePacket wepPacket, System.Action<CommonUtilBase.WeaponUniqueInfos> dst, bool isNameAddLv = true)
    {
        //名称
        string name = "";
        // nameAddParam carries the name plus the type but never the upgrade suffix, so it stays
        // the same at every upgrade count.
        string nameAddParam = "";
        string paramText = "";
        string type = "";

        ItemInfoWeaponResponsePacket weaponDataUnique = wepPacket;
        // The lookup result is dereferenced with no null check, so bag.itemNo must exist in the
        // item data.
        ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.GetItemInfo(bag.itemNo);

        name = item.jpName;
        nameAddParam = item.jpName;

        //たいぷ
        WeaponTypeElement wepType = GlobalResources.GLOBAL_RESOURCES.wepTypeData.GetWeaponTypeElementUneven(bag.uneven_reduce);
        type += wepType.name;
        name += type;
        nameAddParam += type;
        // Example: jpName "A", type name "B" and inUpgradeCount 3 give name "AB +3" and
        // nameAddParam "AB"; with isNameAddLv false both are "AB".
        if (isNameAddLv)
        {
            name += " +" + weaponDataUnique.inUpgradeCount;
        }

        //せつめい
        paramText = string.Empty;
        paramText += GetWeaponParamText(weaponDataUnique, null, null);
        string unlockEquipLvItemCharaName = GetUnlockEquipLvItemCharaName(bag);

        // The branches are tested in order and only the first match applies: an owner-fixed item
        // wins over a character-bound unlock, and that wins over an enhanced item. If none match,
        // both strings stay untagged. The tags are Unity rich text, so they are visible as raw
        // text in any label that has rich text turned off.
        if (item.fixing_owner_flg)
        {
            name = "<color=red>" + name + "</color>";
            nameAddParam = "<color=grey>" + nameAddParam + "</color>";
        }
        else if (unlockEquipLvItemCharaName != string.Empty)
        {
            name = "<color=yellow>" + name + "</color>";
            nameAddParam = "<color=purple>" + nameAddParam + "</color>";
        }
        else if (GetItemTypeEnhanced(bag))
        {
            name = "<color=red>" + name + "</color>";
            nameAddParam = "<color=purple>" + nameAddParam + "</color>";
        }

        // Element numbers are item numbers; 0 yields None without any lookup.
        ElementType eleType = GetElemntType(weaponDataUnique.element_no);

        string elementIconPath = string.Empty;
        ItemElementFixEquipElement eqItem = item.GetElementFixEquipElement();
        // The item's fixed element fills the element type only when the packet gave None. Its
        // icon, when non-empty, always beats the packet's icon, even when the packet has an
        // element of its own.
        if (eqItem != null)
        {
            if (eleType == ElementType.None)
            {
                eleType = eqItem.get_element_type();
            }
            elementIconPath = eqItem.GetIconNameOfElement();
        }
        if (string.IsNullOrEmpty(elementIconPath))
        {
            // This fallback still returns an empty path when element_no is 0 or when the base kind
            // has no icon.
            elementIconPath = GetElementIconName(weaponDataUnique.element_no);
        }

        CommonUtilBase.WeaponUniqueInfos unq = new CommonUtilBase.WeaponUniqueInfos();

        unq.name = name;
        unq.nameWithType = nameAddParam;
        unq.orgName = item.jpName;
        unq.param = paramText;
        unq.elementType = eleType;
        unq.ElementIconPath = elementIconPath;
        // The uid comes from the packet, not from the bag, so a packet left unfilled by its
        // request gives its default value here.
        unq.uid = wepPacket.inUniqueNo;
        unq.wepPacket = weaponDataUnique;
        unq.unlimitLvCharaName = unlockEquipLvItemCharaName;
        unq.BagItem = bag;
        // The result is delivered only through dst, synchronously, and nothing is cached.
        dst(unq);
    }

    /// <summary>
    /// オークション用
    /// </summary>
    public static IEnumerator GetWeaponUniqueInfoInAuction( long UniqueNo, long display_no, System.Action < long, ItemInfoWeaponResponsePacket > dst )
    {
        // The packet is created before the request, so dst gets an object even if the XML callback
        // never runs; its fields then keep their constructed values.
        ItemInfoWeaponResponsePacket wepPacket = new ItemInfoWeaponResponsePacket();
        // 独自に作られた可変型でやっているので、この様な処理になります
        var hash = new Dictionary<string, string>();
        hash.Add( "in_unique_no", UniqueNo.ToString() );
        hash.Add( "display_no", display_no.ToString() );
        // The yield suspends this coroutine until URLConnect finishes, and the delegate copies the
        // response's child nodes into the packet.
        yield return StartCoroutine( CommonApi.URLConnect( "getweaponuniquedataineea.php", hash, true, delegate ( XmlElement xml ) {
            CommonApi.setChildNodeData< ItemInfoWeaponResponsePacket >( wepPacket, xml );
        }));
        // Runs only after the request coroutine has completed.
        dst( UniqueNo, wepPacket );
    }

    /// <summary>
    /// 装備名称　取得
    /// </summary>
    public static IEnumerator GetWeaponType(System.Action<string> dst, long item_uid, bool isWeapon)
    {
        // Stays empty when no bag matches, and the caller receives that empty string.
        string myType = "";
        //装備
        if (isWeapon == true)
        {
            InventoryListResponsePacket invetoryPacket = new InventoryListResponsePacket();
            // The whole inventory is fetched just to find one bag by its unique number.
            yield return StartCoroutine(
            CommonApi.URLConnect("getinventorylist.php", new Dictionary<string, string>(), true,
            delegate (XmlElement xml)
            {
                CommonApi.setChildNodeData<InventoryListResponsePacket>(invetoryPacket, xml);
            }));

            // The loop never breaks, so the last matching bag wins; inBag must be non-null after
            // the response is parsed.
            for (int i = 0; i < invetoryPacket.inBag.Length; i++)
            {
                InventoryListResponsePacket.Bag bag = invetoryPacket.inBag[i];
                if (bag.itemUniqueNo != item_uid)
                {
                    continue;
                }

                WeaponTypeElement weapon_type = GlobalResources.GLOBAL_RESOURCES.wepTypeData.GetWeaponTypeElementUneven(bag.uneven_reduce);
                myType = weapon_type.name;
            }
        }
        else
        {
            // 独自に作られた可変型でやっているので、この様な処理になります
            // ItemUniqueNo から装備タイプを取得出来るため
            ItemInfoWeaponResponsePacket wepPacket = new ItemInfoWeaponResponsePacket();
            // 独自に作られた可変型でやっているので、この様な処理になります
            var hash = new Dictionary<string, string>();
            hash.Add("in_unique_no", item_uid.ToString());
            // In this path the id is resolved through the weapon unique data first. The two
            // requests run one after the other, and the inventory is matched against the unique
            // number that the response returned.
            yield return StartCoroutine(CommonApi.URLConnect("getweaponuniquedata.php", hash, true, delegate (XmlElement xml)
            {
                CommonApi.setChildNodeData<ItemInfoWeaponResponsePacket>(wepPacket, xml);
            }));

            InventoryListResponsePacket invetoryPacket = new InventoryListResponsePacket();
            yield return StartCoroutine(
            CommonApi.URLConnect("getinventorylist.php", new Dictionary<string, string>(), true,
            delegate (XmlElement xml)
            {
                CommonApi.setChildNodeData<InventoryListResponsePacket>(invetoryPacket, xml);
            }));

            for (int i = 0; i < invetoryPacket.inBag.Length; i++)
            {
                InventoryListResponsePacket.Bag bag = invetoryPacket.inBag[i];
                // If the first response did not fill inUniqueNo, matching uses its default value.
                if (wepPacket.inUniqueNo != bag.itemUniqueNo)
                {
                    continue;
                }

                WeaponTypeElement weapon_type = GlobalResources.GLOBAL_RESOURCES.wepTypeData.GetWeaponTypeElementUneven(bag.uneven_reduce);
                myType = weapon_type.name;
            }
        }

        // Called once, after every request has finished, in both branches.
        dst(myType);
    }
    /// <summary>
    /// 防具装備用ユニークデータ取得
    /// </summary>
    public static IEnumerator GetClothUniqueInfo(InventoryListResponsePacket.Bag bag, System.Action<CommonUtilBase.ClothUniqueInfos> dst)
    {
        // Like the weapon wrapper, this returns the id-based enumerator unstarted; the uid in the
        // lambda is ignored in favour of the captured bag.
        return GetClothUniqueInfo
            (bag.itemUniqueNo, (_uid, clothPacket) => { 
                CommonUtil.GetClothUniqueInfo(bag, clothPacket, dst); 
            });
    }
    public static IEnumerator GetClothUniqueInfoInAuction(InventoryListResponsePacket.Bag bag,long display_no, System.Action<CommonUtilBase.ClothUniqueInfos> dst)
    {
        // Same pattern with display_no added. The caller must run the returned enumerator.
        return GetClothUniqueInfoInAuction
            (bag.itemUniqueNo, display_no, (_uid, clothPacket) => {
                CommonUtil.GetClothUniqueInfo(bag, clothPacket, dst);
            });
    }

    public static void GetClothUniqueInfoNotSever(InventoryListResponsePacket.Bag bag, System.Action<CommonUtilBase.ClothUniqueInfos> dst,bool isNameAddLv)
    {
        // Local build with no request; the builder below runs before this method returns.
        ItemInfoClothingResponsePacket clothPacket = CommonUtil.GetDisguiseClothUniquePacket(bag);

        GetClothUniqueInfo(bag, clothPacket, dst, isNameAddLv);
    }

    public static ItemInfoClothingResponsePacket GetDisguiseClothUniquePacket(ref InventoryListResponsePacket.Bag bag)
    {
        ItemInfoClothingResponsePacket clothPacket = new ItemInfoClothingResponsePacket();
        clothPacket.SetDisguiseData(ref bag);
        return clothPacket;
    }

    public static ItemInfoClothingResponsePacket GetDisguiseClothUniquePacket(InventoryListResponsePacket.Bag bag)
    {
        return GetDisguiseClothUniquePacket(ref bag);
    }

    public static void GetClothUniqueInfo(InventoryListResponsePacket.Bag bag, ItemInfoClothingResponsePacket clothPacket, System.Action<CommonUtilBase.ClothUniqueInfos> dst, bool isNameAddLv = true)
    {
        string name = string.Empty;
        string nameAddParam = string.Empty;
        string paramText = "";
        ItemInfoClothingResponsePacket clothDataUnique = clothPacket;

        ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.GetItemInfo(bag.itemNo);

        name = item.jpName;
        nameAddParam = item.jpName;
        // Items of subKind 4 or 42 never get the upgrade suffix, even when isNameAddLv is true.
        // Unlike weapons, clothing names never include a type name.
        if (item.itemsubKind != 4 && item.itemsubKind != 42)
        {
            name += string.Empty;
            if (isNameAddLv)
            {
                // Example: jpName "A" and inUpgradeCount 2 give "A +2", while nameAddParam stays
                // "A".
                name += " +" + clothDataUnique.inUpgradeCount;
            }
        }
        paramText = string.Empty;
        paramText += GetClothParamText(clothDataUnique, null);
        string unlockEquipLvItemCharaName = GetUnlockEquipLvItemCharaName(bag);

        // Same precedence as for weapons (owner-fixed, then character-bound, then enhanced), but
        // with clothing's own colours for each case.
        if (item.fixing_owner_flg)
        {
            name = "<color=red>" + name + "</color>";
            nameAddParam = "<color=yellow>" + nameAddParam + "</color>";
        }
        else if (unlockEquipLvItemCharaName != string.Empty)
        {
            name = "<color=yellow>" + name + "</color>";
            nameAddParam = "<color=red>" + nameAddParam + "</color>";
        }
        else if (GetItemTypeEnhanced(bag))
        {
            name = "<color=purple>" + name + "</color>";
            nameAddParam = "<color=cyan>" + nameAddParam + "</color>";
        }

        // Element resolution matches the weapon builder: the packet's element comes first, the
        // fixed element fills None, and the fixed icon wins when non-empty.
        ElementType eleType = GetElemntType(clothDataUnique.element_no);
        string elementIconPath = string.Empty;
        ItemElementFixEquipElement eqItem = item.GetElementFixEquipElement();
        if (eqItem != null)
        {
            if (eleType == ElementType.None)
            {
                eleType = eqItem.get_element_type();
            }
            elementIconPath = eqItem.GetIconNameOfElement();
        }
        if (string.IsNullOrEmpty(elementIconPath))
        {
            elementIconPath = GetElementIconName(clothDataUnique.element_no);
        }

        CommonUtilBase.ClothUniqueInfos unq = new CommonUtilBase.ClothUniqueInfos();
        unq.name = name;
        unq.nameWithType = nameAddParam;
        unq.orgName = item.jpName;
        unq.param = paramText;
        unq.elementType = eleType;
        // The uid again comes from the packet rather than the bag.
        unq.uid = clothDataUnique.inUniqueNo;
        unq.clothPacket = clothDataUnique;
        unq.unlimitLvCharaName = unlockEquipLvItemCharaName;
        unq.ElementIconPath = elementIconPath;
        unq.BagItem = bag;
        dst(unq);
    }

    /// <summary>
    /// ユニークデータ取得
    /// </summary>
    public static IEnumerator GetClothUniqueInfo(long uid, System.Action<long, ItemInfoClothingResponsePacket> dst)
    {
        ItemInfoClothingResponsePacket clothPacket = new ItemInfoClothingResponsePacket();
        // 独自に作られた可変型でやっているので、この様な処理になります
        var hash = new Dictionary<string, string>();
        hash.Add("in_unique_no", uid.ToString());
        // Only in_unique_no is sent. The yield waits for the response before dst is called with
        // the filled packet.
        yield return StartCoroutine(CommonApi.URLConnect("getclothuniquedata.php", hash, true, delegate (XmlElement xml)
        {
            CommonApi.setChildNodeData<ItemInfoClothingResponsePacket>(clothPacket, xml);
        }));
        dst(uid, clothPacket);
    }

    //アンロック特定キャラ装備売却情報取得
    public static string GetUnlockEquipLvItemCharaName(InventoryListResponsePacket.Bag bag)
    {
        // A released_character_no of 0 means no bound character and gives an empty string. The
        // builders use that empty string to skip the character colour branch.
        return GetUnlockEquipLvItemCharaNameFromCharaNo(bag.released_character_no);
    }
    public static string GetUnlockEquipLvItemCharaNameFromCharaNo(int released_character_no)
    {
        string charaName = string.Empty;
        // The list is read before the zero check, so m_ChrListResPacket must be loaded even when
        // the number is 0.
        ChrListResponsePacket.LoginCharacterInfo[] charaInfoList = CharacterSelectWindow.m_ChrListResPacket.inCharaInfo;
        if (released_character_no != 0)
        {
            //名前を取ってくる
            for (int i = 0; i < charaInfoList.Length; ++i)
            {
                ChrListResponsePacket.LoginCharacterInfo chara = charaInfoList[i];
                // There is no break, so the last entry with a matching number wins; if none match,
                // the result is empty.
                if (chara.inCharaNo != released_character_no)
                {
                    continue;
                }
                charaName = chara.inCharaName;
            }
        }
        return charaName;
    }
    public static bool GetItemTypeEnhanced(InventoryListResponsePacket.Bag bag)
    {
        // Any positive monster_type counts as enhanced; 0 or negative does not.
        return (bag.monster_type > 0);
    }

    public static ElementType GetElemntType(int itemNo)
    {
        if (itemNo == 0)
        {
            return ElementType.None;
        }

        // The element item's generalValue1 is used as a buff id. The first entry of that buff list
        // gives the element through its effect_value, cut to a byte. Neither lookup is
        // null-checked, and the list must have at least one entry.
        ItemElement itemInfo = GlobalResources.GLOBAL_RESOURCES.itemData.GetItemInfo(itemNo);
        BuffExElementList buffEx = GlobalResources.GLOBAL_RESOURCES.buffExData.GetBuffEx(itemInfo.generalValue1);
        return (ElementType)((byte)buffEx.list[0].effect_value);
    }

    public static ElementType GetElemntTypeByBuffID(int buffID)
    {
        if (buffID == 0)
        {
            return ElementType.None;
        }

        // Same decoding as GetElemntType but starting from a buff id. 0 gives None without any
        // lookup.
        BuffExElementList buffEx = GlobalResources.GLOBAL_RESOURCES.buffExData.GetBuffEx(buffID);
        return (ElementType)((byte)buffEx.list[0].effect_value);
    }

    public static string GetElementIconName(int itemNo)
    {
        // 0 gives an empty path, which is also what the weapon and clothing builders test for
        // before they fall back to this method.
        if (itemNo == 0)
        {
            return string.Empty;
        }

        ItemElement itemInfo = GlobalResources.GLOBAL_RESOURCES.itemData.GetItemInfo(itemNo);
        BuffExElementList buffEx = GlobalResources.GLOBAL_RESOURCES.buffExData.GetBuffEx(itemInfo.generalValue1);
        return CommonUtil.GetElementIconName((ElementType)((byte)buffEx.list[0].effect_value));
    }

    public static string GetElementIconName(ElementType eleType)
    {
        // Only the base kind picks the icon, so every level of an element shares one. Kinds
        // outside the six cases, including None, give an empty string.
        ElementType eleType1 = GetElementLevel1(eleType);
        switch (eleType1)
        {
            case ElementType.ele_Fire:
                return "icon_element_fire";
            case ElementType.ele_Water:
                return "icon_element_water";
            case ElementType.ele_Wind:
                return "icon_element_wind";
            case ElementType.ele_Earth:
                return "icon_element_earth";
            case ElementType.ele_Light:
                return "icon_element_light";
            case ElementType.ele_Dark:
                return "icon_element_dark";

            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// 属性の日本語表示を返す
    /// </summary>
    /// <returns>属性の日本語 ex:「光二 エンドレス」</returns>
    public static string GetElementTypeName(ElementType eleType, bool endValue)
    {
        // Example: an element value of 23 gives base kind 23 % 10 = 3 and level 23 / 10 + 1 = 3;
        // values 0 to 9 are level 1.
        int level = GetElementLevel(eleType);

        switch (GetElementLevel1(eleType))
        {
            case ElementType.ele_Fire:
                if (endValue)
                {
                    // Each string-table entry is used as a format string holding the level when
                    // endValue is set, and as plain text otherwise.
                    return string.Format(StringTable.GetStringData(StringTable.TableData.ElementFire), level);
                }
                return StringTable.GetStringData(StringTable.TableData.ElementFire);

            case ElementType.ele_Water:
                if (endValue)
                {
                    return string.Format(StringTable.GetStringData(StringTable.TableData.ElementWater), level);
                }
                return StringTable.GetStringData(StringTable.TableData.ElementWater);

            case ElementType.ele_Wind:
                if (endValue)
                {
                    return string.Format(StringTable.GetStringData(StringTable.TableData.ElementWind), level);
                }
                return StringTable.GetStringData(StringTable.TableData.ElementWind);

            case ElementType.ele_Earth:
                if (endValue)
                {
                    return string.Format(StringTable.GetStringData(StringTable.TableData.ElementEarth), level);
                }
                return StringTable.GetStringData(StringTable.TableData.ElementEarth);

            case ElementType.ele_Light:
                if (endValue)
                {
                    return string.Format(StringTable.GetStringData(StringTable.TableData.ElementLight), level);
                }
                return StringTable.GetStringData(StringTable.TableData.ElementLight);

            case ElementType.ele_Dark:
                if (endValue)
                {
                    return string.Format(StringTable.GetStringData(StringTable.TableData.ElementDark), level);
                }
                return StringTable.GetStringData(StringTable.TableData.ElementDark);

        }

        // Any kind not in the six cases, None included, uses the ElementNone text, still formatted
        // with the computed level when endValue is set.
        if (endValue)
        {
            return string.Format(StringTable.GetStringData(StringTable.TableData.ElementNone), level);
        }
        return StringTable.GetStringData(StringTable.TableData.ElementNone);
    }

    public static Color GetAstraElementColor(ItemElement itemInfo)
    {
        ItemElementFixEquipElement fixElement = itemInfo.GetElementFixEquipElement();
        // GetElementFixEquipElement is dereferenced without a check, so this must only be
        // called for items that have a fixed element entry. Only the base kind picks the colour,
        // so the level does not change it.
        switch (GetElementLevel1(fixElement.get_element_type()))
        {
            case ElementType.None:
                return Color.white;

            case ElementType.ele_Fire:
                return Color.red;

            case ElementType.ele_Water:
                return Color.cyan;

            case ElementType.ele_Wind:
                return Color.green;

            case ElementType.ele_Earth:
                return new Color(0.94f, 0.55f, 0.39f);

            case ElementType.ele_Light:
                return new Color(0.9f, 0.9f, 0.8f);

            case ElementType.ele_Dark:
                return new Color(0.5f, 0.2f, 0.5f);

            default:
                break;
        }
        return Color.white;
    }

    public static ElementType GetElementLevel1(ElementType eleType)
    {
        // Strips the level digit: 23 % 10 gives 3, and 3 stays 3, so every level maps onto its
        // base enum value.
        int tmp_level = (int)eleType % 10;
        return (ElementType)(byte)tmp_level;
    }

    public static int GetElementLevel(ElementType eleType)
    {
        // The tens digit is the level minus one: 23 / 10 + 1 = 3 and 5 / 10 + 1 = 1.
        return (int)eleType / 10 + 1;
    }
}
