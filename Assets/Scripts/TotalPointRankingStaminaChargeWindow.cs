/*
 * Popup for restoring stamina with a chosen item. Awake fills the fixed title, hint and button
 * texts, and clicks on the select, charge and return buttons become the three public events. The
 * window keeps no selection or stamina state itself: listeners of onClickSelect, onClickCharge and
 * onClickReturn carry out the actions, and the back key counts as return.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TotalPointRankingStaminaChargeWindow : UiPanelControl
{
    public class ClickEvent : UnityEvent
    {
    }

    [SerializeField]
    private UILabel m_titleLabel;

    [SerializeField]
    private UILabel m_staminaLabel;

    [SerializeField]
    private UILabel m_staminaDescLabel;

    [SerializeField]
    private UILabel m_DescLabel;

    [SerializeField]
    private UILabel m_tapToSelectLabel;

    [SerializeField]
    private UILabel m_itemNameLabel;

    [SerializeField]
    private UILabel m_itemCountLabel;

    [SerializeField]
    private UILabel m_chargeButtonLabel;

    [SerializeField]
    private UILabel m_returnButtonLabel;

    [SerializeField]
    private GameObject m_chargeButton;

    [SerializeField]
    private GameObject m_returnButton;

    [SerializeField]
    private GameObject m_selectButton;

    [SerializeField]
    private GameObject m_selectRoot;

    [SerializeField]
    private GameObject m_nonSelectRoot;

    [SerializeField]
    private UISprite m_itemSprite;

    private ClickEvent _onClickSelect = new ClickEvent();

    private ClickEvent _onClickCharge = new ClickEvent();

    private ClickEvent _onClickReturn = new ClickEvent();

    public ClickEvent onClickSelect => _onClickSelect;

    public ClickEvent onClickCharge => _onClickCharge;

    public ClickEvent onClickReturn => _onClickReturn;

    protected override void Awake()
    {
        base.Awake();
        SetText();
    }

    /// <summary>
    /// Only static texts are set here; the stamina, description and item labels keep what the scene
    /// gives them.
    /// </summary>
    private void SetText()
    {
        m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.WCA_STAMINA_CHARGE);
        m_staminaDescLabel.text = StringTable.GetStringTable(StringTable.TableData.WCA_SELECT_TARGET);
        m_tapToSelectLabel.text = StringTable.GetStringTable(StringTable.TableData.WCA_TAP_TO_SELECT);
        m_chargeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.WCA_CHARGE);
        m_returnButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STB_RETURN);
    }

    /// <summary>
    /// Matches the clicked object by reference against the three buttons; a click on any other
    /// child does nothing.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        if (component == m_selectButton)
        {
            onClickSelect.Invoke();
        }
        else if (component == m_chargeButton)
        {
            onClickCharge.Invoke();
        }
        else if (component == m_returnButton)
        {
            onClickReturn.Invoke();
        }
    }

    public override void OnBackKey()
    {
        onClickReturn.Invoke();
    }

    /// <summary>
    /// Builds vertical focus over the buttons from GetFocusObjList and selects the return button
    /// first.
    /// </summary>
    private void SetFocus()
    {
        UIFocusableComponent focusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.VERTICAL, base.gameObject);
        focusCom.SelectObject(m_returnButton, false);
    }

    private List<GameObject> GetFocusObjList()
    {
        // The buttons are handed to the focus component in this order: select, charge, return.
        List<GameObject> focusObjs = new List<GameObject>();
        focusObjs.Add(m_selectButton);
        focusObjs.Add(m_chargeButton);
        focusObjs.Add(m_returnButton);
        return focusObjs;
    }
}
