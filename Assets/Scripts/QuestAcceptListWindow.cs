/*
 * Shows the player's acceptable quests as a scrollable list of bars next to a detail pane, and
 * lets the player select a quest, pin it to the quest info panel, or jump to its report map. Start
 * runs Init as a coroutine. Init fetches inventory, equipment, achievement clears and the
 * acceptable-quest list one after another, then builds the bars, sets focus and selects the first
 * bar. Clicking a bar goes through SelectExec. The progress button and the report button are gated
 * by m_isInit and m_isYesNoSelect, which keep input out until loading finishes and while a request
 * is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Game.UI.QuestMenu;

using UnityEngine;

public class QuestAcceptListWindow : UiPanelControl
{
    [SerializeField] private AcceptQuestDetailMenu m_qdDetailWindow = null;
    [SerializeField] private UILabel m_titleLabel = null;
    /// <summary>
    /// Together with m_progressBack and m_progressCol, this label forms the progress button, and
    /// its parent object is what gets shown or hidden.
    /// </summary>
    [SerializeField] private UILabel m_progressLabel = null;
    [SerializeField] private UISprite m_progressBack = null;
    /// <summary>
    /// This collider is turned off for guerrilla raid, world boss and world quests so the progress
    /// button cannot be pressed.
    /// </summary>
    [SerializeField] private BoxCollider m_progressCol = null;

    [SerializeField] private UIDraggablePanel m_questAcceptPanel = null;
    [SerializeField] private UIGrid m_grid = null;

    /// <summary>
    /// Holds only bars for quests found in the quest data; the empty-list placeholder is never
    /// added, so a count of zero means nothing is selectable.
    /// </summary>
    private List<QuestBar> m_barList = null;
    /// <summary>
    /// The highlighted bar; it stays null until Init selects one and also when the list is empty.
    /// </summary>
    private QuestBar m_selectBar = null;

    private NPCElement m_selectQuestAcceptNPCinfo = null;

    /// <summary>
    /// Bars skip entries whose quest id is missing from the quest data, so a bar's position need
    /// not match its index here.
    /// </summary>
    private QuestAcceptInfo[] m_questAcceptArray;//!<受領可能クエスト情報

    /// <summary>
    /// This grey is applied to both the label and its background when the progress button is
    /// disabled.
    /// </summary>
    private readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, 255);

    private GameObject m_barPrefab = null;

    /// <summary>
    /// The bag, equipment and achievement fields are filled by Init's server callbacks and are null
    /// until those arrive; every progress calculation reads them.
    /// </summary>
    private InventoryListResponsePacket.Bag[] m_bag;
    private EquipListResponsePacket m_equip;
    private int[] m_achieve;

    /// <summary>
    /// Set while the progress button's request runs; it blocks bar selection, further progress
    /// presses and the report dialog.
    /// </summary>
    private bool m_isYesNoSelect = false;
    /// <summary>
    /// Set only as Init's last step, so clicks arriving during loading are ignored.
    /// </summary>
    private bool m_isInit = false;

    private UIFocusableComponent m_focusCom = null;
    /// <summary>
    /// One cached delegate is handed to every real bar, so any bar click reaches SelectExec.
    /// </summary>
    private Action<QuestBar> onSelectQuestCallback = null;

    protected override void Awake()
    {
        // The main UI is hidden before base.Awake runs.
        UIManager.MainUIVisible = false;
        base.Awake();

        // If this load returns null, CreateBar builds no bars.
        m_barPrefab = (GameObject)Resources.Load("Prefab/UI/QuestPanelList");

        m_progressLabel.text = StringTable.GetStringTable(StringTable.TableData.CLEAR_WAIT);
        m_barList = new List<QuestBar>();

        onSelectQuestCallback = SelectExec;
        m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.QUEST_LIST_TITLE) + "\n" + QuestUtil.GetOrderCategoryName(QuestUtilInfo.OrderCategory.PC_ACCEPT_ORDER);
    }

    private void Start()
    {
        StartCoroutine(Init());
    }

    void OnDestroy()
    {
        // 前の庭前クエスト情報があるなら削除
        if (null != m_selectBar)
        {
            QuestUtil.DeleteNewAcceptQuest(m_selectBar.QuestElement.quest_id);
        }

        MenuIconExec.IconOnOff(MenuIconDatas.IconKind.QuestAccept, true);
    }

    /// <summary>
    /// Each request's callback stores its result, and the next request starts only after the
    /// previous one yields, so CreateBar sees all four results; the connect dialog covers the whole
    /// wait.
    /// </summary>
    IEnumerator Init()
    {
        CommonUtil.CreateConnectDialog();
        yield return CommonApi.GetInventoryItemListStart((InventoryListResponsePacket _obj) =>
        {
            m_bag = _obj.inBag;
        });

        yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>((equipList) =>
        {
            m_equip = equipList;
        }, new EquipListRequestPacket());

        yield return CommonApi.AchieveGetClearListStart((int[] dst) =>
        {
            m_achieve = dst;
        });

        yield return CommonApi.QuestAcceptListStart((QuestAcceptListResponse arg) =>
        {
            m_questAcceptArray = arg.infoS;
        });

        // CreateBar must come before SetFocus because the focus list is read from m_barList.
        CreateBar();
        SetFocus();

        // The progress button appears only if the stored first-display flag is nonzero and the
        // info-display setting is enabled.
        m_progressLabel.transform.parent.gameObject.SetActive(PlayerPrefs.GetInt(QuestInfoPanelManager.FIRST_DISP_KEY) != 0 && CommonApi.LoadQuestInfoDispEnbale());
        // The label turns green only when the first acceptable quest is the one the info panel
        // already shows.
        if (m_questAcceptArray.Length > 0 && m_questAcceptArray[0].quest_id == QuestInfoPanelManager.Instance.QuestID)
        {
            m_progressLabel.color = Color.green;
            m_progressLabel.text = StringTable.GetStringTable(StringTable.TableData.QUEST_INFO_MESSAGE);
        }
        else
        {
            m_progressLabel.color = Color.white;
            m_progressLabel.text = StringTable.GetStringTable(StringTable.TableData.CLEAR_WAIT);
        }

        CommonUtil.DeleteConnectDialog();

        if (m_barList.Count > 0)
        {
            m_selectQuestAcceptNPCinfo = QuestUtil.CheckEnableReportmapChange(m_barList[0].QuestElement.accept_npc);
            // Reporting is enabled only if an NPC was found and progress is at least 100; for
            // example, 100 with an NPC enables it, while 99 does not.
            m_qdDetailWindow.SetQuestInfo(m_barList[0], ref m_bag, ref m_equip, m_selectQuestAcceptNPCinfo != null && QuestUtil.GetQuestProgress(m_barList[0].QuestElement, m_barList[0].QuestAcceptInfo, m_bag, m_equip, m_achieve) >= 100);
            m_barList[0].ChangeColor(true);
            m_selectBar = m_barList[0];
            // The report callback is wired only when a real quest is selected.
            m_qdDetailWindow.reportButtonClickAction = new Action(ReportButtonAction);
        }
        else
        {
            // The placeholder bar gets a null callback and is not stored, so it cannot be selected
            // or focused.
            GameObject _emptyBarGo = CommonApi.CreatePreUI(m_barPrefab, m_grid.transform);
            QuestBar _emptyBar = _emptyBarGo.GetComponent<QuestBar>();
            _emptyBar.Initialize(QuestListMenuItem.CreateForEmpty(QuestUtilInfo.OrderCategory.PC_ACCEPT_ORDER), null);

            m_grid.Reposition();
            m_questAcceptPanel.ResetPosition();

            m_progressLabel.transform.parent.gameObject.SetActive(false);
            m_selectBar = null;
        }

        m_isInit = true;
    }

    /// <summary>
    /// For each accepted quest with data, CreateBar instantiates a bar under the grid, makes
    /// dragging the bar scroll the panel, computes progress and initializes the bar; the grid is
    /// laid out once after all bars exist.
    /// </summary>
    void CreateBar()
    {
        if (null != m_barPrefab)
        {
            for (int cnt = 0; cnt < m_questAcceptArray.Length; cnt++)
            {
                QuestElement wkElement = GlobalResources.GLOBAL_RESOURCES.questData.find(m_questAcceptArray[cnt].quest_id);
                if (null == wkElement)
                {
                    continue;
                }

                GameObject _listBarGo = CommonApi.CreatePreUI(m_barPrefab, m_grid.transform);
                if (null != _listBarGo)
                {
                    UIDragPanelContents uIDragPanelContents = _listBarGo.AddComponent<UIDragPanelContents>();
                    uIDragPanelContents.draggablePanel = m_questAcceptPanel;

                    QuestBar _listBar = _listBarGo.GetComponent<QuestBar>();

                    int _progress = QuestUtil.GetQuestProgress(wkElement, m_questAcceptArray[cnt], m_bag, m_equip,m_achieve);
                    var bar = Game.UI.QuestMenu.QuestListMenuItem.CreateForNormalQuest(QuestUtilInfo.OrderCategory.PC_ACCEPT_ORDER, wkElement, RoutineCampaignUtil.FindActiveCampaign(wkElement), m_questAcceptArray[cnt], _progress);
                    _listBar.Initialize(bar, onSelectQuestCallback);

                    m_barList.Add(_listBar);
                    // IsNew is set after Initialize because it reads the quest id from the bar's
                    // element.
                    _listBar.IsNew = QuestUtil.ContainsNewAcceptQuest(_listBar.QuestElement.quest_id);
                }
            }

            m_grid.Reposition();
            m_questAcceptPanel.ResetPosition();
        }
    }

    /// <summary>
    /// Selection is ignored while a progress request is pending.
    /// </summary>
    void SelectExec(QuestBar _selectBar)
    {
        if (m_isYesNoSelect)
        {
            return;
        }

        m_selectQuestAcceptNPCinfo = QuestUtil.CheckEnableReportmapChange(_selectBar.QuestElement.accept_npc);
        // The report flag is computed the same way as in Init: an NPC must be found and progress
        // must be at least 100.
        m_qdDetailWindow.SetQuestInfo(_selectBar, ref m_bag, ref m_equip, m_selectQuestAcceptNPCinfo != null && QuestUtil.GetQuestProgress(_selectBar.QuestElement, _selectBar.QuestAcceptInfo, m_bag, m_equip, m_achieve) >= 100);

        // 前の庭前クエスト情報があるなら削除
        QuestUtil.DeleteNewAcceptQuest(m_selectBar.QuestElement.quest_id);

        // The stored new mark and the visual new mark of the bar being left are both cleared
        // before the selection moves.
        m_selectBar.IsNew = false;

        foreach (QuestBar bar in m_barList)
        {
            // Only the chosen bar is highlighted; all others are reset.
            bar.ChangeColor(bar == _selectBar);
        }

        m_selectBar = _selectBar;
        // These quest kinds cannot be pinned, so the button is greyed and its collider disabled;
        // PushProgressButton also rejects them.
        if (_selectBar.QuestElement.isGuerrillaRaidQuest || _selectBar.QuestElement.isWorldBossQuest || _selectBar.QuestElement.isWorldQuest)
        {
            m_progressLabel.text = StringTable.GetStringTable(StringTable.TableData.CLEAR_WAIT);
            m_progressCol.enabled = false;
            m_progressLabel.color = m_progressBack.color = OFF_BUTTON_COLOR;
        }
        else
        {
            m_progressCol.enabled = true;
            m_progressLabel.color = m_progressBack.color = Color.white;
            // すでにウインドウ表示中であるか
            if (QuestInfoPanelManager.Instance.QuestID != m_selectBar.QuestElement.quest_id)
            {
                m_progressLabel.text = StringTable.GetStringTable(StringTable.TableData.CLEAR_WAIT);
            }
            else
            {
                m_progressLabel.text = StringTable.GetStringTable(StringTable.TableData.QUEST_INFO_MESSAGE);
                m_progressLabel.color = Color.green;
            }
        }
    }

    public override void OnChildClick(GameObject component)
    {
        if (m_isInit)
        {
            // Clicks are routed by object name, and only "ProgressButton" is handled here.
            string _gameobjName = component.name;
            if (null != _gameobjName)
            {
                if (_gameobjName.Equals("ProgressButton"))
                {
                    if (!m_isYesNoSelect)
                    {
                        StartCoroutine(PushProgressButton());
                    }
                }
            }
        }

        return;
    }

    /// <summary>
    /// Acts as a toggle: if the selected quest is not on the info panel it is sent there, otherwise
    /// the panel's quest is suspended and the label is reset.
    /// </summary>
    IEnumerator PushProgressButton()
    {
        // 調査困難な原因は分からないが
        // プレファブを複数持っているためか開始初期化直後にOnChildClickが呼ばれ
        // m_isInit が効かない場合がある
        // isControlPermit の方が効果的
        if (!m_qdDetailWindow.isControlPermit)
            yield break;

        if (m_selectBar.QuestElement.isGuerrillaRaidQuest || m_selectBar.QuestElement.isWorldBossQuest || m_selectBar.QuestElement.isWorldQuest)
            yield break;

        if (QuestInfoPanelManager.Instance.QuestID != m_selectBar.QuestElement.quest_id)
        {
            // Controls stay locked until SetQuestData yields back, and the label changes only when
            // its callback reports success.
            isControlEnable(false);
            yield return QuestInfoPanelManager.Instance.SetQuestData((bool res) =>
            {
                if (res)
                {
                    m_progressLabel.text = StringTable.GetStringTable(StringTable.TableData.QUEST_INFO_MESSAGE);
                    m_progressLabel.color = Color.green;
                }
            }, m_selectBar.QuestElement, m_selectBar.QuestAcceptInfo, m_bag, m_equip, null);

            // コントロールを元に戻す
            isControlEnable(true);
        }
        else
        {
            QuestInfoPanelManager.Instance.SuspendQuest(-1);
            m_progressLabel.text = StringTable.GetStringTable(StringTable.TableData.CLEAR_WAIT);
            m_progressLabel.color = Color.white;
        }
    }

    /// <summary>
    /// A single switch keeps m_isYesNoSelect and the detail window's permit opposite to each other,
    /// so both lock and unlock together.
    /// </summary>
    private void isControlEnable(bool _enable)
    {
        m_isYesNoSelect = !_enable;

        m_qdDetailWindow.isControlPermit = _enable;
    }

    /// <summary>
    /// Looks up the accept NPC, hides both windows and swaps in a no-op report action so repeated
    /// clicks do nothing while the dialog is open.
    /// </summary>
    private void ReportButtonAction()
    {
        if (m_isInit)
        {
            if (m_isYesNoSelect) { return; }

            NPCElement acceptNPCInfo = GlobalResources.GLOBAL_RESOURCES.npcData.find(m_selectBar.QuestElement.accept_npc);
            if (acceptNPCInfo == null) { return; }

            m_qdDetailWindow.reportButtonClickAction = () => { };
            gameObject.SetActive(false);
            m_qdDetailWindow.gameObject.SetActive(false);

            var yesno = YesNoExec.Create(isYes =>
            {
                if (isYes)
                {
                    // Yes triggers the map change toward the accept NPC and leaves the windows
                    // hidden.
                    QuestUtil.QuestReportMapChange(acceptNPCInfo);
                }
                else
                {
                    // No restores both windows and re-hooks the report action.
                    gameObject.SetActive(true);
                    m_qdDetailWindow.gameObject.SetActive(true);
                    m_qdDetailWindow.reportButtonClickAction = new Action(ReportButtonAction);
                }
            }, StringTable.GetStringTable(StringTable.TableData.QUEST_REPORT_CONFIRM_MESSAGE), StringTable.GetStringTable(StringTable.TableData.QUEST_REPORT_CONFIRM_CAPTION));

            yesno.SetButtonText(StringTable.GetStringTable(StringTable.TableData.QUEST_INFO_BOARD_REPORT_BUTTON), StringTable.GetStringTable(StringTable.TableData.CANCEL));
        }
    }

    void SetFocus()
    {
        List<GameObject> objList = GetFocusObjList();
        // Focus runs through the bars, then the progress button, then the detail window's objects,
        // limited to the top canvas.
        m_focusCom = UIFocusableComponent.CreateAndSetFocus(objList.ToArray(), UIFocusableComponent.OperationMode.TOP_CANVAS_ONLY, gameObject);
    }

    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> _retGameObjectList = new List<GameObject>();

        for (int cnt = 0; cnt < m_barList.Count; cnt++)
        {
            _retGameObjectList.Add(m_barList[cnt].gameObject);
        }

        _retGameObjectList.Add(m_progressLabel.transform.parent.gameObject);
        _retGameObjectList.AddRange(m_qdDetailWindow.GetFocusObjList());

        return _retGameObjectList;
    }
}
