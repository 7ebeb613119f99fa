/*
 * A yes/no confirmation dialog. Create instantiates the prefab, fills its labels, can grey out and
 * disable Yes, and stores the callback. Awake sizes a large collider and moves the window forward
 * in depth. A click on YesButton or NoButton, or the back key, passes true or false to the
 * callback and destroys the window, unless m_IsClickDisable is set.
 */
using System;
using System.Collections;
using UnityEngine;



public class GuildGuardianRebirthWindow : UiPanelControl
{
    [SerializeField]
    private UILabel m_TitleLabel;

    [SerializeField]
    private UILabel m_Msg1Label;

    [SerializeField]
    private UILabel m_Msg2Label;

    [SerializeField]
    private UILabel m_FrameLabel;

    [SerializeField]
    private UILabel m_YesButtonLabel;

    [SerializeField]
    private UILabel m_NoButtonLabel;

    [SerializeField]
    private BoxCollider m_Col;

    [SerializeField]
    private UISprite m_YesButtonSprite;

    [SerializeField]
    private BoxCollider m_YesButtonCol;

    bool m_IsClickDisable;

    Action<bool> m_Result;

    public static GuildGuardianRebirthWindow Create(Action<bool> result, string title, string msg1, string msg2, string frameMsg, string yes, string no, bool yesDisable)
    {
        // Labels, the Yes button state and the callback are set after the prefab is instantiated.
        var window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "GuildGuardianRebirthWindow").GetComponent<GuildGuardianRebirthWindow>();

        window.m_YesButtonLabel.text = yes;
        window.m_NoButtonLabel.text = no;
        // With the Yes collider turned off, only No or the back key can answer the dialog.
        if (yesDisable)
        {
            window.DisableYes();
        }
        window.m_TitleLabel.text = title;
        window.m_Msg1Label.text = msg1;
        window.m_Msg2Label.text = msg2;
        window.m_FrameLabel.text = frameMsg;
        window.m_Result = result;

        return window;
    }

    void DisableYes()
    {
        m_YesButtonCol.enabled = false;
        m_YesButtonSprite.color = new Color32(121, 121, 121, 255);
        m_YesButtonLabel.color = new Color32(121, 121, 121, 255);
    }

    protected override void Awake()
    {
        base.Awake();

        // At twice the UI root's width and height, the collider still covers the full root area
        // when the window is offset by up to half of it.
        m_Col.size = new Vector3(GameSystemBase.UIRootWidth * 2f, GameSystemBase.UIRootHeight * 2f, 1f);

        var vec = this.gameObject.transform.position;
        // Scaling by lossyScale keeps the offset at -600 local units; for example, a root scale of
        // 0.0025 gives a world z of -1.5.
        vec.z = (-600) * this.gameObject.transform.lossyScale.z;
        this.gameObject.transform.position = vec;
    }

    void Delete()
    {
        GameObject.Destroy(this.gameObject);
    }

    IEnumerator Start()
    {
        var list = new System.Collections.Generic.List<GameObject>();
        // The label parents are the button objects, so focus moves vertically between Yes and No
        // in that order.
        list.Add(m_YesButtonLabel.transform.parent.gameObject);
        list.Add(m_NoButtonLabel.transform.parent.gameObject);
        UIFocusableComponent.CreateAndSetFocus(list.ToArray(), UIFocusableComponent.OperationMode.Vertical, this.gameObject);

        yield break;
    }

    public override void OnBackKey()
    {
        if (!m_IsClickDisable)
        {
            // The back key answers false, just like No, before the window is destroyed.
            m_Result(false);
            Delete();
        }
    }

    public override void OnChildClick(GameObject component)
    {
        if (!m_IsClickDisable)
        {
            StartCoroutine(OnClickTask(component));
        }
    }

    /// <summary>
    /// The loop always runs exactly once and then yields break.
    /// </summary>
    private System.Collections.IEnumerator OnClickTask(GameObject component)
    {
        while (true)
        {
            // The click is dispatched by object name, so clicks from children with any other name
            // do nothing.
            var name = component.name;

            if (name == "YesButton")
            {
                m_IsClickDisable = true;
                m_Result(true);
                Delete();
                m_IsClickDisable = false;
            }
            else if (name == "NoButton")
            {
                m_IsClickDisable = true;
                m_Result(false);
                Delete();
            }

            yield break;
        }
    }
}
