/*
 * Shows the login-bonus total result panel: a row of eight day chips around the player's current
 * total count, then a notify window for the reward. Create instantiates the panel and hands it the
 * server response. Awake fills the fixed labels, and Start builds the chips from that response.
 * Update then runs two timed phases: after a short delay the today chip animates, and when its
 * callback fires the notify window opens. The OK button, Skip button and back key all destroy the
 * panel together with any notify window it opened.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// ログインボーナス総取得結果UI
public class NotifyLoginTotalWindow : UiPanelControl
{
    [SerializeField]
    private UILabel m_titleLabel;
    [SerializeField]
    private UILabel m_okButtonLabel;
    [SerializeField]
    private UILabel m_messageLabel;
    [SerializeField]
    private UILabel m_skipButtonLabel;
    [SerializeField]
    private UIGrid m_grid;
    /// <summary>
    /// Target of focus handling, and shifted along z while the notify window is open.
    /// </summary>
    [SerializeField]
    private GameObject m_skipButton;

    /// <summary>
    /// リモートから受け取ったログインボーナス情報レスポンス
    /// </summary>
    private LoginBonusGetResponsePacket m_responsePacket;
    /// <summary>
    /// ログインボーナス用チップ一覧
    /// </summary>
    private LoginBonusTotalBigChip[] m_chips;
    /// <summary>
    /// 本日分のチップ
    /// </summary>
    private LoginBonusTotalBigChip m_todayChip;
    /// <summary>
    /// フォーカス操作コンポーネント
    /// </summary>
    private UIFocusableComponent m_focusCom;
    /// <summary>
    /// アニメーションを開始させるかどうか
    /// </summary>
    private bool m_animationStart;
    /// <summary>
    /// アニメーションを開始するディレイ
    /// </summary>
    private float m_animationStartDelay;
    /// <summary>
    /// 窓を表示するかどうか
    /// </summary>
    private bool m_windowDispStart;
    /// <summary>
    /// 窓を表示するディレイ
    /// </summary>
    private float m_windowDispStartDelay;
    /// <summary>
    /// チッププレハブ
    /// </summary>
    private GameObject m_chipPrefab;
    /// <summary>
    /// 通知する対象の窓
    /// </summary>
    private OkWindowLoginBonusNotify m_notifyWindow;

    /// <summary>
    /// 配置するログインボーナス用チップ数
    /// </summary>
    private readonly int TOTAL_LOGIN_CHIPS_NUM = 8;
    /// <summary>
    /// その他のボタンがスキップになっているかどうか
    /// </summary>
    private bool m_backEventSkip = true;

    /// <summary>
    /// 生成する
    /// </summary>
    /// <param name="response">ログインボーナス情報レスポンス</param>
    public static NotifyLoginTotalWindow Create(LoginBonusGetResponsePacket response)
    {
        // Awake has already run during CreateUi, so the packet assigned next is first read in
        // Start, which runs later.
        NotifyLoginTotalWindow window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "NotifyLoginBonusTotalWindow").GetComponent<NotifyLoginTotalWindow>();
        window.m_responsePacket = response;
        return window;
    }

    /// <summary>
    /// 初期化します.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // Loaded in Awake so Start can clone it for every chip.
        this.m_chipPrefab = (GameObject)Resources.Load("MiniLoginBonusChip");
        m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.TITLE_LOGIN_BONUS_TOTAL);
        m_okButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_BUTTON_OK);
        // Caption and sub-caption are joined with the game's line-break constant into one label.
        m_messageLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_CAPTION_LOGIN_BONUS_TOTAL) + GameConstants.MESSAGE_LF
            + StringTable.GetStringTable(StringTable.TableData.UI_LOGIN_BONUS_TOTAL_SUB);
        m_skipButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_BUTTON_SKIP);
    }

    /// <summary>
    /// 開始処理
    /// </summary>
    /// <returns></returns>
    private IEnumerator Start()
    {
        this.m_chips = new LoginBonusTotalBigChip[TOTAL_LOGIN_CHIPS_NUM];
        // Collected count used to choose the chip range and to find the today chip.
        int gainCount = LoginBonusUtil.GetTotalGainCount(m_responsePacket.totalLoginBonusInfo.chainGainCount);
        // 現在の取得回数位置
        int recordPlace = LoginBonusUtil.GetTotalGainCount(m_responsePacket.totalLoginBonusInfo.chainGainCount + 1);
        // Stays 0 on the first cycle, so chip days are then not offset.
        int cycle = 0;
        bool is2ndCycle = LoginBonusUtil.Is2ndCycle(m_responsePacket.totalLoginBonusInfo.chainGainCount);
        // Number of full cycles already finished; for example, a chain count of 25 with a final
        // day of 10 gives 24 / 10 = 2.
        if (is2ndCycle)
            cycle = Mathf.FloorToInt((m_responsePacket.totalLoginBonusInfo.chainGainCount - 1) / LoginBonusUtil.GetFinalDay());
        // Which block of four days the row starts from, using (8 / 2) = 4: gainCount 3 gives
        // ceil(0.75) = 1, gainCount 6 gives ceil(1.5) = 2.
        int halfLen = Mathf.CeilToInt((float)gainCount / (TOTAL_LOGIN_CHIPS_NUM / 2));
        int finalDay = LoginBonusUtil.GetFinalDay();
        for (int i = 0; i < m_chips.Length; i++)
        {
            // The row starts one block before halfLen; with halfLen 2 this is 4 + (i + 1), so the
            // chips show days 5 to 12.
            int day = (halfLen - 1) * m_chips.Length / 2 + (i + 1);
            GameObject chip = CommonApiBase.CreatePreUI(this.m_chipPrefab, m_grid.transform);
            // A failed clone leaves this slot of m_chips null and moves on to the next chip.
            if (chip == null)
                continue;
            chip.AddComponent<UiComponentControl>().panelControll = this;
            this.m_chips[i] = chip.GetComponent<LoginBonusTotalBigChip>();
            // Wraps the day onto the bonus table; with a final day of 10, day 12 maps to 2 and day
            // 10 stays 10 instead of 0.
            int bonusDay = day % finalDay;
            if (bonusDay == 0)
                bonusDay = finalDay;
            LoginBonussElement element = GlobalResources.GLOBAL_RESOURCES.loginBonussData.find(bonusDay);
            // Adds the finished cycles so the shown day number keeps counting past the final day.
            this.m_chips[i].Day = day + cycle * finalDay;
            bool isNextCycle = this.m_chips[i].Day > finalDay;
            this.m_chips[i].SetBonusInfo(element, day, gainCount, isNextCycle);
            // The chip for the current count is kept for the later animation, and its stamp is
            // hidden until then.
            if (day == gainCount)
            {
                m_todayChip = this.m_chips[i];
                m_todayChip.StampIcon_SetHide(true);
            }
            // Highlights the chip whose wrapped day equals the next count's position.
            this.m_chips[i].Select_Set(bonusDay == recordPlace);
        }
        m_grid.Reposition();
        // Starts phase one of Update; the today chip animates half a second later.
        m_animationStart = true;
        m_animationStartDelay = 0.5f;
        SetFocus();
        // The coroutine ends within its first step.
        yield break;
    }

    /// <summary>
    /// 毎フレーム更新.
    /// </summary>
    void Update()
    {
        // Phase two: opens the notify window once the chip animation, or its skip, has set the
        // flag.
        if (m_windowDispStart)
        {
            m_windowDispStartDelay -= Time.deltaTime;
            if (m_animationStartDelay <= 0)
            {
                // Reward for the current count, plus the entry for the next count passed as
                // today's reward.
                LoginBonussElement element = GlobalResources.GLOBAL_RESOURCES.loginBonussData.find(LoginBonusUtil.GetTotalGainCount(m_responsePacket.totalLoginBonusInfo.chainGainCount));
                LoginBonussElement todayElement = GlobalResources.GLOBAL_RESOURCES.loginBonussData.find(LoginBonusUtil.GetTotalGainCount(m_responsePacket.totalLoginBonusInfo.chainGainCount + 1));
                bool is2ndCycle = LoginBonusUtil.Is2ndCycle(m_responsePacket.totalLoginBonusInfo.chainGainCount);
                bool is2ndCycleToday = LoginBonusUtil.Is2ndCycle(m_responsePacket.totalLoginBonusInfo.chainGainCount + 1);
                // 本日分報酬表示時はスキップのみにしたい
                m_backEventSkip = true;
                // Runs when the notify window closes: clears the flag and moves the skip button
                // back by the same 610 on z.
                OkWindowLoginBonusNotify window = LoginBonusUtil.CreateOkWindowLoginBonusNotify(
                    (bool ret) =>
                    {
                        m_backEventSkip = false;
                        m_skipButton.transform.localPosition = m_skipButton.transform.localPosition + new Vector3(0, 0, 610f);
                    },
                    StringTable.GetStringTable(StringTable.TableData.TITLE_LOGIN_BONUS_TOTAL),
                    m_responsePacket.totalLoginBonusInfo.isSendMailBonus,
                    element,
                    todayElement,
                    true,
                    m_responsePacket.totalLoginBonusInfo.chainGainCount,
                    is2ndCycle, is2ndCycleToday);
                window.transform.localPosition = window.transform.localPosition + new Vector3(0, -30, 0);
                // Offset while the notify window is shown; the close callback above undoes it.
                m_skipButton.transform.localPosition = m_skipButton.transform.localPosition - new Vector3(0, 0, 610f);
                m_notifyWindow = window;
                // Cleared so the window opens only once.
                m_windowDispStart = false;
            }
        }
        // Phase one: counts down the 0.5 second delay set in Start.
        if (m_animationStart)
        {
            m_animationStartDelay -= Time.deltaTime;

            if (m_animationStartDelay <= 0)
            {
                m_animationStart = false;
                // Without a today chip, phase two starts at once with no animation.
                if (m_todayChip != null)
                    // 本日分のチップをアニメーション開始、管理に横取り
                    m_todayChip.StartLoginBonusAnimation(() =>
                    {
                        m_windowDispStart = true;
                        m_windowDispStartDelay = 0;
                    });
                else
                {
                    m_windowDispStart = true;
                    m_windowDispStartDelay = 0;
                }
            }
        }
    }

    /// <summary>
    /// 子要素クリック時の反応処理
    /// </summary>
    /// <param name="component">クリックイベント発生コンポーネント</param>
    public override void OnChildClick(GameObject component)
    {
        string objeName = component.name;
        // OK closes the panel the same way as the back key.
        if (objeName == "LoginBonusTotalOKButton")
        {
            OnBackKey();
        }
        else if (objeName == "LoginBonusSkipButton")
        {
            // Skip closes the panel and the notify window straight away.
            Destroy(this.gameObject);
            if (m_notifyWindow != null)
                Destroy(m_notifyWindow.gameObject);
        }
        if (component == null) { return; }
        // Only clicks on a chip open its message window; m_backEventSkip stays set until that
        // window reports it has closed.
        LoginBonusTotalBigChip chip = component.GetComponent<LoginBonusTotalBigChip>();
        if (chip == null) { return; }
        m_backEventSkip = true;
        StartCoroutine(chip.OpenLoginBonusMessageWindow(() =>
        {
            m_backEventSkip = false;
        }));
    }

    /// <summary>
    /// バック時の処理
    /// </summary>
    public override void OnBackKey()
    {
        // The notify window is a separate object, so it is destroyed here as well.
        Destroy(this.gameObject);
        if (m_notifyWindow != null)
            Destroy(m_notifyWindow.gameObject);
        return;
    }

    /// <summary>
    /// フォーカス設定
    /// </summary>
    private void SetFocus()
    {
        // RESTRICT mode limits focus movement to the OK and Skip buttons.
        this.m_focusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.RESTRICT, this.gameObject);
        // The cancel key moves focus to the OK button instead of closing the panel.
        this.m_focusCom.onCancelKeyAction = () => m_focusCom.SelectObject(m_okButtonLabel.transform.parent.parent.gameObject, false);
    }

    /// <summary>
    /// フォーカス対象リスト取得
    /// </summary>
    /// <returns></returns>
    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjs = new List<GameObject>();
        // The label's grandparent is the OK button object that receives focus.
        focusObjs.Add(m_okButtonLabel.transform.parent.parent.gameObject);
        focusObjs.Add(m_skipButton);
        return focusObjs;
    }
}
