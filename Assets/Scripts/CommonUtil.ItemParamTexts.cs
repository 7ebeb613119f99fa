/*
 * Builds item stat strings and stores 64-bit values in PlayerPrefs. The weapon, clothing and
 * all-stat methods read base values from an ItemElement when one is given and from a response
 * packet otherwise. Attack ranges can be adjusted by a WeaponTypeElement's percentages and raised
 * by upgrade bonuses. Each method grows one string stat by stat: the text so far goes back into
 * cmph along with a StringTable label from cmol and the values. SetLong, GetLong and DeleteLongKey
 * share one key scheme, keeping each long in two int preferences named by the key plus "_first"
 * and "_second".
 */
using UnityEngine;
using UnityEngine.UI;

using System;


using Object = System.Object;
using static Module;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

public partial class CommonUtil : CommonApiBase
{

    /// <summary>
    /// Returns the physical line, then the magical line, for a weapon. The ItemElement's values win
    /// over the packet's. If ele is null the packet must be non-null, because its fields are read
    /// without a check. The optional type reshapes each range, and the upgrade bonus is added only
    /// when both packet and ele are present.
    /// </summary>
    public static string GetWeaponParamText(ItemInfoWeaponResponsePacket packet, ItemElement ele, WeaponTypeElement type=null)
    {
        int minATK = 0, maxATK = 0;
        int baseMaxATK = 0;
        int baseMinATK = 0;
        string attackParam = "";

        int minMATK = 0, maxMATK = 0;
        int baseMaxMATK = 0;
        int baseMinMATK = 0;

        int extMagicVal = 0;
        int extAttackVal = 0;

        string output = string.Empty;

        if (ele != null)
        {
            baseMinATK = ele.minATK;

        }
        else
        {
            baseMinATK = packet.inMinATK;

        }
        minATK = baseMinATK;

        if (ele != null)
        {
            baseMaxATK = ele.maxATK;
        }
        else
        {
            baseMaxATK = packet.inMaxATK;
        }
        maxATK = baseMaxATK;

        // A maximum of zero skips the physical line entirely, even when the minimum is non-zero.
        if (maxATK != 0)
        {
            // A missing type falls back to the WEP_TYPE_WEAK entry only when there is no packet.
            // With a packet but no type, the base range is shown unadjusted.
            if (packet == null && type == null) type = cmof(GlobalResources.GLOBAL_RESOURCES.wepTypeData, ItemDescription.WEP_TYPE_WEAK);

            if (type != null)
            {
                // Both bounds move by a percentage of the original spread, truncated toward zero.
                // Example: min 100, max 150, minATKAdj -20, maxATKAdj 10 gives a spread of 50, so
                // min becomes 90 and max becomes 155.
                int diffATK = maxATK - minATK;
                minATK += (int)(diffATK * (type.minATKAdj / 100.0));
                maxATK += (int)(diffATK * (type.maxATKAdj / 100.0));

                if (packet != null && ele != null)
                {
                    // The bonus scales with upgrade count minus one, so a count of 1 adds nothing.
                    // The product is cast to int, dropping any fraction, and the same amount
                    // shifts both bounds.
                    extAttackVal = (int)(ele.upgPhysicUpVal * (packet.inUpgradeCount - 1));
                    minATK += extAttackVal;
                    maxATK += extAttackVal;
                }
            }

            // The text so far is passed in as the first element, and cmph's return value replaces
            // it.
            attackParam = output;
            output = cmph(new Object[] { attackParam, cmol(StringTable.TableData.STATUS_PHY_ATK), Module.gwn<string>(1671494968), minATK, Module.gwo<string>(2832519885), maxATK, Module.gwl<string>(2839202155) });
        }

        if (ele != null)
        {
            baseMinMATK = ele.minMATK;

        }
        else
        {
            baseMinMATK = packet.inMinMATK;

        }
        minMATK = baseMinMATK;

        if (ele != null)
        {
            baseMaxMATK = ele.maxMATK;

        }
        else
        {
            baseMaxMATK = packet.inMaxMATK;
        }
        maxMATK = baseMaxMATK;

        if (maxMATK != 0)
        {
            // type may already have been set by the physical block above. This repeat covers
            // weapons that have only magical attack.
            if (packet == null && type == null) type = cmof(GlobalResources.GLOBAL_RESOURCES.wepTypeData, ItemDescription.WEP_TYPE_WEAK);

            if (type != null)
            {
                int diffMATK = maxMATK - minMATK;
                minMATK += (int)(diffMATK * (type.minMATKAdj / 100.0));
                maxMATK += (int)(diffMATK * (type.maxMATKAdj / 100.0));

                if (packet != null && ele != null)
                {
                    extMagicVal = (int)(ele.upgMagicUpVal * (packet.inUpgradeCount - 1));
                    minMATK += extMagicVal;
                    maxMATK += extMagicVal;
                }
            }

            attackParam = output;
            output = cmph(new Object[] { attackParam, cmol(StringTable.TableData.STATUS_MATK), Module.gwp<string>(377303431), minMATK, Module.gwn<string>(862135495), maxMATK, Module.gwm<string>(3882410139) });
        }
        return output;
    }


