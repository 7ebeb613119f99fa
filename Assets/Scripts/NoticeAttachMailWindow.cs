/*
 * Shows a notice mail that carries one attached item and lets the user claim it. AttachCreate
 * builds the window from its prefab and calls SetInfo, which looks up the item record and fills in
 * the item's name, count, icon and frame. A click on the receipt button opens a yes/no dialog. On
 * yes, ReceiptTask asks the server to hand over the item, may update shortcut slots, hides the
 * window and shows a result dialog. Every result dialog's OK handler reports Update through
 * m_Result and destroys the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NoticeAttachMailWindow : NoticeMailWindow
{
    [SerializeField] private UILabel ReceiptButtonLabel;

    //	本文テキスト.
    [SerializeField] private UILabel AttachTextLabel;

    //	削除ボタン.
    [SerializeField] private GameObject DeleteButtontObj;

    //	削除ボタンテクスチャ.
    [SerializeField] private UISlicedSprite DeleteButtontBack;

    //	添付ラベル.
    [SerializeField] private UILabel AttachItemNameLabel;

    //	添付アイテム.
    [SerializeField] private UISprite AttachItemTexture;

    //	枠.
    [SerializeField] private UISprite AttachFrameTexture;

    [SerializeField] private UIGrid m_RankRoot;

    /// <summary>
    /// Item record for the attachment, set in SetInfo. ReceiptExec and ReceiptTask read it without
    /// checks, so they rely on SetInfo having run first.
    /// </summary>
    private ItemElement element;

    protected ItemBarCommonParts CommonParts;

    /// <summary>
    /// Grey applied in SetInfo to the delete button's label and background.
    /// </summary>
    private readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, 255);

    /// <summary>
    /// メール一覧作成.
    /// </summary>
    /// <param name="res"></param>
    /// <param name="info"></param>
    /// <returns></returns>
    public static NoticeAttachMailWindow AttachCreate(System.Action<MailMenuWindow.Result> res, MailInfo info)
    {
        NoticeAttachMailWindow window = CommonApiBase.CreateUi
        (
        // 親.
            GlobalDefine.SCENE_UI_NAME,
            ResourcePath.UI_PREFAB_PATH + "SmartPhone/Mail/MailBase/NoticeMail/NoticeAttachMail.prefab"
        ).GetComponent<NoticeAttachMailWindow>();
        // SetInfo fills the item display and element, so the window is only usable after this
        // call.
        window.SetInfo(res, info);
        return window;
    }

    protected override void Awake()
    {
        base.Awake();
        /// テキスト設定.
        ReceiptButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SM0544);
        AttachTextLabel.text = StringTable.GetStringTable(StringTable.TableData.SM0543);

        // Rank icons are placed under the m_RankRoot grid through CommonParts.
        CommonParts.GetRankIcon(m_RankRoot);
    }

    protected override void SetInfo(System.Action<MailMenuWindow.Result> res, MailInfo info)
    {
        base.SetInfo(res, info);

        // Looked up by the mail's appended item number. The lines below dereference element
        // directly, so they require find to return an entry.
        element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_MailInfo.appended_item_no);

        // The delete button is greyed out and its collider turned off, so it gets no clicks in
        // this window.
        m_DeleteButtontLabel.color = OFF_BUTTON_COLOR;
        DeleteButtontObj.GetComponent<Collider>().enabled = false;
        DeleteButtontBack.color = OFF_BUTTON_COLOR;
        // For example, an item named Potion with a count of 3 shows as "Potion×3".
        AttachItemNameLabel.text = element.jpName + "×" + m_MailInfo.appended_item_count;
        AtlasResources.inst.SetItemSpriteAtlas(AttachItemTexture, element.iconPath);
        // The frame uses the atlas just set for the item icon, so the frame sprite names below are
        // resolved in that same atlas.
        AttachFrameTexture.atlas = AttachItemTexture.atlas;

        ///----タイプ別-----
        // コスチューム.
        if (element.itemKind == 6 || element.itemKind == 7)
        {
            AttachFrameTexture.spriteName = GlobalDefine.COSTUME_SMALL_ICON_PAHT;
        }
        else
        {
            AttachFrameTexture.spriteName = ServerDataDefine.ITEM_SMALL_ICON_PAHT;
        }

        CommonParts.SetInfo(element,false);

    }

    /// <summary>
    /// 受け取りようメッセージを作る.
    /// </summary>
    private void ReceiptExec()
    {
        string message;
        string title;

        // Pet items use their own title and message, and all other items share one generic pair.
        if (element.isPet)
        {
            title = StringTable.GetStringTable(StringTable.TableData.PetGetWinName);
            message = StringTable.GetStringTable(StringTable.TableData.SM0555);
        }
        else
        {
            title = StringTable.GetStringTable(StringTable.TableData.SM0546);
            message = StringTable.GetStringTable(StringTable.TableData.SM0545);
        }
        /// ダイアログ送信.
        YesNoExec.Create(
        (bool res) =>
        {
            /// はいが押されていたら.
            if (res)
            {
                // Server work starts only on yes; on no nothing happens and the mail stays open.
                StartCoroutine(ReceiptTask());
            }            
        }
        , message
        , title
        );
    }


    /// <summary>
    /// 受け取り確認後の通信処理.
    /// </summary>
    /// <returns></returns>
    IEnumerator ReceiptTask()
    {
        /// 接続ダイアログ表示.
        CommonUtilBase.CreateConnectDialog();

        // If the callback never sets a result, NONE remains and the switch below falls to the
        // failure branch.
        ServerApiResult s_res = ServerApiResult.NONE;
        /// 受け取りを行う.
        yield return CommonApi.MailGainItemStart
        (
            (ServerApiResult res) =>
            {
                s_res = res;
            },
            m_MailInfo.group,
            m_MailInfo.mail_no
        );

        if (s_res == ServerApiResult.SUCCESS)
        {
            // Shortcut state is updated only after success, and only for kind 1 items whose
            // isShortCut is 1.
            if (element.itemKind == 1 && element.isShortCut == 1)
            {
                /// デジタル携帯の状態の更新 ゲーム系 所持数増やす & ショートカットスロットチェンジ.
                yield return ShortCutManager.m_inst.ItemShortCutUpdate(element.itemNo);
            }
        }

        /// 接続ダイアログ削除
        CommonUtilBase.DeleteConnectDialog();

        // The window is only hidden here; it is destroyed later, when the result dialog's OK is
        // pressed.
        CommonUtilBase.SetActiveRecursively(gameObject, false);

        switch (s_res)
        {
            /// 成功した場合.
            case ServerApiResult.SUCCESS:
                {
                    // アイテムを受け取れました.
                    string message;
                    string title;

                    if (element.isPet)
                    {
                        // ぺットアイテム.
                        message = StringTable.GetStringTable(StringTable.TableData.SM0557);
                        title = StringTable.GetStringTable(StringTable.TableData.SM0558);
                    }
                    else
                    {
                        // 普通アイテム.
                        message = StringTable.GetStringTable(StringTable.TableData.SM0547);
                        title = StringTable.GetStringTable(StringTable.TableData.SM0548);
                    }

                    // Quest target info is refreshed through CommonUtilBase.StartCoroutine rather
                    // than this object's own StartCoroutine.
                    CommonUtilBase.StartCoroutine(QuestInfoPanelManager.Instance.UpdateTargetInfo(null, false));

                    OkWindowExec.Create
                    (
                        (bool res) =>
                        {
                            m_Result(MailMenuWindow.Result.Update);
                            Destroy(gameObject);
                        }
                        , message
                        , title
                    );
                }
                break;
            // These four results all mean the item cannot be taken. They share the SM0549 message
            // and differ only in the title, which depends on whether the item is a pet.
            case ServerApiResult.ITEM_COUNT_OVER:
            case ServerApiResult.BUY_ITEM_OVER:
            case ServerApiResult.COSTUME_GIFT_ITEM:
            case ServerApiResult.PET_GIFT_ITEM:
                // アイテムを受け取れません、メッセージだす.
                {
                    // アイテム受け取れません.
                    string titleStr;

                    if (element.isPet)
                    {
                        titleStr = StringTable.GetStringTable(StringTable.TableData.SM0559);
                    }
                    else
                    {
                        titleStr = StringTable.GetStringTable(StringTable.TableData.SM0550);
                    }

                    OkWindowExec.Create
                    (
                        (bool res) =>
                        {
                            m_Result(MailMenuWindow.Result.Update);
                            Destroy(gameObject);
                        }
                        , StringTable.GetStringTable(StringTable.TableData.SM0549)
                        , titleStr
                    );
                }
                break;
            // Any other result, including NONE, shows the SM0549 message with the SM0551 title.
            default:
                // 受け取りに失敗しました.
                OkWindowExec.Create
                (
                    (bool res) =>
                    {
                        m_Result(MailMenuWindow.Result.Update);
                        Destroy(gameObject);
                    }
                    , StringTable.GetStringTable(StringTable.TableData.SM0549)
                    , StringTable.GetStringTable(StringTable.TableData.SM0551)
                );
                break;
        }

        yield return null;
    }

    /// <summary>
    /// アイテム受け取りボタンを押した後処理.
    /// </summary>
    /// <param name="component"></param>
    /// <returns></returns>
    protected override IEnumerator OnClickTask(GameObject component)
    {
        // Clicks are dispatched on the clicked object's name, and any other name is ignored.
        string i = component.name;

        if (i == "ReceiptButton")
        {
            ReceiptExec();
        }
        else if (i == "OnClickSpriteBtn")
        {
            // 削除処理を行う.
            DeleteExec();
        }
        else if (i == "AttachFrameTexture")
        {
            // Closing from the frame reports InfoUpdate for an unread mail and Back otherwise; the
            // window is destroyed in both cases.
            if (m_UnreadFlag)
            {
                m_Result(MailMenuWindow.Result.InfoUpdate);
            }
            else
            {
                m_Result(MailMenuWindow.Result.Back);
            }
            Destroy(gameObject);
        }

        yield return null;
    }
    protected override List<GameObject> GetFocusObjList()
    {
        // The receipt button is reached through its label's parent and is listed ahead of the base
        // class's focus objects.
        var focusObjs = new List<GameObject>
        {
            ReceiptButtonLabel.transform.parent.gameObject
        };

        focusObjs.AddRange(base.GetFocusObjList());

        return focusObjs;
    }

}
