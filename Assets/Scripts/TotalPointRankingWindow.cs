/*
 * Shows a scrollable points ranking window with two tabs: a top list of a configured number of
 * entries and a list around the player's own rank. Awake reads both sizes from constant data,
 * labels the buttons, attaches commands and opens the top tab. Each tab click starts a coroutine
 * that requests its data, rebuilds the bars through the scroll panel and then rebuilds focus.
 * m_nowType holds the shown tab and blocks a repeat request for it, while m_accountNo and
 * m_myBarID carry the player's match across fetches. Clicking another player's bar opens a profile
 * window and hides this one until it closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class TotalPointRankingWindow : UiPanelControl
{
    /// <summary>
    /// ランキングの種類
    /// </summary>
    private enum RankingType
    {
        //ベスト１００ランキング
        TopRanking,
        //周辺ランキング
        MyRanking,
        //未設定（UI表示時に取得に行かないようにする値）
        None,
    }

    [SerializeField]
    private UILabel m_titleLabel;
    [SerializeField]
    private UILabel m_topRankingButtonLabel;
    [SerializeField]
    private UILabel m_myRankingButtonLabel;
    [SerializeField]
    private UITextButton m_returnButton;
    //TopRankingを取得するボタン
    [SerializeField]
    private GameObject m_topRankingButton;
    //MyRankingを取得するボタン
    [SerializeField]
    private GameObject m_myRankingButton;
    [SerializeField]
    private UISprite m_topRankingButtonBack;
    [SerializeField]
    private UISprite m_myRankingButtonBack;
    //バー一覧
    private List<TotalPointRankingBar> m_barList;
    [SerializeField]
    private ScrollBarPanel m_ScrollBarPanel;
    private UIFocusableComponent m_focus;
    /// <summary>
    /// Set by Create and invoked by Return with CANCEL just before the window destroys itself.
    /// </summary>
    private Action<GameConstants.WindowResult> m_result;

    //取得件数
    private int m_dataCount;
    //全体ランキング範囲
    private int m_dataRange;
    //現在選択中のランキング
    private RankingType m_nowType;
    //本人キャラクターのアカウントNo
    private int m_accountNo;
    //本人キャラクターの虎の巻ランキングBarID
    private int m_myBarID;

    //ランキングPrefabのpath
    private readonly string BAR_PATH = "Prefabs/UIParts/TotalPointRankingParts";
    //非選択状態のスプライト
    private readonly string NON_SELECT_SPRITE = "v2_reward_fae_sel_black";
    //選択状態のスプライト
    private readonly string SELECT_SPRITE = "v2_reward_fae_sel_green";
    //取得した虎の巻ランキングで被っているものを判別するためのカラー
    private readonly Color32 SELECT_COLOR = new Color32(153, 255, 51, 255);
    //ボタン選択中の色
    private readonly Color32 BUTTONSELECT_COLOR = new Color32(84, 255, 0, 80);


    //this コンストラクタ
    public TotalPointRankingWindow()
    {
    }

    /// <summary>
    /// ウインドウ作成
    /// </summary>
    public static TotalPointRankingWindow Create(System.Action<GameConstants.WindowResult> in_result)
    {
        // Setup happens in Awake, not here; Create only stores the result callback on the
        // component found on the created object.
        TotalPointRankingWindow result = CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, GameConstants.UI_ROOT_PATH, "Prefabs/UIParts/TotalPointRankingWindow", true).GetComponent<TotalPointRankingWindow>();
        result.m_result = in_result;
        return result;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Counters start at 0 and m_nowType at None. None is what lets the ClickTopRankingButton
        // call at the end of Awake pass its same-tab guard and start the first fetch.
        m_dataCount = 0;
        m_dataRange = 0;
        m_accountNo = 0;
        m_myBarID = 0;
        //ランキングタブの表示形態を保持
        m_nowType = RankingType.None;

        //ボタンタブの名前を変更する
        string count = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TOTAL_POINT_RANKING_EVENT_RANKING_TOP).value[0];
        string range = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TOTAL_POINT_RANKING_EVENT_MY_RANKING_RANGE).value[0];
        // int.Parse throws on a non-numeric constant, which would stop Awake before the labels and
        // commands are set. The raw count string, not the parsed value, is formatted into the top
        // tab label.
        m_dataCount = int.Parse(count);
        m_dataRange = int.Parse(range);

        m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.RANKING_WINDOW_TITLE);
        m_topRankingButtonLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.RANKING_WINDOW_TOP_RANKING), count);
        m_myRankingButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.RANKING_WINDOW_MY_RANKING);

        //閉じるボタン
        m_returnButton.label_text = StringTable.GetStringTable(StringTable.TableData.LABEL_CLOSE);
        SetReturnButtonCommand(() => Return());

        //TopRanking・MyRankingに移動する実行時のコマンド
        SetTopRankingButtonCommand(() => ClickTopRankingButton());
        // The lambdas defer to the click methods, so each tab's m_nowType guard is checked at
        // click time.
        SetMyRankingButtonCommand(() => ClickMyRankingButton());

        //DBのトータルポイントランキングを取得し、ランキングバーを作る
        ClickTopRankingButton();
    }

    /// <summary>
    /// Topランキング取得
    /// </summary>
    /// <returns></returns>
    IEnumerator GetTotalPointRanking()
    {
        //取得件数分のDBの虎の巻ランキングデータの取得リクエストを出す
        TotalPointRankingEventRankingResponse data = null;
        // The coroutine waits here until the request finishes and its callback stores the
        // response; it passes 0 and the configured top count m_dataCount.
        yield return ((object)CommonApi.TotalPointRankingEventRankingGetStart(result => data = result, 0, m_dataCount));

        //バー用データリストを作る
        List<object> barDataList = null;
        // A null response leaves barDataList null, so the existing bars are kept and only the focus is
        // rebuilt.
        if (data != null)
        {
            barDataList = new List<object>();
            // Entries are boxed into a List<object>, and the bar callback casts each one back to
            // TotalPointRankingEventRanking by index.
            for (int i = 0; i < data.dataS.Length; i++)
            {
                barDataList.Add(data.dataS[i]);
            }
        }

        //バーデータリストを作ったら虎の巻ランキングバーを作る
        if (barDataList != null)
        {
            //ランキングBarリストを空にする
            if (m_barList != null)
            {
                // The old bars are cleared and destroyed before new ones are created, and the new
                // list arrives through the second callback passed below.
                m_barList.Clear();
            }
            m_ScrollBarPanel.AllBarDestroy();

            //バーを生成する
            m_ScrollBarPanel.CreateAndSetBar<TotalPointRankingBar>(
                (bar, no) =>
                {
                    // Init receives the current m_accountNo and returns a number. A positive
                    // result marks that bar as the player's: the number becomes m_accountNo and
                    // the index becomes m_myBarID. Example: if bar 4 returns 1203, later bars get
                    // 1203 and m_myBarID is 4.
                    int characterNo = bar.Init((TotalPointRankingEventRanking)barDataList[no], m_accountNo);

                    if (characterNo > 0)
                    {
                        //キャラNoが一致していたら、本人キャラのアカウントNoを更新する
                        m_accountNo = characterNo;
                        //自身のバーを格納する
                        m_myBarID = no;
                    }
                },
                (list) => { m_barList = list; },
                barDataList.Count,
                BAR_PATH,
                this);
        }

        //使ったリソースを解放する
        data = null;

        // Focus is rebuilt even when the response was null, so the return button stays reachable.
        SetFocus();
    }

    /// <summary>
    /// MyRanking取得
    /// </summary>
    /// <returns></returns>
    IEnumerator GetMyRanking()
    {
        //全体の虎の巻ランキングデータ・本人ランキング取得リクエストを出す
        TotalPointRankingEventMyRankingDataResponse data = null;
        // Requests the entries around the player's own rank, sized by m_dataRange from constant
        // data.
        yield return ((object)CommonApi.TotalPointRankingEventMyRankingDataGetStart(result => data = result, m_dataRange));

        //バー用データリストを作る
        List<object> barDataList = null;
        if (data != null)
        {
            barDataList = new List<object>();
            for (int i = 0; i < data.dataS.Length; i++)
            {
                barDataList.Add(data.dataS[i]);
            }
        }

        //バーデータリストを作ったら虎の巻ランキングバーを作る
        if (barDataList != null)
        {
            //ランキングBarリストを空にする
            if (m_barList != null)
            {
                m_barList.Clear();
            }
            // Once the bars exist, the view selects the player's bar and then the bar two below it
            // to scroll, but only when that bar exists. With 10 entries and m_myBarID 3, 5 is
            // below 10, so both moves run. With m_myBarID 8, 10 is not below 10, so nothing
            // scrolls.
            m_ScrollBarPanel.AllBarDestroy();

            //バーを生成する
            m_ScrollBarPanel.CreateAndSetBar<TotalPointRankingBar>(
                (bar, no) =>
                {
                    // The player is matched the same way as in the top ranking. If no bar returns
                    // a positive number, m_myBarID keeps its prior value, which starts at 0.
                    int characterNo = bar.Init((TotalPointRankingEventRanking)barDataList[no], m_accountNo);

                    if (characterNo > 0)
                    {
                        //キャラNoが一致していたら、本人キャラのアカウントNoを更新する
                        m_accountNo = characterNo;

                        //自身のバーを格納する
                        m_myBarID = no;
                    }
                },
                (list) => { m_barList = list; },
                barDataList.Count,
                BAR_PATH,
                this);

            //リストの件数が範囲を超えていたらスキップ
            if (data.dataS.Length > 0 && m_myBarID + 2 < data.dataS.Length)
            {
                //選択されているバーをMyバーにする
                m_ScrollBarPanel.MoveSelectBar(m_barList[m_myBarID].gameObject);
                //2位下のバーにスクロールする
                m_ScrollBarPanel.MoveSelectBar(m_barList[m_myBarID + 2].gameObject);
            }
        }

        //使ったリソースを解放する
        data = null;

        // Runs after the scroll moves, so the focus list uses the m_barList just assigned.
        SetFocus();
    }

    /// <summary>
    /// クリック時に個々のボタンオブジェクトのコンポーネントを特定して処理する
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        //戻るボタン, and the TopRanking/MyRanking tabs: the children that carry a command
        if (component.GetComponent<ButtonCommandComponent>() != null)
        {
            // A command runs only if the object also has an enabled Collider. Either way the click
            // ends here and is never handled as a bar click.
            ButtonCommandComponent buCommand = component.GetComponent<ButtonCommandComponent>();
            Collider collider = component.GetComponent<Collider>();
            if (buCommand != null && collider != null && collider.enabled)
            {
                buCommand.Execute();
            }
            return;
        }

        //ランキングバー
        ClickRankingBar(component);
    }

    /// <summary>
    /// 閉じるボタンコマンド設定
    /// </summary>
    void SetReturnButtonCommand(Action command)
    {
        // Awake calls each command setter once, so each button carries a single added command.
        m_returnButton.gameObject.AddComponent<ActionCommandComponent>().action = command;
    }

    /// <summary>
    /// Android戻るキー
    /// </summary>
    public override void OnBackKey()
    {
        //戻るボタンを押したときと同じ処理をする
        OnChildClick(m_returnButton.gameObject);
    }

    /// <summary>
    /// 戻る
    /// </summary>
    void Return()
    {
        //結果通知: back to the menu, as the reward window's return
        m_result(GameConstants.WindowResult.CANCEL);
        //消滅
        DestroyImmediate(gameObject);
    }

    /// <summary>
    /// TopRanking表示ボタンコマンド設定
    /// </summary>
    void SetTopRankingButtonCommand(Action command)
    {
        m_topRankingButton.AddComponent<ActionCommandComponent>().action = command;
    }

    /// <summary>
    /// TopRanking表示
    /// </summary>
    void ClickTopRankingButton()
    {
        //表示中のタブと押したタブが同じ場合なにもしない
        if (m_nowType == RankingType.TopRanking)
        {
            // Repeated clicks on the shown tab return here, so no second request or bar rebuild
            // starts.
            return;
        }

        //表示すべきランキング情報をDBから取得する
        StartCoroutine(GetTotalPointRanking());

        // StartCoroutine returns at the coroutine's first yield. So m_nowType and the tab look
        // change right away, before the ranking data arrives.
        m_nowType = RankingType.TopRanking;
        //ボタン・背景色を変更
        m_topRankingButtonBack.color = BUTTONSELECT_COLOR;
        // The selected tab gets BUTTONSELECT_COLOR with SELECT_SPRITE, and the other tab goes back
        // to white with NON_SELECT_SPRITE.
        m_topRankingButtonBack.spriteName = SELECT_SPRITE;
        m_myRankingButtonBack.color = Color.white;
        m_myRankingButtonBack.spriteName = NON_SELECT_SPRITE;
    }

    /// <summary>
    /// MyRanking表示ボタンコマンド設定
    /// </summary>
    void SetMyRankingButtonCommand(Action command)
    {
        m_myRankingButton.AddComponent<ActionCommandComponent>().action = command;
    }

    /// <summary>
    /// MyRanking表示
    /// </summary>
    void ClickMyRankingButton()
    {
        //表示中のタブと押したタブが同じ場合なにもしない
        if (m_nowType == RankingType.MyRanking)
        {
            return;
        }

        //取得済みの虎の巻ランキングの後、本人ランキングを取得する
        StartCoroutine(GetMyRanking());

        // The m_accountNo found by an earlier fetch is kept and passed into this fetch's bar Init
        // calls.
        m_nowType = RankingType.MyRanking;
        //ボタン・背景色を変更
        m_myRankingButtonBack.color = BUTTONSELECT_COLOR;
        m_myRankingButtonBack.spriteName = SELECT_SPRITE;
        m_topRankingButtonBack.color = Color.white;
        m_topRankingButtonBack.spriteName = NON_SELECT_SPRITE;
    }

    /// <summary>
    /// ProfileWindow実行
    /// </summary>
    void ClickRankingBar(GameObject component)
    {
        // Any clicked child without a ButtonCommandComponent is handled as a ranking bar, and its
        // MetaData is cast back to the entry it was built from.
        TotalPointRankingEventRanking data = (TotalPointRankingEventRanking)component.GetComponent<TotalPointRankingBar>().MetaData;

        //本人のランキングはスキップ
        if (data.accountNo == m_accountNo)
        {
            return;
        }

        // The player's own entry, matched by m_accountNo, opens nothing. For any other entry, the
        // character number picks the profile to show.
        int charaNo = data.characterNo;

        //プロフィールウインドウを開く
        FriendProfileExec.Create(
            result =>
            {
                //ウインドウ終了
                gameObject.SetActive(true);
            },
            charaNo
        );

        // The window is hidden only after the profile window is created. The profile's result
        // callback shows it again, whatever the result.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// フォーカス設定
    /// </summary>
    void SetFocus()
    {
        if (m_focus != null)
        {
            // The old focus object is destroyed at once, so only one focus controller covers the
            // window when the new one is made.
            DestroyImmediate(m_focus.gameObject);
        }
        // Focus moves in a single horizontal direction through the list order: the return button
        // first, then the bars by index.
        m_focus = UIFocusableComponent.CreateAndSetFocus(
            GetFocusObjList().ToArray(),
            UIFocusableComponent.OperationMode.SINGLE_DIRECTION_H,
            this.gameObject
        );
    }

    /// <summary>
    /// フォーカス制御の対象になるゲームオブジェクトのリスト取得
    /// </summary>
    List<GameObject> GetFocusObjList()
    {
        // m_barList is null before any bar list has arrived; the loop condition then adds only the
        // return button.
        List<GameObject> objList = new List<GameObject>();

        //戻るボタン
        objList.Add(m_returnButton.gameObject);

        //ランキングリスト
        for (int i = 0; m_barList != null && i < m_barList.Count; i++)
        {
            objList.Add(m_barList[i].gameObject);
        }

        return objList;
    }

}