    /// <summary>
    /// Level-based variant of the weapon text. Item and type must both be non-null, since both are
    /// dereferenced. Level stands in for the packet's upgrade count, so Level 1 adds no bonus and
    /// Level 0 subtracts one step.
    /// </summary>
    public static string GetWeaponParamText(ItemElement Item, int Level, WeaponTypeElement type)
    {
        int minATK = 0, maxATK = 0;
        int baseMaxATK = 0;
        int baseMinATK = 0;
        string attackParam = "";

        int minMATK = 0, maxMATK = 0;
        int baseMaxMATK = 0;
        int baseMinMATK = 0;

        int extMagicVal = 0;
        int extAttackVal = 0;

        string output = string.Empty;

        if (Item.maxATK != 0)
        {
            baseMaxATK = Item.maxATK;
            maxATK = baseMaxATK;

            baseMinATK = Item.minATK;
            minATK = baseMinATK;

            int diffATK = maxATK - minATK;
            // The max is adjusted before the min here. Both use diffATK computed beforehand, so
            // the order does not change the result.
            maxATK += (int)(diffATK * (type.maxATKAdj / 100.0));
            minATK += (int)(diffATK * (type.minATKAdj / 100.0));

            extAttackVal = (int)(Item.upgPhysicUpVal * (Level - 1));
            maxATK += extAttackVal;
            minATK += extAttackVal;

            attackParam = output;
            output = cmph(new Object[] { attackParam, cmol(StringTable.TableData.STATUS_PHY_ATK), Module.gwm<string>(4097245284), minATK, Module.gwp<string>(525208836), maxATK, Module.gwl<string>(2839202155) });
        }

        if (Item.maxMATK != 0)
        {
            baseMaxMATK = Item.maxMATK;
            maxMATK = baseMaxMATK;

            baseMinMATK = Item.minMATK;
            minMATK = baseMinMATK;

            int diffMATK = maxMATK - minMATK;
            minMATK += (int)(diffMATK * (type.minMATKAdj / 100.0));
            maxMATK += (int)(diffMATK * (type.maxMATKAdj / 100.0));

            // Same rule as the physical bonus: (Level - 1) steps of upgMagicUpVal, truncated,
            // added to both bounds.
            extMagicVal = (int)(Item.upgMagicUpVal * (Level - 1));
            minMATK += extMagicVal;
            maxMATK += extMagicVal;

            attackParam = output;
            output = cmph(new Object[] { attackParam, cmol(StringTable.TableData.STATUS_MATK), Module.gwn<string>(1671494968), minMATK, Module.gwm<string>(2816686097), maxMATK, Module.gwp<string>(1975004718) });
        }
        return output;
    }

    /// <summary>
    /// Builds the DEF and MDEF lines for clothing from the element if given, else from the packet.
    /// No upgrade bonus applies on this path.
    /// </summary>
    public static string GetClothParamText(ItemInfoClothingResponsePacket packet, ItemElement ele)
    {
        int DEF = 0;
        string defParam = "";
        int MDEF = 0;
        string output = string.Empty;
        // When cmpi accepts the element, the method returns an empty string before any stat is
        // read.
        if (ele != null && cmpi(ele))
        {
            return output;
        }
        if (ele != null)
        {
            DEF = ele.DEF;
        }
        else
        {
            // With ele null the packet supplies defence, so the packet must be non-null here.
            DEF = packet.inDEF;
        }
        if (DEF != 0)
        {
            defParam = output;
            output = cmph(new Object[] { defParam, cmol(StringTable.TableData.STATUS_DEF), Module.gwm<string>(4097245284), DEF, Module.gwo<string>(1283031023) });
        }
        if (ele != null)
        {
            MDEF = ele.MDEF;
        }
        else
        {
            MDEF = packet.inMDEF;
        }
        if (MDEF != 0)
        {
            defParam = output;
            output = cmph(new Object[] { defParam, cmol(StringTable.TableData.STATUS_MDEF), Module.gwl<string>(1608236598), MDEF, Module.gwn<string>(3238958533) });
        }
        return output;
    }
    public static string GetClothParamText(ItemElement Item, int Level)
    {
        string defParam = string.Empty;
        string output = string.Empty;
        // Item is passed to cmpi and then dereferenced, so it must be non-null.
        if (cmpi(Item))
        {
            return output;
        }
        if (Item.DEF != 0)
        {
            // Defence grows by upgPhysicUpVal per level above 1. Example: DEF 40, upgPhysicUpVal
            // 3, Level 5 gives 40 + 12 = 52.
            int param_def = Item.DEF + (int)(Item.upgPhysicUpVal * (Level - 1));
            defParam = output;
            output = cmph(new Object[] { defParam, cmol(StringTable.TableData.STATUS_DEF), Module.gwn<string>(1671494968), param_def, Module.gwn<string>(3238958533) });
        }
        if (Item.MDEF != 0)
        {
            // Magic defence uses upgMagicUpVal the same way. A zero base MDEF hides the line even
            // when the bonus would be positive.
            int param_mdef = Item.MDEF + (int)(Item.upgMagicUpVal * (Level - 1));
            defParam = output;
            output = cmph(new Object[] { defParam, cmol(StringTable.TableData.STATUS_MDEF), Module.gwn<string>(1671494968), param_mdef, Module.gwo<string>(1283031023) });
        }
        return output;
    }

