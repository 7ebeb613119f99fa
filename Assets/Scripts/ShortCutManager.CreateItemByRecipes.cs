/*
 * Checks whether a recipe named in a skill element's script can be crafted now, and reports the
 * outcome through a callback rather than a return value. The coroutine reads the recipe id,
 * fetches the inventory over the network, checks each material against unlocked stacks, lets the
 * player pick a count when more than one craft fits, then checks weight, stack limits and free bag
 * slots. Only the OK result carries the count, recipe id and material stack numbers; every other
 * result passes zeros and null. It must run as a coroutine so the network exchange and the window
 * wait can finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public partial class ShortCutManager : MonoBehaviour
{

    public IEnumerator CreateItemByRecipesID(SkillElement ele, System.Action<CreateSkillResult, int, int, long[]> res)
    {
        if (ele != null && ele.script != string.Empty)
        {
            // The id is the text after the first space, so "craft 42" gives 42; with no space
            // IndexOf returns -1 and Substring(0) keeps the whole script, and int.Parse throws on
            // text that is not a number.
            int index = ele.script.IndexOf(' ');
            string recipeIdText = ele.script.Substring(index + 1);
            int recipeId = int.Parse(recipeIdText);
            if (recipeId <= 0)
            {
                res(CreateSkillResult.Failed, 0, 0, null);
                yield break;
            }
            var data = GlobalResources.GLOBAL_RESOURCES.clientRecipesData.find(recipeId);
            InventoryListResponsePacket m_inventoryListResPacket = null;
            // The coroutine waits here for the response; the packet is only set inside the
            // callback, so it is read after this yield.
            yield return NetManager.inst.ExchangePacket<InventoryListResponsePacket>(inventory =>
            {
                m_inventoryListResPacket = inventory;
            }, new InventoryListRequestPacket());
            // Ten is the upper bound on crafts in one go; each material can only lower it.
            int maxCreateCount = 10;
            List<long> itemUniqueNo = new List<long>();

            var materials = m_inventoryListResPacket.inBag;

            for (int i = 0; i < data.createMaterialInfos.Length; i++)
            {
                var info = data.createMaterialInfos[i];
                if (info.item_no <= 0) continue;
                int total = 0;
                int lockedCount = 0;
                for (int j = 0; j < materials.Length; j++)
                {
                    var m = materials[j];

                    if (info.item_no == m.itemNo)
                    {
                        // Stacks of the same item are added up, so several stacks can together
                        // cover need_count. Locked stacks are not used; a lack that only they could
                        // make up is reported as Material_Lock.
                        if (m.locked)
                        {
                            lockedCount += m.itemCount;
                            continue;
                        }
                        total += m.itemCount;
                        // Every matching unlocked stack adds its unique number, so one material
                        // can add several entries.
                        itemUniqueNo.Add(m.itemUniqueNo);
                    }
                }
                if (total < info.need_count)
                {
                    // For example, need 5 with 2 unlocked: 4 locked gives Material_Lock because 6
                    // covers 5, while 2 locked gives Not_Possess.
                    res(total + lockedCount >= info.need_count ? CreateSkillResult.Material_Lock : CreateSkillResult.Not_Possess, 0, 0, null);
                    yield break;
                }
                // Each material limits the count to whole crafts it can pay for: 10 unlocked with
                // need_count 3 gives 10 / 3 = 3.
                maxCreateCount = Math.Min(maxCreateCount, total / info.need_count);
            }
            if (maxCreateCount > 1)
            {
                bool result = false;
                GameObject gameObj = ContinuouslyCreateWindow.Create((confirmed, createCount) =>
                {
                    result = confirmed;
                    // The window's callback replaces the computed maximum with the count the
                    // player chose.
                    maxCreateCount = createCount;
                }, maxCreateCount).gameObject;

                while (gameObj != null) yield return null;
                // The loop above yields one frame at a time until the window object is destroyed;
                // result stays false unless its callback confirmed.
                if (!result)
                {
                    res(CreateSkillResult.Failed, 0, 0, null);
                    yield break;
                }
            }
            // totalWeight holds the heaviest single product times the count, not a sum: products
            // weighing 2 and 5 with count 3 give 15.
            int totalWeight = 0;
            int currentWeight = 0;
            var products = data.createProductInfos;
            for (int i = 0; i < products.Length; i++)
            {
                var info = products[i];
                if (info.item_no <= 0) continue;

                var item = GlobalResources.GLOBAL_RESOURCES.itemData.find(info.item_no);
                if (item == null) continue;
                if (item.weight * maxCreateCount > totalWeight)
                {
                    totalWeight = item.weight * maxCreateCount;
                }
            }
            materials = m_inventoryListResPacket.inBag;
            for (int j = 0; j < materials.Length; j++)
            {
                var m = materials[j];
                var item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m.itemNo);
                if (item == null) continue;
                // Every bag stack counts, locked ones included, weighted by how many it holds.
                currentWeight += item.weight * m.itemCount;
            }
            // A weight overflow is reported as Inventory_Over here.
            if (totalWeight + currentWeight > PlayerController.inst.playerStatus.maxWeight)
            {
                res(CreateSkillResult.Inventory_Over, 0, 0, null);
                yield break;
            }
            products = data.createProductInfos;
            for (int i = 0; i < products.Length; i++)
            {
                var info = products[i];
                if (info.item_no <= 0) continue;
                materials = m_inventoryListResPacket.inBag;
                bool exists = false;
                for (int j = 0; j < materials.Length; j++)
                {
                    var m = materials[j];
                    if (info.item_no == m.itemNo)
                    {
                        exists = true;
                        int maxStack = GlobalResources.GLOBAL_RESOURCES.itemData.find(m.itemNo).maxStack;
                        // Compares against the recipe's max_num, scaled by the chosen craft
                        // count.
                        if (m.itemCount + info.max_num * maxCreateCount > maxStack)
                        {
                            res(CreateSkillResult.Stack_Over, 0, 0, null);
                            yield break;
                        }
                    }
                }
                // A product not yet held needs a new slot, so the bag must have fewer used slots
                // than frames.
                if (!exists && m_inventoryListResPacket.inBagItemCount >= m_inventoryListResPacket.inBagFrameCount)
                {
                    res(CreateSkillResult.Inventory_Over, 0, 0, null);
                    yield break;
                }
            }
            // The count is the player's choice when the window was shown, otherwise the
            // material-limited value.
            res(CreateSkillResult.OK, maxCreateCount, recipeId, itemUniqueNo.ToArray());
        }
        else
        {
            res(CreateSkillResult.Failed, 0, 0, null);
        }

    }
    /// <summary>
    /// Values passed as the first callback argument.
    /// </summary>
    public enum CreateSkillResult
    {
        Failed,
        OK,
        Not_Possess,
        Material_Lock,  //素材ロック
        Stack_Over,     //アイテム個数オーバー
        Inventory_Over, //インベントリ枠オーバー
        OverWeight,     //重量オーバー
    };
    public IEnumerator RefreshShortcutSkillLearning()
    {
        // Waits for ShortcutSkillLearningCheck to finish, called with null, null, 0 and false.
        yield return ShortcutSkillLearningCheck(null, null, 0f, false);
    }
}
