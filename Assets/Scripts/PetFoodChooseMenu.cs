/*
 * Lets the player pick pet food items from the bag or the garage and move them between a left list
 * of available items and a right list of chosen items, then hands the chosen list and the
 * experience it gives to a confirm menu. Create instantiates the prefab and calls Init, which
 * stores the caller's callback and pet and then runs InitTask. InitTask fetches equip state and
 * the garage list, filters both sources and builds the weapon and armor detail tables. Bar clicks
 * go through AddFoodToRightPanel or AddFoodToLeftPanel and then UpdateInfo, which rebuilds the
 * left rows from the source minus the selection, recomputes experience and refreshes both lists,
 * the counter, the decide button and focus. The selection is kept across bag/garage and category
 * switches, and results reach the caller only through the stored callback.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

//-----------------------------------
//ペット餌選択メニュー
//-----------------------------------
public class PetFoodChooseMenu : UiPanelControl
{
    //右
    [SerializeField]
    private UILabel labelRightTitle;
    [SerializeField]
    private UILabel labelEnhancePet;
    [SerializeField]
    private SynthesisPetBar barEnhancePet;
    /// <summary>
    /// Experience the current selection would give; CalcExp recomputes it on every UpdateInfo, and
    /// it is passed to the confirm menu.
    /// </summary>
    private int addExp = 0;
    /// <summary>
    /// Pet number taken from the PetData in Init; used to look up which foods this pet can eat and
    /// how much experience each one gives.
    /// </summary>
    private int petId = 0;

    [SerializeField]
    private UILabel labelSelectItem;

    //右 選択素材情報
    [SerializeField]
    private ScrollBarPanelInfo m_RightBarPabel; //素材バーのスクロールビューのパネルスクリプト
    /// <summary>
    /// Right-hand scroll list; its bars show m_SelectItemList starting at the list's topIndex.
    /// </summary>
    private ScrollBarList<PetFoodBar> m_RightScrollBarList; // リストのバー
    /// <summary>
    /// Placeholder bar shown on the right while nothing is selected; while it is non-null
    /// UpdateMaterialPanel does nothing, so it must be destroyed before real selection bars are
    /// filled.
    /// </summary>
    private PetFoodBar m_BarNotSelectedFood = null;

    [SerializeField]
    private UILabel valueLabelSelectCount;

    [SerializeField]
    private UILabel labelRestExp;
    [SerializeField]
    private UILabel labelExp;
    [SerializeField]
    private UILabel valueLabelExp;

    [SerializeField]
    private UIButton buttonDecide;                   // "つかう"ボタン
    [SerializeField]
    private UILabel buttonLabelDecide;               // ボタンのラベル
    [SerializeField]
    private BoxCollider boxcolDecideButton;          // 決定ボタンのコライダ
    [SerializeField]
    private UISprite spriteDecideButton;             // スプライトのグレーアウト
    [SerializeField]
    private UILabel buttonLabelCancel;

    //左
    [SerializeField]
    private UILabel labelLeftTitle;

    //左 素材情報
    [SerializeField]
    private UILabel labelBagGarage;

    [SerializeField]
    private UILabel buttonLabelBagGarage;            // "持ち物/倉庫"切り替えボタンのラベル
    [SerializeField]
    private UILabel labelCategory;
    [SerializeField]
    private PullDownListButton m_PullDownList;                 // プルダウンメニュ=
    /// <summary>
    /// Maps each category to its display name; the pull-down is built from these names, and a
    /// chosen name is mapped back to its category by string comparison.
    /// </summary>
    private CompactDictionary<ItemElementBase.NewItemKind, string> m_CatNameDic;     // カテゴリー表示名テーブル
    /// <summary>
    /// Category filter applied in UpdateCurrentItemList; ALL lets every item through.
    /// </summary>
    private ItemElementBase.NewItemKind m_NowDispKind;        // 現在ソート表示をしているカテゴリー

    [SerializeField]
    private UILabel buttonLabelCategory;             // カテゴリー選択ボタンのラベル
    [SerializeField]
    private UILabel labelEquipInfo;
    [SerializeField]
    private UILabel buttonLabelEquipInfo;
    /// <summary>
    /// Whether bars show equipment status or equipment info; applied to existing bars on toggle and
    /// to every bar refreshed afterwards.
    /// </summary>
    private bool isEquipStatusInfo = false;

    [SerializeField]
    private UICheckbox checkboxOpenDetail;
    [SerializeField]
    private UILabel checkboxLabelOpenDetail;

    [SerializeField]
    private ScrollBarPanelInfo m_LeftBarPabel = null; //素材バーのスクロールビューのパネルスクリプト
    private ScrollBarList<PetFoodBar> m_LeftScrollBarList; // リストのバー
    /// <summary>
    /// Left counterpart of m_BarNotSelectedFood, shown when the filtered source list is empty;
    /// while it exists UpdatePetPanel returns at once.
    /// </summary>
    private PetFoodBar m_BarNotExistFood = null;

    //変数
    private System.Action<GameConstants.WindowResult> callBack; //呼び出し元へのコールバック
    /// <summary>
    /// Garage entries kept by InitTask, limited to foods this pet can use.
    /// </summary>
    private List<InventoryListResponsePacket.Bag> m_GarageItemList; // 倉庫のリスト
    private List<InventoryListResponsePacket.Bag> m_BagItemList; // 持ち物のリスト
    /// <summary>
    /// Detail packets for weapon and armor entries, keyed by itemUniqueNo; bar refreshes attach
    /// them only when a key is present.
    /// </summary>
    private CompactDictionary<long, ItemInfoWeaponResponsePacket> m_UniqueWeaponInfo;
    private CompactDictionary<long, ItemInfoClothingResponsePacket> m_UniqueArmorInfo;

    /// <summary>
    /// Rows currently shown on the left: the bag or garage list filtered by category, with selected
    /// amounts taken off; UpdateCurrentItemList rebuilds it from scratch.
    /// </summary>
    private List<InventoryListResponsePacket.Bag> m_CurrentItemList;
    // 現在表示しているのが持ち物か倉庫か
    private bool isBagList = true;

    // 選択中のバーの位置
    private int rightSelectBarIndex = -1;
    /// <summary>
    /// Bar positions that focus returns to after a move; -1 means none, and each move method sets
    /// one of the pair while clearing the other.
    /// </summary>
    private int leftSelectBarIndex = -1;

    //最大限界値
    private int MATERIAL_MAX = 50;
    /// <summary>
    /// Left row count from the previous UpdateInfo or SwitchItemList; UpdateInfo compares it with
    /// the new count to decide whether to rebuild the bar space.
    /// </summary>
    private int prevCurrentItemCount = 0;

    // 選択した素材リスト
    private List<InventoryListResponsePacket.Bag> m_SelectItemList;
    // フォーカスコンポーネント
    private UIFocusableComponent m_FocusCom;

    /// <summary>
    /// 起動時
    /// </summary>
    protected override void Awake()
    {
        // Creates the empty lists and tables that Init and InitTask rely on, binds each scroll
        // list to its panel, and sets this panel as the panel control of each button's parent;
        // OnChildClick later tells those buttons apart by the parents' names.
        base.Awake();

        m_BagItemList = new List<InventoryListResponsePacket.Bag>();
        m_GarageItemList = new List<InventoryListResponsePacket.Bag>();
        m_CurrentItemList = new List<InventoryListResponsePacket.Bag>();
        m_SelectItemList = new List<InventoryListResponsePacket.Bag>();
        m_UniqueWeaponInfo = new CompactDictionary<long, ItemInfoWeaponResponsePacket>();
        m_UniqueArmorInfo = new CompactDictionary<long, ItemInfoClothingResponsePacket>();

        m_LeftScrollBarList = new ScrollBarList<PetFoodBar>();
        m_LeftScrollBarList.Initialize(m_LeftBarPabel);
        m_RightScrollBarList = new ScrollBarList<PetFoodBar>();
        m_RightScrollBarList.Initialize(m_RightBarPabel);

        // ボタンのクリックイベント設定
        buttonLabelBagGarage.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        buttonLabelEquipInfo.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        buttonLabelDecide.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        buttonLabelCancel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

        // カテゴリー表示名テーブル
        m_CatNameDic = new CompactDictionary<ItemElementBase.NewItemKind, string>();
        // Starts unfiltered.
        m_NowDispKind = ItemElementBase.NewItemKind.ALL;
        m_CatNameDic.Add(ItemElementBase.NewItemKind.ALL, StringTable.GetStringTable(StringTable.TableData.Tag_TEXT1910));
        m_CatNameDic.Add(ItemElementBase.NewItemKind.CONSUMABLE, StringTable.GetStringTable(StringTable.TableData.Tag_TEXT224));
        m_CatNameDic.Add(ItemElementBase.NewItemKind.WEAPON, StringTable.GetStringTable(StringTable.TableData.Tag_TEXT220));
        m_CatNameDic.Add(ItemElementBase.NewItemKind.ARMOR, StringTable.GetStringTable(StringTable.TableData.Tag_TEXT221));
        m_CatNameDic.Add(ItemElementBase.NewItemKind.ACCESSORY, StringTable.GetStringTable(StringTable.TableData.Tag_TEXT225));
        m_CatNameDic.Add(ItemElementBase.NewItemKind.MATERIAL, StringTable.GetStringTable(StringTable.TableData.Tag_TEXT222));
        m_CatNameDic.Add(ItemElementBase.NewItemKind.OTHER, StringTable.GetStringTable(StringTable.TableData.Tag_TEXT223));
    }

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="itemList">正式使用のペット餌インベントリ</param>
    /// <returns></returns>
    public static PetFoodChooseMenu Create(System.Action<GameConstants.WindowResult> callBack, List<InventoryListResponsePacket.Bag> itemList, PetData petData)
    {
        // Instantiates the full-window prefab under the UI root and initializes it at once; when
        // this returns, the panel is already loading its lists in a coroutine.
        var result = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Prefabs/Component/UiPanelComponent/---Full---/UiFullWindowPetFoodChooseMenu").GetComponent<PetFoodChooseMenu>();
        result.Init(callBack, itemList, petData);
        return result;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="_callBack">コールバック</param>
    /// <param name="itemList">正式使用のペット餌インベントリ</param>    
    public void Init(System.Action<GameConstants.WindowResult> _callBack, List<InventoryListResponsePacket.Bag> itemList, PetData petData)
    {
        // Init expects the lists from Awake to exist and the object to be active, because InitTask
        // runs as a coroutine on it.
        this.callBack = _callBack;

        this.petId = petData.pet_no;

        this.barEnhancePet.PetData = petData;

        // Static labels are set before the item data arrives, so titles show while InitTask is
        // still waiting.
        this.SetText();

        StartCoroutine(this.InitTask(itemList));
    }


    /// <summary>
    /// 初期化タスク
    /// </summary>
    /// <returns></returns>
    IEnumerator InitTask(List<InventoryListResponsePacket.Bag> itemList)
    {
        // Filled by the equip-list callback; CheckEquip uses it below to drop equipped items.
        EquipListResponsePacket eqRes = null;

        // Item numbers this pet can eat; used here only to filter garage entries.
        List<int> useFoodList = GlobalResources.GLOBAL_RESOURCES.petFoodItemData.GetUseFoodList(petId);

        yield return CommonApi.GetEquipInfoListStart((res) =>
        {
            eqRes = res;
        });

        // 倉庫一覧を取得
        InventoryListResponsePacket.Bag[] garageItems = new InventoryListResponsePacket.Bag[0];
        // garageItems starts as an empty array, so if the callback never assigns it the filter
        // loop below adds nothing.
        yield return CommonApi.ListupGarageStart((garageBags, garageMax) =>
        {
            garageItems = garageBags;
        });

        m_GarageItemList.Clear();
        for (int cnt = 0; cnt < garageItems.Length; cnt++)
        {
            // ペット餌アイテムのみ
            if (!useFoodList.Contains(garageItems[cnt].itemNo))
            {
                continue;
            }

            m_GarageItemList.Add(garageItems[cnt]);
        }

        //-----持ち物一覧-----
        CommonUtilBase.CreateConnectDialog();
        ItemData itemData = GlobalResources.GLOBAL_RESOURCES.itemData;

        // Bag entries are filtered here only for lock and equip state; unlike the garage, they are
        // not checked against useFoodList.
        for (int i = 0; i < itemList.Count; i++)
        {
            InventoryListResponsePacket.Bag li = itemList[i];

            // ロック装備はスルー
            if (li.locked == true)
            {
                continue;
            }

            // 装備中のアイテムはスルー
            if (CommonUtil.CheckEquip(eqRes, li.itemUniqueNo))
            {
                continue;
            }

            m_BagItemList.Add(li);
        }

        // Both detail tables are refilled from scratch with bag entries, then garage entries are
        // added to the same tables.
        m_UniqueWeaponInfo.Clear();
        m_UniqueArmorInfo.Clear();
        for (int i = 0; i < m_BagItemList.Count; i++)
        {
            InventoryListResponsePacket.Bag li = m_BagItemList[i];
            ItemElement tItemElement = itemData.find(li.itemNo);

            // 専用武器識別処理
            if (tItemElement.itemKind == (int)ItemElementBase.NewItemKind.WEAPON)
            {
                m_UniqueWeaponInfo.Add(li.itemUniqueNo, CommonUtil.GetDisguiseWeaponUniquePacket(li));
            }

            // 専用防具識別処理
            if (tItemElement.itemKind == (int)ItemElementBase.NewItemKind.ARMOR)
            {

                m_UniqueArmorInfo.Add(li.itemUniqueNo, CommonUtil.GetDisguiseClothUniquePacket(li));
            }
        }
        CommonUtilBase.DeleteConnectDialog();

        // 倉庫アイテムの識別情報
        for (int i = 0; i < m_GarageItemList.Count; i++)
        {
            InventoryListResponsePacket.Bag li = m_GarageItemList[i];
            ItemElement tItemElement = itemData.find(li.itemNo);

            if (tItemElement.itemKind == (int)ItemElementBase.NewItemKind.WEAPON)
            {
                m_UniqueWeaponInfo.Add(li.itemUniqueNo, CommonUtil.GetDisguiseWeaponUniquePacket(li));
            }
            if (tItemElement.itemKind == (int)ItemElementBase.NewItemKind.ARMOR)
            {
                m_UniqueArmorInfo.Add(li.itemUniqueNo, CommonUtil.GetDisguiseClothUniquePacket(li));
            }
        }

        // Left bars are created for the full bag count with an empty setup callback; UpdateInfo
        // below fills them through UpdatePetPanel.
        m_LeftScrollBarList.BarClickFunc = (bar) => { ClickLeftBar(bar); };
        m_LeftBarPabel.BarScrollFunc = UpdatePetPanel;
        m_LeftScrollBarList.CreateAndSetBar((bar, index) => { }, m_BagItemList.Count, PetFoodBar.resPath);

        m_RightScrollBarList.BarClickFunc = (bar) => { ClickRightBar(bar); };
        m_RightBarPabel.BarScrollFunc = UpdateMaterialPanel;

        // The right list starts with only the placeholder bar, since nothing is selected yet.
        CreateNoSelectedBar();
        // Focus has to exist before UpdateInfo, which ends in UpdateFocus and reads m_FocusCom.
        SetFocus();

        // Seeding with the bag count, which matches the bars just created, keeps the first
        // UpdateInfo from rebuilding the bar space while nothing is filtered or selected; an empty
        // bag goes straight to the placeholder.
        prevCurrentItemCount = m_BagItemList.Count;
        UpdateInfo();


        //-----プルダウンメニュセット-----
        List<string> catNameList = new List<string>();
        foreach (var str in m_CatNameDic.Values)
        {
            catNameList.Add(str);
        }
        // A chosen name is mapped back by comparing it with each table value; the first category
        // whose name matches is used.
        m_PullDownList.Init(catNameList, (str) =>
        {
            foreach (KeyValuePair<ItemElementBase.NewItemKind, string> pair in m_CatNameDic)
            {
                if (pair.Value == str)
                {
                    ChangeCategory(pair.Key);
                    break;
                }
            }
        });

        // Decide stays disabled until something is selected; UpdateInfo sets it from the selection
        // count.
        enableDecideButton(false);
    }

    /// <summary>
    /// 倉庫アイテムのユニーク情報の取得
    /// </summary>
    /// <param name="uniqueID"></param>
    /// <returns></returns>
    Coroutine WeaponUniqueInfoGet(long uniqueID)
    {
        // Starts a fetch of one weapon's detail packet and stores it under uniqueID when it
        // arrives; the returned Coroutine lets a caller yield until the entry exists.
        return StartCoroutine(CreateWindowManager.weaponUniqueInfoGet((in_res) =>
        {
            m_UniqueWeaponInfo.Add(uniqueID, in_res);
        }, uniqueID));
    }
    /// <summary>
    /// 倉庫アイテムのユニーク情報の取得
    /// </summary>
    /// <param name="uniqueID"></param>
    /// <returns></returns>
    Coroutine ArmorUniqueInfoGet(long uniqueID)
    {
        // Armor counterpart of WeaponUniqueInfoGet, filling m_UniqueArmorInfo.
        return StartCoroutine(CreateWindowManager.armorUniqueInfoGet((in_res) =>
        {
            m_UniqueArmorInfo.Add(uniqueID, in_res);
        }, uniqueID));
    }




    //--------------------------------------
    //表示
    //--------------------------------------

    /// <summary>
    /// 表示
    /// </summary>
    private void SetText()
    {
        //左側
        labelLeftTitle.text = StringTable.GetStringTable(StringTable.TableData.Tag_TEXT3991);

        //右
        labelRightTitle.text = StringTable.GetStringTable(StringTable.TableData.Tag_TEXT3992);
        labelEnhancePet.text = StringTable.GetStringTable(StringTable.TableData.Tag_TEXT3966);
        labelSelectItem.text = StringTable.GetStringTable(StringTable.TableData.Tag_TEXT3585);
        // The counter starts with zero selected against the MATERIAL_MAX cap; UpdateInfo later
        // rewrites it with the same format.
        valueLabelSelectCount.text = string.Format(StringTable.GetStringTable(StringTable.TableData.Tag_TEXT1681), 0, MATERIAL_MAX);
        labelExp.text = StringTable.GetStringTable(StringTable.TableData.Tag_TEXT3964);

        buttonLabelBagGarage.text = StringTable.GetStringTable(StringTable.TableData.Tag_TEXT1603);
        labelBagGarage.text = StringTable.GetStringTable(StringTable.TableData.Tag_TEXT1605);

        labelCategory.text = StringTable.GetStringTable(StringTable.TableData.Tag_TEXT1668);

        labelEquipInfo.text = StringTable.GetStringTable(StringTable.TableData.Tag_TEXT1678);
        buttonLabelEquipInfo.text = StringTable.GetStringTable(StringTable.TableData.Tag_TEXT1679);
        checkboxLabelOpenDetail.text = StringTable.GetStringTable(StringTable.TableData.Tag_TEXT3939);
        buttonLabelCancel.text = StringTable.GetStringTable(StringTable.TableData.Tag_TEXT1);
        buttonLabelDecide.text = StringTable.GetStringTable(StringTable.TableData.Tag_TEXT3986);
    }

    //--------------------------------------
    //クリックイベント
    //--------------------------------------

    /// <summary>
    /// 子供クリック
    /// </summary>
    /// <param name="component"></param>
    public override void OnChildClick(GameObject component)
    {
        // Any button click clears the remembered bar positions, so UpdateFocus does not pull focus
        // back to a list bar.
        leftSelectBarIndex = -1;
        rightSelectBarIndex = -1;

        // Buttons are matched by GameObject name: the label's parent for the first three, the
        // button object itself for decide.
        string target = component.name;
        if (target == buttonLabelBagGarage.transform.parent.name)
        {
            ClickBagOrGrageButton();
        }
        else if (target == buttonLabelEquipInfo.transform.parent.name)
        {
            ClickEquipInfoButton();
        }
        else if (target == buttonLabelCancel.transform.parent.name)
        {
            ClickCancelButton();
        }
        else if (target == buttonDecide.name)
        {
            ClickOKButton();
        }
    }
    /// <summary>
    /// The back key acts as cancel only while no connecting dialog exists; otherwise it is ignored.
    /// </summary>
    public override void OnBackKey()
    {
        //ダイアログが表示されていないなら
        if (!ConnectingDialogBase.IsExist)
        {
            ClickCancelButton();
        }
    }


    /// <summary>
    /// 決定ボタン
    /// </summary>
    private void ClickOKButton()
    {
        // The panel is hidden rather than destroyed, so a CANCEL from the confirm menu can show it
        // again with its selection intact.
        this.gameObject.SetActive(false);

        PetFoodUseConfirmMenu menu = null;

        menu = PetFoodUseConfirmMenu.Create((res) =>
        {
            switch (res)
            {
                // A fed pet (its result window closed) is NOT_RESULT: handed on as OK, which the management window reloads on.
                case GameConstants.WindowResult.NOT_RESULT:
                    res = GameConstants.WindowResult.OK;
                    goto case GameConstants.WindowResult.OK;
                // OK and BACK_TO_TOP close the confirm menu and forward the result; this panel is
                // left hidden and nothing here destroys it.
                case GameConstants.WindowResult.OK:

                    Destroy(menu.gameObject);

                    // 選択した素材を返す
                    this.callBack(res);
                    break;

                case GameConstants.WindowResult.CANCEL:
                    Destroy(menu.gameObject);
                    this.gameObject.SetActive(true);
                    break;

                case GameConstants.WindowResult.BACK_TO_TOP:

                    Destroy(menu.gameObject);
                    this.callBack(res);
                    break;

                //指定なし
                default:

                    // Other results leave the confirm menu open and this panel hidden.
                    break;

            }

        }, PetFoodUseConfirmMenu.Mode.NormalConfirm,
          this.m_SelectItemList,
          this.barEnhancePet.PetData,
          addExp);
    }
    /// <summary>
    /// キャンセルボタン
    /// </summary>
    private void ClickCancelButton()
    {
        // Only reports CANCEL; the panel is neither hidden nor destroyed here.
        callBack(GameConstants.WindowResult.CANCEL);
    }

    /// <summary>
    /// "持ち物/倉庫"切り替えボタンをクリック
    /// </summary>
    private void ClickBagOrGrageButton()
    {
        // The selection is not cleared on a switch, so items chosen from one source stay selected
        // while the other source is shown.
        isBagList = !isBagList;
        SwitchItemList();
        buttonLabelBagGarage.text = isBagList ? StringTable.GetStringTable(StringTable.TableData.Tag_TEXT1603) : StringTable.GetStringTable(StringTable.TableData.Tag_TEXT1604);
    }

    /// <summary>
    /// 「装備状態/装備情報」切り替えボタンをクリック
    /// </summary>
    private void ClickEquipInfoButton()
    {
        // Existing bars are updated directly here; bars refreshed later get the flag from
        // UpdatePetPanel and UpdateMaterialPanel.
        isEquipStatusInfo = !isEquipStatusInfo;

        for (int i = 0; i < m_LeftScrollBarList.list.Count; i++)
        {
            m_LeftScrollBarList.list[i].EnableStatusInfo(isEquipStatusInfo);
        }
        for (int i = 0; i < m_RightScrollBarList.list.Count; i++)
        {
            m_RightScrollBarList.list[i].EnableStatusInfo(isEquipStatusInfo);
        }

        buttonLabelEquipInfo.text = isEquipStatusInfo
            ? StringTable.GetStringTable(StringTable.TableData.Tag_TEXT1680)
            : StringTable.GetStringTable(StringTable.TableData.Tag_TEXT1679);
    }


    /// <summary>
    /// 左バーをクリック
    /// </summary>
    private void ClickLeftBar(GameObject bar)
    {
        // The guards ignore clicks when no rows are listed, when the pet is at max level, or when
        // the selection already holds MATERIAL_MAX entries; UpdatePetPanel also marks bars
        // unselectable in the last two cases.
        if (m_CurrentItemList.Count <= 0)
        {
            return;
        }

        PetFoodBar selectBar = bar.GetComponent<PetFoodBar>();

        if (this.barEnhancePet.isLvMax)
        {
            return;
        }
        if (m_SelectItemList.Count >= MATERIAL_MAX)
        {
            return;
        }

        // With the detail checkbox on, the amount is chosen in a preview window, and this panel
        // stays hidden until the window's callback runs, whatever the result.
        if (checkboxOpenDetail.isChecked)
        {
            this.gameObject.SetActive(false);

            ItemDetailPreviewWindow menu = null;

            // 詳細ウィンドウで使う個数を選択
            menu = ItemDetailPreviewWindow.Create((str, cnt) =>
            {
                this.gameObject.SetActive(true);

                // Only the decision result moves items; any other result just closes the preview.
                if (str == "decision")
                {
                    InventoryListResponsePacket.Bag item = selectBar.ItemInfo;

                    // Choosing fewer than the bar holds moves only cnt; for example, picking 3 of
                    // 10 adds 3 to the selection and leaves 7 on the left.
                    if (cnt != selectBar.ItemInfo.itemCount)
                    {
                        // 一部だけ選択パネルへ移す
                        int selectIndex = m_SelectItemList.FindIndex((it) => { return it.itemUniqueNo == item.itemUniqueNo; });
                        // A selection entry with the same unique number is topped up; otherwise
                        // the placeholder is removed and a new right bar with count cnt is added
                        // at the bottom.
                        if (selectIndex >= 0)
                        {
                            item = m_SelectItemList[selectIndex];
                            item.itemCount += cnt;
                            m_SelectItemList[selectIndex] = item;
                        }
                        else
                        {
                            DestroyNoSelectedBar();
                            item.itemCount = cnt;
                            PetFoodBar addBar = m_RightScrollBarList.CreateAddBar(PetFoodBar.resPath);
                            m_RightScrollBarList.RepositionBottom();
                            addBar.SetItemInfo(item, this.petId);
                            m_SelectItemList.Add(item);
                        }

                        //左パネルの更新
                        int currentIndex = m_CurrentItemList.FindIndex((it) => { return it.itemUniqueNo == item.itemUniqueNo; });
                        // The left entry is found again by unique number, reduced by cnt and
                        // written back so the list holds the new count.
                        item = m_CurrentItemList[currentIndex];
                        item.itemCount -= cnt;
                        m_CurrentItemList[currentIndex] = item;
                    }
                    else
                    {
                        // 全部を選択パネルへ移す
                        int selectIndex = m_SelectItemList.FindIndex((it) => { return it.itemUniqueNo == item.itemUniqueNo; });
                        // Moving a whole stack onto an existing selection entry merges the counts
                        // and removes the left bar; otherwise AddFoodToRightPanel does the move.
                        if (selectIndex >= 0)
                        {
                            item = m_SelectItemList[selectIndex];
                            item.itemCount += cnt;
                            m_SelectItemList[selectIndex] = item;
                            m_LeftScrollBarList.DestroyBar(selectBar);
                        }
                        else
                        {
                            AddFoodToRightPanel(selectBar);
                        }
                    }

                    //情報の更新
                    UpdateInfo();
                }

                Destroy(menu.gameObject);
            }, selectBar.ItemInfo, null);
            menu.TitleLabelText = StringTable.GetStringTable(StringTable.TableData.Tag_TEXT215);
        }
        else
        {
            // Without the checkbox a click moves the whole stack.
            AddFoodToRightPanel(selectBar);
            UpdateInfo();
        }
    }
    /// <summary>
    /// 右バーをクリック
    /// </summary>
    private void ClickRightBar(GameObject bar)
    {
        // A right-bar click returns its whole entry to the left; the guard ignores clicks while
        // the selection is empty.
        if (m_SelectItemList.Count <= 0)
        {
            return;
        }

        PetFoodBar selectBar = bar.GetComponent<PetFoodBar>();
        AddFoodToLeftPanel(selectBar);

        UpdateInfo();
    }

    /// <summary>
    /// ペットバーを更新する
    /// </summary>
    private void UpdatePetPanel(int startIndex)
    {
        // 素材がないバーを表示中なら終了
        if (m_BarNotExistFood != null)
        {
            // While the empty-list placeholder exists the left bars hold no rows, so nothing is
            // filled.
            return;
        }

        if (startIndex < 0)
        {
            startIndex = 0;
        }

        // 末尾を超える場合は表示位置を詰める
        if (m_CurrentItemList.Count <= startIndex + m_LeftScrollBarList.listCount)
        {
            // Pulls the window back so it ends at the last row, never below 0: with 10 rows, 6
            // bars and a start of 7, 10 <= 13 gives a start of 4, and rows 4 to 9 are shown.
            startIndex = Mathf.Max(0, m_CurrentItemList.Count - m_LeftScrollBarList.listCount);
        }

        // 素材の選択上限に達しているか
        bool catCondition = (m_SelectItemList.Count >= MATERIAL_MAX);

        // j indexes bars and i indexes rows; the loop stops at whichever runs out first.
        int j = 0;
        for (int i = startIndex; i < m_CurrentItemList.Count && j < m_LeftScrollBarList.listCount; i++, j++)
        {
            // ペットバーに保持しているアイテム情報をセット
            m_LeftScrollBarList.list[j].SetItemInfo(m_CurrentItemList[i], this.petId);
            m_LeftScrollBarList.list[j].EnableStatusInfo(isEquipStatusInfo);

            if (m_UniqueWeaponInfo.ContainsKey(m_CurrentItemList[i].itemUniqueNo))
            {
                m_LeftScrollBarList.list[j].SetWeaponInfo(m_CurrentItemList[i], m_UniqueWeaponInfo[m_CurrentItemList[i].itemUniqueNo]);
            }

            if (m_UniqueArmorInfo.ContainsKey(m_CurrentItemList[i].itemUniqueNo))
            {
                m_LeftScrollBarList.list[j].SetArmorInfo(m_CurrentItemList[i], m_UniqueArmorInfo[m_CurrentItemList[i].itemUniqueNo]);
            }

            // ペットのレベルが最大なら
            if (this.barEnhancePet.isLvMax)
            {
                // Max level takes precedence over the selection cap when choosing the disabled
                // text; in both cases the bar cannot be selected.
                m_LeftScrollBarList.list[j].DisableSelect(StringTable.GetStringTable(StringTable.TableData.Tag_TEXT1622));
                continue;
            }
            if (catCondition)
            {
                m_LeftScrollBarList.list[j].DisableSelect(StringTable.GetStringTable(StringTable.TableData.Tag_TEXT342));
                continue;
            }

            // 選択できる時
            m_LeftScrollBarList.list[j].EnableSelect();
        }
    }
    /// <summary>
    /// 素材バーを更新する
    /// </summary>
    private void UpdateMaterialPanel(int startIndex)
    {
        // 未選択のバーを表示中なら終了
        if (m_BarNotSelectedFood != null)
        {
            // While the no-selection placeholder exists nothing is filled.
            return;
        }

        if (startIndex < 0)
        {
            startIndex = 0;
        }

        // 末尾を超える場合は表示位置を詰める
        if (m_SelectItemList.Count <= startIndex + m_RightScrollBarList.listCount)
        {
            startIndex = m_SelectItemList.Count - m_RightScrollBarList.listCount;
        }

        int i = 0;
        for (int si = startIndex; si < m_SelectItemList.Count && i < m_RightScrollBarList.listCount; si++, i++)
        {
            m_RightScrollBarList.list[i].SetItemInfo(m_SelectItemList[si], this.petId);
            m_RightScrollBarList.list[i].EnableStatusInfo(isEquipStatusInfo);

            if (m_UniqueWeaponInfo.ContainsKey(m_SelectItemList[si].itemUniqueNo))
            {
                m_RightScrollBarList.list[i].SetWeaponInfo(m_SelectItemList[si], m_UniqueWeaponInfo[m_SelectItemList[si].itemUniqueNo]);
            }

            if (m_UniqueArmorInfo.ContainsKey(m_SelectItemList[si].itemUniqueNo))
            {
                m_RightScrollBarList.list[i].SetArmorInfo(m_SelectItemList[si], m_UniqueArmorInfo[m_SelectItemList[si].itemUniqueNo]);
            }
        }
    }


    /// <summary>
    /// 指定したペット餌のみの表示パネルに追加する
    /// 素材パネルから、ペット餌パネルへ
    /// </summary>
    private void AddFoodToRightPanel(PetFoodBar selectBar)
    {
        // Records the clicked bar's left position so UpdateFocus can return focus near it.
        rightSelectBarIndex = -1;

        leftSelectBarIndex = m_LeftScrollBarList.FindIndex(selectBar);

        DestroyNoSelectedBar();
        // The whole left entry leaves the shown rows; callers follow with UpdateInfo, which
        // rebuilds the rows and fills the bars.
        m_CurrentItemList.Remove(selectBar.ItemInfo);

        //素材パネルから素材を消す
        if (m_LeftScrollBarList.ViewMax <= m_CurrentItemList.Count)
        {
            // While at least ViewMax rows remain, the bars are reused for scrolling, so only one
            // bar's worth of space is removed; with fewer rows the clicked bar itself is
            // destroyed.
            m_LeftScrollBarList.RemoveBarSpace();
        }
        else
        {
            m_LeftScrollBarList.DestroyBar(selectBar);
        }

        // 選択リストから対象の素材の位置検索
        int materialIndex = m_SelectItemList.FindIndex((item) => { return item.itemUniqueNo == selectBar.ItemInfo.itemUniqueNo; });

        // An entry that is already selected, for example after a partial move, gets the full count
        // added; a new entry gets a blank right bar that UpdateMaterialPanel fills during the
        // caller's UpdateInfo.
        if (materialIndex >= 0)
        {
            var selectItem = m_SelectItemList[materialIndex];
            selectItem.itemCount += selectBar.ItemInfo.itemCount;
            m_SelectItemList[materialIndex] = selectItem;
        }
        else
        {
            // 選択パネルに素材を追加
            m_SelectItemList.Add(selectBar.ItemInfo);
            m_RightScrollBarList.CreateAddBar(PetFoodBar.resPath);

            m_RightScrollBarList.RepositionBottom();
        }

        m_LeftScrollBarList.RepositionHoldScroll();
    }

    /// <summary>
    /// 素材パネルに素材を表示させる
    /// ペット餌パネルから、素材ペットへ
    /// </summary>
    private void AddFoodToLeftPanel(PetFoodBar selectBar)
    {
        // Reverse of AddFoodToRightPanel: records the right position for focus and clears the left
        // placeholder so rows can be filled again.
        leftSelectBarIndex = -1;

        rightSelectBarIndex = m_RightScrollBarList.FindIndex(selectBar);

        DestroyNotExistBar();

        // 選択パネルから素材を削除
        m_SelectItemList.Remove(selectBar.ItemInfo);

        //ペット餌のパネルから素材を消す
        if (m_RightScrollBarList.ViewMax <= m_SelectItemList.Count)
        {
            // Same reuse rule as on the left; when the last entry leaves, the no-selection
            // placeholder comes back.
            m_RightScrollBarList.RemoveBarSpace();
        }
        else
        {
            m_RightScrollBarList.DestroyBar(selectBar);

            if (m_SelectItemList.Count <= 0)
            {
                CreateNoSelectedBar();
            }
        }

        // Only an item from the source currently shown is put back on the left; an item from the
        // other source reappears when that source is shown, because UpdateCurrentItemList derives
        // rows from the source list.
        int itemIndex = -1;
        // 所持アイテムから検索
        if (isBagList)
        {
            itemIndex = m_BagItemList.FindIndex((item) => { return item.itemUniqueNo == selectBar.ItemInfo.itemUniqueNo; });
        }

        // 倉庫一覧から検索
        else
        {
            itemIndex = m_GarageItemList.FindIndex((item) => { return item.itemUniqueNo == selectBar.ItemInfo.itemUniqueNo; });
        }

        // 表示中のリストにないなら終了
        if (itemIndex < 0)
        {
            return;
        }

        // アイテムリストから対象の素材の位置検索
        int materialIndex = m_CurrentItemList.FindIndex((item) => { return item.itemUniqueNo == selectBar.ItemInfo.itemUniqueNo; });

        // A partial stack still on the left absorbs the returned count without a new bar.
        if (materialIndex >= 0)
        {
            var currentItem = m_CurrentItemList[materialIndex];
            currentItem.itemCount += selectBar.ItemInfo.itemCount;
            m_CurrentItemList[materialIndex] = currentItem;
            return;
        }

        m_CurrentItemList.Add(selectBar.ItemInfo);
        m_LeftScrollBarList.CreateAddBar(PetFoodBar.resPath);
        m_LeftScrollBarList.RepositionHoldScroll();

        m_RightScrollBarList.RepositionHoldScroll();
    }

    //----------移動先がない-----------
    private void CreateNotExistBar()
    {
        // プレハブ設定リストのバーを全削除して表示位置をリセット
        m_LeftScrollBarList.AllBarDestroy();

        // 素材がないバーを作成
        if (m_BarNotExistFood == null)
        {
            // インスタンス生成して設定を反映
            m_BarNotExistFood = CommonApiBase.CreateUi(m_LeftScrollBarList.BarRoot.name, PetFoodBar.resPath, true).GetComponent<PetFoodBar>();
            // The placeholder is created once and kept in the list until DestroyNotExistBar; later
            // calls only reset its text, position and visibility.
            m_BarNotExistFood.name = "barNotExist";
            m_LeftScrollBarList.AddBar(m_BarNotExistFood);
        }
        m_BarNotExistFood.transform.SetLocalPosZ(0);

        m_BarNotExistFood.SetNotExist(StringTable.GetStringTable(StringTable.TableData.Tag_TEXT344));
        m_BarNotExistFood.gameObject.SetActive(true);

        // スクロール位置をリセット
        m_LeftScrollBarList.ScrollReset();
    }

    /// <summary>
    /// Must run before rows can be shown again, because UpdatePetPanel skips filling while the
    /// placeholder exists.
    /// </summary>
    private void DestroyNotExistBar()
    {
        if (m_BarNotExistFood != null)
        {
            // 移動先がないバーを完全に削除
            m_LeftScrollBarList.DestroyBar(m_BarNotExistFood);
            m_BarNotExistFood = null;
        }
    }

    /// <summary>
    /// バー作成
    /// </summary>
    private void CreateNoSelectedBar()
    {
        // プレハブ設定リストのバーを全削除して表示位置をリセット
        m_RightScrollBarList.AllBarDestroy();

        // 素材がないバーを作成
        if (m_BarNotSelectedFood == null)
        {
            // インスタンス生成して設定を反映
            m_BarNotSelectedFood = CommonApiBase.CreateUi(m_RightScrollBarList.BarRoot.name, PetFoodBar.resPath, true).GetComponent<PetFoodBar>();
            // Created once; later calls only reset its text and show it.
            m_BarNotSelectedFood.name = "barNotSelected";
            m_RightScrollBarList.AddBar(m_BarNotSelectedFood);
            m_BarNotSelectedFood.transform.SetLocalPosZ(0);

        }
        m_BarNotSelectedFood.SetNotExist(StringTable.GetStringTable(StringTable.TableData.Tag_TEXT343));
        m_BarNotSelectedFood.gameObject.SetActive(true);

        // スクロール位置をリセット
        m_RightScrollBarList.ScrollReset();
    }
    /// <summary>
    /// Called before a bar is added to the right list.
    /// </summary>
    private void DestroyNoSelectedBar()
    {
        if (m_BarNotSelectedFood != null)
        {
            // 素材を追加してくださいバーを完全に削除
            m_RightScrollBarList.DestroyBar(m_BarNotSelectedFood);
            m_BarNotSelectedFood = null;
        }
    }

    /// <summary>
    /// バー等の表示の更新
    /// </summary>
    private void UpdateInfo()
    {
        // Rows are rebuilt first because every later step reads m_CurrentItemList.
        UpdateCurrentItemList();

        // ペット餌がなくなったら素材がないバーを出す
        if (m_CurrentItemList.Count <= 0)
        {
            CreateNotExistBar();
        }
        // 数が大きく変わったか、なくなった状態から戻ったらバーの枠を作り直す
        else if (Mathf.Abs(prevCurrentItemCount - m_CurrentItemList.Count) >= 2
            || (prevCurrentItemCount == 0 && m_CurrentItemList.Count == 1))
        {
            // A change of two or more rows, or a return from empty to one row, rebuilds the left
            // bar space; a one-row change is left to the bar removal or addition in the move
            // methods. For example, going from 5 rows to 2 rebuilds, but 5 to 4 does not.
            DestroyNotExistBar();
            m_LeftScrollBarList.SetBarSpaceSize(PetFoodBar.resPath, m_CurrentItemList.Count);
        }
        prevCurrentItemCount = m_CurrentItemList.Count;

        CalcExp();

        // Both lists are refreshed at their current scroll positions.
        UpdatePetPanel(m_LeftScrollBarList.topIndex);
        UpdateMaterialPanel(m_RightScrollBarList.topIndex);

        valueLabelSelectCount.text = string.Format(StringTable.GetStringTable(StringTable.TableData.Tag_TEXT1681), m_SelectItemList.Count, MATERIAL_MAX);
        // The counter turns red once the cap is reached.
        valueLabelSelectCount.color = m_SelectItemList.Count >= MATERIAL_MAX ? Color.red : Color.white;

        enableDecideButton((m_SelectItemList.Count > 0));

        UpdateFocus();
    }

    /// <summary>
    /// 現在表示している持ち物/倉庫アイテムをリストアップ(素材には除外)
    /// </summary>
    private void UpdateCurrentItemList()
    {
        // The source list comes from the bag/garage toggle; selected amounts are subtracted by
        // matching itemUniqueNo.
        List<InventoryListResponsePacket.Bag> itemNewList = isBagList ? m_BagItemList : m_GarageItemList;
        
        m_CurrentItemList.Clear();

        // 表示カテゴリー外と選択済みの除外
        foreach (var itemInfo in itemNewList)
        {
            ItemElement tItemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemInfo.itemNo);
            // Rows outside the chosen category are skipped unless the filter is ALL.
            if (tItemElement.itemKind != (int)m_NowDispKind && m_NowDispKind != ItemElementBase.NewItemKind.ALL)
            {
                continue;
            }

            InventoryListResponsePacket.Bag itemValue = itemInfo;

            int selectItemIndex = m_SelectItemList.FindIndex((item) => { return item.itemUniqueNo == itemInfo.itemUniqueNo; });

            // 選択アイテム分を減らす
            if (selectItemIndex >= 0)
            {
                // A partly selected stack shows the rest, for example 10 owned with 4 selected
                // shows 6; a fully selected stack is left out.
                if (m_SelectItemList[selectItemIndex].itemCount != itemInfo.itemCount)
                {
                    itemValue.itemCount -= m_SelectItemList[selectItemIndex].itemCount;
                }
                else
                {
                    continue;
                }
            }
            m_CurrentItemList.Add(itemValue);
        }
    }

    /// <summary>
    /// 持ち物/倉庫切り替え
    /// </summary>
    private void SwitchItemList()
    {
        // Unlike UpdateInfo, this always resizes the bar space, since the new source can have any
        // number of rows; experience and the right list are untouched because the selection does
        // not change.
        UpdateCurrentItemList();

        if (m_CurrentItemList.Count > 0)
        {
            DestroyNotExistBar();
        }
        else
        {
            CreateNotExistBar();
        }

        m_LeftScrollBarList.SetBarSpaceSize(PetFoodBar.resPath, m_CurrentItemList.Count);

        prevCurrentItemCount = m_CurrentItemList.Count;
        UpdatePetPanel(m_LeftScrollBarList.topIndex);

        UpdateFocus();
    }

    //増えた経験値の計算
    private void CalcExp()
    {
        // Sums food experience times count over the selection; items with no food entry for this
        // pet add nothing. For example, 3 of a food worth 100 and 2 of one worth 50 give +400.
        addExp = 0;

        foreach (var useItem in m_SelectItemList)
        {
            PetFoodItemElement itemEle = GlobalResources.GLOBAL_RESOURCES.petFoodItemData.Find(useItem.itemNo, petId);
            if (itemEle != null)
            {
                addExp += itemEle.exp * useItem.itemCount;
            }
        }

        valueLabelExp.text = string.Format("+{0}", addExp);

        // 増加後を表示しておく
        barEnhancePet.CalculateSynthesisLv(addExp);

        // The remaining-experience label reads restNextExp after CalculateSynthesisLv has applied
        // the previewed gain.
        labelRestExp.text = string.Format(
            StringTable.GetStringTable(StringTable.TableData.Tag_TEXT3975),
            CommonUtil.GetTextOfMoneyAmount(barEnhancePet.restNextExp, false));
    }

    /// <summary>
    /// 決定ボタンを有効にするか
    /// </summary>
    /// <param name="_enable"></param>
    private void enableDecideButton(bool _enable)
    {
        // Disabling also turns off the collider, so the grayed button receives no clicks.
        if (_enable)
        {
            buttonLabelDecide.color = Color.white;
            spriteDecideButton.color = Color.white;
            boxcolDecideButton.enabled = true;
        }
        else
        {
            buttonLabelDecide.color = Color.gray;
            spriteDecideButton.color = Color.gray;
            boxcolDecideButton.enabled = false;
        }
    }

    /// <summary>
    /// 表示カテゴリー変更
    /// </summary>
    /// <param name="dispKind">カテゴリー</param>
    private void ChangeCategory(ItemElementBase.NewItemKind dispKind)
    {
        // The placeholder is removed first so UpdateInfo can fill bars if the new category has
        // rows; UpdateInfo recreates it if the category is empty.
        m_NowDispKind = dispKind;

        DestroyNotExistBar();

        UpdateInfo();
    }

    /// <summary>
    /// フォーカス設定
    /// </summary>
    private void SetFocus()
    {
        // フォーカス設定時
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL, this.gameObject);

        // キャンセル押下時
        m_FocusCom.onCancelKeyAction = () =>
        {
            // The cancel key moves focus to the cancel button rather than pressing it.
            m_FocusCom.SelectObject(buttonLabelCancel.transform.parent.gameObject, false);
        };

        m_LeftScrollBarList.SetFocusMoveAction(m_FocusCom);
        m_RightScrollBarList.SetFocusMoveAction(m_FocusCom);
    }
    /// <summary>
    /// フォーカス情報更新
    /// </summary>
    private void UpdateFocus()
    {
        // The currently focused object is kept unless a bar move recorded a position.
        GameObject selectObject = m_FocusCom.selectedObject;

        m_FocusCom.SetParts(GetFocusObjList(), true);

        if (leftSelectBarIndex >= 0)
        {
            // Clamps to the last bar when the list has shrunk: after a move that leaves 5 bars, a
            // recorded position of 5 becomes 4.
            if (leftSelectBarIndex >= m_LeftScrollBarList.listCount)
            {
                leftSelectBarIndex = m_LeftScrollBarList.listCount - 1;
            }
            selectObject = m_LeftScrollBarList.GetBarObject(leftSelectBarIndex);
        }
        else if (rightSelectBarIndex >= 0)
        {
            if (rightSelectBarIndex >= m_RightScrollBarList.listCount)
            {
                rightSelectBarIndex = m_RightScrollBarList.listCount - 1;
            }
            selectObject = m_RightScrollBarList.GetBarObject(rightSelectBarIndex);
        }

        if (selectObject != null)
        {
            m_FocusCom.SelectObject(selectObject, false);
        }

        UpdateFocusLink();
    }

    /// <summary>
    /// フォーカスリンク情報更新
    /// </summary>
    private void UpdateFocusLink()
    {
        // Links are reset and rebuilt on every focus update, after the set of bars may have
        // changed.
        m_FocusCom.ResetItemLinkElem();

        // The three header buttons each link to the detail checkbox, and the checkbox links back
        // to the bag/garage button; both lists link to the checkbox and to the decide button.
        UIFocusableItemLinkElem linkElem = new UIFocusableItemLinkElem(buttonLabelBagGarage.transform.parent.gameObject, null, checkboxOpenDetail.gameObject, null, null);
        m_FocusCom.AddItemLinkElem(linkElem);

        linkElem = new UIFocusableItemLinkElem(buttonLabelCategory.transform.parent.gameObject, null, checkboxOpenDetail.gameObject, null, null);
        m_FocusCom.AddItemLinkElem(linkElem);

        linkElem = new UIFocusableItemLinkElem(buttonLabelEquipInfo.transform.parent.gameObject, null, checkboxOpenDetail.gameObject, null, null);
        m_FocusCom.AddItemLinkElem(linkElem);

        linkElem = new UIFocusableItemLinkElem(checkboxOpenDetail.gameObject, buttonLabelBagGarage.transform.parent.gameObject, null, null, null);
        m_FocusCom.AddItemLinkElem(linkElem);

        m_LeftScrollBarList.SetFocusLink(m_FocusCom, checkboxOpenDetail.gameObject, buttonLabelDecide.transform.parent.gameObject);
        m_RightScrollBarList.SetFocusLink(m_FocusCom, checkboxOpenDetail.gameObject, buttonLabelDecide.transform.parent.gameObject);
    }

    /// <summary>
    /// フォーカスオブジェクトリストを取得する
    /// </summary>
    /// <returns></returns>
    private List<GameObject> GetFocusObjList()
    {
        // Objects are added in this order: header controls, checkbox, left bars, right bars, then
        // decide and cancel; the focus component receives them in that order.
        List<GameObject> objList = new List<GameObject>();

        objList.Add(buttonLabelBagGarage.transform.parent.gameObject);
        objList.AddRange(m_PullDownList.GetFocusObjList());
        objList.Add(buttonLabelEquipInfo.transform.parent.gameObject);
        objList.Add(checkboxOpenDetail.gameObject);
        objList.AddRange(m_LeftScrollBarList.GetFocusList());
        objList.AddRange(m_RightScrollBarList.GetFocusList());
        objList.Add(buttonLabelDecide.transform.parent.gameObject);
        objList.Add(buttonLabelCancel.transform.parent.gameObject);

        return objList;
    }
}
