/*
 * Shows an equipment item's state before and after an upgrade, side by side, in a result panel.
 * Awake fills the fixed texts from EQUpgradeWindowManager.inst, gives focus to the OK button, and
 * creates the two item icons and the rank icons. Init is a coroutine that must run after Awake. It
 * builds the before info at once from the manager's target item, waits for the after info from a
 * CommonUtil coroutine, then lets SetBarInfo fill the names, icons, exp bars and stat labels. If
 * the upgrade count changed, it shows the level-up marker and moves it past the text. The back key
 * and the left button both return to the upgrade select window.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Text.RegularExpressions;
using System;



public class EQUpgradeResultWindow : UiPanelControl
{
    // スロット(枠)用
    const string FILL_SLOT_ICON = "Jewel_yellow";
    const string EMPTY_SLOT_ICON = "Jewel_space";

    [SerializeField]
    GameObject m_BeforeNameLabelObj;
    [SerializeField]
    UILabel m_BeforeSlashLabel;
    [SerializeField]
    UIGrid m_BeforeRankRoot;
    [SerializeField]
    UISprite m_BeforeElementIcon;

    [SerializeField]
    GameObject m_AfterNameLabelObj;
    [SerializeField]
    UILabel m_AfterSlashLabel;
    [SerializeField]
    UIGrid m_AfterRankRoot;
    [SerializeField]
    UISprite m_AfterElementIcon;

    [SerializeField]
    GameObject m_OKButtonObj;
    [SerializeField]
    GameObject m_MessageLabel;
    [SerializeField]
    GameObject m_TitleLabel;

    [SerializeField]
    UILabel m_TitleLabelCom;
    [SerializeField]
    UILabel m_MsgLabel;
    [SerializeField]
    UILabel m_ButtonLabel;

    [SerializeField]
    private UILabel     m_LvUpLabel;             //  演出：レベルアップの文字.
    [SerializeField]
    private UISprite    m_LvUpIcon;              //  演出：レベルアップのアイコン.

    [SerializeField]
    private UILabel     m_BeforeNameLabel;       //  強化前の武器名ラベル.
    [SerializeField]
    private UILabel     m_BeforeParamLabel;      //  強化前の武器攻撃力ラベル.
    [SerializeField]
    private UISlider    m_BeforeExpBar;          //  強化前の武器EXPバー.
    [SerializeField]
    private UILabel     m_AfterNameLabel;       //  強化後の武器名ラベル.
    [SerializeField]
    private UILabel     m_AfterParamLabel;      //  強化後の武器攻撃力ラベル.
    [SerializeField]
    private UISlider    m_AfterExpBar;          //  強化後の武器EXPバー.

    [SerializeField]
    Transform           beforeItemIconRoot;
    [SerializeField]
    Transform           afterItemIconRoot;

    /// <summary>
    /// Awake gives these the rank icons, and SetElementIcon gives them the item info for each side.
    /// </summary>
    protected ItemBarCommonParts    m_commonParts_after;
    protected ItemBarCommonParts    m_commonParts_before;

    /// <summary>
    /// Created in Awake under the two root transforms; SetBarInfo uses them, so Init must not run
    /// before Awake.
    /// </summary>
    ItemIcon beforeItemIcon;
    ItemIcon afterItemIcon;

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
        // The message set here is replaced by Init, which picks between the success and
        // great-success strings.
        SetText();
        SetFocus();

        // アイコン生成.
        beforeItemIcon = ItemIcon.Create(beforeItemIconRoot);
        afterItemIcon = ItemIcon.Create(afterItemIconRoot);

        // ランクアイコンを生成して表示.
        m_commonParts_before.GetRankIcon(m_BeforeRankRoot, m_BeforeSlashLabel);
        m_commonParts_after.GetRankIcon(m_AfterRankRoot, m_AfterSlashLabel);
    }

    private void SetFocus()
    {
        List<GameObject> focusObjs = new List<GameObject>();
        focusObjs.Add(m_OKButtonObj);
        // The OK button is the only focus target, so up/down navigation always stays on it.
        UIFocusableComponent.CreateAndSetFocus(focusObjs.ToArray(), UIFocusableComponent.OperationMode.UpDown, gameObject);
    }

    private void SetText()
    {
        EQUpgradeWindowManager instance = EQUpgradeWindowManager.inst;
        m_TitleLabelCom.text = instance.GetText(EQUpgradeWindowManager.TEXT_KEY.SUCCESS_TITLE);
        m_MsgLabel.text = instance.GetText(EQUpgradeWindowManager.TEXT_KEY.SUCCESS_MSG);
        m_ButtonLabel.text = instance.GetText(EQUpgradeWindowManager.TEXT_KEY.OK);
    }

    /// <summary>
    /// Resets the effect, sets the message, gathers both infos, fills the bars, and then places the
    /// level-up marker only when the upgrade count differs.
    /// </summary>
    public IEnumerator Init(bool isGreatSccess)
    {
        // 演出リセット.
        m_LvUpIcon.enabled = false;
        m_LvUpLabel.enabled = false;

        m_MsgLabel.text = StringTable.GetStringTable(isGreatSccess ? StringTable.TableData.WEAP_UPG_GREAT_SUCCESS : StringTable.TableData.WEAP_UPG_SUCCESS);

        EQUpgradeCheckWindow.EQItemInfo beforeInfo = GetBeforeUpgItemInfo();
        EQUpgradeCheckWindow.EQItemInfo afterInfo = default(EQUpgradeCheckWindow.EQItemInfo);

        // afterInfo stays default until GetAfterUpgItemInfo calls its callback, which happens only
        // after its own fetch coroutine has finished.
        yield return GetAfterUpgItemInfo((_info) => { afterInfo = _info; });

        SetBarInfo(beforeInfo, afterInfo);

        if (beforeInfo.upgCnt != afterInfo.upgCnt)
        {
            // 演出初期化.
            m_LvUpLabel.enabled = true;
            m_LvUpIcon.enabled = true;

            // 文字幅が変化するため、LvUpアイコンをずらす.
            int w = m_AfterParamLabel.font.size + 2;
            string paramBefore = m_AfterParamLabel.text;
            // The label text is cut at the first full-width colon, which GetParamText appends
            // after an unhighlighted stat value. Only the text before it counts toward the
            // marker's offset.
            if (paramBefore.IndexOf("：") > 0)
            {
                // 攻防の場合分.
                paramBefore = paramBefore.Substring(0, paramBefore.IndexOf("："));
            }
            // Still removes a colon when it stands at index 0, because the cut above then does not
            // happen.
            paramBefore = Regex.Replace(paramBefore, "：", "");

            // ベース文字幅の計算.
            int length = paramBefore.Length;

            int midTableSize = w / 2;
            // x = -130 + length * w + w / 2, keeping y and z. With 7 characters and w = 22, that
            // is -130 + 154 + 11 = 35.
            m_LvUpIcon.transform.localPosition = new Vector3(-130 + length * w + midTableSize, m_LvUpIcon.transform.localPosition.y, m_LvUpIcon.transform.localPosition.z);
        }

        yield break;
    }

    /// <summary>
    /// Matches the clicked object by name against the enum member's string, so the button's
    /// GameObject must carry exactly that name.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        string name = component.name;
        if (name == UpgradeSelectWindow.ButtonNo.LEFT_BUTTON_C.ToString())
        {
            EQUpgradeWindowManager.inst.ChangeUpgradeSelectWindow(isCancel: true);
        }
    }

    /// <summary>
    /// Same result as the left button: back to the select window as a cancel.
    /// </summary>
    public override void OnBackKey()
    {
        EQUpgradeWindowManager.inst.ChangeUpgradeSelectWindow(isCancel: true);
    }

    /// <summary>
    /// 強化前の装備情報を取得する
    /// </summary>
    /// <returns></returns>
    public EQUpgradeCheckWindow.EQItemInfo GetBeforeUpgItemInfo()
    {
        // Reads the manager's cached packets. Exactly one of weapon or clothing is expected to be
        // set.
        EQUpgradeCheckWindow.EQItemInfo info = new EQUpgradeCheckWindow.EQItemInfo();
        EQUpgradeWindowManager instance = EQUpgradeWindowManager.inst;

        InventoryListResponsePacket.Bag bag = instance.upgradeTargetItem;

        ItemInfoWeaponResponsePacket wepInfo = null;
        ItemInfoClothingResponsePacket clothInfo = null;

        // wepInfo and clothInfo are read right after this call, so the code relies on the callback
        // having run by then. When wepInfo is null, clothInfo is used.
        instance.GetupgradeTargetUniqueInfo((weapon, cloth) =>
        {
            wepInfo = weapon;
            clothInfo = cloth;
        });

        // 装備の更新回数.
        info.upgCnt = wepInfo == null ? clothInfo.inUpgradeCount : wepInfo.inUpgradeCount;

        // 武器、防具、アクセサリ情報.
        if (wepInfo != null)
        {
            // Only the name with type and the element icon path come from the callback. The full
            // name is not used, matching the after side.
            CommonUtil.GetWeaponUniqueInfo(bag, wepInfo, (wep) =>
            {
                info.name = wep.nameWithType;
                info.elementIconPath = wep.ElementIconPath;
            }, true);

            // A weapon fills ATK and MATK only. EQItemInfo is a struct, so DEF and MDEF stay 0,
            // and GetParamText then leaves them out.
            info.exp = wepInfo.Exp;
            info.itemUID = wepInfo.inUniqueNo;
            info.slotItemNo = wepInfo.slot_item_no;
            info.slotCnt = wepInfo.slot_cnt;
            info.slotCap = wepInfo.slot_cap;
            info.attr = wepInfo.element_no;
            info.maxATK = wepInfo.inMaxATK;
            info.minATK = wepInfo.inMinATK;
            info.maxMATK = wepInfo.inMaxMATK;
            info.minMATK = wepInfo.inMinMATK;
        }
        else
        {
            // Every non-weapon target, armor or accessory, takes this clothing path.
            CommonUtil.GetClothUniqueInfo(bag, clothInfo, (clothes) =>
            {
                info.name = clothes.nameWithType;
                info.elementIconPath = clothes.ElementIconPath;
            }, true);

            info.exp = clothInfo.Exp;
            info.itemUID = clothInfo.inUniqueNo;
            info.slotItemNo = clothInfo.slot_item_no;
            info.slotCnt = clothInfo.slot_cnt;
            info.slotCap = clothInfo.slot_cap;
            info.attr = clothInfo.element_no;
            info.DEF = clothInfo.inDEF;
            info.MDEF = clothInfo.inMDEF;
        }

        // DB関連.
        info.itemNo = bag.itemNo;
        // These come from the bag itself and are the same for weapons and clothing. monster_type
        // is narrowed to a byte.
        info.arousal_count = bag.arousal_count;
        info.additional_status_array = bag.additional_status_array;
        info.raceType = (byte)bag.monster_type;

        return info;
    }

    /// <summary>
    /// Fetches the upgraded item's packet through a CommonUtil coroutine. A coroutine cannot return
    /// a value, so the result goes to ret once at the end.
    /// </summary>
    public IEnumerator GetAfterUpgItemInfo(System.Action<EQUpgradeCheckWindow.EQItemInfo> ret)
    {
        EQUpgradeWindowManager instance = EQUpgradeWindowManager.inst;

        ItemInfoWeaponResponsePacket wepInfo = null;
        ItemInfoClothingResponsePacket clothInfo = null;
        EQUpgradeCheckWindow.EQItemInfo info = new EQUpgradeCheckWindow.EQItemInfo();

        InventoryListResponsePacket.Bag bag = instance.upgradeTargetItem;

        // The branch is chosen by the item's element type, not by which packet exists. This
        // differs from the before side.
        if (bag.itemElement.isWeapon)
        {
            // Yielding the inner coroutine resumes this one only after the fetch has finished and
            // the callback has set wepInfo.
            yield return CommonUtil.GetWeaponUniqueInfo(bag, (WeaponUniqueInfos) =>
            {
                wepInfo = WeaponUniqueInfos.wepPacket;

                //比較の為にfullNameは表示しない.
                info.name = WeaponUniqueInfos.nameWithType;
                info.elementIconPath = WeaponUniqueInfos.ElementIconPath;
            });
        }
        else if (bag.itemElement.isArmor || bag.itemElement.isAccessory)
        {
            yield return CommonUtil.GetClothUniqueInfo(bag, (ClothUniqueInfos) =>
            {
                clothInfo = ClothUniqueInfos.clothPacket;

                //比較の為にfullNameは表示しない.
                info.name = ClothUniqueInfos.nameWithType;
                info.elementIconPath = ClothUniqueInfos.ElementIconPath;
            });
        }

        // 装備の更新回数.
        info.upgCnt = wepInfo == null ? clothInfo.inUpgradeCount : wepInfo.inUpgradeCount;

        // 武器、防具、アクセサリ情報.
        if (wepInfo != null)
        {
            // Same field mapping as GetBeforeUpgItemInfo, so both sides can be compared field by
            // field.
            info.exp = wepInfo.Exp;
            info.itemUID = wepInfo.inUniqueNo;
            info.slotItemNo = wepInfo.slot_item_no;
            info.slotCnt = wepInfo.slot_cnt;
            info.slotCap = wepInfo.slot_cap;
            info.attr = wepInfo.element_no;
            info.maxATK = wepInfo.inMaxATK;
            info.minATK = wepInfo.inMinATK;
            info.maxMATK = wepInfo.inMaxMATK;
            info.minMATK = wepInfo.inMinMATK;
        }
        else
        {
            info.exp = clothInfo.Exp;
            info.itemUID = clothInfo.inUniqueNo;
            info.slotItemNo = clothInfo.slot_item_no;
            info.slotCnt = clothInfo.slot_cnt;
            info.slotCap = clothInfo.slot_cap;
            info.attr = clothInfo.element_no;
            info.DEF = clothInfo.inDEF;
            info.MDEF = clothInfo.inMDEF;
        }

        // DB関連.
        info.itemNo = bag.itemNo;
        info.arousal_count = bag.arousal_count;
        info.additional_status_array = bag.additional_status_array;
        info.raceType = (byte)bag.monster_type;

        // Called once, after all fields are filled.
        ret(info);
    }

    /// <summary>
    /// 装備情報バーの表示情報をセットする
    /// </summary>
    /// <param name="beforeInfo">強化前の装備情報</param>
    /// <param name="afterInfo">強化後の装備情報</param>
    private void SetBarInfo(EQUpgradeCheckWindow.EQItemInfo beforeInfo, EQUpgradeCheckWindow.EQItemInfo afterInfo)
    {
        // The before label is built as "+N", then "+pct)", then the stats. The after label is
        // "+N", with a suffix when the count rose, then "+pct" with "あがった" or "up", then the stats
        // with raised values colored.
        int beforeExpPercent;
        int afterExpPercent;

        ItemElement beforeElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(beforeInfo.itemNo);
        ItemElement afterElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(afterInfo.itemNo);

        beforeExpPercent = GetExpPercent(beforeInfo);
        afterExpPercent = GetExpPercent(afterInfo);

        m_BeforeNameLabel.text = beforeInfo.name;
        m_AfterNameLabel.text = afterInfo.name;

        SetElementIcon(beforeInfo, m_BeforeElementIcon, m_commonParts_before);
        SetElementIcon(afterInfo, m_AfterElementIcon, m_commonParts_after);

        // The icon sprite is set directly only when the manager's isTargetInCase flag is true.
        // SetItemInfo runs in both cases.
        if (EQUpgradeWindowManager.inst.isTargetInCase)
        {
            beforeItemIcon.SetIcon(beforeElement.icon_name_id);
            afterItemIcon.SetIcon(afterElement.icon_name_id);
        }
        beforeItemIcon.SetItemInfo(beforeElement);
        afterItemIcon.SetItemInfo(afterElement);

        // The percent is mapped to the slider's 0 to 1 range. For example, 45 becomes 0.45.
        m_BeforeExpBar.sliderValue = beforeExpPercent / 100f;
        m_AfterExpBar.sliderValue = afterExpPercent / 100f;

        m_BeforeParamLabel.text = "+" + beforeInfo.upgCnt;

        // The level-up word is appended only when the upgrade count actually rose, not when it
        // merely differs.
        if (beforeInfo.upgCnt < afterInfo.upgCnt)
        {
            m_AfterParamLabel.text = "+" + afterInfo.upgCnt + "あがった";
        }
        else
        {
            m_AfterParamLabel.text = "+" + afterInfo.upgCnt;
        }

        m_BeforeParamLabel.text = m_BeforeParamLabel.text + "+" + beforeExpPercent + ")";

        // The exp part uses the raised wording when either the count or the exp percent went up.
        if (beforeInfo.upgCnt < afterInfo.upgCnt || beforeExpPercent < afterExpPercent)
        {
            m_AfterParamLabel.text = m_AfterParamLabel.text + "+" + afterExpPercent + "あがった";
        }
        else
        {
            m_AfterParamLabel.text = m_AfterParamLabel.text + "+" + afterExpPercent + "up";
        }

        m_BeforeParamLabel.text = m_BeforeParamLabel.text + GetParamText(beforeInfo);
        // Only the after side gets a compareInfo, so only its stats higher than the before values
        // get colored.
        m_AfterParamLabel.text = m_AfterParamLabel.text + GetParamText(afterInfo, beforeInfo);

    }

    /// <summary>
    /// Hides the element sprite when the path is empty. Then it always passes the full item and
    /// race type to the shared bar parts.
    /// </summary>
    private void SetElementIcon(EQUpgradeCheckWindow.EQItemInfo info, UISprite elementIcon, ItemBarCommonParts commonparts)
    {
        if (info.elementIconPath != string.Empty)
        {
            elementIcon.enabled = true;
            elementIcon.spriteName = info.elementIconPath;
        }
        else
        {
            elementIcon.enabled = false;
        }
        commonparts.SetInfoEx(info.ToFullItem(), (int)info.raceType);
    }

    /// <summary>
    /// The exp needed for the next level is the difference between the level-table rows at upgCnt +
    /// 1 and upgCnt. It is raised by 1.2 to the power of the arousal count, and the percent is
    /// floored. For example, rows of 100 and 250 need 150, arousal 1 makes that 180, and exp 90
    /// gives 50.
    /// </summary>
    private int GetExpPercent(EQUpgradeCheckWindow.EQItemInfo info)
    {
        int percent = 0;

        ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(info.itemNo);

        ItemLevelElement tmpLevel = GlobalResources.GLOBAL_RESOURCES.itemLevelData.find(info.upgCnt + 1);
        ItemLevelElement currentLevel = GlobalResources.GLOBAL_RESOURCES.itemLevelData.find(info.upgCnt);

        // If either level row is missing, as past the last table entry, the percent stays 0.
        if (tmpLevel != null && currentLevel != null)
        {
            int numNextLevelExp = tmpLevel.exp - currentLevel.exp;

            if (info.arousal_count != null &&  info.arousal_count > 0)
            {
                numNextLevelExp = (int)(numNextLevelExp * Mathf.Pow(1.2f, (float)info.arousal_count));
            }

            percent = Mathf.FloorToInt((float)info.exp / (float)numNextLevelExp * 100);
        }

        // For Astra items at or above upgMaxLv, the stock-exp table replaces whatever the level
        // table gave.
        if (info.upgCnt >= element.upgMaxLv && element.isAstra)
        {
            percent = GlobalResources.GLOBAL_RESOURCES.itemAstraStockExpData.GetStockExpPercent(element.itemLv, info.exp);
        }

        return percent;
    }

    /// <summary>
    /// Appends one block per nonzero stat, each with its localized name. With compareInfo, a value
    /// above the compared value is wrapped in a color tag using ColorCode.DIFFER.
    /// </summary>
    private string GetParamText(EQUpgradeCheckWindow.EQItemInfo info, EQUpgradeCheckWindow.EQItemInfo? compareInfo = null)
    {
        string paramText = string.Empty;

        // A nonzero maxATK marks a weapon's attack. Stats that are 0 produce no text at all.
        if (info.maxATK != 0)
        {
            // 武器
            int min = info.minATK;
            int max = info.maxATK;
            string atkName = StringTable.GetStringTable(StringTable.TableData.EQUIP_PARAM_ATK);

            // The tilde separates min from max. Only the min value is colored when it rose, and
            // the name stays uncolored.
            paramText = paramText + (compareInfo.HasValue && compareInfo.Value.minATK < info.minATK
                                 ? atkName + "<color=#" + ColorCode.DIFFER + ">" + min + "</color>～"
                                 : atkName + min + "～");
            // An unhighlighted max is followed by a full-width colon. A highlighted max gets none.
            paramText = paramText + (compareInfo.HasValue && compareInfo.Value.maxATK < info.maxATK
                                 ? "<color=#" + ColorCode.DIFFER + ">" + max + "</color>"
                                 : max + "：");
        }

        if (info.maxMATK != 0)
        {
            int mmin = info.minMATK;
            int mmax = info.maxMATK;
            string matkName = StringTable.GetStringTable(StringTable.TableData.EQUIP_PARAM_MATK);

            paramText = paramText + (compareInfo.HasValue && compareInfo.Value.minMATK < info.minMATK
                                 ? matkName + "<color=#" + ColorCode.DIFFER + ">" + mmin + "</color>～"
                                 : matkName + mmin + "～");
            paramText = paramText + (compareInfo.HasValue && compareInfo.Value.maxMATK < info.maxMATK
                                 ? "<color=#" + ColorCode.DIFFER + ">" + mmax + "</color>"
                                 : mmax + "：");
        }

        if (info.DEF != 0)
        {
            // 防具
            int ipp = info.DEF;
            string paramName = StringTable.GetStringTable(StringTable.TableData.EQUIP_PARAM_DEF);
            // An unhighlighted DEF ends with a full-width colon, which separates it from a
            // following MDEF block.
            paramText = paramText + (compareInfo.HasValue && compareInfo.Value.DEF < info.DEF
                                 ? paramName + "<color=#" + ColorCode.DIFFER + ">" + ipp + "</color>"
                                 : paramName + ipp + "：");
        }

        if (info.MDEF != 0)
        {
            // 精神
            int mdpp = info.MDEF;
            string Mparam = StringTable.GetStringTable(StringTable.TableData.EQUIP_PARAM_MDEF);
            // MDEF is the last block, so no colon is added in either case.
            paramText = paramText + (compareInfo.HasValue && compareInfo.Value.MDEF < info.MDEF
                                 ? Mparam + "<color=#" + ColorCode.DIFFER + ">" + mdpp + "</color>"
                                 : Mparam + mdpp);
        }

        return paramText;
    }

    /// <summary>
    /// Two result kinds with fixed values: success is 0 and failure is 1.
    /// </summary>
    public enum UpgradeResultKind
    {
        SUCCESS = 0,
        FAILED = 1,
    }
}
