/*
 * Coroutines that open a menu or dialog, wait for it to finish, and then call back. The menu tasks
 * create a UI object and check it once per frame until it is destroyed, then invoke their
 * callback. The shop-box transfer asks for confirmation and sends one move request. On success it
 * refreshes all three storage lists, and in every case it shows the outcome in an OK window before
 * calling back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AvatarWareHouse {
    public partial class AvatarWarehouseManager {

        public System.Collections.IEnumerator TopMenuExec(Action res) {

            GameObject t_menu = AvatarWarehouseTopMenu.Create();

            // A destroyed Unity object compares equal to null, so this loop ends on the first
            // frame after the menu destroys itself.
            while (t_menu != null)
                yield return null;

            // res is invoked without a null check, so callers must pass a delegate.
            res();
        }

        public System.Collections.IEnumerator DepositMenuTask(Action res) {

            GameObject depositMenu = AvatarWarehouseDepositMenu.Create();

            while (depositMenu != null)
                yield return null;

            res();
        }

        public System.Collections.IEnumerator DrawerMenuTask(Action res) {

            GameObject depositMenu = AvatarWarehouseDrawerMenu.Create();

            while (depositMenu != null)
                yield return null;

            res();
        }

        /// <summary>
        /// ショップボックスからの8枠移動総返し
        /// </summary>
        /// <param name="res"></param>
        /// <returns></returns>
        public System.Collections.IEnumerator TransferShopBoxToAvatarWarehouseExec(Action res) {

            // A null callback is replaced with an empty one, so the final res() call on both paths
            // needs no check.
            if (res == null)
                res = delegate () { };

            bool isOK = false;

            // The callback only records the choice; the coroutine waits for the window itself
            // below.
            YesNoWindow window = YesNoWindow.Create(delegate (bool result) {
                isOK = result;
            });

            window.SetText(StringTable.GetStringTable(StringTable.TableData.GARAGE_GOODS_TEXT), 
                string.Format(StringTable.GetStringTable(StringTable.TableData.GARAGE_GOODS_20220616_124634_843), shopToAvatarWareHouse_One_transferLimit));

            window.SetButtonText(StringTable.GetStringTable(StringTable.TableData.CAN_CEL), StringTable.GetStringTable(StringTable.TableData.EXECUTE));

            // Waits until the window's GameObject is no longer active, then destroys the window
            // here.
            while (window.gameObject.activeSelf)
                yield return null;

            Destroy(window.gameObject);

            if (isOK == true) {

                CommonUtilBase.CreateConnectDialog();

                AvatarGarage.AvatarGarageMoveFromShopResponsePacket response = null;

                // ExchangePacket returns only after the response callback has run, so response is
                // set by the time it is read below.
                yield return NetManager.inst.ExchangePacket(delegate (AvatarGarage.AvatarGarageMoveFromShopResponsePacket packet) {
                    response = packet;
                }, new AvatarGarage.AvatarGarageMoveFromShopRequestPacket());

                // The lists are reloaded while the connect dialog is still showing, and only on
                // success, so later menus see the server's new contents.
                if (response.Result == ServerApiResult.RESULT_SUCCESS)
                    yield return UpdateAvatarItemList();

                CommonUtilBase.DeleteConnectDialog();

                string title = string.Empty;
                string message = string.Empty;

                if (response.Result == ServerApiResult.RESULT_SUCCESS) {
                    title = StringTable.GetStringTable(StringTable.TableData.GARAGE_GOODS_TEXT);

                    // A success that moved nothing gets its own message, formatted with the shop
                    // limit; otherwise the message carries SuccessCount, for example 12 for twelve
                    // moved items.
                    if (response.SuccessCount == 0)
                        message = string.Format(StringTable.GetStringTable(StringTable.TableData.GARAGE_GOODS_20220616_124751_817), shopToAvatarWareHouse_One_transferLimit);
                    else
                        message = string.Format(StringTable.GetStringTable(StringTable.TableData.GARAGE_GOODS_20220616_124802_654), response.SuccessCount);
                }
                else if (response.Result == ServerApiResult.RESULT_CAPACITY_FULL) {
                    // A full avatar warehouse gets a capacity message; every other non-success
                    // result falls to the generic error text below.
                    title = StringTable.GetStringTable(StringTable.TableData.AVATARWAREHOUSE_FIRST_MOVE);
                    message = StringTable.GetStringTable(StringTable.TableData.AVATARWAREHOUSE_SENDTOP_OVERCAPACITY);
                }
                else {
                    title = StringTable.GetStringTable(StringTable.TableData.AVATARWAREHOUSE_FIRST_MOVE);
                    message = StringTable.GetStringTable(StringTable.TableData.GARAGE_GOODS_ERROR_TEXT);
                }

                // The window's own callback is empty; the loop below only waits for the window
                // object to be destroyed.
                OkWindowExec okWindow = OkWindowExec.Create(delegate (bool dst) { }, title, message);

                while (okWindow != null)
                    yield return null;
            }

            // Runs whether the user confirmed or cancelled.
            res();
        }

        /// <summary>
        /// Unlike the other tasks, this one never invokes a completion callback; dst and nowData
        /// are handed to AvatarWarehouseFilterMenu.Create, and the coroutine only waits for that
        /// menu to go away.
        /// </summary>
        public System.Collections.IEnumerator FilterMenuTask(Action<FilterData, bool> dst, FilterData nowData) {

            GameObject t_menu = AvatarWarehouseFilterMenu.Create(dst, nowData);

            while (t_menu != null)
                yield return null;

        }
    }
}
