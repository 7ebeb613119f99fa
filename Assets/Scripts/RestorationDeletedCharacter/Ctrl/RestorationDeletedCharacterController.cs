/*
 * Runs the flow for restoring a deleted character with an item. It fetches the deleted-character
 * list from the server, checks whether a restore is possible, and then shows a paged list window
 * with an avatar preview. Create builds a host GameObject and stores the close callback and the
 * item id, and Unity then runs Start as a coroutine. Picking a bar updates selectBar and the
 * preview, and OK opens a yes/no window. Yes sends the resurrection request with the selected
 * bar's player number and the item id. Close reports whether the restore succeeded through OnClose
 * and destroys the window and the host object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RestorationDeletedCharacter.UI;

namespace RestorationDeletedCharacter.Ctrl
{
    public class RestorationDeletedCharacterController : MonoBehaviour
    {
        /// <summary>
        /// Bar prefab path passed to CreateAndSetBar when the list window is set up.
        /// </summary>
        private readonly string BAR_PREFAB_PATH = "Prefabs/CommonUi/02_WindowAvataResult/CuiAvatarResultCharaSelectBar";
        /// <summary>
        /// Loaded in CheckStartRestorationProcess, and its root must carry both a YesNoExec and a
        /// CharacterSelectBar, since both are fetched from it.
        /// </summary>
        private readonly string CONFIRM_WINDOW_PATH = "Edit/RestorationDeletedCharacterWindow/Prefabs/CuiAvatarResultAlertWindow";
        /// <summary>
        /// Bars per page, used by OnChangePage to find a page's first entry. It must match the
        /// literal 10 passed to CreateAndSetBar and CalcMaxPage, or pages and bars fall out of
        /// step.
        /// </summary>
        private const int BAR_NUM_MAX = 10;

        private RestorationDeletedCharacter.UI.RestorationDeletedCharacterWindow ui;
        /// <summary>
        /// Set from the list response in Start, and each bar's BarNo is an index into this array.
        /// </summary>
        private DeleteChrListResponse.DeleteCharacterInfo[] deletedCharaInfoArray;

        /// <summary>
        /// The currently highlighted bar. Its BarNo picks the entry to preview and confirm, and its
        /// PlayerNo goes into the resurrection request.
        /// </summary>
        private CharacterSelectBar selectBar;
        /// <summary>
        /// Pooled bars reused on every page, replaced by the list handed back from CreateAndSetBar.
        /// </summary>
        private List<CharacterSelectBar> deleteCharaSelectBarList = new List<CharacterSelectBar>();
        
        /// <summary>
        /// Write-only from outside, it is read only when the resurrection request is built.
        /// </summary>
        public long SelectItemUniqueId { private get; set; }

        /// <summary>
        /// The empty default delegate lets Close invoke the event without a null check.
        /// </summary>
        public event Action<bool> OnClose = delegate { };

        /// <summary>
        /// The caller gets the component at once, while Start, and with it the network call, runs
        /// later under Unity.
        /// </summary>
        public static RestorationDeletedCharacterController Create(Action<bool> onClose, long itemUid)
        {
            GameObject basePrefab = new GameObject();
            RestorationDeletedCharacterController restorationDeletedCharacterController = basePrefab.AddComponent<RestorationDeletedCharacterController>();
            restorationDeletedCharacterController.OnClose += onClose;
            restorationDeletedCharacterController.SelectItemUniqueId = itemUid;

            return restorationDeletedCharacterController;
        }

        /// <summary>
        /// The connect dialog covers the list exchange. CanUseItem calls back synchronously, so
        /// errorMsg is already set when it is tested. On error, an OK window is shown and the
        /// controller closes with false once that window is gone.
        /// </summary>
        private IEnumerator Start()
        {
            DeleteChrListResponse deletedChararesponse = null;
            CommonUtilBase.CreateConnectDialog();
            // Stores the response both in a local for the usability check and in the field for
            // building the bars.
            yield return NetManager.inst.ExchangePacket<DeleteChrListResponse>(new Action<DeleteChrListResponse>(response =>
            {
                deletedChararesponse = response;
                this.deletedCharaInfoArray = response.characterInfo;
            }), new DeleteChrListRequest());
            CommonUtilBase.DeleteConnectDialog();

            string errorMsg = null;
            this.CanUseItem(new Action<string>(res =>
            {
                errorMsg = res;
            }), deletedChararesponse);

            if (string.IsNullOrEmpty(errorMsg))
            {
                this.SetupRestorationCharaWindow();
                yield break;
            }

            OkWindowExec okWindow = OkWindowExec.Create(new Action<bool>(result => { }), StringTable.GetStringTable((StringTable.TableData)5586), errorMsg);
            okWindow.SetButtonLabelText(StringTable.GetStringTable((StringTable.TableData)10));
            // `!okWindow` becomes true once the window object is destroyed, through
            // UnityEngine.Object's overloaded bool conversion.
            yield return new WaitUntil(() => !okWindow);
            this.Close(false);
        }

        /// <summary>
        /// Passes null when restoring is allowed, and otherwise a message. An empty deleted list is
        /// checked before free slots. For example, characterMax 5 and characterEnableNum 5 give
        /// freeSlots 0 and the second message.
        /// </summary>
        private void CanUseItem(Action<string> result, DeleteChrListResponse response)
        {
            int freeSlots = response.characterMax - response.characterEnableNum;
            if (response.characterNum <= 0)
            {
                result(StringTable.GetStringTable((StringTable.TableData)5579));
                return;
            }

            if (freeSlots <= 0)
            {
                result(StringTable.GetStringTable((StringTable.TableData)5578));
                return;
            }
            // okay
            result(null);
        }

        private void SetupRestorationCharaWindow()
        {
            this.ui = RestorationDeletedCharacter.UI.RestorationDeletedCharacterWindow.Create();

            // Creates 10 bars with no per-bar setup, and keeps the list of created bars for
            // paging.
            this.ui.ScrollBarPanel.CreateAndSetBar<CharacterSelectBar>((CharacterSelectBar bar, int index) =>
            {
            }, (List<CharacterSelectBar> list) =>
            {
                this.deleteCharaSelectBarList = list;
            }, 10, this.BAR_PREFAB_PATH);

            // ページの総数を取得する
            BarPageControl barPageController = this.ui.BarPageController;
            // Pages are counted from the number of deleted entries at 10 per page, and the view
            // starts on page 1.
            barPageController.CalcMaxPage(this.deletedCharaInfoArray.Length, 10);
            barPageController.NowPage = 1;
            // 選択キャラも初期化しておく
            selectBar = this.deleteCharaSelectBarList[0];

            this.UpdateBar(0);

            this.ui.ScrollBarPanel.ScrollReset();
            this.ui.SetFocusComponent();

            this.ui.OnOkButtonClick += () =>
            {
                this.CheckStartRestorationProcess();
            };
            this.ui.OnCancelButtonClick += () =>
            {
                this.Close(false);
            };

            // バーのタッチ処理を設定しておく
            this.ui.ScrollBarPanel.BarClickFunc = new Action<GameObject>(this.OnCharacterBarClick);
            barPageController.UpdateFunc = new Action<int>(this.OnChangePage);

            this.ui.TitleLabel = StringTable.GetStringTable((StringTable.TableData)5580);
            this.ui.PreviewTitleLabel = StringTable.GetStringTable((StringTable.TableData)5582);
            this.ui.ListDescriptionLabel = StringTable.GetStringTable((StringTable.TableData)5581);
            this.ui.OkButtonLabel = StringTable.GetStringTable((StringTable.TableData)5583);
            this.ui.CancelButtonLabel = StringTable.GetStringTable((StringTable.TableData)2);
        }

        /// 選択されたキャラバーのアバターのプレビューを生成する
        private void OnCharacterBarClick(GameObject barObject)
        {
            // Clicks are ignored while the current preview model is still loading, and a click on
            // the bar already selected does nothing.
            if (!this.ui.AvatarPreviewer.ModelLoadEnd)
            {
                return;
            }
            CharacterSelectBar bar = barObject.GetComponent<CharacterSelectBar>();
            if (bar.BarNo == this.selectBar.BarNo)
            {
                return;
            }
            this.SelectCharaBar(bar);
        }

        //// 選択しているバーを非選択での表示にしてから引数のバーを選択した表示にする
        private void SelectCharaBar(CharacterSelectBar charaBar)
        {
            // まずは前に選択していた人
            this.selectBar.NotSelect();
            charaBar.Select();
            this.selectBar = charaBar;
            // The old preview is ended before the new one starts, so only the chosen entry is
            // shown.
            this.ui.AvatarPreviewer.PreviewEnd();
            this.ui.AvatarPreviewer.PreviewStart(new AvatarDisplay(ref this.deletedCharaInfoArray[charaBar.BarNo]));
        }

        //// ページが変わったときに何番からバー表示を行うか
        private void OnChangePage(int page)
        {
            // The page number is 1-based, for example page 3 gives index 2 and then entry 20.
            int index = page - 1;
            // 1ページ目なら0 2ページ目なら10　3ページ目なら20
            index *= RestorationDeletedCharacterController.BAR_NUM_MAX;
            this.UpdateBar(index);
        }

        // バーの情報を更新する
        private void UpdateBar(int index)
        {
            // バーの番号
            int barIdx = 0;
            // 削除済みデータの番号
            int charaIdx = index;
            // Bar i shows entry index+i, and bars past the end of the array are hidden. With 23
            // entries on page 3, bars 0–2 show entries 20–22 and bars 3–9 are hidden. Afterwards
            // the first bar is selected, which loads its preview.
            while (barIdx < this.deleteCharaSelectBarList.Count)
            {
                // 数字が大きくなるごとに下にいたバーを取得していく
                CharacterSelectBar bar = this.deleteCharaSelectBarList[barIdx];
                if (charaIdx < this.deletedCharaInfoArray.Length)
                {
                    // 非表示にしていたらここで表示させる
                    bar.gameObject.SetActive(true);
                    bar.SetInfo(ref this.deletedCharaInfoArray[charaIdx]);
                    bar.BarNo = charaIdx;
                }
                else
                {
                    // 非表示にする
                    bar.gameObject.SetActive(false);
                }
                barIdx++;
                charaIdx++;
            }
            // ページが動いたらスクロールを最初の状態に戻しておく
            this.ui.ScrollBarPanel.ScrollReset();
            // 1番目のバーを選択した状態にする
            this.SelectCharaBar(this.deleteCharaSelectBarList[0]);
        }

        private void CheckStartRestorationProcess()
        {
            // Hides the list while the confirmation is up, and No shows it again.
            this.ui.gameObject.SetActive(false);
            GameObject confirmWindow = UnityEngine.Object.Instantiate(Resources.Load(this.CONFIRM_WINDOW_PATH)) as GameObject;
            confirmWindow.transform.SetParent(GameSystemBase.UIRoot.transform, false);
            YesNoExec yesNoExec = confirmWindow.GetComponent<YesNoExec>();
            yesNoExec.SetLabel(StringTable.GetStringTable((StringTable.TableData)5584), StringTable.GetStringTable((StringTable.TableData)5585), StringTable.GetStringTable((StringTable.TableData)11), StringTable.GetStringTable((StringTable.TableData)12));
            CharacterSelectBar charaBar = confirmWindow.GetComponent<CharacterSelectBar>();
            // The confirmation shows the same entry as the selected bar.
            charaBar.SetInfo(ref this.deletedCharaInfoArray[selectBar.BarNo]);
            yesNoExec.yes_noFlag = new Action<bool>(result =>
            {
                if (result)
                {
                    this.StartRestorationProcess();
                }
                else
                {
                    this.ui.gameObject.SetActive(true);
                }
            });
        }

        private void StartRestorationProcess()
        {
            this.StartCoroutine(this.StartRestorationProcessInternal());
        }

        private IEnumerator StartRestorationProcessInternal()
        {
            // Keeps this starting value unless the response callback assigns the server's result.
            ServerApiResult result = (ServerApiResult)1;
            CommonUtilBase.CreateConnectDialog();
            yield return NetManager.inst.ExchangePacket<DeleteChrResurrectionResponse>(new Action<DeleteChrResurrectionResponse>(response =>
            {
                result = response.Result;
            }), new DeleteChrResurrectionRequest(this.selectBar.PlayerNo, this.SelectItemUniqueId));
            CommonUtilBase.DeleteConnectDialog();

            yield return null;

            // Any result other than Sucsess leads to the failure dialog.
            if (result == ServerApiResult.Sucsess)
            {
                this.CreateSuccessDialog();
            }
            else
            {
                this.CreateFailedDialog();
            }
        }

        private void CreateSuccessDialog()
        {
            OkWindowExec okWindowExec = OkWindowExec.Create(new Action<bool>(res =>
            {
                // The only path that closes with true, after the player dismisses the success
                // dialog.
                this.Close(true);
            }), StringTable.GetStringTable((StringTable.TableData)5584), StringTable.GetStringTable((StringTable.TableData)5588));
        }

        private void CreateFailedDialog()
        {
            OkWindowExec okWindowExec = OkWindowExec.Create(new Action<bool>(res =>
            {
                this.Close(false);
            }), StringTable.GetStringTable((StringTable.TableData)5586), StringTable.GetStringTable((StringTable.TableData)5587));
        }

        /// <summary>
        /// OnClose runs before anything is destroyed. ui is still null if Start closed before
        /// building the window, so only the host object is destroyed then.
        /// </summary>
        private void Close(bool isDo)
        {
            this.OnClose(isDo);
            if (this.ui != null)
            {
                UnityEngine.Object.Destroy(this.ui.gameObject);
            }
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }
}
