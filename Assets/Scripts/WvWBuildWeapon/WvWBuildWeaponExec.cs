/*
 * Runs the flow for building a WvW weapon. A singleton manager is created and initialised with the
 * object ID, the player's crystal count is fetched from the server, and the build menu is shown
 * until it disappears, after which the manager is destroyed. While the menu is open,
 * BuildConfirmExec checks the selected element's cost against the stored crystals, asks for
 * confirmation, and sends the create request. TransferBuild leaves a modal waiting dialog and two
 * callbacks on the mob manager, which finish boarding when the matching weapon is created.
 */
using UnityEngine;
using System.Collections;

namespace WvWBuildWeapon
{
    public class WvWBuildWeaponExec
    {
        /// <summary>
        /// The steps must run in this order: the manager must exist before Init and the crystal
        /// fetch write to it, and the crystal count must be stored before the menu displays it.
        /// </summary>
        public static IEnumerator BuildExec( int wvwObjID)
        {
            WvWBuildWeaponManager.Create();
            
            WvWBuildWeaponManager.inst.Init(wvwObjID);

            yield return CommonUtilBase.StartCoroutine(UpdatePossessionCrystal());

            yield return CommonUtilBase.StartCoroutine(BuildWeaponMenuExec());

            WvWBuildWeaponManager.Destroy();

            yield break;
        }

        static IEnumerator BuildWeaponMenuExec()
        {
            GameObject objMenu = WvWBuildWeaponMenu.Create();

            // Yields one frame after creating the menu; if creation returned null, this step ends
            // and BuildExec goes straight to destroying the manager.
            yield return null;

            if (objMenu == null) yield break;

            WvWBuildWeaponManager.inst.BuildMenu = objMenu.GetComponent<WvWBuildWeaponMenu>();

            WvWBuildWeaponManager.inst.BuildMenu.UpdateDispPossessionCrystal();

            // The manager stays until the menu is closed (or destroyed after a build).
            while (objMenu != null) yield return null;
        }

        static IEnumerator UpdatePossessionCrystal()
        {
            ChrStatResponsePacket packet = null;

            yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(
                res => { packet = res; }, new ChrStatRequestPacket()
            );

            // Only inHaveMoney from the status response is kept, and BuildConfirmExec compares
            // summon costs against it.
            WvWBuildWeaponManager.inst.PossessionCrystal = packet.inHaveMoney;

            yield break;
        }


        /// <summary>
        /// Needs the manager and its BuildMenu, so it can only run while BuildWeaponMenuExec is
        /// waiting. The menu is shown again on both cancel paths but not after a build, where the
        /// main UI is made visible instead. dst gets OK once confirmation succeeds, whatever the
        /// server answers in TransferBuild.
        /// </summary>
        public static IEnumerator BuildConfirmExec(System.Action<GameConstants.WindowResult> dst, WvWControlObjectMenuElement selectedElement)
        {
            WvWBuildWeaponManager.inst.BuildMenu.gameObject.SetActive(false);

            // The comparison is strict: a cost of 300 with 250 crystals cancels before any window
            // opens, while a cost of 250 with 250 crystals goes on to confirmation.
            if (selectedElement.summon_need_cost > WvWBuildWeaponManager.inst.PossessionCrystal)
            {
                dst(GameConstants.WindowResult.Cancel);
                WvWBuildWeaponManager.inst.BuildMenu.gameObject.SetActive(true);
                yield break;
            }

            bool isOK = false;

            yield return CommonUtilBase.StartCoroutine( BuildConfirmMenuExec(result => { isOK = result; }));
            
            if (!isOK)
            {
                dst(GameConstants.WindowResult.Cancel);
                WvWBuildWeaponManager.inst.BuildMenu.gameObject.SetActive(true);
                yield break;
            }

            yield return CommonUtilBase.StartCoroutine( TransferBuild(selectedElement.id));

            dst(GameConstants.WindowResult.OK);
            UIManager.MainUIVisible = true;
        }


