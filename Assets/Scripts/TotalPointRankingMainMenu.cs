/*
 * Shows the main menu of a point-ranking event and routes the player to its sub-windows. Create
 * builds the panel under the UI root and stores the result callback. Awake fills the labels from
 * the manager's event data and status, wires each button to its action, looks up the help book
 * entry and builds the focus order. Start then compares the current time with the event period and
 * greys out buttons to match. Each sub-window hides this panel while open, closes it and reports
 * CLOSE when the child returns OK, and shows it again when the child returns CANCEL.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class TotalPointRankingMainMenu : UiPanelControl
{
    [SerializeField]
    private UILabel m_titleLabel;
    [SerializeField]
    private UILabel m_dateLabel;
    [SerializeField]
    private UILabel m_rankLabel;
    [SerializeField]
    private UILabel m_totaPointLabel;
    [SerializeField]
    private UILabel m_nextRewardLabel;
    [SerializeField]
    private UILabel m_nextRewardPointLabel;
    [SerializeField]
    private UILabel m_nextRewardDifferenceLabel;

    [SerializeField]
    private UISprite m_makeRoomButtonSprite;

    [SerializeField]
    private UITextButton m_closeButton;
    [SerializeField]
    private UITextButton m_makeRoomButton;
    [SerializeField]
    private UITextButton m_rankingButton;
    [SerializeField]
    private UITextButton m_rankingRewardButton;
    [SerializeField]
    private UITextButton m_totalPointRewardButton;

    [SerializeField]
    private GameObject m_helpBookButton;

    UIFocusableComponent m_focus;

    HelpBookElement m_helpBookElement;
    System.Action<GameConstants.WindowResult> m_result;

    bool m_isInSession;

    /// <summary>
    /// Close calls m_result without checking it, so callers must pass a non-null callback.
    /// </summary>
    public static TotalPointRankingMainMenu Create(System.Action<GameConstants.WindowResult> in_result)
    {
        var window = CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, GameConstants.UI_ROOT_PATH, "TotalPointRanking/UI/TotalPointRankingMainMenu", true).GetComponent<TotalPointRankingMainMenu>();
        window.m_result = in_result;
        return window;
    }

    /// <summary>
    /// Buttons must exist with their commands before SetFocus, which builds the focus list from
    /// those same button objects.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        SetHelpBookElement();	//!< helpBook情報の取得

        SetText();
        SetButtomCommand();

        SetFocus();
    }

    /// <summary>
    /// Init has no yield before its end, so the button states are applied in full during the first
    /// Start call.
    /// </summary>
    IEnumerator Start()
    {
        StartCoroutine(Init());
        yield break;
    }

    /// <summary>
    /// The event is in session when startDate &lt;= now &lt; endDate, using local time. For
    /// example, with an end of 20:00, the time 19:59 counts as in session but 20:00 does not. With
    /// no event data the flag stays false, and ChangeButtonActive takes its separate no-data
    /// branch.
    /// </summary>
    IEnumerator Init()
    {
        //入室可能かどうかフラグを設定する
        //一先ずイベント開始前か終了後はfalseとしておく
        m_isInSession = false;
        if (TotalPointRankingManager.Inst.EVENTDATA != null)
        {
            if (TotalPointRankingManager.Inst.EVENTDATA.startDate <= System.DateTime.Now && System.DateTime.Now < TotalPointRankingManager.Inst.EVENTDATA.endDate)
            {
                m_isInSession = true;
            }
        }

        ChangeButtonActive(m_isInSession);
        yield break;
    }

    /// <summary>
    /// The title, status panel and date are filled only when event data exists; otherwise those
    /// labels keep the prefab's text.
    /// </summary>
    private void SetText()
    {
        if (TotalPointRankingManager.Inst.EVENTDATA != null)
        {
            m_titleLabel.text = TotalPointRankingManager.Inst.EVENTDATA.eventName;
            SetStatusPanelText();
            SetDateText();
        }
        // The button labels are set whether or not event data exists.
        m_closeButton.label_text = StringTable.GetStringTable(StringTable.TableData.TPR_UI_010);
        m_makeRoomButton.label_text = StringTable.GetStringTable(StringTable.TableData.TPR_UI_003);
        m_rankingButton.label_text = StringTable.GetStringTable(StringTable.TableData.TPR_UI_004);
        m_rankingRewardButton.label_text = StringTable.GetStringTable(StringTable.TableData.TPR_UI_005);
        m_totalPointRewardButton.label_text = StringTable.GetStringTable(StringTable.TableData.TPR_UI_009);
    }

    /// <summary>
    /// A rank above zero is shown through the formatted rank string, while zero or below shows the
    /// fixed TPR_UI_002 text instead.
    /// </summary>
    private void SetStatusPanelText()
    {
        var _eventStatus = TotalPointRankingManager.Inst.EVENTSTATUS;

        int _myPoint = _eventStatus.ranking_point;
        m_totaPointLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TPR_UI_006), _myPoint);

        if (_eventStatus.ranking_rank > 0)
        {
            m_rankLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TPR_UI_001), _eventStatus.ranking_rank);
        }
        else
        {
            m_rankLabel.text = StringTable.GetStringTable(StringTable.TableData.TPR_UI_002);
        }

        // findNext takes the current points and the event id; a null result hides all three
        // next-reward labels rather than leaving stale prefab text.
        var _rewardData = GlobalResources.GLOBAL_RESOURCES.totalPointRankingEventPointRewardData.findNext(_myPoint, _eventStatus.event_id);
        if (_rewardData == null)
        {
            m_nextRewardLabel.enabled = false;
            m_nextRewardPointLabel.enabled = false;
            m_nextRewardDifferenceLabel.enabled = false;
        }
        else
        {
            m_nextRewardLabel.text = StringTable.GetStringTable(StringTable.TableData.TPR_UI_007);
            m_nextRewardPointLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TPR_UI_008), _rewardData.rewardPoint);

            // This is the points still needed for the next reward, for example 500 - 320 = 180.
            int _difference = _rewardData.rewardPoint - _myPoint;
            m_nextRewardDifferenceLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TPR_UI_011), _difference);
        }
    }

    private void SetDateText()
    {
        var data = TotalPointRankingManager.Inst.EVENTDATA;
        // The Japanese date pattern is fixed, and "ddd" gives the weekday abbreviation of the
        // current culture.
        m_dateLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TPR_UI_012), data.startDate.ToString("yyyy年M月d日(ddd) HH時mm分"), data.endDate.ToString("yyyy年M月d日(ddd) HH時mm分"));
    }

    /// <summary>
    /// Closeボタン押下
    /// </summary>
    private void Close()
    {
        // The callback runs before the object is destroyed, so the caller still sees a live panel
        // while handling CLOSE (the manager closes on it).
        m_result(GameConstants.WindowResult.CLOSE);
        // DestroyImmediate removes the object at once rather than at the end of the frame, so no
        // code may use this component after Close returns.
        DestroyImmediate(gameObject);
    }

    /// <summary>
    /// 集会所ロビーに移動するか確認する
    /// </summary>
    private void CreateMakeRoomWhindow()
    {
        // The panel is hidden so that only the child window is visible. Results other than OK or
        // CANCEL leave it hidden.
        gameObject.SetActive(false);
        var _temp = TotalPointRankingSelectDungeon.Create((res) =>
        {
            if (res == GameConstants.WindowResult.OK) Close();
            if (res == GameConstants.WindowResult.CANCEL) gameObject.SetActive(true);
        });
        // The event id is set on the window returned by Create.
        _temp.EVENTID = TotalPointRankingManager.Inst.EVENTSTATUS.event_id;
    }

    /// <summary>
    /// ランキングを表示するか確認する
    /// </summary>
    private void CreateRankingWindow()
    {
        //このウィンドウが戻る時と同様の挙動を行う
        gameObject.SetActive(false);
        // Unlike the other children, the ranking window gets no setup after Create.
        TotalPointRankingWindow.Create((res) =>
        {
            if (res == GameConstants.WindowResult.OK) Close();
            if (res == GameConstants.WindowResult.CANCEL) gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// ランキング報酬ウィンドウへ
    /// </summary>
    private void CreateRankingRewardWindow()
    {
        gameObject.SetActive(false);
        var _temp = TotalPointRankingRewardWindow.Create((res) =>
        {
            if (res == GameConstants.WindowResult.OK) Close();
            if (res == GameConstants.WindowResult.CANCEL) gameObject.SetActive(true);
        });
        // Only the RewardType passed to Init differs from CreatePointRewardWindow; both buttons
        // open the same window class.
        _temp.Init(TotalPointRankingRewardWindow.RewardType.RankingReward);
    }

    /// <summary>
    /// 累計ポイント報酬ウィンドウへ
    /// </summary>
    private void CreatePointRewardWindow()
    {
        gameObject.SetActive(false);
        var _temp = TotalPointRankingRewardWindow.Create((res) =>
        {
            if (res == GameConstants.WindowResult.OK) Close();
            if (res == GameConstants.WindowResult.CANCEL) gameObject.SetActive(true);
        });
        _temp.Init(TotalPointRankingRewardWindow.RewardType.PointReward);
    }

    #region ButtomCommand
    /// <summary>
    /// Each Set...Command adds a new ActionCommandComponent to its button, so this method runs once
    /// per panel. A second call would add a second component to each button.
    /// </summary>
    private void SetButtomCommand()
    {
        SetHelpBookButtonCommand(() =>
        {
            OnClickHelpBook();
        });

        SetCloseButtonCommand(() =>
        {
            Close();
        });
        SetMakeRoomButtonCommand(() =>
        {
            CreateMakeRoomWhindow();
        });
        SetRankingButtonCommand(() =>
        {
            CreateRankingWindow();
        });

        SetRankingRewardButtonCommand(() =>
        {
            CreateRankingRewardWindow();
        });
        SetPointRewardButtonCommand(() =>
        {
            CreatePointRewardWindow();
        });
    }

    private void SetCloseButtonCommand(System.Action command)
    {
        var _collider = m_closeButton.gameObject.AddComponent<ActionCommandComponent>();
        _collider.action = command;
    }
    private void SetMakeRoomButtonCommand(System.Action command)
    {
        var _collider = m_makeRoomButton.gameObject.AddComponent<ActionCommandComponent>();
        _collider.action = command;
    }
    private void SetRankingButtonCommand(System.Action command)
    {
        var _collider = m_rankingButton.gameObject.AddComponent<ActionCommandComponent>();
        _collider.action = command;
    }
    private void SetRankingRewardButtonCommand(System.Action command)
    {
        var _collider = m_rankingRewardButton.gameObject.AddComponent<ActionCommandComponent>();
        _collider.action = command;
    }
    private void SetPointRewardButtonCommand(System.Action command)
    {
        var _collider = m_totalPointRewardButton.gameObject.AddComponent<ActionCommandComponent>();
        _collider.action = command;
    }

    /// <summary>
    /// With no event data, all four navigation buttons and the make-room sprite are greyed and
    /// their colliders disabled, whatever isActive is. With data, only the make-room button follows
    /// isActive, and the ranking and reward buttons stay usable after the event ends. The close and
    /// help buttons are never changed here.
    /// </summary>
    private void ChangeButtonActive(bool isActive)
    {
        if (TotalPointRankingManager.Inst.EVENTDATA == null)
        {
            m_makeRoomButton.GetComponent<BoxCollider>().enabled = false;
            m_makeRoomButton.label_color = Color.gray;
            m_rankingButton.GetComponent<BoxCollider>().enabled = false;
            m_rankingButton.label_color = Color.gray;
            m_rankingRewardButton.GetComponent<BoxCollider>().enabled = false;
            m_rankingRewardButton.label_color = Color.gray;
            m_totalPointRewardButton.GetComponent<BoxCollider>().enabled = false;
            m_totalPointRewardButton.label_color = Color.gray;
            m_makeRoomButtonSprite.color = Color.gray;
            return;
        }

        if (!isActive)
        {
            //非活性/活性状態の切り替え
            m_makeRoomButton.label_color = Color.gray;
            m_makeRoomButton.GetComponent<BoxCollider>().enabled = false;
            m_makeRoomButtonSprite.color = Color.gray;
            return;
        }

        m_makeRoomButton.label_color = Color.white;
        m_makeRoomButton.GetComponent<BoxCollider>().enabled = true;
        m_makeRoomButtonSprite.color = Color.white;
    }
    #endregion

    /// <summary>
    /// The back key goes through OnChildClick, so it obeys the same collider check as tapping the
    /// close button.
    /// </summary>
    public override void OnBackKey()
    {
        OnChildClick(m_closeButton.gameObject);
    }

    #region onHelpBookButtonClick
    private void SetHelpBookButtonCommand(System.Action command)
    {
        m_helpBookButton.AddComponent<ActionCommandComponent>().action = command;
    }

    /// <summary>
    /// With no help element the click does nothing. The help window's callback reshows this panel
    /// whatever result it returns.
    /// </summary>
    private void OnClickHelpBook()
    {
        if (m_helpBookElement != null)
        {
            gameObject.SetActive(false);
            var _helpBook = HelpContentExec.Create((res) =>
            {
                gameObject.SetActive(true);
            }, m_helpBookElement);
        }
    }
    #endregion

    /// <summary>
    /// A command runs only when the object has a ButtonCommandComponent and an enabled Collider.
    /// This is how the colliders disabled in ChangeButtonActive block both clicks and focus-driven
    /// activation.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        ButtonCommandComponent _comp = component.GetComponent<ButtonCommandComponent>();

        if (_comp != null)
        {
            var _child = component.GetComponent<Collider>();
            if (_child != null && _child.enabled)
            {
                _comp.Execute();
            }
        }
    }

    #region HelpBookSettup
    /// <summary>
    /// helpBookの情報のセットアップを行います
    /// </summary>
    private void SetHelpBookElement()
    {
        // The invite data found here is cast to ContentInviteElement; a failed cast would throw
        // rather than return null.
        var _helpBookUiData = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.SHOP_1496762709);
        if (_helpBookUiData != null)
        {
            ContentInviteElement _help = (ContentInviteElement)_helpBookUiData;

            //contentの利用可能判定を行う
            if (_help.isEnable)
            {
                //helpBookコンテントの外部定数取得
                this.m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(_help.help_book_id);
            }
        }
        else
        {
            //helpBook情報がない場合は非表示
            m_helpBookButton.SetActive(false);
        }

        // This check also covers the cases the else branch misses: invite data that is disabled,
        // or whose help_book_id finds no help book entry. In either case the help button is
        // hidden.
        if (m_helpBookElement == null)
        {
            //helpBook情報がない場合は非表示
            m_helpBookButton.SetActive(false);
            return;
        }
    }
    #endregion

    #region カーソル
    /// <summary>
    /// ページ内のフォーカス機能のセットアップ
    /// </summary>
    private void SetFocus()
    {
        // The list order becomes the left-to-right cursor order in horizontal mode.
        m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL, gameObject);
    }

    /// <summary>
    /// フォーカス対象のオブジェクトのリストを取得する
    /// sort順に追加する
    /// </summary>
    /// <returns></returns>
    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjectList = new List<GameObject>();

        // The order is close, ranking, ranking reward, point reward, then make room. The make-room
        // button is included even while its collider is disabled.
        focusObjectList.Add(m_closeButton.gameObject);

        focusObjectList.Add(m_rankingButton.gameObject);
        focusObjectList.Add(m_rankingRewardButton.gameObject);
        focusObjectList.Add(m_totalPointRewardButton.gameObject);

        focusObjectList.Add(m_makeRoomButton.gameObject);

        return focusObjectList;
    }

    #endregion
}
