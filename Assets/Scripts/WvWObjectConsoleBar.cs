/*
 * A scrollable list row for one WvW console menu entry. It keeps the menu element it shows, swaps
 * its background sprite and colour between selected and normal, and fills the name, icon and price
 * labels. Create instantiates the prefab at ResPath under the UI root. One SetParameter overload
 * uses the object menu info packet to pick the price text by menu type. The other shows the
 * crystals held against the summon cost, coloured by whether that cost is met.
 */
using UnityEngine;

public class WvWObjectConsoleBar : ScrollBarBase {
    //=====================================================================
    //■インスペクタで設定するもの
    //=====================================================================
    [SerializeField]
    protected UISprite      m_IconSprite = null;        // 召喚する団員のアイコン
    [SerializeField]
    protected UISprite      m_IconWaku = null;          // アイコンの枠
    [SerializeField]
    protected UILabel       m_PriceLabel = null;        // 召喚する団員の必要クリスタル
    [SerializeField]
    protected UISprite      m_BackSprite = null;        // 選択しているUI

    //=====================================================================
    //■UIデータ
    //=====================================================================
    WvWControlObjectMenuElement m_Data = null;
    /// <summary>
    /// Holds the element last given to SetParameter. The setter replaces it without refreshing any
    /// label.
    /// </summary>
    public WvWControlObjectMenuElement Data {
        get { return m_Data; }
        set { m_Data = value; }
    }

    /// <summary>
    /// Exposed so callers can overwrite the price text after SetParameter has filled it.
    /// </summary>
    public UILabel PriceLabel {
        get { return m_PriceLabel; }
        set { m_PriceLabel = value; }
    }

    public static string ResPath {
        get { return "UI/WvW/UI_WvW_ObjectConsoleBar"; }
    }

