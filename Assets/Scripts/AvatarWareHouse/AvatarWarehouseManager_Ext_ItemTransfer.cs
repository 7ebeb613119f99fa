/*
 * Moves avatar items into and out of the avatar warehouse through the server and reports each
 * outcome in an OK window. DrawerAvatarWarehouse sends all the chosen items in one take-out
 * request and reloads the lists only on success. DepositAvatarWarehouse first checks free frames,
 * then sends the bag items and then the warehouse items in batches of one_transferLimit through
 * DepositReqest, stopping a source at its first failed batch, and reloads the lists afterward
 * whatever the results. A connect dialog stays up during the requests, and the completion delegate
 * runs last. GetDepositErrorText turns the two per-source results into one message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AvatarWareHouse {
    public partial class AvatarWarehouseManager {
        /// <summary>
        /// 引出
        /// </summary>
        /// <param name="drawerList"></param>
        /// <returns></returns>
        public System.Collections.IEnumerator DrawerAvatarWarehouse(Action dst, InventoryListResponsePacket.Bag[] drawerList, InventoryType type) {

            // A null callback is replaced with an empty one, so every exit path can call dst().
            if (dst == null)
                dst = delegate () { };

            List<AvatarGarage.AvatarInventoryRequestInfo> requestInfos = new List<AvatarGarage.AvatarInventoryRequestInfo>();

            for (int i = 0; i < drawerList.Length; i++) {
                // Each item becomes one request entry with a count of 1; the same item listed
                // twice is sent as two entries.
                AvatarGarage.AvatarInventoryRequestInfo Info = new AvatarGarage.AvatarInventoryRequestInfo(drawerList[i].itemUniqueNo, 1);
                requestInfos.Add(Info);
            }

            CommonUtilBase.CreateConnectDialog();

            // This default remains if the response callback never sets the result, so that case
            // counts as a failure.
            ServerApiResult result = ServerApiResult.RESULT_COMMUNICATION_ERROR;

            // type picks the destination, and it also picks the success and capacity messages
            // below.
            yield return NetManager.inst.ExchangePacket(delegate (AvatarGarage.AvatarGarageTakeOutItemResponsePacket response) {
                result = response.Result;

            }, new AvatarGarage.AvatarGarageTakeOutItemRequestPacket(type, requestInfos.ToArray()));

            //結果
            string title = StringTable.GetStringTable(StringTable.TableData.AVATARWAREHOUSE_20200916_151155_4);
            string message = string.Empty;

            if (result == ServerApiResult.RESULT_SUCCESS) {

                // The lists reload before the connect dialog is removed, so no other input reaches
                // stale counts.
                yield return UpdateAvatarItemList();

                CommonUtilBase.DeleteConnectDialog();

                message = type == InventoryType.Bag ? StringTable.GetStringTable(StringTable.TableData.AVATARWAREHOUSE_20200916_151017_592) : StringTable.GetStringTable(StringTable.TableData.AVATARWAREHOUSE_20200916_151105_632);

                // Only the first item's name goes into the message, whatever the count, so a
                // successful take-out here requires drawerList to hold at least one item.
                message = string.Format(message, drawerList[0].itemElement.jpName);
            }
            else {
                CommonUtilBase.DeleteConnectDialog();

                // 結果表示なし
                if (result == ServerApiResult.RESULT_NOT_ENOUGH_CURRENCY) {
                    dst();
                    // Not enough currency ends the coroutine at once with no result window, but
                    // the callback still runs.
                    yield break;
                }

                // Every other failure uses this title; only a full destination sets a message, so
                // any other error shows the title with an empty message.
                title = StringTable.GetStringTable(StringTable.TableData.AVATARWAREHOUSE_FIRST_MOVE);

                if (result == ServerApiResult.RESULT_CAPACITY_FULL) {
                    message = type == InventoryType.Bag ? StringTable.GetStringTable(StringTable.TableData.AVATARWAREHOUSE_BAG_SAVE_CAPACITY_ERROR) : StringTable.GetStringTable(StringTable.TableData.AVATARWAREHOUSE_SENDBOTTOM_OVERCAPACITY);
                }
            }

            // The window's callback is empty; the loop waits for the window object to be
            // destroyed.
            var okWindow = OkWindowExec.Create(delegate (bool res) { }, title, message);

            while (okWindow != null) yield return null;

            // Reached on success and on every failure except not enough currency, which returned
            // earlier.
            dst();
        }

        /// <summary>
        /// 預入
        /// </summary>
        /// <param name="depositBagList"></param>
        /// <param name="depositWarehouseList"></param>
        /// <returns></returns>
        public System.Collections.IEnumerator DepositAvatarWarehouse(Action dst, InventoryListResponsePacket.Bag[] depositBagList, InventoryListResponsePacket.Bag[] depositWarehouseList) {

            if (dst == null)
                dst = delegate () { };

            // 服ボックスの空き枠不足
            if (AvatarWarehouseMaxFrame - AvatarWarehouseUseFrame < depositBagList.Length + depositWarehouseList.Length) {

                // The check uses the cached counts before sending anything. For example, with 100
                // frames and 95 used, depositing 3 bag items plus 3 warehouse items fails because
                // 5 < 6, so only this window appears.
                var capacityWindow = OkWindowExec.Create(delegate (bool res) { }, StringTable.GetStringTable(StringTable.TableData.AVATARWAREHOUSE_FIRST_MOVE), StringTable.GetStringTable(StringTable.TableData.AVATARWAREHOUSE_SENDTOP_OVERCAPACITY));

                while (capacityWindow != null) yield return null;

                dst();
                yield break;
            }

            // The number of full batches. For example, with a limit of 30 and 75 bag items, 75 /
            // 30 = 2 batches of 30, and 75 % 30 = 15 items go in the remainder request.
            int depositBagcount = depositBagList.Length / one_transferLimit;
            int traversalBagCount = 0;

            ServerApiResult resultBag;
            ServerApiResult resultWarehouse;

            InventoryListResponsePacket.Bag[] requestList;

            CommonUtilBase.CreateConnectDialog();

            // An empty source counts as success so it never affects the summary; a non-empty
            // source starts as an error until a response sets it.
            resultBag = depositBagList.Length > 0 ? ServerApiResult.RESULT_COMMUNICATION_ERROR : ServerApiResult.RESULT_SUCCESS;

            if (depositBagList.Length > 0) {

                // The comparison is strictly greater, so exactly 30 items with a limit of 30 take
                // the single-request branch below.
                if (depositBagList.Length > one_transferLimit) {

                    // One buffer is reused for every full batch; each batch's request finishes
                    // before the next Array.Copy overwrites it.
                    requestList = new InventoryListResponsePacket.Bag[one_transferLimit];

                    for (int i = 0; depositBagcount > i; i++) {

                        Array.Copy(depositBagList, i * one_transferLimit, requestList, 0, one_transferLimit);

                        yield return DepositReqest(delegate (ServerApiResult res) {
                            resultBag = res;
                        }, requestList, InventoryType.Bag);

                        // A failed batch stops this source, and the remainder is skipped; batches
                        // already sent are not undone here.
                        if (resultBag != ServerApiResult.RESULT_SUCCESS)
                            break;
                    }

                    // 残りがあった場合
                    if (resultBag == ServerApiResult.RESULT_SUCCESS && depositBagList.Length % one_transferLimit > 0) {
                        // Only reached when every full batch succeeded and some items are left
                        // over.
                        traversalBagCount = depositBagList.Length % one_transferLimit;
                        requestList = new InventoryListResponsePacket.Bag[traversalBagCount];

                        Array.Copy(depositBagList, depositBagcount * one_transferLimit, requestList, 0, traversalBagCount);

                        yield return DepositReqest(delegate (ServerApiResult res) {
                            resultBag = res;
                        }, requestList, InventoryType.Bag);
                    }
                }
                else {
                    // 規定以下
                    requestList = new InventoryListResponsePacket.Bag[depositBagList.Length];
                    // Copies the whole list, at most one limit's worth, into a single request.
                    Array.Copy(depositBagList, 0, requestList, 0, depositBagList.Length);

                    yield return DepositReqest(delegate (ServerApiResult res) {
                        resultBag = res;
                    }, requestList, InventoryType.Bag);
                }
            }

            // The warehouse items follow the same batching as the bag items, but are sent with
            // InventoryType.Garage, after the bag items.
            resultWarehouse = depositWarehouseList.Length > 0 ? ServerApiResult.RESULT_COMMUNICATION_ERROR : ServerApiResult.RESULT_SUCCESS;

            if (depositWarehouseList.Length > 0) {

                // The batch counters are reused, recomputed from the warehouse list's own length.
                depositBagcount = depositWarehouseList.Length / one_transferLimit;
                traversalBagCount = 0;

                if (depositWarehouseList.Length > one_transferLimit) {

                    requestList = new InventoryListResponsePacket.Bag[one_transferLimit];

                    for (int i = 0; depositBagcount > i; i++) {

                        Array.Copy(depositWarehouseList, i * one_transferLimit, requestList, 0, one_transferLimit);

                        yield return DepositReqest(delegate (ServerApiResult res) {
                            resultWarehouse = res;
                        }, requestList, InventoryType.Garage);

                        if (resultWarehouse != ServerApiResult.RESULT_SUCCESS)
                            break;
                    }

                    // 残りがあった場合
                    if (resultWarehouse == ServerApiResult.RESULT_SUCCESS && depositWarehouseList.Length % one_transferLimit > 0) {
                        traversalBagCount = depositWarehouseList.Length % one_transferLimit;
                        requestList = new InventoryListResponsePacket.Bag[traversalBagCount];

                        Array.Copy(depositWarehouseList, depositBagcount * one_transferLimit, requestList, 0, traversalBagCount);

                        yield return DepositReqest(delegate (ServerApiResult res) {
                            resultWarehouse = res;
                        }, requestList, InventoryType.Garage);
                    }
                }
                else {
                    // 規定以下
                    requestList = new InventoryListResponsePacket.Bag[depositWarehouseList.Length];
                    Array.Copy(depositWarehouseList, 0, requestList, 0, depositWarehouseList.Length);

                    yield return DepositReqest(delegate (ServerApiResult res) {
                        resultWarehouse = res;
                    }, requestList, InventoryType.Garage);
                }
            }

            // Reloads whether or not any batch failed, so partial deposits show up in the lists.
            yield return UpdateAvatarItemList();

            CommonUtilBase.DeleteConnectDialog();

            // Used as the window title; it is replaced with the failure title when either source
            // did not succeed.
            string message = StringTable.GetStringTable(StringTable.TableData.AVATARWAREHOUSE_FIRST_WARININ);

            string message2 = string.Empty;

            if (resultBag == ServerApiResult.RESULT_SUCCESS && resultWarehouse == ServerApiResult.RESULT_SUCCESS) {

                // A total of two or more items gets a count message; a single item gets a message
                // with its name, taken from the bag list if it has one.
                if (depositBagList.Length + depositWarehouseList.Length >= 2) {
                    message2 = string.Format(StringTable.GetStringTable(StringTable.TableData.AVATARWAREHOUSE_FIRST_WARININ_BOTTOM), depositBagList.Length + depositWarehouseList.Length);
                }
                else {
                    string itemName = depositBagList.Length != 0 ? depositBagList[0].itemElement.jpName : depositWarehouseList[0].itemElement.jpName;

                    message2 = string.Format(StringTable.GetStringTable(StringTable.TableData.AVATARWAREHOUSE_20200916_151145_220), itemName);
                }
            }
            else {
                message = StringTable.GetStringTable(StringTable.TableData.AVATARWAREHOUSE_FIRST_MOVE);

                // Chooses one message from both results; see GetDepositErrorText for the order of
                // checks.
                message2 = GetDepositErrorText(resultBag, resultWarehouse);
            }

            var okWindow = OkWindowExec.Create(delegate (bool res) { }, message, message2);

            while (okWindow != null) yield return null;

            // Runs after the summary window closes; the capacity-check path calls dst earlier and
            // exits.
            dst();
        }

        /// <summary>
        /// 個々の預入リクエスト処理
        /// </summary>
        /// <returns></returns>
        private System.Collections.IEnumerator DepositReqest(Action<ServerApiResult> dst, InventoryListResponsePacket.Bag[] depositList, InventoryType type) {

            // An empty list returns without a request and without calling dst, so the caller's
            // result variable keeps the value it had.
            if (depositList.Length <= 0)
                yield break;

            // 預入物リストアップ
            List<AvatarGarage.AvatarInventoryRequestInfo> requestInfos = new List<AvatarGarage.AvatarInventoryRequestInfo>();

            for (int i = 0; i < depositList.Length; i++) {
                AvatarGarage.AvatarInventoryRequestInfo Info = new AvatarGarage.AvatarInventoryRequestInfo(depositList[i].itemUniqueNo, 1);
                requestInfos.Add(Info);
            }

            // Stays a communication error if the response callback does not set it.
            ServerApiResult result = ServerApiResult.RESULT_COMMUNICATION_ERROR;

            yield return NetManager.inst.ExchangePacket(delegate (AvatarGarage.AvatarGaragePutItemResponsePacket response) {
                result = response.Result;
            }, new AvatarGarage.AvatarGaragePutItemRequestPacket(type, requestInfos.ToArray()));

            // The null-conditional call means a null dst just drops the result.
            dst?.Invoke(result);
        }

        /// <summary>
        /// Checks run in a fixed order: a full box on either side comes first, then both sides
        /// failing, then only the bag failing. The last return is what the deposit path reaches
        /// when the bag succeeded and only the warehouse side failed.
        /// </summary>
        string GetDepositErrorText(ServerApiResult bagResult, ServerApiResult warehouseResult) {

            if (bagResult == ServerApiResult.RESULT_CAPACITY_FULL) {
                return StringTable.GetStringTable(StringTable.TableData.AVATARWAREHOUSE_SENDTOP_OVERCAPACITY);
            }

            if (warehouseResult == ServerApiResult.RESULT_CAPACITY_FULL) {
                return StringTable.GetStringTable(StringTable.TableData.AVATARWAREHOUSE_SENDTOP_OVERCAPACITY);
            }

            if (bagResult != ServerApiResult.RESULT_SUCCESS && warehouseResult != ServerApiResult.RESULT_SUCCESS) {
                return StringTable.GetStringTable(StringTable.TableData.AVATARWAREHOUSE_SENDFAILURE);
            }

            if (bagResult != ServerApiResult.RESULT_SUCCESS) {
                return StringTable.GetStringTable(StringTable.TableData.AVATARWAREHOUSE_SENDTOP_SENDFAILURE);
            }

            return StringTable.GetStringTable(StringTable.TableData.AVATARWAREHOUSE_FIRST_MOVE_SUCCESS_TOP);
        }
    }
}