    /// <summary>
    /// Builds a combined list of attack, defence and attribute lines. The only range adjustment is
    /// the fixed one for orbs, and no upgrade bonus is added.
    /// </summary>
    public static string GetAllParamText(ItemInfoClothingResponsePacket packet, ItemElement ele)
    {
        int DEF = 0, MDEF = 0;

        int minMATK = 0, maxMATK = 0, minATK = 0, maxATK = 0, minMaxDefferenceATK = 0, minMaxDefferenceMATK = 0;

        int adjustHP = 0, adjustSP = 0;
        int adjustSTR = 0;
        int adjustVIT = 0;
        int adjustMEN = 0;
        int adjustINT = 0;
        int adjustDEX = 0;

        WeaponTypeElement type_element = null;

        string PrmText = string.Empty;
        string attackParam = PrmText;

        if (ele != null)
        {
            minATK = ele.minATK;
            maxATK = ele.maxATK;
            minMATK = ele.minMATK;
            maxMATK = ele.maxMATK;

            // Orbs always use weapon-type entry 1 for both ranges, whatever type the caller might
            // otherwise pass.
            if (ele.itemKind == GlobalDefine.EquipsType.ORB)
            {
                type_element = cmof(GlobalResources.GLOBAL_RESOURCES.wepTypeData, 1);
                minMaxDefferenceATK = maxATK - minATK;
                minATK += (int)(minMaxDefferenceATK * (type_element.minATKAdj / 100.0));
                maxATK += (int)(minMaxDefferenceATK * (type_element.maxATKAdj / 100.0));

                minMaxDefferenceMATK = maxMATK - minMATK;
                minMATK += (int)(minMaxDefferenceMATK * (type_element.minMATKAdj / 100.0));
                maxMATK += (int)(minMaxDefferenceMATK * (type_element.maxMATKAdj / 100.0));
            }
        }

        // Attack falls back to zero without an element, but defence falls back to the packet. With
        // both arguments null this line throws.
        DEF = (ele != null) ? ele.DEF : packet.inDEF;
        MDEF = (ele != null) ? ele.MDEF : packet.inMDEF;

        // Attribute adjustments exist only on the element, so a packet-only call shows none of
        // them.
        adjustHP = (ele != null) ? ele.adjustHP : 0;
        adjustSP = (ele != null) ? ele.adjustSP : 0;
        adjustSTR = (ele != null) ? ele.adjustSTR : 0;
        adjustVIT = (ele != null) ? ele.adjustVIT : 0;
        adjustMEN = (ele != null) ? ele.adjustMEN : 0;
        adjustINT = (ele != null) ? ele.adjustINT : 0;
        adjustDEX = (ele != null) ? ele.adjustDEX : 0;

        // Unlike the weapon methods, a line appears if either bound is non-zero.
        if (minATK != 0 || maxATK != 0)
        {
            attackParam = PrmText;
            PrmText = cmph(new Object[] { attackParam, cmol(StringTable.TableData.STATUS_PHY_ATK), Module.gwp<string>(164669762), minATK, Module.gwm<string>(2241177941), maxATK, Module.gwn<string>(3238958533) });
        }

        if (minMATK != 0 || maxMATK != 0)
        {
            attackParam = PrmText;
            PrmText = cmph(new Object[] { attackParam, cmol(StringTable.TableData.STATUS_MATK), Module.gwm<string>(3359604271), minMATK, Module.gwo<string>(3113996897), maxMATK, Module.gwl<string>(2839202155) });
        }

        if (DEF != 0)
        {
            attackParam = PrmText;
            PrmText = cmph(new Object[] { attackParam, cmol(StringTable.TableData.STATUS_DEF), Module.gwp<string>(377303431), DEF, Module.gwp<string>(1975004718) });
        }

        if (MDEF != 0)
        {
            attackParam = PrmText;
            PrmText = cmph(new Object[] { attackParam, cmol(StringTable.TableData.STATUS_MDEF), Module.gwn<string>(1671494968), MDEF, Module.gwl<string>(2839202155) });
        }

        if (adjustHP != 0)
        {
            attackParam = PrmText;
            PrmText = cmph(new Object[] { attackParam, cmol(StringTable.TableData.STATUS_HP), Module.gwl<string>(1608236598), adjustHP, Module.gwm<string>(3882410139) });
        }

        if (adjustSP != 0)
        {
            attackParam = PrmText;
            PrmText = cmph(new Object[] { attackParam, cmol(StringTable.TableData.STATUS_SP), Module.gwp<string>(377303431), adjustSP, Module.gwo<string>(1283031023) });
        }

        if (adjustSTR != 0)
        {
            attackParam = PrmText;
            PrmText = cmph(new Object[] { attackParam, cmol(StringTable.TableData.STATUS_STR), Module.gwp<string>(377303431), adjustSTR, Module.gwm<string>(3882410139) });
        }

        // Lines are emitted in the order ATK, MATK, DEF, MDEF, HP, SP, STR, INT, VIT, MEN, DEX.
        // INT comes before VIT here, unlike the order in which the fields were read.
        if (adjustINT != 0)
        {
            attackParam = PrmText;
            PrmText = cmph(new Object[] { attackParam, cmol(StringTable.TableData.STATUS_INT), Module.gwl<string>(1608236598), adjustINT, Module.gwp<string>(1975004718) });
        }

        if (adjustVIT != 0)
        {
            attackParam = PrmText;
            PrmText = cmph(new Object[] { attackParam, cmol(StringTable.TableData.STATUS_VIT), Module.gwn<string>(1671494968), adjustVIT, Module.gwn<string>(3238958533) });
        }

        if (adjustMEN != 0)
        {
            attackParam = PrmText;
            PrmText = cmph(new Object[] { attackParam, cmol(StringTable.TableData.STATUS_MEN), Module.gwp<string>(377303431), adjustMEN, Module.gwm<string>(3882410139) });
        }

        if (adjustDEX != 0)
        {
            attackParam = PrmText;
            PrmText = cmph(new Object[] { attackParam, cmol(StringTable.TableData.STATUS_DEX), Module.gwl<string>(1608236598), adjustDEX, Module.gwo<string>(1283031023) });
        }

        return PrmText;

    }