        static IEnumerator BuildConfirmMenuExec(System.Action<bool> dst)
        {
            // A null callback is replaced with a no-op, so the dst calls below need no checks.
            if (dst == null) dst = res => { };

            while (true)
            {
                bool isSelectEnd;
                sbyte select = 0;

                YesNoWindowWithButton yesNoWindowS = YesNoWindowWithButton.CreateWithButton2(result => { select = result; });

                yesNoWindowS.SetMsgLabel(
                    StringTable.GetStringTable(StringTable.TableData.SummonWvWObjInfomaionMsg),
                    StringTable.GetStringTable(StringTable.TableData.SummonWvWObjWarningMsg));

                yesNoWindowS.SetButtonLabel(
                    StringTable.GetStringTable(StringTable.TableData.SummonWvWObjInformationWindowTitle),
                    StringTable.GetStringTable(StringTable.TableData.Decide),
                    StringTable.GetStringTable(StringTable.TableData.SummonWvWObjCancelMsg));

                while (yesNoWindowS != null)
                {
                    yield return null;
                }

                // The result 1 is Decide (the Yes button) and 0 is Cancel (No); the info button is the
                // third choice.
                if (select == 1)
                {
                    dst(true);
                    yield break;
                }

                if (select == 0)
                {
                    dst(false);
                    yield break;
                }

                // Any other select value opens the usage-info window. Closing it with true loops
                // back to a fresh yes/no window, and anything else reports false.
                isSelectEnd = false;

                OkWindowExec windowExec = OkWindowExec.CreateLabelScrollMenu(
                    res => { isSelectEnd = res; },
                    StringTable.GetStringTable(StringTable.TableData.SummonWvWObjUseInfo),
                    StringTable.GetStringTable(StringTable.TableData.SummonWvWObjUseInfoWarning));

                while (windowExec != null)
                {
                    yield return null;
                }

                if (!isSelectEnd)
                {
                    dst(false);
                    yield break;
                }
            }
        }


        public static IEnumerator TransferBuild(int createWeaponID)
        {
            WvWWeapon.WvWWeaponCreateResponsePacket packet = null;

            CommonUtilBase.CreateConnectDialog();

            yield return NetManager.inst.ExchangePacket<WvWWeapon.WvWWeaponCreateResponsePacket>(
                res => { packet = res; }, new WvWWeapon.WvWWeaponCreateRequestPacket(createWeaponID)
            );

            CommonUtilBase.DeleteConnectDialog();

            // On a non-OK result, the error window is awaited and nothing else in the scene is
            // changed.
            if (packet.Result != ServerApiResult.OK)
            {
                yield return CommonUtilBase.StartCoroutine( BuildWeaponErrorExec(packet.Result));
                yield break;
            }

            // From here the code only arms the build. The coroutine returns right after, while
            // invalidGamePlay stays set and the modal dialog stays open until the mob manager
            // calls dstModInfo.
            SceneManager.invalidGamePlay = true;

            WaitingDialog dialog = WaitingDialog.Create(
                StringTable.GetStringTable(StringTable.TableData.WvWInstallationMessage),
                "BUILD  PLEASE.", 0.7f, 4);

            dialog.SetModal();

            // Accepts only the mob whose check value equals the seat number from the response.
            SceneManager.mobManager.createCheckMatch = (controller, check) => {  return (check == packet.MobSeatNo) ;  };


            SceneManager.mobManager.dstModInfo = weapon => {

                // A null weapon skips boarding, but the flag is still cleared and the dialog
                // removed.
                if (weapon != null)
                {
                    InstallationWeapon.InstallationWeaponExec.InitBoarding( weapon, packet.WvWWeaponId, packet.LifeTime);
                }
                SceneManager.invalidGamePlay = false;
                dialog.Destroy();
            };

            UIManager.MainUIVisible = true;
        }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        static IEnumerator BuildWeaponErrorExec(ServerApiResult result)
        {
            string msgLabel = string.Empty;
            string titleLabel = string.Empty;
            OkWindowExec windowExec;

            // Both handled results show the same two strings. Any other result opens the window
            // with an empty message and title.
            if (result == ServerApiResult.WvWWeaponResourceShort)
            {
                msgLabel = StringTable.GetStringTable(StringTable.TableData.USECRYSTALNOTHING);
                titleLabel = StringTable.GetStringTable(StringTable.TableData.USECRYSTALNOTHINGTITLE);
            }

            if (result == ServerApiResult.PossessionsFull)
            {
                msgLabel = StringTable.GetStringTable(StringTable.TableData.USECRYSTALNOTHING);
                titleLabel = StringTable.GetStringTable(StringTable.TableData.USECRYSTALNOTHINGTITLE);
            }

            windowExec = OkWindowExec.Create( res => { return; }, msgLabel, titleLabel);

            while (windowExec != null)
            {
                yield return null;
            }
        }

    }
}
