/*
 * Displays one mail in a panel and lets the player delete or close it, reporting the outcome to a
 * caller-supplied callback. Create instantiates the prefab and calls SetInfo, which fills the
 * labels and body from a MailInfo and, for unread mail, sends a server request and sets
 * m_UnreadFlag. Footer clicks go through OnChildClick to OnClickTask: the left button confirms and
 * runs DeleteTask, while the right button and the back key close the panel. The callback receives
 * Update after a successful delete, InfoUpdate when the mail was unread on opening, and Back
 * otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class NoticeMailWindow : UiPanelControl
{
    [SerializeField]
    private UILabel m_TitleLabel;

    [SerializeField]
    private UILabel m_CloseButtonLabel;

    [SerializeField]
    private UILabel m_AddressTextLabel;

    [SerializeField]
    private UILabel m_SubjectTextLabel;

    [SerializeField]
    protected UILabel m_DeleteButtontLabel;

    [SerializeField]
    protected UILabel m_AddressLabel;

    [SerializeField]
    protected UILabel m_SubjectLabel;

    [SerializeField]
    private ItemDescPanel m_DescPanel;

    protected MailInfo m_MailInfo;
    protected System.Action<MailMenuWindow.Result> m_Result;
    protected bool m_UnreadFlag;
    protected UIFocusableComponent m_FocusCom;

    public static NoticeMailWindow Create(System.Action<MailMenuWindow.Result> res, MailInfo info)
    {
        // SetInfo must run right after creation, because m_Result and m_MailInfo stay null until
        // then and every close path invokes m_Result.
        NoticeMailWindow component = CommonApiBase.CreateUi("PF_PnlNoticeMail", "NoticeMailWindow").GetComponent<NoticeMailWindow>();
        component.SetInfo(res, info);
        return component;
    }

    protected override void Awake()
    {
        base.Awake();
        this.m_TitleLabel.text = StringTable.GetStringTable((StringTable.TableData)2538);
        this.m_DeleteButtontLabel.text = StringTable.GetStringTable((StringTable.TableData)2539);
        this.m_CloseButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)2540);
        this.m_AddressTextLabel.text = StringTable.GetStringTable((StringTable.TableData)2541);
        this.m_SubjectTextLabel.text = StringTable.GetStringTable((StringTable.TableData)2542);
        this.SetFocus();
    }

    protected virtual void SetInfo(System.Action<MailMenuWindow.Result> res, MailInfo info)
    {
        TransformExtend.SetLocalPosZ(this.transform, 0.0f);
        this.m_Result = res;
        this.m_MailInfo = info;
        this.m_AddressLabel.text = this.m_MailInfo.player_name;
        this.m_SubjectLabel.text = this.m_MailInfo.title;
        this.m_DescPanel.DescText = this.m_MailInfo.messsage;

        string extraDescText = string.Empty;

        // The item note is added only when a source item number is set and the appended count is
        // zero or less: src 12 with count 0 adds it, while count 3 does not.
        if (info.src_append_item_no > 0 && info.appended_item_count <= 0)
        {
            ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(info.src_append_item_no);
            extraDescText = extraDescText + "\r\n" + string.Format(StringTable.GetStringTable((StringTable.TableData)2560), itemElement.jpName) + "\r\n";
        }

        // A default DateTime has zero ticks, so mail without a creation time gets no timestamp
        // line.
        if (info.create_time.Ticks > 0L)
            extraDescText = extraDescText + StringTable.GetStringTable((StringTable.TableData)2561) + info.create_time.ToString("yyyy/MM/dd hh:mm:ss") + "\r\n";

        // The extra text is appended after the message only when at least one of the two parts was
        // built; it starts with a line break when the item note is present.
        if (extraDescText != string.Empty)
            this.m_DescPanel.DescText += extraDescText;

        if (this.m_MailInfo.is_already_read)
            return;
        // The flag is set before the request, and the request's result is discarded, so closing
        // reports InfoUpdate whatever the server replied.
        this.m_UnreadFlag = true;
        CommonApi.MailGainItemStart(dst => { }, this.m_MailInfo.group, this.m_MailInfo.mail_no, new bool?(), new bool?(true));
    }

    protected void DeleteExec()
    {
        // Only a "yes" answer starts the delete coroutine; "no" leaves the panel untouched.
        YesNoExec.Create(res =>
        {
            if (!res)
                return;
            this.StartCoroutine(this.DeleteTask());
        }, StringTable.GetStringTable((StringTable.TableData)2514), StringTable.GetStringTable((StringTable.TableData)2527));
    }

    private System.Collections.IEnumerator DeleteTask()
    {
        ServerApiResult s_res = ServerApiResult.Null;
        // The connect dialog covers the request, and the panel is then hidden while the result
        // window is shown. On success, the OK callback reports Update and destroys the panel. On
        // failure, it reactivates the panel so the player can retry or close.
        CommonUtilBase.CreateConnectDialog();
        yield return CommonApi.MailDeleteStart(res => s_res = res, this.m_MailInfo.group, this.m_MailInfo.mail_no);
        CommonUtilBase.DeleteConnectDialog();
        CommonUtilBase.SetActiveRecursively(this.gameObject, false);
        if (s_res == ServerApiResult.Success)
        {
            OkWindowExec.Create(res =>
            {
                this.m_Result.Invoke(MailMenuWindow.Result.Update);
                Object.Destroy(this.gameObject);
            }, StringTable.GetStringTable((StringTable.TableData)2528), StringTable.GetStringTable((StringTable.TableData)2529));
        }
        else
            OkWindowExec.Create(res => CommonUtilBase.SetActiveRecursively(this.gameObject, true), StringTable.GetStringTable((StringTable.TableData)2530), StringTable.GetStringTable((StringTable.TableData)2531));
    }

    public override void OnChildClick(GameObject component)
    {
        this.StartCoroutine(this.OnClickTask(component));
    }

    protected virtual System.Collections.IEnumerator OnClickTask(GameObject component)
    {
        // Buttons are matched by GameObject name; clicks from any other child do nothing. The
        // coroutine always yields one frame at the end.
        switch (component.name)
        {
            case "FooterLeftButton":
                this.DeleteExec();
                break;
            case "FooterRightButton":
                if (this.m_UnreadFlag)
                    this.m_Result.Invoke(MailMenuWindow.Result.InfoUpdate);
                else
                    this.m_Result.Invoke(MailMenuWindow.Result.Back);
                Object.Destroy(this.gameObject);
                break;
        }
        yield return null;
    }

    public override void OnBackKey()
    {
        // The back key is ignored while an overlay panel exists, such as the delete confirmation
        // or result window.
        if (OverlayUiPanelControl.isExist)
            return;
        if (this.m_UnreadFlag)
            this.m_Result.Invoke(MailMenuWindow.Result.InfoUpdate);
        else
            this.m_Result.Invoke(MailMenuWindow.Result.Back);
        Object.Destroy(this.gameObject);
    }

    protected void SetFocus()
    {
        this.m_FocusCom = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.DESTROY_SELF, this.gameObject);
        // Cancel moves focus onto the close button instead of closing at once. Buttons are reached
        // as the grandparent of their label.
        this.m_FocusCom.onCancelKeyAction = () => this.m_FocusCom.SelectObject(this.m_CloseButtonLabel.transform.parent.parent.gameObject, false);
    }

    protected virtual List<GameObject> GetFocusObjList()
    {
        // Focus order is the description panel's objects first, then delete, then close;
        // subclasses may override this list.
        List<GameObject> gameObjectList = new List<GameObject>();
        gameObjectList.AddRange(this.m_DescPanel.GetFocusObjList());
        gameObjectList.Add(this.m_DeleteButtontLabel.transform.parent.parent.gameObject);
        gameObjectList.Add(this.m_CloseButtonLabel.transform.parent.parent.gameObject);
        return gameObjectList;
    }
}
