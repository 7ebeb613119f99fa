/*
 * Builds callbacks that adapt one result before handing it to a caller-supplied handler. One turns
 * a full inventory response into the items for a requested list of unique IDs. The other
 * reactivates a hidden window, then forwards a confirmation result.
 */
using System;
using System.Collections.Concurrent;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.Video;
using System.Linq.Expressions;

public partial class CommonUtil : CommonApiBase {
    /// <summary>
    /// サーバーから取得した持ち物リストから、指定されたアイテムユニークIDの持ち物を集めてdstに渡すコールバックを作る。
    /// 見つからなかったアイテムの位置は既定値のままになる。
    /// </summary>
    /// <param name="item_unique_ids">アイテムユニークID</param>
    /// <param name="dst">集めた持ち物を受け取る処理</param>
    Action<InventoryFullListResponsePacket> collectItemsByUid(long[] item_unique_ids, Action<FullItemInfo[]> dst) {
        return (response) => {
            // The result keeps the length and order of item_unique_ids, so items[i] matches
            // item_unique_ids[i]; an ID that is not found leaves default(FullItemInfo) at its
            // slot.
            FullItemInfo[] items = new FullItemInfo[item_unique_ids.Length];
            for(int i = items.Length - 1; i >= 0; --i) {
                Nullable<FullItemInfo> temp = response.find_by_uid(item_unique_ids[i]);
                if(!temp.HasValue) {
                    continue;
                }
                items[i] = temp.Value;
            }
            // dst is called even when no ID matched.
            dst(items);
        };
    }

    /// <summary>
    /// 非表示にしていたウィンドウを再表示してから、ユーザーの操作結果をdstに渡すコールバックを作る。
    /// </summary>
    /// <param name="is_hide_parent_window">ウィンドウを非表示にしていたかどうか</param>
    /// <param name="game_object">再表示するウィンドウ</param>
    /// <param name="dst">操作結果を受け取る処理</param>
    Action<ValuableItemConfirmationResult> restoreParentWindow(bool is_hide_parent_window, GameObject game_object, Action<ValuableItemConfirmationResult> dst) {
        return (result) => {
            if(is_hide_parent_window) {
                // The window is reactivated before dst runs, so dst sees it active.
                game_object.SetActive(true);
            }
            dst(result);
        };
    }
}
