using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace InstallationWeapon
{
    /// <summary>
    /// 設置武器実行クラス : Execute class of InstallationWeapon
    /// </summary>
    public class InstallationWeaponExec
    {
        /// <summary>
        /// 搭乗実行処理: Boarding executionprocess
        /// </summary>
        /// <param name="objID">オブジェクトID: ObjectID</param>
        /// <returns></returns>
        public static IEnumerator BoardingExec(int objID)
        {
            //オブジェクトを検索 : Search objects
            WvWObjectElement wvwObject = GlobalResources.GLOBAL_RESOURCES.wvwObjectData.FindByID(objID);
            // Boarding only proceeds when the object exists and its first extra attribute is
            // non-empty; that attribute is parsed as the weapon ID for the request, so a
            // non-numeric value throws in int.Parse. Otherwise nothing happens, and the main UI is
            // not restored here.
            if (null != wvwObject && false == string.IsNullOrEmpty(wvwObject.addAttr[0]))
            {
                bool isOk = false;
                // The callback sets isOk only if the player answers; if the dialog closes without
                // calling it, isOk stays false and this is treated as a refusal.
                yield return CommonUtilBase.StartCoroutine(CheckBoading((bool res) => { isOk = res; }));
                //確認が取れたら搭乗申請 : Apply for boarding if confirmed
                if (true == isOk)
                {         
                    // Defaults stand in when no response arrives: result stays Disconnect, so a
                    // failed exchange falls through to the generic error message.
                    ServerApiResult result = ServerApiResult.Disconnect;
                    SeatNo seatNo = SeatNo.SeatNoA;
                    int uniqueID = 0;
                    int lifeTime = 0;
                    
                    //ここで搭乗情報を取得する : Obtain boarding information here
                    CommonUtilBase.CreateConnectDialog();
                    // The connect dialog must be removed after this yield on every path, or it
                    // stays on screen; no exception handling surrounds the exchange.
                    yield return NetManager.inst.ExchangePacket<WvWWeapon.WvWWeaponGetIntoResponsePacket>(
                        (WvWWeapon.WvWWeaponGetIntoResponsePacket response) =>
                        {
                            result = response.Result;
                            seatNo = response.MobSeatNo;
                            uniqueID = response.WvWWeaponId;
                            lifeTime = response.LifeTime;
                        },
                        new WvWWeapon.WvWWeaponGetIntoRequestPacket(int.Parse(wvwObject.addAttr[0]))
                    );
                    CommonUtilBase.DeleteConnectDialog();
                    // Only Success goes on to local setup; every other result, including the
                    // Disconnect default, shows an error window.
                    if (ServerApiResult.Success == result)
                    {
                        //搭乗初期化処理 : Initial boarding process
                        if( true == InstallationWeaponExec.InitBoarding( seatNo, uniqueID, lifeTime ) )
                        {
                            // Every branch of this method ends by setting MainUIVisible to true,
                            // so a new exit path should keep doing the same.
                            UIManager.MainUIVisible = true;
                        }
                        else
                        {
                            //初期化失敗 : Initialization failed
                            OkWindowExec okDlg = OkWindowExec.Create(
                                (bool res) =>
                                {

                                },
                                StringTable.GetStringTable(StringTable.TableData.STHM_NEW_30_006),
                                StringTable.GetStringTable(StringTable.TableData.STHM_NEW_30_009)
                            );
                            ////操作できるまで待つ : Wait until you can operate
                            while (okDlg)
                            {
                                // Unity's overloaded bool on the dialog object becomes false once
                                // the window is destroyed, so this waits until it is closed.
                                yield return null;
                            }
                            UIManager.MainUIVisible = true;
                        }
                    }
                    else
                    {
                        //エラーウィンドウを表示 : Display an error window
                        yield return CommonUtilBase.StartCoroutine(InstallationWeaponExec.DispBoardingError(result));
                        //メインメニュー操作表示 : Display main menu operation
                        UIManager.MainUIVisible = true;
                    }
                }
                else
                {
                    //メインメニュー操作表示 : Display main menu operation
                    UIManager.MainUIVisible = true;
                }
            }
        }
        /// <summary>
        /// 搭乗できるか確認 :  Check if you can board
        /// </summary>
        /// <returns></returns>
        private static IEnumerator CheckBoading(System.Action<bool> dst)
        {
            // The result reaches the caller only through dst; the caller reads it after this
            // coroutine finishes.
            YesNoExec yesNoDlg = YesNoExec.Create(
                (bool res) =>
                {
                    dst(res);
                }
                ,
                StringTable.GetStringTable(StringTable.TableData.STHM_NEW_30_004),
                StringTable.GetStringTable(StringTable.TableData.STHM_NEW_30_005)
            );
            // The help entry is attached before waiting, so it is available while the dialog is
            // open.
            yesNoDlg.SetHelpBookElement(UiWindowNameEnum.MgBoardCheck_Windows);
            ////操作できるまで待つ : Wait until you can operate
            while (yesNoDlg != null)
            {
                // This compares with null, which for a Unity object becomes true after it is
                // destroyed, so the loop ends when the dialog closes.
                yield return null;
            }
        }
        /// <summary>
        /// 初期化処理 : initialization process
        /// </summary>
        /// <returns></returns>
        public static bool InitBoarding(SeatNo seatNo, int weaponUniqueID, int weaponLifeTime)
        {
            //プレイヤーをIDから検索 : Search the player from ID
            FieldPlayerController fieldPlayer = SceneManager.mobManager.GetMobBySeatId(seatNo);

            //プレイヤーが存在するか確認 : Check that the player exists
            if (true == fieldPlayer)
            {
                // The seat may resolve to a player that is not an installation weapon; the
                // overload then returns early, but this method still reports true.
                InitBoarding(fieldPlayer, weaponUniqueID, weaponLifeTime);
            }
            else
            {
                // false means no mob is at the given seat; the caller shows the
                // initialization-failed window.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 搭乗初期化処理 : Boarding initialization processing
        /// </summary>
        /// <param name="weapon">搭乗武器メカニック : Boarding weapon mechanic</param>
        public static void InitBoarding(FieldPlayerController weapon, int weaponUniqueID, int weaponLifeTime)
        {
            var installationWeapon = weapon as InstallationWeaponController;
            // The as-cast gives null for other controller types, and Unity's bool check also
            // catches a destroyed object.
            if (false == installationWeapon)
            {
                UIManager.MainUIVisible = true;
                return;
            }
            // Order matters: the weapon is set up before the player references it, and the skill
            // table lookup reads weaponInfo and the player's team.
            UIManager.MainUIVisible = true;
            // 搭乗武器のメカニック受け取りと宣言 : Receiving and declaring boarding weapon mechanics
            installationWeapon.Boarding(weaponUniqueID, weaponLifeTime);
            PlayerController.inst.Boarding(installationWeapon);
            // Only skill rows whose team matches the local player's team are kept.
            var weaponSkillTable = GlobalResources.GLOBAL_RESOURCES.wvwWeaponSkillTableData.FindTableList(installationWeapon.weaponInfo.weaponSkillTableId, (int team) => team == (int)PlayerController.inst.fieldPlayer.teamType, true);
            ShortCutManager.m_inst.ChangeBoardingMode(weaponSkillTable);
            PlayerCamera.inst.Boarding(installationWeapon.weaponInfo);
            //メニューの非表示 : Hide menu
            BoardingIconState();
        }

        /// <summary>
        /// 設置武器移譲処理 : Exec of Transfer Installation Weapon
        /// </summary>
        /// <param name="dst">結果 : result</param>
        /// <param name="objID">オブジェクトID : Object ID</param>
        /// <returns></returns>
        private static Coroutine TransferBoading(System.Action<WvWWeapon.WvWWeaponGetIntoResponsePacket> dst, int objID)
        {
            // This sends the same get-into request as BoardingExec, but passes the whole response
            // to dst.
            return NetManager.inst.ExchangePacket<WvWWeapon.WvWWeaponGetIntoResponsePacket>(
                (WvWWeapon.WvWWeaponGetIntoResponsePacket response) =>
                {
                    dst(response);
                },
                new WvWWeapon.WvWWeaponGetIntoRequestPacket(objID)
            );
        }
        /// <summary>
        /// 搭乗エラー表示処理 : Boarding error display processing
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        private static IEnumerator DispBoardingError(ServerApiResult result)
        {
            // Each case sets both strings, so the empty defaults are never shown.
            string strTitle = string.Empty;
            string strMessage = string.Empty;
            switch (result)
            {
                // NotFound and AlreadyBoarded use the same title and message.
                case ServerApiResult.WvWNotFound:
                    strTitle = StringTable.GetStringTable(StringTable.TableData.STHM_NEW_30_006);
                    strMessage = StringTable.GetStringTable(StringTable.TableData.STHM_NEW_30_007);
                    break;
                case ServerApiResult.WvWAlreadyBoarded:
                    strTitle = StringTable.GetStringTable(StringTable.TableData.STHM_NEW_30_006);
                    strMessage = StringTable.GetStringTable(StringTable.TableData.STHM_NEW_30_007);
                    break;
                default:
                    // Any other result, including Disconnect, gets the generic failure message
                    // that is also used when initialization fails.
                    strTitle = StringTable.GetStringTable(StringTable.TableData.STHM_NEW_30_006);
                    strMessage = StringTable.GetStringTable(StringTable.TableData.STHM_NEW_30_009);
                    break;
            }
            OkWindowExec okDlg = OkWindowExec.Create(
                (bool res) =>
                {

                },
                strTitle,
                strMessage
            );
            ////操作できるまで待つ : Wait until you can operate
            while (okDlg)
            {
                yield return null;
            }
        }
        /// <summary>
        /// 搭乗からの降機実行処理 : Execution process of landing from boarding
        /// </summary>
        /// <param name="dst">降機結果を返す用 : For returning the landing results</param>
        /// <returns></returns>
        public static IEnumerator DeplaningExec(System.Action dst)
        {
            // A null callback is replaced with a no-op, so the final call never throws.
            if (null == dst)
            {
                dst = () => { };
            }
            //ここで設置武器から降りる通信 : Communication off the installation weapon here
            WvWWeapon.WvWWeaponGetOutResponsePacket response = null;
            CommonUtilBase.CreateConnectDialog();
            // The response is saved but never checked; the local get-off below runs whatever the
            // server returned, even after a failed exchange.
            yield return NetManager.inst.ExchangePacket<WvWWeapon.WvWWeaponGetOutResponsePacket>(
                (WvWWeapon.WvWWeaponGetOutResponsePacket res) =>
                {
                    response = res;
                },
                new WvWWeapon.WvWWeaponGetOutRequestPacket()
            );
            // The dialog is removed before the local state changes, so the get-off steps run
            // without it on screen.
            CommonUtilBase.DeleteConnectDialog();
            // 降りる : Get off
            Depianing();
            //降機処理終了 : Disembarking process completed
            dst();
        }
        /// <summary>
        /// 降りる処理 : Get off
        /// </summary>
        public static void Depianing()
        {
            // プレイヤーのメインメニュー表示 : Player's main menu display
            UIManager.inst.MainMenuVisible = true;
            //プレイヤーがのるていた武器の降りる処理 : How to unload a weapon that the player rides on
            PlayerController.inst.boardingWeapon.Deplaning();
            // プレイヤーの降りる処理 : Get off process of player
            PlayerController.inst.Deplaning();
            //プレイヤーのfieldPlayerモードに切り替える : Switch to field player mode of player
            PlayerCamera.inst.Deplaning();
            //降機時メニュー表示 : Menu display when boarding
            MenuIconManagerBase.IconReposition();
            // This reverses BoardingIconState: the emotion shortcut icon is turned back on and the
            // icons are repositioned.
            MenuIconExec.IconOnOff(MenuIconDatas.IconKind.EmotionShortCutOff, true);
            ShortCutManager.m_inst.ChangeDeplaning();
        }
        /// <summary>
        /// 設置武器降機処理 : Of Transfer Installation Weapon
        /// </summary>
        /// <param name="dst">結果 : Result</param>
        private static Coroutine TransferDeplaning(System.Action<WvWWeapon.WvWWeaponGetOutResponsePacket> dst)
        {
            // Same get-out request as DeplaningExec, but the response goes to dst.
            return NetManager.inst.ExchangePacket<WvWWeapon.WvWWeaponGetOutResponsePacket>(
                (WvWWeapon.WvWWeaponGetOutResponsePacket response) =>
                {
                    dst(response);
                },
                new WvWWeapon.WvWWeaponGetOutRequestPacket()
            );
        }
        /// <summary>
        /// 搭乗初期化処理 : Boarding initialization processing
        /// </summary>
        public static void InitBoarding()
        {
            //プレイヤーの降りる処理 : Get off process of player
            PlayerController.inst.Deplaning();
            //プレイヤーのfieldPlayerモードに切り替える : Switch to field player mode of player

            PlayerCamera.inst.Deplaning();
            //ShortCutの武器スキルを表示するように変更
            ShortCutManager.m_inst.ChangeDeplaning();
        }
        /// <summary>
        /// 設置武器搭乗時フィールドプレイヤーと武器同期処理 :  Field player and weapon synchronization processing when mounting the installation weapon
        /// </summary>
        /// <param name="response"></param>
        /// <param name="crewPlayer"></param>
        public static void UpdateBoardingWeaponWhithFieldPlayer(MoveWvWWeaponResponsePacket response, FieldPlayerController crewPlayer)
        {
            // Position updates for seats with no spawned player are dropped.
            FieldPlayerController otherPlayer = SceneManager.fieldPlayerManager.GetFieldPlayerBySeatId(response.mobSeatNumber);
            if (false == otherPlayer)
            {
                return;
            }
            otherPlayer.SetPositionImmediate(
                response.inPos,
                new Vector3(response.inRotX, response.inRotY, 0f)
            );
            // Resetting alive time on each update keeps the weapon from being treated as stale.
            otherPlayer.ResetAliveTime();
            // With no crew player, only the weapon's position is synchronized.
            if (false == crewPlayer)
            {
                return;
            }
            // The local player's own position is not overwritten; it is driven by
            // PlayerController.
            if (true == crewPlayer.isOwnPC)
            {
                return;
            }
            InstallationWeaponController installationWeapon = otherPlayer as InstallationWeaponController;
            if (null != installationWeapon)
            {
                // The crew member is placed at the seat transform but takes the weapon's rotation.
                crewPlayer.transform.position = installationWeapon.seatTrans.position;
                crewPlayer.transform.rotation = installationWeapon.transform.rotation;
                crewPlayer.ResetAliveTime();
                crewPlayer.IsBoarding = true;
            }
        }
        /// <summary>
        /// 搭乗時アイコン状態 ： Icon state when boarding
        /// </summary>
        public static void BoardingIconState()
        {
            // The main menu is hidden and the emotion shortcut icon is turned off before
            // repositioning, so the layout reflects the boarded state.
            UIManager.inst.MainMenuVisible = false;
            MenuIconExec.IconOnOff(MenuIconDatas.IconKind.EmotionShortCutOff, false);
            MenuIconManagerBase.IconReposition();
            //ショートカット 搭乗状態でも表示
            ShortCutManager.m_inst.DispBoardingShortcutChangeButton();
        }
    };

}