    /// <summary>
    /// Instantiates the prefab at ResPath under the UI root and returns this component from it.
    /// </summary>
    public static WvWObjectConsoleBar Create() {
        return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, ResPath, true).GetComponent<WvWObjectConsoleBar>();
    }

    // 初期化
    protected virtual void Awake() {
    }

    protected virtual void Start() {
        GetPanelRange();
    }

    // 選択中の色に変更
    public void ChangeSelectColor() {
        // The sprite name and colour constants come from ScrollBarBase. Both the sprite and the
        // colour are written, so selection and normal can be toggled in any order.
        m_BackSprite.spriteName = SELECT_SPRITE;
        m_BackSprite.color = SELECT_COLOR;
    }

    // ノーマルの色に変更
    public void ChangeNormalColor() {
        m_BackSprite.spriteName = NON_SELECT_SPRITE;
        m_BackSprite.color = NON_SELECT_COLOR;
    }

    // 召喚する団員情報のパラメータを設定
    public void SetParameter(WvWControlObjectMenuElement data, WvWObjectMenuInfoGetResponsePacket objectMenuInfo, int cristal) {
        // The label is cleared first, so a menu type that no case below handles ends with an empty
        // price label.
        m_Data = data;
        // The element's integer type is cast to the enum. A value with no matching case leaves the
        // label empty.
        WvWControlObjectMenuElement.CONTROL_MENU_TYPE menuType = (WvWControlObjectMenuElement.CONTROL_MENU_TYPE)data.type;
        m_PriceLabel.text = string.Empty;
        // With the packet, most cases show stock "/" cost plus a table suffix. For example, stock
        // 2 and cost 5 give "2/5" followed by that suffix.
        if (null != objectMenuInfo) {
            switch (menuType) {
                case WvWControlObjectMenuElement.CONTROL_MENU_TYPE.SUMMON_LV3: {
                        m_PriceLabel.text = objectMenuInfo.info.lv3_summon_crystal_stock + "/" + data.summon_need_cost + StringTable.Get(STRING_CATEGORY.WVW, "Ext");// "S"をつける
                        break;
                    }
                case WvWControlObjectMenuElement.CONTROL_MENU_TYPE.SUMMON_LV2: {
                        m_PriceLabel.text = objectMenuInfo.info.lv2_summon_crystal_stock + "/" + data.summon_need_cost + StringTable.Get(STRING_CATEGORY.WVW, "Ext2");// "M"をつける
                        break;
                    }
                case WvWControlObjectMenuElement.CONTROL_MENU_TYPE.SUMMON_LV1: {
                        m_PriceLabel.text = objectMenuInfo.info.lv1_summon_crystal_stock + "/" + data.summon_need_cost + StringTable.Get(STRING_CATEGORY.WVW, "Ext3");// "C"をつける
                        break;
                    }
                case WvWControlObjectMenuElement.CONTROL_MENU_TYPE.ADD_DEFMDEF_LV3: {
                        m_PriceLabel.text = objectMenuInfo.info.lv3_add_defmdef_stock + "/" + data.add_defmdef_need_cost + StringTable.Get(STRING_CATEGORY.WVW, "Ext");// "S"をつける
                        break;
                    }
                case WvWControlObjectMenuElement.CONTROL_MENU_TYPE.ADD_DEFMDEF_LV2: {
                        m_PriceLabel.text = objectMenuInfo.info.lv2_add_defmdef_stock + "/" + data.add_defmdef_need_cost + StringTable.Get(STRING_CATEGORY.WVW, "Ext2");// "M"をつける
                        break;
                    }
                case WvWControlObjectMenuElement.CONTROL_MENU_TYPE.ADD_DEFMDEF_LV1: {
                        m_PriceLabel.text = objectMenuInfo.info.lv1_add_defmdef_stock + "/" + data.add_defmdef_need_cost + StringTable.Get(STRING_CATEGORY.WVW, "Ext3");// "C"をつける
                        break;
                    }
                case WvWControlObjectMenuElement.CONTROL_MENU_TYPE.OBJECT_REPAIR: {
                        // Repair shows current hp, then a table string, then max hp, instead of a
                        // stock/cost pair.
                        m_PriceLabel.text = objectMenuInfo.info.hp + StringTable.Get(STRING_CATEGORY.WVW, "ObjectRepair") + objectMenuInfo.info.mhp;// "％"をつける
                        break;
                    }
                case WvWControlObjectMenuElement.CONTROL_MENU_TYPE.ADD_ATKMDEF_LV3: {
                        // Here the cristal argument itself leads the text and is followed by the
                        // packet's add_mhp.
                        m_PriceLabel.text = cristal + StringTable.Get(STRING_CATEGORY.WVW, "Ext5") + objectMenuInfo.info.add_mhp + StringTable.Get(STRING_CATEGORY.WVW, "Ext2");// "M"をつける
                        break;
                    }
            }

            // Example: charge_interval 30 and cristal 12 give left_time 18, so the formatted
            // charge string with 18 is shown. Any cristal of 30 or more keeps the switch's text.
            int left_time = data.charge_interval - cristal;
            // Above zero, the charge-time string replaces whatever the switch above wrote
            // for every menu type.
            if (left_time > 0) {
                m_PriceLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.WVW_CONSOLE_CHARGE_TIME), left_time);// "{0}S"を追加
            }
        }
        else {
            // Without the packet, only these two types get text. Every other type keeps the empty
            // label.
            switch (menuType) {
                case WvWControlObjectMenuElement.CONTROL_MENU_TYPE.OBJECT_REPAIR: {
                        m_PriceLabel.text = StringTable.Get(STRING_CATEGORY.WVW, "Ext5") + StringTable.Get(STRING_CATEGORY.WVW, "ObjectRepair") + StringTable.Get(STRING_CATEGORY.WVW, "Ext2");// "％"をつける
                        break;
                    }
                case WvWControlObjectMenuElement.CONTROL_MENU_TYPE.ADD_ATKMDEF_LV3: {
                        m_PriceLabel.text = cristal + StringTable.Get(STRING_CATEGORY.WVW, "Ext5") + StringTable.Get(STRING_CATEGORY.WVW, "Ext2");// "％"をつける
                        break;
                    }
            }
        }

        // Name and icon are set in both branches, after the price. m_NameLabel comes from the base
        // class.
        m_NameLabel.text = data.skill_name;
        AtlasResources.inst.SetSkillSpriteAtlas(m_IconSprite, data.icon_name);
    }

    /// <summary>
    /// This overload ignores the menu type and always compares against summon_need_cost. Unlike the
    /// other overload, it stores m_Data last.
    /// </summary>
    public void SetParameter(WvWControlObjectMenuElement data, int possessionCrystal) {
        m_NameLabel.text = data.skill_name;
        AtlasResources.inst.SetSkillSpriteAtlas(m_IconSprite, data.icon_name);
        string color;
        // Equality counts as affordable. With cost 10, holding 10 gives white "[FFFFFF]10/10" and
        // holding 7 gives red "[FF0000]7/10". These are NGUI colour tags placed in front of the
        // label text.
        if (data.summon_need_cost <= possessionCrystal) {
            color = "[FFFFFF]";
        } else {
            color = "[FF0000]";
        }
        m_PriceLabel.text = color + possessionCrystal + "/" + data.summon_need_cost + StringTable.Get(STRING_CATEGORY.WVW, "Ext");// "S"をつける
        m_Data = data;
    }
}
