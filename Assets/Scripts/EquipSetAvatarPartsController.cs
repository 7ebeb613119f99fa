/*
 * Runs the avatar page of an equipment-set screen. It fills a parts-bar column inside the shared
 * EquipSetWindow, creates a select window and a change window, and switches between them.
 * UpdateAvatarInfo matches the unique numbers of the current set, read from Mane, against the bag.
 * It fills two item caches and per-part candidate lists, with equipped items placed first.
 * ReLoadInit turns those caches into bar names, icons, accessory extension states and a new focus
 * setup. Each server-side change (set switch, avatar save, accessory extension) ends by running
 * UpdateAvatarInfo and then ReLoadInit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The select and change windows get a reference to this controller through their ctrl field in
/// CreateWindow.
/// </summary>
public class EquipSetAvatarPartsController : MonoBehaviour
{
    /// <summary>
    /// Both weapon slots fall back to this icon name when neither an avatar nor an equipped weapon
    /// supplies one; see GetWeaponIconName.
    /// </summary>
    private const string WEAPON_ICON_NAME = "knife";
    private const string LWEAPON_ICON_NAME = "knife";
    private const string HEAD_ICON_NAME = "head";
    private const string TOP_ICON_NAME = "top";
    private const string BOTTOM_ICON_NAME = "bottom";
    /// <summary>
    /// Shared by all four accessory slots in defaultIconNameTable.
    /// </summary>
    private const string ACCE_ICON_NAME = "acce";

    /// <summary>部位ごとの初期アイコン名</summary>
    private readonly CompactDictionary<EquipListResponsePacket.AvatarParts, string> defaultIconNameTable = new CompactDictionary<EquipListResponsePacket.AvatarParts, string> {
        { EquipListResponsePacket.AvatarParts.RIGHT_WEAPON, WEAPON_ICON_NAME },
        { EquipListResponsePacket.AvatarParts.LEFT_WEAPON, LWEAPON_ICON_NAME },
        { EquipListResponsePacket.AvatarParts.HEAD, HEAD_ICON_NAME },
        { EquipListResponsePacket.AvatarParts.TOPS, TOP_ICON_NAME },
        { EquipListResponsePacket.AvatarParts.BOTTOMS, BOTTOM_ICON_NAME },
        { EquipListResponsePacket.AvatarParts.ACCESSORY1, ACCE_ICON_NAME },
        { EquipListResponsePacket.AvatarParts.ACCESSORY2, ACCE_ICON_NAME },
        { EquipListResponsePacket.AvatarParts.ACCESSORY3, ACCE_ICON_NAME },
        { EquipListResponsePacket.AvatarParts.ACCESSORY4, ACCE_ICON_NAME },
    };
    /// <summary>部位バーの表示順</summary>
    private readonly EquipListResponsePacket.AvatarParts[] AvatarPartsSort = {
        EquipListResponsePacket.AvatarParts.RIGHT_WEAPON,
        EquipListResponsePacket.AvatarParts.LEFT_WEAPON,
        EquipListResponsePacket.AvatarParts.HEAD,
        EquipListResponsePacket.AvatarParts.TOPS,
        EquipListResponsePacket.AvatarParts.BOTTOMS,
        EquipListResponsePacket.AvatarParts.ACCESSORY1,
        EquipListResponsePacket.AvatarParts.ACCESSORY2,
        EquipListResponsePacket.AvatarParts.ACCESSORY3,
        EquipListResponsePacket.AvatarParts.ACCESSORY4,
    };
    /// <summary>アクセサリー部位一覧</summary>
    private readonly EquipListResponsePacket.AvatarParts[] ACCESSORY_KINDS = {
        EquipListResponsePacket.AvatarParts.ACCESSORY1,
        EquipListResponsePacket.AvatarParts.ACCESSORY2,
        EquipListResponsePacket.AvatarParts.ACCESSORY3,
        EquipListResponsePacket.AvatarParts.ACCESSORY4,
    };
    /// <summary>複合アバターが占有する部位一覧</summary>
    public readonly CompactDictionary<ItemElementBase.NewItemSubKind, EquipListResponsePacket.AvatarParts[]> compositeAvatarArrayTable = new CompactDictionary<ItemElementBase.NewItemSubKind, EquipListResponsePacket.AvatarParts[]> {
        { ItemElementBase.NewItemSubKind.AVATAR_COMPOSITE_FULL, new[] { EquipListResponsePacket.AvatarParts.HEAD, EquipListResponsePacket.AvatarParts.TOPS, EquipListResponsePacket.AvatarParts.BOTTOMS } },
        { ItemElementBase.NewItemSubKind.AVATAR_COMPOSITE_SPECIAL, new[] { EquipListResponsePacket.AvatarParts.HEAD, EquipListResponsePacket.AvatarParts.TOPS, EquipListResponsePacket.AvatarParts.BOTTOMS } },
        { ItemElementBase.NewItemSubKind.AVATAR_COMPOSITE_HEAD_TOPS, new[] { EquipListResponsePacket.AvatarParts.HEAD, EquipListResponsePacket.AvatarParts.TOPS } },
        { ItemElementBase.NewItemSubKind.AVATAR_COMPOSITE_TOPS_BOTTOMS, new[] { EquipListResponsePacket.AvatarParts.TOPS, EquipListResponsePacket.AvatarParts.BOTTOMS } },
    };

    /// <summary>装備中の装備品</summary>
    private ItemElement[] equipCacheArray;
    /// <summary>装備中のアバター</summary>
    private ItemElement[] equipAvatarCacheArray;

    /// <summary>
    /// This window is passed in rather than created here, so ResourcesDestroy leaves it alone; it
    /// holds the title, buttons, parts-bar panel and help button.
    /// </summary>
    private EquipSetWindow equipSetWindow;
    /// <summary>
    /// Created in CreateWindow; it lists candidates for the selected part and is shown whenever the
    /// change window is hidden.
    /// </summary>
    private AvatarChangeSelectWindow avatarSelectWindow;
    /// <summary>
    /// Created hidden in CreateWindow and shown only by SwitchAvatarPreview; its active state
    /// decides what the back and cancel keys do.
    /// </summary>
    private AvatarChangeEquipWindow avatarChangeWindow;

    /// <summary>
    /// Invoked by the close button, and by the back key when the change window is not active.
    /// </summary>
    public Action OnClose;

    /// <summary>
    /// Stays null when the content-invite entry is missing or disabled or the lookup finds nothing;
    /// then the help button is hidden and clicks are ignored.
    /// </summary>
    private HelpBookElement helpBookElement;

    /// <summary>
    /// Holds one bar per entry of AvatarPartsSort and is rebuilt by CreatePartsBarList.
    /// ChangePartsCategory, LoadAvatarName and CheckAccessoryPartsExtend index it directly, so that
    /// call must have run first.
    /// </summary>
    private CompactDictionary<EquipListResponsePacket.AvatarParts, AvatarChangePartsBar> m_PartsBarDict;
    /// <summary>
    /// Keys for all nine parts are created once in Awake; UpdateAvatarInfo only clears and refills
    /// the lists, so lookups by any of those parts always find a list.
    /// </summary>
    private CompactDictionary<EquipListResponsePacket.AvatarParts, List<InventoryListResponsePacket.Bag>> m_AvatarItemList;

    /// <summary>
    /// Starts at RIGHT_WEAPON and survives reloads, so ReLoadInit reselects the same part after a
    /// rebuild.
    /// </summary>
    private EquipListResponsePacket.AvatarParts currentSelectParts;

    /// <summary>
    /// Used twice: as the accessory capacity when the server reports zero or less, and as
    /// ExtendCountMax when the constant table has no entry.
    /// </summary>
    private const int DEFAULT_EXTEND_NUM = 2;
    /// <summary>アクセサリー部位の拡張上限</summary>
    private int ExtendCountMax;

    /// <summary>
    /// Saved by SwitchAvatarPreview before the change window opens, and restored by
    /// SetFocusPrevSelectWindow.
    /// </summary>
    private GameObject prevSelectOnSelectWindow;
    /// <summary>
    /// Replaced with a new component by every CreateFocus call, which means by every ReLoadInit.
    /// </summary>
    private UIFocusableComponent focusCom;

    /// <summary>部位ごとの所持アバター一覧</summary>
    public CompactDictionary<EquipListResponsePacket.AvatarParts, List<InventoryListResponsePacket.Bag>> AvatarItemDic {
        // Returns the same lists that UpdateAvatarInfo clears and refills in place, so a held
        // reference sees later updates.
        get { return m_AvatarItemList; }
    }

    /// <summary>
    /// Supplies the current set numbers, bag contents, equip list response and the server requests;
    /// it must be assigned before LoadText or UpdateAvatarInfo run.
    /// </summary>
    public EquipSetManager Mane {
        get;
        set;
    }

    /// <summary>
    /// The shared window is stored first because ResistHelpBookInfo, called at the end, may hide
    /// its help button.
    /// </summary>
    public void CreateWindow(EquipSetWindow commonUi) {
        equipSetWindow = commonUi;

        GameObject windowObj = CommonApiBase.CreateUi(Module.gwm<string>(3018954045u), Module.gwp<string>(3028604469u));
        avatarSelectWindow = windowObj.GetComponent<AvatarChangeSelectWindow>();
        avatarSelectWindow.ctrl = this;

        windowObj = CommonApiBase.CreateUi(Module.gwm<string>(3018954045u), Module.gwo<string>(4134348837u));
        avatarChangeWindow = windowObj.GetComponent<AvatarChangeEquipWindow>();
        avatarChangeWindow.ctrl = this;

        // Only the change window starts hidden; the select window is left as created.
        windowObj.SetActive(false);
        ResistHelpBookInfo();
    }

    /// <summary>
    /// The caches are indexed by enum value: ten entries by EquipParts and nine by AvatarParts.
    /// Every later lookup assumes these sizes.
    /// </summary>
    protected void Awake() {
        m_AvatarItemList = new CompactDictionary<EquipListResponsePacket.AvatarParts, List<InventoryListResponsePacket.Bag>>();
        m_PartsBarDict = new CompactDictionary<EquipListResponsePacket.AvatarParts, AvatarChangePartsBar>();
        equipCacheArray = new ItemElement[10];
        equipAvatarCacheArray = new ItemElement[9];
        currentSelectParts = EquipListResponsePacket.AvatarParts.RIGHT_WEAPON;

        for (int i = 0; i < AvatarPartsSort.Length; i++) {
            m_AvatarItemList.Add(AvatarPartsSort[i], new List<InventoryListResponsePacket.Bag>());
        }

        // The constant overrides the default of 2. Its first value must parse as an integer,
        // otherwise int.Parse throws.
        ExtendCountMax = DEFAULT_EXTEND_NUM;
        ConstElement extendConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AVATAR_ACCESSORY_EXPANSION);
        if (extendConst != null) {
            ExtendCountMax = int.Parse(extendConst.value[0]);
        }
    }

    public void SettingUiWords() {
        LoadText();
    }

    /// <summary>
    /// ヘルプブックの情報を登録する
    /// </summary>
    private void ResistHelpBookInfo() {
        // The help book is looked up only through an enabled content-invite entry for this window.
        ContentInviteElement? invite = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.EQUIP_SET_AVATAR);
        if (invite.HasValue) {
            ContentInviteElement inviteElement = invite.Value;
            if (inviteElement.isEnable) {
                helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(invite.Value.help_book_id);
            }
        }

        if (helpBookElement == null) {
            equipSetWindow.HelpBookButtonObject.SetActive(false);
        }
    }

    /// <summary>
    /// Assigns the shared window's callbacks to this page; it runs on each OnChangeUiCategory,
    /// overwriting any handlers assigned before.
    /// </summary>
    private void ResistEvent() {
        equipSetWindow.OnHelpBookButtonClick = OnClickHelpBook;
        // Runs SelectButton as a coroutine so that its server round trip can be awaited.
        equipSetWindow.OnEquipSetNoChangeButtonClick = () => StartCoroutine(SelectButton());
        equipSetWindow.OnPartsClick = ChangeAvatarPartsCategory;
        equipSetWindow.OnCloseButtonClick = ClickCloseButton;
        equipSetWindow.OnBackKeyClick = OnBackKey;
    }

    /// <summary>
    /// Redraws everything derived from the caches, so UpdateAvatarInfo must have run before it.
    /// </summary>
    private void ReLoadInit() {
        // Extended bars are first reset to the not-equipped text. LoadAvatarName then writes names
        // only for parts that hold something, so empty parts keep this text. The IsExtend values
        // read here are those left by the previous CheckAccessoryPartsExtend.
        foreach (AvatarChangePartsBar bar in m_PartsBarDict.Values) {
            if (bar.IsExtend) {
                bar.Text.text = StringTable.GetStringTable(StringTable.TableData.EQUIPSET_AVATAR_NOT_EQUIPPED);
            }
        }

        // Reapplies the highlight on the remembered part after the bars may have been rebuilt, and
        // refreshes the select window's list for it.
        ChangePartsCategory(currentSelectParts);
        CheckAccessoryPartsExtend();
        LoadAvatarName();

        for (int i = 0; i < AvatarPartsSort.Length; i++) {
            SetPartsIcon(AvatarPartsSort[i]);
        }

        // Focus is rebuilt last, after every bar has its final state.
        CreateFocus();
    }

    private void LoadText() {
        equipSetWindow.TitleLabel = StringTable.GetStringTable(StringTable.TableData.EQUIPSET_AVATAR_TITLE);
        equipSetWindow.CloseButtonLabel = StringTable.GetStringTable(StringTable.TableData.EQUIPSET_AVATAR_CLOSE_BUTTON);
        // The set-switch button label follows Mane.CurrentAvatarSetNo.
        equipSetWindow.EquipsetNoButtonLabel = GetChangeButtonLabel(Mane.CurrentAvatarSetNo);
    }

    private string GetChangeButtonLabel(int setNo) {
        // Sets 1 to 3 have their own label; any other number, such as 0 or 4, falls back to the
        // set 1 label.
        switch (setNo) {
        case 1:
            return StringTable.GetStringTable(StringTable.TableData.EQUIPSET_AVATAR_SET_NO_1);
        case 2:
            return StringTable.GetStringTable(StringTable.TableData.EQUIPSET_AVATAR_SET_NO_2);
        case 3:
            return StringTable.GetStringTable(StringTable.TableData.EQUIPSET_AVATAR_SET_NO_3);
        default:
            return StringTable.GetStringTable(StringTable.TableData.EQUIPSET_AVATAR_SET_NO_1);
        }
    }

    private void CreatePartsBarList() {
        // Old bars are destroyed and the dictionary is cleared first, so the Add calls below never
        // meet a duplicate key.
        equipSetWindow.PartsBarPanel.AllBarDestroy();
        m_PartsBarDict.Clear();

        for (int i = 0; i < AvatarPartsSort.Length; i++) {
            // Each bar is a new UI instance. Bars are added to the panel in AvatarPartsSort order,
            // which fixes their order on screen.
            AvatarChangePartsBar bar = CommonApiBase.CreateUi(Module.gwl<string>(2852783885u), Module.gwo<string>(3145538304u), true).GetComponent<AvatarChangePartsBar>();
            equipSetWindow.PartsBarPanel.AddBar(bar.gameObject, equipSetWindow);
            m_PartsBarDict.Add(AvatarPartsSort[i], bar);
            // SetPartsBarInfo runs after the Add so that SetPartsIcon finds the bar. The caches
            // can still hold earlier data here, until UpdateAvatarInfo and ReLoadInit follow.
            SetPartsBarInfo(bar, AvatarPartsSort[i]);
        }

        equipSetWindow.PartsBarPanel.ScrollReset(false);
    }

    private void SetPartsBarInfo(AvatarChangePartsBar bar, EquipListResponsePacket.AvatarParts barKind) {
        bar.parts = barKind;
        bar.PartsName.text = GetPartsName(barKind);
        SetPartsIcon(barKind);
    }

    private string GetPartsName(EquipListResponsePacket.AvatarParts barKind) {
        // Accessory names are the shared accessory label plus a per-slot suffix; parts not listed
        // here get an empty string.
        switch (barKind) {
        case EquipListResponsePacket.AvatarParts.TOPS:
            return StringTable.GetStringTable(StringTable.TableData.EQUIPSET_AVATAR_PARTS_TOPS);
        case EquipListResponsePacket.AvatarParts.BOTTOMS:
            return StringTable.GetStringTable(StringTable.TableData.EQUIPSET_AVATAR_PARTS_BOTTOMS);
        case EquipListResponsePacket.AvatarParts.HEAD:
            return StringTable.GetStringTable(StringTable.TableData.EQUIPSET_AVATAR_PARTS_HEAD);
        case EquipListResponsePacket.AvatarParts.RIGHT_WEAPON:
            return StringTable.GetStringTable(StringTable.TableData.EQUIP_PARTS_RIGHT_HAND);
        case EquipListResponsePacket.AvatarParts.LEFT_WEAPON:
            return StringTable.GetStringTable(StringTable.TableData.EQUIP_PARTS_LEFT_HAND);
        case EquipListResponsePacket.AvatarParts.ACCESSORY1:
            return StringTable.GetStringTable(StringTable.TableData.EQUIP_PARTS_ACCESSORY) + Module.gwo<string>(858239315u);
        case EquipListResponsePacket.AvatarParts.ACCESSORY2:
            return StringTable.GetStringTable(StringTable.TableData.EQUIP_PARTS_ACCESSORY) + Module.gwp<string>(3767103249u);
        case EquipListResponsePacket.AvatarParts.ACCESSORY3:
            return StringTable.GetStringTable(StringTable.TableData.EQUIP_PARTS_ACCESSORY) + Module.gwp<string>(3644020119u);
        case EquipListResponsePacket.AvatarParts.ACCESSORY4:
            return StringTable.GetStringTable(StringTable.TableData.EQUIP_PARTS_ACCESSORY) + Module.gwm<string>(245278938u);
        default:
            return string.Empty;
        }
    }

    /// <summary>
    /// 装備中の情報と部位ごとの所持アバター一覧を更新する
    /// </summary>
    public void UpdateAvatarInfo() {
        // Both caches are cleared first, so a slot whose item is no longer in the bag ends up null
        // instead of keeping an old item.
        for (int i = 0; i < equipCacheArray.Length; i++) {
            equipCacheArray[i] = null;
        }
        for (int i = 0; i < equipAvatarCacheArray.Length; i++) {
            equipAvatarCacheArray[i] = null;
        }

        long[] equipAvatarInfo = Mane.CurrentSelectedAvatarList;
        long[] equipInfo = Mane.CurrentSelectedEquipmentList;

        List<InventoryListResponsePacket.Bag> bagItemList = Mane.BagItemList;
        // Every bag item is compared with every slot by unique number, so the caches end up
        // holding definitions only for equipped items found in the bag; a slot whose definition
        // lookup returns null stays null.
        foreach (InventoryListResponsePacket.Bag bag in bagItemList) {
            for (int i = 0; i < equipCacheArray.Length; i++) {
                if (equipInfo[i] == bag.itemUniqueNo) {
                    equipCacheArray[i] = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
                }
            }
            for (int i = 0; i < equipAvatarCacheArray.Length; i++) {
                if (equipAvatarInfo[i] == bag.itemUniqueNo) {
                    equipAvatarCacheArray[i] = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
                }
            }
        }

        // 装備中の武器が両手持ちか
        bool isEquipWeaponTwoHanded = false;
        // When no right-hand equipment is cached, the weapon counts as not two-handed.
        if (equipCacheArray[(int)EquipListResponsePacket.EquipParts.RIGHT_WEAPON] != null) {
            isEquipWeaponTwoHanded = ItemData.IsTwoHanded(equipCacheArray[(int)EquipListResponsePacket.EquipParts.RIGHT_WEAPON]);
        }

        // 武器アバターを装着しているか、それが両手持ちか
        bool hasAvatarWeapon = equipAvatarCacheArray[(int)EquipListResponsePacket.AvatarParts.RIGHT_WEAPON] != null;
        bool isAvatarWeaponTwoHanded = false;
        // The avatar weapon decides the left hand before the equipped weapon does. With a
        // one-handed avatar weapon the left hand stays open even if the equipped weapon is
        // two-handed. With no avatar weapon, a two-handed equipped weapon closes it.
        if (hasAvatarWeapon) {
            isAvatarWeaponTwoHanded = ItemData.IsTwoHanded(equipAvatarCacheArray[(int)EquipListResponsePacket.AvatarParts.RIGHT_WEAPON]);
        }

        // 左手に装着できるか
        bool canEquipLeftHand = (hasAvatarWeapon && !isAvatarWeaponTwoHanded) || (!hasAvatarWeapon && !isEquipWeaponTwoHanded);

        // The lists are emptied in place rather than replaced; see AvatarItemDic.
        foreach (List<InventoryListResponsePacket.Bag> list in m_AvatarItemList.Values) {
            list.Clear();
        }

        // Weapon candidates are filtered by this featureNo through CheckEquipJobAllTree; weapons
        // that are already equipped skip that check.
        int featureNo = PlayerController.inst.playerStatus.featureNo;

        foreach (InventoryListResponsePacket.Bag bag in bagItemList) {
            ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
            // Bag entries with no item definition are skipped entirely.
            if (ele == null) {
                continue;
            }

            // 武器
            if (ele.itemKind == 6) {
                // The weapon equipped in the right avatar slot goes to the front of the right list
                // and is never offered for the left hand.
                if (bag.itemUniqueNo == equipAvatarInfo[(int)EquipListResponsePacket.AvatarParts.RIGHT_WEAPON]) {
                    m_AvatarItemList[EquipListResponsePacket.AvatarParts.RIGHT_WEAPON].Insert(0, bag);
                    continue;
                }

                if (ele.CheckEquipJobAllTree(featureNo)) {
                    m_AvatarItemList[EquipListResponsePacket.AvatarParts.RIGHT_WEAPON].Add(bag);
                }

                // Two-handed weapons stay out of the left list, and so does any weapon while the
                // left hand is blocked.
                if (ItemData.IsTwoHanded(ele) || !canEquipLeftHand) {
                    continue;
                }

                // A weapon equipped on the left moves to the front of the left list. It is also
                // taken out of the right list, where the job check above may have added it; Remove
                // has no effect when it was not added.
                if (bag.itemUniqueNo == equipAvatarInfo[(int)EquipListResponsePacket.AvatarParts.LEFT_WEAPON]) {
                    m_AvatarItemList[EquipListResponsePacket.AvatarParts.LEFT_WEAPON].Insert(0, bag);
                    m_AvatarItemList[EquipListResponsePacket.AvatarParts.RIGHT_WEAPON].Remove(bag);
                } else if (ele.CheckEquipJobAllTree(featureNo)) {
                    m_AvatarItemList[EquipListResponsePacket.AvatarParts.LEFT_WEAPON].Add(bag);
                }
                continue;
            }

            // アバター
            if (ele.itemKind != 7) {
                continue;
            }

            // Avatar items are routed by sub kind; sub kinds without a case here are dropped.
            ItemElementBase.NewItemSubKind subKind = (ItemElementBase.NewItemSubKind)ele.itemsubKind;
            switch (subKind) {
            case ItemElementBase.NewItemSubKind.AVATAR_HEAD:
                SortingAvatar(bag, equipAvatarInfo, EquipListResponsePacket.AvatarParts.HEAD);
                break;
            case ItemElementBase.NewItemSubKind.AVATAR_TOPS:
                SortingAvatar(bag, equipAvatarInfo, EquipListResponsePacket.AvatarParts.TOPS);
                break;
            case ItemElementBase.NewItemSubKind.AVATAR_BOTTOMS:
                SortingAvatar(bag, equipAvatarInfo, EquipListResponsePacket.AvatarParts.BOTTOMS);
                break;
            case ItemElementBase.NewItemSubKind.AVATAR_ACCESSORY:
                SortingAccessory(bag, equipAvatarInfo, ele);
                break;
            case ItemElementBase.NewItemSubKind.AVATAR_COMPOSITE_FULL:
            case ItemElementBase.NewItemSubKind.AVATAR_COMPOSITE_HEAD_TOPS:
            case ItemElementBase.NewItemSubKind.AVATAR_COMPOSITE_TOPS_BOTTOMS:
            case ItemElementBase.NewItemSubKind.AVATAR_COMPOSITE_SPECIAL:
                // A composite counts as equipped when its unique number is in the TOPS slot, and
                // then it leads every list it occupies. For example, an equipped HEAD_TOPS
                // composite is put first in both the HEAD and TOPS lists; an unequipped one is
                // appended to both.
                EquipListResponsePacket.AvatarParts[] compositeParts = compositeAvatarArrayTable[subKind];
                if (bag.itemUniqueNo == equipAvatarInfo[(int)EquipListResponsePacket.AvatarParts.TOPS]) {
                    for (int i = 0; i < compositeParts.Length; i++) {
                        m_AvatarItemList[compositeParts[i]].Insert(0, bag);
                    }
                } else {
                    for (int i = 0; i < compositeParts.Length; i++) {
                        m_AvatarItemList[compositeParts[i]].Add(bag);
                    }
                }
                break;
            case ItemElementBase.NewItemSubKind.AVATAR_SHIELD:
                // Shields are offered only while the left hand is open, and they use the
                // LEFT_WEAPON avatar slot.
                if (canEquipLeftHand) {
                    SortingAvatar(bag, equipAvatarInfo, EquipListResponsePacket.AvatarParts.LEFT_WEAPON);
                }
                break;
            }
        }
    }

    /// <summary>
    /// 装着中なら先頭に、そうでなければ末尾に追加する
    /// </summary>
    private void SortingAvatar(InventoryListResponsePacket.Bag item, long[] equipAvatarInfo, EquipListResponsePacket.AvatarParts parts) {
        // Compares only against the slot given by parts, so an item equipped in another slot is
        // appended here like an unequipped one.
        if (item.itemUniqueNo == equipAvatarInfo[(int)parts]) {
            m_AvatarItemList[parts].Insert(0, item);
        } else {
            m_AvatarItemList[parts].Add(item);
        }
    }

    /// <summary>
    /// An accessory equipped in some accessory slot goes only to the front of that slot's list. An
    /// unequipped one is appended to all four lists, so it shows up as a candidate for every slot.
    /// </summary>
    private void SortingAccessory(InventoryListResponsePacket.Bag item, long[] equipAvatarInfo, ItemElement ele) {
        long[] avatarList = Mane.CurrentSelectedAvatarList;

        for (int i = 0; i < ACCESSORY_KINDS.Length; i++) {
            EquipListResponsePacket.AvatarParts kind = ACCESSORY_KINDS[i];
            // The first matching slot wins and ends the method.
            if (avatarList[(int)kind] == item.itemUniqueNo) {
                m_AvatarItemList[kind].Insert(0, item);
                return;
            }
        }

        for (int i = 0; i < ACCESSORY_KINDS.Length; i++) {
            m_AvatarItemList[ACCESSORY_KINDS[i]].Add(item);
        }
    }

    private void SetPartsIcon(EquipListResponsePacket.AvatarParts partsKind) {
        // Before CreatePartsBarList has built the bars, this returns without effect.
        if (!m_PartsBarDict.ContainsKey(partsKind)) {
            return;
        }

        AvatarChangePartsBar bar = m_PartsBarDict[partsKind];

        // Icon priority is: the avatar in this part; then a composite in TOPS that covers head or
        // bottoms; then, for weapons, the equipped weapon's icon; otherwise the default name.
        ItemElement avatarEle = equipAvatarCacheArray[(int)partsKind];
        if (avatarEle != null) {
            bar.SetIcon(avatarEle.iconPath);
            return;
        }

        // 複合アバターが頭・下半身を占有している場合
        ItemElement topsEle = equipAvatarCacheArray[(int)EquipListResponsePacket.AvatarParts.TOPS];
        // Composites are stored only in the TOPS slot, so HEAD and BOTTOMS look there. For
        // example, a TOPS_BOTTOMS composite gives BOTTOMS its icon but leaves HEAD on the default.
        if (topsEle != null) {
            if (partsKind == EquipListResponsePacket.AvatarParts.HEAD) {
                if (IsCompositeEquipIncludingHeadEquip(topsEle.itemsubKind)) {
                    bar.SetIcon(topsEle.iconPath);
                    return;
                }
            } else if (partsKind == EquipListResponsePacket.AvatarParts.BOTTOMS) {
                if (IsCompositeEquipIncludingUnderEquip(topsEle.itemsubKind)) {
                    bar.SetIcon(topsEle.iconPath);
                    return;
                }
            }
        }

        // TOPS reaches this point only when no avatar is in TOPS, so it goes straight to the
        // default icon.
        switch (partsKind) {
        case EquipListResponsePacket.AvatarParts.RIGHT_WEAPON:
            // Weapon bars fall back to the equipped weapon of the same hand, read from the
            // equipment cache by EquipParts index.
            bar.SetIcon(GetWeaponIconName(EquipListResponsePacket.EquipParts.RIGHT_WEAPON, defaultIconNameTable[partsKind]));
            break;
        case EquipListResponsePacket.AvatarParts.LEFT_WEAPON:
            bar.SetIcon(GetWeaponIconName(EquipListResponsePacket.EquipParts.LEFT_WEAPON, defaultIconNameTable[partsKind]));
            break;
        case EquipListResponsePacket.AvatarParts.TOPS:
        case EquipListResponsePacket.AvatarParts.BOTTOMS:
        case EquipListResponsePacket.AvatarParts.HEAD:
        case EquipListResponsePacket.AvatarParts.ACCESSORY1:
        case EquipListResponsePacket.AvatarParts.ACCESSORY2:
        case EquipListResponsePacket.AvatarParts.ACCESSORY3:
        case EquipListResponsePacket.AvatarParts.ACCESSORY4:
            bar.SetIcon(defaultIconNameTable[partsKind]);
            break;
        }
    }

    /// <summary>
    /// Returns the icon path of the weapon equipped in that hand, or the given default when that
    /// hand's cache entry is null.
    /// </summary>
    private string GetWeaponIconName(EquipListResponsePacket.EquipParts parts, string defaultIconName) {
        ItemElement weaponEle = equipCacheArray[(int)parts];
        if (weaponEle != null) {
            return weaponEle.iconPath;
        }
        return defaultIconName;
    }

    /// <summary>
    /// 頭部を含む複合アバターか
    /// </summary>
    public bool IsCompositeEquipIncludingHeadEquip(byte itemSubKind) {
        // The three accepted kinds are exactly the compositeAvatarArrayTable entries whose part
        // list contains HEAD.
        ItemElementBase.NewItemSubKind subKind = (ItemElementBase.NewItemSubKind)itemSubKind;
        return subKind == ItemElementBase.NewItemSubKind.AVATAR_COMPOSITE_FULL
            || subKind == ItemElementBase.NewItemSubKind.AVATAR_COMPOSITE_HEAD_TOPS
            || subKind == ItemElementBase.NewItemSubKind.AVATAR_COMPOSITE_SPECIAL;
    }

    /// <summary>
    /// 下半身を含む複合アバターか
    /// </summary>
    public bool IsCompositeEquipIncludingUnderEquip(byte itemSubKind) {
        // The three accepted kinds are exactly the compositeAvatarArrayTable entries whose part
        // list contains BOTTOMS.
        ItemElementBase.NewItemSubKind subKind = (ItemElementBase.NewItemSubKind)itemSubKind;
        return subKind == ItemElementBase.NewItemSubKind.AVATAR_COMPOSITE_FULL
            || subKind == ItemElementBase.NewItemSubKind.AVATAR_COMPOSITE_TOPS_BOTTOMS
            || subKind == ItemElementBase.NewItemSubKind.AVATAR_COMPOSITE_SPECIAL;
    }

    /// <summary>
    /// 他のアクセサリー部位に同じモデルグループのものを装着していないか
    /// </summary>
    public bool IsEquipableAccessory(ItemElement ele, EquipListResponsePacket.AvatarParts currentSelect) {
        // Items with modelGroupID 0 are accepted without checking the other slots.
        if (ele.modelGroupID == 0) {
            return true;
        }

        // Only the pass where currentSelect equals an accessory slot does any work, so a
        // non-accessory part always gets true. Example: with ACCESSORY2 selected and an item of
        // group 5, the result is false if ACCESSORY1, 3 or 4 holds a group 5 item. Whatever sits
        // in ACCESSORY2 itself is not compared.
        for (int i = 0; i < ACCESSORY_KINDS.Length; i++) {
            if (currentSelect != ACCESSORY_KINDS[i]) {
                continue;
            }

            for (int j = 0; j < ACCESSORY_KINDS.Length; j++) {
                if (i == j) {
                    continue;
                }

                ItemElement equipped = equipAvatarCacheArray[(int)ACCESSORY_KINDS[j]];
                if (equipped == null) {
                    continue;
                }

                if (equipped.modelGroupID == ele.modelGroupID) {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// The slot for each bag item is the first index in CurrentSelectedAvatarList holding its
    /// unique number, cast to AvatarParts. The item name is then written onto that slot's bar.
    /// </summary>
    private void LoadAvatarName() {
        long[] equipAvatarInfo = Mane.CurrentSelectedAvatarList;

        foreach (InventoryListResponsePacket.Bag bag in Mane.BagItemList) {
            int index = Array.FindIndex(equipAvatarInfo, it => it == bag.itemUniqueNo);
            if (index < 0) {
                continue;
            }

            ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
            m_PartsBarDict[(EquipListResponsePacket.AvatarParts)index].Text.text = ele.jpName;
            // A composite in TOPS also puts its name on the other parts it occupies.
            SettingCompositeAvatarPartsName(ele);
        }
    }

    /// <summary>
    /// Non-composite sub kinds return at once. For a composite, each occupied part gets the name,
    /// but only on bars whose IsExtend is set.
    /// </summary>
    private void SettingCompositeAvatarPartsName(ItemElement ele) {
        ItemElementBase.NewItemSubKind subKind = (ItemElementBase.NewItemSubKind)ele.ItemSubKindId;
        if (!compositeAvatarArrayTable.ContainsKey(subKind)) {
            return;
        }

        EquipListResponsePacket.AvatarParts[] compositeParts = compositeAvatarArrayTable[subKind];
        for (int i = 0; i < compositeParts.Length; i++) {
            SettingPartsName(compositeParts[i], ele.jpName);
        }
    }

    private void SettingPartsName(EquipListResponsePacket.AvatarParts parts, string itemName) {
        if (m_PartsBarDict[parts].IsExtend) {
            m_PartsBarDict[parts].Text.text = itemName;
        }
    }

    /// <summary>
    /// プレビュー用のアバター表示情報を作成する
    /// </summary>
    public AvatarDisplay CreatePreviewDisplay() {
        // Fills the display obtained from the player. Each part takes the avatar's item number if
        // an avatar is cached, else the equipment's item number, else 0.
        AvatarDisplay display = PlayerController.inst.GetAvatar;

        // アバターを優先し、なければ装備品の番号を使う
        Func<ItemElement, ItemElement, int> getItemNo = (avatarEle, equipEle) => {
            if (avatarEle != null) {
                return avatarEle.itemNo;
            }
            if (equipEle != null) {
                return equipEle.itemNo;
            }
            return 0;
        };

        display.tops_id_org = getItemNo(equipAvatarCacheArray[(int)EquipListResponsePacket.AvatarParts.TOPS], equipCacheArray[(int)EquipListResponsePacket.EquipParts.TOPS]);
        display.bottoms_id_org = getItemNo(equipAvatarCacheArray[(int)EquipListResponsePacket.AvatarParts.BOTTOMS], equipCacheArray[(int)EquipListResponsePacket.EquipParts.BOTTOMS]);
        display.head_id_org = getItemNo(equipAvatarCacheArray[(int)EquipListResponsePacket.AvatarParts.HEAD], equipCacheArray[(int)EquipListResponsePacket.EquipParts.HEAD]);
        display.rightweapon_id_org = getItemNo(equipAvatarCacheArray[(int)EquipListResponsePacket.AvatarParts.RIGHT_WEAPON], equipCacheArray[(int)EquipListResponsePacket.EquipParts.RIGHT_WEAPON]);
        display.leftweapon_id_org = getItemNo(equipAvatarCacheArray[(int)EquipListResponsePacket.AvatarParts.LEFT_WEAPON], equipCacheArray[(int)EquipListResponsePacket.EquipParts.LEFT_WEAPON]);
        // Accessories have no equipment counterpart, so null is passed and they resolve to the
        // avatar's number or 0.
        display.acce1_id_org = getItemNo(equipAvatarCacheArray[(int)EquipListResponsePacket.AvatarParts.ACCESSORY1], null);
        display.acce2_id_org = getItemNo(equipAvatarCacheArray[(int)EquipListResponsePacket.AvatarParts.ACCESSORY2], null);
        display.acce3_id_org = getItemNo(equipAvatarCacheArray[(int)EquipListResponsePacket.AvatarParts.ACCESSORY3], null);
        display.acce4_id_org = getItemNo(equipAvatarCacheArray[(int)EquipListResponsePacket.AvatarParts.ACCESSORY4], null);

        return display;
    }

    /// <summary>
    /// The page windows are hidden while the help content is open and shown again from its
    /// callback.
    /// </summary>
    private void OnClickHelpBook() {
        if (helpBookElement == null) {
            return;
        }

        DisableWindow();
        HelpContentExec.Create((bool res) => {
            EnablePrevWindow();
        }, helpBookElement);
    }

    private void ChangeAvatarPartsCategory(GameObject barObject) {
        // Objects without a parts bar component are ignored.
        AvatarChangePartsBar bar = barObject.GetComponent<AvatarChangePartsBar>();
        if (bar == null) {
            return;
        }

        // An extended bar selects its part; a bar that is not extended starts the accessory
        // extension flow instead.
        if (bar.IsExtend) {
            ChangePartsCategory(bar.parts);
        } else {
            StartCoroutine(DoExtendAccessory());
        }
    }

    private void ChangePartsCategory(EquipListResponsePacket.AvatarParts kind) {
        // Shows the select window and hides the change window before the highlight moves.
        SwitchAvatarSelect();

        // Unhighlights the previous part before highlighting the new one; both parts need bars in
        // m_PartsBarDict.
        m_PartsBarDict[currentSelectParts].NonSelect();
        currentSelectParts = kind;
        m_PartsBarDict[currentSelectParts].Select();

        avatarSelectWindow.ChangePartsCategory(kind);
    }

    /// <summary>
    /// アバターセットを切り替える
    /// </summary>
    private IEnumerator SelectButton() {
        // Clicks stay blocked and the connect dialog stays up until the server switch has finished
        // and the page has been rebuilt for the new set.
        equipSetWindow.AllowClick = false;
        CommonUtilBase.CreateConnectDialog();

        yield return Mane.ChangeNextAvatarSet();

        equipSetWindow.EquipsetNoButtonLabel = GetChangeButtonLabel(Mane.CurrentAvatarSetNo);
        UpdateAvatarInfo();
        ReLoadInit();

        CommonUtilBase.DeleteConnectDialog();
        equipSetWindow.AllowClick = true;
    }

    /// <summary>
    /// アバター変更後の保存と表示更新
    /// </summary>
    public IEnumerator ChangeAvatarAfter(EquipListResponsePacket.AvatarParts parts) {
        // Waits for the set update and the save to finish, then reads the results back through
        // UpdateAvatarInfo and ReLoadInit.
        CommonUtilBase.CreateConnectDialog();

        yield return Mane.UpdateInfoRequiredEquipAvatarSet();
        yield return Mane.Save();

        CommonUtilBase.DeleteConnectDialog();
        equipSetWindow.EquipsetNoButtonLabel = GetChangeButtonLabel(Mane.CurrentAvatarSetNo);

        UpdateAvatarInfo();
        ReLoadInit();
        // SetFocusPrevSelectWindow runs before SwitchAvatarSelect(parts), which then moves focus
        // to the select window's top object.
        SetFocusPrevSelectWindow();
        SwitchAvatarSelect(parts);
    }

    /// <summary>
    /// Order matters here. The bars must exist before UpdateAvatarInfo and ReLoadInit index them,
    /// and the caches must be filled before ReLoadInit draws names and icons.
    /// </summary>
    public void OnChangeUiCategory() {
        equipSetWindow.AllowClick = false;

        ResistEvent();
        LoadText();
        SwitchAvatarSelect();
        CreatePartsBarList();
        UpdateAvatarInfo();
        ReLoadInit();

        equipSetWindow.AllowClick = true;
    }

    private void ClickCloseButton() {
        OnClose();
    }

    public void OnBackKey() {
        // While the change window is active, the back key does nothing here.
        if (!avatarChangeWindow.isActiveAndEnabled) {
            OnClose();
        }
    }

    /// <summary>
    /// Destroys only the two windows created in CreateWindow; the shared window is left to its
    /// owner.
    /// </summary>
    public void ResourcesDestroy() {
        if (avatarSelectWindow != null) {
            Destroy(avatarSelectWindow.gameObject);
        }
        if (avatarChangeWindow != null) {
            Destroy(avatarChangeWindow.gameObject);
        }
    }

    /// <summary>
    /// Stores the current focus first, so SetFocusPrevSelectWindow can restore it after the change.
    /// </summary>
    public void SwitchAvatarPreview(AvatarChangeEquipWindow.WindowMode mode, ItemElement ele, long uid, EquipListResponsePacket.AvatarParts site) {
        prevSelectOnSelectWindow = focusCom.selectedObject;

        equipSetWindow.gameObject.SetActive(true);
        avatarSelectWindow.gameObject.SetActive(false);

        avatarChangeWindow.Mode = mode;
        avatarChangeWindow.ItemUID = uid;
        avatarChangeWindow.selectItem = ele;
        avatarChangeWindow.currentSelectParts = site;

        // Focus objects are rebuilt after the change window becomes active; then its default
        // object takes focus.
        avatarChangeWindow.SetActive(true);
        UpdateFocus();

        focusCom.selectedObject = avatarChangeWindow.defaultFocus;
    }

    /// <summary>
    /// Unlike the overload below, this neither changes the part category nor touches focus.
    /// </summary>
    public void SwitchAvatarSelect() {
        equipSetWindow.gameObject.SetActive(true);
        avatarChangeWindow.SetActive(false);
        avatarSelectWindow.gameObject.SetActive(true);
    }

    public void SwitchAvatarSelect(EquipListResponsePacket.AvatarParts site) {
        equipSetWindow.gameObject.SetActive(true);
        avatarChangeWindow.SetActive(false);
        avatarSelectWindow.gameObject.SetActive(true);
        avatarSelectWindow.ChangePartsCategory(site);

        UpdateFocus();
        focusCom.selectedObject = avatarSelectWindow.TopObject;
    }

    /// <summary>
    /// Returns to the select state after a dialog or help content; the change window stays hidden.
    /// </summary>
    public void EnablePrevWindow() {
        equipSetWindow.gameObject.SetActive(true);
        avatarSelectWindow.gameObject.SetActive(true);
        avatarChangeWindow.SetActive(false);
    }

    /// <summary>
    /// Hides all three windows while a dialog or help content is in front.
    /// </summary>
    public void DisableWindow() {
        equipSetWindow.gameObject.SetActive(false);
        avatarSelectWindow.gameObject.SetActive(false);
        avatarChangeWindow.SetActive(false);
    }

    /// <summary>
    /// アイテムを使用してアクセサリー部位を拡張する
    /// </summary>
    private IEnumerator DoExtendAccessory() {
        // Each exit path below calls EnablePrevWindow, directly or from a dialog callback, to undo
        // this.
        DisableWindow();

        EquipPartsExtendController extendController = new EquipPartsExtendController();

        bool canExtend = false;
        ItemElement extendItemEle = null;
        // The results are read right after the call without waiting. canExtend and extendItemEle
        // are set only if the callback runs during the call; otherwise they stay false and null
        // and the flow ends.
        extendController.CanExtendParts((bool result, ItemElement itemEle) => {
            canExtend = result;
            extendItemEle = itemEle;
        }, GameConstants.AVATAR_ACCESSORY_EXTEND_ITEMNO);

        if (extendItemEle == null || !canExtend) {
            EnablePrevWindow();
            yield break;
        }

        bool haveItem = false;
        InventoryListResponsePacket.Bag? extendBag = null;
        // Read the same way as above: haveItem and extendBag are set only if the callback runs
        // during the call.
        extendController.HaveExtendItem((bool res, InventoryListResponsePacket.Bag? bag) => {
            haveItem = res;
            extendBag = bag;
        }, Mane.BagItemList, extendItemEle.itemNo);

        // 拡張アイテムを所持していない
        if (!haveItem) {
            OkWindowExec.Create((bool res) => {
                EnablePrevWindow();
            }, StringTable.GetStringTable(StringTable.TableData.DIALOG_TITLE_CONFIRM),
               string.Format(StringTable.GetStringTable(StringTable.TableData.EQUIP_EXTEND_ITEM_NOT_FOUND), extendItemEle.jpName));
            yield break;
        }

        // 拡張アイテムがロックされている
        if (extendBag.Value.locked) {
            OkWindowExec.Create((bool res) => {
                EnablePrevWindow();
            }, StringTable.GetStringTable(StringTable.TableData.DIALOG_TITLE_CONFIRM),
               string.Format(StringTable.GetStringTable(StringTable.TableData.EQUIP_EXTEND_ITEM_LOCKED), extendItemEle.jpName));
            yield break;
        }

        bool isDoExtend = false;
        // The answer arrives through the callback and is stored in isDoExtend.
        YesNoExec yesNoWindow = YesNoExec.Create((bool res) => {
            isDoExtend = res;
        }, StringTable.GetStringTable(StringTable.TableData.DIALOG_TITLE_CONFIRM),
           string.Format(StringTable.GetStringTable(StringTable.TableData.EQUIP_EXTEND_CONFIRM), extendItemEle.jpName)
           + Module.gwn<string>(3238958533u)
           + StringTable.GetStringTable(StringTable.TableData.EQUIP_EXTEND_CONFIRM_QUESTION));

        // Polls once per frame until yesNoWindow compares equal to null.
        while (yesNoWindow != null) {
            yield return null;
        }

        if (!isDoExtend) {
            EnablePrevWindow();
            yield break;
        }

        CommonUtilBase.CreateConnectDialog();

        InventoryUseResponsePacket resultPacket = null;
        // Waits for the use request; the callback stores the response that is checked below.
        yield return extendController.UsePartsExtensionItem((InventoryUseResponsePacket res) => {
            resultPacket = res;
        }, extendBag.Value.itemUniqueNo);

        string message = null;
        // On success the page is reloaded with the new capacity before the result dialog appears.
        if (resultPacket.inResult == InventoryUseResponsePacket.Result.SUCCESS) {
            message = string.Format(StringTable.GetStringTable(StringTable.TableData.EQUIP_EXTEND_SUCCESS), extendItemEle.jpName);
            yield return ChangeAvatarAfter(currentSelectParts);
        } else {
            message = string.Format(StringTable.GetStringTable(StringTable.TableData.EQUIP_EXTEND_FAILED));
        }

        CommonUtilBase.DeleteConnectDialog();

        // The callback is empty; closing is detected by the polling loop below.
        OkWindowExec okWindow = OkWindowExec.Create((bool res) => {
        }, StringTable.GetStringTable(StringTable.TableData.DIALOG_TITLE_CONFIRM), message);

        while (okWindow != null) {
            yield return null;
        }

        if (resultPacket.inResult == InventoryUseResponsePacket.Result.SUCCESS) {
            yield return ChangeAvatarAfter(currentSelectParts);
        }

        // The windows are shown again whatever the outcome.
        EnablePrevWindow();
    }

    /// <summary>
    /// アクセサリー部位の拡張状態を反映する
    /// </summary>
    private void CheckAccessoryPartsExtend() {
        // Capacity comes from the equip list response, with 0 or less treated as 2. Example with
        // capacity 2 and ExtendCountMax 3: ACCESSORY1 and 2 are extended, ACCESSORY3 shows the
        // not-extended label, and ACCESSORY4 is hidden.
        for (int i = 0; i < ACCESSORY_KINDS.Length; i++) {
            AvatarChangePartsBar bar = m_PartsBarDict[ACCESSORY_KINDS[i]];

            int capacity = Mane.EquipListRes.avatarAccessoryCapacity > 0 ? Mane.EquipListRes.avatarAccessoryCapacity : DEFAULT_EXTEND_NUM;

            // A slot counts as extended when its 1-based position is within capacity.
            bool isExtend = i + 1 <= capacity;
            m_PartsBarDict[ACCESSORY_KINDS[i]].IsExtend = isExtend;

            if (isExtend) {
                continue;
            }

            // Slots that are not extended are hidden if they lie past ExtendCountMax; the rest
            // stay visible with a not-extended label.
            if (i + 1 > ExtendCountMax) {
                // 拡張上限を超える部位は表示しない
                bar.gameObject.SetActive(false);
            } else {
                m_PartsBarDict[ACCESSORY_KINDS[i]].ChangeNonExtendState(Module.gwn<string>(18607498u) + StringTable.GetStringTable(StringTable.TableData.EQUIPSET_AVATAR_NOT_EXTENDED));
            }
        }
    }

    /// <summary>
    /// Gives every parts bar the same two neighbours, passed as the last two link targets.
    /// </summary>
    public void SetFocusLink(UIFocusableComponent focusCom, GameObject left, GameObject right) {
        foreach (AvatarChangePartsBar bar in m_PartsBarDict.Values) {
            focusCom.AddItemLinkElem(new UIFocusableItemLinkElem(bar.gameObject, null, null, right, left));
        }
    }

    private void CreateFocus() {
        // Builds a focus component in manual mode over the objects of all three windows, attached
        // to this object.
        focusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObject().ToArray(), UIFocusableComponent.OperationMode.MANUAL, gameObject);
        focusCom.SetCancelButtonChange(equipSetWindow.cancelObject);

        // Cancel jumps to the change window's cancel object when that window is active, otherwise
        // to the shared window's.
        focusCom.onCancelKeyAction = () => {
            if (avatarChangeWindow.isActiveAndEnabled) {
                focusCom.SelectObject(avatarChangeWindow.cancelObject, false);
            } else {
                focusCom.SelectObject(equipSetWindow.cancelObject, false);
            }
        };
        avatarSelectWindow.avatarBarList.SetFocusMoveAction(focusCom);

        // After the usual extra-input check, selecting the select window's top object resets its
        // list scroll.
        focusCom.CheckExInputAction = () => {
            focusCom.CheckEXInput();
            if (focusCom.selectedObject.Equals(avatarSelectWindow.TopObject)) {
                avatarSelectWindow.avatarBarList.ScrollReset();
            }
        };

        UpdateFocus();
    }

    /// <summary>
    /// Order is shared window, then select window, then change window.
    /// </summary>
    private List<GameObject> GetFocusObject() {
        List<GameObject> focusObjects = new List<GameObject>();
        focusObjects.AddRange(equipSetWindow.GetFocusObjList());
        focusObjects.AddRange(avatarSelectWindow.GetFocusObjList());
        focusObjects.AddRange(avatarChangeWindow.GetFocusObjList());
        return focusObjects;
    }

    /// <summary>
    /// Re-registers the focusable objects and rebuilds the links from scratch; it is called after
    /// window visibility changes so the links match what is shown.
    /// </summary>
    public void UpdateFocus() {
        focusCom.SetParts(GetFocusObject(), true);
        focusCom.ResetItemLinkElem();

        // Links the shared window and the select window to each other's top and cancel objects.
        equipSetWindow.SetFocusLink(focusCom, equipSetWindow.cancelObject, avatarSelectWindow.TopObject);
        avatarSelectWindow.SetFocusLink(focusCom, equipSetWindow.TopObject, equipSetWindow.cancelObject);
    }

    /// <summary>
    /// Does nothing while no object has been saved.
    /// </summary>
    public void SetFocusPrevSelectWindow() {
        if (prevSelectOnSelectWindow != null) {
            focusCom.selectedObject = prevSelectOnSelectWindow;
        }
    }
}
