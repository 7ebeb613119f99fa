/*
 * Shows a two-pane menu for picking avatars from the bag list or the warehouse list and depositing
 * them in the avatar warehouse. The left pane pages a fixed pool of MAX_BAR bars over itemList and
 * skips entries that are already selected. Clicking a left bar, after an optional detail window
 * confirms, records the item in the selection list for the current source and adds a copy bar to
 * the right pane. Clicking a right bar removes the item again. Button clicks go through
 * OnChildClick and ClickTask by GameObject name, and isTask blocks re-entry until each handler
 * clears it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace AvatarWareHouse
{
    /// <summary> 預け入れメニュー </summary>
    public class AvatarWarehouseDepositMenu : UiPanelControl
    {
        #region UI

        [SerializeField] private UILabel leftTitleLable;
        [SerializeField] private UILabel rightTitleLabel;
        [SerializeField] private UILabel confirmTextLabel;
        [SerializeField] private UILabel listChangeTextLabel;
        [SerializeField] private UILabel listChangeButtonLabel;
        [SerializeField] private UILabel filterTextLabel;
        [SerializeField] private UILabel filterButtonLabel;
        [SerializeField] private UILabel detailOpenTextLabel;
        [SerializeField] private UILabel selectNumTextLabel;
        [SerializeField] private UILabel selectNumLabel;
        [SerializeField] private UILabel avatarWarehouseCapacityTextLabel;
        [SerializeField] private UILabel avatarWarehouseCapacityLabel;
        [SerializeField] private UILabel okButtonLabel;
        [SerializeField] private UILabel closeButtonLabel;

        [SerializeField] private GameObject closeButton;
        [SerializeField] private GameObject okButton;
        [SerializeField] private GameObject checkBoxButton;
        [SerializeField] private GameObject listChangeButton;
        [SerializeField] private GameObject filterBbutton;

        /// <summary>
        /// The left panel holds the reusable page bars, and the right panel gets one new bar per
        /// selected item.
        /// </summary>
        [SerializeField] private ScrollBarPanel_lambda scroll_bar_Panel_Left;
        [SerializeField] private ScrollBarPanel_lambda scroll_bar_Panel_Right;
        [SerializeField] private BarPageControl barPage_control;

        [SerializeField] private GameObject leftArrow;
        [SerializeField] private GameObject rightArrow;

        #endregion

        /// <summary>
        /// Grid focus navigation is built once in SetFocus and rebuilt by UpdateFocusObj whenever
        /// the right-pane bars change.
        /// </summary>
        private UIFocusableComponent focus;

        /// <summary> 作成 </summary>
        public static GameObject Create()
        {
            // Only instantiates the prefab under the UI root; the setup in Start runs later
            // through Unity's lifecycle.
            var window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "AvatarWarehouse/AvatarWarehouseDepositMenu");
            return window;
        }

        /// <summary>
        /// Re-entry guard shared by bar clicks, button clicks and the back key; every path that
        /// sets it must clear it or all input stays blocked.
        /// </summary>
        private bool isTask;
        private AvatarWarehouseManager.FilterData filterData;
        private AvatarWarehouseManager.AvatarListType listType;
        /// <summary>
        /// The list now on display (bag or warehouse, possibly filtered); it is replaced wholesale
        /// on list switch, filter and deposit.
        /// </summary>
        private InventoryListResponsePacket.Bag[] itemList;
        /// <summary>
        /// Selections are kept per source list, but both count together for capacity and the OK
        /// button, and both persist across list switches, so one deposit can mix them.
        /// </summary>
        private List<InventoryListResponsePacket.Bag> selectedBagList;
        private List<InventoryListResponsePacket.Bag> selectedWarehouseList;

        /// <summary>
        /// Fixed pool of MAX_BAR left-pane bars, filled by the CreateBarList callback; their
        /// contents are rewritten per page rather than recreated.
        /// </summary>
        private List<ItemBarBase> BarList;
        private List<ItemBarBase> selectedBarList;

        /// <summary>
        /// Bars per left page; the page count comes from CalcMaxPage(unselected count, MAX_BAR).
        /// </summary>
        private static readonly int MAX_BAR = 10;
        private static readonly string BarPrefabPath = "AvatarWarEhouse/AvatarWareHouseBar";

        /// <summary>
        /// When true, a left-bar click opens the detail window first; checkBoxMark is always shown
        /// as the inverse of this flag.
        /// </summary>
        private bool isDetailOpen = false;
        [SerializeField] private UISprite checkBoxMark;

        /// <summary> 初期化 </summary>
        private void Start()
        {
            this.filterData = new AvatarWarehouseManager.FilterData();

            // Must run before SetText, because SetText reads selectedBagList and
            // selectedWarehouseList, which InitBarLists creates at its end; the other order throws
            // a NullReferenceException.
            InitBarLists();

            SetText();

            this.listType = AvatarWarehouseManager.AvatarListType.Bag;
            // The first fetch passes no filter; later fetches pass filterData.
            this.itemList = AvatarWarehouseManager.Instance.GetAvatarList(this.listType);

            barPage_control.NowPage = 1;
            // Page changes refresh only the left pane; the right pane does not depend on the page.
            this.barPage_control.UpdateFunc = (_) =>
            {
                this.UpdateBarList();
            };

            UpdateListChangeText();

            // With nothing selected yet, the unselected count equals itemList.Length.
            barPage_control.CalcMaxPage(UnselectedBarNum(), MAX_BAR);
            this.UpdateBar();
            // The focus list reads BarList and the page arrows, so it is built after the bars
            // exist.
            SetFocus();

            this.isDetailOpen = false;
            this.checkBoxMark.enabled = !this.isDetailOpen;
            CheckDispDrawerButton();
        }

        /// <summary> テキストの設定 </summary>
        private void SetText()
        {
            this.leftTitleLable.text = StringTable.GetStringTable(StringTable.TableData.AvatarWarehouseDepositMenu_Label_All);
            this.rightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.AvatarWarehouseDepositMenu_Label_Selected);
            this.selectNumTextLabel.text = StringTable.GetStringTable(StringTable.TableData.AvatarWarehouseDepositMenu_Label_SelectNum);
            this.avatarWarehouseCapacityTextLabel.text = StringTable.GetStringTable(StringTable.TableData.AvatarWarehouseDepositMenu_Label_DepositNum);
            this.confirmTextLabel.text = StringTable.GetStringTable(StringTable.TableData.AvatarWarehouseDepositMenu_Text_Confirm);
            this.listChangeTextLabel.text = StringTable.GetStringTable(StringTable.TableData.AvatarWarehouseDepositMenu_Button_ListChange);
            this.filterTextLabel.text = StringTable.GetStringTable(StringTable.TableData.AvatarWarehouseDepositMenu_Button_Filter);
            this.detailOpenTextLabel.text = StringTable.GetStringTable(StringTable.TableData.AvatarWarehouseDepositMenu_Toggle_DetailOpen);
            // Also refreshes the labels whose text depends on state: list type, filter, selected
            // count and capacity.
            UpdateListChangeText();
            UpdateFilterButtonText();
            UpdateSelectedAvatarNumText();
            UpdateAvatarWarehouseFramaStatus();

            this.okButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.AvatarWarehouseDepositMenu_Button_Preserve);
            this.closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.AvatarWarehouseDepositMenu_Button_Close);
        }

        /// <summary> リストチェンジボタンのテキスト更新 </summary>
        private void UpdateListChangeText()
        {
            this.listChangeButtonLabel.text = (this.listType == AvatarWarehouseManager.AvatarListType.Bag)
                ? StringTable.GetStringTable(StringTable.TableData.AvatarWarehouseDepositMenu_Button_ListChangeTagBag)
                : StringTable.GetStringTable(StringTable.TableData.AvatarWarehouseDepositMenu_Button_ListChangeTagWarehouse);
        }

        /// <summary> 絞込みボタンのテキスト更新 </summary>
        private void UpdateFilterButtonText()
        {
            this.filterButtonLabel.text = (this.filterData.IsFiler)
                ? StringTable.GetStringTable(StringTable.TableData.AvatarWarehouseDepositMenu_Button_FilterTagOn)
                : StringTable.GetStringTable(StringTable.TableData.AvatarWarehouseDepositMenu_Button_FilterTagOff);
        }

        /// <summary> 選択中アバター件数とそのTextの更新 </summary>
        private void UpdateSelectedAvatarNumText()
        {
            // Counts selections from both source lists together.
            var selectedNum = selectedBagList.Count + selectedWarehouseList.Count;
            this.selectNumLabel.text = selectedNum.ToString();

            // Example: with 95 used and a maximum of 100, 5 selections give 100 ≤ 100 and stay
            // white, while 6 turn both labels red; this only colors the labels and does not
            // disable the OK button.
            if (AvatarWarehouseManager.Instance.AvatarWarehouseUseFrame + selectedNum <= AvatarWarehouseManager.Instance.AvatarWarehouseMaxFrame)
            {
                this.selectNumLabel.color = Color.white;
                this.selectNumTextLabel.color = Color.white;
            }
            else
            {
                this.selectNumLabel.color = Color.red;
                this.selectNumTextLabel.color = Color.red;
            }
        }

        /// <summary> アバター倉庫所持数の表示更新 </summary>
        private void UpdateAvatarWarehouseFramaStatus()
        {
            // Builds "used", a separator string fetched from Module.gwl, and then "max".
            this.avatarWarehouseCapacityLabel.text = AvatarWarehouseManager.Instance.AvatarWarehouseUseFrame.ToString() + Module.gwl<string>(3204550023u) + AvatarWarehouseManager.Instance.AvatarWarehouseMaxFrame.ToString();
        }

        /// <summary> 引き出しボタンの表示 </summary>
        private void CheckDispDrawerButton()
        {
            // The OK button is visible only while at least one item is selected across both lists.
            if (selectedBagList.Count + selectedWarehouseList.Count > 0)
            {
                this.okButton.SetActive(true);
            }
            else
            {
                this.okButton.SetActive(false);
            }
        }

        /// <summary> Barのリスト初期化 </summary>
        private void InitBarLists()
        {
            this.BarList = new List<ItemBarBase>();
            this.selectedBarList = new List<ItemBarBase>();

            this.scroll_bar_Panel_Left.BarClickFunc = (bar) =>
            {
                if (isTask) return;
                var script = bar.GetComponent<ItemBarBase>();
                if (script == null) return;
                // Emark and KeySprite are set in UpdateBarList for equipped and locked items, so
                // those bars cannot be selected.
                if (script.Emark.enabled) return;
                if (script.KeySprite.enabled) return;
                // isTask is cleared again right after the coroutine starts, so it holds only until
                // ClickBar first yields or finishes.
                isTask = true;
                // Runs on the manager because ClickBar deactivates this GameObject, and Unity
                // stops coroutines owned by a deactivated object.
                AvatarWarehouseManager.Instance.StartCoroutine(ClickBar(script));
                isTask = false;
            };
            this.scroll_bar_Panel_Right.BarClickFunc = (bar) =>
            {
                if (isTask) return;
                var script = bar.GetComponent<ItemBarBase>();
                if (script == null) return;
                // The right-pane handler is synchronous, so isTask brackets the whole removal.
                isTask = true;
                ClickSelectedBar(script);
                isTask = false;
            };
            CreateBarList();

            selectedBagList = new List<InventoryListResponsePacket.Bag>();
            selectedWarehouseList = new List<InventoryListResponsePacket.Bag>();
        }

        /// <summary> Bar作成 </summary>
        private void CreateBarList()
        {
            // Each pooled bar gets UIDragPanelContents bound to the left draggable panel so that
            // dragging a bar scrolls the panel; the second callback hands the created list to
            // BarList.
            this.scroll_bar_Panel_Left.CreateAndSetBar<ItemBarBase>((bar, idx) =>
            {
                var content = bar.gameObject.AddComponent<UIDragPanelContents>();
                content.draggablePanel = this.scroll_bar_Panel_Left.draggablePanel;
            },
            (_list) =>
            {
                this.BarList = _list;
            }, MAX_BAR, BarPrefabPath);
        }

        /// <summary> 選択済みBar作成 </summary>
        private ItemBarBase CreateSelectedBar()
        {
            // Uses the same prefab as the left bars, parented under the right pane's BarRoot.
            var selectBarObj = CommonApiBase.CreateUi(scroll_bar_Panel_Right.BarRoot.gameObject, null, BarPrefabPath, true);

            return selectBarObj.GetComponent<ItemBarBase>();
        }

        /// <summary> Barをクリック </summary>
        /// <param name="bar"></param>
        private IEnumerator ClickBar(ItemBarBase bar)
        {
            if (this.isDetailOpen)
            {
                bool isOK = false;
                // Hides the menu and polls every frame until the detail window is destroyed;
                // Unity's null check turns true for a destroyed object. isOK holds the window's
                // answer, and a cancel leaves the selection unchanged.
                this.gameObject.SetActive(false);
                var detailWindow = AvatarWarehouseDetailMenu.Create();
                detailWindow.SetItemInfo(bar.ItemInfo, (res) =>
                {
                    isOK = res;
                });
                while (detailWindow != null)
                {
                    yield return null;
                }
                this.gameObject.SetActive(true);

                if (!isOK)
                {
                    isTask = false;
                    yield break;
                }
            }

            // Picks the list by the current listType, so each item is recorded under the list it
            // came from.
            var selectedList = listType == AvatarWarehouseManager.AvatarListType.Bag
                ? selectedBagList
                : selectedWarehouseList;

            // Prevents a duplicate copy bar; this check uses the list's default equality on Bag,
            // while UpdateBarList matches by itemUniqueNo.
            if (!selectedList.Contains(bar.ItemInfo))
            {
                selectedList.Add(bar.ItemInfo);
                var selectedBar = CreateSelectedBar();
                selectedBar.SetItem(bar.ItemInfo);
                // The copy never shows the equipped mark.
                selectedBar.Emark.enabled = false;
                UIDragPanelContents content = selectedBar.gameObject.AddComponent<UIDragPanelContents>();
                content.draggablePanel = scroll_bar_Panel_Right.draggablePanel;
                scroll_bar_Panel_Right.AddBar(selectedBar.gameObject);
                // Sets local z to 0 after AddBar has placed the bar, and keeps the x and y that
                // AddBar set.
                var clankPos = content.transform.localPosition;
                clankPos.z = 0;
                content.transform.localPosition = clankPos;

                // Example: 21 unselected items give 3 pages; selecting one leaves 20, so 2 pages,
                // and a view on page 3 is clamped to page 2.
                this.barPage_control.CalcMaxPage(UnselectedBarNum(), MAX_BAR);
                if (this.barPage_control.NowPage > this.barPage_control.MaxPage)
                {
                    this.barPage_control.NowPage = this.barPage_control.MaxPage;
                }
                UpdateBar();
                UpdateSelectedAvatarNumText();
                CheckDispDrawerButton();
                UpdateFocusObj();
            }
            // Reached both on the direct path and after a confirmed detail window.
            isTask = false;
        }

        /// <summary> 選択済みBarをクチックしたときに引き取り対象から外す処理 </summary>
        private void ClickSelectedBar(ItemBarBase selectedBar)
        {
            // The bar does not record its source list, so the item is removed from both lists;
            // Remove on the list that lacks it does nothing.
            selectedBagList.Remove(selectedBar.ItemInfo);
            selectedWarehouseList.Remove(selectedBar.ItemInfo);
            selectedBarList.Remove(selectedBar);
            scroll_bar_Panel_Right.DestroyBar(selectedBar.gameObject);

            // The unselected count only rises here, so the current page needs no clamping.
            this.barPage_control.CalcMaxPage(UnselectedBarNum(), MAX_BAR);
            UpdateSelectedAvatarNumText();
            CheckDispDrawerButton();
            UpdateFocusObj();
            // UpdateBar runs last so the released item shows again on the left.
            UpdateBar();
        }

        /// <summary> 選択済みBarリストをクリア </summary>
        private void ResetSelectedBarList()
        {
            // Used after a deposit; the caller updates the count labels itself.
            selectedBagList.Clear();
            selectedWarehouseList.Clear();
            selectedBarList.Clear();
            scroll_bar_Panel_Right.AllBarDestroy();
            CheckDispDrawerButton();
        }

        /// <summary> Bar更新 </summary>
        private void UpdateBar()
        {
            UpdateBarList();
            UpdateSelectedBarList();
        }

        /// <summary> Barリストの更新 </summary>
        private void UpdateBarList()
        {
            // barCnt indexes itemList and deleteOffset counts the selected items passed. maxBar is
            // the number of unselected items that come before the current page. When an item is
            // skipped, i-- keeps the same bar slot for the next item. Example: on page index 1
            // with 25 items where item 3 is selected, items 0–10 are skipped (10 unselected plus 1
            // selected), and bars 0–9 show items 11–20.
            int barCnt = 0;
            int deleteOffset = 0;
            var maxBar = this.barPage_control.NowPageAsIdx * MAX_BAR;
            bool isLock, isEquip;
            int i;

            if (itemList.Length > 0)
            {
                // Scrolls back to the top before the pool is refilled.
                scroll_bar_Panel_Left.ScrollReset();

                for (i = 0; i < BarList.Count; i++)
                {
                    // Once the items run out, the remaining bars are hidden; if every item is
                    // selected, all bars end up hidden.
                    if (barCnt >= itemList.Length)
                    {
                        this.BarList[i].gameObject.SetActive(false);
                        continue;
                    }
                    if (selectedBagList.Exists(bag => { return bag.itemUniqueNo == itemList[barCnt].itemUniqueNo; }) || selectedWarehouseList.Exists(bag => { return bag.itemUniqueNo == itemList[barCnt].itemUniqueNo; }))
                    {
                        deleteOffset++;
                        barCnt++;
                        i--;
                        continue;
                    }
                    // Skips unselected items that belong to earlier pages.
                    if (maxBar > barCnt - deleteOffset)
                    {
                        barCnt++;
                        i--;
                        continue;
                    }
                    var bar = BarList[i];
                    bar.gameObject.SetActive(true);
                    bar.SetItem(itemList[barCnt]);
                    bar.IsNoneBar = false;
                    isLock = itemList[barCnt].locked;
                    isEquip = AvatarWarehouseManager.Instance.CheckEquip(itemList[barCnt].itemUniqueNo);
                    bar.Emark.enabled = isEquip;
                    bar.KeySprite.enabled = isLock;
                    bar.NormalMode();
                    // Locked, equipped, or isDeposit == 0 items are darkened; isDeposit is read by
                    // casting itemElement to ItemElementBase.
                    if (isLock || isEquip || ((ItemElementBase)this.itemList[barCnt].itemElement).isDeposit == 0)
                    {
                        bar.ChangeDark();
                    }
                    else
                    {
                        bar.ChangeNormal();
                    }
                    barCnt++;
                }
            }
            else
            {
                // An empty list shows one no-item bar and hides the rest.
                this.BarList[0].gameObject.SetActive(true);
                this.BarList[0].NoItemMode();
                for (i = 1; i < BarList.Count; i++)
                {
                    this.BarList[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary> 選択済みのBarリストの更新 </summary>
        private void UpdateSelectedBarList()
        {
            this.scroll_bar_Panel_Right.ScrollReset();
            // With more than 4 selections, scrollValue 1.0 moves the right pane to its far end.
            if (this.selectedBagList.Count + this.selectedWarehouseList.Count > 4)
            {
                this.scroll_bar_Panel_Right.ScrollBar.scrollValue = 1.0f;
            }
        }

        /// <summary> 選ばれていないBarの総数 </summary>
        private int UnselectedBarNum()
        {
            var selectedBarNum = 0;
            // Example: 25 items with 3 of them in either selection list returns 22; membership
            // uses Contains, as in ClickBar.
            for (int i = 0; i < itemList.Length; i++)
            {
                if (selectedBagList.Contains(itemList[i]) || selectedWarehouseList.Contains(itemList[i]))
                {
                    selectedBarNum++;
                }
            }
            return itemList.Length - selectedBarNum;
        }

        public override void OnChildClick(GameObject component)
        {
            // Sets the guard before dispatching; each handler in ClickTask clears it, or removes
            // the menu in the close case.
            if (isTask) return;
            isTask = true;
            StartCoroutine(ClickTask(component));
        }

        private IEnumerator ClickTask(GameObject component)
        {
            // The cases match child GameObject names in the prefab: ReceiptButton deposits,
            // SortButton filters, ReadyListButton switches lists, and DetailDrawerButton toggles
            // the detail check box.
            switch (component.name)
            {
                case "CloseButton":
                    ClickCloseButton();
                    break;
                case "ReceiptButton":
                    // Nested on the manager because these handlers deactivate this object while
                    // they wait.
                    yield return AvatarWarehouseManager.Instance.StartCoroutine(ClickOKButton());
                    break;
                case "SortButton":
                    yield return AvatarWarehouseManager.Instance.StartCoroutine(ClickFilterButton());
                    break;
                case "ReadyListButton":
                    ClickListChangeButton();
                    break;
                case "DetailDrawerButton":
                    ClickCheckBox();
                    break;
            }
        }

        /// <summary> 閉じるボタンを押したときの処理 </summary>
        private void ClickCloseButton()
        {
            Destroy(gameObject);
        }

        /// <summary> アバター倉庫に預けるボタンを押したときの処理 </summary>
        private IEnumerator ClickOKButton()
        {
            // Hidden during the deposit and shown again in the callback. The selection arrays are
            // copied with ToArray when the call is made, so the callback may clear the lists
            // afterwards.
            this.gameObject.SetActive(false);
            yield return AvatarWarehouseManager.Instance.StartCoroutine(AvatarWarehouseManager.Instance.DepositAvatarWarehouse(() =>
            {
                this.gameObject.SetActive(true);
                this.itemList = null;
                this.itemList = AvatarWarehouseManager.Instance.GetAvatarList(this.listType, this.filterData);
                // The selections are cleared before CalcMaxPage, so the new page count covers the
                // whole reloaded list.
                ResetSelectedBarList();
                barPage_control.CalcMaxPage(UnselectedBarNum(), MAX_BAR);
                UpdateBar();
                UpdateSelectedAvatarNumText();
                UpdateAvatarWarehouseFramaStatus();
                isTask = false;
            },
            selectedBagList.ToArray(), selectedWarehouseList.ToArray()));
        }

        /// <summary> 絞込みボタンを押したときの処理 </summary>
        private IEnumerator ClickFilterButton()
        {
            this.gameObject.SetActive(false);
            yield return AvatarWarehouseManager.Instance.StartCoroutine(AvatarWarehouseManager.Instance.FilterMenuTask((filterData, res) =>
            {
                this.gameObject.SetActive(true);

                // A cancel only shows the menu again and keeps the old filter and list.
                if (!res)
                {
                    isTask = false;
                    return;
                }
                else
                {
                    this.filterData = filterData;
                    this.itemList = AvatarWarehouseManager.Instance.GetAvatarList(this.listType, filterData);
                    // Returns to page 1, since the filtered list can be shorter than the current
                    // page.
                    this.barPage_control.NowPage = 1;
                    this.barPage_control.CalcMaxPage(UnselectedBarNum(), MAX_BAR);
                    this.UpdateBarList();
                    isTask = false;
                    UpdateListChangeText();
                    UpdateFilterButtonText();
                }
            }, this.filterData));
        }

        /// <summary> リストの切り替えを行う </summary>
        private void ClickListChangeButton()
        {
            // Switching keeps both selection lists, so items taken from the other list stay in the
            // right pane.
            this.listType = this.listType == AvatarWarehouseManager.AvatarListType.Bag
                ? AvatarWarehouseManager.AvatarListType.Warehouse
                : AvatarWarehouseManager.AvatarListType.Bag;

            // The new list is fetched with the current filter applied.
            this.itemList = AvatarWarehouseManager.Instance.GetAvatarList(this.listType, filterData);
            barPage_control.NowPage = 1;
            barPage_control.CalcMaxPage(UnselectedBarNum(), MAX_BAR);
            this.UpdateBarList();
            UpdateListChangeText();
            this.isTask = false;
        }

        /// <summary> 詳細の開閉ボタンを押したときの処理 </summary>
        private void ClickCheckBox()
        {
            // Toggles only the flag and the mark; the effect shows on the next left-bar click.
            this.isDetailOpen = !this.isDetailOpen;
            this.checkBoxMark.enabled = !this.isDetailOpen;
            isTask = false;
        }

        public override void OnBackKey()
        {
            // Behaves like the close button, under the same re-entry guard.
            if (isTask) return;
            isTask = true;
            ClickCloseButton();
            isTask = false;
        }

        private void SetFocus()
        {
            focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Grid, gameObject);
        }

        private void UpdateFocusObj()
        {
            focus.SetParts(GetFocusObjList(), true);
        }

        /// <summary> フォーカスのオブジェクト設定 </summary>
        private List<GameObject> GetFocusObjList()
        {
            // Order matters for Grid navigation: left bars, page arrows, right bars, then the
            // buttons; hidden left bars are included as well.
            List<GameObject> focusObjs = new List<GameObject>();

            // 可変Bar
            for (int i = 0; i < BarList.Count; i++)
            {
                focusObjs.Add(BarList[i].gameObject);
            }

            // 可変ページ送りボタン
            focusObjs.Add(this.barPage_control.LeftArrowObject);
            focusObjs.Add(this.barPage_control.RightArrowObject);

            var bars = this.scroll_bar_Panel_Right.BarList;
            for (int i = 0; i < bars.Count; i++)
            {
                focusObjs.Add(bars[i].gameObject);
            }
            focusObjs.Add(this.listChangeButton);
            focusObjs.Add(this.filterBbutton);
            focusObjs.Add(this.checkBoxButton);

            focusObjs.Add(this.okButton);
            focusObjs.Add(this.closeButton);

            return focusObjs;
        }
    }
}
