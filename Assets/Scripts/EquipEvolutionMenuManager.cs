/*
 * Runs a recipe-based equipment evolution flow. It loads the player's unlocked items from four
 * sources (bag, garage, crystal case and element case), keeps only items that a recipe can evolve,
 * and steps through selection, detail, main, confirm, result and material-selection windows. Start
 * creates every window once and hides all but the selection window, and NowWindow tracks the one
 * that is shown; each Change method hides NowWindow, shows its target and reassigns NowWindow.
 * Other windows reach this object through the static Inst set in Awake and read its cached item
 * lists and per-source detail dictionaries. UpdateItemListTask must refill those caches before the
 * selection list is built, and Close destroys every window and clears Inst.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EquipEvolutionMenuManager : MonoBehaviour
{
    public enum UI_PROGRESS
    {
        NEXT,
        BACK,
        OTHER
    }

    /// <summary>
    /// Each value except MAX is an index into m_BagList, weaponDetailDict and clothDetailDict, so
    /// the order of BAG, GARAGE, CRYSTALCASE and ELEMENTCASE must match those lists; MAX equals the
    /// hardcoded 4 used by the loops below.
    /// </summary>
    public enum ITEMLIST_TYPE
    {
        BAG,       //ふくろ
        GARAGE,    //ガレージ
		CRYSTALCASE,    //クリスタルケース
		ELEMENTCASE,    //エレメントケース
        MAX
    }

	/// <summary>
	/// Set in Awake and cleared in Close, so Inst is null once the menu has closed.
	/// </summary>
	static EquipEvolutionMenuManager inst;
    /// <summary>
    /// The one window currently shown; every Change method hides it before showing the next, so it
    /// must never be null after CreateWindow.
    /// </summary>
    GameObject NowWindow = null;
    [HideInInspector]
    public EquipEvolutionEquipSelectWindow m_SelectWindow = null;
    [HideInInspector]
    public EquipEvolutionMenu m_MainMenu = null;
    [HideInInspector]
    public EquipEvolutionItemDetailWindow m_ItemDetail = null;
    [HideInInspector]
    public EquipEvolutionConfirmMenu m_ConfirmMenu = null;
    [HideInInspector]
    public EquipEvolutionResultSuccessMenu m_SuccessMenu = null;
    [HideInInspector]
    public EquipEvolutionResultFailMenu m_FailMenu = null;
    [HideInInspector]
    public EquipEvolutionMatSelectMenu m_MatEquipItemSelect = null;
    [HideInInspector]
    public EquipEvolutionConfirmMenu m_MatEquipItemConfirmMenu = null;

    [HideInInspector]
    public ItemSelectWindow m_SucessItemSelectWindow = null;
    /// <summary>
    /// Maps a boost item number to its total count across all four sources; CheckSuccessItem
    /// rebuilds it, and SuccessItemSelectTask turns it into the choice list.
    /// </summary>
    CompactDictionary<int, int> successItemDic;
    /// <summary>
    /// Item number the player picked in the boost item window; GetUseSucesccItemInfo looks up a
    /// matching stack by this number.
    /// </summary>
    int useSuccessItemNo = 0;
    EquipListResponsePacket _eqListResPacket = null;
    public EquipListResponsePacket EqListResPacket { get { return this._eqListResPacket; } set { this._eqListResPacket = value; } }
    /// <summary>
    /// Item number read from constant data in Awake; AddItemList sums the counts of matching stacks
    /// into levelSaveItemCnt, which ChangeMainMenu passes on.
    /// </summary>
    int levelSaveItemNo = 0;
    int levelSaveItemCnt = 0;

    /// <summary>
    /// One list per ITEMLIST_TYPE index, rebuilt as four empty lists at the start of each
    /// UpdateItemListTask.
    /// </summary>
    List<List<InventoryListResponsePacket.Bag>> m_BagList = new List<List<InventoryListResponsePacket.Bag>>();
	/// <summary>
	/// Material items chosen for a recipe, indexed by material slot; AddEquipMaterialItem pads it
	/// with null entries so that any slot index can be set.
	/// </summary>
	List<InventoryListResponsePacket.Bag> m_matEequipItemInfo = new List<InventoryListResponsePacket.Bag>();

    /// <summary>
    /// Per-source dictionaries keyed by item unique number, holding upgrade data; an item found in
    /// neither dictionary is left out of the selection list.
    /// </summary>
    List<CompactDictionary<long, ItemInfoWeaponResponsePacket>> weaponDetailDict = null;
    List<CompactDictionary<long, ItemInfoClothingResponsePacket>> clothDetailDict = null;

    public static EquipEvolutionMenuManager Inst { get { return inst; } }

    public List<List<InventoryListResponsePacket.Bag>> ItemList { get { return this.m_BagList; } }
	/// <summary>
	/// Builds a new list on each call, joining the four sources in index order: bag, garage,
	/// crystal case, then element case.
	/// </summary>
	public List<InventoryListResponsePacket.Bag> ALLItemList
	{
		get
		{
			List<InventoryListResponsePacket.Bag> res = new List<InventoryListResponsePacket.Bag>();
			foreach( var x in m_BagList )
				res.AddRange( x );
			return res;
		}
	}
    /// <summary>
    /// The getter returns a new array, so editing it does not change the stored list; the setter
    /// replaces the whole list with the given items.
    /// </summary>
    public InventoryListResponsePacket.Bag[] MatEquipItem 
	{ 
		get { return this.m_matEequipItemInfo.ToArray(); }
		set 
		{ 
			this.m_matEequipItemInfo.Clear(); 
			this.m_matEequipItemInfo.AddRange( value ); 
		} 
	}
    /// <summary>
    /// Builds a new delegate on each access; it is passed as the cancel handler of the network
    /// calls, and it removes the connect dialog and tears down the whole menu.
    /// </summary>
    public System.Action ConnectCancelAction { get { return (() =>
    {
		CommonUtilBase.DeleteConnectDialog();
        Close();
    });} }

    /// <summary>
    /// Set by ChangeDetailWindow for the item being viewed and passed to the main menu's Init, so
    /// it reflects the last item opened in detail.
    /// </summary>
    bool _selectItemInCase = false;
    public bool selectItemInCase { get { return this._selectItemInCase; } }

    void Awake()
    {
        inst = this;
        this.m_BagList = new List<List<InventoryListResponsePacket.Bag>>();
        this.successItemDic = new CompactDictionary<int, int>();
        this.weaponDetailDict = new List<CompactDictionary<long, ItemInfoWeaponResponsePacket>>();
        this.clothDetailDict = new List<CompactDictionary<long, ItemInfoClothingResponsePacket>>();

        // Four dictionaries each, one per item source, so UpdateItemListTask can index them by
        // ITEMLIST_TYPE.
        for (int i = 0; i < 4; ++i)
        {
            this.weaponDetailDict.Add(new CompactDictionary<long, ItemInfoWeaponResponsePacket>());
            this.clothDetailDict.Add(new CompactDictionary<long, ItemInfoClothingResponsePacket>());
        }

        // Only the first entry of the constant's value array is parsed as the item number.
        this.levelSaveItemNo = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.EVOLUTIONLEVEL_SAVE_ITEM).value[0]);

    }
	void Start ()
    {
        CreateWindow();
	}

    /// <summary>
    /// Both confirm fields are separate instances made from the same prefab, one for the plain
    /// recipe and one for recipes with equipment materials. ChangeInitSelectWindow needs NowWindow
    /// to be set first, because it starts by hiding it.
    /// </summary>
    void CreateWindow()
    {
        m_SelectWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, StringTable.UIName.EqEvoBase).GetComponent<EquipEvolutionEquipSelectWindow>();
        NowWindow = m_SelectWindow.gameObject;

        m_MainMenu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, StringTable.UIName.EqEvoMenu).GetComponent<EquipEvolutionMenu>();
        m_MainMenu.gameObject.SetActive(false);

        m_ItemDetail = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, StringTable.UIName.EqEvoDetail).GetComponent<EquipEvolutionItemDetailWindow>();
        m_ItemDetail.gameObject.SetActive(false);
        m_ConfirmMenu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, StringTable.UIName.EqEvoConfirm).GetComponent<EquipEvolutionConfirmMenu>();
        m_ConfirmMenu.gameObject.SetActive(false);
        m_SuccessMenu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, StringTable.UIName.EqEvoSuccess).GetComponent<EquipEvolutionResultSuccessMenu>();
        m_SuccessMenu.gameObject.SetActive(false);
        m_FailMenu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, StringTable.UIName.EqEvoFail).GetComponent<EquipEvolutionResultFailMenu>();
        m_FailMenu.gameObject.SetActive(false);
		m_MatEquipItemSelect = EquipEvolutionMatSelectMenu.Create();
        m_MatEquipItemSelect.manager = this;
        m_MatEquipItemSelect.gameObject.SetActive(false);
        m_MatEquipItemConfirmMenu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, StringTable.UIName.EqEvoConfirm).GetComponent<EquipEvolutionConfirmMenu>();
        m_MatEquipItemConfirmMenu.gameObject.SetActive(false);

		this.m_SucessItemSelectWindow = ItemSelectWindow.CreateMsgWnd();
		this.m_SucessItemSelectWindow.gameObject.SetActive( false );

        ChangeInitSelectWindow();
    }

    public void ChangeSelectWindow()
    {
        NowWindow.gameObject.SetActive(false);
        m_SelectWindow.gameObject.SetActive(true);
        NowWindow = m_SelectWindow.gameObject;
    }

    /// <summary>
    /// Hides the current window while the item lists reload, then shows the selection window with
    /// the filtered items, or closes the whole menu through a warning dialog if nothing qualifies.
    /// </summary>
    public void ChangeInitSelectWindow()
    {
        NowWindow.gameObject.SetActive(false);
        StartCoroutine(UpdateItemListTask(() =>
        {
			this.m_matEequipItemInfo.Clear();
            List<EquipEvolutionEquipSelectBar.BarMetaData>[] tmpData = new List<EquipEvolutionEquipSelectBar.BarMetaData>[4];

            for (int i = 0; i < 4; ++i)
            {
                tmpData[i] = new List<EquipEvolutionEquipSelectBar.BarMetaData>();

                for (int j = 0; j < this.m_BagList[i].Count; ++j)
                {
					var item = this.m_BagList[i][j];
                    bool isEquipped = CheckEquipItem(item.itemUniqueNo);
                    //エレメントチェック
					ClientRecipesElement ele = GlobalResources.GLOBAL_RESOURCES.clientRecipesData.findByMatZero(item.itemNo);
                    if (ele == null)
                        continue;

                    // Crystal case and element case entries are flagged so later windows know the
                    // item is stored in a case.
                    bool isInCase = (i == (int)ITEMLIST_TYPE.CRYSTALCASE || i == (int)ITEMLIST_TYPE.ELEMENTCASE);

					if(this.weaponDetailDict[i].ContainsKey(this.m_BagList[i][j].itemUniqueNo))
					{
						ItemInfoWeaponResponsePacket weapon = this.weaponDetailDict[i][this.m_BagList[i][j].itemUniqueNo];
                        // An item is offered only once its upgrade count has reached the recipe's
                        // required level; for a required level of 5, an upgrade count of 4 is
                        // skipped and 5 or more is added.
                        if ( ele.key_material_info.item_level <= weapon.inUpgradeCount )
						    tmpData[i].Add(new EquipEvolutionEquipSelectBar.BarMetaData(){item_info = this.m_BagList[i][j], weapon_info = weapon, is_equipped = isEquipped, is_InCase = isInCase});
                        else
                            continue;
					}
					else if(clothDetailDict[i].ContainsKey(m_BagList[i][j].itemUniqueNo))
					{
						ItemInfoClothingResponsePacket cloth = clothDetailDict[i][m_BagList[i][j].itemUniqueNo];
                        if ( ele.key_material_info.item_level <= cloth.inUpgradeCount  )
							tmpData[i].Add(new EquipEvolutionEquipSelectBar.BarMetaData(){item_info = this.m_BagList[i][j],  clothing_info = cloth, is_equipped = isEquipped, is_InCase = isInCase});
                        else
                            continue;
					}
                }
            }

            // Adds up the four filtered lists; if all are empty, the OK dialog calls Close
            // whatever the player answers, and the selection window is not shown.
            int sum = 0;
            for (int t = 0; t < 4; t++)
            {
                sum += tmpData[t].Count;
            }
            if (sum <= 0)
            {
                OkWindowExec.Create(( bool a_res ) => {
                    this.Close();
                }, StringTable.GetStringTable( StringTable.DIALOG_TITLE_WARNING ), string.Format( StringTable.GetStringTable( StringTable.NOT_EQUIP_ITEM ) ));
                return;
            }

            m_SelectWindow.SetItemList(tmpData);
            m_SelectWindow.gameObject.SetActive(true);
            NowWindow = m_SelectWindow.gameObject;
        }));
    }

    /// <summary>
    /// A coroutine, so the caller has to start it; the detail window is shown only after its
    /// setInfo finishes.
    /// </summary>
    public IEnumerator ChangeDetailWindow(InventoryListResponsePacket.Bag item, bool isInCase )
    { 
        NowWindow.gameObject.SetActive(false);
        this._selectItemInCase = isInCase;


        yield return m_ItemDetail.setInfo(item, isInCase);
        m_ItemDetail.gameObject.SetActive(true);

        NowWindow = m_ItemDetail.gameObject;
    }

    /// <summary>
    /// Does nothing if the selected item is locked, and the current window stays shown.
    /// </summary>
    public void ChangeMainMenu()
    {
        if (m_SelectWindow.selected_item.item_info.locked == false)
        {
            NowWindow.gameObject.SetActive(false);
            m_MainMenu.selected_item = m_SelectWindow.selected_item;
            m_MainMenu.level_save_item_no = this.levelSaveItemNo;
            NowWindow = m_MainMenu.gameObject;
            // Only the bag and garage lists are passed to the main menu, together with the level
            // save item count summed over all four sources.
            StartCoroutine( m_MainMenu.Init( this.levelSaveItemCnt, this.ItemList[ 0 ], this.ItemList[ 1 ], this._selectItemInCase ) );
            m_MainMenu.gameObject.SetActive(true);
        }
    }

    public void ChangeSuccessItemMenu(EquipEvolutionMenu.EvolutionRecipeInfo evoInfo)
    {
        this.NowWindow.gameObject.SetActive( false );
        StartCoroutine( this.SuccessItemSelectTask( evoInfo ) );
    }

    /// <summary>
    /// Requires CheckSuccessItem to have filled successItemDic first; each entry becomes a new Bag
    /// that holds only an item number and a count, and the list is sorted by item number in
    /// ascending order.
    /// </summary>
    IEnumerator SuccessItemSelectTask(EquipEvolutionMenu.EvolutionRecipeInfo evoInfo)
    {
        List<InventoryListResponsePacket.Bag> itemList = new List<InventoryListResponsePacket.Bag>();
        var enumerable = this.successItemDic.GetEnumerable();
        foreach (KeyValuePair<int, int> pair in enumerable)
        {
            InventoryListResponsePacket.Bag bag = new InventoryListResponsePacket.Bag();
            bag.itemNo = pair.Key;
            bag.itemCount = pair.Value;
            itemList.Add(bag);
        }
        itemList.Sort((x, y) => x.itemNo - y.itemNo);

        this.m_SucessItemSelectWindow.gameObject.SetActive( true );
        // Accepting records the chosen item number and goes on to the confirm window for the
        // recipe type; declining returns to material selection or the main menu. Both branches
        // pick the route with IsMaterialInEquipItem.
        this.m_SucessItemSelectWindow.InitMsgWnd((bool res, InventoryListResponsePacket.Bag item) =>
        {
            if (res)
            {
                this.useSuccessItemNo = item.itemNo;
                if (EquipEvolutionMenuManager.Inst.IsMaterialInEquipItem(evoInfo.ele))
                    EquipEvolutionMenuManager.Inst.ChangeMatEquipItemConfirmMenu(evoInfo, true, null);
                else
                    EquipEvolutionMenuManager.Inst.ChangeConfirmMenu(evoInfo, true);
            }
            else
            {
                if (EquipEvolutionMenuManager.Inst.IsMaterialInEquipItem(evoInfo.ele))
                    EquipEvolutionMenuManager.Inst.ChangeMatEquipItemSelect();
                else
                    EquipEvolutionMenuManager.Inst.ChangeMainMenu();
            }

        }, itemList, StringTable.GetStringTable(StringTable.DEV_EarModelItem), StringTable.GetStringTable(StringTable.OK), StringTable.GetStringTable(StringTable.UNREQUIRED), StringTable.GetStringTable(StringTable.TITLE_CHOICE), string.Empty);
        this.NowWindow = this.m_SucessItemSelectWindow.gameObject;

        // Nothing is awaited; the window's callback drives the next step.
        yield break;
    }


    public void ChangeConfirmMenu(EquipEvolutionMenu.EvolutionRecipeInfo evoInfo, bool isUseSuccessItem)
    {
        NowWindow.gameObject.SetActive(false);
        m_ConfirmMenu.gameObject.SetActive(true);
        m_ConfirmMenu.Init(evoInfo, isUseSuccessItem);

        NowWindow = m_ConfirmMenu.gameObject;
    }

	/// <summary>
	/// The extra weapon items are stored on the confirm window after Init runs.
	/// </summary>
	public void ChangeMatEquipItemConfirmMenu(EquipEvolutionMenu.EvolutionRecipeInfo evoInfo, bool isUseSuccessItem, List<InventoryListResponsePacket.Bag> selectedAdditionalWeaponItems )
    {
        NowWindow.gameObject.SetActive(false);
        m_MatEquipItemConfirmMenu.gameObject.SetActive(true);
        m_MatEquipItemConfirmMenu.Init(evoInfo, isUseSuccessItem);
		m_MatEquipItemConfirmMenu.SelectedAdditionalWeaponItems = selectedAdditionalWeaponItems;

        NowWindow = m_MatEquipItemConfirmMenu.gameObject;
    }
	
    public void ChangeResultFailMenu()
    {
        NowWindow.gameObject.SetActive(false);
        m_FailMenu.gameObject.SetActive(true);
        m_FailMenu.Init();
        EffectManager.inst.StartFailedEffect();
        NowWindow = m_FailMenu.gameObject;
    }

    /// <summary>
    /// Starts the success effect and sound before the success window's Init is called with the
    /// recipe, the save item count and the server response.
    /// </summary>
    public void ChangeResultSuccessMenu(ClientRecipesElement ele, int useSaveItemCnt, EquipEvolutionMenu.EvolutionRecipeInfo info, CreationResponsePacket response)
    {
        NowWindow.gameObject.SetActive(false);
        m_SuccessMenu.gameObject.SetActive(true);
        EffectManager.inst.StartSuccessEffect();
        UISoundManager.PlaySound( UISoundManager.SoundType.BuildUp );
        m_SuccessMenu.Init(ele, useSaveItemCnt, info, response);
        NowWindow = m_SuccessMenu.gameObject;

    }

	/// <summary>
	/// Clears the chosen materials before re-initialising the material window with the given recipe
	/// state.
	/// </summary>
	public void ChangeMatEquipItemSelect(EquipEvolutionMenu.EvolutionRecipeInfo evoInfo, bool isHaveSuccessItem, ClientRecipesElement ele, InventoryListResponsePacket.Bag nowSelectItem, List<List<InventoryListResponsePacket.Bag>> selectedAdditionalWeaponItems, bool isWeaponMaterialDeplicate )
    {
        NowWindow.gameObject.SetActive(false);
        this.m_matEequipItemInfo.Clear();
        m_MatEquipItemSelect.gameObject.SetActive(true);

        m_MatEquipItemSelect.Init(evoInfo, isHaveSuccessItem, ele, nowSelectItem, 1, 0);
		m_MatEquipItemSelect.SelectedAdditionalWeaponItems = selectedAdditionalWeaponItems;
        m_MatEquipItemSelect.IsWeaponMaterialDeplicate = isWeaponMaterialDeplicate;
        NowWindow = m_MatEquipItemSelect.gameObject;
    }


    /// <summary>
    /// Shows the material window again without Init, so its earlier selections stay as they were.
    /// </summary>
    public void ChangeMatEquipItemSelect()
    {
        NowWindow.gameObject.SetActive(false);
        m_MatEquipItemSelect.gameObject.SetActive(true);
        NowWindow = m_MatEquipItemSelect.gameObject;
    }


    /// <summary>
    /// The item lists and detail caches are not cleared here, because the whole object is destroyed
    /// with its windows.
    /// </summary>
    public void Close()
    {
        CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, StringTable.UIName.EqMatSelect, false);

        inst = null;

        Destroy(m_SelectWindow.gameObject);
        m_SelectWindow = null;
        Destroy(m_ItemDetail.gameObject);
        m_ItemDetail = null;
        Destroy(m_ConfirmMenu.gameObject);
        m_ConfirmMenu = null;
        Destroy(m_MainMenu.gameObject);
        m_MainMenu = null;
        Destroy(m_SuccessMenu.gameObject);
        m_SuccessMenu = null;
        Destroy(m_FailMenu.gameObject);
        m_FailMenu = null;
        Destroy( this.m_SucessItemSelectWindow.gameObject );
        this.m_SucessItemSelectWindow = null;

        Destroy(m_MatEquipItemSelect.gameObject);
        m_MatEquipItemSelect = null;
        Destroy(m_MatEquipItemConfirmMenu.gameObject);
        m_MatEquipItemConfirmMenu = null;

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Finds the recipe whose first material is itemNo and reads the item level of its first
    /// product; every item in the four lists whose generalValue1 is at least that level and whose
    /// sub-kind is 55 is collected. Counts are summed per item number, so stacks of 2 in the bag
    /// and 3 in the garage give 5.
    /// </summary>
    public bool CheckSuccessItem(int itemNo)
    {
        ClientRecipesElement recipe = GlobalResources.GLOBAL_RESOURCES.clientRecipesData.findByMatZero(itemNo);
        var retItem = recipe.createProductInfos[0];
        int retLv = GlobalResources.GLOBAL_RESOURCES.itemData.find(retItem.item_no).itemLv;
        // Cleared on every call, so the dictionary only ever holds results for the last recipe
        // checked.
        this.successItemDic.Clear();
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < this.m_BagList[i].Count; j++)
            {
                ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(this.m_BagList[i][j].itemNo);
                if (retLv > ele.generalValue1)
                    continue;
                if (ele.itemsubKind != 55)
                    continue;

                if( this.successItemDic.ContainsKey( this.m_BagList[ i ][ j ].itemNo ) )
                {
                    int count = this.successItemDic[ this.m_BagList[ i ][ j ].itemNo ] + this.m_BagList[ i ][ j ].itemCount;
                    this.successItemDic[ this.m_BagList[ i ][ j ].itemNo ] = count;
                }
                else
                    this.successItemDic.Add( this.m_BagList[ i ][ j ].itemNo, this.m_BagList[ i ][ j ].itemCount );
            }
        }

        if (this.successItemDic.Count == 0)
            return false;
        return true;
    }

    /// <summary>
    /// Counts the item named by the EQUIP_EVO_SUCESS_ITEM constant in the bag first, and looks in
    /// the garage only if the bag holds none; 3 in the bag returns 3, and 0 in the bag with 2 in
    /// the garage returns 2. The two case lists are never searched.
    /// </summary>
    public int GetSuccessItemCnt()
    {
		ConstElement destList = GlobalResources.GLOBAL_RESOURCES.constData.Find( GameConstants.EQUIP_EVO_SUCESS_ITEM );

		int itemNo = int.Parse( destList.value[0] );
        int count = 0;
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < this.m_BagList[i].Count; j++)
            {
                if (this.m_BagList[i][j].itemNo != itemNo)
                    continue;

                count += this.m_BagList[i][j].itemCount;
            }
            if (count == 0)
                continue;

            break;
        }
        return count;
    }

    /// <summary>
    /// Always requests an amount of 1. Takes the first bag, garage, crystal case or element case
    /// entry matching the chosen boost item.
    /// </summary>
    public MinimumItemInfo GetUseSucesccItemInfo()
    {
        MinimumItemInfo useItem = new MinimumItemInfo();
        useItem.item_amount = 1;

        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < this.m_BagList[i].Count; j++)
            {
                if (this.m_BagList[i][j].itemNo != this.useSuccessItemNo)
                    continue;

                useItem.item_uid = this.m_BagList[i][j].itemUniqueNo;
                useItem.item_no = this.m_BagList[i][j].itemNo;
                return useItem;
            }
        }

        // When no stack matches, the returned info keeps its default unique number and item
        // number, with the amount still set to 1.
        return useItem;
    }

    /// <summary>
    /// Material slot 0 is skipped; the result is true as soon as a later material resolves to an
    /// item of kind 2 or 3, and material numbers missing from the item data are ignored.
    /// </summary>
    public bool IsMaterialInEquipItem(ClientRecipesElement ele)
    {
        ItemElement item = null;
        for (int i = 1; i < ele.createMaterialInfos.Length; i++)
        {
            ClientRecipesElement.CreateMaterialInfo info = ele.createMaterialInfos[i];
            item = GlobalResources.GLOBAL_RESOURCES.itemData.find(info.item_no);

            if (item == null)
                continue;

            if (item.itemKind != 2 && item.itemKind != 3)
                continue;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Relies on EqListResPacket, which UpdateItemListTask fills only at its last network step.
    /// </summary>
    public bool CheckEquipItem(long itemUID)
    {
        bool isEquip = CommonUtil.CheckEquip(this.EqListResPacket, itemUID);

        if (isEquip)
            return true;

        return false;
    }

    /// <summary>
    /// Runs the loads in this order: the four item lists, then the detail data for items in each
    /// list, then the equipment list, and it calls dst only after all of them. The detail step
    /// needs the lists to be filled first.
    /// </summary>
    private IEnumerator UpdateItemListTask(System.Action dst)
    {
        CommonUtilBase.CreateConnectDialog();
        // The four inner lists are recreated before any request starts, because AddItemList
        // indexes m_BagList by type.
        m_BagList.Clear();
        for (int i = 0; i < 4; ++i)
        {
            this.m_BagList.Add(new List<InventoryListResponsePacket.Bag>());
        }

        for (int t = 0; t < 4; t++)
        {
            this.weaponDetailDict[t].Clear();
            this.clothDetailDict[t].Clear();
        }
        this.levelSaveItemCnt = 0;

        // All four list requests start while this list is being built, so they run at once; the
        // loop below then waits for each one in turn.
        List<Coroutine> requests = new List<Coroutine>()
        {
            CommonApi.GetInventoryItemListStart((InventoryListResponsePacket inventory) =>
            {
                if (inventory != null)
                {
                    this.AddItemList(inventory.inBag, (int)ITEMLIST_TYPE.BAG);
                }
            }),
            CommonApi.ListupGarageStart((garageItems, garageMax) => { this.AddItemList(garageItems, (int)ITEMLIST_TYPE.GARAGE); }),
			CommonApi.ListupElementCaseStart((caseItems, caseMax) => { this.AddItemList(caseItems, (int)ITEMLIST_TYPE.ELEMENTCASE); }),
			CommonApi.ListupCrystalCaseStart((caseItems, caseMax) => { this.AddItemList(caseItems, (int)ITEMLIST_TYPE.CRYSTALCASE); })
        };

        for (int i = 0; i < requests.Count; ++i)
        {
            yield return requests[i];
        }

        requests.Clear();
        // The bag and garage detail calls are not added to requests, so the loop below does not
        // wait on them. Only the crystal case and element case requests are yielded.
        CommonUtil.GetEquipItemUniqueInfo((CompactDictionary<long, ItemInfoWeaponResponsePacket> wepDic, CompactDictionary<long, ItemInfoClothingResponsePacket> clothDic)=>
        {
            this.weaponDetailDict[(int)ITEMLIST_TYPE.BAG] = wepDic;
            this.clothDetailDict[(int)ITEMLIST_TYPE.BAG] = clothDic;
        }, this.m_BagList[(int)ITEMLIST_TYPE.BAG]);
        CommonUtil.GetEquipItemUniqueInfo((CompactDictionary<long, ItemInfoWeaponResponsePacket> wepDic, CompactDictionary<long, ItemInfoClothingResponsePacket> clothDic)=>
        {
            this.weaponDetailDict[(int)ITEMLIST_TYPE.GARAGE] = wepDic;
            this.clothDetailDict[(int)ITEMLIST_TYPE.GARAGE] = clothDic;
        }, this.m_BagList[(int)ITEMLIST_TYPE.GARAGE]);
        requests.Add(StartCoroutine(CommonUtil.GetEquipItemUniqueInfo((CompactDictionary<long, ItemInfoWeaponResponsePacket> wepDic, CompactDictionary<long, ItemInfoClothingResponsePacket> clothDic)=>{
            this.weaponDetailDict[(int)ITEMLIST_TYPE.CRYSTALCASE] = wepDic;
            this.clothDetailDict[(int)ITEMLIST_TYPE.CRYSTALCASE] = clothDic;
        }, this.ConnectCancelAction, this.m_BagList[(int)ITEMLIST_TYPE.CRYSTALCASE], this)));
        requests.Add(StartCoroutine(CommonUtil.GetEquipItemUniqueInfo((CompactDictionary<long, ItemInfoWeaponResponsePacket> wepDic, CompactDictionary<long, ItemInfoClothingResponsePacket> clothDic)=>{
            this.weaponDetailDict[(int)ITEMLIST_TYPE.ELEMENTCASE] = wepDic;
            this.clothDetailDict[(int)ITEMLIST_TYPE.ELEMENTCASE] = clothDic;
        }, this.ConnectCancelAction, this.m_BagList[(int)ITEMLIST_TYPE.ELEMENTCASE], this)));

        for (int i = 0; i < requests.Count; ++i)
        {
            yield return requests[i];
        }

        // The equipment list call shows its own waiting dialog and closes the menu through
        // ConnectCancelAction if cancelled.
        yield return CommonApi.GetEquipInfoListStart_WaitDialog(( EquipListResponsePacket equipList ) =>
        {
            this.EqListResPacket = equipList;
        }, this.ConnectCancelAction);

        CommonUtilBase.DeleteConnectDialog();

        dst();
    }

    /// <summary>
    /// Locked items are never added, so no window built from these lists sees them; level save
    /// items are counted from unlocked stacks only.
    /// </summary>
    void AddItemList(InventoryListResponsePacket.Bag[] itemList, int type)
    {
        for (int i = 0; i < itemList.Length; ++i)
        {
			if ( itemList[ i ].locked == true )
				continue;

            this.m_BagList[type].Add(itemList[i]);
            if (itemList[i].itemNo == this.levelSaveItemNo)
                this.levelSaveItemCnt += itemList[i].itemCount;
        }
    }

    /// <summary>
    /// Searches the sources in index order, checking weapon data before clothing data, and returns
    /// the first upgrade count found, or 1 if the unique number is in neither.
    /// </summary>
    public int GetItemLevel(long uid)
    {
        for (int i = 0; i < this.weaponDetailDict.Count; ++i)
        {
            if(this.weaponDetailDict[i].ContainsKey(uid))
                return this.weaponDetailDict[i][uid].inUpgradeCount;
            if(this.clothDetailDict[i].ContainsKey(uid))
                return this.clothDetailDict[i][uid].inUpgradeCount;
        }

        return 1;
    }

	/// <summary>
	/// Grows the list with null entries up to the slot; with 1 entry and index 3, 3 nulls are added
	/// to reach 4 entries, and then slot 3 is set.
	/// </summary>
	public void AddEquipMaterialItem(InventoryListResponsePacket.Bag item, int index)
	{
		if (this.m_matEequipItemInfo.Count <= index)
		{
			this.m_matEequipItemInfo.AddRange(new InventoryListResponsePacket.Bag[index + 1 - this.m_matEequipItemInfo.Count]);
		}
		this.m_matEequipItemInfo[index] = item;
	}
    /// <summary>
    /// Returns the first match in source index order, or null if no source has the unique number.
    /// </summary>
    public ItemInfoWeaponResponsePacket GetWeaponInfo(long uniqueId)
    {
        for (int i = 0; i < this.weaponDetailDict.Count; ++i)
        {
            if (this.weaponDetailDict[i].ContainsKey(uniqueId))
                return this.weaponDetailDict[i][uniqueId];
        }

        return null;
    }

	/// <summary>
	/// Same search as GetWeaponInfo, run over the clothing dictionaries.
	/// </summary>
	public ItemInfoClothingResponsePacket GetClothInfo(long uniqueId)
	{
		for (int i = 0; i < this.clothDetailDict.Count; ++i)
		{
			if (this.clothDetailDict[i].ContainsKey(uniqueId))
				return this.clothDetailDict[i][uniqueId];
		}
		return null;
	}
}
