/*
 * Shows a list of channels for one field, either at title login or while in game, and logs in to,
 * or switches to, the chosen channel. In world-select setups it also lets the player switch
 * between the international world and their origin world, rewriting the current server info before
 * reloading the bars. Start picks the path by IsInGame, loads channel traffic through
 * CommonApi.GetMobfieldInfoStart, builds the bars with CreateBar, and only then builds keyboard
 * focus, so focus includes the bars. m_NowSelectBar, m_BarList and m_isAllFull are shared by the
 * loaders, the click handlers and the login coroutines. The last chosen world and channel are kept
 * in PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChannelSelectWindow : UiPanelControl
{
    [SerializeField]
    GameObject m_LoginButton;
    [SerializeField]
    GameObject m_CancelButton;
    [SerializeField]
    GameObject m_TitleLabel;
    [SerializeField]
    UILabel m_TitleLabelCom;
    [SerializeField]
    UILabel m_MsgLabel;
    [SerializeField]
    UILabel m_LoginButtonLabelCom;
    [SerializeField]
    UILabel m_BackButtonLabel;
    [SerializeField]
    UILabel m_InternationalLabel;
    [SerializeField]
    UILabel m_OriginLabel;
    [SerializeField]
    UILabel m_LeftTitleLabel;
    /// <summary>
    /// Found in Awake as the "Check" child next to each world label, and tinted green for the
    /// selected world and white for the other.
    /// </summary>
    UISprite m_InternationalButtonSprite;
    UISprite m_OriginButtonSprite;
    /// <summary>
    /// Currently highlighted bar; CreateBar sets it to the first bar, and the click handlers and
    /// login coroutines read its ChannelNo and Traffic.
    /// </summary>
    ChannelSelectBar m_NowSelectBar;
    List<ChannelSelectBar> m_BarList;
    /// <summary>
    /// Cleared during TitleLogin so the back key can't close the window mid-login.
    /// </summary>
    bool m_isBackKey;
    /// <summary>
    /// True when the last title-side fetch found no channel at or below CONGESTION_PAR; it hides
    /// the login button and lets TitleLogin skip its per-channel full check.
    /// </summary>
    bool m_isAllFull = false;
    ChrListResponsePacket.LoginCharacterInfo m_CharaInfo;
    PlayerInfo m_Info;
    bool m_isInGame = false;
    /// <summary>
    /// Mirrors the inverse of the flag last passed to ButtonOnOff.
    /// </summary>
    bool m_isColStop = false;
    /// <summary>
    /// World whose channels are shown; starts as the international group and is replaced by the
    /// saved world, a button click or the forced-international setting.
    /// </summary>
    int m_NowServerGroupNo;
    UIFocusableComponent m_FocusCom;

    [SerializeField]
    ScrollBarPanel_lambda m_ScrollBarPanel;

    [SerializeField]
    GameObject m_helpBookButton;
    HelpBookElement helpBookElement;

    public enum WindowMode
    {
        NORMAL,
        WORLD_SELECT
    }
    public WindowMode windowMode { get; set; }
    readonly string OriginalSpriteName = "com_btn_37_2";
    readonly Color OriginalColor = new Color32(255, 255, 255, 255);
    readonly string SelectSpriteName = "com_btn_37_1";
    readonly Color SelectColor = new Color32(84, 255, 0, 80);

    public const string WORLD_SAVE_KEY = "ChannelSelectUI_LastLoginWorld";
    public const string lastLoginWorldSaveKey = "ChannelSelectUI_LastLoginChannel";
    public const string returnServerNoSaveKey = "ChannelSelectUI_OriginReturnServerNo";
    /// <summary>
    /// Traffic bands used by GetTrafficStr: up to 30 is green, 31 to 50 and 51 to 99 are yellow
    /// with different texts, and 100 or more is red.
    /// </summary>
    const int COMFORTABLE_PAR = 30;
    const int NORMAL_PAR = 50;
    const int CONGESTION_PAR = 99;

    /// <summary>
    /// Develop builds use group 1 and public builds 140, matching the two constants used by
    /// IsInternationalServer.
    /// </summary>
    public static int interNationalServerNo
    {
        get {
            if (GameSystemBase.isDevelopServer) { return 1; }
            return 140; // 公開サーバー
        }
    }

    const int DEVELOP_INTERNATIONAL_SERVER_NO = 1;
    const int PUBLIC_INTERNATIONAL_SERVER_NO = 140;

    /// <summary>
    /// ワールドを選択できる画面か？
    /// </summary>
    /// <remarks>
    /// 起動時に複数のチャンネル選択用サーバー番号から取得する
    /// </remarks>
    public static bool isWorldSelect
    {
        get {
            // True when the origin group equals any entry of the configured world-select groups.
            foreach( var serverGroupNo in GameConstants.WorldSelectServerGroups )
            {
                if( NetManager.originServerGroupNo == serverGroupNo )
                    return true;
            }
            return false;
        }
    }

    public bool IsInGame
    {
        get
        {
            return m_isInGame;
        }
        set
        {
            m_isInGame = value;
            // The help book button is shown only in game; Awake also hides it when no help entry
            // is configured.
            m_helpBookButton.SetActive(value);
        }
    }

    public ChrListResponsePacket.LoginCharacterInfo CharaInfo
    {
        get
        {
            return m_CharaInfo;
        }
        set
        {
            m_CharaInfo = value;
        }
    }

    public PlayerInfo PlayerInfo
    {
        get
        {
            return m_Info;
        }
        set
        {
            m_Info = value;
        }
    }

    protected override void Awake()
	{
		base.Awake();
        if (m_InternationalLabel != null)
        {
            // Assumes each world label sits under a button object that has a child named "Check".
            m_InternationalButtonSprite = m_InternationalLabel.transform.parent.Find("Check").GetComponent<UISprite>();
        }
        if (m_OriginLabel != null)
        {
            m_OriginButtonSprite = m_OriginLabel.transform.parent.Find("Check").GetComponent<UISprite>();
        }
        m_NowSelectBar = null;
        m_BarList = new List<ChannelSelectBar>();
        windowMode = WindowMode.NORMAL;
        m_isBackKey = true;
        m_isAllFull = false;
        m_isColStop = false;
        // Default world before TitleGetChannelInfo reads the saved choice.
        m_NowServerGroupNo = interNationalServerNo;

        // Bar clicks come from the scroll panel, not from OnChildClick.
        m_ScrollBarPanel.BarClickFunc = (GameObject barObject) => { ClickChannelBar(barObject); };

        var OptionalContents = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.ChannelSelectWindow);
        if (OptionalContents.HasValue && OptionalContents.Value.isEnable)
        {
            // Help book entry is looked up only when the invite data for this window exists and is
            // enabled.
            helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(OptionalContents.Value.help_book_id);
        }
        if (helpBookElement == null)
        {
            m_helpBookButton.SetActive(false);
        }
	}

    public static ChannelSelectWindow CreateFromTitle()
    {
        ChannelSelectWindow window = null;
        // Both branches load the same prefab; only windowMode differs.
        if (isWorldSelect)
        {
            window = CommonApiBase.CreateUi("UI/WindowPrefab", "ChannelSelectWindow").GetComponent<ChannelSelectWindow>();
            window.windowMode = WindowMode.WORLD_SELECT;
        }
        else
        {
            window = CommonApiBase.CreateUi("UI/WindowPrefab", "ChannelSelectWindow").GetComponent<ChannelSelectWindow>();
            window.windowMode = WindowMode.NORMAL;
        }

        return window;
    }

    void SetTextLabel()
    {
        // NORMAL sets the message label, WORLD_SELECT sets the world button labels instead; both
        // then fall through to the login and back labels.
        if (windowMode == WindowMode.NORMAL)
        {
            m_TitleLabelCom.text = StringTable.GetStringTable(StringTable.TableData.ChannelSelectTitle);
            m_MsgLabel.text = StringTable.GetStringTable(StringTable.TableData.ChannelSelectMsg);
        }
        else if (windowMode == WindowMode.WORLD_SELECT)
        {
            m_TitleLabelCom.text = string.Format("{0}{1}", StringTable.GetStringTable(StringTable.TableData.ChannelSelectTitle), StringTable.GetStringTable(StringTable.TableData.ChannelSelectTitleOrigin));
            m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.ChannelSelectTitleWorldLeft);
            m_InternationalLabel.text = StringTable.GetStringTable(StringTable.TableData.ChannelSelectTitleInternational);
            m_OriginLabel.text = StringTable.GetStringTable(StringTable.TableData.ChannelSelectTitleOrigin);
        }
        else
        {
            return;
        }

        m_LoginButtonLabelCom.text = StringTable.GetStringTable(StringTable.TableData.ChannelSelectLogin);
        m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ChannelSelectBack);
    }

    IEnumerator Start()
	{
        SetTextLabel();
        m_NowSelectBar = null;

        // The login button stays hidden on both paths until the channel list has loaded and a
        // usable bar is selected.
        if (m_isInGame)
        {
            NetManager.inst.isTitleLogin = false;
            CommonUtilBase.SetActiveRecursively(m_LoginButton, false);

            yield return StartCoroutine(InGameGetChannelInfo());
        }
        else
        {
            // The back button is hidden on the title path until TitleGetChannelInfo finishes and
            // shows it again.
            CommonUtilBase.SetActiveRecursively(m_BackButtonLabel.transform.parent.gameObject, false);
            NetManager.inst.isTitleLogin = true;
            NetManager.inst.MailWaitCheck = false;
            CommonUtilBase.SetActiveRecursively(m_LoginButton, false);

            // Without world select there is only one world, so the origin button is hidden.
            if (!isWorldSelect)
            {
                m_OriginLabel.transform.parent.gameObject.SetActive(false);
            }

            yield return StartCoroutine(TitleGetChannelInfo(true));
        }

        // Focus is built after the bars exist, because GetFocusObjList reads m_BarList.
        SetFocus();
	}

	void SetFocus()
    {
        // フォーカス対象のコマンド情報一覧を改めて構築
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray() , UIFocusableComponent.OperationMode.VERTICAL, this.gameObject);

        // Submitting a bar moves focus to the login button; in game that happens only when the bar
        // is not the channel the player is already on.
        m_FocusCom.onSubmitKeyAction = (GameObject submittedObject) => {
            if (submittedObject != null)
            {
                if( submittedObject.name == "ChannelSelectBar" )
                {
                    if( !IsInGame )
                    {
                        m_FocusCom.SelectObject( m_LoginButton, false );
                    }
                    else
                    {
                        ChannelSelectBar bar = submittedObject.GetComponent<ChannelSelectBar>();
                        if( bar != null && bar.ChannelNo != NetManager.inst.channelNo )
                        {
                            m_FocusCom.SelectObject( m_LoginButton, false );
                        }
                    }
                }
            }
        };

        m_FocusCom.onCancelKeyAction = () => {
            m_FocusCom.SelectObject( m_CancelButton, false );
        };
    }

    /// <summary>
    /// フォーカス情報を更新
    /// </summary>
    void UpdateFocus()
    {
        // Called after a world switch, since the bars have been rebuilt and the old ones are gone
        // from the list.
        if( m_FocusCom != null )
        {
            m_FocusCom.SetParts( GetFocusObjList(), false );
        }
    }

    /// <summary>
    /// フォーカス情報を取得
    /// </summary>
    /// <returns></returns>
    List<GameObject> GetFocusObjList()
    {
        List<GameObject> objList = new List<GameObject>();

        // The list order is the vertical navigation order: NORMAL gives bars, login, cancel;
        // WORLD_SELECT gives the two world buttons and cancel first, then bars, then login.
        if( windowMode == WindowMode.NORMAL )
        {
            foreach (var bar in m_BarList)
            {
                objList.Add( bar.gameObject );
            }

            objList.Add( m_LoginButton );
            objList.Add ( m_CancelButton );
        }
        else if( windowMode == WindowMode.WORLD_SELECT )
        {
            objList.Add( m_InternationalButtonSprite.transform.parent.gameObject );
            if( m_OriginButtonSprite != null )
            {
                objList.Add( m_OriginButtonSprite.transform.parent.gameObject );
            }
            objList.Add( m_CancelButton );

            foreach (var bar in m_BarList)
            {
                objList.Add( bar.gameObject );
            }

            objList.Add( m_LoginButton );
        }

        return objList;
    }

    string GetTrafficStr( int percent )
    {

            string str = string.Empty;

            // Example: 30 gives the green Traffic00 text, 45 the yellow Traffic01, 99 the yellow
            // Traffic02 and 100 the red Traffic03.
            if ( COMFORTABLE_PAR < percent && percent <= NORMAL_PAR ){
                str = "<color=#ffff00>" + StringTable.GetStringTable(StringTable.TableData.ChannelSelectTraffic01) + "</color>";
            }else if ( NORMAL_PAR < percent && percent <= CONGESTION_PAR ) {
                str = "<color=#ffff00>" + StringTable.GetStringTable(StringTable.TableData.ChannelSelectTraffic02) + "</color>";
            } else if (CONGESTION_PAR < percent) {
                str = "<color=#ff0000>" + StringTable.GetStringTable(StringTable.TableData.ChannelSelectTraffic03) + "</color>";
            } else {
                str = "<color=#00ff00>" + StringTable.GetStringTable(StringTable.TableData.ChannelSelectTraffic00) + "</color>";
            }

            return str;
    }

	public void DestroyBar()
	{
        // The panel destroys the bar objects and the list is emptied so no stale bar is read
        // afterwards.
        m_ScrollBarPanel.AllBarDestroy();
        m_BarList.Clear();
	}

	public void ColisionOffBar()
	{
		// Disables input on each bar and then forgets them, leaving the objects in the panel.
		for(int i = 0;i<m_BarList.Count;i++){
        	m_BarList[i].GetComponent<BoxCollider>().enabled = false;
        }
        m_BarList.Clear();
	}


    public override void OnChildClick( GameObject component )
    {
        // Buttons are matched by their GameObject name, so renaming a button in the prefab
        // silently unhooks it.
        switch( component.name )
        {
            case "LoginButton":
                    StartCoroutine(ClickLoginButton());
                break;
            case "HelpBookButton":
                OnClickHelpBook();
                break;
            case "BackButton":
                ClickBackButton();
                break;
            case "InternationalButton":
                ClickInternationalButton();
                break;
            case "OriginButton":
                ClickOriginButton();
                break;
            default:
                break;

        }
    }

    void OnClickHelpBook()
    {
        if (helpBookElement == null) { return; }
        // The window is shrunk almost to nothing while the help book is open and restored to full
        // size when that closes.
        gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        HelpContentExec.Create((bool res) => {
            transform.localScale = Vector3.one;
        }, helpBookElement);
    }

    /// <summary>
	/// バックキー処理
	/// </summary>
    public override void OnBackKey()
    {
        // Ignored while a title login is running.
        if (m_isBackKey)
        {
            ClickBackButton();
        }
    }

    /// <summary>
    /// Backボタンクリック時処理
    /// </summary>
    void ClickBackButton()
    {
        //戻った時に左メニューとフッタは出す
        UIManager.MainUIVisible = true;
        // Destroy is deferred to the end of the frame, so on the title path the window is also
        // deactivated to hide it at once.
        Destroy (gameObject);
        if( m_isInGame == false )
        {
            CommonUtilBase.SetActiveRecursively(gameObject, false);
        }
    }
    

    void ClickInternationalButton()
    {
        // The coroutine runs up to its first yield right away, and the button tints change at once
        // while the server data loads.
        StartCoroutine(ClickInternationalButtonTask());
        m_InternationalButtonSprite.color = Color.green;
        m_OriginButtonSprite.color = Color.white;
    }

    IEnumerator ClickInternationalButtonTask()
    {
        // The server info must be rewritten before the group number and the channel list are
        // refreshed, so the fetch targets the new world.
        yield return StartCoroutine(OverWriteCurrentServerInfo( interNationalServerNo ));

        m_NowServerGroupNo = interNationalServerNo;
        m_TitleLabelCom.text = string.Format( "{0}{1}", StringTable.GetStringTable(StringTable.TableData.ChannelSelectTitle), StringTable.GetStringTable(StringTable.TableData.ChannelSelectTitleInternational));

        // Passing false skips restoring the saved channel; the first bar of the new list stays
        // selected.
        yield return StartCoroutine(TitleGetChannelInfo(false));

        UpdateFocus();
    }

    void ClickOriginButton()
    {
        StartCoroutine(ClickOriginButtonTask());
        m_InternationalButtonSprite.color = Color.white;
        m_OriginButtonSprite.color = Color.green;
    }

    IEnumerator ClickOriginButtonTask()
    {
        yield return StartCoroutine(OverWriteCurrentServerInfo( NetManager.originServerGroupNo ));

        m_NowServerGroupNo = NetManager.originServerGroupNo;
        m_TitleLabelCom.text = string.Format( "{0}{1}", StringTable.GetStringTable(StringTable.TableData.ChannelSelectTitle), StringTable.GetStringTable(StringTable.TableData.ChannelSelectTitleOrigin));

        yield return StartCoroutine(TitleGetChannelInfo(false));

        UpdateFocus();
    }

    public static IEnumerator OverWriteCurrentServerInfo( int groupNo )
    {
        // Rewrites the current server info for the chosen group, then waits for the mapping
        // update, which is run on GameSystem.inst so it is not tied to this window's lifetime.
        ServerInfo.OverwriteCurrentServerInfoFromWorldSelectMenu( groupNo, AvabelSetting.Instance.ServerInfoList );

        yield return GameSystem.inst.StartCoroutine(CommonApi.UpdateServerMappingTask());
    }

    IEnumerator ClickLoginButton()
    {
        // In game this switches channel on the current connection; at the title it performs a full
        // login.
        if (m_isInGame)
        {
            yield return StartCoroutine(ChannelChangeLogin());
        }
        else
        {
            yield return StartCoroutine(TitleLogin());
        }
    }

    IEnumerator TitleLogin()
    {
        ButtonOnOff(false);
        m_isBackKey = false;

        // The world and channel are saved before the capacity check, so they are remembered even
        // if that login is refused.
        SaveLastSelectWorldAndChannel(m_NowServerGroupNo, m_NowSelectBar.ChannelNo);

        int fieldNo = 0;
        // Unlike TitleGetChannelInfo, the character's raw field number is used here, with 0 when
        // it has none.
        if (m_CharaInfo.inFieldNo.HasValue)
        {
            fieldNo = m_CharaInfo.inFieldNo.Value;
        }

        bool isOK = true;
        int channel = m_NowSelectBar.ChannelNo;

        yield return NetManager.inst.StartAuth();

        yield return CommonApi.GetMobfieldInfoStart((MobfieldInfo[] channelInfos) => {
            foreach (var info in channelInfos)
            {
                // Login is refused only when the chosen channel reports 100 percent or more and
                // not every channel was full at the last fetch.
                if (channel == info.channel && 100 <= info.connection_status_percent && !m_isAllFull)
                {
                    isOK = false;
                }
            }
        }, fieldNo);

        NetManager.inst.EndAuth();

        if (isOK)
        {
            // Pending raid and guerrilla quest notices for this player are cleared before logging
            // in.
            UserRaidUtil.UserRaidNotifyClear(m_Info.PlayerNo);
            QuestUtilBase.GuerrillaAcceptNotifyClear(m_Info.PlayerNo);

            yield return NetManager.inst.StartLogin(m_Info, true, m_NowSelectBar.ChannelNo, m_Info.mapNo);

            ButtonOnOff(true);

            // On success the window closes and the main UI returns; on failure the buttons come
            // back and the back key works again.
            if (NetManager.inst.isLogin)
            {
                UIManager.MainUIVisible = true;
                Destroy(gameObject);
            }
            else
            {
                m_isBackKey = true;
            }
        }
        else
        {
            OKWindow window = null;

            // The full-channel dialog is polled each frame and counts as closed once its object is
            // deactivated.
            GameObject okWindowObject = CommonApiBase.CreateUi("UI/WindowPrefab", "OKWindow");
            window = okWindowObject.AddComponent<OKWindow>();
            window.SetText(StringTable.GetStringTable(StringTable.TableData.LoginRubyStoneTitle), StringTable.GetStringTable(StringTable.TableData.LoginRubyStoneMessage));
            window.SetButtonText(StringTable.GetStringTable(StringTable.TableData.COM_004));

            while (okWindowObject.activeSelf)
            {
                yield return null;
            }

            DestroyImmediate(okWindowObject);

            // In world-select mode the list is reloaded so the player sees current traffic before
            // picking again.
            if (isWorldSelect)
            {
                yield return StartCoroutine(TitleGetChannelInfo(false));
            }

            ButtonOnOff(true);
            m_isBackKey = true;
        }
    }

    IEnumerator ChannelChangeLogin()
    {
        ButtonOnOff(false);
        // The window is registered with CommonApiBase.AddDeleteUIObject before the channel change
        // starts.
        CommonApiBase.AddDeleteUIObject(gameObject);

        yield return NetManager.inst.ChannelChange(m_NowSelectBar.ChannelNo);

        ButtonOnOff(true);
    }



    void ClickChannelBar(GameObject component)
    {
        // Un-highlights the previous bar and highlights the clicked one; the login button is then
        // shown unless a rule below hides it.
        m_NowSelectBar.ChangeColor(false);
	    m_NowSelectBar = component.GetComponent<ChannelSelectBar>();
        m_NowSelectBar.ChangeColor(true);

        CommonUtilBase.SetActiveRecursively(m_LoginButton, true);

        if (m_isInGame)
        {
            // In game a full channel, or the channel the player is already on, can't be chosen.
            if (100 <= m_NowSelectBar.Traffic)
            {
                CommonUtilBase.SetActiveRecursively(m_LoginButton, false);
            }
            else if (m_NowSelectBar.ChannelNo == NetManager.inst.channelNo)
            {
                CommonUtilBase.SetActiveRecursively(m_LoginButton, false);
            }
        }
        else if (m_isAllFull == true)
        {
            CommonUtilBase.SetActiveRecursively(m_LoginButton, false);
        }
    }

    void ButtonOnOff( bool in_Flag )
    {
        // Login, cancel and every bar collider are toggled together, so no click can start a
        // second request while one runs.
        m_LoginButton.GetComponent<BoxCollider>().enabled = in_Flag;
            
            m_isColStop = !in_Flag;
            
            for(int i = 0;i<m_BarList.Count;i++){
            	 m_BarList[i].GetComponent<BoxCollider>().enabled = in_Flag;
            }

        m_CancelButton.GetComponent<BoxCollider>().enabled = in_Flag;
        
    }

    void CreateBar(MobfieldInfo[] channelInfos,FieldElement field)
    {
        // Old bars are always removed first; each call rebuilds the whole list.
        DestroyBar();

        List<MobfieldInfo> fieldInfoList = new List<MobfieldInfo>();

        if (channelInfos.Length != 0)
        {
            fieldInfoList.AddRange(channelInfos);
            // Sorted by channel number, so feeds of 3, 1, 2 become bars ch1, ch2, ch3.
            fieldInfoList.Sort((a, b) => a.channel - b.channel);
        }
        else
        {
            // With no channel data a single channel 1 bar is built for a fixed field, and the
            // field name is taken from that field instead of the one passed in.
            MobfieldInfo info = new MobfieldInfo();
            info.field_no = 10001;
            info.channel = 1;
            fieldInfoList.Add (info);

            field = GlobalResources.GLOBAL_RESOURCES.fieldData.find (info.field_no);
        }

        m_ScrollBarPanel.CreateAndSetBar<ChannelSelectBar> (
            (ChannelSelectBar bar, int idx) =>
            {
                bar.ChannelNo = 0;
                bar.Traffic = 100;

                int channel = fieldInfoList[idx].channel;
                int traffic = fieldInfoList[idx].connection_status_percent;

                string name = string.Empty;
                if (field != null)
                {
                    name = field.field_jname;
                }

                // In game the player's current channel is drawn white and the others blue.
                if (m_isInGame && channel == NetManager.inst.channelNo)
                {
                    bar.SetWhiteColor();
                }
                else
                {
                    bar.SetBlueColor();
                }

                // The label joins the field name, the channel and the coloured traffic text, for
                // example the field name, then " ch2", then the yellow Traffic01 text.
                bar.Label = name + " ch" + channel + GetTrafficStr(traffic);
                bar.ChannelNo = channel;
                bar.Traffic = traffic;
            },
            (List<ChannelSelectBar> list) =>
            {
                // The panel hands back the created bars, which become the list read by focus,
                // clicks and ButtonOnOff.
                this.m_BarList = list;
            },
            fieldInfoList.Count,
            "ChannelSelectBar"
        );

        m_ScrollBarPanel.ScrollReset();

        // The first bar, the lowest channel, is selected by default; the title path may then move
        // the selection to the saved channel.
        m_NowSelectBar = m_BarList[0];
        m_NowSelectBar.ChangeColor(true);
    }

    IEnumerator TitleGetChannelInfo( bool isStartGet )
    {
        int targetFieldNo = 0;
        int lastChannel = 1;

        if (isStartGet)
        {
            // A saved world is used only when it is the international or the origin group;
            // otherwise the callback returns early and the saved channel is ignored too. Example
            // on a public build: saved (140, 4) selects world 140 and channel 4, while saved (999,
            // 4) keeps the default world and channel 1.
            GetLastSelectWorldAndChannel((int srvNo, int channel) =>
            {
                if (srvNo != 0)
                {
                    if (srvNo != interNationalServerNo && srvNo != NetManager.originServerGroupNo)
                    {
                        return;
                    }
                    m_NowServerGroupNo = srvNo;
                }
                lastChannel = channel;
            });
        }

        if (isWorldSelect)
        {
            // When the platform forces the international world, the origin button is greyed out
            // and its collider disabled so it can't be clicked.
            if (AvabelSetting.Instance.GetDataOnPlatform().ForceSelectInternationalServer)
            {
                m_NowServerGroupNo = interNationalServerNo;
                m_OriginButtonSprite.color = Color.gray;
                m_OriginLabel.color = Color.gray;
                m_OriginLabel.transform.parent.GetComponent<Collider>().enabled = false;
            }

            yield return StartCoroutine(OverWriteCurrentServerInfo(m_NowServerGroupNo));

            // Title and button tints follow whichever world is now current.
            if (m_NowServerGroupNo != NetManager.originServerGroupNo)
            {
                m_TitleLabelCom.text = string.Format("{0}{1}", StringTable.GetStringTable(StringTable.TableData.ChannelSelectTitle), StringTable.GetStringTable(StringTable.TableData.ChannelSelectTitleInternational));
                m_OriginButtonSprite.color = Color.white;
                m_InternationalButtonSprite.color = Color.green;
            }
            else
            {
                m_TitleLabelCom.text = string.Format("{0}{1}", StringTable.GetStringTable(StringTable.TableData.ChannelSelectTitle), StringTable.GetStringTable(StringTable.TableData.ChannelSelectTitleOrigin));
                m_OriginButtonSprite.color = Color.green;
                m_InternationalButtonSprite.color = Color.white;
            }
        }

        if (m_CharaInfo.inFieldNo.HasValue)
        {
            targetFieldNo = m_CharaInfo.inFieldNo.Value;
        }

        // The lobby field is used when a non-origin world is shown, when the character has no
        // field, a field of 0 or one of 30000 or more, or a field that is an international special
        // map or uses the LESTA rule; any other field is the character's own.
        if (isWorldSelect && m_NowServerGroupNo != NetManager.originServerGroupNo)
        {
            targetFieldNo = FieldSpecialInfo.SystemFieldLoby.fieldId;
        }
        else if (m_CharaInfo.inFieldNo.HasValue == false || targetFieldNo == 0 || 30000 <= targetFieldNo)
        {
            targetFieldNo = FieldSpecialInfo.SystemFieldLoby.fieldId;
        }
        else if (GlobalResources.GLOBAL_RESOURCES.fieldData.IsInternationalSpecialMap(targetFieldNo) ||
                 GlobalResources.GLOBAL_RESOURCES.fieldData.find(targetFieldNo).field_rule == FieldVsRule.LESTA)
        {
            targetFieldNo = FieldSpecialInfo.SystemFieldLoby.fieldId;
        }

        FieldElement ele = GlobalResources.GLOBAL_RESOURCES.fieldData.find(targetFieldNo);

        // A connecting dialog covers the authenticated fetch and is removed once auth ends.
        CommonUtilBase.CreateConnectDialog();

        yield return NetManager.inst.StartAuth();

        bool check = true;

        yield return CommonApi.GetMobfieldInfoStart((MobfieldInfo[] channelInfos) =>
        {
            CreateBar(channelInfos, ele);

            // check stays true only if no channel reports CONGESTION_PAR or less, which also holds
            // for an empty array.
            foreach (var info in channelInfos)
            {
                if (info.connection_status_percent <= CONGESTION_PAR)
                {
                    check = false;
                }
            }
        }, targetFieldNo);

        NetManager.inst.EndAuth();
        CommonUtilBase.DeleteConnectDialog();

        // Only the first load in world-select mode moves the selection to the saved channel; if
        // that channel is not in the list the first bar stays selected.
        if (isWorldSelect && isStartGet && lastChannel != 0)
        {
            foreach (var bar in m_BarList)
            {
                if (bar.ChannelNo == lastChannel)
                {
                    m_NowSelectBar.ChangeColor(false);
                    bar.ChangeColor(true);
                    m_NowSelectBar = bar;
                }
            }
        }

        m_isAllFull = check;

        CommonUtilBase.SetActiveRecursively(m_LoginButton, true);

        // The login button is hidden when the selected channel is full or every channel is full.
        if (100 <= m_NowSelectBar.Traffic)
        {
            CommonUtilBase.SetActiveRecursively(m_LoginButton, false);
        }
        else if (m_isAllFull == true)
        {
            CommonUtilBase.SetActiveRecursively(m_LoginButton, false);
        }

        CommonUtilBase.SetActiveRecursively(m_BackButtonLabel.transform.parent.gameObject, true);
    }

    IEnumerator InGameGetChannelInfo()
    {
        // Main UI is hidden while the in-game list is open; ClickBackButton and TitleLogin make it
        // visible again.
        UIManager.MainUIVisible = false;

        int lastChannel = NetManager.inst.channelNo;

        // The title shows the player's current channel, and in world-select mode also the name of
        // the world they are on.
        m_TitleLabelCom.text = StringTable.GetStringTable (StringTable.TableData.ADBN_CS_Title1) + " ch" + lastChannel + "</color>";

        if(isWorldSelect) {
            string serverName = string.Empty;
            if (ServerInfo.currentServerInfo.serverGroupNo == interNationalServerNo)
            {
                serverName = StringTable.GetStringTable(StringTable.TableData.ChannelSelectTitleInternational);
            }
            else
            {
                serverName = StringTable.GetStringTable(StringTable.TableData.ChannelSelectTitleOrigin);
            }
            m_TitleLabelCom.text = m_TitleLabelCom.text + serverName;
        }

        // The list is for the field the player's current channel belongs to; this fetch is not
        // wrapped in StartAuth and EndAuth.
        int targetFieldNo = NetManager.inst.channelFieldNo;

        FieldElement ele = GlobalResources.GLOBAL_RESOURCES.fieldData.find(targetFieldNo);

        yield return CommonApi.GetMobfieldInfoStart((MobfieldInfo[] channelInfos) =>
        {
            CreateBar(channelInfos, ele);
        }, targetFieldNo);

        CommonUtilBase.SetActiveRecursively(m_LoginButton, true);
        CommonUtilBase.SetActiveRecursively(m_BackButtonLabel.transform.parent.gameObject, true);

        // The first bar is selected after loading, and the login button stays hidden if that bar
        // is full or is the current channel.
        if (100 <= m_NowSelectBar.Traffic)
        {
            CommonUtilBase.SetActiveRecursively(m_LoginButton, false);
        }
        else if (m_NowSelectBar.ChannelNo == NetManager.inst.channelNo)
        {
            CommonUtilBase.SetActiveRecursively(m_LoginButton, false);
        }
    }

    public static bool IsInternationalServer()
    {
        // Matches either international group number, whatever kind of build is running.
        if (ServerInfo.currentServerInfo.serverGroupNo == DEVELOP_INTERNATIONAL_SERVER_NO ||
            ServerInfo.currentServerInfo.serverGroupNo == PUBLIC_INTERNATIONAL_SERVER_NO)
        { return true; }
        return false;
    }

    public static void GetLastSelectWorldAndChannel(System.Action<int, int> callback)
    {
        // Both values default to 0 when nothing has been saved yet.
        var groupNo = PlayerPrefs.GetInt(WORLD_SAVE_KEY, 0);
        var channel = PlayerPrefs.GetInt(lastLoginWorldSaveKey, 0);
        callback( groupNo, channel );
    }

    public static void SaveLastSelectWorldAndChannel(int serverGroupNo, int channel)
    {
        PlayerPrefs.SetInt(WORLD_SAVE_KEY, serverGroupNo);
        PlayerPrefs.SetInt(lastLoginWorldSaveKey, channel);
    }

    public static IEnumerator ReturnOriginServerMsg()
    {
        // No message is shown when the current channel's field is not found.
        FieldElement currentMap = GlobalResources.GLOBAL_RESOURCES.fieldData.find(NetManager.inst.channelFieldNo);

        if (currentMap == null)
        {
            yield break;
        }

        string title = StringTable.GetStringTable(StringTable.TableData.Adbn_CS_full_Tittle);
        // The message is filled with the origin world name, the current field name and the current
        // channel number.
        string msg = string.Format(StringTable.GetStringTable (StringTable.TableData.Adbn_CS_full_Text01),
            StringTable.GetStringTable(StringTable.TableData.ChannelSelectTitleOrigin), currentMap.field_jname, NetManager.inst.channelNo);

        OkWindowExec window = OkWindowExec.Create((bool res) => { }, title, msg);

        // Waits each frame until the window reference compares equal to null.
        while (window != null)
        {
            yield return null;
        }
    }
}
