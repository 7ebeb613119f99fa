/*
 * Shows the player's avatar items for one part category in a scrolling list and turns a click on a
 * row into an equip or remove preview. ctrl must be set before ChangePartsCategory or any scroll,
 * because every refill reads its AvatarItemDic and the selected avatar UIDs in ctrl.Mane.
 * ChangePartsCategory sizes the list for the chosen category and fills the visible bars, or adds
 * one placeholder bar when the category is empty. Scrolling refills the same bars from the new top
 * index, and clicks reach ChangeEquipWindow through the bar click callback or OnChildClick.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvatarChangeSelectWindow : UiPanelControl
{
    [SerializeField]
    private UILabel m_TitleLabel;
    [SerializeField]
    private ScrollBarPanelInfo scrollBarPanel;
    /// <summary>
    /// Holds the bars on screen; the same bars are reused and refilled with other items as the list
    /// scrolls.
    /// </summary>
    private ScrollBarList<AvatarChangeBar> barList;
    /// <summary>
    /// Starts at SEALED until ChangePartsCategory picks a category.
    /// </summary>
    private EquipListResponsePacket.AvatarParts currentSelectParts;
    /// <summary>
    /// Placeholder row for an empty category; at most one exists, and ChangePartsCategory destroys
    /// it before showing another category.
    /// </summary>
    private AvatarChangeBar notExsitBar;
    private readonly string AVATR_CHANGE_BAR_PREFAB_PATH = "UICommonParts/AvatarChangeBar";

    public EquipSetAvatarPartsController ctrl { get; set; }

    public GameObject TopObject
    {
        get
        {
            // Needs at least one bar in the list.
            return this.barList.list[0].gameObject;
        }
    }

    public ScrollBarList<AvatarChangeBar> avatarBarList
    {
        get
        {
            return this.barList;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        this.barList = new ScrollBarList<AvatarChangeBar>();
        this.barList.Initialize(this.scrollBarPanel);
        this.barList.BarClickFunc = new System.Action<GameObject>(this.ChangeEquipWindow);
        this.currentSelectParts = EquipListResponsePacket.AvatarParts.SEALED;
        this.scrollBarPanel.BarScrollFunc = new System.Action<int>(this.UpdateAvatarBar);
        this.m_TitleLabel.text = StringTable.GetStringTable((StringTable.TableData) 2192);
    }

    /// <summary>
    /// Fills the bars in order from bagList[startIndex] onward, so a top index of 3 with 5 bars
    /// shows bag entries 3 to 7. An empty category returns at once and leaves the bars untouched.
    /// </summary>
    private void UpdateAvatarBar(int startIndex)
    {
        List<InventoryListResponsePacket.Bag> bagList = this.ctrl.AvatarItemDic[this.currentSelectParts];
        if (bagList.Count <= 0)
            return;
        long avatarUniqueID = this.GetEquipUIDSelectedCategory(this.currentSelectParts);
        using (List<AvatarChangeBar>.Enumerator enumerator = this.barList.list.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                AvatarChangeBar current = enumerator.Current;
                ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(bagList[startIndex].itemNo);
                CommonUtilBase.SetActiveRecursively(current.gameObject, true);

                AtlasResources.inst.SetItemSpriteAtlas((UISprite) current.Icon, element.iconPath);
                AvatarChangeBar avatarChangeBar = current;
                InventoryListResponsePacket.Bag bag = bagList[startIndex];
                long itemUniqueNo = bag.itemUniqueNo;
                avatarChangeBar.UID = itemUniqueNo;
                current.Item = element;
                current.Label.text = element.jpName;
                // The E mark shows only on the bar whose UID matches the selection, and an ID of 0
                // means nothing is selected, so no bar gets marked.
                if (avatarUniqueID != 0L)
                    current.EMark.enabled = bagList[startIndex].itemUniqueNo == avatarUniqueID;
                else
                    current.EMark.enabled = false;
                current.ChnageEquipMode(true);
                bool isEquip = this.ctrl.IsEquipableAccessory(element, this.currentSelectParts);
                // Whether the bar ends in equip mode depends on IsEquipableAccessory for this item
                // and category.
                current.ChnageEquipMode(isEquip);
                ++startIndex;
            }
        }
    }

    /// <summary>
    /// Returns the UID the E mark is checked against. OUTER, SEALED and PET use their own slot. For
    /// other parts, an equipped outer item (slot 0) that covers the part gives the outer UID
    /// instead: head and under use the controller's composite checks, and every other part uses
    /// isCompositeALL. If the outer UID is not found in the OUTER bag, the part's own selection is
    /// used.
    /// </summary>
    private long GetEquipUIDSelectedCategory(EquipListResponsePacket.AvatarParts kind)
    {
        long selectedUID = this.ctrl.Mane.CurrentSelectedAvatarList[(int) currentSelectParts];
        if (kind == EquipListResponsePacket.AvatarParts.OUTER || kind == EquipListResponsePacket.AvatarParts.SEALED || kind == EquipListResponsePacket.AvatarParts.PET)
            return selectedUID;
        long outerUID = this.ctrl.Mane.CurrentSelectedAvatarList[0];
        if (outerUID == 0L)
            return selectedUID;
        foreach (InventoryListResponsePacket.Bag bag in this.ctrl.AvatarItemDic[EquipListResponsePacket.AvatarParts.OUTER])
        {
            if (bag.itemUniqueNo != outerUID)
                continue;
            ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
            if (itemElement == null)
                continue;
            bool isCovered;
            if (kind == EquipListResponsePacket.AvatarParts.HEAD)
                isCovered = this.ctrl.IsCompositeEquipIncludingHeadEquip(itemElement.itemsubKind);
            else if (kind == EquipListResponsePacket.AvatarParts.UNDER)
                isCovered = this.ctrl.IsCompositeEquipIncludingUnderEquip(itemElement.itemsubKind);
            else
                isCovered = itemElement.isCompositeALL;
            return isCovered ? outerUID : selectedUID;
        }
        return selectedUID;
    }

    /// <summary>
    /// Builds the bar from the same prefab under the bar root, fills it with a message, and resets
    /// the scroll. The null check keeps it to one.
    /// </summary>
    private void CreateNotExistBar()
    {
        if ((UnityEngine.Object) this.notExsitBar == (UnityEngine.Object) null)
        {
            this.notExsitBar = CommonApiBase.CreateUi(this.scrollBarPanel.BarRoot.name, this.AVATR_CHANGE_BAR_PREFAB_PATH, true).GetComponent<AvatarChangeBar>();
            this.notExsitBar.NotExist(StringTable.GetStringTable((StringTable.TableData) 2197));
            this.barList.AddBar(this.notExsitBar);
            this.barList.ScrollReset();
        }
    }

    public override void OnChildClick(GameObject component)
    {
        // Only the child named "ItemIcons" starts an equip change.
        if (component.name != null && component.name == "ItemIcons")
            this.ChangeEquipWindow(component);
    }

    /// <summary>
    /// Placeholder bars with UID 0 and bars not in equip mode are ignored. SEALED and PET items
    /// never count as outer, OUTER items always do, and other parts count as outer when the item
    /// isCompositeArmor. An outer item that is not already in slot 0 opens an Equip preview in
    /// OUTER. If it is already there, the equipped outer item opens a Remove preview. Otherwise the
    /// bar's E mark chooses Remove or Equip in the current category.
    /// </summary>
    private void ChangeEquipWindow(GameObject go)
    {
        AvatarChangeBar bar = go.GetComponent<AvatarChangeBar>();
        if (bar.UID == 0L)
            return;
        if (!bar.IsEquip)
            return;
        long[] equipUidList = this.ctrl.Mane.CurrentSelectedAvatarList;
        EquipListResponsePacket.AvatarParts currentSelectParts = this.currentSelectParts;
        bool isOuterEquip;
        switch (currentSelectParts)
        {
            case EquipListResponsePacket.AvatarParts.SEALED:
            case EquipListResponsePacket.AvatarParts.PET:
                isOuterEquip = false;
                break;
            case EquipListResponsePacket.AvatarParts.OUTER:
                isOuterEquip = true;
                break;
            default:
                isOuterEquip = bar.Item.isCompositeArmor;
                break;
        }
        if (isOuterEquip)
        {
            if (equipUidList[0] != bar.UID)
            {
                this.ctrl.SwitchAvatarPreview(AvatarChangeEquipWindow.WindowMode.Equip, bar.Item, bar.UID, EquipListResponsePacket.AvatarParts.OUTER);
                return;
            }
            foreach (InventoryListResponsePacket.Bag bag in this.ctrl.AvatarItemDic[EquipListResponsePacket.AvatarParts.OUTER])
            {
                if (bag.itemUniqueNo == equipUidList[0])
                {
                    ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
                    if (element != null)
                    {
                        this.ctrl.SwitchAvatarPreview(AvatarChangeEquipWindow.WindowMode.Remove, element, equipUidList[0], EquipListResponsePacket.AvatarParts.OUTER);
                        return;
                    }
                }
            }
        }
        // Also reached when the equipped outer UID is not found in the OUTER bag.
        this.ctrl.SwitchAvatarPreview(bar.EMark.enabled ? AvatarChangeEquipWindow.WindowMode.Remove : AvatarChangeEquipWindow.WindowMode.Equip, bar.Item, bar.UID, this.currentSelectParts);
    }

    public override void OnBackKey()
    {
    }

    public void ChangePartsCategory(EquipListResponsePacket.AvatarParts kind)
    {
        if ((UnityEngine.Object) this.notExsitBar != (UnityEngine.Object) null)
        {
            this.barList.DestroyBar(this.notExsitBar);
            this.notExsitBar = (AvatarChangeBar) null;
        }
        this.currentSelectParts = kind;
        List<InventoryListResponsePacket.Bag> bagList = this.ctrl.AvatarItemDic[this.currentSelectParts];
        // Sized to the bag count first, so an empty category gets no item bars and only the
        // placeholder added below.
        this.barList.SetBarSpaceSize(this.AVATR_CHANGE_BAR_PREFAB_PATH, bagList.Count);
        if (bagList.Count <= 0)
            this.CreateNotExistBar();
        else
            this.UpdateAvatarBar(this.scrollBarPanel.BarRoot.topIndex);
    }

    public List<GameObject> GetFocusObjList()
    {
        return this.barList.GetFocusList();
    }

    /// <summary>
    /// Gives each bar one focus link that carries the given right and left objects and passes null
    /// for its other two neighbours.
    /// </summary>
    public void SetFocusLink(UIFocusableComponent focusCom, GameObject left, GameObject right)
    {
        using (List<AvatarChangeBar>.Enumerator enumerator = this.barList.list.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                AvatarChangeBar current = enumerator.Current;
                focusCom.AddItemLinkElem(new UIFocusableItemLinkElem(current.gameObject, (GameObject) null, (GameObject) null, right, left));
            }
        }
    }
}
