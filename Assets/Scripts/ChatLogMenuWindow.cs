/*
 * Shows a popup menu for one chat-log entry, with profile, friend request, blacklist, report and
 * close buttons. Start fills the button labels from the string table and adds a UiComponentControl
 * pointing back at this panel to each button's parent, so clicks arrive in OnChildClick keyed on
 * the clicked object's name. Init stores the character number, player name, message and close
 * callback that the click handlers read later, sets the title and builds the up/down focus list.
 * The profile and friend flows hide m_Root while their own UI is open and show it again from their
 * callbacks. The blacklist and report flows spawn a prefab and poll until it is destroyed.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// チャットログメニューウィンドウ.
/// </summary>
public class ChatLogMenuWindow : UiPanelControl
{
    /// <summary>タイトルラベル</summary>
    [SerializeField] private UILabel m_TitleLabel = null;

    /// <summary>プロフィールラベル</summary>
    [SerializeField] private UILabel m_ProfileLabel = null;
    
    /// <summary>フレンド申請ボタンのラベル</summary>
    [SerializeField] private UILabel m_FriendButtonLabel = null;

    /// <summary>ブラックリストボタンのラベル</summary>
    [SerializeField] private UILabel m_BlackListButtonLabel = null;

    /// <summary>不適切な発言報告ボタンのラベル</summary>
    [SerializeField] private UILabel m_ReportButtonLabel = null;

    /// <summary>閉じるボタンのラベル</summary>
    [SerializeField] private UILabel m_CloseButtonLabel = null;

    /// <summary>ルート</summary>
    [SerializeField] private GameObject m_Root = null;
    
    /// <summary>報告用メッセージ</summary>
    private string m_Msg = null;

    /// <summary>プレイヤー名</summary>
    private string m_Name = null;

    /// <summary>検索キャラのキャラ番号</summary>
    private int m_CharaNo = 0;

    /// <summary>チャットログ詳細ウィンドウ</summary>
    private GameObject m_DetailChatWindowObj = null;

    /// <summary>コールバック</summary>
    private Action m_callback = null;
    
    //---------------------------------------
    
    /// <summary>
    /// 開始時に呼ばれる処理.
    /// </summary>
    private void Start()
    {
        // テキスト設定
        SetText();

        // フレンドボタンにコンポーネント追加
        m_FriendButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        
        // ブラックリストボタンにコンポーネント追加
        m_BlackListButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		
        // 不適切な発言だボタンにコンポーネント追加
        m_ReportButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		
        // 閉じるボタンにコンポーネント追加
        m_CloseButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        
        
        // プロフィールボタンにコンポーネント追加
        m_ProfileLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
    }

    /// <summary>
    /// テキスト設定.
    /// </summary>
    private void SetText()
    {
        // フレンドボタン
        m_FriendButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.FRIENDLDIST_MENU_1);
        
        // 閉じるボタン
        m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.FRIENDLDIST_MENU_6);
        
        // ブラックリストボタン
        m_BlackListButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.FRIENDLDIST_MENU_4);

        // 通報ボタン
        m_ReportButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.FRIENDLDIST_MENU_5);

        // プロフィール確認ボタン
        m_ProfileLabel.text = StringTable.GetStringTable(StringTable.TableData.MATCHING_14);
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public void Init(int charNo, string playerName, string msg, Action callback)
    {
        // タイトル文字列
        m_TitleLabel.text = string.Format(LocalizationCommonTextResources.GetTitleScroll(FriendManager.inst.isScrollTitle),playerName);

        // WvWサーバ・スポーツサーバならフレンド・ブラックリストボタンを無効化
        if (GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo) || GameConstants.IsSportServer(ServerInfo.currentServerInfo.worldNo))
        {
            // メモボタンの空オブジェクトが存在するか確認
            Transform memoObj = m_FriendButtonLabel.transform.parent.Find("emptyObj");

            // 空オブジェクトが存在していたらグレー表示
            if (memoObj != null)
            {
                // The grey sprite and the disabled friend collider are applied only when the
                // friend button has an "emptyObj" child.
                memoObj.GetComponent<UISlicedSprite>().color = Color.gray;

                // メモボタンの当たり判定を殺す
                m_FriendButtonLabel.transform.parent.GetComponent<Collider>().enabled = false;
                m_FriendButtonLabel.color = Color.gray;

                // ブラックリストボタンの空オブジェクトが存在するか確認
                Transform blackObj = m_BlackListButtonLabel.transform.parent.Find("emptyObj");
                // Because this check is nested, the blacklist sprite is greyed only when both
                // buttons have an "emptyObj" child. The blacklist collider and label below are
                // disabled on these servers either way.
                if (blackObj != null)
                {
                    blackObj.GetComponent<UISlicedSprite>().color = Color.gray;
                }
            }

            // ブラックリストボタンの当たり判定を殺す
            m_BlackListButtonLabel.transform.parent.GetComponent<Collider>().enabled = false;
            m_BlackListButtonLabel.color = Color.gray;
        }

        // 引数保存
        m_CharaNo = charNo;
        // m_CharaNo is used by all four action buttons, m_Name by the friend, blacklist and report
        // flows, and m_Msg only by the report flow.
        m_Name = playerName;
        m_Msg = msg;
        // The callback runs only from ClickCloseButton, right after the window is scheduled for
        // destruction.
        m_callback = callback;

        // フォーカス設定
        SetFocus();
    }

    /// <summary>
    /// ボタン押下時に.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        // 文言取得
        string name = component.name;

        // The clicked object is the button (each label's parent), so its name must equal one of
        // these constants. Any other name is ignored.
        switch (name)
        {
            // 詳細見るボタン
            case Module.ModuleCommonText.LOC_COMMON_NAME_PROFILE_BUTTON:
                StartCoroutine(ClickProfileButton());
                break;

            // フレンド申請ボタン
            case Module.ModuleCommonText.LOC_COMMON_NAME_FRIEMD_REQUEST_BUTTON:
                StartCoroutine(ClickFriendButton());
                break;

            // ブラックリストボタン
            case Module.ModuleCommonText.LOC_COMMON_NAME_BLACKLIST_REQUEST_BUTTON:
                StartCoroutine(ClickBlackListButton());
                break;

            // 不適切な発言を報告するボタン
            case Module.ModuleCommonText.LOC_COMMON_NAME_REPORT_REQUEST_BUTTON:
                StartCoroutine(ClickReportButton());
                break;

            // Closing runs directly rather than as a coroutine, because nothing needs to be waited
            // for.
            case Module.ModuleCommonText.LOC_COMMON_NAME_CLOSE_BUTTON:
                ClickCloseButton();
                break;
            default: break;
        }
    }

    /// <summary>
    /// バックキーが押下されたら.
    /// </summary>
    public override void OnBackKey()
    {
        // 閉じるボタンを押したのと同じようにする
        ClickCloseButton();
    }

    /// <summary>
    /// プロフィール確認ボタンがおされたら
    /// </summary>
    /// <returns></returns>
    IEnumerator ClickProfileButton()
    {
        // While m_Root is hidden, activeInHierarchy is false, so the close button and back key are
        // ignored until the profile window's close delegate shows it again.
        m_Root.SetActive(false);

        // プロフィールウィンドウが閉じられたら表示を戻すコールバック
        System.Action<FriendManager.Result> profileCloseDelegate = res =>
        {
            m_Root.SetActive(true);
        };

        // The friend list is scanned for an entry whose inCharaNo matches. For example, if the
        // second of three entries matches, the profile opens with info[1] and the loop stops. If
        // there is no match, or the list is empty, the profile opens from the character number
        // alone.
        yield return CommonApi.ListingFriend(info =>
        {
            if (info.Length > 0)
            {
                bool isFriend = false;

                for (int i = 0; i < info.Length; i++)
                {
                    if (info[i].inCharaNo == m_CharaNo)
                    {
                        FriendProfileExec.Create(profileCloseDelegate, info[i]);
                        isFriend = true;
                        break;
                    }
                }
                //フレンドで無い情報
                if (isFriend == false)
                    FriendProfileExec.Create(profileCloseDelegate, m_CharaNo);
            }
            //検索キャラが見つからなかった時
            else
                FriendProfileExec.Create(profileCloseDelegate, m_CharaNo);

        }, true);
    }

    /// <summary>
    /// フレンドボタンが押されたら.
    /// </summary>
    IEnumerator ClickFriendButton()
    {
            m_Root.SetActive(false);

            // The input dialog runs as a coroutine on NetManager, and this coroutine waits for it.
            // The string arguments supply the dialog's title, a body formatted with the target's
            // name, and further prompt text.
            yield return NetManager.inst.StartCoroutine(FriendManager.InputApplyMessage((res, msg) =>
            {
                //申請テキスト取得
                string applyMsg = "";
                // res is true when the player confirmed. The typed text then has invalid
                // characters replaced before it is sent with the request.
                if (res == true)
                {
                    //不正な文字を置換
                    applyMsg = CommonUtilBase.ReplaceInvalidChars(msg);
                    
                    FriendManager.m_inst.FriendApplyTask(m_CharaNo, m_Name, applyMsg, () =>
                    {
                        // When the request is sent, the menu is shown again only after the apply
                        // task reports completion. On cancel it is restored immediately.
                        m_Root.SetActive(true);
                    });
                }
                else
                {
                    m_Root.SetActive(true);
                }
            }
            , StringTable.GetStringTable(StringTable.TableData.FRIENDLDIST_MENU_1)
            , string.Format(StringTable.GetStringTable(StringTable.TableData.FRIENDLDIST_MENU_8), m_Name)
            , StringTable.GetStringTable(StringTable.TableData.FRIENDLDIST_MENU_10) + Module.ModuleCommonText.LOC_COMMON_KEYWORD_END
            , StringTable.GetStringTable(StringTable.TableData.FRIENDLDIST_MENU_12)));
    }

    /// <summary>
    /// ブラックリストボタンが押されたら.
    /// </summary>
    IEnumerator ClickBlackListButton()
    {
        // ブラックリストに登録するUI生成
        GameObject blackListObject = Instantiate(Resources.Load(BlackListManager.ASSET_PATH_BLACKLIST)) as GameObject;

        // This window's GameObject is passed to the blacklist UI, which opens for the stored
        // character number and name.
        blackListObject.GetComponent<BlackListManager>().OpenRegist(m_CharaNo, m_Name, gameObject);

        // UIが閉じられるまで待つ
        while (blackListObject != null)
        {
            // A destroyed Unity object compares equal to null, so this loop resumes once per frame
            // until the spawned UI has been destroyed.
            yield return null;
        }
    }

    /// <summary>
    /// 報告ボタンがおされたら
    /// </summary>
    IEnumerator ClickReportButton()
    {
        // 報告用のUI生成
        GameObject reportObject = Instantiate(Resources.Load(BlackListManager.ASSET_PATH_REPORT)) as GameObject;

        // The report UI also receives m_Msg, the chat message being reported, in addition to the
        // number and name.
        reportObject.GetComponent<BlackListManager>().OpenReport(m_CharaNo, m_Msg, m_Name, gameObject);

        // UIが閉じられるまで待つ
        while (reportObject != null)
        {
            yield return null;
        }
    }

    /// <summary>
    /// 閉じるボタンがおされたら
    /// </summary>
    void ClickCloseButton()
    {
        // This guard makes closing a no-op while a sub-flow has hidden m_Root.
        if (m_Root.activeInHierarchy)
        {
            // Destroy is deferred until the end of the frame, so the callback below still runs on
            // this live component.
            Destroy(this.gameObject);

            if (m_callback != null)
                m_callback();
        }
    }

    /// <summary>
    /// フォーカス設定
    /// </summary>
    void SetFocus()
    {
        // The list order becomes the up/down navigation order. All five buttons are included, even
        // when Init has disabled the friend or blacklist colliders.
        UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.UpDown, gameObject);
    }

    /// <summary>
    /// フォーカスリスト取得
    /// </summary>
    System.Collections.Generic.List<GameObject> GetFocusObjList()
    {
        System.Collections.Generic.List<GameObject> fList = new System.Collections.Generic.List<GameObject>();

        fList.Add(m_ProfileLabel.transform.parent.gameObject);
        fList.Add(m_FriendButtonLabel.transform.parent.gameObject);
        fList.Add(m_BlackListButtonLabel.transform.parent.gameObject);
        fList.Add(m_ReportButtonLabel.transform.parent.gameObject);

        fList.Add(m_CloseButtonLabel.transform.parent.gameObject);

        return fList;
    }
}
