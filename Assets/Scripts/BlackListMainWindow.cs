/*
 * Shows the player's blacklist ten entries per page, asks for confirmation before releasing an
 * entry on the server, and opens search or a help book. Awake sets up the fields, the optional
 * help book and the focus component. Start hooks page changes to UpdateBar and bar clicks to
 * ClickBar. Init can fetch the list again through BlackListManager, creates the bars once, jumps
 * to page 1 and refreshes the bars and focus links. ClickBar turns the back key off while its
 * dialogs and the server call run, then starts Init(true) again so the shown list matches the
 * server.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>ブラックリスト看板クラス</summary>
public class BlackListMainWindow : UiPanelControl
{
    /// <summary>１ページの最大バー表示数</summary>
    private const int PAGE_MAX_BAR = 10;

    [SerializeField]
    private UILabel m_TitleLabel = null;
    [SerializeField]
    private UILabel m_CloseButtonLabel = null;
    [SerializeField]
    private UILabel m_SearchButtonLabel = null;
    [SerializeField]
    private UILabel m_RegistNameLabel = null;
    [SerializeField]
    private UILabel m_BarNumLabel = null;

    /// <summary>ブラックリストバー格納リスト</summary>
    private List<BlackListBar>        m_BarList;
    /// <summary>ブラックリスト検索リクエスト格納</summary>
    private CompactDictionary<int, GetCharacterProfileRespons.CharacterProfileInfo> m_CharaProfile;
    /// <summary>バックキークリックトリガー格納</summary>
    private bool                       m_isBackKey;
    [SerializeField]
    private ScrollBarPanel_lambda      m_ScrollBarPanel = null;
    [SerializeField]
    private BarPageControl             m_PageCtrl = null;

    /// <summary>ヘルプ本ボタンオブジェクト</summary>
    [SerializeField]
    private GameObject                 m_helpBookButton = null;
    /// <summary>ヘルプ本情報</summary>
    private HelpBookElement            helpBookElement = null;

    private UIFocusableComponent m_FocusCom;
    private List<GameObject> focusList;
    private GameObject[] a_page_ctrl;

    /// <summary>初期化処理</summary>
    protected override void Awake()
    {
        // The main UI is hidden as this window wakes, and nothing in this class shows it again.
        UIManager.MainUIVisible = false;
        base.Awake();

        m_BarList = new List<BlackListBar>();
        m_CharaProfile = new CompactDictionary<int, GetCharacterProfileRespons.CharacterProfileInfo>();
        // The back key starts enabled; ClickBar clears it while its dialogs run and sets it again
        // at every exit.
        m_isBackKey = true;
        //招待イベントデータ検索
        ContentInviteElement? invite_evt = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.BlackListMainWindow);
        //招待イベントデータ存在チェック
        if (invite_evt.HasValue)
        {
            //招待イベントデータ取得
            ContentInviteElement evt_data = invite_evt.Value;
            //招待イベント有効チェック
            if (evt_data.isEnable)
            {
                // The help book is looked up only when invite data exists for this window and is
                // enabled; otherwise helpBookElement stays null and the button below is hidden.
                this.helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(evt_data.help_book_id); //招待イベントに格納されているヘルプ本を取得
            }
        }

        //ヘルプ本が無ければボタンを隠す
        if (this.helpBookElement == null)
        {
            m_helpBookButton.SetActive(false);
        }
        // Runs before any bars exist, so the first focus list holds only search, page controls and
        // close; Init later calls SetParts with the full list.
        SetFocus();
    }

    // Use this for initialization
    void Start()
    {
        LoadText();

        //ページ更新イベント登録
        m_PageCtrl.UpdateFunc = (page) =>
        {
            UpdateBar();
        };

        // Runs the click as a coroutine so ClickBar can wait frame by frame for its dialogs and
        // the server reply.
        m_ScrollBarPanel.BarClickFunc = (GameObject barObject) => StartCoroutine(ClickBar(barObject));
    }

    ///<summary>テキスト文言適用</summary>
    void LoadText()
    {
        BlackListManager bl_manager = BlackListManager.inst;
        m_TitleLabel.text        = StringTable.GetStringTable(StringTable.TableData.BLACKLIST_WINDOW_TITLE);
        m_CloseButtonLabel.text  = StringTable.GetStringTable(StringTable.TableData.BLACKLIST_CLOSE_BUTTON_LABEL);
        m_SearchButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BLACKLIST_SEARCH_BUTTON_LABEL);
        m_RegistNameLabel.text   = StringTable.GetStringTable(StringTable.TableData.BLACKLIST_REGIST_LIST_TITLE);
    }

    /// <summary>ブラックリストを取得して表示を更新する</summary>
    /// <param name="isInit">ブラックリストを取得し直すか</param>
    public IEnumerator Init(bool isInit)
    {
        if (isInit)
        {
            // Waits for the server fetch to finish so SetInfo reads the new BlackList length.
            yield return BlackListManager.GetBlackListInfo();

            SetInfo();

            //バーが未作成なら作成する
            if (m_BarList.Count == 0)
            {
                // Bars are built only once; later refreshes reuse the same PAGE_MAX_BAR bars and
                // only change their contents.
                Createbar();
            }
        }

        //先頭ページへ
        m_PageCtrl.NowPage = 1;
        //バー更新
        UpdateBar();

        //フォーカスセット
        m_FocusCom.SetParts(GetFocusObjList(), true);
        //ボタンリンク
        update_button_link();
    }

    /// <summary>ブラックリストバーの作成</summary>
    private void Createbar()
    {
        // Builds PAGE_MAX_BAR bars from the prefab path. The first callback runs per bar and sets
        // its local Z to 0. The second callback returns the whole list, which replaces m_BarList.
        m_ScrollBarPanel.CreateAndSetBar<BlackListBar>(
            (bar, index) =>
            {
                bar.transform.SetLocalPosZ(0.0f);
            },
            (barList) =>
            {
                m_BarList = barList;
            },
            PAGE_MAX_BAR,
            GameConstants.BLACKLIST_BAR_PATH
        );
    }

    /// <summary>情報をセットし直す</summary>
    private void SetInfo()
    {
        //現在の登録数を格納
        m_BarNumLabel.text        = System.String.Format(StringTable.GetStringTable(StringTable.TableData.BLACKLIST_REGIST_NUM_LABEL), BlackListManager.BlackList.Length, BlackListManager.inst.BlackListMax);
        //ページコントローラー更新
        m_PageCtrl.CalcMaxPage(BlackListManager.BlackList.Length, PAGE_MAX_BAR);
    }

    /// <summary>ブラックリストバーの情報更新</summary>
    private void UpdateBar()
    {
        //ブラックリストが0件なら先頭バーにだけ未登録表示をする
        if (BlackListManager.BlackList.Length == 0)
        {
            // With no entries, bar 0 shows the "not registered" text, every other bar is hidden,
            // and MaxPage is forced to 1.
            for (int i = 0; i < m_BarList.Count; i++)
            {
                if (i == 0)
                {
                    CommonUtilBase.SetActiveRecursively(m_BarList[i].gameObject, true);
                    m_BarList[i].SetNotPlayerInfo(StringTable.GetStringTable(StringTable.TableData.BLACKLIST_BAR_NO_EXISTENCE));
                }
                else
                {
                    CommonUtilBase.SetActiveRecursively(m_BarList[i].gameObject, false);
                }
            }
            m_PageCtrl.MaxPage = 1;
            return;
        }

        //表示するオブジェクトのインデックスと表示するブラックリストのインデックス
        int idx = 0;
        // Index of the first entry on the current page: with NowPageAsIdx 2 the bars show
        // BlackList[20] onward. A negative result is clamped to 0 below.
        int barListIdx = m_PageCtrl.NowPageAsIdx * PAGE_MAX_BAR;
        BlackListElement elem = new BlackListElement();

        if (0 > barListIdx)
        {
            barListIdx = 0;
        }

        //バーリストの中身を表示部分だけ操作
        while (idx < m_BarList.Count)
        {
            //表示するブラックリストが無いバーは隠す
            if (barListIdx >= BlackListManager.BlackList.Length)
            {
                // Bars past the end of the list are hidden: with 23 entries on the third page,
                // entries 20 to 22 fill bars 0 to 2 and bars 3 to 9 are hidden.
                CommonUtilBase.SetActiveRecursively(m_BarList[idx].gameObject, false);
                idx++;
                continue;
            }
            CommonUtilBase.SetActiveRecursively(m_BarList[idx].gameObject, true);

            //ブラックリスト取得
            elem = BlackListManager.BlackList[barListIdx];

            //名前が登録されていたら名前を格納
            m_BarList[idx].PlayerName = elem.name;
            //キャラクター番号を格納
            m_BarList[idx].PlayerNo = elem.charactor_no;
            //レベルが登録されていたらレベルを格納
            if (elem.level.HasValue)
            {
                // A missing level is stored as 0, and the bar's own Level value is what
                // SetPlayerInfo receives below.
                m_BarList[idx].Level = elem.level.Value;
            }
            else
            {
                m_BarList[idx].Level = 0;
            }
            //職が登録されていたら職を格納
            string jobName = string.Empty;
            // With no job number, JobNo is 0 and jobName stays empty.
            if (elem.job_no.HasValue)
            {
                m_BarList[idx].JobNo = elem.job_no.Value;
                //ブラックリストに登録された主人公の職名を取得
                jobName = GlobalResources.GLOBAL_RESOURCES.jobData.GetFullName(elem.job_no.Value);
            }
            else
            {
                m_BarList[idx].JobNo = 0;
            }
            //受け取った情報を格納
            m_BarList[idx].SetPlayerInfo(elem.name, m_BarList[idx].Level, jobName, elem.charactor_no);

            //オブジェクトのインデックスとブラックリストのインデックスを増やす
            barListIdx++;
            idx++;
        }

        // Once all bars are filled, the scroll position is reset and the focus parts are replaced
        // with the current list.
        m_ScrollBarPanel.ScrollReset();
        m_FocusCom.SetParts(GetFocusObjList(), false);

        //更新されたのでリンクをし直す
        update_button_link();
    }

    /// <summary>子コンポーネントのクリック時処理</summary>
    /// <param name="component">クリックされたコンポーネント</param>
    public override void OnChildClick(GameObject component)
    {
        string objName = component.name;

        if (null != objName)
        {
            // Buttons are matched by GameObject name; the close button is recognised by the name
            // of its label's parent.
            if (objName == "Btn_ButtonSearch")
            {
                BlackListManager.inst.ChangeSearch(true);
            }
            else if (objName == m_CloseButtonLabel.transform.parent.name)
            {
                BlackListManager.inst.AllClose();
            }
            else if (objName == "HelpBookBtn")
            {
                OnClickHelpBook();
            }
        }
    }

    /// <summary>ヘルプ本ボタンを押した</summary>
    private void OnClickHelpBook()
    {
        // ヘルプ本未取得なら抜ける
        if (this.helpBookElement == null)
        {
            return;
        }

        // This window stays hidden while help content is shown; the callback activates it again
        // when that content finishes.
        this.gameObject.SetActive(false);
        HelpContentExec result = HelpContentExec.Create((res) => { this.gameObject.SetActive(true); }, this.helpBookElement);
    }

    public override void OnBackKey()
    {
        if (m_isBackKey)
        {
            // Ignored while ClickBar has the back key disabled.
            BlackListManager.inst.AllClose();
        }
    }

    /// <summary>バークリック</summary>
    /// <param name="component">クリックされたコンポーネント</param>
    private IEnumerator ClickBar(GameObject component)
    {
        //処理中はバックキーを無効にする
        m_isBackKey = false;

        BlackListBar barScript = component.GetComponent<BlackListBar>();
        // A bar with PlayerNo 0 has no character to release, so the click ends at once with the
        // back key enabled again.
        if (barScript.PlayerNo == 0)
        {
            m_isBackKey = true;
            yield break;
        }

        // The dialog is polled every frame until it deactivates itself.
        GameObject ynObj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.YES_NO_WINDOW_PATH);
        var ynWindow = ynObj.AddComponent<YesNoWindow>();
        ynWindow.SetModal();
        ynWindow.SetText(
                            StringTable.GetStringTable(StringTable.TableData.BLACKLIST_RELEAS_SELECT_TITLE),
                            string.Format(StringTable.GetStringTable(StringTable.TableData.BLACKLIST_RELEAS_SELECT_TEXT), barScript.PlayerName)
                        );
        ynWindow.SetButtonText(
                                    StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_CLOSE_BTN_TXT),
                                    StringTable.GetStringTable(StringTable.TableData.ACTION_TABLE_YES)
                              );
        //選択されるまで待つ
        while (ynObj.activeSelf)
        {
            yield return null;
        }

        // The result is read before DestroyImmediate removes the window and its component.
        bool result = ynWindow.m_result;
        DestroyImmediate(ynObj);

        if (result)
        {
            ServerApiResult apiResult = ServerApiResult.SERVER_RESULT_SUCCESS;
            CommonUtilBase.CreateConnectDialog();
            // apiResult starts as success and is overwritten by the callback when the call
            // finishes.
            yield return CommonApi.BlackListChangeStart(r => apiResult = r, barScript.PlayerNo, false);

            // The local OPCManager registration is cleared whatever the server returned.
            OPCManager.inst.BlackListRegist(barScript.PlayerNo, false);
            CommonUtilBase.DeleteConnectDialog();

            // An invalid-character result shows an error dialog and then fetches the list again. A
            // success shows a confirmation and also fetches again. Any other result shows nothing
            // and leaves the list as it is.
            if (apiResult == ServerApiResult.SERVER_ERROR_INVALID_CHARACTOR)
            {
                GameObject errorObj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.CONNECT_WINDOW_PATH);
                var errorWindow = errorObj.AddComponent<OKWindow>();
                errorWindow.SetModal();
                errorWindow.SetText(
                            StringTable.GetStringTable(StringTable.TableData.BLACKLIST_RELEASE_ERROR),
                            StringTable.GetStringTable(StringTable.TableData.BLACKLIST_RELEASE_ERROR_TEXT)
                            );
                // Same wait pattern as the yes/no dialog: poll until the window deactivates, then
                // destroy it.
                while (errorObj.activeSelf)
                {
                    yield return null;
                }
                DestroyImmediate(errorObj);

                //ブラックリストを取得し直す
                StartCoroutine(Init(true));
            }
            else if (apiResult == ServerApiResult.SERVER_RESULT_SUCCESS)
            {
                GameObject msgWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.CONNECT_WINDOW_PATH);
                var msg = msgWindow.AddComponent<OKWindow>();
                msg.SetModal();
                msg.SetText(
                            StringTable.GetStringTable(StringTable.TableData.BLACKLIST_RELEASE),
                            StringTable.GetStringTable(StringTable.TableData.BLACKLIST_RELEASE_TEXT)
                            );
                // Init(true) after this dialog runs as its own coroutine, so ClickBar restores the
                // back key without waiting for the fetch.
                while (msgWindow.activeSelf)
                {
                    yield return null;
                }
                DestroyImmediate(msgWindow);

                //ブラックリストを取得し直す
                StartCoroutine(Init(true));
            }
        }

        //フラグを元に戻す
        m_isBackKey = true;
    }

    /// <summary>フォーカスのセット</summary>
    private void SetFocus()
    {
        // The focus order follows GetFocusObjList: search, bars, page controls, close. Cancel
        // sends focus to the close button's GameObject.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.CANCEL, this.gameObject);

        //左右の移動をしない設定
        m_FocusCom.disableDefaultLRMove = true;

        //キャンセル押下時に移動したい先を指定
        m_FocusCom.SetCancelButtonChange(m_CloseButtonLabel.transform.parent.gameObject);
    }

    /// <summary>フォーカスの上限、下限部分のみリンクし直す</summary>
    private void update_button_link()
    {
        // SetFocus has not run yet, so there is nothing to link.
        if (null == m_FocusCom)
        {
            return;
        }
        // Clears the old links before the top and end bars are found again, because the number of
        // visible bars changes from page to page.
        m_FocusCom.ResetItemLinkElem();

        GameObject topBar = null, endBar = null;
        //バーリストの先頭と末尾を取得する
        UIFocusableItemLinkUtility.FindBarListTopEndObject(m_BarList, ref topBar, ref endBar);

        GameObject closeGameObject = m_CloseButtonLabel.transform.parent.gameObject;

        // ページコントロールオブジェクトにフォーカスオブジェクトリンクを設定
        UIFocusableItemLinkUtility.FormatPageCtrl(m_FocusCom, endBar, closeGameObject, a_page_ctrl);
    }

    /// <summary>フォーカスリストの取得</summary>
    /// <return>フォーカスリスト</return>
    private List<GameObject> GetFocusObjList()
    {
        // This local list shadows the focusList field, which is left unchanged.
        List<GameObject> focusList = new List<GameObject>();

        // 検索ボタンオブジェクト格納
        focusList.Add(m_SearchButtonLabel.transform.parent.gameObject);

        // バーオブジェクト格納
        foreach (BlackListBar bl_bar in m_BarList)
        {
            focusList.Add(bl_bar.gameObject);
        }

        // ページコントロールオブジェクトにフォーカスオブジェクトリンクを設定
        List<GameObject> pageCtrlObj = m_PageCtrl.GetFocusObjList();
        focusList.AddRange(pageCtrlObj);
        // Side effect: the page-control objects are cached here for update_button_link.
        a_page_ctrl = pageCtrlObj.ToArray();

        // 閉じるボタンオブジェクト格納
        focusList.Add(m_CloseButtonLabel.transform.parent.gameObject);

        return focusList;
    }
}
