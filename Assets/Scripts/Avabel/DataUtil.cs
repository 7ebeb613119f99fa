/*
 * Builds multi-line text from item numbers, one line per item found in the global item data.
 */
using System;
using System.Text;
using UnityEngine;

namespace Avabel
{
    public class DataUtil
    {
        public static string ItemElementToNameString(params int[] itemNos)
        {
            return ItemElementToString(item => item.jpName, itemNos);
        }

        public static string ItemElementToString(Func<ItemElement, string> action, params int[] itemNos)
        {
            var sb = new System.Text.StringBuilder();
            var itemData = global::GlobalResources.GLOBAL_RESOURCES.itemData;
            for (var i = 0; i < itemNos.Length; i++)
            {
                var itemNo = itemNos[i];
                var itemElement = itemData.find(itemNo);
                // Unknown item numbers are skipped, and each found item adds its selected text
                // plus a newline, so an empty or all-unknown list gives an empty string.
                if (itemElement == null)
                    continue;
                sb.AppendLine(action(itemElement));
            }

            return sb.ToString();
        }
    }
}
