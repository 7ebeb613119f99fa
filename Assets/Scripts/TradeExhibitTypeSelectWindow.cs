/*
 * Shows a three-button dialog for choosing a normal exhibit, a premium exhibit or going back.
 * Create instantiates the prefab, stores the callback and the number of tickets already used, and
 * then fills the labels. Awake sets the back label and registers the three buttons for horizontal
 * focus navigation. A click passes the choice to the callback and then destroys the dialog.
 */
using System.Collections.Generic;
using UnityEngine;

public class TradeExhibitTypeSelectWindow : UiPanelControl
{
    #region define
    public enum ClickEvent : byte
    {
        Normal,
        Premium,
        Back,
    }
    #endregion

    #region member

    [SerializeField]
    UILabel m_NormalButtonLabel;

    [SerializeField]
    UILabel m_PremiumButtonLabel;

    [SerializeField]
    UILabel m_BackButtonLabel;

    [SerializeField]
    UILabel m_MessageTextLabel;

    /// <summary>
    /// Tickets already committed elsewhere. SetText subtracts them from the held premium ticket
    /// count.
    /// </summary>
    int m_UseTicletCnt;

    UIFocusableComponent m_FocusCom;

    /// <summary>
    /// Callback that receives the chosen ClickEvent. It is invoked on a recognised button click,
    /// just before the dialog's GameObject is destroyed.
    /// </summary>
    System.Action<TradeExhibitTypeSelectWindow.ClickEvent> m_Result;
    #endregion

    static public TradeExhibitTypeSelectWindow Create(System.Action<TradeExhibitTypeSelectWindow.ClickEvent> res, int useTicletCnt)
    {
        var dialog = CommonApiBase.CreateUi("Prefab/TradeExhibitTyteSelect", "TradeExhibitTypeSelectWindow").GetComponent<TradeExhibitTypeSelectWindow>();
       
        // The callback and ticket count are assigned before SetText runs, because SetText reads
        // m_UseTicletCnt.
        dialog.m_Result = res;
        dialog.m_UseTicletCnt = useTicletCnt;
        dialog.SetText();
        return dialog;
    }

    protected override void Awake()
    {
        base.Awake();
        m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_WINDOW_BTN_CLOSE);
        SetFocus();
    }

    private void SetText()
    {
        // item stays null when no premium ticket item number is set. The premium label then keeps
        // its plain table text and the message label is left unchanged.
        ItemElement item = null;
        if (StreetStallManager.inst.PremiumTicketItemNo != null)
        {
            item = GlobalResources.GLOBAL_RESOURCES.itemData.find(StreetStallManager.inst.PremiumTicketItemNo.Value);
        }

        m_NormalButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MY_AUCTION_EXIBIT_1);
        m_PremiumButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MY_AUCTION_EXIBIT_2);

        if (item != null) {
            // Remaining tickets: with 5 held and 2 already used, count is 3.
            int count = StreetStallManager.inst.PremiumTicketCount - m_UseTicletCnt;
            m_PremiumButtonLabel.text = m_PremiumButtonLabel.text + " (" + item.jpName + " x" + count + ")" + (count - 1).ToString();
        }

        if (item != null) {
            m_MessageTextLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.MY_AUCTION_EXIBIT_MESAGE), item.jpName);
        }

    }

    public override void OnChildClick(GameObject component)
    {
        var name = component.name;
        // The button GameObject's name selects the result. A click on any other child does
        // nothing.
        if (name == "PositiveButton")
        {
            m_Result(TradeExhibitTypeSelectWindow.ClickEvent.Normal);
            DestroyImmediate(this.gameObject);
        }
        else if (name == "PremiumButton")
        {
            m_Result(TradeExhibitTypeSelectWindow.ClickEvent.Premium);
            DestroyImmediate(this.gameObject);
        }
        else if (name == "NegativeButton")
        {
            m_Result(TradeExhibitTypeSelectWindow.ClickEvent.Back);
            DestroyImmediate(this.gameObject);
        }
    }

    private void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Horizontal, this.gameObject);
    }

    public List<UnityEngine.GameObject> GetFocusObjList()
    {
        // Each label's parent is treated as its button. Buttons are handed to the focus component
        // in the order normal, premium, back.
        List<UnityEngine.GameObject> objList = new List<UnityEngine.GameObject>();
        {
            objList.Add(m_NormalButtonLabel.transform.parent.gameObject);
        }
        objList.Add(m_PremiumButtonLabel.transform.parent.gameObject);
        objList.Add(m_BackButtonLabel.transform.parent.gameObject);
        return objList;

    }
};
