/*
 * Fills a fixed failure dialog with table strings when the panel wakes (after the base Awake) and
 * gives focus to its single OK button. Confirming with that button and pressing the back key both
 * do the same thing: they return the evolution manager to its initial selection window.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipEvolutionResultFailMenu : UiPanelControl
{
    [SerializeField]
    private UILabel m_TitleLabel;
    [SerializeField]
    private UILabel m_MsgLabel;
    [SerializeField]
    private UILabel m_Msg2Label;
    [SerializeField]
    private UILabel m_OKButtonLabel;

    protected override void Awake()
    {
        base.Awake();
        SetText();
        SetFocus();
    }

    private void SetText()
    {
        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.EQUIPEVOLUTION_FAIL_TITLE);
        m_MsgLabel.text = StringTable.GetStringTable(StringTable.TableData.EQUIPEVOLUTION_FAIL_MSG);
        // The second message joins two table entries through a format string taken from
        // Module.gwp, with the two entries as its first and second arguments.
        m_Msg2Label.text = string.Format(Module.gwp<string>(3009059371u), StringTable.GetStringTable(StringTable.TableData.EQUIPEVOLUTION_FAIL_MSG_2), StringTable.GetStringTable(StringTable.TableData.EQUIPEVOLUTION_FAIL_MSG_3));
        m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_OK_BUTTON);
    }

    public void Init()
    {
    }

    public override void OnChildClick(GameObject component)
    {
        string name = component.name;
        // Only a child whose name equals the string from Module.gwo runs the OK action. Clicks on
        // any other child are ignored.
        if (name == Module.gwo<string>(1239098009u))
        {
            ClickOKButton();
        }
    }

    public override void OnBackKey()
    {
        EquipEvolutionMenuManager.Inst.ChangeInitSelectWindow();
    }

    private void ClickOKButton()
    {
        EquipEvolutionMenuManager.Inst.ChangeInitSelectWindow();
    }

    private void SetFocus()
    {
        List<GameObject> focusObjs = new List<GameObject>();
        // The focus target is the parent object of the OK label, not the label itself.
        focusObjs.Add(m_OKButtonLabel.transform.parent.gameObject);
        UIFocusableComponent.CreateAndSetFocus(focusObjs.ToArray(), UIFocusableComponent.OperationMode.NORMAL, base.gameObject);
    }
}
