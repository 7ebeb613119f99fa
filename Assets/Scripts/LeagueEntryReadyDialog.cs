/*
 * Shows the league match entry waiting dialog: wait count, team rank, one name bar per waiting
 * member, and entry and cancel buttons. Create builds at most one instance while inst is set and
 * seeds it from the initial server response, Start draws it, and Update polls the server every
 * WAIT_TIME seconds through UpdateReadyStatus. m_isRequest and m_timer together keep only one poll
 * running at a time. Each outcome (cancel, entry success, forced cancel, matching complete) is
 * reported through the result callback, after which the dialog destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// リーグマッチエントリー待機ダイアログ
/// </summary>
public class LeagueEntryReadyDialog : UiPanelControl
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, EntryReadyForceCancel and GvLeagueEntryStart; Create
    /// returns it instead of building a second dialog.
    /// </summary>
    public static LeagueEntryReadyDialog inst; //!< 自身の参照

    [SerializeField] private UILabel m_titleLabel;       //!< タイトルラベル
    [SerializeField] private UILabel m_waitLabel;        //!< 待機人数ラベル
    [SerializeField] private UILabel m_teamRankLabel;    //!< チームランクラベル
    [SerializeField] private UILabel m_readyDetailLabel; //!< 注釈ラベル
    [SerializeField] private UILabel m_exitButtonLabel;  //!< 終了ボタンラベル
    [SerializeField] private UILabel m_entryButtonLabel; //!< エントリーボタンラベル
    [SerializeField] private BoxCollider m_Collider;           //!< ドラッグ用判定コリジョン
    [SerializeField] private ScrollBarPanel m_ScrollBarPanel; //!< 待機者バー用パネル
    [SerializeField] private GameObject m_entryButton;   //!< エントリーボタン
    [SerializeField] private UISprite m_entryButtonSprite;   //!< エントリーボタン
    [SerializeField] private GameObject m_exitButton;    //!< 終了ボタン
    [SerializeField] private GameObject m_dragPanelCol;  //!< ドラッグパネル

    /// <summary>
    /// Update starts a poll only once this passes WAIT_TIME while m_isRequest is false; both are
    /// reset when UpdateInfo or UpdateReadyStatus finishes.
    /// </summary>
    private float m_timer = 0;  //!< 更新タイマー
    private bool m_isRequest = false;  //!< サーバーへのリクエスト状態

    /// <summary>
    /// Arguments are success flag, entry response and rule; the cancel paths pass false, null and
    /// EntryRule.Invalid.
    /// </summary>
    private System.Action<bool,LeagueEntryResponse,LeagueUtil.EntryRule> result;   //!< 親側へのコールバック

    /// <summary>
    /// Set on the exit click and never cleared, so every later click is ignored while the cancel
    /// retry loop runs.
    /// </summary>
    private bool m_cancelRequest = false;       //!< キャンセル処理中フラグ
    private int  m_waitNum;                     //!< 待機人数
    private int  m_waitMax;                     //!< 最大待機数
    private int  m_rank;                        //!< ランキング
    /// <summary>
    /// The first element decides whether the entry button is enabled in UpdateInfo.
    /// </summary>
    private LeagueGvEntryReadyChrInfo[] m_chrInfoS; //!< 待機情報
    private int m_entryStartMinNum;             //!< チーム戦エントリー許可時間
    /// <summary>
    /// Read only when a poll reports Complete, to pass on to GvLeagueEntryStart.
    /// </summary>
    private  LeagueUtil.EntryRule m_entryRule;     //!< リーグルール

    private const float WAIT_TIME = 3f;     //!< 更新間隔

    /// <summary>
    /// 情報更新コルーチン
    /// </summary>
    IEnumerator UpdateInfo()
    {
        m_waitLabel.text        = string.Format(StringTable.GetStringTable(StringTable.TableData.LEAGUE_WAIT_INFO),m_waitNum,m_waitMax);
        m_teamRankLabel.text    = string.Format(StringTable.GetStringTable(StringTable.TableData.LEAGUE_ENTRY_READY_RANK),LeagueUtil.GetRankString(m_rank));
        // Bars are rebuilt from scratch on every refresh, and m_BarList is emptied so it holds
        // only the current bars.
        m_ScrollBarPanel.AllBarDestroy();
        m_BarList.Clear();
        // With no member info the labels still update, but no bars are drawn and the button state
        // is left as it was.
        if (m_chrInfoS != null)
        {
            m_ScrollBarPanel.ScrollReset(false);

            for (int i=0 ; i < m_chrInfoS.Length ; ++i)
            {
                CreateMemberBar(m_chrInfoS[i],i);
            }

            // 自分がGVのエントリーパーティー人数以上待機していなければ強制終了ボタン
            if (m_chrInfoS[0].character_no == PlayerController.inst.fieldPlayer.playerNo)
            {
                m_readyDetailLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.LEAGUE_ENTRY_READY_STOP_MESSAGE),m_entryStartMinNum);
                m_entryButtonLabel.color = Color.white;
                m_entryButtonSprite.color = Color.white;
                m_entryButton.GetComponent<Collider>().enabled = true;
            }
            else
            {
                m_readyDetailLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.LEAGUE_ENTRY_READY_MESSAGE),m_entryStartMinNum);
                m_entryButtonLabel.color = Color.gray;
                m_entryButtonSprite.color = Color.gray;
                m_entryButton.GetComponent<Collider>().enabled = false;
            }
        }

        // Clearing both lets Update start the next poll about WAIT_TIME seconds later.
        m_isRequest = false;
        m_timer = 0;
        yield break;
    }

    /// <summary>
    /// 待機バー作成
    /// </summary>
    /// <param name="chrInfo">メンバー情報</param>
    void CreateMemberBar(LeagueGvEntryReadyChrInfo chrInfo,int bar_index)
    {
        // The first callback fills each bar's text and prefixes its GameObject name with the
        // member's index in m_chrInfoS; the second appends the created bars to m_BarList.
        m_ScrollBarPanel.CreateAndSetBar<NameBar>(
            (bar,idx) =>
            {
                string jobName = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(chrInfo.job_no);
                bar.NameText =  string.Format(Module.gwp<string>(3558669u),chrInfo.name,chrInfo.level,jobName);
                var conponent = bar.gameObject;
                conponent.name = bar_index.ToString() + Module.gwl<string>(1608236598u) + conponent.name;
            },
            (list) =>
            {
                m_BarList.AddRange(list.ToArray());
            },1,NameBar.ResPath,this);
    }

    /// <summary>
    /// コリジョンをxの両端まで
    /// </summary>
    void ColliderSet()
    {
        // Depth is zero; width and height match the UI root so the drag area covers the whole
        // screen.
        m_Collider.size = new Vector3( GameSystemBase.UIRootWidth , GameSystemBase.UIRootHeight , 0);
    }

    /// <summary>
    /// 起動時に呼ばれる
    /// </summary>
    protected override void Awake()
    {
        inst = this;
        base.Awake();

        m_titleLabel.text        = StringTable.GetStringTable(StringTable.TableData.COMMON_UI_ITEM_00_LEAGUE);
        m_entryButtonLabel.text  = StringTable.GetStringTable(StringTable.TableData.LEAGUE_ENTRY_READY_WAIT_BUTTON_LABEL);
        m_exitButtonLabel.text   = StringTable.GetStringTable(StringTable.TableData.COMMON_CANCEL);
        m_waitLabel.text         = string.Empty;
        m_teamRankLabel.text     = string.Empty;
        m_readyDetailLabel.text  = string.Empty;

        // Focus cycles through the entry button, exit button and drag panel in that order.
        SetFocus();
    }

    /// <summary>
    /// クリック時に呼ばれる
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        // Buttons are told apart by GameObject name.
        if(m_cancelRequest == true){ return; }
        string componentName = component.name;
        if(componentName == null){ return; }

        if(componentName == Module.gwl<string>(3810448490u))
        {
            m_cancelRequest = true;
            StartCoroutine(EntryCancel());
        }

        if(componentName == Module.gwm<string>(1307352730u))
        {
            StartCoroutine(EntryStart());
        }
    }
    
    /// <summary>
    /// 起動
    /// </summary>
    void Start()
    {
        ColliderSet();

        // Set before the first draw so Update cannot start a poll while the initial view is built.
        m_isRequest = true;
        StartCoroutine(UpdateInfo());
    }
    
    /// <summary>
    /// 更新
    /// </summary>
    void Update()
    {
        m_timer += Time.deltaTime;
        
        // Example: at 60 frames per second deltaTime is about 0.0167, so roughly 180 frames pass
        // after a reset before the timer exceeds 3.
        if (m_timer > WAIT_TIME && m_isRequest == false )
        {
            m_isRequest = true;
            StartCoroutine(UpdateReadyStatus());
        }
    }
    
    IEnumerator UpdateReadyStatus()
    {
        // Stays Standby unless the callback overwrites it; any result other than Success or
        // Complete leaves the view unchanged and only re-arms the timer.
        ServerApiResult comm_result = ServerApiResult.Standby;

        yield return CommonApi.LeagueGetGvEntryReadyInfoStart(
	        response =>
            {
	            comm_result = response.result;
                m_waitNum = response.waitNum;
                m_waitMax = response.waitMax;
                m_rank = response.rank;
                m_chrInfoS = response.chrInfoS;
                m_entryStartMinNum = response.entryStartMinNum;
            });

        if (comm_result == ServerApiResult.Success)
        {
            yield return UpdateInfo();
        }
        else if (comm_result == ServerApiResult.Complete)
        {
            int waitDuration_sec = 0;

            // Complete means waiting is over, so the matching info is fetched to get the wait
            // duration; comm_result is reused for this second call.
            yield return CommonApi.LeagueGetMatchingInfoStart(
	            response =>
                {
	                comm_result = response.result;
                    waitDuration_sec = response.waitDuration_sec;
                });

            if (comm_result == ServerApiResult.Success)
            {
                yield return GvLeagueEntryStart((int)m_entryRule, waitDuration_sec);
            }
            else
            {
                // If the matching info cannot be fetched, the player is dropped out of the waiting
                // state.
                yield return EntryReadyForceCancel();
            }
        }

        m_timer = 0;
        m_isRequest = false;
    }

    /// <summary>
    /// エントリーからの退出
    /// </summary>
    private IEnumerator EntryCancel()
    {
        // Retries every second with no limit until the server returns Success; the callback and
        // Destroy happen only after that.
        while (true)
        {
            ServerApiResult comm_result = ServerApiResult.Standby;

            yield return CommonApi.LeagueGvEntryReadyCancelStart(
	            response =>
                {
	                comm_result = response.result;
                });

            if (comm_result != ServerApiResult.Success)
            {
                yield return new WaitForSeconds(1.0f);
                continue;
            }

            if (result != null)
            {
                result(false, null, LeagueUtil.EntryRule.Invalid);
            }

            Destroy(gameObject);
            break;
        }
    }

    /// <summary>
    /// エントリー開始
    /// </summary>
    private IEnumerator EntryStart()
    {
        ServerApiResult comm_result = ServerApiResult.Standby;
        LeagueEntryResponse resPacket = new LeagueEntryResponse();
        // The rule sent to the server and to the callback is fixed here and does not come from
        // m_entryRule.
        LeagueUtil.EntryRule entryRule = LeagueUtil.EntryRule.GuildDeathMatch;

        yield return CommonApi.LeagueEntryStart(
	        response =>
            {
	            comm_result = response.result;
                resPacket = response;
	        },(int)entryRule);

        if (comm_result == ServerApiResult.Success)
        {
            if (result != null)
            {
                result(true, resPacket,entryRule);
            }

            Destroy(gameObject);
        }
        else
        {
            // On failure the dialog stays open and an OK window shows the error for this result.
            OkWindowExec okWindow = OkWindowExec.Create((ret) => { }
                                                        , StringTable.GetStringTable(StringTable.TableData.GENERAL_CONFIRM)
                                                        , LeagueUtil.GetLeagueEntryErrorMessage(comm_result));
            yield return null;
            // A destroyed Unity object tests as false, so this waits until the OK window is
            // closed.
            while (okWindow)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// 強制終了
    /// </summary>
    public IEnumerator EntryReadyForceCancel()
    {
        string messge = StringTable.GetStringTable(StringTable.TableData.LEAGUE_CANCEL_COMPLETE);

        // The cancel notice goes both to system chat and to a popup window.
        Chat.AddMessage(Module.gwn<string>(2365515143u),messge,ChatType.SYSTEM);
        GainItemWindow.ShowGainItemWindow(messge, true);

        if (result != null)
        {
            result(false, null, LeagueUtil.EntryRule.Invalid);
        }

        Destroy(gameObject);

        // Destroy takes effect only at the end of the frame, so clearing inst now lets a Create
        // call in the same frame build a fresh dialog.
        LeagueEntryReadyDialog.inst = null;
        yield break;
    }

    /// <summary>
    /// Reports success with a locally built response carrying only the result and waitDuration_sec;
    /// no server call is made here.
    /// </summary>
    public IEnumerator GvLeagueEntryStart(int entryRule, int waitDuration_sec)
    {
        LeagueEntryResponse resPacket = new LeagueEntryResponse();
        resPacket.result = ServerApiResult.Success;

        if (result != null)
        {
            resPacket.waitDuration_sec = waitDuration_sec;
            result(true, resPacket, (LeagueUtil.EntryRule)entryRule);
        }

        // The object is destroyed only while inst is still set; if something else has already
        // cleared inst, this dialog stays alive.
        if (LeagueEntryReadyDialog.inst != null)
        {
            LeagueEntryReadyDialog.inst = null;
            Destroy(gameObject);
        }
        yield break;
    }

    /// <summary>
    /// フォーカスをセット
    /// </summary>
    void SetFocus()
    {
        GameObject[] focusObjList = GetFocusObjList();
        UIFocusableComponent.CreateAndSetFocus(focusObjList, UIFocusableComponent.OperationMode.CircleGrid, gameObject);
    }

    /// <summary>
    /// フォーカス更新対象のリストを取得
    /// </summary>
    GameObject[] GetFocusObjList()
    {
        // The order here sets the focus navigation order.
        List<GameObject> objList = new List<GameObject>();

        objList.Add(m_entryButton);
        objList.Add(m_exitButton);
        objList.Add(m_dragPanelCol);

        return objList.ToArray();
    }

    /// <summary>
    /// エントリー生成
    /// </summary>
    public static LeagueEntryReadyDialog Create(System.Action<bool, LeagueEntryResponse, LeagueUtil.EntryRule> result, LeagueGvEntryReadyResponse resPacket, LeagueUtil.EntryRule entryRule)
    {
        LeagueEntryReadyDialog dialog;
        // An existing dialog is returned as is, so its callback, data and rule are not replaced by
        // these arguments.
        if (inst != null){ return inst; }

        // Start, which draws the first view from these fields, runs after this method returns, so
        // the seeded values are in place in time.
        dialog = CommonApi.CreateUi(GameConstants.UI_ROOT_PATH,Module.gwp<string>(1478967128u)).GetComponent<LeagueEntryReadyDialog>();
        dialog.result = result;

        dialog.m_waitNum = resPacket.waitNum;
        dialog.m_waitMax = resPacket.waitMax;
        dialog.m_rank = resPacket.rank;
        dialog.m_chrInfoS = resPacket.chrInfoS;
        dialog.m_entryStartMinNum = resPacket.entryStartMinNum;
        dialog.m_entryRule = entryRule;

        Vector3 pos = dialog.transform.localPosition;
        // Only z changes, moving the dialog to -15 so it sits in front of other UI.
        dialog.transform.localPosition = new Vector3(pos.x,pos.y,-15f);

        return dialog;
    }

    void OnDestroy()
    {
        // Also runs after the paths that already cleared inst, so inst never points at a destroyed
        // dialog.
        LeagueEntryReadyDialog.inst = null;
    }

    /// <summary>
    /// Holds the NameBar components created in the latest UpdateInfo pass.
    /// </summary>
    List<NameBar> m_BarList = new List<NameBar>();
}
