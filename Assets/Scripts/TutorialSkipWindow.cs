/*
 * A two-button prompt. A click on OK_btn or Cancel_btn records the choice in m_isListen and
 * deactivates the window's whole hierarchy. MsgDisp shows a paged message, waits for it to
 * disappear, posts a chat line built from the lobby field id, and then destroys this GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialSkipWindow : UiPanelControl
{
    /// <summary>
    /// Becomes true after OK and false after Cancel. Both buttons also hide the window, so the
    /// value is final once the window is inactive.
    /// </summary>
    public bool m_isListen = false;
    public TutorialSkipWindow()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public override void OnChildClick(GameObject component)
    {
        if (component.name != null)
        {
            if (component.name == "OK_btn")
            {
                m_isListen = true;
                CommonUtilBase.SetActiveRecursively(this.gameObject, false);
            }
            else if(component.name == "Cancel_btn")
            {
                m_isListen = false;
                CommonUtilBase.SetActiveRecursively(this.gameObject, false);
            }
        }
    }

    IEnumerator MsgDisp()
    {
        UGUI.PagedMessageWindow window = null;
        window = UGUI.PagedMessageWindow.Create(null);
        window.SetMessageInfo(AvatarSystemPrompt.TUTORIAL_SKIP_MESSAGE_001);

        // Keeps the message window's x and y but sets its z 10 below this window's z.
        window.transform.localPosition = new Vector3(
            window.transform.localPosition.x, 
            window.transform.localPosition.y,
            this.transform.localPosition.z - 10);

        while (window != null)
        {
            yield return null;
        }

        CommonApi.ChatSay(0, string.Format(AvatarSystemPrompt.TUTORIAL_MOVIE_VOTE_MESSAGE_019, FieldSpecialInfo.SystemFieldLoby.fieldId));

        // Runs only after the message window has gone and the chat line has been sent.
        Destroy(this.gameObject);
        yield break;
    }
}
