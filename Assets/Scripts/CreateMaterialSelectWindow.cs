/*
 * Runs the crafting window where the player confirms a recipe's materials and starts creation.
 * SetInfo splits the recipe's materials into changeable ones (flag true) and fixed ones.
 * Changeable materials are shown first, with a button that opens the bag window of candidate
 * weapons or armor. Fixed materials follow, showing the owned item's details, and SortedIndexDict
 * maps each recipe index to its display index. MaterialSet stores a pick in SelectItemIdArray, and
 * SelectExec switches between the bag window and the detail window. On Yes, the picks are written
 * into the shared MaterialItemizeList, ItemCreateExec sends the needed unique IDs to the server,
 * and the result callback reports the outcome before this window and both helper windows are
 * destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MaterialInfo = CreateItemDetailWindow.MaterialInfo;
using MaterialItemize = CreateItemDetailWindow.MaterialItemize;
using SelectType = MaterialSelectItemBagWindow.SelectType;
// ItemKind is the global item kind (Assets/Scripts/Game/ItemKind.cs), numbered as ItemElementBase.NewItemKind.
using Bag = InventoryListResponsePacket.Bag;

/// <summary>
/// Owns two helper windows created in Awake, the item bag picker and the detail view, and each path
/// that closes this window also destroys both of them.
/// </summary>
public class CreateMaterialSelectWindow : UiPanelControl
{

    // window title
    [SerializeField]
    private UILabel TitleLabel;

    // cost part
    [SerializeField]
    private UILabel CostLabel;   // cost

    // button labels
    [SerializeField]
    private UILabel YesLabel, NoLabel;

    // cost label
    [SerializeField]
    private UILabel CostTextLabel;  // cost

    // unit label
    [SerializeField]
    private UILabel UnitLabel;

    // materials label
    [SerializeField]
    private UILabel NeedMaterialTextLabel;

    /// <summary>
    /// Parent of every material bar; Reposition is called once all bars of a SetInfo call exist.
    /// </summary>
    [SerializeField]
    private UIGrid Grid;
    /// <summary>
    /// Each bar gets a UIDragPanelContents pointing at this panel, so dragging a bar scrolls the
    /// list.
    /// </summary>
    [SerializeField]
    private UIDraggablePanel parentDraggablePanel;

    /// <summary>
    /// Filled by SetProductLabels with one entry per product; ProbabilityLabel is padded so its
    /// lines stay level with this label.
    /// </summary>
    [SerializeField]
    private UILabel ProductItemLabel;
    [SerializeField]
    private UILabel ProbabilityLabel;

    [SerializeField]
    private UILabel ProductItemTextLabel;
    [SerializeField]
    private UILabel ProbabilityTextLabel;

    /// <summary>
    /// Its collider is enabled only when the product list is taller than it, and it is the first
    /// entry in the focus list.
    /// </summary>
    [SerializeField]
    private GameObject ProductDetailWindow;

    /// <summary>
    /// Shows the money read from the local player's status in SetInfo.
    /// </summary>
    [SerializeField]
    private UILabel playerMoneyLabel;
    [SerializeField]
    private UILabel playerMoneyTextLabel;
    [SerializeField]
    private UILabel playerMoneyUnitLabel;

    /// <summary>所持アイテム一覧</summary>
    private List<CreateMaterialBar> barList;

    /// <summary>選択したアイテムの番号</summary>
    private long[] SelectItemIdArray;

    /// <summary>生成素材用のプレハブ</summary>
    private GameObject MaterialBarPrefab;

    /// <summary>素材アイテム一覧</summary>
    private MaterialItemize[] materials;

    /// <summary>現在レシピ</summary>
    private ClientRecipesElement m_recipe;

    /// <summary>生産品リスト</summary>
    private ItemElement[] productItems;

    /// <summary>交換フラグ</summary>
    private bool[] changeItemFlags;

    //----------------------------------
    // 追加パラメータ

    /// <summary>バックキー用フラグ</summary>
    private bool isBackKey = false;

    /// <summary>武器装備パラメータリスト</summary>
    private List<WeaponItemInfo[]> WeaponItemInfoArrays;

    /// <summary>防具装備パラメータリスト</summary>
    private List<ArmorItemInfo[]> ArmorItemInfoArrays;

    /// <summary>素材アイテムリスト</summary>
    private List<MaterialItemize> MaterialItemizeList;

    /// <summary>ソートインデックステーブル</summary>
    private CompactDictionary<int, int> SortedIndexDict;
    //----------------------------------

    //windows
    /// <summary>アイテムセレクトウィンドウ</summary>
    private MaterialSelectItemBagWindow selectBagWindow;
    // result
    private Action<GameConstants.WindowResult> result;

    /// <summary>アイテム詳細ウィンドウ</summary>
    private CreateSelectedItemDetailWindow detailWindow;

    /// <summary>
    /// Name of SelectExec, handed to every bar together with this object and the bar's display
    /// index.
    /// </summary>
    private readonly string SELECT_METHOD_NAME = "SelectExec";
    /// <summary>
    /// Passed unchanged to every bar's SetInfo.
    /// </summary>
    private readonly float WINDOW_HALF_SIZE = 200f;

    // focus
    private UIFocusableComponent m_FocusCom;

    /// <summary>
    /// 作成素材選択ウィンドウを生成する
    /// </summary>
    public static CreateMaterialSelectWindow
    Create(Action<GameConstants.WindowResult> res, ClientRecipesElement recipeEle, List<MaterialItemize> materialItemize, ItemElement[] in_productItems, bool[] flags)
    {
        // SetInfo fills the lists and uses the child windows built in Awake, so it must run after
        // Awake.
        CreateMaterialSelectWindow w = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "windows/CreateMaterialSelectWindow").GetComponent<CreateMaterialSelectWindow>();
        w.result = res;
        w.SetInfo(recipeEle, materialItemize, in_productItems, flags);

        return w;
    }

    protected override
    void Awake()
    {
        base.Awake();

        // Fixed captions; SetInfo sets the cost caption and sets YesLabel again.
        TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.CSA_TITLE_Select_011);
        YesLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_DIALOG_YES);
        NoLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_DIALOG_NO);
        NeedMaterialTextLabel.text = StringTable.GetStringTable(StringTable.TableData.CSB_TEXT_Shopping_002);
        playerMoneyTextLabel.text = StringTable.GetStringTable(StringTable.TableData.CSA_TEXT_Select_015);

        ProductItemTextLabel.text = StringTable.GetStringTable(StringTable.TableData.CSA_TEXT_Select_007);
        ProbabilityTextLabel.text = StringTable.GetStringTable(StringTable.TableData.CSA_TEXT_Select_008);

        // The containers are created here and filled by SetInfo.
        barList = new List<CreateMaterialBar>();
        MaterialBarPrefab = Resources.Load("prefabs/ui/menus/CreateMaterialBar") as GameObject;

        WeaponItemInfoArrays = new List<WeaponItemInfo[]>();
        ArmorItemInfoArrays = new List<ArmorItemInfo[]>();
        MaterialItemizeList = new List<MaterialItemize>();
        SortedIndexDict = new CompactDictionary<int, int>();

        // Both helper windows live as long as this window and are toggled active rather than
        // recreated; the detail window starts hidden.
        selectBagWindow = MaterialSelectItemBagWindow.Create(this);

        detailWindow = CreateSelectedItemDetailWindow.Create();
        detailWindow.gameObject.SetActive(false);

        //フォーカス
        SetFocus();
    }

    /// <summary>
    /// 指定した番目以降から所持している素材のデータ(添え字指定)を返す
    /// </summary>
    private int GetMaterialDataAfterIndex(int in_index, bool[] flags)
    {
        // Returns the display position of recipe material in_index when changeable materials (flag
        // true) come first and fixed ones after, each group keeping recipe order. For flags
        // [F,T,F,T]: index 1 drops the one fixed entry before it and becomes 0, index 3 drops two
        // and becomes 1, index 0 adds the two changeable entries after it and becomes 2, and index
        // 2 adds one and becomes 3.
        int i, index = in_index;

        if (flags[in_index])
        {
            // 交換対象: 手前にある交換対象外の数だけ前に詰める
            i = 0;
            while (i < flags.Length)
            {
                if (i < in_index && !flags[i])
                {
                    index--;
                }

                i++;
            }
        }
        else
        {
            // 交換対象外: 後ろにある交換対象の数だけ後ろにずらす
            i = in_index;
            // Starts at in_index itself, which is unflagged in this branch, so only the changeable
            // entries after it are counted.
            while (i < flags.Length)
            {
                if (flags[i])
                {
                    index++;
                }

                i++;
            }
        }

        return index;
    }

    /// <summary>
    /// 素材選択ウィンドウの初期化を行う
    /// </summary>
    public void SetInfo(ClientRecipesElement recipe, List<MaterialItemize> materialItemize, ItemElement[] in_productItems, bool[] flags)
    {
        YesLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_DIALOG_YES);
        CostTextLabel.text = StringTable.GetStringTable(StringTable.TableData.CSW_TEXT_Common_001);

        CostLabel.text = CommonUtil.GetTextOfMoneyAmount(recipe.create_cost);
        UnitLabel.text = "ガル";

        productItems = in_productItems;

        // The caller's list is kept by reference, not copied, so SetRecipeMaterialItemize later
        // overwrites entries the caller also sees.
        MaterialItemizeList = materialItemize;
        changeItemFlags = flags;

        // Cleared because SetProductLabels only appends to both labels.
        ProductItemLabel.text = string.Empty;
        ProbabilityLabel.text = string.Empty;

        // m_recipe must be set before SetProductLabels, which reads createProductInfos by the same
        // index as productItems.
        m_recipe = recipe;
        SetProductLabels();

        // Requires the local player object with a PlayerController to exist.
        int playerMoney = SceneManager.fieldPlayerManager.GetMyPlayer().GetComponent<PlayerController>().playerStatus.money;
        playerMoneyLabel.text = CommonUtil.GetTextOfMoneyAmount(playerMoney);

        List<MaterialItemize> tempMaterials = new List<MaterialItemize>();
        List<MaterialItemize> tempMaterials2 = new List<MaterialItemize>();

        /* index連動用 */
        int i = 0, idx;
        int itemListCount;
        // Holds the first unique ID of each fixed material in recipe order, which matches their
        // order at the end of materials.
        List<long> uniqueIDs = new List<long>();

        while (i < changeItemFlags.Length)
        {
            // Records recipe index to display index; MaterialInfoCreate reads this map backwards,
            // and SetRecipeMaterialItemize reads it forwards.
            idx = GetMaterialDataAfterIndex(i, changeItemFlags);
            SortedIndexDict.Add(i, idx);

            if (changeItemFlags[i])
            {
                tempMaterials.Add(MaterialItemizeList[i]);
            }
            else
            {
                tempMaterials2.Add(MaterialItemizeList[i]);
                // Every fixed material must have at least one materialInfos entry, because its
                // first uniqueID identifies the owned item shown on the bar.
                uniqueIDs.Add(MaterialItemizeList[i].materialInfos[0].uniqueID);
            }
            i++;
        }

        // The number of changeable materials; they take display indexes 0 to itemListCount-1.
        itemListCount = tempMaterials.Count;

        // From here, materials is in display order, with the changeable materials first.
        tempMaterials.AddRange(tempMaterials2);
        materials = tempMaterials.ToArray();
        tempMaterials.Clear();
        tempMaterials2.Clear();

        // One slot per changeable bar, indexed by display index; MaterialInfoCreate sets each slot
        // to 0, meaning nothing is chosen yet.
        SelectItemIdArray = new long[itemListCount];

        i = 0;
        while (i < materials.Length)
        {
            if (i < itemListCount)
            {
                // Bars are created in display order, so barList is read with the same index as
                // materials.
                CreateChangeMaterialBar(materials[i].materialItemElement, i);
            }
            else
            {
                // i - itemListCount turns the display index into a position within the fixed
                // group; with 2 changeable materials, display index 3 reads uniqueIDs[1].
                CreateNotChangeMaterialBar(materials[i].materialItemElement, materials[i].allNum, uniqueIDs[i - itemListCount], i);
            }

            i++;
        }

        // Sort grid.
        Grid.Reposition();

        // Selects the first bar so that one of the helper windows is shown and focus is built from
        // the start.
        SelectExec(0);
    }

    /// <summary>
    /// Appends a "name(count)" line per product to ProductItemLabel and a "probability%" line to
    /// ProbabilityLabel. The count is one number when min_num equals max_num, for example 3, and
    /// otherwise a min～max range such as 1～3.
    /// </summary>
    private void SetProductLabels()
    {
        int i = 0;

        while (i < productItems.Length)
        {
            // Label height in lines before the append; the difference after the append is how many
            // lines this product's name took.
            int lineCount = Mathf.FloorToInt(ProductItemLabel.relativeSize.y);
            var info = m_recipe.createProductInfos[i];
            string info_add_text = info.min_num == info.max_num ? info.min_num.ToString() : $"{info.min_num}～{info.max_num}";

            ProductItemLabel.text += $"{productItems[i].jpName}({info_add_text})\n";
            int addLineCount = Mathf.FloorToInt(ProductItemLabel.relativeSize.y) - lineCount;
            ProbabilityLabel.text = ProbabilityLabel.text + $"{info.probability}%\n";

            // 生産品名が折り返した分だけ確率側も改行する
            if (addLineCount >= 2)
            {
                int j = 0;

                // The probability line already supplies one newline, so addLineCount-1 blank lines
                // are added; a name that wraps to 3 lines adds 2.
                while (j < addLineCount - 1)
                {
                    ProbabilityLabel.text = ProbabilityLabel.text + "\n";
                    j++;
                }
            }

            i++;
        }

        // The label's scaled height is compared with the button's y scale minus a 10 unit margin.
        Vector2 ui = ProductItemLabel.relativeSize;

        // 生産品リストがウィンドウに収まらない場合のみ詳細ボタンを有効にする
        if (ui.y * ProductItemLabel.transform.localScale.y > ProductDetailWindow.transform.localScale.y - 10f)
        {
            ProductDetailWindow.GetComponent<Collider>().enabled = true;
        }
        else
        {
            ProductDetailWindow.GetComponent<Collider>().enabled = false;
        }
    }

    /// <summary>
    /// 交換ボタンあり
    /// </summary>
    private void CreateChangeMaterialBar(ItemElement ele, int index)
    {
        // Changeable bar: MaterialInfoCreate builds its candidate list before bar.SetInfo, and no
        // need count or possession count is passed.
        GameObject prefab = ChatWindowExec.CreatePreUI(MaterialBarPrefab, Grid.transform);
        UIDragPanelContents uiPanel;
        CreateMaterialBar bar;

        if (prefab != null)
        {
            uiPanel = prefab.AddComponent<UIDragPanelContents>();
            uiPanel.draggablePanel = parentDraggablePanel;

            bar = prefab.GetComponent<CreateMaterialBar>();
            MaterialInfoCreate(ele, bar, index);
            bar.SetInfo(this.gameObject, SELECT_METHOD_NAME, StringTable.GetStringTable(StringTable.TableData.CSA_TEXT_Select_017), ele, index, WINDOW_HALF_SIZE);
            // Makes SelectExec open the bag window for this bar.
            bar.isChangeItemFlg = true;
            barList.Add(bar);
        }
    }

    /// <summary>
    /// 交換ボタンなし
    /// </summary>
    private void CreateNotChangeMaterialBar(ItemElement ele, int possessionNum, long uniqueID, int index)
    {
        GameObject prefab = ChatWindowExec.CreatePreUI(MaterialBarPrefab, Grid.transform);
        UIDragPanelContents uiPanel;
        CreateMaterialBar bar;
        bool isWeaponClassItem;
        int needCount;
        Bag? itemInfo;
        WeaponItemInfo weaponItemInfo = new WeaponItemInfo();
        ArmorItemInfo armorItemInfo = new ArmorItemInfo();

        if (prefab != null)
        {
            uiPanel = prefab.AddComponent<UIDragPanelContents>();
            uiPanel.draggablePanel = parentDraggablePanel;

            bar = prefab.GetComponent<CreateMaterialBar>();
            // The need count comes from the first recipe entry with the same item number.
            needCount = GetMaterialNeedCount(ele);

            // itemInfo may be absent; the bar then gets info with a default bag but a fetched
            // effect.
            itemInfo = CreateWindowManager.m_inst.GetItemInfo(uniqueID);
            // Only weapons and body armor get detailed info; other kinds go straight to SetInfo.
            if (ele.itemKind == (int)ItemKind.ItemClass_Weapon)
            {
                if (itemInfo.HasValue)
                {
                    weaponItemInfo.bag = itemInfo.Value;
                }
                weaponItemInfo.effect = CreateWindowManager.m_inst.GetWeaponUniqueInfo(uniqueID);
                bar.SetWeaponInfo(weaponItemInfo, ele, possessionNum);
            }
            else if (ele.itemKind == (int)ItemKind.ItemClass_Body)
            {
                if (itemInfo.HasValue)
                {
                    armorItemInfo.bag = itemInfo.Value;
                }
                armorItemInfo.effect = CreateWindowManager.m_inst.GetArmorUniqueInfo(uniqueID);
                bar.SetArmorInfo(armorItemInfo, ele, possessionNum);
            }

            // True when the owned item has a non-empty unlock-level character name or is enhanced,
            // and false whenever no bag entry was found.
            if (itemInfo.HasValue && (CommonUtil.GetUnlockEquipLvItemCharaName(itemInfo.Value) != "" || CommonUtil.GetItemTypeEnhanced(itemInfo.Value)))
            {
                isWeaponClassItem = true;
            }
            else
            {
                isWeaponClassItem = false;
            }

            bar.SetInfo(this.gameObject, SELECT_METHOD_NAME, ele, index, needCount, possessionNum, WINDOW_HALF_SIZE, isWeaponClassItem);
            bar.isChangeItemFlg = false;
            barList.Add(bar);
        }
    }

    /// <summary>
    /// 素材情報をセットする
    /// </summary>
    private void MaterialInfoCreate(ItemElement material, CreateMaterialBar bar, int index)
    {
        // The flag passed to GetMaterialItems is true for every create type except SKILL.
        bool isSkillOptionSeal = CreateWindowManager.m_inst.createType != CreateWindowManager.CreateType.SKILL;
        // Reverse lookup from display index to recipe index, so this material's own item_level is
        // used; if no entry matches, FirstOrDefault yields the default key 0.
        var materialIndex = SortedIndexDict.FirstOrDefault(x => x.Value == index).Key;   // 対象の素材のレシピインデックス
        Bag[] temp = CreateWindowManager.m_inst.GetMaterialItems(material.itemNo, m_recipe.createMaterialInfos[materialIndex].item_level, isSkillOptionSeal);
        /*武器*/
        if (material.itemKind == (int)ItemKind.ItemClass_Weapon)
        {
            // One array per changeable weapon material, appended in display order, so GetInfoCount
            // can find it by counting the weapons before it.
            List<WeaponItemInfo> infos = new List<WeaponItemInfo>();

            for (int i = 0; i < temp.Length; i++)
            {
                Bag packet = temp[i];
                WeaponItemInfo weaponInfo = new WeaponItemInfo();

                weaponInfo.bag = packet;
                weaponInfo.effect = CreateWindowManager.m_inst.GetWeaponUniqueInfo(packet.itemUniqueNo);
                // Leaves out any candidate that some entry of MaterialItemizeList reports as used;
                // its effect has already been fetched by this point.
                if (IsUsedMaterialItem(packet.itemUniqueNo))
                {
                    continue;
                }
                infos.Add(weaponInfo);
            }
            WeaponItemInfoArrays.Add(infos.ToArray());
        }
        /*防具*/
        else if (material.itemKind == (int)ItemKind.ItemClass_Body)
        {
            List<ArmorItemInfo> infos = new List<ArmorItemInfo>();
            for (int i = 0; i < temp.Length; i++)
            {
                Bag packet = temp[i];
                ArmorItemInfo armorInfo = new ArmorItemInfo();

                armorInfo.bag = packet;
                armorInfo.effect = CreateWindowManager.m_inst.GetArmorUniqueInfo(packet.itemUniqueNo);
                //素材リスト内に含まれている物は除外
                if (IsUsedMaterialItem(packet.itemUniqueNo))
                {
                    continue;
                }
                infos.Add(armorInfo);
            }
            ArmorItemInfoArrays.Add(infos.ToArray());
        }
        // 0 marks the slot as not chosen; OnClickTask refuses to craft while any slot is 0 or
        // less.
        SelectItemIdArray[index] = 0;

    }

    /// <summary>
    /// True as soon as any material in the shared list reports the unique number as used.
    /// </summary>
    private bool IsUsedMaterialItem(long itemUniqueNo)
    {
        foreach (MaterialItemize materialItem in MaterialItemizeList)
        {
            if (materialItem.IsUsed(itemUniqueNo)) return true;
        }
        return false;
    }

    /// <summary>
    /// 武器固有情報を取得
    /// </summary>
    public Coroutine WeaponUniqueInfoGet(Action<ItemInfoWeaponResponsePacket> res, long uniqueID)
    {
        // Wraps the caller's callback and runs the request on this component, so the coroutine
        // stops if this window is destroyed or deactivated; the returned Coroutine can be yielded
        // on.
        Action<ItemInfoWeaponResponsePacket> responseWeaponInfo = (in_res) =>
        {
            res(in_res);
        };

        return StartCoroutine(CreateWindowManager.weaponUniqueInfoGet(responseWeaponInfo, uniqueID));
    }

    // 防具固有情報を取得
    private Coroutine ArmorUniqueInfoGet(Action<ItemInfoClothingResponsePacket> res, long uniqueID)
    {
        // Same as the weapon variant, for armor info.
        Action<ItemInfoClothingResponsePacket> responseArmorInfo = (in_res) =>
        {
            res(in_res);
        };

        return StartCoroutine(CreateWindowManager.armorUniqueInfoGet(responseArmorInfo, uniqueID));
    }

    /// <summary>
    /// アイテムの交換処理
    /// </summary>
    public void SelectExec(int in_no)
    {
        // in_no is a display index into both materials and barList.
        ItemElement selectedMaterialEle = materials[in_no].materialItemElement;
        CreateMaterialBar bar = barList[in_no];
        int arrayIndex;

        // Only changeable weapon or armor bars open the bag window; fixed bars and other kinds
        // show the detail window instead.
        if ((selectedMaterialEle.itemKind == (int)ItemKind.ItemClass_Weapon) && bar.isChangeItemFlg)
        {
            // GetInfoCount turns the display index into the index of this material's candidate
            // array.
            arrayIndex = GetInfoCount(in_no, SelectType.Weapon);

            selectBagWindow.gameObject.SetActive(true);
            detailWindow.gameObject.SetActive(false);
            // The bag window also gets SelectItemIdArray, the current picks of all changeable
            // bars.
            selectBagWindow.SetInfo(WeaponItemInfoArrays[arrayIndex], in_no, SelectItemIdArray);
        }
        else if ((selectedMaterialEle.itemKind == (int)ItemKind.ItemClass_Body) && bar.isChangeItemFlg)
        {
            arrayIndex = GetInfoCount(in_no, SelectType.Armor);

            selectBagWindow.gameObject.SetActive(true);
            detailWindow.gameObject.SetActive(false);
            selectBagWindow.SetInfo(ArmorItemInfoArrays[arrayIndex], in_no, SelectItemIdArray);
        }
        else
        {
            selectBagWindow.gameObject.SetActive(false);
            detailWindow.gameObject.SetActive(true);

            detailWindow.SetInfo(selectedMaterialEle);
        }

        // Every bar is given the selected index, so each can update its background.
        foreach (CreateMaterialBar createMaterialBar in barList)
        {
            createMaterialBar.BackColorCheck(in_no);
        }

        // Focus parts are rebuilt because the visible helper window may have changed.
        UpdateFocus();
    }

    /// <summary>
    /// Counts materials before materialIndex of the same kind (weapon, or body for any other type).
    /// Changeable materials come first, so every earlier one of that kind also has an array, and
    /// the count is its position. For kinds [Weapon, Body, Weapon], index 2 gives 1.
    /// </summary>
    private int GetInfoCount(int materialIndex, MaterialSelectItemBagWindow.SelectType type)
    {
        int weaponInfoArrayIndex = 0;

        for (int i = 0; i < materialIndex; i++)
        {
            if (type == SelectType.Weapon)
            {
                if (materials[i].materialItemElement.itemKind == (int)ItemKind.ItemClass_Weapon)
                {
                    weaponInfoArrayIndex++;
                }
            }
            else if (materials[i].materialItemElement.itemKind == (int)ItemKind.ItemClass_Body)
            {
                weaponInfoArrayIndex++;
            }
        }

        return weaponInfoArrayIndex;
    }

    /// <summary>
    /// 作成素材選択ウィンドウで素材を決定する
    /// </summary>
    public void MaterialSet(int materialIndex, long selectUniqueID, MaterialSelectItemBagWindow.SelectType type)
    {
        // materialIndex is the display index of a changeable bar, the only kind with a slot here.
        SelectItemIdArray[materialIndex] = selectUniqueID;

        CreateMaterialBar bar = barList[materialIndex];
        if (type == SelectType.Weapon)
        {
            // Looks up the pick among this material's candidates to refresh the bar; if it is not
            // found, the bar keeps its old info but the pick is still stored.
            WeaponItemInfo? info = GetWeaponInfo(WeaponItemInfoArrays[GetInfoCount(materialIndex, type)], selectUniqueID);

            if (info != null)
            {
                bar.SetWeaponInfo(info.Value, materials[materialIndex].materialItemElement, WeaponItemInfoArrays[0].Length);
            }

            // Selecting again reopens the bag window with the updated picks.
            SelectExec(materialIndex);
        }
        else
        {
            ArmorItemInfo? info = GetArmorInfo(ArmorItemInfoArrays[GetInfoCount(materialIndex, type)], selectUniqueID);

            if (info != null)
            {
                bar.SetArmorInfo(info.Value, materials[materialIndex].materialItemElement, ArmorItemInfoArrays[0].Length);
            }

            SelectExec(materialIndex);
        }
    }

    /// <summary>
    /// Linear search by itemUniqueNo; the first match wins, and null means no candidate has that
    /// number.
    /// </summary>
    private WeaponItemInfo? GetWeaponInfo(WeaponItemInfo[] array, long uniqueID)
    {
        int i = 0;

        while (i < array.Length)
        {
            WeaponItemInfo info = array[i];

            if (info.bag.itemUniqueNo == uniqueID)
            {
                return info;
            }

            i++;
        }

        return null;
    }

    /// <summary>
    /// Armor counterpart of GetWeaponInfo, with the same first-match and null rules.
    /// </summary>
    private ArmorItemInfo? GetArmorInfo(ArmorItemInfo[] array, long uniqueID)
    {
        int i = 0;

        while (i < array.Length)
        {
            ArmorItemInfo info = array[i];

            if (info.bag.itemUniqueNo == uniqueID)
            {
                return info;
            }

            i++;
        }

        return null;
    }

    /// <summary>素材の必要数取得</summary>
    private int GetMaterialNeedCount(ItemElement ele)
    {
        // Returns need_count of the first recipe material whose item_no equals the item's number,
        // or 1 when none matches or the list is empty.
        var list = m_recipe.createMaterialInfos;

        int i = 0;

        while (i < list.Length)
        {
            ClientRecipesElement.CreateMaterialInfo o = list[i];

            if (o.item_no == ele.itemNo)
            {
                return o.need_count;
            }
            else
            {
                i++;
                if (i >= list.Length)
                {
                    break;
                }
            }
        }

        return 1;
    }

    /// <summary>
    /// レシピリストの作製
    /// </summary>
    private void SetRecipeMaterialItemize()
    {
        // Writes the player's picks into the shared MaterialItemizeList before crafting, walking
        // it in recipe order.
        ItemKind kind;
        int uniqueIDIndex = 0; // SelectItemIdArrayのindex参照(交換ボタンがfalseの数)

        for (int i = 0; i < MaterialItemizeList.Count; i++)
        {
            // Display indexes at or beyond SelectItemIdArray.Length belong to fixed materials,
            // which keep their own entries.
            uniqueIDIndex = SortedIndexDict[i];
            if (uniqueIDIndex >= SelectItemIdArray.Length)
            {
                continue;
            }

            kind = (ItemKind)MaterialItemizeList[i].materialItemElement.itemKind;

            //アイテムが武器
            if (kind == ItemKind.ItemClass_Weapon)
            {
                // Only the first entry is replaced, with a MaterialInfo built from 1 and the
                // picked ID. Materials with no entries, and changeable materials of other kinds,
                // are left as they are.
                if (MaterialItemizeList[i].materialInfos.Count > 0)
                {
                    MaterialItemizeList[i].materialInfos[0] = new MaterialInfo(1,
                        SelectItemIdArray[uniqueIDIndex]);
                }
            }
            //アイテムが防具
            else if (kind == ItemKind.ItemClass_Body)
            {
                if (MaterialItemizeList[i].materialInfos.Count > 0)
                {
                    MaterialItemizeList[i].materialInfos[0] = new MaterialInfo(1,
                        SelectItemIdArray[uniqueIDIndex]);
                }
            }
        }
    }

    /// <summary>
    /// 子オブジェクトの表示を切り替える
    /// </summary>
    private void WindowOnOff(bool enable)
    {
        // Applies SetActiveRecursively to each direct child and leaves this object's own active
        // state unchanged.
        int i = 0;

        while (i < transform.childCount)
        {
            CommonUtilBase.SetActiveRecursively(transform.GetChild(i).gameObject, enable);
            i++;
        }
    }

    /// <summary>
    /// 作成に使用する素材のユニークIDを必要数分取得する
    /// </summary>
    private long[] UsedMaterialID()
    {
        // Reads MaterialItemizeList and m_recipe.createMaterialInfos with the same index, so both
        // must be in recipe order. The count is checked before adding, so the last ID can
        // overshoot: with need_count 3 and entries of num 2, 2 and 5, the first two IDs are sent
        // (count 4) and the third is not.
        List<long> useIDs = new List<long>();

        for (int i = 0; i < MaterialItemizeList.Count; i++)
        {
            int count = 0;

            foreach (MaterialInfo info in MaterialItemizeList[i].materialInfos)
            {
                if (count >= m_recipe.createMaterialInfos[i].need_count)
                {
                    break;
                }

                count += info.num;
                useIDs.Add(info.uniqueID);
            }
        }

        return useIDs.ToArray();
    }

    /// <summary>
    /// アイテム生成
    /// </summary>
    private IEnumerator ItemCreateExec()
    {
        // Sends the creation request and handles its result. Every outcome ends by calling result,
        // directly or from the success window's callback, and by destroying this window and both
        // helpers.
        ServerApiResult apiResult;
        long[] useMaterialIDs;
        ItemElement producedItem;
        List<long> shortcutRegisteredItemInfoList;
        bool canReCreate;
        CreateSuccessWindow csw;
        CreationResponsePacket creationResponsePacket = null;
        //---------------------------------

        isBackKey = true;

        // The back key is blocked from here; the IDs come from the entries
        // SetRecipeMaterialItemize just wrote.
        useMaterialIDs = UsedMaterialID();
        yield return CommonApi.CreationStart(
            responsePacket => creationResponsePacket = responsePacket,
            m_recipe.recipe_no,
            useMaterialIDs,
            new int[0] // 当該APIの引数としては利用されていなかった
        );
        // Reads the packet that the callback stored while CreationStart ran.
        apiResult = creationResponsePacket.result;

        switch (apiResult)
        {
            case ServerApiResult.SUCCESS:

                //アイテムの生成処理
                producedItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(creationResponsePacket.item_no);

                // ショートカット登録されている素材を更新
                shortcutRegisteredItemInfoList = new List<long>();
                // Gathers every unique ID of materials with isShortCut equal to 1 for
                // ShortCutManager; the update is skipped when there are none.
                foreach (var info in MaterialItemizeList)
                {
                    if (info.materialItemElement.isShortCut != 1) continue;

                    foreach (var materialInfo in info.materialInfos)
                    {
                        shortcutRegisteredItemInfoList.Add(materialInfo.uniqueID);
                    }
                }
                if (shortcutRegisteredItemInfoList.Count > 0)
                {
                    yield return ShortCutManager.m_inst.ItemShortCutUpdate(shortcutRegisteredItemInfoList.ToArray());
                }

                // An item number missing from the local item data is handled as an error even
                // though the server reported success.
                if (producedItem == null)
                {
                    CommonUtilBase.DeleteConnectDialog();
                    yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.MS_TITLE_DIALOG_001), StringTable.GetStringTable(StringTable.TableData.CODE00019));
                    result(GameConstants.WindowResult.SelectNo);
                    Destroy(selectBagWindow.gameObject);
                    Destroy(detailWindow.gameObject);
                    Destroy(this.gameObject);
                    yield break;
                }

                // The manager is reinitialized before the success window opens. This window and
                // its helpers are only hidden, so the success window's callback can still call
                // result and destroy them.
                yield return CreateWindowManager.m_inst.InitExec();

                CommonUtilBase.DeleteConnectDialog();
                selectBagWindow.gameObject.SetActive(false);
                detailWindow.gameObject.SetActive(false);
                this.gameObject.SetActive(false);

                csw = CreateSuccessWindow.Create(res =>
                {
                    if (res == GameConstants.WindowResult.RetryButton)
                    {
                        result(GameConstants.WindowResult.RetryButton);
                    }
                    else
                    {
                        result(GameConstants.WindowResult.SelectOK);
                    }

                    Destroy(selectBagWindow.gameObject);
                    Destroy(detailWindow.gameObject);
                    Destroy(this.gameObject);
                });

                // Items created in the garage get an extra amount caption and no WindowReposition
                // call here.
                if (creationResponsePacket.created_in_garage)
                {
                    csw.LabelSet(
                        StringTable.GetStringTable(StringTable.TableData.EVENT_CYLINDER),
                        StringTable.GetStringTable(StringTable.TableData.EVENT_CYLINDER__AND) + StringTable.GetStringTable(StringTable.TableData.EVENT_AMOUNT),
                        producedItem,
                        creationResponsePacket.amount
                        );
                }
                else
                {
                    csw.LabelSet(
                        StringTable.GetStringTable(StringTable.TableData.EVENT_CYLINDER),
                        StringTable.GetStringTable(StringTable.TableData.EVENT_CYLINDER__AND),
                        producedItem,
                        creationResponsePacket.amount
                        );
                    csw.WindowReposition();
                }

                //もう一度つくるボタン
                canReCreate = CreateWindowManager.m_inst.CheckOnMoreCreate(m_recipe);

                // If the recipe cannot be made again, the one-more button is removed and the
                // window is laid out again.
                if (!canReCreate)
                {
                    csw.OneMoreButtonOff();
                    csw.WindowReposition();
                }

                // The back key is re-enabled only on success; the error paths destroy the window
                // instead.
                isBackKey = false;
                break;

            // Both shortages show the same message.
            case ServerApiResult.NOT_ENOUGH_MATERIAL:
            case ServerApiResult.NOT_ENOUGH_MONEY:
                CommonUtilBase.DeleteConnectDialog();
                yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.MS_TITLE_DIALOG_001), StringTable.GetStringTable(StringTable.TableData.CODE19909));
                result(GameConstants.WindowResult.SelectNo);
                Destroy(selectBagWindow.gameObject);
                Destroy(detailWindow.gameObject);
                Destroy(this.gameObject);
                break;

            // Any other result shows the generic error message.
            default:
                CommonUtilBase.DeleteConnectDialog();
                yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.MS_TITLE_DIALOG_001), StringTable.GetStringTable(StringTable.TableData.CODE00019));
                result(GameConstants.WindowResult.SelectNo);
                Destroy(selectBagWindow.gameObject);
                Destroy(detailWindow.gameObject);
                Destroy(this.gameObject);
                break;
        }
    }

    /// <summary>
    /// 作成素材選択ウィンドウのClickイベントを取得する
    /// </summary>
    public override void OnChildClick(GameObject component) => StartCoroutine(OnClickTask(component));

    /// <summary>
    /// Buttons are matched by the name of the label's parent object.
    /// </summary>
    private IEnumerator OnClickTask(GameObject component)
    {
        string componentName = component.name;

        if (componentName == YesLabel.transform.parent.name)
        {
            bool yesNoFlag = false;
            string message;

            // 未選択の素材がある場合は作成しない
            foreach (long selectItemId in SelectItemIdArray)
            {
                // Zero or negative means a changeable bar has no pick yet; this check runs before
                // anything is changed.
                if (selectItemId <= 0)
                {
                    yield return GuildManager.CreateOkWindowTask(
                        StringTable.GetStringTable(StringTable.TableData.MS_TITLE_DIALOG_002),
                        StringTable.GetStringTable(StringTable.TableData.CSA_TEXT_Select_010));
                    yield break;
                }
            }

            //set recipe
            SetRecipeMaterialItemize();

            // The picks were written into MaterialItemizeList just before this, so they stay there
            // even if the player answers No.
            message = StringTable.GetStringTable(StringTable.TableData.CSA_TEXT_Select_004);
            // Recipes with taking set use a different confirmation text.
            if (m_recipe.taking == true)
            {
                message = StringTable.GetStringTable(StringTable.TableData.CSA_TEXT_Select_016);
            }

            yield return GuildManager.CreateYesNoWindowTask((yes_no_Flag) =>
            {
                // call in the close processing of the yesno window
                yesNoFlag = yes_no_Flag;
            }, StringTable.GetStringTable(StringTable.TableData.MS_TITLE_Common_004),
            message);

            // The dialog callback sets yesNoFlag before the task finishes.
            if (yesNoFlag)
            {
                //make item / get result type
                yield return ItemCreateExec();
            }
        }
        else if (componentName == NoLabel.transform.parent.name)
        {
            // The No button closes the window the same way the back key does.
            result(GameConstants.WindowResult.SelectCancel);
            Destroy(selectBagWindow.gameObject);
            Destroy(detailWindow.gameObject);
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// OnClickの拡張
    /// </summary>
    public override void OnBackKey()
    {
        // While an overlay panel is open, the back key does nothing here.
        if (OverlayUiPanelControl.isExist)
        {
            return;
        }

        // The flag is set while the craft request is pending and cleared once a success window is
        // up. A back press in that state is ignored; otherwise it closes everything and reports a cancel.
        if (!isBackKey)
        {
            result(GameConstants.WindowResult.SelectCancel);

            Destroy(selectBagWindow.gameObject);
            Destroy(detailWindow.gameObject);
            Destroy(this.gameObject);
        }
    }

    //-------------------------------------------------------
    // Selectable focus
    private void UpdateFocus()
    {
        // Builds the same list order as SetFocus but replaces the parts of the existing focus
        // component, so SetFocus must have run first.
        List<GameObject> focusObjs = new List<GameObject>();
        focusObjs.AddRange(GetFocusObjList());
        focusObjs.AddRange(selectBagWindow.GetFocusObjList());
        focusObjs.AddRange(detailWindow.GetFocusObjList());

        m_FocusCom.SetParts(focusObjs, false);
    }

    private void
    SetFocus()
    {
        List<GameObject> focusObjs = new List<GameObject>();
        focusObjs.AddRange(GetFocusObjList());
        focusObjs.AddRange(selectBagWindow.GetFocusObjList());
        focusObjs.AddRange(detailWindow.GetFocusObjList());

        // Created once from Awake after both helper windows exist, because their focus objects are
        // included.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(focusObjs.ToArray(), UIFocusableComponent.OperationMode.CategorizedTree, this.gameObject);
        // The cancel key moves focus to the No button instead of closing the window.
        m_FocusCom.onCancelKeyAction = () =>
        {
            m_FocusCom.SelectObject(NoLabel.transform.parent.gameObject, false);
        };
    }

    private List<GameObject>
    GetFocusObjList()
    {
        // Order: the product detail button, then the bars in display order, then Yes and No.
        List<GameObject> objList = new List<GameObject>();

        objList.Add(ProductDetailWindow); // 生産品ウィンドウ（商品詳細ボタン）

        foreach (CreateMaterialBar bar in barList)
        {
            objList.Add(bar.gameObject);
        }

        objList.Add(YesLabel.transform.parent.gameObject); // 作成ボタン
        objList.Add(NoLabel.transform.parent.gameObject); // 戻るボタン

        return objList;
    }

    /// <summary>
    /// Pairs a bag entry with its armor detail packet; for fixed materials, bag stays default when
    /// the item was not found.
    /// </summary>
    public struct ArmorItemInfo
    {
        public Bag bag;
        public ItemInfoClothingResponsePacket effect;
    }

    /// <summary>
    /// Pairs a bag entry with its weapon detail packet; bag stays default under the same condition.
    /// </summary>
    public struct WeaponItemInfo
    {
        public Bag bag;
        public ItemInfoWeaponResponsePacket effect;
    }
}
