/*
 * A result dialog with a title, a message, scrolling description text and an OK button. Create
 * instantiates the panel under the UI root, fills the labels through the text properties and
 * stores the callback. Awake loads the OK caption from the string table and gives keyboard focus
 * to the OK button. The OK click and the back key share one exit path: that path runs
 * DestroyAction and then destroys the panel. DestroyAction must therefore be assigned before the
 * user can close the dialog.
 */
using System;
using UnityEngine;

// 全獲得
public class AchieveAllGainResultMenu : UiPanelControl
{
    [SerializeField]
    private UILabel m_TitleLabel;
    [SerializeField]
    private UILabel m_MsgLabel;
    [SerializeField]
    private ItemDescPanel m_ScrollLabelPanel;
    [SerializeField]
    private UILabel m_OKButtonLabel;

    public string TitleText
    {
        get { return m_TitleLabel.text; }
        set { m_TitleLabel.text = value; }
    }

    public string MsgText
    {
        get { return m_MsgLabel.text; }
        set { m_MsgLabel.text = value; }
    }

    public string ItemDescPanelText
    {
        get { return m_ScrollLabelPanel.DescText; }
        set { m_ScrollLabelPanel.DescText = value; }
    }

    public string OKLabelText
    {
        get { return m_OKButtonLabel.text; }
        set { m_OKButtonLabel.text = value; }
    }

    public Action DestroyAction { get; set; }

    /// <summary>
    /// The dst callback is stored unchanged and is invoked only when the dialog closes through
    /// ClickOKButton.
    /// </summary>
    public static AchieveAllGainResultMenu Create(Action dst, string title, string scrollLabel, string msg)
    {
        var menu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.UI_PATH_ACHIEV_ALL_GAIN_RESULT_MENU, false).GetComponent<AchieveAllGainResultMenu>();
        menu.TitleText = title;
        menu.m_ScrollLabelPanel.DescText = scrollLabel;
        menu.MsgText = msg;
        menu.DestroyAction = dst;
        return menu;
    }

    protected override void Awake()
    {
        base.Awake();
        // The caption is set in Awake, so it replaces any text the prefab carries.
        m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Text_0010);
        SetFocus();
    }

    public override void OnChildClick(GameObject component)
    {
        var name = component.name;

        if (name == UiButtonTag.OK)
        {
            ClickOKButton();
        }
    }

    public override void OnBackKey()
    {
        ClickOKButton();
    }

    private void ClickOKButton()
    {
        // The callback runs first, while this panel and its labels still exist; the GameObject is
        // destroyed afterwards.
        DestroyAction();
        Destroy(this.gameObject);
    }

    private void SetFocus()
    {
        // The parent of the OK label is used as the focus target, which is the button object
        // itself.
        UIFocusableComponent.CreateAndSetFocus(new[] { m_OKButtonLabel.transform.parent.gameObject }, UIFocusableComponent.OperationMode.BUTTON_SELECT, this.gameObject);
    }
}