    /// <summary>
    /// Stores a long as two ints because PlayerPrefs keeps only 32-bit integers. Read it back with
    /// GetLong using the same key.
    /// </summary>
    public static void SetLong(string key, Int64 value)
    {
        // Casting keeps the low 32 bits, and the shift keeps the high 32. Example: 0x100000002
        // stores 2 and 1, and -1 stores -1 in both halves.
        int firstHalf  = (int)value;
        int secondHalf = (int)(value >> 32);
        PlayerPrefs.SetInt(key + "_first", firstHalf);
        PlayerPrefs.SetInt(key + "_second", secondHalf);
    }

    public static Int64 GetLong(string key)
    {
        int firstHalf, secondHalf;
        // An absent key reads as 0, so a long that was never stored comes back as 0.
        firstHalf  = PlayerPrefs.GetInt(key + "_first");
        secondHalf = PlayerPrefs.GetInt(key + "_second");
        // Each half goes through UInt32 first so that a negative low half is not sign-extended
        // over the high bits. Example: first -1, second 0 rebuilds 4294967295 rather than -1.
        UInt64 value = unchecked((UInt32)secondHalf);
        value <<= 32;
        value |= unchecked((UInt32)firstHalf);
        return (Int64)value;
    }

    /// <summary>
    /// Removes both halves written by SetLong. Either half may be missing on its own, and that case
    /// is tolerated.
    /// </summary>
    public static void DeleteLongKey(string key)
    {
        string firstKey  = key + "_first";
        string secondKey = key + "_second";
        if (PlayerPrefs.HasKey(firstKey))  PlayerPrefs.DeleteKey(firstKey);
        if (PlayerPrefs.HasKey(secondKey)) PlayerPrefs.DeleteKey(secondKey);
    }

}
