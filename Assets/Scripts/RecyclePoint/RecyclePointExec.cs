/*
 * Runs the recycle-point screens as Unity coroutines. Exec sets up the shared RecyclePointManager,
 * runs the top menu and tears the manager down, while the other public coroutines run the menus
 * and the flows that turn inventory items into points or spend points on items. Each step opens a
 * window or menu, then yields one frame at a time until that window is gone or a callback flag
 * changes, so results reach callers through callback arguments. The conversion flow runs a
 * point-limit check, a confirmation menu and a valuable-item check before the server call, then
 * refreshes the manager's data and updates shortcuts and quest counts. The trade flow asks yes or
 * no, calls the server, and picks a success or failure message from the item type and the server
 * result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace RecyclePoint
{
    /// <summary>
    /// Holds only static coroutines and no fields, so every flow reads shared data such as current
    /// points, the limit and display flags from RecyclePointManager.instance.
    /// </summary>
    public class RecyclePointExec
    {
        ///-------------------------------------
        /// リサイクルポイント画面の実行
        public static IEnumerator Exec()
        {
            //-------------------------------------
            // リサイクルマネージャーの作成
            RecyclePointManager manager = RecyclePointManager.Create();
            // Init is awaited before the top menu opens, so the manager's data is ready before any
            // menu starts.
            yield return CommonUtilBase.StartCoroutine(manager.Init());
            //-------------------------------------
            // トップ画面の実行
            yield return CommonUtilBase.StartCoroutine(TopMenuExec(() => { }));
            //---------------------------------
            // リサイクルマネージャー破棄
            manager.Destroy();
            // Destroy runs only after the top menu coroutine has returned.
            manager = null;
        }

        ///-------------------------------------
        /// トップ画面の実行
        public static IEnumerator TopMenuExec(System.Action res)
        {
            // Create returns the menu reference, and the loop below polls it every frame until it
            // compares equal to null.
            var loading = RecyclePointTopMenu.Create();

            while (loading != null)
            {
                // Yielding null waits exactly one frame, so the check repeats once per frame while
                // the menu is open.
                yield return null;
            }

            // Unlike the convert and trade menus, res is invoked without a null check, so callers
            // pass a delegate (Exec passes an empty one).
            res();
        }

        ///-------------------------------------
        /// 交換メニューの実行
        public static IEnumerator ConvertMenuExec(System.Action res)
        {
            // Uses the same create-and-wait pattern as the top menu.
            var loading = RecyclePointConvertMenu.Create();

            while (loading != null)
            {
                yield return null;
            }

            // A null callback is allowed; the menu then closes without notifying anyone.
            if (res != null)
            {
                res();
            }
        }

        ///-------------------------------------
        /// 取引メニューの実行
        public static IEnumerator TradeMenuExec(System.Action res)
        {
            // Same create-and-wait pattern; res may be null here as well.
            var loading = RecyclePointTradeMenu.Create();

            while (loading != null)
            {
                yield return null;
            }

            if (res != null)
            {
                res();
            }
        }

        ///-------------------------------------
        /// 選択アイテムを実行
        public static IEnumerator ConvertItemExec(System.Action<bool> res, List<InventoryListResponsePacket.Bag> convertBagList, List<InventoryListResponsePacket.Bag> convertWarehouseList, List<InventoryListResponsePacket.Bag> convertAvatarGarageList)
        {
            // A null res becomes a no-op so the later res calls need no checks. res gets true only
            // after a successful server conversion; cancel, limit and failure paths all report
            // false.
            if (res == null)
            {
                res = (bool _res) => { };
            }

            // isConfirm is shared by the confirm-menu callback and the valuable-check callback;
            // each overwrites it before it is tested.
            bool isConfirm = false;

            //-------------------------------------
            // リサイクルポイントの上限をチェック
            if(CheckConvertPointLimited(convertBagList, convertWarehouseList, convertAvatarGarageList))
            {
                // 交換確認メニュー
                var convertItemList = RecyclePointManager.CreateConvertItemData(ref convertBagList, ref convertWarehouseList, ref convertAvatarGarageList);
                // CreateConvertItemData takes the three lists by ref, so it may replace them; the
                // confirm menu, the valuable check and the later deletion use the lists as it
                // leaves them, while convertItemList is what is sent to the server.
                GameObject convertItemListMenu = RecyclePointConfirmConvertItemMenu.Create((bool response) => { isConfirm = response; }, convertBagList, convertWarehouseList, convertAvatarGarageList);

                // Unity's null comparison treats a destroyed GameObject as null, so this loop ends
                // once the confirm menu is destroyed.
                while (convertItemListMenu != null)
                {
                    yield return null;
                }

                // Cancelling the confirm menu ends the flow before any server call.
                if (isConfirm == false)
                {
                    res(false);
                    yield break;
                }

                // 貴重品チェック
                yield return CommonUtilBase.StartCoroutine(CheckValuableItem((bool response) => { isConfirm = response; }, convertBagList, convertWarehouseList, convertAvatarGarageList));

                // Declining the valuable-item warning also ends without contacting the server.
                if (isConfirm == false)
                {
                    res(false);
                    yield break;
                }

                //-------------------------------------
                // コネクトダイアログを表示
                CommonUtilBase.CreateConnectDialog();

                //-------------------------------------
                // 交換処理を実行
                Recycle.RecycleExchageItemForPointResponsePacket packet = null;
                // packet is filled only by the API callback, and its Result is read as soon as the
                // yielded call returns.
                yield return CommonApi.RecyclePointConvertPoint((Recycle.RecycleExchageItemForPointResponsePacket response) => { packet = response; }, convertItemList);

                // 結果を表示
                if (packet.Result == ServerApiResult.Success)
                {
                    // 表示更新
                    yield return CommonUtilBase.StartCoroutine(RecyclePointManager.instance.RefreshData());

                    // 削除
                    yield return CommonUtilBase.StartCoroutine(DeleteRegsterItem(convertBagList));

                    // The connect dialog opened before the server call spans the data refresh and
                    // the local item cleanup, and is closed only before the result menu shows the
                    // updated point total.
                    CommonUtilBase.DeleteConnectDialog();

                    // 結果メニュー
                    GameObject convertResultMenu = RecyclePointConvertResultMenu.Create(RecyclePointManager.instance.PossessionRecyclePoint, StringTable.GetStringTable(StringTable.TableData.STR_DIALOG_RECYCLEPOINT_CONVERT));

                    // Waits for the result menu to be destroyed before falling through to
                    // res(true).
                    while (convertResultMenu != null)
                    {
                        yield return null;
                    }
                }
                else
                {
                    // Any non-success result closes the connect dialog and shows one generic
                    // failure text; the specific result code is not shown.
                    CommonUtilBase.DeleteConnectDialog();

                    //-------------------------------------
                    // エラーメニュー
                    OkWindowExec okWindowExec = OkWindowExec.Create((bool response) => { }, StringTable.GetStringTable(StringTable.TableData.STR_INFO_BTN), StringTable.GetStringTable(StringTable.TableData.STR_DIALOG_RECYCLEPOINT_CONVERT_FAILURE_TEXT));

                    // ＯＫウィンドウを閉じるまで待つ
                    while (okWindowExec != null)
                    {
                        yield return null;
                    }

                    // The caller learns that nothing was converted only after the error window has
                    // closed.
                    res(false);
                    yield break;
                }
            }
            else
            {
                // 上限超過の通知
                OKWindowWithFrame okWindow = OKWindowWithFrame.Create(false);
                okWindow.SetModal();
                // The detail text is formatted with the manager's RecyclePointLimit, so the user
                // sees the cap that the selection would exceed.
                okWindow.SetMsg(StringTable.GetStringTable(StringTable.TableData.STR_SE_CONV_TITLE), StringTable.GetStringTable(StringTable.TableData.STR_SE_CONV_DETAIL), string.Format(StringTable.GetStringTable(StringTable.TableData.STR_CONVERT_POINT_DETAIL), RecyclePointManager.instance.RecyclePointLimit));

                // Waits for the limit window to close; no confirmation menu or server call happens
                // on this path.
                while (okWindow != null)
                {
                    yield return null;
                }

                res(false);
                yield break;
            }

            // Reached only from the success branch, after the result menu has closed.
            res(true);
        }

        ///-------------------------------------
        /// リサイクルポイントが超えているか？のチェック
        private static bool CheckConvertPointLimited(List<InventoryListResponsePacket.Bag> bagList, List<InventoryListResponsePacket.Bag> warehouseList, List<InventoryListResponsePacket.Bag> avatarGarageList)
        {
            //-------------------------------------
            // リサイクルポイントを計算
            int convertPoint = RecyclePointManager.instance.PossessionRecyclePoint;

            // The total starts from the points already held and adds recyclePoint times itemCount
            // for each entry. Example: holding 900 with a limit of 1000, a bag entry of 30 x 2 and
            // a warehouse entry of 20 x 1 give 980, which passes; one more 30-point item makes
            // 1010 and fails.
            for (int i = 0; i < bagList.Count; i++)
            {
                convertPoint += bagList[i].itemElement.recyclePoint * bagList[i].itemCount;
            }

            for (int i = 0; i < warehouseList.Count; i++)
            {
                convertPoint += warehouseList[i].itemElement.recyclePoint * warehouseList[i].itemCount;
            }

            // Avatar garage entries are added too, so the limit applies to the combined selection
            // across all three inventories.
            for (int i = 0; i < avatarGarageList.Count; i++)
            {
                convertPoint += avatarGarageList[i].itemElement.recyclePoint * avatarGarageList[i].itemCount;
            }

            //-------------------------------------
            // リサイクルポイントの上限を超えていないかチェック
            if (convertPoint > RecyclePointManager.instance.RecyclePointLimit)
                return false;

            // true means conversion may proceed; a total exactly equal to RecyclePointLimit still
            // passes.
            return true;
        }

        ///-------------------------------------
        /// アイテムの数を選択
        public static IEnumerator SelectItemNumExec(System.Action<int> res, InventoryListResponsePacket.Bag selectItem, int initNum, int selectMax)
        {
            // Starts null and is set by one of the checks below; checkDispDetail wins when both
            // flags are set.
            RecyclePointSelectItemNumMenu selectItemMenu = null;

            //-------------------------------------
            // 詳細確認が必要なメニューか
            if (RecyclePointManager.instance.checkDispDetail)
            {
                // The full variant is chosen when the manager's checkDispDetail flag is set.
                selectItemMenu = RecyclePointSelectItemNumMenu.CreateNormal();
            }
            // カウント確認が必要な場合
            else if (RecyclePointManager.instance.checkSelectNum)
            {
                // The count-only variant is chosen when only checkSelectNum is set.
                selectItemMenu = RecyclePointSelectItemNumMenu.CreateCountOnly();
            }

            //-------------------------------------
            // メニューを待つ
            int selectNum = 0;
            // Init receives the starting count and the maximum; its callback overwrites selectNum,
            // which otherwise stays 0 and is what res receives.
            yield return CommonUtilBase.StartCoroutine(selectItemMenu.Init((int count) => { selectNum = count; }, selectItem, initNum, selectMax));

            // After Init finishes, polls until the menu reference compares as null.
            while (selectItemMenu != null)
            {
                yield return null;
            }

            if (res != null)
            {
                // Delivers the last count the menu reported.
                res(selectNum);
            }
        }

        ///-------------------------------------
        /// 貴重品のアイテムのチェック
        private static IEnumerator CheckValuableItem(System.Action<bool> dst, List<InventoryListResponsePacket.Bag> convertBagItem, List<InventoryListResponsePacket.Bag> convertWarehouseItem, List<InventoryListResponsePacket.Bag> convertAvatarGarageItem)
        {
            // A null callback becomes a no-op. dst gets true when nothing valuable is found or the
            // user confirms, and false when the user declines.
            if (dst == null)
            {
                dst = (bool res) => { };
            }

            bool isOK = false;

            //-------------------------------------
            // 貴重品データリストの作成
            List<FullItemInfo> items = new List<FullItemInfo>();
            // One list is reused for each inventory and cleared in between, so each lookup sees
            // only the unique numbers of its own inventory.
            List<long> uniqueNoList = new List<long>();

            // A single connect dialog covers all three lookups and is removed before any
            // confirmation window opens.
            CommonUtilBase.CreateConnectDialog();

            for (int i = 0; i < convertBagItem.Count; i++)
            {
                uniqueNoList.Add(convertBagItem[i].itemUniqueNo);
            }

            // An empty inventory list skips its lookup.
            if (uniqueNoList.Count > 0)
            {
                // Each lookup yields until its callback runs; AddValuableItems then copies counts
                // from the source list and appends only the valuable matches to the shared items
                // list.
                yield return CommonUtil.ConvertUniqueIdsToFullItemInfos(uniqueNoList.ToArray(), InventoryType.Bag, (FullItemInfo[] result) => { AddValuableItems(result, convertBagItem, items); });
            }

            uniqueNoList.Clear();

            for (int i = 0; i < convertWarehouseItem.Count; i++)
            {
                uniqueNoList.Add(convertWarehouseItem[i].itemUniqueNo);
            }

            if (uniqueNoList.Count > 0)
            {
                // The lookup uses InventoryType.Warehouse, so the type matches the list the
                // numbers came from.
                yield return CommonUtil.ConvertUniqueIdsToFullItemInfos(uniqueNoList.ToArray(), InventoryType.Warehouse, (FullItemInfo[] result) => { AddValuableItems(result, convertWarehouseItem, items); });
            }

            uniqueNoList.Clear();

            for (int i = 0; i < convertAvatarGarageItem.Count; i++)
            {
                uniqueNoList.Add(convertAvatarGarageItem[i].itemUniqueNo);
            }

            if (uniqueNoList.Count > 0)
            {
                // Avatar garage numbers are looked up under InventoryType.AvatarGarage, completing
                // the three sources.
                yield return CommonUtil.ConvertUniqueIdsToFullItemInfos(uniqueNoList.ToArray(), InventoryType.AvatarGarage, (FullItemInfo[] result) => { AddValuableItems(result, convertAvatarGarageItem, items); });
            }

            CommonUtilBase.DeleteConnectDialog();

            // 貴重品がなければそのまま続行
            if (items.Count <= 0)
            {
                // With nothing valuable, the flow continues without showing any window.
                dst(true);
                yield break;
            }

            // 交換リストを実行
            yield return CommonUtilBase.StartCoroutine(ValuableItemConfirmationExec(
            (bool res) =>
            {
                // The confirmation callback sets isOK before ValuableItemConfirmationExec returns,
                // so dst receives the user's answer.
                isOK = res;
            },
            items.ToArray()));

            dst(isOK);
        }

        ///-------------------------------------
        /// 貴重品アイテムを抽出して追加
        private static void AddValuableItems(FullItemInfo[] result, List<InventoryListResponsePacket.Bag> sourceList, List<FullItemInfo> items)
        {
            // Expects result to line up with sourceList by index; each FullItemInfo takes the
            // selected count from its matching entry, so the warning shows the amount being
            // converted.
            for (int i = 0; i < result.Length; i++)
            {
                result[i].item_amount = sourceList[i].itemCount;
            }

            // A new finder built from ValuableItemFinderBuilder keeps only the valuable items;
            // they are appended, so items gathers them across all three inventories.
            ItemFinder finder = new ItemFinderDirector().Create(new ValuableItemFinderBuilder());
            items.AddRange(finder.FindItems(result));
        }

        ///-------------------------------------
        /// 貴重品アイテムの実行
        private static IEnumerator ValuableItemConfirmationExec(System.Action<bool> dst, FullItemInfo[] items)
        {
            //-------------------------------------
            bool is_exec = true;
            // 選択アイテム確認画面を作成
            CommonUtil.CreateValuableItemConfirmationWindow((ValuableItemConfirmationResult confirmation_result) =>
            {
                // Only kConfirmationOK counts as agreement; any other result is reported as false.
                dst(confirmation_result == ValuableItemConfirmationResult.kConfirmationOK);
                // Clearing is_exec after dst has run ends the wait loop below, so dst is always
                // called before this coroutine returns.
                is_exec = false;
            }, StringTable.GetStringTable(StringTable.TableData.STR_VALUABLE_ITEM_WINDOW_TITLE), StringTable.GetStringTable(StringTable.TableData.STR_VALUABLE_ITEM_WINDOW_TEXT), StringTable.GetStringTable(StringTable.TableData.STR_VALUABLE_ITEM_WINDOW_NOTE), StringTable.GetStringTable(StringTable.TableData.STR_OK), items, RecyclePointManager.instance.gameObject, false);

            // 確認画面が表示されている間繰り返す
            while (is_exec == true)
            {
                // Waits one frame per pass while the confirmation window is still open.
                yield return null;
            }
        }

	    ///-------------------------------------
	    /// 交換実行
	    public static IEnumerator TradePointExec(System.Action res, RecycleShopElement tradeShopElement, int tradeCount, ItemElement item)
	    {
				    // A null res becomes a no-op. res is called once whether the user accepts or
				    // declines and does not say which.
				    if (res == null)
				    {
					    res = () => { };
				    }

				    // isOK stays false unless the yes/no callback sets it, so closing the dialog
				    // without a yes skips the trade.
				    bool isOK = false;

				    // 交換確認
				    YesNoExec yesNoExec = YesNoExec.Create((bool yes) => { isOK = yes; }, StringTable.GetStringTable(StringTable.TableData.STR_RECYCLE_TRADE_CONFIRM_TITLE), string.Format(StringTable.GetStringTable(StringTable.TableData.STR_RECYCLE_TRADE_CONFIRM_TEXT), tradeShopElement.needPoint * tradeCount, item.jpName, tradeCount));

				    // The confirm text shows the total cost needPoint x tradeCount (50 points x 3
				    // shows 150) along with the item name and count.
				    while (yesNoExec != null)
				    {
					    yield return null;
				    }

				    if (isOK)
				    {
					    // そのまま交換
					    yield return CommonUtilBase.StartCoroutine(TradeExec(tradeShopElement, tradeCount, item));
					    // res runs only after TradeExec has finished, including its result or
					    // failure window.
					    res();
				    }
				    else
				    {
					    res();
				    }
	    }

        ///-------------------------------------
        /// 取引実行
        private static IEnumerator TradeExec( RecycleShopElement ele, int count, ItemElement item)
        {
            //-------------------------------------
            // ネットスタートー
            CommonUtilBase.CreateConnectDialog();

            //-------------------------------------
            // ＡＰＩ実行
            Recycle.RecycleExchagePointForItemResponsePacket response = null;
            // count is cast to byte for the API, so only counts from 0 to 255 arrive unchanged.
            yield return CommonApi.RecyclePointTradeItem((Recycle.RecycleExchagePointForItemResponsePacket res) => { response = res; }, ele.productID, (byte)count);

            // The connect dialog covers only the API call and is closed before either branch below
            // opens a window.
            CommonUtilBase.DeleteConnectDialog();

            //-------------------------------------
            // 失敗ならエラーを表示して終了
            if (response.Result != ServerApiResult.Success)
            {
                // On failure a message is chosen from the result code and item type, and the
                // method ends without refreshing data.
                yield return CommonUtilBase.StartCoroutine(TradeFailureExec(response.Result, item));
                yield break;
            }

            //-------------------------------------
            // 成功ならポイントを更新して表示
            CommonUtilBase.CreateConnectDialog();
            // A second connect dialog covers the data refresh and the optional shortcut update.
            yield return CommonUtilBase.StartCoroutine(RecyclePointManager.instance.RefreshData());

            // 使用アイテムならショートカットに登録
            if (item.isUseItem)
            {
                // Only use items get a shortcut update, keyed by item number.
                yield return CommonUtilBase.StartCoroutine(ShortCutManager.m_inst.ItemShortCutUpdate(item.itemNo));
            }

            CommonUtilBase.DeleteConnectDialog();

            // 引き換え完了メシ
            string messageStr = GetTradeSuccessMessage(item, count);
            // The result window shows PossessionRecyclePoint as read after RefreshData has
            // completed.
            GameObject message = RecyclePointConvertResultMenu.Create(RecyclePointManager.instance.PossessionRecyclePoint, messageStr);

            // Waits for the result window to be destroyed before the trade coroutine ends.
            while (message != null)
            {
                yield return null;
            }
        }

        ///-------------------------------------
        /// 成功時のテキスト取得
        private static string GetTradeSuccessMessage(ItemElement tradeItem, int tradeNum)
        {
            // Pets are checked before furniture, so an item flagged as both gets the pet text;
            // only the generic text includes the traded count.
            if (tradeItem.isPet == true)
            {
                return string.Format(StringTable.GetStringTable(StringTable.TableData.STR_RECYCLE_TRADE_ANS_PET), tradeItem.jpName);
            }
            else if (tradeItem.isFurniture == true)
            {
                return string.Format(StringTable.GetStringTable(StringTable.TableData.STR_RECYCLE_TRADE_ANS_PRESUMENT), tradeItem.jpName);
            }
            else
            {
                return string.Format(StringTable.GetStringTable(StringTable.TableData.STR_CONVERT_RESULT_TEXT), tradeItem.jpName, tradeNum);
            }
        }

        ///-------------------------------------
        /// 取引失敗時の画面処理
        private static IEnumerator TradeFailureExec(ServerApiResult result, ItemElement tradeItem)
        {
            // The message is chosen before the window opens; the window's OK callback does
            // nothing.
            string message = GetTradeFailureMessage(result, tradeItem);

            //-------------------------------------
            // エラーメニュー
            OkWindowExec okWindowExec = OkWindowExec.Create(
                (bool res) => { },
                StringTable.GetStringTable(StringTable.TableData.STR_INFO_BTN),
                message
            );

            // Keeps the trade flow suspended until the error window is closed.
            while (okWindowExec != null)
            {
                yield return null;
            }
        }

        ///-------------------------------------
        /// 失敗時の文言を返す
        private static string GetTradeFailureMessage(ServerApiResult result, ItemElement tradeItem)
        {
            // Three result codes get specific texts; any other code falls back to the generic
            // conversion-failure text.
            switch (result)
            {
                case ServerApiResult.FailureRecyclePointLack:
                    // Lack of points uses one text for every item type.
                    return StringTable.GetStringTable(StringTable.TableData.STR_ITEM_TRADE_NG_LACKOF_POINT);

                case ServerApiResult.FailureItemTradeOverLimit:
                    // For over-limit, pets get the pet text, furniture the furniture text, and any
                    // other item the reserve text.
                    if (tradeItem.isPet == true)
                    {
                        return StringTable.GetStringTable(StringTable.TableData.STR_ITEM_TRADE_NG_PET);
                    }
                    return (tradeItem.isFurniture == true) ? StringTable.GetStringTable(StringTable.TableData.STR_ITEM_TRADE_NG_FURNITURE) : StringTable.GetStringTable(StringTable.TableData.STR_ITEM_TRADE_NG_RESERVE);

                case ServerApiResult.FailureProductOutOfStock:
                    // Out of stock follows the same pet and furniture branching, but other items
                    // get the amount text instead.
                    if (tradeItem.isPet == true)
                    {
                        return StringTable.GetStringTable(StringTable.TableData.STR_ITEM_TRADE_NG_PET);
                    }
                    return (tradeItem.isFurniture == true) ? StringTable.GetStringTable(StringTable.TableData.STR_ITEM_TRADE_NG_FURNITURE) : StringTable.GetStringTable(StringTable.TableData.STR_ITEM_TRADE_NG_AMOUNT);
            }

            return StringTable.GetStringTable(StringTable.TableData.STR_DIALOG_RECYCLEPOINT_CONVERT_FAILURE_TEXT);
        }

        ///-------------------------------------
        /// 交換したアイテム削除
        private static IEnumerator DeleteRegsterItem(List<InventoryListResponsePacket.Bag> updateItemList)
        {
            //-------------------------------------
            // 登録
            List<long> itemUniqueNo = new List<long>();
            // Use items are recorded by item number and equipment by unique number, each only
            // once; an item that is neither goes into neither list.
            List<int> itemNo = new List<int>();

            // 一つずつデータを確認
            for(int i = 0; i < updateItemList.Count; i++)
            {
                // まずは引数を保存
                ItemElement element = updateItemList[i].itemElement;

                // 使用アイテムの場合
                if (element.isUseItem == true)
                {
                    // 種類の格納
                    if (itemNo.Contains(element.itemNo) == false)
                    {
                        // Two stacks of the same use item, say item number 10 with counts 3 and 2,
                        // add 10 once, while the quest update below still runs for both,
                        // subtracting 3 and then 2.
                        itemNo.Add(element.itemNo);
                    }
                }
                // 装備アイテムの場合
                else if (element.isEquipItem == true)
                {
                    // ユニーク番号の格納
                    if (itemUniqueNo.Contains(updateItemList[i].itemUniqueNo) == false)
                    {
                        // Equipment is recorded by its unique number, skipping repeats.
                        itemUniqueNo.Add(updateItemList[i].itemUniqueNo);
                    }
                }

                // クエスト対象アイテムの数を更新
                QuestInfoPanelManager.Instance.SetTargetItemInfo(element.itemNo, -updateItemList[i].itemCount);
            }

            // The quest labels are redrawn once, after every target count has been reduced.
            QuestInfoPanelManager.Instance.UpdateLabelText();

            // ショートカットを更新
            yield return ShortCutManager.m_inst.itemShortCutUpdate(itemNo.ToArray());

            // The earlier call refreshes use-item shortcuts by item number; this one refreshes by
            // the equipment unique numbers and runs even when that list is empty.
            yield return CommonUtilBase.StartCoroutine(ShortCutManager.m_inst.ItemShortCutUpdate(itemUniqueNo.ToArray()));
        }
    }
}
