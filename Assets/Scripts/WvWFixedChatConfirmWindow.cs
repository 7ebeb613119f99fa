/*
 * Shows a modal yes/no confirmation panel whose title, frame text, description and button captions
 * come from the caller, and reports the choice through a bool callback. Create loads the panel
 * under the UI root, stores the callback and fills the labels. Awake registers the buttons for
 * left/right focus movement. Clicking YesButton reports true, while NoButton or the back key
 * reports false, and each then destroys the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WvWFixedChatConfirmWindow : UiPanelControl
{
    [SerializeField]
    private UILabel m_TitleLabel;
    [SerializeField]
    private UILabel m_YesButtonLabel;
    [SerializeField]
    private UILabel m_NoButtonLabel;
    [SerializeField]
    private UILabel m_FrameLabel;
    [SerializeField]
    private UILabel m_DescLabel;

    private Action<bool> m_Result;
    public static WvWFixedChatConfirmWindow Create(System.Action<bool> result, string title, string frameMsg, string msg, string yesLabel, string noLabel)
    {
        WvWFixedChatConfirmWindow window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "WvWFixedChatConfirmWindow").GetComponent<WvWFixedChatConfirmWindow>();
        window.m_Result = result;
        window.m_TitleLabel.text = title;
        window.m_FrameLabel.text = frameMsg;
        window.m_DescLabel.text = msg;
        window.m_YesButtonLabel.text = yesLabel;
        window.m_NoButtonLabel.text = noLabel;
        return window;
    }
    protected override void Awake()
    {
        base.Awake();

        // The focus targets are the parent objects of the two caption labels, yes first then no,
        // so left/right moves between them.
        List<GameObject> FocusObject = new List<GameObject>();
        FocusObject.Add(m_YesButtonLabel.transform.parent.gameObject);
        FocusObject.Add(m_NoButtonLabel.transform.parent.gameObject);
        UIFocusableComponent.CreateAndSetFocus(FocusObject.ToArray(), UIFocusableComponent.OperationMode.LeftRight, this.gameObject);
    }
    
    private void Delete()
    {
        GameObject.Destroy(this.gameObject);
    }

    public override void OnChildClick(GameObject component)
    {
        StartCoroutine(OnClickTask(component));
    }

    /// <summary>
    /// Only the names YesButton and NoButton react; any other child click ends the coroutine with
    /// no callback. The callback always runs before the panel is destroyed.
    /// </summary>
    private IEnumerator OnClickTask(GameObject component)
    {
        string objName = null;
        objName = component.name;
        if (objName == "YesButton")
        {
            m_Result.Invoke(true);
            Delete();
        }
        if (objName == "NoButton")
        {
            m_Result.Invoke(false);
            Delete();
        }
        yield break;
    }

    public override void OnBackKey()
    {
        m_Result.Invoke(false);
        Delete();
    }
}
