/*
 * A list row for one transport destination. It stores the element, toggles its background between
 * selected and normal, and shows the destination field's name. ResPath gives the prefab path for
 * creating the row.
 */
using UnityEngine;

public class WvWObjectConsoleTransportBar : ScrollBarBase {
    //=====================================================================
    //■インスペクタで設定するもの
    //=====================================================================
    [SerializeField]
    protected UISprite      m_BackSprite = null;        // 選択しているUI

    //=====================================================================
    //■UIデータ
    //=====================================================================
    private WvWTransportElement m_TransportElem = null;
    public WvWTransportElement TransportElem {
        get { return m_TransportElem; }
    }


    public static string ResPath {
        get { return "UI/WvW/UI_WvW_ObjectConsoleTransportBar"; }
    }

    // 初期化
    protected virtual void Awake() {
    }

    protected virtual void Start() {
        GetPanelRange();
    }

    // 選択中の色に変更
    public void ChangeSelectColor() {
        m_BackSprite.spriteName = SELECT_SPRITE;
        m_BackSprite.color = SELECT_COLOR;
    }

    // ノーマルの色に変更
    public void ChangeNormalColor() {
        m_BackSprite.spriteName = NON_SELECT_SPRITE;
        m_BackSprite.color = NON_SELECT_COLOR;
    }

    // 移動先のパラメータを設定
    public void SetParameter(WvWTransportElement elem) {
        m_TransportElem = elem;

        // The field is looked up by trans_field in the global field data. If nothing is found, the
        // name label keeps whatever text it already had.
        FieldElement field = GlobalResources.GLOBAL_RESOURCES.fieldData.find(m_TransportElem.trans_field);
        if (field != null) {
            m_NameLabel.text = field.field_jname;
        }
    }
}
