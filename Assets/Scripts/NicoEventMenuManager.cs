/*
 * Shows an on-screen countdown and a name and score row for each team during a team event. A
 * coroutine fetches team details from the web API. It then builds a GameObject carrying this
 * component and stores the team array, end time and start time on it, and Awake registers that
 * component as the single instance. The first Update builds the countdown panel, icons and labels.
 * Each later Update rewrites the countdown text and the score labels from m_scoreInfo, which
 * SetScoreInfo replaces with fresh data. Visible switches all created widgets together, and Delete
 * destroys both this object and the separately created panel.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NicoEventMenuManager : UiPanelControl
{
    // ニコパジャマパ祭情報
    private EventPacketDefine.NicoTeamDetailInfo[] m_info = null;

    // チームスコア情報
    private EventPacketDefine.NicoTeamScoreInfo[] m_scoreInfo = null;

    // イベントの残り時間
    private double gameTimeSec;

    // ゲームの終了時刻
    private DateTime gameFinishTime;

    // ゲームの開始時刻
    private DateTime gameStartTime;

    // カウント文字
    private GameObject m_countObj;

    // カウントラベル
    private UILabel m_countLabel;

    // カウント文字の開始時間
    private static float m_countStartTime = 0f;

    // カウント文字の終了時間
    private static float m_countEndTime = 0f;

    // 結果のスコアラベル
    private UILabel[] m_resultCountLabel = null;

    // 結果の名前ラベル
    private UILabel[] m_resultNameLabel = null;

    // 結果の名前
    private string[] m_resultName = null;

    // チームアイコン
    private UISprite[] m_iconSprite = null;

    [SerializeField]
    private bool m_visible;
    /// <summary>
    /// Setting Visible applies the flag to existing widgets at once; icons created later start
    /// enabled whatever the flag says.
    /// </summary>
    public bool Visible {
        get { return m_visible; }
        set
        {
            m_visible = value;
            SetVisible();
        }
    }
    

    // インスタンス
    public static NicoEventMenuManager m_instance = null;
    /// <summary>
    /// Does nothing when an instance already exists or the API returns no response.
    /// </summary>
    [System.Diagnostics.DebuggerHidden]
    public static IEnumerator CreateNicoEventMenu() 
    {
        // 既に存在する時は何もしない
        if (m_instance != null)
        {
            yield break;
        }

        NicoTeamGetTeamDetailResponse nicoTeamRes = null;

        // ゲーム情報をwebapiから取得
        yield return CommonApi.GetNicoTeamDetailList((dst) => {nicoTeamRes = dst;});

        if (nicoTeamRes == null)
        {
            yield break;
        }

        GameObject managerObj = new GameObject("NicoEventMenuManager");
        // AddComponent runs Awake immediately, so m_instance is set before the fields below are
        // filled; they are all set before the first Update can run.
        var menu = managerObj.AddComponent<NicoEventMenuManager>();

        // ニコパジャマパ祭情報取得
        EventPacketDefine.NicoTeamDetailInfo[] info = nicoTeamRes.InfoS;
        // The three widget arrays and the name array are sized to the team count so index i lines
        // up with m_info[i]; when InfoS is null they stay null, and every team loop is skipped by
        // its m_info null check.
        if(info != null)
        {
            int size = info.Length;
            menu.m_resultCountLabel = new UILabel[size];
            menu.m_resultNameLabel = new UILabel[size];
            menu.m_resultName = new string[size];
            menu.m_iconSprite = new UISprite[size];
            menu.m_info = info;
        }
        // Remaining times become absolute clock times: a RestTime of 90 seconds gives a finish
        // time 90 seconds from now, while gameTimeSec keeps the raw seconds.
        menu.gameTimeSec = nicoTeamRes.RestTime.TotalSeconds;
        menu.gameFinishTime = DateTime.Now + nicoTeamRes.RestTime;
        menu.gameStartTime = DateTime.Now + nicoTeamRes.RestStartTime;
    }

    protected override void Awake()
    {
        base.Awake();

        // インスタンス登録
        m_instance = this;
    }

    private void SetVisible() 
    {
        // カウント
        if (m_countObj != null)
        {
            m_countObj.SetActive(m_visible);
        }
        if (m_countLabel != null)
        {
            m_countLabel.enabled = m_visible;
        }

        // The per-team arrays exist only when m_info does, so this check also guards the indexing
        // below.
        if (m_info == null)
        {
            return;
        }

        // チームアイコンとチーム名結果
        for(int i = 0; i < m_info.Length; i++) 
        {
            // スコア
            if (m_resultCountLabel[i] != null)
            {
                m_resultCountLabel[i].enabled = m_visible;
            }
            // 名前
            if (m_resultNameLabel[i] != null)
            {
                m_resultNameLabel[i].enabled = m_visible;
            }
            // アイコン
            if(m_iconSprite[i] != null)
            {
                m_iconSprite[i].enabled = m_visible;
            }
        }
    }
    
    /// <summary>
    /// The panel is built on the first frame because m_countObj starts null; the score labels are
    /// created in the same step, right after the icons.
    /// </summary>
    public void Update()
    {
        // カウント作成
        if (m_countObj == null)
        {
            CountUICreate();
            ScoreNameUICreate();
        }

        // カウント表示を更新
        if (m_countLabel != null)
        {
            // Before the start time the label counts down to the start, and afterwards it counts
            // down to the finish, clamped at 0. For example, a start 30.7 seconds away truncates
            // to 30 and shows the start countdown. At 0.4 seconds away the cast gives 0, so the
            // finish countdown is shown instead.
            TimeSpan remindingTimeStart = gameStartTime - DateTime.Now;
            int startSec = (int)remindingTimeStart.TotalSeconds;
            if(startSec > 0)
            {
                startSec = Math.Max(0, startSec);
                m_countLabel.text = DungeonControllerSuperClass.GetCountTimeMinutesText(
                    startSec, true);
            }
            else
            {
                TimeSpan remindingTime = gameFinishTime - DateTime.Now;
                int sec = (int)remindingTime.TotalSeconds;
                sec = Math.Max(0, sec);
                m_countLabel.text = DungeonControllerSuperClass.GetCountTimeMinutesText(
                    sec, true);
            }
        }

        // スコア表示を更新
        if (m_countObj != null)
        {
            UpdateScoreName();
        }
    }
        
    /// <summary>
    /// Destroy takes effect at the end of the frame, so m_instance can still be read on the
    /// following lines; OnDestroy later clears it.
    /// </summary>
    public static void Delete() 
    {
        if (NicoEventMenuManager.m_instance != null)
        {
            UnityEngine.GameObject.Destroy(
                NicoEventMenuManager.m_instance.gameObject);

            // ゲームが終了した時はメニューも閉じる
            if (m_instance.m_countObj != null) 
            {
                UnityEngine.GameObject.Destroy(m_instance.m_countObj);
            }
        }
    }

    // 削除
    private void OnDestroy()
    {
        m_instance = null;
    }

    // カウントを作る
    public void CountUICreate()
    {
        // 作成済みの時は何もしない
        if (m_countObj != null)
        {
            return;
        }

        // The panel is created from the object found at the UI root path.
        GameObject prefab = GameObject.Find(GameConstants.UI_ROOT_PATH);
        
        // カウント作成
        m_countObj = CommonApiBase.CreateUi(prefab, null,
            "NicoEvent/EventCount", false);

        // The panel's x is 43% of the UI root width to the left: a width of 960 gives x = -412.8,
        // with y fixed at 173.
        m_countObj.transform.localPosition
            = new Vector3(-GameSystemBase.UIRootWidth * 0.43f, 173, 0);

        m_countLabel = m_countObj.transform.Find("labelTime").GetComponent<UILabel>();

        if (m_info != null)
        {
            for (int i = 0; i < m_info.Length; i++)
            {
                // Each icon uses ViewIconPath as both sprite name and object name. It is shifted
                // 48 right and 47 down per row, so row 2 moves y by -94.
                m_iconSprite[i] = UIUtil.CreateUISprite(AtlasResources.inst.main_atlas1,
                    m_info[i].ViewIconPath, m_countObj, m_info[i].ViewIconPath);
                m_iconSprite[i].enabled = true;
                Vector3 localPos = m_iconSprite[i].transform.localPosition;
                localPos.x += 48;
                localPos.y -= 47 * i;
                m_iconSprite[i].transform.localPosition = localPos;
            }
        }
    }
    // スコアと名前を表記する処理
    public void ScoreNameUICreate()
    {
        if (m_countObj == null)
        {
            return;
        }

        // The panel's LayerUI child serves as a template that is cloned twice per team, once for
        // the score and once for the name.
        GameObject prefab = m_countObj.transform.Find("LayerUI").gameObject;

        if (m_info == null)
        {
            return;
        }

        GameObject temCount = null;
        // カウント作成
        for (int i = 0; i < m_info.Length; i++)
        {
            temCount = NGUITools.AddChild(m_countObj, prefab);
            temCount.name = i + "pointState";
            m_resultCountLabel[i] = temCount.GetComponent<UILabel>();

            m_resultCountLabel[i].pivot = UIWidget.Pivot.Right;
            // Score labels are right-pivoted at x 350 and name labels left-pivoted at x 67, so
            // text grows away from the gap between them; rows step 46 units down.
            m_resultCountLabel[i].transform.localPosition
                = new Vector3(350, -46 * i, -1);

            temCount = NGUITools.AddChild(m_countObj, prefab);
            temCount.name = i + "nameState";
            m_resultNameLabel[i] = temCount.GetComponent<UILabel>();

            m_resultNameLabel[i].transform.localPosition
                = new Vector3(67, -46 * i, -1);

            // 名前ラベル
            m_resultNameLabel[i].text = string.Empty;
            m_resultNameLabel[i].pivot = UIWidget.Pivot.Left;
            m_resultNameLabel[i].effectStyle = UILabel.Effect.Outline;
            m_resultNameLabel[i].effectColor = Color.black;
            m_resultNameLabel[i].transform.localScale
                = new Vector3(23, 23, 1);

            // スコアラベル
            m_resultCountLabel[i].text = string.Empty;
            m_resultCountLabel[i].effectStyle = UILabel.Effect.Outline;
            m_resultCountLabel[i].effectColor = Color.black;
            m_resultCountLabel[i].transform.localScale
                = new Vector3(23, 23, 1);
        }
        // m_scoreInfo is seeded from the detail scores so the labels show values before
        // SetScoreInfo supplies live data.
        m_scoreInfo = new EventPacketDefine.NicoTeamScoreInfo[m_info.Length];

        for(int i = 0; i < m_info.Length; i++) 
        {
            m_scoreInfo[i].Score = m_info[i].Score ;
            m_scoreInfo[i].TeamType = m_info[i].TeamType;
        }
    }

    // スコア情報を更新
    private void UpdateScoreName()
    {
        if (m_info == null)
        {
            return;
        }

        // Names are rewritten every frame. Scores are matched by TeamType rather than by index,
        // because arrays passed to SetScoreInfo need not follow m_info's order. A team with no
        // match keeps its previous text, and when several entries match, the last one wins.
        for(int i = 0; i < m_info.Length; i++) 
        {
            // 名前更新
            m_resultNameLabel[i].text = m_info[i].Name;

            for(int q = 0; q < m_scoreInfo.Length; q++) 
            {
                // 一致した時
                if(m_info[i].TeamType == m_scoreInfo[q].TeamType) 
                {
                    // スコア更新
                    m_resultCountLabel[i].text = m_scoreInfo[q].Score.ToString();
                }
            }
        }
    }

    // スコア情報を設定
    public void SetScoreInfo(TimeSpan restTime, EventPacketDefine.NicoTeamScoreInfo[] info, TimeSpan restStartTime)
    {
        // Both times are measured from now; a null info array leaves the previous scores in place.
        gameFinishTime = DateTime.Now + restTime;

        if (info != null)
        {
            m_scoreInfo = info;
        }
        gameStartTime = DateTime.Now + restStartTime;
    }

    // カウント情報を設定
    private static void SetCountTime(float startTime, float endTime) 
    {
        // カウント開始時間
        m_countStartTime = startTime;
        // カウント終了時間
        m_countEndTime = endTime;
    }

    // チーム情報取得
    public EventPacketDefine.NicoTeamDetailInfo? GetTeamInfo(GameConstants.TeamType teamType)
    {
        // ニコパジャマ祭情報が存在する時
        if(m_info != null) 
        {
            // 一致するチームを検索
            for(int i = 0; i < m_info.Length; i++)
            {
                // Returns the first team whose type matches; the result is null when there is no
                // team data or no match.
                if(m_info[i].TeamType != teamType) 
                {
                    continue;
                }
                return m_info[i];
            }
            return null;
        }
        return null;
    }

    public void CreateStartEffect()
    {
        CreateEffect(AtlasResources.inst.main_atlas2, "NicoEventStart", new Vector3(480, 120, 1), new Vector3(0, 0, 0));
    }
    public void CreateFinishEffect()
    {
        CreateEffect(AtlasResources.inst.main_atlas2, "NicoEventFinish", new Vector3(480, 120, 1), new Vector3(0, 0, 0));
    }
    /// <summary>
    /// Adds a sprite under the UI root and fades its colour in from alpha 0 over one second, with
    /// no delay and ignoring time scale. When the tween finishes it calls End on the sprite's
    /// object, and the receiver is set with endToDestroy and a stillTime of 2.
    /// </summary>
    private void CreateEffect(UIAtlas atlas, string spriteName, Vector3 localScale, Vector3 localAngle)
    {
        GameObject prefab = GameObject.Find(GameConstants.UI_ROOT_PATH);
        UISprite effectSprite = NGUITools.AddSprite(prefab, atlas, spriteName);
        effectSprite.transform.localScale = localScale;
        effectSprite.transform.localEulerAngles = localAngle;

        var tween = effectSprite.gameObject.AddComponent<TweenColor>();
        var tweenReceiver = effectSprite.gameObject.AddComponent<TweenColorOutReceiver>();
        TweenColor.Method method = TweenColor.Method.EaseInOut;
        tweenReceiver.endToDestroy = true;
        tweenReceiver.stillTime = 2;

        tween.style = TweenColor.Style.Once;
        tween.method = method;
        tween.ignoreTimeScale = true;

        // Only the alpha of the start colour is set; the other channels keep the tween's defaults.
        tween.from.a = 0f;
        tween.eventReceiver = effectSprite.gameObject;
        tween.callWhenFinished = "End";
        tween.delay = 0.0f;
        tween.duration = 1f;
    }
}
