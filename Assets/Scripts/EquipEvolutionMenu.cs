/*
 * Runs an equipment evolution panel for one chosen item. Setting selected_item loads that item's
 * recipes. Init, a coroutine, merges bag and garage inventory, creates a pooled set of bars,
 * fetches creation bonuses and money from the server, and draws the first page. UpdateBar binds
 * recipes to bars, and selecting a bar calls UpdateRightWindow, which counts owned materials
 * through GetItemCount, checks cost, enables the buttons and shows any bonus countdown. The
 * evolution buttons pack the selection into an EvolutionRecipeInfo and hand it to
 * EquipEvolutionMenuManager. selected_item must be set before Init, because Init derives the page
 * count from the loaded recipes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class EquipEvolutionMenu : UiPanelControl
{
    #region CONST
    /// <summary>
    /// Number of bars created once and reused for every page. It is also the page size used by
    /// Init's page count and UpdateBar's starting index.
    /// </summary>
    private static readonly int PAGE_BAR_NUM = 10;
    #endregion

    #region SERIALIZE
    /// <summary>
    /// Right-hand display of the selected item. UpdateRightWindow appends the maximum upgrade level
    /// to its name, and CreateEquipEvoInfo copies its name and parameter text.
    /// </summary>
    [SerializeField]
    private EquipEvolutionDispBar m_DispBar;

    [SerializeField]
    private BarPageControl m_BarPageCtrl;

    [SerializeField]
    private ScrollBarPanel m_ScrollBarPanel;

    [SerializeField]
    private EquipEvolutionMatDisp m_ItemMatPanel;

    [SerializeField]
    private UILabel m_LeftTitleLabel;

    [SerializeField]
    private UILabel m_LeftMessageLabel;

    [SerializeField]
    private UILabel m_LeftExplanationLabel;

    [SerializeField]
    private UILabel m_RightTitleLabel;

    /// <summary>
    /// For each button label here, the label's parent GameObject is the clickable button. Awake
    /// attaches UiComponentControl to that parent, and the evolution buttons enable or disable the
    /// parent's Collider.
    /// </summary>
    [SerializeField]
    private UILabel m_CloseButtonLabel;

    [SerializeField]
    private UILabel m_ShopButtonLabel;

    [SerializeField]
    private UILabel m_EvolutionButtonLabel;

    [SerializeField]
    private UISprite m_EvolutionButtonSprite;

    [SerializeField]
    private UILabel m_CostLabel;

    [SerializeField]
    private UILabel m_CostValLabel;

    [SerializeField]
    private UILabel m_MatInfoLabel;

    [SerializeField]
    private UILabel m_haveCountLabel;

    [SerializeField]
    private UILabel m_EvolutionStateLabel;

    /// <summary>
    /// Number of level-save items the player chooses to add. UpdateRightWindow resets it to zero
    /// and sets its bounds, and CreateEquipEvoInfo reads NowCnt.
    /// </summary>
    [SerializeField]
    private CountInput m_CountInput;

    [SerializeField]
    private UILabel m_LevelSaveItemNameLabel;

    [SerializeField]
    private UILabel m_CompEvoLabel;

    [SerializeField]
    private UISprite m_CompEvoSprite;
    #endregion

    #region PRIVATE FIELD
    /// <summary>
    /// Pooled bars built by CreateBar. Init creates them only while this list is empty, so later
    /// Init calls reuse the same ten bars.
    /// </summary>
    private List<ItemBarBase> m_ItemBarList;
    /// <summary>
    /// Bag entries followed by garage entries, rebuilt on every Init. GetItemCount counts from it,
    /// and CreateEquipEvoInfo draws level-save items from it and passes this same list object on in
    /// allItemList.
    /// </summary>
    private List<InventoryListResponsePacket.Bag> m_AllItemList;
    /// <summary>
    /// Money reported by the server in Init; UpdateRightWindow disables evolution when a recipe's
    /// create_cost exceeds it.
    /// </summary>
    private int m_MyMoney;
    /// <summary>
    /// Bar currently highlighted. CreateBar sets it to the first bar, so it is never null when
    /// UpdateBar or ClickItemBar first call ChangeNormalColor on it.
    /// </summary>
    private ItemBarBase m_NowSelectBar;
    /// <summary>
    /// Seconds elapsed since the last Init, accumulated each frame by Update and subtracted from
    /// the server's remaining bonus time.
    /// </summary>
    private float m_DeltaTime;
    /// <summary>
    /// Gates OnBackKey. Init clears it while its server calls run and sets it again when they
    /// finish.
    /// </summary>
    private bool m_isBackKey;
    /// <summary>
    /// Whether the currently shown recipe has a creation bonus, plus the seconds left as reported
    /// when the bonus list was fetched; both are written by UpdateRightWindow.
    /// </summary>
    private bool m_IsBonusTime;
    private int m_RemainingBonusTime;
    /// <summary>
    /// Bonus info keyed by recipe_no, refilled from the server on each Init.
    /// </summary>
    private CompactDictionary<int, CreationBonusInfo> m_BonusDict;
    /// <summary>
    /// Item number of the level-save item set through level_save_item_no; CreateEquipEvoInfo
    /// collects unlocked bags with this number.
    /// </summary>
    private int m_LevelSaveItemNo;
    /// <summary>
    /// Count passed into Init; it caps the count input's maximum in UpdateRightWindow.
    /// </summary>
    private int m_LevelSaveItemCnt;
    /// <summary>
    /// Left focus group holding bars, page controls, the shop button and the close button. The
    /// right group holds the material panel, the count input and the evolution buttons, and stays
    /// disabled until a submit enables it.
    /// </summary>
    private UIFocusableComponent m_FocusCom;
    private UIFocusableComponent m_RightFocusCom;

    /// <summary>
    /// Equipment being evolved. Every active bar and the right display show this same item; only
    /// the recipe differs between bars.
    /// </summary>
    private EquipEvolutionEquipSelectBar.BarMetaData m_selected_item;

    /// <summary>
    /// Set per displayed recipe from isMaterialDuplicate in UpdateRightWindow and forwarded to the
    /// material selection screen.
    /// </summary>
    private bool isWeaponMaterialDeplicate = false;

    // NOTE: マテリアルウェポンが選択候補を引いた場合用のリスト
    private List<List<InventoryListResponsePacket.Bag>> selectedAdditionalWeaponItems = new List<List<InventoryListResponsePacket.Bag>>(); 
    #endregion

    #region PUBLIC FIELD
    /// <summary>
    /// Assigning runs LoadRecipeItemData at once, so item_info must already be filled. It must also
    /// happen before Init, which sizes pages from m_recipe_elements.
    /// </summary>
    public EquipEvolutionEquipSelectBar.BarMetaData selected_item
    {
        set
        {
            this.m_selected_item = value;
            this.LoadRecipeItemData();
        }
    }


    /// <summary>
    /// Recipes for the selected item. Indexes here match m_item_elements and each bar's
    /// ClientRecipeContainer.Index.
    /// </summary>
    private ClientRecipesElement[] m_recipe_elements = new ClientRecipesElement[0];
    /// <summary>
    /// One array per recipe, at the same index, listing the substitute items collected for that
    /// recipe's weapon or armor materials.
    /// </summary>
    private List<ItemElement[]> m_item_elements = new List<ItemElement[]>();

    /// <summary>
    /// For each recipe, walks material slots from index 1 and skips slots whose item_no is 0; slot
    /// 0 is never read here or in UpdateRightWindow. For each weapon or armor material, it adds the
    /// items that findAll returns with hasUpperItemsLevel. The shared buffer is copied with ToArray
    /// and cleared per recipe. A recipe with no such materials still gets an empty array, which
    /// keeps the indexes aligned.
    /// </summary>
    private void LoadRecipeItemData()
    {
        this.m_recipe_elements = GlobalResources.GLOBAL_RESOURCES.clientRecipesData.FindAll(this.m_selected_item.item_info.itemNo);
        ItemData itemData = GlobalResources.GLOBAL_RESOURCES.itemData;

        this.m_item_elements.Clear();

        List<ItemElement> materialWeapons = new List<ItemElement>();

        for (int i = 0; i < this.m_recipe_elements.Length; i++)
        {
            for (int j = 1; j < this.m_recipe_elements[i].createMaterialInfos.Length; j++)
            {
                if (this.m_recipe_elements[i].createMaterialInfos[j].item_no == 0)
                {
                    continue;
                }

                ItemElement material = itemData.find(this.m_recipe_elements[i].createMaterialInfos[j].item_no);

                if (material.isWeapon || material.isArmor)
                {
                    ItemElement[] upperItems = itemData.findAll(material.itemNo, itemData.hasUpperItemsLevel).ToArray();
                    materialWeapons.AddRange(upperItems);
                }
            }

            this.m_item_elements.Add(materialWeapons.ToArray());
            materialWeapons.Clear();
        }
    }

    /// <summary>
    /// Stores the number and shows the item's jpName; a number that itemData.find cannot resolve
    /// leaves the label empty.
    /// </summary>
    public int level_save_item_no
    {
        set
        {
            this.m_LevelSaveItemNo = value;

            ItemElement ie = GlobalResources.GLOBAL_RESOURCES.itemData.find(value);
            string item_name = (ie != null) ? ie.jpName : string.Empty;
            this.m_LevelSaveItemNameLabel.text = item_name;
        }
    }
    #endregion

    #region UNITY EVENT
    /// <summary>
    /// Links the four buttons to this panel so their clicks reach OnChildClick, then sets the
    /// texts. It then removes the shop button when the platform setting or
    /// AcShopManager.ignore_ac_shop disables the shop. SetFocus runs last, after the shop field may
    /// have been nulled, so the focus list leaves the button out. The bar list is still empty here,
    /// so Init later refreshes the focus parts.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        this.m_ItemBarList = new List<ItemBarBase>();
        this.m_AllItemList = new List<InventoryListResponsePacket.Bag>();

        this.m_CloseButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        this.m_ShopButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        this.m_EvolutionButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        this.m_CompEvoLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

        this.m_DeltaTime = 0f;
        // Allows the back key to close the panel before any Init has run.
        this.m_isBackKey = true;

        m_BonusDict = new CompactDictionary<int, CreationBonusInfo>();

        SetText();

        if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
        {
            if (this.m_ShopButtonLabel.transform.parent.gameObject != null)
            {
                Destroy(this.m_ShopButtonLabel.transform.parent.gameObject);
                // Clearing the field is what SetText and GetFocusObjList test to know the shop
                // button is gone.
                this.m_ShopButtonLabel = null;
            }
        }

        SetFocus();
    }

    /// <summary>
    /// Fills the fixed captions from the string tables. The shop caption is set only while that
    /// button still exists.
    /// </summary>
    private void SetText()
    {
        this.m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_IGNORE, 2977u);

        this.m_LeftMessageLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_IGNORE, 2981u);
        this.m_LeftExplanationLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_IGNORE, 2985u);
        this.m_MatInfoLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_IGNORE, 2965u);
        this.m_haveCountLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_IGNORE, 2966u);
        this.m_CostLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_IGNORE, 2967u);

        this.m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_SYSTEM, 1u);

        if (this.m_ShopButtonLabel !=  null)
        {
            this.m_ShopButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_IGNORE, 2638u);
        } 
        this.m_EvolutionButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_IGNORE, 2963u);
        this.m_CompEvoLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_IGNORE, 2971u);
    }

    /// <summary>
    /// Instantiates PAGE_BAR_NUM bars and registers each with the scroll panel, with this panel as
    /// owner. It hides each bar's count label and gives each a ClientRecipeContainer to hold the
    /// recipe bound by UpdateBar. Selecting bar 0 afterwards guarantees m_NowSelectBar is set.
    /// </summary>
    private void CreateBar()
    {
        for (int i = 0; i < PAGE_BAR_NUM; ++i)
        {
            ItemBarBase newBar = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.get<string>(3288290885U), true).GetComponent<ItemBarBase>();
            this.m_ScrollBarPanel.AddBar(newBar.gameObject, this);

            this.m_ItemBarList.Add(newBar);
            newBar.ItemCountLabel.enabled = false;
            newBar.gameObject.AddComponent<ClientRecipeContainer>();
        }

        this.m_NowSelectBar = this.m_ItemBarList[0];
        this.m_ScrollBarPanel.ScrollReset(false);
    }

    /// <summary>
    /// Advances the elapsed time and refreshes the bonus countdown every frame.
    /// </summary>
    private void Update()
    {
        this.m_DeltaTime += Time.deltaTime;

        CalcBonusTime();
    }

    /// <summary>
    /// Shows the remaining bonus time as a TimeSpan string, using the server's seconds minus whole
    /// elapsed seconds, clamped at zero. For example, 3725 seconds with 10.6 seconds elapsed gives
    /// 3715, displayed as 01:01:55. It does nothing while the current recipe has no bonus.
    /// </summary>
    private void CalcBonusTime()
    {
        if (!this.m_IsBonusTime)
        {
            return;
        }

        int remainingBonusTime = this.m_RemainingBonusTime - Mathf.FloorToInt(this.m_DeltaTime);

        if (remainingBonusTime < 0)
        {
            remainingBonusTime = 0;
        }

        string remainingBonusTimeStr = new System.TimeSpan(0, 0, remainingBonusTime).ToString();
        this.m_EvolutionStateLabel.text = Module.get<string>(2947053347U) + string.Format(StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_IGNORE, 2970u), remainingBonusTimeStr) + Module.get<string>(2133328376U);
    }
    #endregion

    #region SWITCH INIT UPDATE
    /// <summary>
    /// Coroutine that refreshes the panel. The back key stays disabled and a connect dialog shows
    /// while it loads. The two server requests run one after the other, and each passes the
    /// manager's ConnectCancelAction for cancellation. Then it sets up paging, draws page one, and
    /// restores the back key and the focus list.
    /// </summary>
    public IEnumerator Init(int level_save_item_count, List<InventoryListResponsePacket.Bag> baglist, List<InventoryListResponsePacket.Bag> garagelist, bool isInCase)
    {
        this.m_isBackKey = false;
        this.m_LevelSaveItemCnt = level_save_item_count;
        this.m_DeltaTime = 0f;

        if (this.m_AllItemList != null)
        {
            this.m_AllItemList.Clear();
        }
        else
        {
            this.m_AllItemList = new List<InventoryListResponsePacket.Bag>();
        }

        // Bag entries come before garage entries, so CreateEquipEvoInfo takes level-save items
        // from bag stacks first.
        this.m_AllItemList.AddRange(baglist);
        this.m_AllItemList.AddRange(garagelist);

        if (this.m_ItemBarList.Count == 0)
        {
            CreateBar();
        }

        this.m_CountInput.MinCnt = 0;

        CommonUtilBase.CreateConnectDialog();

        // Rebuilds the bonus lookup from the returned list, keyed by recipe_no.
        yield return CommonApi.GetCreationBonusListStart_WaitDialog(new System.Action<CreationBonusInfo[]>(delegate (CreationBonusInfo[] arg1)
        {
            this.m_BonusDict.Clear();
            var count = 0;
            while (count < arg1.Length)
            {
                var cre_inf = arg1[count];
                this.m_BonusDict.Add(cre_inf.recipe_no, cre_inf);

                count++;
            }
        }),
        EquipEvolutionMenuManager.Inst.ConnectCancelAction);

        yield return CommonApi.GetCharaStatusStart_WaitDialog(obj => { this.m_MyMoney = obj.inHaveMoney; }, EquipEvolutionMenuManager.Inst.ConnectCancelAction);

        this.m_BarPageCtrl.NowPage = 1;

        // Page count is the recipe count divided by ten, rounded up, with a minimum of 1. For
        // example, 25 recipes give 3 pages, 20 give 2, and 0 give 1, so an empty list still shows
        // one page.
        int recipeCount = this.m_recipe_elements.Length;

        if (recipeCount % PAGE_BAR_NUM == 0 && recipeCount != 0)
        {
            this.m_BarPageCtrl.MaxPage = recipeCount / PAGE_BAR_NUM;
        }
        else
        {
            this.m_BarPageCtrl.MaxPage = recipeCount / PAGE_BAR_NUM + 1;
        }

        // The page argument is ignored because UpdateBar reads NowPageAsIdx itself.
        this.m_BarPageCtrl.UpdateFunc = new System.Action<int>((int arg1) =>
        {
            this.UpdateBar();
        });

        UpdateBar();

        CommonUtilBase.DeleteConnectDialog();

        this.m_isBackKey = true;
        // Bars exist by now, unlike when SetFocus first ran in Awake, so the left focus group is
        // rebuilt to include them.
        this.m_FocusCom.SetParts(this.GetFocusObjList(), true);
    }
    #endregion

    #region OVERRIDE FUNCTION
    /// <summary>
    /// Dispatches clicks by GameObject name. The two evolution buttons act only while their
    /// Collider is enabled, so a greyed-out button routed here, for example by focus submit, does
    /// nothing. Evo_normal passes true and Evo_com passes false.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        if (component.name == null)
        {
            return;
        }

        if (component.name == "Item_bar")
        {
            this.ClickItemBar(component);
        }
        else if (component.name == "Shop")
        {
            this.StartCoroutine(this.ClickShopButton());
        }
        else if (component.name == "Btn_close")
        {
            this.ClickCloseButton();
        }
        else if (component.name == "Evo_normal")
        {
            if (this.m_EvolutionButtonLabel.transform.parent.GetComponent<Collider>().enabled)
            {
                this.ClickEvolutionButton(true);
            }
        }
        else if (component.name == "Evo_com")
        {
            if (this.m_CompEvoLabel.transform.parent.GetComponent<Collider>().enabled)
            {
                this.ClickEvolutionButton(false);
            }
        }
    }

    public override void OnBackKey()
    {
        if (this.m_isBackKey)
        {
            this.ClickCloseButton();
        }
    }
    #endregion

    #region PRIVATE FUNCTION
    /// <summary>
    /// Leaves this panel through the manager, which switches back to the item selection window.
    /// </summary>
    private void ClickCloseButton()
    {
        EquipEvolutionMenuManager.Inst.ChangeSelectWindow();
    }

    /// <summary>
    /// Opens the shop over this panel. It moves the panel 5000 units along x instead of
    /// deactivating it, because a coroutine stops when its GameObject is deactivated. It polls each
    /// frame until the shop object is destroyed, then restores the position. It also re-checks the
    /// shop setting, since this can be reached through a click.
    /// </summary>
    private IEnumerator ClickShopButton()
    {
        if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
        {
            yield break;
        }

        Vector3 currentPos = this.gameObject.transform.localPosition;
        Vector3 changePos = currentPos;
        changePos.x += 5000f;
        this.gameObject.transform.localPosition = changePos;

        var go = AcShopManager.Create(res => { }, AcShopTopWindow.AcShopCategory.ITEM_GACHA_ID, AvabelSetting.Instance.GetDataOnPlatform().ACShopGachaIdEquipEvolution).gameObject;

        while (go != null)
        {
            yield return null;
        }

        this.gameObject.transform.localPosition = currentPos;
        UIManager.MainUIVisible = false;
    }

    /// <summary>
    /// Builds the recipe info, then branches on whether the manager finds equipment among the
    /// recipe's materials. If it does, both buttons go to material selection, passing false for
    /// normal and true for complete, along with the candidate lists from GetItemCount and the
    /// duplicate flag. Otherwise normal goes to the confirm menu and complete goes to
    /// ChangeSuccessItemMenu.
    /// </summary>
    private void ClickEvolutionButton(bool isNormal)
    {
        EquipEvolutionMenu.EvolutionRecipeInfo info = this.CreateEquipEvoInfo();

        if (isNormal)
        {
            if (EquipEvolutionMenuManager.Inst.IsMaterialInEquipItem(info.ele))
            {
                EquipEvolutionMenuManager.Inst.ChangeMatEquipItemSelect(info, false, info.ele, this.m_NowSelectBar.ItemInfo, this.selectedAdditionalWeaponItems, this.isWeaponMaterialDeplicate);
            }
            else
            {
                EquipEvolutionMenuManager.Inst.ChangeConfirmMenu(info, false);
            }
        }
        else if (EquipEvolutionMenuManager.Inst.IsMaterialInEquipItem(info.ele))
        {
            EquipEvolutionMenuManager.Inst.ChangeMatEquipItemSelect(info, true, info.ele, this.m_NowSelectBar.ItemInfo, this.selectedAdditionalWeaponItems, this.isWeaponMaterialDeplicate);
        }
        else
        {
            EquipEvolutionMenuManager.Inst.ChangeSuccessItemMenu(info);
        }
    }

    /// <summary>
    /// Packs the selected bar's recipe and item into an EvolutionRecipeInfo. It also picks unlocked
    /// level-save bags until NowCnt copies are assigned, taking at most the remaining need from
    /// each bag. For example, with NowCnt 5 and bags of 3 and 4, the amounts are 3 and 2. Once the
    /// need is met, later bags are skipped, and NowCnt 0 yields an empty list.
    /// </summary>
    private EquipEvolutionMenu.EvolutionRecipeInfo CreateEquipEvoInfo()
    {
        EquipEvolutionMenu.EvolutionRecipeInfo result = default(EquipEvolutionMenu.EvolutionRecipeInfo);

        ClientRecipesElement ele = this.m_NowSelectBar.gameObject.GetComponent<ClientRecipeContainer>().recipe_element;

        List<MinimumItemInfo> minimumItemInfoList = new List<MinimumItemInfo>();

        int requestedCount = this.m_CountInput.NowCnt;
        int assignedCount = 0;

        foreach (InventoryListResponsePacket.Bag bag in this.m_AllItemList)
        {
            if (requestedCount == 0)
            {
                break;
            }

            if (bag.itemNo != this.m_LevelSaveItemNo || bag.locked || requestedCount <= assignedCount)
            {
                continue;
            }

            int amount = 0;

            for (int j = 0; j < bag.itemCount; j++)
            {
                if (requestedCount <= assignedCount)
                {
                    break;
                }

                amount++;
                assignedCount++;
            }

            MinimumItemInfo minimumItemInfo = new MinimumItemInfo();
            minimumItemInfo.item_no = bag.itemNo;
            minimumItemInfo.item_amount = amount;
            minimumItemInfo.item_uid = bag.itemUniqueNo;

            minimumItemInfoList.Add(minimumItemInfo);
        }

        result.item = this.m_NowSelectBar.ItemInfo;
        result.ele = ele;
        result.allItemList = this.m_AllItemList;
        result.nameLabel = this.m_DispBar.NameLabel.text;
        result.paramLabel = this.m_DispBar.ParamLabel.text;
        result.bonusItemList = minimumItemInfoList;
        result.attIconName = string.Empty;

        // Item kind 2 reads weapon slot, element and uneven_reduce data. Kind 3, except sub kinds
        // 4 and 42, reads clothing slot and element data. Every other case gets zero slots, an
        // empty icon name and type 0.
        ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(result.item.itemNo);

        if (itemElement.itemKind == 2)
        {
            result.type = this.m_NowSelectBar.ItemInfo.uneven_reduce;

            result.slotCap = this.m_NowSelectBar.WeaponUniqueInfo.slot_cap;
            result.slotCnt = this.m_NowSelectBar.WeaponUniqueInfo.slot_cnt;
            result.slotList = new List<int>();

            int[] slotItemNos = this.m_NowSelectBar.WeaponUniqueInfo.slot_item_no;

            for (int k = 0; k < slotItemNos.Length; k++)
            {
                result.slotList.Add(slotItemNos[k]);
            }

            result.attIconName = this.GetElementSpriteName(itemElement, this.m_NowSelectBar.WeaponUniqueInfo.element_no);
        }
        else if (itemElement.itemKind == 3 && itemElement.itemsubKind != 4 && itemElement.itemsubKind != 42)
        {
            result.slotCap = this.m_NowSelectBar.ClothUniqueInfo.slot_cap;
            result.slotCnt = this.m_NowSelectBar.ClothUniqueInfo.slot_cnt;
            result.slotList = new List<int>();

            int[] slotItemNos = this.m_NowSelectBar.ClothUniqueInfo.slot_item_no;

            for (int k = 0; k < slotItemNos.Length; k++)
            {
                result.slotList.Add(slotItemNos[k]);
            }

            result.attIconName = this.GetElementSpriteName(itemElement, this.m_NowSelectBar.ClothUniqueInfo.element_no);
        }
        else
        {
            result.slotCap = 0;
            result.slotCnt = 0;
            result.slotList = new List<int>();
        }

        return result;
    }

    /// <summary>
    /// Returns the item's fixed element icon when it has one; otherwise maps the element number to
    /// an icon name. It returns an empty string when the number maps to ElementType.NONE.
    /// </summary>
    private string GetElementSpriteName(ItemElement itemEle, int elemetNo)
    {
        ItemElementFixEquipElement element = itemEle.GetElementFixEquipElement();

        if (element != null)
        {
            return element.GetElementIconPath();
        }

        ElementType elemntType = CommonUtil.GetElemntType(elemetNo);

        if (elemntType != ElementType.NONE)
        {
            return CommonUtil.GetElementIconName(elemntType);
        }

        return string.Empty;
    }

    /// <summary>
    /// Moves the highlight from the previous bar to the clicked one and redraws the right panel
    /// from the bar's stored recipe and index. A bar without a container only changes highlight.
    /// </summary>
    private void ClickItemBar(GameObject barObject)
    {
        ItemBarBase itemBarBase = barObject.GetComponent<ItemBarBase>();

        this.m_NowSelectBar.ChangeNormalColor();
        this.m_NowSelectBar = itemBarBase;

        ClientRecipeContainer recipeContainer = barObject.GetComponent<ClientRecipeContainer>();

        if (recipeContainer != null)
        {
            this.UpdateRightWindow(this.m_selected_item, recipeContainer.recipe_element, recipeContainer.Index);
        }

        this.m_NowSelectBar.ChangeSelectColor();
    }

    /// <summary>
    /// Shows recipes starting at page index times PAGE_BAR_NUM; for example, page index 2 covers
    /// recipes 20 to 29, and bars past the last recipe are hidden. The first active bar becomes the
    /// selection and drives the right panel. With no recipes, UpdateRightWindow is never called, so
    /// the first bar is shown in no-item mode and both evolution buttons are greyed out and
    /// disabled here instead.
    /// </summary>
    private void UpdateBar()
    {
        int index = this.m_BarPageCtrl.NowPageAsIdx * PAGE_BAR_NUM;
        bool firstBar = true;
        bool selectItemInCase = EquipEvolutionMenuManager.Inst.selectItemInCase;

        foreach (var bar in this.m_ItemBarList)
        {
            if (index < this.m_recipe_elements.Length)
            {
                bar.gameObject.SetActive(true);

                bar.SetItem(this.m_selected_item.item_info);

                if (this.m_selected_item.weapon_info != null)
                {
                    bar.SetWeaponUniqueInfo(this.m_selected_item.item_info, this.m_selected_item.weapon_info);
                }
                else if (this.m_selected_item.clothing_info != null)
                {
                    bar.SetClothUniqueInfo(this.m_selected_item.item_info, this.m_selected_item.clothing_info);
                }

                bar.Emark.enabled = EquipEvolutionMenuManager.Inst.CheckEquipItem(this.m_selected_item.item_info.itemUniqueNo);

                if (selectItemInCase)
                {
                    // Overrides the icon when the selected item is marked as being in a case.
                    bar.SetItemIconPath(Module.get<string>(2260669895U));
                }

                ClientRecipeContainer recipeContainer = bar.gameObject.GetComponent<ClientRecipeContainer>();

                // Normally present from CreateBar; added here if a bar lacks one.
                if (recipeContainer == null)
                {
                    recipeContainer = bar.gameObject.AddComponent<ClientRecipeContainer>();
                }

                recipeContainer.recipe_element = this.m_recipe_elements[index];
                recipeContainer.Index = index;

                if (firstBar)
                {
                    bar.ChangeSelectColor();

                    this.m_NowSelectBar.ChangeNormalColor();
                    this.m_NowSelectBar = bar;

                    this.m_NowSelectBar.ChangeSelectColor();
                    this.UpdateRightWindow(this.m_selected_item, this.m_recipe_elements[index], index);

                    firstBar = false;
                }
                else
                {
                    bar.ChangeNormalColor();
                }
            }
            else
            {
                bar.gameObject.SetActive(false);
            }

            index++;
        }

        if (this.m_recipe_elements.Length == 0)
        {
            this.m_ItemBarList[0].gameObject.SetActive(true);
            this.m_ItemBarList[0].ChangeNormalColor();
            this.SetNoneItemInfo();
            this.m_ItemBarList[0].NoItemMode();

            this.m_CompEvoLabel.color = Color.gray;
            this.m_CompEvoSprite.color = Color.gray;
            this.m_CompEvoLabel.transform.parent.GetComponent<Collider>().enabled = false;

            this.m_EvolutionButtonSprite.color = Color.gray;
            this.m_EvolutionButtonLabel.transform.parent.GetComponent<Collider>().enabled = false;
            this.m_EvolutionButtonLabel.color = Color.gray;
        }

        this.m_ScrollBarPanel.ScrollReset(false);
    }

    /// <summary>
    /// Fills the right panel for one recipe, builds the material text and owned counts, and decides
    /// whether evolution is allowed. Evolution is blocked when any material's owned count is below
    /// need_count, when a duplicated material falls short of the combined count, or when money is
    /// below create_cost. Complete evolution also needs CheckSuccessItem. It finishes by resetting
    /// the level-save count input and its maximum.
    /// </summary>
    private void UpdateRightWindow(EquipEvolutionEquipSelectBar.BarMetaData item, ClientRecipesElement recipe_element, int index)
    {
        bool isCanEvo = false;

        ItemElement itemDataFromNo = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.item_info.itemNo);

        this.m_RightTitleLabel.text = itemDataFromNo.jpName;

        this.m_DispBar.SetItem(item.item_info);

        if (item.weapon_info != null)
        {
            this.m_DispBar.SetWeaponUniqueInfo(item.item_info, item.weapon_info);
        }
        else if (item.clothing_info != null)
        {
            this.m_DispBar.SetClothUniqueInfo(item.item_info, item.clothing_info);
        }

        this.m_DispBar.NameLabel.text = this.m_DispBar.NameLabel.text + (itemDataFromNo.isAccessory ? string.Empty : Module.get<string>(3204550023U) + itemDataFromNo.upgMaxLv);
        this.m_DispBar.ItemCountLabel.text = string.Empty;

        if (EquipEvolutionMenuManager.Inst.selectItemInCase)
        {
            this.m_DispBar.SetItemIconPath(Module.get<string>(686440239U));
        }

        isCanEvo = true;

        string b = string.Empty;
        string countText = string.Empty;

        int duplicateNeedCount = 0;
        int duplicateItemNo = 0;

        // Both the duplicate flag and the candidate lists are reset for this recipe. GetItemCount
        // appends one list per non-empty slot, so entry k later matches the k-th non-empty
        // material slot.
        this.isWeaponMaterialDeplicate = false;
        this.isWeaponMaterialDeplicate = recipe_element.isMaterialDuplicate(ref duplicateItemNo, ref duplicateNeedCount);

        for (int e = 0; e < this.selectedAdditionalWeaponItems.Count; e++)
        {
            this.selectedAdditionalWeaponItems[e].Clear();
        }
        this.selectedAdditionalWeaponItems.Clear();

        for (int j = 1; j < recipe_element.createMaterialInfos.Length; j++)
        {
            ClientRecipesElement.CreateMaterialInfo matinfo = recipe_element.createMaterialInfos[j];

            if (matinfo.item_no == 0)
            {
                continue;
            }

            ItemElement ie = GlobalResources.GLOBAL_RESOURCES.itemData.find(matinfo.item_no);

            if (matinfo.item_level == 0)
            {
                b = b + string.Format(StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_IGNORE, 2983u), ie.jpName, matinfo.need_count);
            }
            else
            {
                // Levelled materials display item_level divided by ten with integer division, so
                // 55 shows as 5.
                b = b + string.Format(StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_IGNORE, 2984u), ie.jpName, matinfo.item_level / 10, matinfo.need_count);
            }

            int itemCount = this.GetItemCount(matinfo, index, this.m_item_elements[index]);

            countText = countText + string.Format(Module.get<string>(2907373874U), itemCount);

            if (itemCount < matinfo.need_count)
            {
                isCanEvo = false;
            }

            // When a material item appears more than once in the recipe, its owned count must also
            // reach duplicateNeedCount as reported by isMaterialDuplicate.
            if (this.isWeaponMaterialDeplicate && duplicateItemNo == matinfo.item_no && itemCount < duplicateNeedCount)
            {
                isCanEvo = false;
            }
        }

        this.m_ItemMatPanel.DescText = b;
        this.m_ItemMatPanel.CountLabel.text = countText;
        this.m_CostValLabel.text = string.Format(Module.get<string>(3023600390U), CommonUtil.GetTextOfMoneyAmount(recipe_element.create_cost, false));

        if (this.m_MyMoney < recipe_element.create_cost)
        {
            isCanEvo = false;
        }

        if (isCanEvo)
        {
            this.m_EvolutionButtonLabel.transform.parent.GetComponent<Collider>().enabled = true;
            this.m_EvolutionButtonSprite.color = Color.white;
            this.m_EvolutionButtonLabel.color = Color.white;

            this.m_EvolutionStateLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_IGNORE, 2968u);

            bool canCompleteEvo = EquipEvolutionMenuManager.Inst.CheckSuccessItem(item.item_info.itemNo);

            Color compColor = canCompleteEvo ? Color.white : Color.gray;
            this.m_CompEvoLabel.color = compColor;
            this.m_CompEvoSprite.color = compColor;

            this.m_CompEvoLabel.transform.parent.GetComponent<Collider>().enabled = canCompleteEvo;
        }
        else
        {
            this.m_EvolutionButtonLabel.transform.parent.GetComponent<Collider>().enabled = false;
            this.m_EvolutionButtonSprite.color = Color.gray;
            this.m_EvolutionButtonLabel.color = Color.gray;

            this.m_EvolutionStateLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_IGNORE, 2969u);

            this.m_CompEvoLabel.color = Color.gray;
            this.m_CompEvoSprite.color = Color.gray;
            this.m_CompEvoLabel.transform.parent.GetComponent<Collider>().enabled = false;
        }

        // The callback runs synchronously, so the bonus fields are updated before the check below.
        this.IsBonusTime((bool isBonusTime, int remainingTime) =>
        {
            this.m_IsBonusTime = isBonusTime;
            this.m_RemainingBonusTime = remainingTime;
        }, recipe_element.recipe_no);

        if (this.m_IsBonusTime)
        {
            // Uses the same clamped countdown as CalcBonusTime so the bonus text replaces the
            // state text at once instead of on the next frame.
            int remainingSeconds = this.m_RemainingBonusTime - Mathf.FloorToInt(this.m_DeltaTime);

            if (remainingSeconds < 0)
            {
                remainingSeconds = 0;
            }

            string str = new System.TimeSpan(0, 0, remainingSeconds).ToString();
            this.m_EvolutionStateLabel.text = Module.get<string>(3643769255U) + string.Format(StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_IGNORE, 2970u), str) + Module.get<string>(864351780U);
        }

        this.m_CountInput.MinCnt = 0;
        this.m_CountInput.NowCnt = 0;

        // The maximum is the level-save count when the item level exceeds it, otherwise the item
        // level minus one. For example, level 8 with 20 saves gives 7, level 8 with 5 gives 5, and
        // level 5 with 5 gives 4.
        int itemLevel = item.item_level;

        if (itemLevel > this.m_LevelSaveItemCnt)
        {
            this.m_CountInput.MaxCnt = this.m_LevelSaveItemCnt;
        }
        else
        {
            this.m_CountInput.MaxCnt = itemLevel - 1;
        }
    }

    /// <summary>
    /// Reports through the callback whether the recipe has a bonus entry, with its rest_time
    /// truncated to whole seconds, or false and 0.
    /// </summary>
    private void IsBonusTime(System.Action<bool, int> dst, int recipe_no)
    {
        bool arg = false;
        int arg2 = 0;

        if (this.m_BonusDict.ContainsKey(recipe_no))
        {
            arg = true;
            CreationBonusInfo creationBonusInfo = this.m_BonusDict[recipe_no];
            arg2 = (int)creationBonusInfo.rest_time.TotalSeconds;
        }

        dst(arg, arg2);
    }

    /// <summary>
    /// Clears the right panel for an empty recipe list, showing the same table text as title and
    /// name and setting the count range to 0..0.
    /// </summary>
    private void SetNoneItemInfo()
    {
        this.m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_IGNORE, 1594u);
        this.m_DispBar.NameLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_IGNORE, 1594u);
        this.m_DispBar.ParamLabel.text = string.Empty;
        this.m_DispBar.ItemCountLabel.text = string.Empty;
        this.m_ItemMatPanel.CountLabel.text = string.Empty;
        this.m_ItemMatPanel.DescText = string.Empty;
        this.m_DispBar.CommonParts.Reset();
        this.m_EvolutionStateLabel.text = string.Empty;
        this.m_CostValLabel.text = string.Empty;
        this.m_CountInput.MinCnt = 0;
        this.m_CountInput.MaxCnt = 0;
    }

    /// <summary>
    /// Counts owned copies of one material and appends this slot's candidate list to
    /// selectedAdditionalWeaponItems, even when that list is empty. For weapon or armor materials,
    /// locked bags and the selected item itself are excluded first. A bag whose item_no matches the
    /// material always counts. For weapon or armor materials, a bag with a different item number
    /// also counts when it appears in matWeapons under the material's jpName, has no awakening and
    /// has monster_type 0.
    /// </summary>
    private int GetItemCount(ClientRecipesElement.CreateMaterialInfo matinfo, int index, ItemElement[] matWeapons)
    {
        int ownedCount = 0;

        List<InventoryListResponsePacket.Bag> additionalBags = new List<InventoryListResponsePacket.Bag>();

        ItemElement itemDataFromNo = GlobalResources.GLOBAL_RESOURCES.itemData.find(matinfo.item_no);

        List<ItemElement> itemFromArray = new List<ItemElement>();
        for (var i = 0; i < matWeapons.Length; i++)
        {
            if (matWeapons[i].jpName == itemDataFromNo.jpName)
            {
                itemFromArray.Add(matWeapons[i]);
            }
        }

        foreach (InventoryListResponsePacket.Bag bag in this.m_AllItemList)
        {
            if (itemDataFromNo.isWeapon || itemDataFromNo.isArmor)
            {
                if (bag.locked)
                {
                    continue;
                }

                if (this.m_NowSelectBar.ItemInfo.itemUniqueNo == bag.itemUniqueNo) // 選択中の武器の場合
                {
                    continue;
                }
            }

            if (bag.itemNo == matinfo.item_no)
            {
                ownedCount += bag.itemCount;
            }
            else if (itemDataFromNo.isWeapon || itemDataFromNo.isArmor)
            {
                bool isVariant = false;

                for (var i = 0; i < itemFromArray.Count; i++)
                {
                    if (bag.itemNo == itemFromArray[i].itemNo)
                    {
                        isVariant = true;
                        break;
                    }
                }

                if (!isVariant)
                {
                    continue;
                }

                if (bag.arousal_count.HasValue && bag.arousal_count.Value > 0)
                {
                    continue;
                }

                if (bag.monster_type != 0)
                {
                    continue;
                }

                // A level requirement of 0 counts the substitute without adding it to the
                // candidates. Otherwise only substitutes whose level reported by the manager
                // reaches item_level count, and those are recorded for material selection.
                if (matinfo.item_level == 0)
                {
                    ownedCount += bag.itemCount;
                    continue;
                }

                if (EquipEvolutionMenuManager.Inst.GetItemLevel(bag.itemUniqueNo) < matinfo.item_level)
                {
                    continue;
                }

                additionalBags.Add(bag);
                ownedCount += bag.itemCount;
            }
        }

        if (additionalBags.Count > 0)
        {
            // Sorts the candidates by item number in ascending order.
            additionalBags.Sort((a, b) => a.itemNo - b.itemNo);
        }
        selectedAdditionalWeaponItems.Add(additionalBags);

        return ownedCount;
    }
    #endregion

    #region FOCUS PROCESS
    /// <summary>
    /// Creates two exclusive focus groups on this GameObject. Submitting on a specific left-side
    /// object enables the right group and resets its selection, and cancelling in the right group
    /// disables it, handing control back to the left. The right group starts disabled.
    /// </summary>
    private void SetFocus()
    {
        this.m_FocusCom = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.EXCLUSIVE, this.gameObject);

        this.m_FocusCom.onSubmitKeyAction = delegate (GameObject focusedObject)
        {
            if (focusedObject != null)
            {
                string name = focusedObject.name;

                if (name != null && name == Module.get<string>(363298944U))
                {
                    this.m_RightFocusCom.enabled = true;
                    this.m_RightFocusCom.SelectReset();
                }
            }
        };

        this.m_RightFocusCom = UIFocusableComponent.CreateAndSetFocus(this.GetRightFocusObjList().ToArray(), UIFocusableComponent.OperationMode.EXCLUSIVE, this.gameObject);

        this.m_RightFocusCom.onCancelKeyAction = delegate
        {
            this.m_RightFocusCom.enabled = false;
        };

        this.m_RightFocusCom.enabled = false;
    }

    /// <summary>
    /// Left focus order: all pooled bars, then page controls, the shop button if it still exists,
    /// and the close button.
    /// </summary>
    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjects = new List<GameObject>();

        foreach (var bar in this.m_ItemBarList)
        {
            focusObjects.Add(bar.gameObject);
        }

        focusObjects.AddRange(this.m_BarPageCtrl.GetFocusObjList());

        if (this.m_ShopButtonLabel != null)
        {
            focusObjects.Add(this.m_ShopButtonLabel.transform.parent.gameObject);
        }
        focusObjects.Add(this.m_CloseButtonLabel.transform.parent.gameObject);

        return focusObjects;
    }

    /// <summary>
    /// Right focus order: a named child of the material panel, the count input controls, then the
    /// normal and complete evolution buttons.
    /// </summary>
    private List<GameObject> GetRightFocusObjList()
    {
        List<GameObject> list = new List<GameObject>();

        {
            list.Add(this.m_ItemMatPanel.transform.Find(Module.get<string>(3299406416U)).gameObject);
            list.AddRange(this.m_CountInput.GetFocusObjList());
            list.Add(this.m_EvolutionButtonLabel.transform.parent.gameObject);
            list.Add(this.m_CompEvoLabel.transform.parent.gameObject);
        }

        return list;
    }
    #endregion

    #region INNER STRUCT
    private struct materialExtraction
    {
        public int originIndex;
        public ItemElement material;

        public materialExtraction(int _originIndex, ItemElement _material)
        {
            this.originIndex = _originIndex;
            this.material = _material;
        }
    }
    #endregion

    #region PUBLIC STRUCT
    /// <summary>
    /// Selection snapshot passed to the manager's evolution screens. Because it is a struct, copies
    /// share the same list objects, and allItemList is the panel's own inventory list.
    /// </summary>
    public struct EvolutionRecipeInfo
    {
        public InventoryListResponsePacket.Bag item;

        public ClientRecipesElement ele;

        public List<InventoryListResponsePacket.Bag> allItemList;

        public string nameLabel;

        public string paramLabel;

        public List<MinimumItemInfo> bonusItemList;

        /// <summary>
        /// Holds uneven_reduce for kind 2 items and stays 0 for every other item.
        /// </summary>
        public int type;

        public string attIconName;

        public int slotCap;

        public int slotCnt;

        public List<int> slotList;
    }
    #endregion
}
