/*
 * Opens a scrolling list of reward bars for the current total-point ranking event, either ranking
 * rewards or cumulative point rewards. Create builds the window and stores the result callback.
 * Init must run before Start to set the reward type and title, because Start reads that type to
 * choose which bar list to build. Bar creation stores the bars in m_barList, and SetFocus then
 * rebuilds keyboard focus over the return button and those bars. The return button and the back
 * key both end in Return, which reports CANCEL and destroys the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// トータルポイントランキングイベント報酬ウィンドウ
/// </summary>
public class TotalPointRankingRewardWindow : UiPanelControl {

    /// <summary>
    /// 報酬タイプ
    /// </summary>
    public enum RewardType {

        /// <summary>
        /// ランキング報酬
        /// </summary>
        RankingReward,

        /// <summary>
        /// 累計ポイント報酬
        /// </summary>
        PointReward,

        /// <summary>
        /// なし
        /// </summary>
        None,
    }

    /// <summary>
    /// タイトルラベル
    /// </summary>
    [SerializeField]
    private UILabel m_titleLabel = null;      

    /// <summary>
    /// もどるボタン
    /// </summary>
    [SerializeField]
    private UITextButton m_returnButton = null;

    /// <summary>
    /// バープレハブパス
    /// </summary>
    private readonly string BAR_PATH = typeof(TotalPointRankingRewardWindow).Name + "/TotalPointRankingRewardBar";

    /// <summary>
    /// ランキング報酬データリスト
    /// </summary>
    private List<TotalPointRankingRewardBar> m_barList;

    /// <summary>
    /// スクロールバーパネル
    /// </summary>
    [SerializeField]
    private ScrollBarPanel m_ScrollBarPanel = null;

    /// <summary>
    /// 報酬の種類
    /// </summary>
    private RewardType m_rewardType = RewardType.None;

    /// <summary>
    /// 結果
    /// </summary>
    private Action<GameConstants.WindowResult> m_result;

    /// <summary>
    /// ウィンドウ内フォーカス管理用コンポーネント
    /// </summary>
    private UIFocusableComponent m_focus = null;

    /// <summary>
    /// 作成処理
    /// </summary>
    public static TotalPointRankingRewardWindow Create( Action<GameConstants.WindowResult> in_result ) {
        // The window is created as a child of the UI root from the prefab named after this class,
        // and the component is taken from it.
        var window = CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject,GameConstants.UI_ROOT_PATH,typeof(TotalPointRankingRewardWindow).Name,true).GetComponent<TotalPointRankingRewardWindow>();
        // The callback is stored for Return to call when the window closes.
        window.m_result = in_result;


        return window;
    }

    /// <summary>
    /// 処理開始前処理
    /// </summary>
    protected override void Awake() {
        base.Awake();

        m_titleLabel.text = string.Empty;
        m_returnButton.label_text = StringTable.GetStringTable(StringTable.TableData.RETURN);
        // Starts as None, so if Init is never called, Start builds no bars and the title stays
        // empty.
        m_rewardType = RewardType.None;

        // The return button's click runs Return through the ActionCommandComponent that
        // SetReturnButtonCommand adds.
        SetReturnButtonCommand(() => {
            Return();
        });
    }

    /// <summary>
    /// 開始処理
    /// </summary>
    private void Start() {
        // m_rewardType is set by Init; None matches neither branch, so no bars and no focus are
        // created.
        RewardType type = m_rewardType;

        // ランキング報酬を作成
        if ( type == RewardType.RankingReward ) {
            CreateRankingRewardBar();
        } else if ( type == RewardType.PointReward ) {
            CreatePointRewardBar();
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init( RewardType type ) {
        RewardType rewardType = type;
        m_rewardType = type;

        // The title is set only for the two real reward types; None leaves the empty text set in
        // Awake.
        if ( rewardType == RewardType.RankingReward ) {
            m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.TPRANK_RANKING_REWARD_WINDOW);
        } else if ( rewardType == RewardType.PointReward ) {
            m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.TPRANK_REWARD_WINDOW);
        }
    }

    /// <summary>
    /// ランキング報酬バーを作成
    /// </summary>
    private void CreateRankingRewardBar() {
        // Looks up the ranking reward rows for the current event ID. A null result returns early,
        // so no bars are made and SetFocus is not called.
        TotalPointRankingEventRankingRewardElement[] ele = GlobalResources.GLOBAL_RESOURCES.totalPointRankingEventRankingRewardData.findArray(TotalPointRankingManager.Inst.EVENTSTATUS.event_id);
        if ( ele == null ) {
            return;
        }

        // The first callback fills bar idx from ele[idx]. The second stores the created bars in
        // m_barList, which focus handling and GetIsGetID use.
        m_ScrollBarPanel.CreateAndSetBar<TotalPointRankingRewardBar>(( bar, idx ) => {
            bar.Init(ele[idx]);
        }, ( list ) => {
            m_barList = list;
        }, ele.Length,BAR_PATH,this);

        SetFocus();

    }

    /// <summary>
    /// 累計ポイント報酬バーを作成
    /// </summary>
    private void CreatePointRewardBar() {
        // Looks up the cumulative point reward rows for the current event. A null result returns
        // before any bars or focus are made.
        TotalPointRankingEventPointRewardElement[] ele = GlobalResources.GLOBAL_RESOURCES.totalPointRankingEventPointRewardData.findArray(TotalPointRankingManager.Inst.EVENTSTATUS.event_id);
        if ( ele == null ) {
            return;
        }

        // The player's current ranking points go to each bar, along with its reward row.
        int mypoint = TotalPointRankingManager.Inst.EVENTSTATUS.ranking_point;
        int isGetID = GetIsGetID();

        // -1 means either no bars exist yet or none has m_isGet set, so the bars are built.
        // Otherwise the list scrolls to the first bar that has m_isGet set, and no bars are
        // rebuilt.
        if ( isGetID == -1 ) {
            m_ScrollBarPanel.CreateAndSetBar<TotalPointRankingRewardBar>(( bar, idx ) => {
                bar.Init(ele[idx],mypoint);
            }, ( list ) => {
                m_barList = list;
            }, ele.Length,BAR_PATH,this);
        } else {
            m_ScrollBarPanel.MoveSelectBar(m_barList[isGetID].gameObject);
        }

        SetFocus();
    }

    /// <summary>
    /// 受け取りが終了しているIDを返す
    /// </summary>
    private int GetIsGetID() {
        // Returns the index of the first bar with m_isGet set, or -1 when m_barList is null or no
        // bar has it set.
        int ret = -1;
        if ( m_barList == null ) {
            return ret;
        }

        for ( int i = 0; i < m_barList.Count; i++ ) {
            if ( m_barList[i].m_isGet ) {
                ret = i;
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// 子オブジェクトクリック時の処理
    /// </summary>
    public override void OnChildClick( GameObject component ) {
        // A clicked object with a ButtonCommandComponent runs its command.
        ButtonCommandComponent cmdComponent = component.GetComponent<ButtonCommandComponent>();
        if ( cmdComponent != null ) {
            cmdComponent.Execute();
        } else if ( component.GetComponent<Collider>() != null ) {
            if ( component.GetComponent<Collider>().enabled ) {
            }
        }
    }

    /// <summary>
    /// 戻るボタンの通知を設定
    /// </summary>
    private void SetReturnButtonCommand( System.Action command ) {
        // Each call adds another ActionCommandComponent to the button; Awake calls this once.
        m_returnButton.gameObject.AddComponent<ActionCommandComponent>().action = command;
    }

    /// <summary>
    /// 戻るキー押下時の処理
    /// </summary>
    public override void OnBackKey() {
        // The back key goes through the same click handling as a press of the return button.
        OnChildClick(m_returnButton.gameObject);
    }

    /// <summary>
    /// 戻る
    /// </summary>
    private void Return() {
        // The callback runs before the window is destroyed, so the caller sees CANCEL while this
        // object still exists.
        m_result(GameConstants.WindowResult.CANCEL);
        
        DestroyImmediate(gameObject);
    }

    /// <summary>
    /// フォーカスをセット
    /// </summary>
    private void SetFocus() {
        if ( m_focus != null ) {
            // Removes the previous focus object so the window has only one focus manager after
            // bars are rebuilt.
            DestroyImmediate(m_focus.gameObject);
        }

        // Focus covers the return button and the current bars, in the order GetFocusObjList gives,
        // and uses EVERY_FRAME mode.
        m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(),UIFocusableComponent.OperationMode.EVERY_FRAME,gameObject);
    }


    private List<GameObject> GetFocusObjList() {
        // The return button is always first, followed by the bars in list order; if no bars were
        // created, it is the only entry.
        List<GameObject> objList = new List<GameObject>();

        objList.Add(m_returnButton.gameObject);

        if ( m_barList != null ) {
            for ( int i = 0; i < m_barList.Count; i++ ) {
                objList.Add(m_barList[i].gameObject);
            }
        }

        return objList;

    }
}
