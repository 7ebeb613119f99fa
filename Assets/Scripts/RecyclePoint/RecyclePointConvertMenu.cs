/*
 * Runs a two-list screen where the player picks items from the bag, warehouse or avatar garage and
 * exchanges them for recycle points. The left panel pages through the current kind's items using a
 * fixed set of reusable bars, and each click moves a chosen quantity into the right panel.
 * selectedItemDic is the record of what is chosen: the left list shows owned count minus chosen
 * count, and the right panel has one bar per chosen item. Awake builds the state and bars, and
 * Start sets the page and focus. Every click starts a coroutine only while isClickTask is false,
 * and each exit path clears the flag again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

namespace RecyclePoint
{
    // リサイクルポイント交換メニュー
    public class RecyclePointConvertMenu : UiPanelControl
    {
        #region serializeField
        [SerializeField]
        private UILabel leftTitleLabel;

        [SerializeField]
        private UILabel rightTitleLabel;

        [SerializeField]
        private UILabel changeListTextLabel;

        [SerializeField]
        private UILabel changeListButtonText;

        [SerializeField]
        private UILabel filterButtonLabel;

        [SerializeField]
        private UILabel filterTextLabel;

        [SerializeField]
        private UILabel closeButtonText;

        [SerializeField]
        private UILabel okButtonText;

        [SerializeField]
        private UILabel selectRecyclePointText;

        [SerializeField]
        private UILabel selectRecyclePointUnitText;

        /// <summary>
        /// Shows the total points of the chosen items, or "-" when nothing is chosen;
        /// UpdateRecyclePointText turns it red when the total would pass the limit.
        /// </summary>
        [SerializeField]
        private UILabel selectRecyclePointNumLabel;

        [SerializeField]
        private UILabel possessionRecyclePointText;

        [SerializeField]
        private UILabel possessionRecyclePointUnitText;

        [SerializeField]
        private UILabel possessionRecyclePointNumLabel;

        /// <summary>
        /// Shows "chosen count / limit" and turns red once the count reaches
        /// RecyclePointConvertLimit.
        /// </summary>
        [SerializeField]
        private UILabel selectedNumLabel;

        [SerializeField]
        private UIButton okButton;

        [SerializeField]
        private GameObject closeButton;

        [SerializeField]
        private GameObject changeListButton;

        [SerializeField]
        private GameObject filterButton;

        /// <summary>
        /// Tinted gray together with okButtonText while the OK button is disabled.
        /// </summary>
        [SerializeField]
        private UISprite okButtonSprite;

        // コンバートボタンのcollider
        [SerializeField]
        private Collider okButtonCollider;

        /// <summary>
        /// Holds MAX_BAR_NUM bars created once in CreateLeftBar; paging rewrites their contents
        /// instead of creating new bars.
        /// </summary>
        [SerializeField]
        private ScrollBarPanel_lambda leftScrollBarPanel;

        /// <summary>
        /// Holds one bar per chosen item, plus nonSelectBar as a placeholder when nothing is
        /// chosen.
        /// </summary>
        [SerializeField]
        private ScrollBarPanel_lambda rightScrollBarPanel;

        [SerializeField]
        private BarPageControl barPageControl;
        #endregion

        // アイテムを交換できる場所（かばん、倉庫、アバター倉庫）
        private RecyclePointManager.BagKind[] bagKindArray = { RecyclePointManager.BagKind.Bag, RecyclePointManager.BagKind.Warehouse, RecyclePointManager.BagKind.AvatarGarage };

        /// <summary>
        /// The same bar prefab is used for the left slots, the right bars and the placeholder.
        /// </summary>
        private const string BAR_PREFAB_PATH = "ui/RecyclePoint/RecyclePointBar";

        /// <summary>
        /// Also the page size: CalcMaxPage and the skip count in UpdateLeftBar both divide or
        /// multiply by it.
        /// </summary>
        private const int MAX_BAR_NUM = 10; // 倉庫リストのBarの個数

        /// <summary>
        /// Set before any click coroutine starts and cleared at the end of every path, including
        /// popup callbacks; if a path leaves it true, the panel ignores all further clicks.
        /// </summary>
        private bool isClickTask = false; // 現在処理中か
        /// <summary>
        /// Decides which list the left panel shows, and under which key CreateSelectedBar files a
        /// new choice.
        /// </summary>
        private RecyclePointManager.BagKind selectType; // 現在選択中のリスト
        /// <summary>
        /// Recomputed only in UpdateRecyclePointText; ClickListBar reads it for the point-limit
        /// check, so it must be refreshed after every change to the selection.
        /// </summary>
        private int currentRecyclePoint; // 選択しているアイテムのリサイクルポイント
        /// <summary>
        /// Reloaded from RecyclePointManager whenever the list kind, the filter or the selection
        /// reset changes.
        /// </summary>
        private InventoryListResponsePacket.Bag[] choicesItemArray; // かばん、倉庫、ガレージからデータを取得して作った差分がある配列
        /// <summary>
        /// Filled by the callback passed to CreateAndSetBar in CreateLeftBar.
        /// </summary>
        private List<RecyclePointBar> choiceBarList; // 所持している列を表示するBarのリスト
        /// <summary>
        /// Each list holds one entry per itemUniqueNo, whose itemCount is the quantity chosen for
        /// exchange, not the quantity owned.
        /// </summary>
        private CompactDictionary<RecyclePointManager.BagKind, List<InventoryListResponsePacket.Bag>> selectedItemDic; // 選択したアイテムがどの列にあるかを管理するディクショナリ
        /// <summary>
        /// Grows and shrinks together with the entries in selectedItemDic; CheckExistSelectedList
        /// finds a bar here by itemUniqueNo.
        /// </summary>
        private List<RecyclePointBar> selectedbarList = new List<RecyclePointBar>(); // 交換するアイテムを表示するBarのリスト
        private RecyclePointBar nonSelectBar; // 選択したアイテムがない場合に表示するダミーのバー
        private ItemSortFilterWindow.SortFilterSettings filterSetting;
        private UIFocusableComponent focus; // フォーカス制御
        /// <summary>
        /// Built once on the first GetFocusObjList call, because the page arrows, the left slots
        /// and the buttons never change.
        /// </summary>
        private List<GameObject> baseFocusObjList; // 常にフォーカス対象になるオブジェクトのリスト

        /// <summary>
        /// Counts chosen entries, not quantities: choosing 5 from one stack adds 1. For example, 2
        /// entries in the bag list and 1 in the warehouse list give 3.
        /// </summary>
        private int selectedCount
        {
            get
            {
                // Indexes all three keys directly, so Awake must have added every key before this
                // is read.
                return selectedItemDic[RecyclePointManager.BagKind.Bag].Count + selectedItemDic[RecyclePointManager.BagKind.Warehouse].Count + selectedItemDic[RecyclePointManager.BagKind.AvatarGarage].Count;
            }
        }

        #region Awake
        // このUIを生成
        public static GameObject Create()
        {
            // Instantiates the RecyclePointConvert prefab under the UI root; Awake runs on that
            // instance.
            return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "RecyclePointConvert");
        }

        // Fieldの初期化
        protected override void Awake()
        {
            base.Awake();

            // 初期表示する列を設定する
            selectType = RecyclePointManager.instance.DefaultBagKind;

            // ディクショナリにキーと値を入れる
            selectedItemDic = new CompactDictionary<RecyclePointManager.BagKind, List<InventoryListResponsePacket.Bag>>();
            // One empty list is stored per kind so that selectedCount and the loops over
            // bagKindArray always find a key.
            List<InventoryListResponsePacket.Bag> bagSelectedItems = new List<InventoryListResponsePacket.Bag>();
            List<InventoryListResponsePacket.Bag> warehouseSelectedItems = new List<InventoryListResponsePacket.Bag>();
            List<InventoryListResponsePacket.Bag> avatarGarageSelectedItems = new List<InventoryListResponsePacket.Bag>();
            selectedItemDic[RecyclePointManager.BagKind.Bag] = bagSelectedItems;
            selectedItemDic[RecyclePointManager.BagKind.Warehouse] = warehouseSelectedItems;
            selectedItemDic[RecyclePointManager.BagKind.AvatarGarage] = avatarGarageSelectedItems;

            // Default sort and filter settings; they must exist before the GetFilteringList call
            // below.
            filterSetting = new ItemSortFilterWindow.SortFilterSettings();

            // 所持している列の情報をまとめる
            choicesItemArray = RecyclePointManager.instance.GetFilteringList(selectType, filterSetting);

            // 列に表示するアイテムバー生成
            CreateBar();

            // 選択中のバーのリストの初期化
            selectedbarList = new List<RecyclePointBar>();

            // リサイクルポイント値の設定
            UpdateRecyclePointText();

            // スクロールバーパネル関連の初期化
            InitScrollBarPanels();

            // テキストセット
            SetText();
            // Order matters here: CreateBar must run before InitScrollBarPanels and before
            // SetFocus in Start, because those use choiceBarList and the panels' bars.
            AddRedirectCom();

            // 一覧変更ボタンの状態セット
            SetChangeListState(selectType);

            // OKボタンを無効にする
            SetEnableOKButton(false);
        }
        #endregion

        // Awake後一回呼び出される
        private void Start()
        {
            // The page count is first taken from the full array; UpdateBar then recomputes it from
            // the unselected count. Focus is set after the bars exist, because GetFocusObjList
            // reads choiceBarList.
            barPageControl.NowPage = 1;
            barPageControl.CalcMaxPage(choicesItemArray.Length, MAX_BAR_NUM);

            // バーの情報をUIにセット
            UpdateBar();

            // フォーカスのセット
            SetFocus();
        }

        // 各テキストのセット
        private void SetText()
        {
            // 各ページタイトル
            leftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TE_RECYCLE_KEEP_ITEM_LIST);
            rightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TE_RECYCLE_DISPOSABLE_ITEM_LIST);
            changeListTextLabel.text = StringTable.GetStringTable(StringTable.TableData.TE_RECYCLE_CHANGE_ITEM_LIST);

            // UIに表示しているテキスト
            closeButtonText.text = StringTable.GetStringTable(StringTable.TableData.TE_MAIN_BUTTON_CLOSE);
            filterTextLabel.text = StringTable.GetStringTable(StringTable.TableData.TE_RECYCLE_FILTER_TITLE);
            filterButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TE_RECYCLE_FILTER_BUTTON);
            okButtonText.text = StringTable.GetStringTable(StringTable.TableData.TE_PRESENT_EXCUTION);
            selectRecyclePointText.text = StringTable.GetStringTable(StringTable.TableData.TE_RECYCLE_ITEM_INFO_RECYCLE_POINT);
            possessionRecyclePointText.text = StringTable.GetStringTable(StringTable.TableData.TE_RECYCLE_POSSESSION_RECYCLE_POINT);
            // Both unit labels get the same string.
            selectRecyclePointUnitText.text = possessionRecyclePointUnitText.text = StringTable.GetStringTable(StringTable.TableData.TE_RECYCLE_POINT_UNIT);
        }

        // ボタンにスクリプトを付ける
        private void AddRedirectCom()
        {
            // Attaches a UiComponentControl that points at this panel; clicks then reach
            // ClickTask, which routes by the names Button_ChangeList and Button_Filter.
            changeListButton.AddComponent<UiComponentControl>().panelControll = this;
            filterButton.AddComponent<UiComponentControl>().panelControll = this;
        }

        // 所持しているアイテムバーの生成
        private void CreateBar()
        {
            // 左のスクロールバーパネルに所持しているアイテムのバーを入れる
            CreateLeftBar();

            // 右のスクロールバーパネルに表示するダミーのバーを生成
            nonSelectBar = CommonApiBase.CreateUi(rightScrollBarPanel.BarRoot.gameObject, null, BAR_PREFAB_PATH, true).GetComponent<RecyclePointBar>();
            // A placeholder bar in no-item mode; UpdateRightBar shows it only while
            // selectedbarList is empty.
            nonSelectBar.NoItemMode();
            rightScrollBarPanel.AddBar(nonSelectBar.gameObject);
        }
        #region ScrollBarPanel関連
        private void InitScrollBarPanels()
        {
            InitLeftScrollBarPanel();
            InitRightScrollBarPanel();
        }

        // 左のバーをスクロールバーパネルに挿入
        private void CreateLeftBar()
        {
            // Creates the MAX_BAR_NUM reusable left slots with the sale label turned off and hands
            // the list back through the second callback.
            leftScrollBarPanel.CreateAndSetBar<RecyclePointBar>((bar, index) =>
            {
                // セールは有効にしない
                bar.SetEnableSaleLabel(false);

            }, (list) =>
             {
                 choiceBarList = list;

             }, MAX_BAR_NUM, BAR_PREFAB_PATH);
        }

        // 左のスクロールバーパネルのクリック時の挙動
        private void InitLeftScrollBarPanel()
        {
            // Clicks are ignored while another task runs, and for bars whose equipped E mark or
            // lock key is visible; SetItemInfoBar sets both markers.
            leftScrollBarPanel.BarClickFunc = (bar) =>
            {
                if (isClickTask) { return; }

                RecyclePointBar cBar = bar.GetComponent<RecyclePointBar>();

                if (cBar == null) { return; }

                // 装備中のアイテムは選択できない
                if (cBar.Emark.enabled) { return; }

                // ロック中のアイテムは選択できない
                if (cBar.KeySprite.enabled) { return; }

                // The flag is raised before the coroutine starts; ClickListBar clears it on each
                // of its exits.
                isClickTask = true;
                CommonUtilBase.StartCoroutine(ClickListBar(cBar));
            };

            // Any page change redraws the left slots and resets the scroll position.
            barPageControl.UpdateFunc = (index) =>
            {
                UpdateLeftBar(true);
            };
        }

        // 交換するアイテムのバーを右のスクロールバーパネルに生成
        private void CreateSelectedBar(int selectedNum, InventoryListResponsePacket.Bag setItem)
        {
            // Creates a new right-side bar only for an item not yet chosen; repeat picks go
            // through CheckExistSelectedList instead.
            RecyclePointBar selectedBar = CommonApiBase.CreateUi(rightScrollBarPanel.BarRoot.gameObject, null, BAR_PREFAB_PATH, true).GetComponent<RecyclePointBar>();

            // 奥行きをそろえる
            Vector3 position = selectedBar.transform.localPosition;
            // Sets depth z to 0 so the new bar lines up with the others.
            position.z = 0f;
            selectedBar.transform.localPosition = position;

            // The entry stores the quantity chosen rather than the quantity owned; for example,
            // owning 8 and choosing 3 stores itemCount 3.
            setItem.itemCount = selectedNum;
            SetItemInfoBar(selectedBar, ref setItem);
            selectedBar.SetEnableSaleLabel(false);

            // Filed under the current selectType, and the entry and its bar are appended together.
            selectedItemDic[selectType].Add(setItem);
            selectedbarList.Add(selectedBar);
            rightScrollBarPanel.AddBar(selectedBar.gameObject);

            // After a reset, jumps to the end of the list (1 when the panel scrolls vertically,
            // otherwise 0), which is where the new bar was appended.
            rightScrollBarPanel.ScrollReset();
            rightScrollBarPanel.ScrollBar.scrollValue = rightScrollBarPanel.draggablePanel.shouldMoveVertically ? 1f : 0f;
        }

        // 右のスクロールバーパネルのクリック時の挙動
        private void InitRightScrollBarPanel()
        {
            // Uses the same guards as the left handler, then starts the deselect flow in
            // ClickSelectedBar.
            rightScrollBarPanel.BarClickFunc = (bar) =>
            {
                if (isClickTask) { return; }

                RecyclePointBar cBar = bar.GetComponent<RecyclePointBar>();

                if (cBar == null) { return; }

                // 装備中のアイテムは選択できない
                if (cBar.Emark.enabled) { return; }

                // ロック中のアイテムは選択できない
                if (cBar.KeySprite.enabled) { return; }

                isClickTask = true;
                CommonUtilBase.StartCoroutine(ClickSelectedBar(cBar));
            };
        }

        // 交換するアイテムを表示する右のスクロールバーパネルをリセット
        private void ResetRightBar()
        {
            // スクロールバーパネルが持っているBarのList内を空にして触らないようにして、スクリプトを使い回す
            selectedbarList.Clear();
            // Clears the tracked bars first, then destroys every bar in the panel.
            rightScrollBarPanel.AllBarDestroy();
        }
        #endregion
        /// <summary>
        /// 子オブジェクトがクリックされたときの処理
        /// </summary>
        public override void OnChildClick(GameObject component)
        {
            // Child clicks are dropped while a task runs; ClickTask or the handler it calls clears
            // the flag.
            if (isClickTask) { return; }

            isClickTask = true;
            CommonUtilBase.StartCoroutine(ClickTask(component));
        }

        // ボタンごとの処理
        private IEnumerator ClickTask(GameObject button)
        {
            // Routes by GameObject name. The four known buttons leave through yield break and
            // clear the flag themselves; the filter clears it only in its popup callback. A null
            // or unknown object waits one frame, then clears the flag.
            if (button != null)
            {
                string buttonName = button.name;
                if (buttonName == "Button_Close") { ClickCloseButton(); yield break; }
                if (buttonName == "Button_OK") { yield return CommonUtilBase.StartCoroutine(ClickConvertButton()); yield break; }
                if (buttonName == "Button_ChangeList") { yield return CommonUtilBase.StartCoroutine(ClickChangeListButton()); yield break; }
                if (buttonName == "Button_Filter") { ClickFilterButton(); yield break; }
            }

            yield return null;
            isClickTask = false;
        }

        // バックキーの挙動
        public override void OnBackKey()
        {
            // The back key does nothing during a task; otherwise it acts like the close button.
            if (isClickTask) { return; }

            ClickCloseButton();
        }

        // 閉じるボタンが呼び出してくる
        private void ClickCloseButton()
        {
            // このパネルは使われなくなるのでDestroyする
            Destroy(gameObject);

            // 排他制御解除
            isClickTask = false;
        }

        // コンバートボタンの挙動
        private IEnumerator ClickConvertButton()
        {
            // このオブジェクトを非アクティブにしておき誤作動を予防
            // ネットワークパネルが表示されている間のボタン押下を防ぐ
            gameObject.SetActive(false);

            // Sends the three chosen lists to the exchange. The callback shows the panel again,
            // and only on success does ResetData clear the selection and reload the items; on
            // failure the selection stays.
            yield return CommonUtilBase.StartCoroutine(RecyclePointExec.ConvertItemExec((res) =>
            {
                // パネルを再表示する
                gameObject.SetActive(true);

                // 成功したらデータを取得し直す
                if (res)
                {
                    ResetData();
                }
            }, selectedItemDic[RecyclePointManager.BagKind.Bag], selectedItemDic[RecyclePointManager.BagKind.Warehouse], selectedItemDic[RecyclePointManager.BagKind.AvatarGarage]));

            // Cleared after the exchange coroutine has finished, so no click can arrive while it
            // runs.
            isClickTask = false;
        }

        // 一覧変更ボタン
        private IEnumerator ClickChangeListButton()
        {
            // 次の列に切り替え、最後の列の次は最初の列に戻る
            selectType = (RecyclePointManager.BagKind)((int)selectType + 1);
            // Kinds are stepped through as consecutive integers; once the value reaches
            // BagKindLength it wraps back to DefaultBagKind.
            if ((int)selectType >= RecyclePointManager.instance.BagKindLength)
            {
                selectType = RecyclePointManager.instance.DefaultBagKind;
            }

            // Items chosen under other kinds stay in selectedItemDic and on the right panel; only
            // the left list changes.
            choicesItemArray = RecyclePointManager.instance.GetFilteringList(selectType, filterSetting);

            // 一覧変更のボタンの状態を変更する
            SetChangeListState(selectType);

            // バーの情報を更新する
            UpdateLeftBar(true);

            // Clears the flag itself, because ClickTask leaves through yield break right after
            // this coroutine.
            isClickTask = false;
            yield break;
        }

        // フィルタボタン
        private void ClickFilterButton()
        {
            // フィルタ画面表示中はこのパネルを非表示にする
            GameObject panel = this.gameObject;
            // The panel is hidden while the filter window is open; the callback shows it again.
            panel.SetActive(false);

            // フィルタのポップアップを呼び出す
            ItemSortFilterWindow.CreateNameSearch(ret =>
            {
                // パネルを再表示する
                panel.SetActive(true);

                // リストの項目情報を更新
                filterSetting = ret;
                // Reloads the current kind with the returned settings; the chosen items are not
                // changed.
                choicesItemArray = RecyclePointManager.instance.GetFilteringList(selectType, filterSetting);

                // 1ページ目にセット
                UpdateBar();
                barPageControl.NowPage = 1;

                // Scrolls the left panel back to the top for the new result.
                leftScrollBarPanel.ScrollReset();

                // The task ends only when the filter window returns its result.
                isClickTask = false;
            }, filterSetting, SortFilterUtil.ItemSortFilterUI.None);
        }

        // 列を変更するボタンの状態を変更する
        private void SetChangeListState(RecyclePointManager.BagKind type)
        {
            // The button text names the kind the next press switches to: Bag leads to the
            // warehouse, Warehouse to the avatar garage, and AvatarGarage back to the bag.
            switch (type)
            {
                case RecyclePointManager.BagKind.Bag:
                    changeListButtonText.text = StringTable.GetStringTable(StringTable.TableData.TE_RECYCLE_CHANGE_ITEM_LIST_TO_STORE);
                    break;
                case RecyclePointManager.BagKind.Warehouse:
                    changeListButtonText.text = StringTable.GetStringTable(StringTable.TableData.TE_RECYCLE_CHANGE_ITEM_LIST_TO_ARMERI);
                    break;
                case RecyclePointManager.BagKind.AvatarGarage:
                    changeListButtonText.text = StringTable.GetStringTable(StringTable.TableData.TE_RECYCLE_CHANGE_ITEM_LIST_TO_BAG);
                    break;
            }
        }

        // 左のスクロールバーパネルにあるバーがクリックされたときの処理
        private IEnumerator ClickListBar(RecyclePointBar bar)
        {
            // 選択できる上限に達している場合は処理を終了
            if (selectedCount >= RecyclePointManager.instance.RecyclePointConvertLimit)
            {
                // The limit compares distinct chosen entries, so when it is reached, even a new
                // item is refused.
                isClickTask = false;
                yield break;
            }

            // 選択した個数を変数に代入
            int selectedNum = bar.ItemInfo.itemCount;

            // Looks up the item definition by itemNo; its recyclePoint is used in the point-limit
            // check below.
            ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(bar.ItemInfo.itemNo);

            // 個数を指定できる場合はポップアップを出す
            if (RecyclePointManager.instance.checkDispDetail || (RecyclePointManager.instance.checkSelectNum && bar.ItemInfo.itemCount > 1))
            {
                // A quantity popup opens when checkDispDetail is on, or when checkSelectNum is on
                // and the stack has more than 1. Otherwise selectedNum stays the whole stack
                // count. Choosing 0 cancels.
                bool hasSelection = false;

                // 個数の指定のポップアップ表示中はこのパネルを非表示にする
                GameObject panelObject = gameObject;
                panelObject.SetActive(false);

                yield return CommonUtilBase.StartCoroutine(RecyclePointExec.SelectItemNumExec((select) =>
                {
                    // セレクトが値を返したときの処理
                    selectedNum = select;

                    // 1つ以上選択されていたら続ける
                    hasSelection = selectedNum > 0;

                    // リストに戻る
                    panelObject.SetActive(true);

                }, bar.ItemInfo, bar.ItemInfo.itemCount, bar.ItemInfo.itemCount));

                // 選択されていない場合は終了
                if (!hasSelection)
                {
                    // The popup returned 0, so nothing is chosen and the task ends.
                    isClickTask = false;
                    yield break;
                }
            }

            // リサイクルポイントの獲得上限を超える場合はポップアップを表示して終了
            if (RecyclePointManager.instance.RecyclePointLimit < RecyclePointManager.instance.PossessionRecyclePoint + currentRecyclePoint + ((ItemElementBase)itemElement).recyclePoint * selectedNum)
            {
                // Example: holding 900 with 50 already chosen, picking 3 items worth 20 each gives
                // 900 + 50 + 60 = 1010; with a limit of 1000 a warning is shown instead. The
                // warning's ClickAction clears isClickTask, not this path.
                StartCoroutine(CheckOverTransactionWindow());
                yield break;
            }

            // すでに選択肢がある場合は要素数を増やし、新規に選択するアイテムの場合は新たに作成
            if (CheckExistSelectedList(bar.ItemInfo.itemUniqueNo, selectedNum, selectedItemDic[RecyclePointManager.BagKind.Bag])) { }
            else if (CheckExistSelectedList(bar.ItemInfo.itemUniqueNo, selectedNum, selectedItemDic[RecyclePointManager.BagKind.Warehouse])) { }
            else if (CheckExistSelectedList(bar.ItemInfo.itemUniqueNo, selectedNum, selectedItemDic[RecyclePointManager.BagKind.AvatarGarage])) { }
            else { CreateSelectedBar(selectedNum, bar.ItemInfo); }

            // 選択数が1以上の場合はOKボタンを点灯させる
            SetEnableOKButton(selectedCount > 0);

            // 左右のバーの情報の更新
            UpdateBar();

            // Must run after the selection changes so that currentRecyclePoint is correct for the
            // next limit check.
            UpdateRecyclePointText();

            // Cleared before the focus is rebuilt, since UpdateFocus and SelectObject do not
            // depend on the flag.
            isClickTask = false;

            UpdateFocus();

            // クリックしたバーがまだ表示されていればフォーカスを合わせる
            if (bar.gameObject.activeSelf && !bar.IsNoneBar)
            {
                // Left slots are reused, so after UpdateBar this slot may now show the next item
                // if the clicked one was fully chosen; focus stays on the same slot position.
                focus.SelectObject(bar.gameObject, false);
            }
        }

        // リサイクルポイントの獲得上限を超える場合のポップアップの表示
        private IEnumerator CheckOverTransactionWindow()
        {
            // リサイクルポイント獲得上限に達するためのポップアップを表示
            OKWindowWithFrame okWindow = OKWindowWithFrame.Create(false);
            // A modal OK window carrying the point limit formatted into its message.
            okWindow.SetModal();
            okWindow.SetMsg(StringTable.GetStringTable(StringTable.TableData.TE_RECYCLE_CPNTINUE_TO_REPLACE),
                    StringTable.GetStringTable(StringTable.TableData.TE_RECYCLE_ITEM_EXCHANGE_SUB_WINDOW),
                    string.Format(StringTable.GetStringTable(StringTable.TableData.TE_RECYCLE_ITEM_EXCHANGE_SUB_WINDOW_POINT_LIMIT), RecyclePointManager.instance.RecyclePointLimit));

            // ポップアップ表示中はこのパネルを非表示にする
            gameObject.SetActive(false);

            // Closing the window ends the task and shows the panel again.
            okWindow.ClickAction = () =>
            {
                isClickTask = false;

                // パネルを再表示する
                gameObject.SetActive(true);
            };

            // ポップアップが閉じられるまで待つ
            while (okWindow != null)
            {
                // Waits until the window object is destroyed; the Unity null comparison becomes
                // true once it has been destroyed.
                yield return null;
            }
        }

        // 既に選択されているアイテムかを確認する
        private bool CheckExistSelectedList(long checkUniqueID, int selectedNum, List<InventoryListResponsePacket.Bag> checkList)
        {
            // Searches one kind's list for the same itemUniqueNo. On a match it adds the new
            // quantity, updates the matching right bar and returns true. ClickListBar tries bag,
            // warehouse and garage in turn and creates a new bar only if all three return false.
            // For example, 3 chosen then 2 more gives one bar showing 5, and selectedCount stays
            // the same.
            for (int i = 0; i < checkList.Count; ++i)
            {
                InventoryListResponsePacket.Bag item = checkList[i];

                // 同じアイテムユニークIDを持つ選択肢が存在するなら
                if (item.itemUniqueNo == checkUniqueID)
                {
                    item.itemCount += selectedNum;

                    // Finds the right bar by itemUniqueNo, which works because each chosen item
                    // has exactly one bar.
                    RecyclePointBar searchBar = selectedbarList.Find((bar) => bar.ItemInfo.itemUniqueNo == checkList[i].itemUniqueNo);

                    // 要素数（アイテムの数）を加算
                    searchBar.SetItemCount(item.itemCount);
                    // The edited entry is written back so the list holds the new count.
                    checkList[i] = item;

                    return true;
                }
            }

            return false;
        }

        // 右のスクロールバーパネルにあるバーがクリックされた時
        private IEnumerator ClickSelectedBar(RecyclePointBar bar)
        {
            // 選択解除する個数（初期値はバーの個数すべて）
            int selectedNum = bar.ItemInfo.itemCount;

            // 個数を指定できる場合は選択解除する個数のポップアップを出す
            if (RecyclePointManager.instance.checkDispDetail || (RecyclePointManager.instance.checkSelectNum && bar.ItemInfo.itemCount > 1))
            {
                // Here the popup asks how many to deselect, starting from the bar's full chosen
                // count; 0 cancels.
                bool isOK = false;

                // ポップアップ表示中はこのパネルを非表示にする
                gameObject.SetActive(false);

                yield return CommonUtilBase.StartCoroutine(RecyclePointExec.SelectItemNumExec((select) =>
                {
                    selectedNum = select;
                    isOK = select > 0;

                    // リストに戻る
                    gameObject.SetActive(true);

                }, bar.ItemInfo, bar.ItemInfo.itemCount, bar.ItemInfo.itemCount));

                // 選択されていない場合は終了
                if (!isOK)
                {
                    isClickTask = false;
                    yield break;
                }
            }

            // 選択解除後にフォーカスを合わせるバーの位置
            int barIndex = selectedbarList.FindIndex(check => check == bar);

            // Deselecting the whole count removes the bar and the entry; a part only lowers the
            // count. For example, with 5 chosen, deselecting 2 leaves 3, and deselecting 5 removes
            // the item.
            if (selectedNum == bar.ItemInfo.itemCount)
            {
                // アイテムの全部数を選択解除したらバーと選択情報を削除する
                selectedbarList.Remove(bar);
                // The bar is dropped from the tracked list and destroyed through the panel.
                rightScrollBarPanel.DestroyBar(bar.gameObject);

                // Removes at most one matching entry from each kind's list.
                for (int i = 0; i < bagKindArray.Length; ++i)
                {
                    List<InventoryListResponsePacket.Bag> selectedList = selectedItemDic[bagKindArray[i]];
                    for (int j = 0; j < selectedList.Count; ++j)
                    {
                        if (selectedList[j].itemUniqueNo == bar.ItemInfo.itemUniqueNo)
                        {
                            selectedList.RemoveAt(j);
                            break;
                        }
                    }
                }
            }
            else
            {
                // 一部を選択解除したら個数を減らす
                for (int i = 0; i < bagKindArray.Length; ++i)
                {
                    // Subtracts the deselected quantity from every entry with this itemUniqueNo
                    // and shows the new count on the bar.
                    List<InventoryListResponsePacket.Bag> selectedList = selectedItemDic[bagKindArray[i]];
                    for (int j = 0; j < selectedList.Count; ++j)
                    {
                        if (selectedList[j].itemUniqueNo != bar.ItemInfo.itemUniqueNo) { continue; }

                        InventoryListResponsePacket.Bag item = selectedList[j];
                        item.itemCount -= selectedNum;
                        bar.SetItemCount(item.itemCount);
                        selectedList[j] = item;
                    }
                }
            }

            // 選択数が1以上の場合はOKボタンを点灯させる
            SetEnableOKButton(selectedCount > 0);

            // 左右のバーの情報の更新
            UpdateBar();

            // リサイクルポイント表示を更新
            UpdateRecyclePointText();

            // The focus list is rebuilt before choosing a target, because the removed bar is no
            // longer in it.
            UpdateFocus();

            // 選択中のバーが残っていれば近い位置のバーにフォーカスを合わせる
            if (selectedbarList.Count > 0 && barIndex >= 0)
            {
                // Clamps to the last remaining bar; for example, removing the third of 3 bars
                // (index 2) moves focus to index 1.
                if (selectedbarList.Count <= barIndex)
                {
                    barIndex = selectedbarList.Count - 1;
                }

                focus.SelectObject(selectedbarList[barIndex].gameObject, false);
            }

            // Cleared only after the lists, labels and focus are all updated.
            isClickTask = false;
        }

        #region 左右のバーの状態を変更
        // バーの状態を更新する
        private void UpdateBar()
        {
            // 左側のアイテムBarの表示状態を更新する
            UpdateLeftBar(false);

            // 右のスクロールバーパネルを更新
            UpdateRightBar();

            // Runs after both panels are redrawn so that the count label matches selectedCount.
            UpdateSelectedNumText();
        }

        //「左のリスト」の表示を更新する
        private void UpdateLeftBar(bool isScrollReset)
        {
            // 選択しきっていない選択肢の数からページ数を計算する
            barPageControl.CalcMaxPage(GetUnSelectChoiceListNum(), MAX_BAR_NUM);
            // The page count shrinks as items become fully chosen, so the current page is clamped
            // to the new maximum.
            if (barPageControl.NowPage > barPageControl.MaxPage)
            {
                barPageControl.NowPage = barPageControl.MaxPage;
            }

            // With an empty array, slot 0 shows the no-item message and every other slot is
            // hidden.
            if (choicesItemArray.Length <= 0)
            {
                // リストが空の時は0番目に「アイテムはありません」の文字を表示する
                ChoiceBarListNonItemState();
            }
            else
            {
                // Skips this many unselected items, e.g. page index 2 with 10 per page skips 20.
                int skipNum = barPageControl.NowPageAsIdx * MAX_BAR_NUM; // 前のページに表示される選択肢の数

                int choicesItemArrayIndex = 0; // かばん、倉庫、アバター倉庫を合わせた選択肢を参照するID
                int printListIndex = 0; // 表示を指定しているBarのList番号
                int printNum = 0; // 表示したアイテムの数
                int unselectArrayNum = 0; // 選択しきっていないアイテムの数

                // 選択できる上限の数かどうか
                bool isMax = selectedCount >= RecyclePointManager.instance.RecyclePointConvertLimit;

                // Walks the fixed slots while advancing through choicesItemArray. Fully chosen
                // items are skipped and do not count toward the skip total. Slots left over after
                // the array ends are hidden.
                while (printListIndex < choiceBarList.Count)
                {
                    // 表示する選択肢がもう無いバーは非表示にする
                    if (choicesItemArrayIndex >= choicesItemArray.Length)
                    {
                        choiceBarList[printListIndex].gameObject.SetActive(false);
                        printListIndex++;
                        continue;
                    }

                    // The chosen quantity is looked up across all three kinds by itemUniqueNo.
                    int selectedNum = GetSelectedNum(choicesItemArray[choicesItemArrayIndex].itemUniqueNo, choicesItemArray[choicesItemArrayIndex].itemCount);

                    // すべて選択されているアイテムは表示しない
                    if (selectedNum == choicesItemArray[choicesItemArrayIndex].itemCount)
                    {
                        choicesItemArrayIndex++;
                        continue;
                    }

                    // 前のページに表示される選択肢は飛ばす
                    if (unselectArrayNum < skipNum)
                    {
                        unselectArrayNum++;
                        choicesItemArrayIndex++;
                        continue;
                    }

                    // 表示するDataは、所持している個数から選択している数を引く
                    InventoryListResponsePacket.Bag infoData = choicesItemArray[choicesItemArrayIndex];
                    // The bar shows what is left to choose; for example, owning 8 with 3 chosen
                    // shows 5.
                    infoData.itemCount -= selectedNum;

                    // 今表示しているBarListに指定のアイテムの情報をセットする
                    SetItemInfoBar(choiceBarList[printListIndex], ref infoData);

                    // 選択数が上限だった場合はバーをダークにする
                    if (isMax)
                    {
                        // At the limit, each shown bar gets the limit reason text and the dark
                        // look.
                        choiceBarList[printListIndex].SetDisableSelectReason(StringTable.GetStringTable(StringTable.TableData.TE_RECYCLE_UPPER_SELECT_LIMIT));
                        choiceBarList[printListIndex].ChangeDark();
                    }
                    else
                    {
                        choiceBarList[printListIndex].ChangeNormal();
                    }

                    unselectArrayNum++;
                    choicesItemArrayIndex++;
                    printNum++;
                    printListIndex++;
                }

                // 表示するアイテムが無かった場合は「アイテムはありません」の文字を表示する
                if (printNum <= 0)
                {
                    // Every item was either fully chosen or on an earlier page, so the no-item
                    // message is shown.
                    ChoiceBarListNonItemState();
                }
            }

            // Only the page-change and list-switch paths reset the scroll; selection updates keep
            // the position.
            if (isScrollReset) { leftScrollBarPanel.ScrollReset(); }
        }

        // リストの中身が空の場合、0番目に「アイテムがありません」を表示し、残りを隠す
        private void ChoiceBarListNonItemState()
        {
            // オブジェクトをアクティブにしておく
            choiceBarList[0].gameObject.SetActive(true);

            // Slot 0 is turned into a message bar, so choiceBarList must have at least one slot.
            choiceBarList[0].SetDisableSelectReason(StringTable.GetStringTable(StringTable.TableData.TE_RECYCLE_NO_ITEM));
            choiceBarList[0].NoItemMode();

            // 残りの要素はすべて隠しておく
            for (int i = 1; i < choiceBarList.Count; ++i)
            {
                choiceBarList[i].gameObject.SetActive(false);
            }
        }

        // UniqueIDから、選択範囲に入っているアイテムの個数を取得する
        private int GetSelectedNum(long uniqueNo, int count)
        {
            // Returns the itemCount of the first entry with this itemUniqueNo found in bag,
            // warehouse and garage order, or 0 if the item is not chosen.
            for (int i = 0; i < bagKindArray.Length; ++i)
            {
                List<InventoryListResponsePacket.Bag> selectedList = selectedItemDic[bagKindArray[i]];
                for (int j = 0; j < selectedList.Count; ++j)
                {
                    InventoryListResponsePacket.Bag item = selectedList[j];

                    // ユニークIDが違うものは判定しない
                    if (item.itemUniqueNo != uniqueNo) { continue; }

                    return item.itemCount;
                }
            }

            return 0;
        }

        // Barの情報のUIをセット
        private void SetItemInfoBar(RecyclePointBar settingBar, ref InventoryListResponsePacket.Bag setItemInfo)
        {
            // Barをアクティブにする
            settingBar.gameObject.SetActive(true);

            // Clears IsNoneBar, which ClickListBar checks before refocusing a slot.
            settingBar.SetItem(setItemInfo);
            settingBar.IsNoneBar = false;

            // ロック中のものであれば南京錠のマークを表示
            settingBar.KeySprite.enabled = setItemInfo.locked;

            settingBar.NormalMode();
            settingBar.SetEnableSaleLabel(false);
            settingBar.ParamLabel.enabled = false;
            // Shows the per-unit point value, not the value multiplied by the count.
            settingBar.SetRecyclePoint(((ItemElementBase)setItemInfo.itemElement).recyclePoint);

            bool check = false;

            // 装備品の場合は装備中でないか調べる
            if (((ItemElementBase)setItemInfo.itemElement).isEquipItem)
            {
                // Avatar items and other equipment are checked for being worn through separate
                // manager calls; the result drives the E mark and the click guards.
                if (((ItemElementBase)setItemInfo.itemElement).isAvatar)
                {
                    check = RecyclePointManager.instance.CheckEquipAvatarItem(setItemInfo.itemUniqueNo);
                }
                else
                {
                    check = RecyclePointManager.instance.CheckEquip(setItemInfo.itemUniqueNo);
                }
            }

            // E（装備しているアイテムにつける）マークの表示状態
            settingBar.Emark.enabled = check;

            // 装備中かロック中のものは暗くする
            if (check || setItemInfo.locked)
            {
                // Equipped or locked bars are darkened, matching the click handlers that ignore
                // them.
                settingBar.ChangeDark();
            }
            else
            {
                settingBar.ChangeNormal();
            }

            // 固有情報の表示
            if (((ItemElementBase)setItemInfo.itemElement).isEquipUniqueInfo)
            {
                // Weapon or cloth unique info is applied only when the manager returns a value.
                if (((ItemElementBase)setItemInfo.itemElement).isWeapon)
                {
                    CommonUtilBase.WeaponUniqueInfos? weaponUniqueInfo = RecyclePointManager.instance.GetWeaponUniqueInfo(setItemInfo.itemUniqueNo);
                    if (weaponUniqueInfo.HasValue) { settingBar.SetWeaponUniqueInfo(setItemInfo, weaponUniqueInfo.Value); }
                }
                else
                {
                    CommonUtilBase.ClothUniqueInfos? clothUniqueInfo = RecyclePointManager.instance.GetClothUniqueInfo(setItemInfo.itemUniqueNo);
                    if (clothUniqueInfo.HasValue) { settingBar.SetClothUniqueInfo(setItemInfo, clothUniqueInfo.Value); }
                }
            }
        }
        #endregion

        // 非選択状態のchoicesItemArrayの数を獲得する
        private int GetUnSelectChoiceListNum()
        {
            // Counts items in the current array that are not fully chosen, checking only the
            // selectType list. For example, stacks of 4, 2 and 1 with 4 of the first chosen give
            // 2.
            int unselectedCount = 0;

            // 選択肢のリストを順に見て調べる
            for (int i = 0; i < choicesItemArray.Length; ++i)
            {
                // 選択中のリストからユニークIDが同じ情報を探す
                List<InventoryListResponsePacket.Bag> selectedList = selectedItemDic[selectType];
                int findIndex = selectedList.FindIndex(item => item.itemUniqueNo == choicesItemArray[i].itemUniqueNo);

                // リストにそういった要素がないとき利用可能なのでカウント
                if (findIndex < 0) { unselectedCount++; continue; }

                // すべて選択されていたら数えない
                InventoryListResponsePacket.Bag item = selectedList[findIndex];
                // A partly chosen stack still counts, since part of it still shows on the left.
                if (item.itemCount >= choicesItemArray[i].itemCount) { continue; }

                unselectedCount++;
            }

            return unselectedCount;
        }

        // 右のリストを更新
        private void UpdateRightBar()
        {
            // Leaves early when the placeholder or the scroll bar is missing; the Unity null check
            // also treats a destroyed object as missing.
            if (!nonSelectBar) { return; }

            if (!rightScrollBarPanel.ScrollBar) { return; }

            // 選択しているアイテムが1個以上あったらnonSelectBarを非アクティブ、0個ならアクティブにする
            nonSelectBar.gameObject.SetActive(selectedbarList.Count <= 0);

            // The position is saved first because ScrollReset moves it.
            float scrollValue = rightScrollBarPanel.ScrollBar.scrollValue;

            // Keeps the saved position only if it is inside [0,1) and the content is taller than
            // the view (barSize < 1). For example, 0.4 is kept, while 1.0 or a list that cannot
            // scroll snaps to the end.
            rightScrollBarPanel.ScrollReset();

            // スクロール位置を戻す。範囲外かスクロールできない場合は端に合わせる
            if (scrollValue >= 0f && scrollValue < 1f && rightScrollBarPanel.ScrollBar.barSize < 1f)
                rightScrollBarPanel.ScrollBar.scrollValue = scrollValue;
            else
                rightScrollBarPanel.ScrollBar.scrollValue = rightScrollBarPanel.draggablePanel.shouldMoveVertically ? 1f : 0f;
        }

        /// <summary>
        /// UIに紐づいたリサイクルポイント値を更新する
        /// </summary>
        private void UpdateRecyclePointText()
        {
            // 所持しているリサイクルポイント
            possessionRecyclePointNumLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TE_RECYCLE_POINT_VALUE_FORMAT), RecyclePointManager.instance.PossessionRecyclePoint);

            // 選択中のリサイクルポイントを初期化
            currentRecyclePoint = 0;

            // With nothing chosen, currentRecyclePoint stays 0 and the label shows "-".
            if (selectedCount <= 0)
            {
                selectRecyclePointNumLabel.text = "-";
                return;
            }

            // かばん、倉庫、アバターリストに格納しているアイテムのリストを順に見て選択した総リサイクルポイントを獲得する
            for (int i = 0; i < bagKindArray.Length; ++i)
            {
                // 選択中のアイテムのリスト
                List<InventoryListResponsePacket.Bag> bag = selectedItemDic[bagKindArray[i]];

                for(int j = 0; j < bag.Count; ++j)
                {
                    // Adds each entry's unit points times its chosen quantity; for example, 2 × 15
                    // + 1 × 40 = 70.
                    currentRecyclePoint +=  ((ItemElementBase)bag[j].itemElement).recyclePoint * bag[j].itemCount;
                }
            }

            int recyclePoint = RecyclePointManager.instance.PossessionRecyclePoint + currentRecyclePoint;

            // A color markup prefix turns the label red when owned plus chosen points pass
            // RecyclePointLimit.
            selectRecyclePointNumLabel.text = (RecyclePointManager.instance.RecyclePointLimit < recyclePoint ? "[ff0000]" : "") + 
                string.Format(StringTable.GetStringTable(StringTable.TableData.TE_RECYCLE_POINT_VALUE_FORMAT), currentRecyclePoint);
        }

        // 選択をリセットし、表示内容を初期値に戻す
        private void ResetData()
        {
            // 交換するアイテムを表示するスクロールバーパネルを初期化
            ResetRightBar();

            // 選択したアイテムの情報を消す
            for (int i = 0; i < bagKindArray.Length; ++i)
            {
                // Empties each kind's list but keeps its key, so selectedCount still works.
                selectedItemDic[bagKindArray[i]].Clear();
            }

            // OKボタンを無効にする
            SetEnableOKButton(false);

            // 表示されているチェックデータの更新
            choicesItemArray = RecyclePointManager.instance.GetFilteringList(selectType, filterSetting);

            // アイテムのデータとリサイクルポイントの再表示
            UpdateRecyclePointText();
            // The point text is updated first, then both panels and the count label are redrawn
            // from the emptied selection.
            UpdateBar();
        }

        // OKボタンが決定をできる状態かどうか
        private void SetEnableOKButton(bool isEnable)
        {
            // Turning the collider off blocks clicks; the sprite and label carry the white or gray
            // look, while the button's defaultColor is kept white.
            okButtonCollider.enabled = isEnable;
            Color color = isEnable ? Color.white : Color.gray;
            okButtonSprite.color = color;
            okButtonText.color = color;
            okButton.defaultColor = Color.white;
        }

        // 現在の選択アイテム数をUpdateする
        private void UpdateSelectedNumText()
        {
            int selectItemNum = selectedCount;
            // 選択アイテムが上限以上だったら赤くする
            selectedNumLabel.color = selectItemNum >= RecyclePointManager.instance.RecyclePointConvertLimit ? Color.red : Color.white;

            // Formats the chosen entry count and the limit into one label.
            selectedNumLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TE_RECYCLE_ITEM_NUM_FORMAT), selectItemNum, RecyclePointManager.instance.RecyclePointConvertLimit);
        }

        #region Focus
        // フォーカスのセット
        private void SetFocus()
        {
            // Called once from Start, after the bars exist; later changes go through UpdateFocus.
            focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.ONESCENE, gameObject);
        }

        // フォーカス対象を更新
        private void UpdateFocus()
        {
            // 交換するオブジェクトのバーが変わるとき呼び出す
            focus.SetParts(GetFocusObjList(), true);
        }

        // フォーカス可能なオブジェクトはここでリストに入れる
        private List<GameObject> GetFocusObjList()
        {
            List<GameObject> focusObjList = new List<GameObject>();
            // The cached part is built only once, since the page controls, left slots and buttons
            // stay the same. The right bars change with every selection, so the full list is
            // rebuilt on each call.
            if (baseFocusObjList == null)
            {
                baseFocusObjList = new List<GameObject>();

                baseFocusObjList.Add(barPageControl.LeftArrowObject);
                baseFocusObjList.Add(barPageControl.PageInputObject);
                baseFocusObjList.Add(barPageControl.RightArrowObject);

                for (int i = 0; i < choiceBarList.Count; ++i)
                {
                    baseFocusObjList.Add(choiceBarList[i].gameObject);
                }

                baseFocusObjList.Add(changeListButton);
                baseFocusObjList.Add(filterButton);
            }

            // Order of the list: close button, chosen bars, OK button, then the cached page
            // controls, left slots, list-change button and filter button.
            focusObjList.Add(closeButton);
            for (int i = 0; i < selectedbarList.Count; ++i)
            {
                focusObjList.Add(selectedbarList[i].gameObject);
            }

            focusObjList.Add(okButton.gameObject);
            focusObjList.AddRange(baseFocusObjList);

            return focusObjList;
        }
        #endregion
    }
}
