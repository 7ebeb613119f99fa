/*
 * Shows a modal panel for editing a warehouse filter (category, keyword, search type and sort
 * order) and hands the result back through a callback. Create instantiates the prefab, stores the
 * callback and a new FilterData built from the caller's. Start then builds the category bars and
 * two pull-down lists, sizes a full-screen blocking collider, fills the labels from the filter and
 * builds two focus groups. Clicks go through OnChildClick into ClickTask, which dispatches on the
 * clicked object's name. The isTask flag and the blocking collider together gate input while an
 * action or the category animation is in progress; the search and close actions invoke the
 * callback with true or false and then destroy the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 私服化倉庫　フィルター設定メニュー
/// </summary>
namespace AvatarWareHouse
{
    /// <summary>
    /// Relies on the base class routing child clicks and submits to the OnChildClick and
    /// OnChildSubmit overrides below.
    /// </summary>
    public class AvatarWarehouseFilterMenu : UiPanelControl
    {
        //  タイトル
        [SerializeField]
        private UILabel titleLabel;
        //　カテゴリー
        [SerializeField]
        private UILabel categoryTextLabel;
        /// <summary>
        /// Shows the name of the currently selected category; ClickCategoryBar rewrites it after a
        /// pick.
        /// </summary>
        [SerializeField]
        private UILabel categoryButtonLabel;
        /// <summary>
        /// Gets a UiComponentControl in Start, and ClickTask recognises clicks by the name
        /// "CategoryButton".
        /// </summary>
        [SerializeField]
        private GameObject categoryButton;

        //　キーワード検索
        [SerializeField]
        private UILabel keyWordtextLabel;


        //　検索タイプ
        [SerializeField]
        private UILabel searchTypeTextLabel;
        [SerializeField]
        private UILabel searchTypeButtonLabel;
        /// <summary>
        /// Hint shown only while the keyword is empty; SetFilterData, OnChildSubmit and ClickTask
        /// switch it on and off.
        /// </summary>
        [SerializeField]
        private UILabel keyWordMessageLabel;


        /// <summary>
        /// Filled with the CAN_TOUCH_MSG string in SetText.
        /// </summary>
        [SerializeField]
        private UILabel tapMessageLabel;

        [SerializeField]
        private GameObject searchTypeButton;

        //　ソートターゲット
        [SerializeField]
        private UILabel sortTextLabel;
        [SerializeField]
        private UILabel sortButtonLabel;

        [SerializeField]
        private GameObject sortButton;

        //　検索ボタてｎ
        [SerializeField]
        private UILabel searchButtonLabel;
        [SerializeField]
        private GameObject searchButton;

        //　閉じるボタン
        [SerializeField]
        private UILabel closeButtonLabel;
        [SerializeField]
        private GameObject closeButton;

        // キーワード入力
        [SerializeField]
        private GameObject nameInput;



        /// <summary>
        /// Builds the category bar objects in CreateCategoryBar.
        /// </summary>
        [SerializeField]
        private ScrollBarPanel categoryScrollBarPanel;
        /// <summary>
        /// Assigned by the bar-creation callback and read by GetMainCategoryObjList when SetFocus
        /// runs at the end of Start.
        /// </summary>
        private List<StStallCatBar> categoryBarList;


        // 操作モード
        private bool isTask = false;

        // 操作不可背景用
        [SerializeField]
        private BoxCollider m_ModalCol;

        /// <summary>
        /// Scales the category list open and shut; Toggle flips its direction, and
        /// CreateCategoryBar starts it collapsed at 0.001.
        /// </summary>
        [SerializeField]
        private TweenScale categoryTweenScal;
        /// <summary>
        /// Mirrors whether the category list is currently expanded, so a click on the search type
        /// or sort button can close it first.
        /// </summary>
        private bool isCategoryOpen = false;

        /// <summary>
        /// Offers the two search-type strings; its callback writes filterData.search.
        /// </summary>
        [SerializeField]
        private PullDownListButton searchTypePullDownButton;

        /// <summary>
        /// Holds the keyword text; OnChildSubmit strips its spaces and ClickSearchButton reads its
        /// label.
        /// </summary>
        [SerializeField]
        private UIInput nameInputCom;

        /// <summary>
        /// Offers the three sort strings; its callback writes filterData.sort.
        /// </summary>
        [SerializeField]
        private PullDownListButton sortTypePullDownButton;

        /// <summary>
        /// Receives the edited filter, with true from the search button and false from close or
        /// back.
        /// </summary>
        Action<AvatarWarehouseManager.FilterData, bool> dst;
        /// <summary>
        /// A working instance built from the caller's filter in Create; every edit in this panel
        /// goes to this instance.
        /// </summary>
        AvatarWarehouseManager.FilterData filterData;
        /// <summary>
        /// Cached display strings; the pull-down callback compares the chosen name against them to
        /// pick the search type.
        /// </summary>
        private string searchPullDownBarKeyWord;
        private string searchPullDownBarKeyMatch;

        /// <summary>
        /// Must be filled by CreateSortTypeBar before SetFilterData runs, because GetSortButtonText
        /// returns these fields.
        /// </summary>
        private string sorttypePullDownBarNone;
        private string sorttypePullDownBarAtoZ;
        private string sorttypePullDownBarZtoA;

        //フォーカスComponentを持たせたオブジェクトリストを渡して作成する
        private UIFocusableComponent focus;
        /// <summary>
        /// Focus group over the category bars; it stays disabled except while the category list is
        /// open.
        /// </summary>
        private UIFocusableComponent maincategoryFocus;

        /// <summary>
        /// Instantiates the panel prefab under the UI root and returns its GameObject; labels and
        /// bars are built later in Start.
        /// </summary>
        public static GameObject Create(Action<AvatarWarehouseManager.FilterData, bool> dst, AvatarWarehouseManager.FilterData filterData)
        {
            AvatarWarehouseFilterMenu copy =
                CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "AvatarWarehouseFilter01")
                    .GetComponent<AvatarWarehouseFilterMenu>();

            if (dst == null)
            {
                // A null callback is replaced by a no-op so the search and close handlers can
                // invoke dst without checking.
                dst = (data, flg) => { };
            }

            copy.dst = dst;

            // Works on a new FilterData built from the argument, so field assignments here go to
            // that instance and not to the caller's object.
            copy.filterData = new AvatarWarehouseManager.FilterData(filterData);

            return copy.gameObject;
        }
        /// <summary>
        /// Order matters: the sort strings must exist before SetFilterData reads them, and the
        /// category bars must exist before SetFocus collects them.
        /// </summary>
        private void Start()
        {

            // カテゴリー作成
            CreateCategoryBar();

            CreateSearchTypeBar();

            CreateSortTypeBar();

            // Keeps the category tween from running before the button is pressed.
            categoryTweenScal.enabled = false;

            // 操作不可背景調整
            m_ModalCol.center = new Vector3(0f, 0f, -100f);
            // Covers the whole UI root in front of the panel (z = -100); it is turned on during
            // the category animation to block input.
            m_ModalCol.size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 1f);
            m_ModalCol.enabled = false;

            // 色々つける
            categoryButton.AddComponent<UiComponentControl>().panelControll = this;
            // Sets panelControll to this panel on each of the six controls.
            searchButton.AddComponent<UiComponentControl>().panelControll = this;
            nameInput.AddComponent<UiComponentControl>().panelControll = this;
            searchTypeButton.AddComponent<UiComponentControl>().panelControll = this;
            sortButton.AddComponent<UiComponentControl>().panelControll = this;
            closeButton.AddComponent<UiComponentControl>().panelControll = this;

            // フィルターデータセット
            SetFilterData();

            // テキスト設定
            SetText();

            // Runs last because it needs the category bars built above.
            SetFocus();
        }
        /// <summary>
        /// Fills the static captions from the string table.
        /// </summary>
        private void SetText()
        {
            titleLabel.text = StringTable.GetStringTable(StringTable.TableData.EW_FILTER_TITLE);
            categoryTextLabel.text = StringTable.GetStringTable(StringTable.TableData.EW_FILTER_CATEGORY_TEXT);
            searchTypeTextLabel.text = StringTable.GetStringTable(StringTable.TableData.EW_FILTER_SEARCH_TYPE_TEXT);
            sortTextLabel.text = StringTable.GetStringTable(StringTable.TableData.EW_FILTER_SORT_TEXT);

            tapMessageLabel.text = StringTable.GetStringTable(StringTable.TableData.CAN_TOUCH_MSG);

            // The search button reuses the title string as its caption.
            searchButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.EW_FILTER_TITLE);

            closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CLOSE);

            keyWordtextLabel.text = StringTable.GetStringTable(StringTable.TableData.EW_FILTER_KEYWORD_TEXT);
        }
        /// <summary>
        /// Copies the working filter into the controls so the panel opens showing the caller's
        /// settings.
        /// </summary>
        private void SetFilterData()
        {
            categoryButtonLabel.text = GetCategoryText(filterData.kind);

            // Example: an empty searchWord shows the hint, while "abc" hides it.
            keyWordMessageLabel.enabled = filterData.searchWord.Length == 0;

            nameInputCom.text = filterData.searchWord;

            // Any search value other than KeyWord shows the match-search text.
            searchTypeButtonLabel.text = (filterData.search == AvatarWarehouseManager.FilterData.SearchType.KeyWord) ?
                                                     StringTable.GetStringTable(StringTable.TableData.EW_KEYWORD_SEARCH_TEXT) :
                                                     StringTable.GetStringTable(StringTable.TableData.EW_KEYWORD_MATCH_SEARCH_TEXT);
            sortButtonLabel.text = GetSortButtonText(filterData.sort);
        }


        // カテゴリー作成
        private void CreateCategoryBar()
        {
            // Enum values in declaration order; each bar's idx picks its value and label from this
            // array.
            Array mainCatS = System.Enum.GetValues(typeof(AvatarWarehouseManager.AvatarKind));
            // Asks for one fewer bar than there are enum values and stores the created bars
            // through the second callback.
            categoryScrollBarPanel.CreateAndSetBar<StStallCatBar>((bar, idx) =>
            {
                // This name routes a bar click to ClickCategoryBar through the swiMem table.
                bar.gameObject.name = "CategoryBar";
                bar.CatNo = (int)mainCatS.GetValue(idx);
                bar.MyActive = true;
                bar.Label.text = GetCategoryText((AvatarWarehouseManager.AvatarKind)mainCatS.GetValue(idx));
            },
                        (bars) => categoryBarList = bars,
                        mainCatS.Length - 1,
                        GameConstants.APIWAIT_PANEL_PATH,
                        this);

            // Starts collapsed, matching isCategoryOpen = false.
            categoryTweenScal.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
            isCategoryOpen = false;
        }
        /// <summary>
        /// Maps each kind to its string-table caption; a kind not listed returns an empty string.
        /// </summary>
        private string GetCategoryText(AvatarWarehouseManager.AvatarKind kind)
        {
            // 表示するテキストを種別から取得する
            switch (kind)
            {
                case AvatarWarehouseManager.AvatarKind.All:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_ALL);

                case AvatarWarehouseManager.AvatarKind.Weapon:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_WEPON);

                case AvatarWarehouseManager.AvatarKind.Cloth:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_WEAR);

                case AvatarWarehouseManager.AvatarKind.Short_Sword:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_DAGGER);

                case AvatarWarehouseManager.AvatarKind.Sword:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_SWORD);

                case AvatarWarehouseManager.AvatarKind.Two_Hand_Sword:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_GREETSWORD);

                case AvatarWarehouseManager.AvatarKind.Blunt:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_HAMMER);

                case AvatarWarehouseManager.AvatarKind.Ax:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_AX);

                case AvatarWarehouseManager.AvatarKind.Gun:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_PISTOL);

                case AvatarWarehouseManager.AvatarKind.Two_Hand_Bow:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_BOW);

                case AvatarWarehouseManager.AvatarKind.Cane:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_WARSTICK);

                case AvatarWarehouseManager.AvatarKind.Two_Hand_Gun:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_RIFLE);

                case AvatarWarehouseManager.AvatarKind.Spear:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_SPEAR);

                case AvatarWarehouseManager.AvatarKind.Two_Hand_Spear:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_GREETSPEAR);

                case AvatarWarehouseManager.AvatarKind.Knuckle:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_KNUCKLE);

                case AvatarWarehouseManager.AvatarKind.One_Hand_Cane:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_MACE);

                case AvatarWarehouseManager.AvatarKind.MagicTool:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_MODIFY);

                case AvatarWarehouseManager.AvatarKind.Shield:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_SHIELD);

                case AvatarWarehouseManager.AvatarKind.Head:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_HEAD);

                case AvatarWarehouseManager.AvatarKind.Top_Body:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_CHEST);

                case AvatarWarehouseManager.AvatarKind.Under_Body:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_BOTTOM);

                case AvatarWarehouseManager.AvatarKind.Accessory:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_ACCESSORY);

                case AvatarWarehouseManager.AvatarKind.CompositeHTU:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_COMPOSITE);

                case AvatarWarehouseManager.AvatarKind.CompositeHT:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_COMPOSITE_HT);

                case AvatarWarehouseManager.AvatarKind.CompositeTU:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_COMPOSITE_TU);

                case AvatarWarehouseManager.AvatarKind.CompositeAll:
                    return StringTable.GetStringTable(StringTable.TableData.EW_CATE_COMPOSITE_ALL);
            }

            return string.Empty;
        }
        // 検索キーワード検索等の作成
        private void CreateSearchTypeBar()
        {
            // List order sets the pull-down order: keyword search first, match search second.
            List<string> strList = new List<string>();

            searchPullDownBarKeyWord = StringTable.GetStringTable(StringTable.TableData.EW_KEYWORD_SEARCH_TEXT);
            searchPullDownBarKeyMatch = StringTable.GetStringTable(StringTable.TableData.EW_KEYWORD_MATCH_SEARCH_TEXT);
            strList.Add(searchPullDownBarKeyWord);
            strList.Add(searchPullDownBarKeyMatch);
            searchTypePullDownButton.Init(strList, (name) =>
            {
                // The selection is matched by its display text; any name other than the keyword
                // string selects Match.
                filterData.search = (name == searchPullDownBarKeyWord) ? AvatarWarehouseManager.FilterData.SearchType.KeyWord : AvatarWarehouseManager.FilterData.SearchType.Match;
            });
        }

        public override void OnChildSubmit(GameObject component)
        {
            // 半角スペースを抜く
            nameInputCom.text = nameInputCom.text.Replace(" ", "");
            nameInputCom.text = nameInputCom.text.Replace("　", "");
            if (nameInputCom.text.Length > 0)
            {
                keyWordMessageLabel.enabled = false;
            }
            else
            {
                keyWordMessageLabel.enabled = true;
                nameInputCom.text = String.Empty;
            }
        }
        // ソートタイプ作成
        private void CreateSortTypeBar()
        {
            // Order in the pull-down is None, A to Z, then Z to A.
            List<string> strList = new List<string>();

            sorttypePullDownBarNone = StringTable.GetStringTable(StringTable.TableData.EW_SORT_NONE);
            sorttypePullDownBarAtoZ = StringTable.GetStringTable(StringTable.TableData.EW_SORT_ATOZ);
            sorttypePullDownBarZtoA = StringTable.GetStringTable(StringTable.TableData.EW_SORT_ZTOA);

            strList.Add(sorttypePullDownBarNone);
            strList.Add(sorttypePullDownBarAtoZ);
            strList.Add(sorttypePullDownBarZtoA);
            // An unrecognised name falls back to None, like the None entry itself.
            sortTypePullDownButton.Init(strList, (name) =>
            {
                if (name == sorttypePullDownBarNone)
                {
                    filterData.sort = AvatarWarehouseManager.FilterData.SortType.None;
                }
                else if (name == sorttypePullDownBarAtoZ)
                {
                    filterData.sort = AvatarWarehouseManager.FilterData.SortType.AtoZ;
                }
                else if (name == sorttypePullDownBarZtoA)
                {
                    filterData.sort = AvatarWarehouseManager.FilterData.SortType.ZtoA;
                }
                else
                {
                    filterData.sort = AvatarWarehouseManager.FilterData.SortType.None;
                }
            });
        }
        /// <summary>
        /// Returns the cached sort string for the value, or an empty string for an unlisted value.
        /// </summary>
        private string GetSortButtonText(AvatarWarehouseManager.FilterData.SortType sortType)
        {
            switch (sortType)
            {
                case AvatarWarehouseManager.FilterData.SortType.None: return sorttypePullDownBarNone;
                case AvatarWarehouseManager.FilterData.SortType.AtoZ: return sorttypePullDownBarAtoZ;
                case AvatarWarehouseManager.FilterData.SortType.ZtoA: return sorttypePullDownBarZtoA;
            }

            return string.Empty;
        }

        // ボタンオスイッチ
        private Dictionary<string, int> swiMem;
        /// <summary>
        /// Ignores clicks while an action is running or while the blocking collider is on; isTask
        /// is set before the coroutine so a second click in the same frame is dropped.
        /// </summary>
        public override void OnChildClick(GameObject component)
        {
            // タスク中ならはじく
            if (isTask == true)
            {
                return;
            }

            if (m_ModalCol.enabled == true)
            {
                return;
            }
            isTask = true;
            StartCoroutine(ClickTask(component));
        }
        /// <summary>
        /// The body has no yield before its end, so it runs to completion inside the StartCoroutine
        /// call. The name table is built once, on first use.
        /// </summary>
        IEnumerator ClickTask(GameObject component)
        {
            string objName = component.name;
            if (swiMem == null)
            {
                swiMem = new Dictionary<string, int>(7);
                // Codes: 0 search, 1 close, 2 category bar, 3 category button, 4 hide the keyword
                // hint, 5 close an open category list.
                swiMem.Add("Button", 4);
                swiMem.Add("CategoryButton", 3);
                swiMem.Add("CategoryBar", 2);
                // The search type and sort buttons share code 5, so opening either pull-down first
                // collapses the category list.
                swiMem.Add("SearchTypeButton", 5);
                swiMem.Add("SortButton", 5);
                swiMem.Add("SearchButton", 0);
                swiMem.Add("CloseButton", 1);
            }
            int swi;
            if (objName != null && swiMem.TryGetValue(objName, out swi))
            {
                switch (swi)
                {
                    // Codes 0 and 1 leave isTask set because the panel is destroyed right after.
                    case 0:
                        ClickSearchButton();
                        break;

                    case 1:
                        ClickCloseButton();
                        break;

                    case 2:
                        ClickCategoryBar(component);
                        break;

                    case 3:
                        ClickCategoryButton();
                        break;

                    case 4:
                        keyWordMessageLabel.enabled = false;

                        isTask = false;

                        break;

                    case 5:
                        if (isCategoryOpen)
                        {
                            categoryTweenScal.Toggle();
                            maincategoryFocus.enabled = false;
                            isCategoryOpen = false;
                        }
                        isTask = false;
                        break;

                    default:
                        maincategoryFocus.enabled = false;
                        isTask = false;
                        break;
                }
            }
            else
            {
                // Unknown names just disable the category focus group and release isTask.
                maincategoryFocus.enabled = false;
                isTask = false;
            }
            yield break;
        }

        // 検索ボタンクリック
        private void ClickSearchButton()
        {
            // 名前をセット
            filterData.searchWord = nameInputCom.label.text;
            // 返して終わる
            dst(filterData, true);
            // The callback runs before Destroy, so the receiver sees the panel still alive.
            Destroy(gameObject);
        }
        // クローズボタンクリック
        private void ClickCloseButton()
        {
            // 返して終わる
            dst(filterData, false);
            Destroy(gameObject);
        }
        // カテゴリボタンクリック
        private void ClickCategoryButton()
        {
            if (m_ModalCol.enabled == true)
            {
                isTask = false;
                return;
            }

            categoryTweenScal.Toggle();
            isCategoryOpen = !isCategoryOpen;

            // Keyboard focus moves to the category bars only while the list is open.
            maincategoryFocus.enabled = isCategoryOpen;

            m_ModalCol.enabled = true;

            isTask = false;
        }
        // 各カテゴリークリック
        private void ClickCategoryBar(GameObject barObject)
        {
            categoryTweenScal.Toggle();

            isCategoryOpen = false;

            // CatNo was set from the enum value in CreateCategoryBar, so the cast recovers the
            // same kind.
            filterData.kind = (AvatarWarehouseManager.AvatarKind)barObject.GetComponent<StStallCatBar>().CatNo;
            categoryButtonLabel.text = GetCategoryText(filterData.kind);

            maincategoryFocus.enabled = false;

            isTask = false;
        }
        //  戻るボタン
        public override void OnBackKey()
        {
            if (isTask == true)
            {
                return;
            }

            isTask = true;

            ClickCloseButton();
        }

        /// <summary>
        /// Unblocks input after the category animation: clears the collider and the task flag.
        /// </summary>
        private void ScaleAnimationFinish()
        {
            m_ModalCol.enabled = false;
            isTask = false;
        }
        /// <summary>
        /// Builds two up/down focus groups on this object: one for the main controls and one for
        /// the category bars, which starts disabled.
        /// </summary>
        private void SetFocus()
        {
            List<GameObject> objList = GetFocusObjList();
            // フォーカス作成
            focus = UIFocusableComponent.CreateAndSetFocus(objList.ToArray(), UIFocusableComponent.OperationMode.UpAndDown, gameObject);

            List<GameObject> categoryObjList = GetMainCategoryObjList();
            maincategoryFocus = UIFocusableComponent.CreateAndSetFocus(categoryObjList.ToArray(), UIFocusableComponent.OperationMode.UpAndDown, gameObject);
            maincategoryFocus.enabled = false;
        }
        /// <summary>
        /// List order is the up/down navigation order, from category at the top down to close.
        /// </summary>
        private List<GameObject> GetFocusObjList()
        {
            List<GameObject> objs = new List<GameObject>();

            objs.Add(categoryButton);
            objs.Add(nameInputCom.gameObject);
            objs.Add(searchTypeButton);
            objs.Add(sortButton);
            objs.Add(searchButton);
            objs.Add(closeButton);

            return objs;
        }

        /// <summary>
        /// Collects the bar objects in creation order, which follows the enum order.
        /// </summary>
        private List<GameObject> GetMainCategoryObjList()
        {
            List<GameObject> objs = new List<GameObject>();

            for (int i = 0; i < categoryBarList.Count; i++)
            {
                objs.Add(categoryBarList[i].gameObject);
            }

            return objs;
        }
    }
}
