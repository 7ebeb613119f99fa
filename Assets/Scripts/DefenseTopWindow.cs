/*
 * Drives a room-list screen. Awake builds a fixed pool of ten room bars, fills the static labels
 * from the string table, hooks page changes and the password checkbox, and sets up up/down focus
 * starting on the close button. Callers push room data through SetRoomInfos. UpdateCheckBox keeps
 * only the rooms whose has_password matches the checkbox, goes back to page 1, and
 * UpdateRoomInfoPage maps that page onto the bar pool. Button and room-bar clicks are not handled
 * here; they are raised again through public UnityEvents for other code to subscribe to, and the
 * back key acts like close.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.Events;


public class DefenseTopWindow : UiPanelControl
{
    public class ClickEvent : UnityEvent { }
    public class RoomClickEvent : UnityEvent<PvpRoomInfo> { }
    public class PassCheckBoxClickEvent : UnityEvent<bool> { }

    [SerializeField]
    private UILabel _leftTitleLabel;

    [SerializeField]
    private UILabel _rightTitleLabel;

    [SerializeField]
    private UILabel _joinTicketLabel;

    [SerializeField]
    private UILabel _joinTicketTimeLabel;

    [SerializeField]
    private UILabel _joinTicketDescLabel;

    [SerializeField]
    private UILabel _ticketButtonLabel;

    [SerializeField]
    private UILabel _createButtonLabel;

    [SerializeField]
    private UILabel _rankingButtonLabel;

    [SerializeField]
    private UILabel _closeButtonLabel;

    [SerializeField]
    private UILabel _updateButtonLabel;

    [SerializeField]
    private GameObject _helpBookButton;

    [SerializeField]
    private GameObject _ticketButton;

    [SerializeField]
    private GameObject _createButton;
    [SerializeField]
    private GameObject _rankingButton;
    [SerializeField]
    private GameObject _updateButton;
    [SerializeField]
    private GameObject _closeButton;

    [SerializeField]
    private BarPageControl _barPageControl;

    [SerializeField]
    private UIGrid _barRoot;

    [SerializeField]
    private UIDraggablePanel _dragPanel;

    [SerializeField]
    private UICheckbox _passRoomCheckBox;

    /// <summary>
    /// This is both the size of the bar pool and the page size, so changing it changes how many
    /// bars CreateBar makes and how CalcMaxPage splits the rooms into pages.
    /// </summary>
    private const int MaxBarCount = 10;

    private ClickEvent _onClickCreate = new ClickEvent();
    private ClickEvent _onClickRanking = new ClickEvent();
    private ClickEvent _onClickClose = new ClickEvent();
    private ClickEvent _onClickUpdate = new ClickEvent();
    private ClickEvent _onClickHelpbook = new ClickEvent();
    private ClickEvent _onClickTicket = new ClickEvent();
    private RoomClickEvent _onClickRoom = new RoomClickEvent();

    private UILabel leftTitleLabel { get { return _leftTitleLabel; } }
    private UILabel rightTitleLabel { get { return _rightTitleLabel; } }
    private UILabel joinTicketLabel { get { return _joinTicketLabel; } }
    private UILabel joinTicketTimeLabel { get { return _joinTicketTimeLabel; } }
    private UILabel joinTicketDescLabel { get { return _joinTicketDescLabel; } }
    private UILabel ticketButtonLabel { get { return _ticketButtonLabel; } }
    private UILabel createButtonLabel { get { return _createButtonLabel; } }
    private UILabel rankingButtonLabel { get { return _rankingButtonLabel; } }
    private UILabel closeButtonLabel { get { return _closeButtonLabel; } }
    private UILabel updateButtonLabel { get { return _updateButtonLabel; } }
    private GameObject helpBookButton { get { return _helpBookButton; } }
    private GameObject ticketButton { get { return _ticketButton; } }
    private GameObject createButton { get { return _createButton; } }
    private GameObject rankingButton { get { return _rankingButton; } }
    private GameObject updateButton { get { return _updateButton; } }
    private GameObject closeButton { get { return _closeButton; } }
    private BarPageControl barPageControl { get { return _barPageControl; } }
    private UIGrid barRoot { get { return _barRoot; } }
    private UIDraggablePanel dragPanel { get { return _dragPanel; } }
    private UICheckbox passRoomCheckBox { get { return _passRoomCheckBox; } }

    /// <summary>
    /// roomBars is the reusable pool, allRoomInfos holds the last unfiltered data from
    /// SetRoomInfos, and dispRoomInfos holds the filtered subset that paging reads from.
    /// </summary>
    private DefenseRoomBar[] roomBars { get; set; }
    private PvpRoomInfo[] allRoomInfos { get; set; }
    private PvpRoomInfo[] dispRoomInfos { get; set; }

    public ClickEvent onClickCreate { get { return _onClickCreate; } }
    public ClickEvent onClickRanking { get { return _onClickRanking; } }
    public ClickEvent onClickClose { get { return _onClickClose; } }
    public ClickEvent onClickUpdate { get { return _onClickUpdate; } }
    public ClickEvent onClickHelpbook { get { return _onClickHelpbook; } }
    public ClickEvent onClickTicket { get { return _onClickTicket; } }
    public RoomClickEvent onClickRoom { get { return _onClickRoom; } }


    protected override void Awake()
    {
        base.Awake();
        // This must run before anything reads roomBars, because SetFocus at the end of Awake
        // collects the bars into the focus list.
        CreateBar();
        leftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_TOP_SCREEN_101);
        rightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_TOP_SCREEN_102);
        joinTicketLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_TOP_SCREEN_103);
        joinTicketDescLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_TOP_SCREEN_104);
        ticketButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_TOP_SCREEN_105);
        createButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_TOP_SCREEN_109);
        rankingButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_TOP_SCREEN_107);
        closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OTHER_00);
        updateButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_TOP_SCREEN_108);
        // UpdateFunc is called with a page number that UpdateRoomInfoPage treats as 1-based.
        barPageControl.UpdateFunc = (page) =>
        {
            UpdateRoomInfoPage(page);
        };

        // Toggling the checkbox filters the rooms again at once and returns to page 1.
        passRoomCheckBox.onStateChange += UpdateCheckBox;
        SetFocus();
    }

    /// <summary>
    /// The clicked child is compared with each serialized button, and the matching event is raised;
    /// a click on any other child does nothing here.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        if (component == createButton)
        {
            onClickCreate.Invoke();
        }
        else if (component == rankingButton)
        {
            onClickRanking.Invoke();
        }
        else if (component == helpBookButton)
        {
            onClickHelpbook.Invoke();
        }
        else if (component == ticketButton)
        {
            onClickTicket.Invoke();
        }
        else if (component == closeButton)
        {
            onClickClose.Invoke();
        }
        else if (component == updateButton)
        {
            onClickUpdate.Invoke();
        }
    }


    public override void OnBackKey()
    {
        onClickClose.Invoke();
    }

    private void CreateBar()
    {
        GameObject barPrefab = Resources.Load(ResourcePath.uiPrefabPath + "Common/RoomListRunk") as GameObject;
        roomBars = new DefenseRoomBar[MaxBarCount];
        for (int i = 0; i < MaxBarCount; i++)
        {
            roomBars[i] = CommonApiBase.CreatePreUI(barPrefab, barRoot.transform).GetComponent<DefenseRoomBar>();
            roomBars[i].gameObject.SetActive(false);
            // Binding to onClickRoom.Invoke forwards each bar's PvpRoomInfo to whatever listeners
            // are on onClickRoom when the click happens, including listeners added after Awake.
            roomBars[i].onClick.AddListener(onClickRoom.Invoke);
        }
    }

    public void SetStamina(int remainCount)
    {
        // remainCount fills the first format argument of the table text.
        joinTicketTimeLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.DEFENSE_TOP_SCREEN_106), remainCount);
    }

    public void SetRoomInfos(PvpRoomInfo[] infos)
    {
        allRoomInfos = infos;
        // Applies the current checkbox filter again so that new data shows at once, starting from
        // page 1.
        UpdateCheckBox(passRoomCheckBox.isChecked);
    }

    private void UpdateRoomInfoPage(int pageIdx)
    {
        // When there are no rooms to show, bar 0 stays visible as an empty-state row through
        // SetNonLabel, and the other bars are hidden and their element cleared.
        if (dispRoomInfos == null || dispRoomInfos.Length == 0)
        {
            roomBars[0].gameObject.SetActive(true);
            roomBars[0].SetNonLabel();
            for (int i = 1; i < MaxBarCount; i++)
            {
                roomBars[i].element = null;
                roomBars[i].gameObject.SetActive(false);
            }
        }
        else
        {
            // Turns the 1-based page into the first array index. For example, page 3 gives
            // (3-1)*10 = 20; with 25 rooms, bars 0–4 show rooms 20–24 and bars 5–9 are hidden and
            // cleared.
            var tempPageIdx = (pageIdx - 1) * MaxBarCount;
            for (int i = 0; i < MaxBarCount; i++)
            {
                var idx = tempPageIdx + i;
                if (idx < dispRoomInfos.Length)
                {
                    roomBars[i].element = dispRoomInfos[idx];
                    roomBars[i].gameObject.SetActive(true);
                }
                else
                {
                    roomBars[i].element = null;
                    roomBars[i].gameObject.SetActive(false);
                }
            }
        }
        // The grid is laid out again after bars change their active state, and the drag amount is
        // reset to zero so each page shows from its start.
        barRoot.Reposition();
        dragPanel.SetDragAmount(0, 0, false);
    }

    private void UpdateCheckBox(bool isChecked)
    {
        if (allRoomInfos != null)
        {
            // When checked, only rooms with a password are listed; when unchecked, only rooms
            // without one are listed, so no room appears in both lists.
            dispRoomInfos = Array.FindAll(allRoomInfos, (info) => info.has_password == isChecked);
            barPageControl.NowPage = 1;
            barPageControl.CalcMaxPage(dispRoomInfos == null ? 0 : dispRoomInfos.Length, MaxBarCount);
            UpdateRoomInfoPage(barPageControl.NowPage);
        }
        else
        {
            // Even with no data, the page state is reset so that UpdateRoomInfoPage shows the
            // empty-state bar.
            dispRoomInfos = null;
            barPageControl.NowPage = 1;
            barPageControl.CalcMaxPage(0, MaxBarCount);
            UpdateRoomInfoPage(barPageControl.NowPage);
        }
    }

    public void SetHelpButtonActive(bool isActive)
    {
        helpBookButton.SetActive(isActive);
    }

    private void SetFocus()
    {
        // The order of the list sets up/down navigation, and the close button starts out selected.
        var fc = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.ONLY_UP_DOWN, gameObject);
        fc.SelectObject(closeButton, false);
    }

    private List<GameObject> GetFocusObjList()
    {
        var focusObjs = new List<GameObject>();
        focusObjs.Add(helpBookButton);
        focusObjs.Add(ticketButton);
        focusObjs.Add(createButton);
        focusObjs.Add(rankingButton);
        focusObjs.Add(closeButton);
        focusObjs.Add(passRoomCheckBox.gameObject);
        focusObjs.Add(updateButton);
        // All ten pooled bars are added, including the hidden ones.
        focusObjs.AddRange(Array.ConvertAll(roomBars, bar => bar.gameObject));
        focusObjs.AddRange(barPageControl.GetFocusObjList().ToArray());

        return focusObjs;
    }
}
