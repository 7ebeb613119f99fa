/*
 * Drives a panel for viewing and joining one defense room: Awake fills the fixed captions from the
 * string table and routes the close, join and switch buttons into public UnityEvents that the
 * owner subscribes to. SetRoomInfo fills the room details from a RoomSetting and returns the left
 * side to its first page, while SetRoomMember fills a reusable pool of member bars whose clicks
 * are forwarded through onClickMemberBar. The switch event is also wired internally to cycle the
 * left pages, with currentPageIndex as the shared state. Awake must run before SetRoomMember,
 * because the member bar pool is created there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
public class DefenseJoinWindow : UiPanelControl
{
	public class ClickEvent : UnityEngine.Events.UnityEvent
	{

	}

	public class MemberBarClickEvent : UnityEngine.Events.UnityEvent<PvpRoomPalyerInfo>
	{

	}

	[SerializeField] UILabel _leftTitleLabel;
	private UILabel leftTitleLabel { get { return _leftTitleLabel; } }

	[SerializeField] UILabel _rightTitleLabel;
	private UILabel rightTitleLabel { get { return _rightTitleLabel; } }

	[SerializeField] UILabel _closeButtonLabel;
	private UILabel closeButtonLabel { get { return _closeButtonLabel; } }

	[SerializeField] UILabel _joinButtonLabel;
	private UILabel joinButtonLabel { get { return _joinButtonLabel; } }

	[SerializeField] UILabel _switchButtonLabel;
	private UILabel switchButtonLabel { get { return _switchButtonLabel; } }

	[SerializeField] UILabel _descriptionLabel;
	private UILabel descriptionLabel { get { return _descriptionLabel; } }

	[SerializeField] UILabel _memberLabel;
	private UILabel memberLabel { get { return _memberLabel; } }

	[SerializeField] UILabel _memberValueLabel;
	private UILabel memberValueLabel { get { return _memberValueLabel; } }

	[SerializeField] UILabel _playTimeLabel;
	private UILabel playTimeLabel { get { return _playTimeLabel; } }

	[SerializeField] UILabel _playTimeValueLabel;
	private UILabel playTimeValueLabel { get { return _playTimeValueLabel; } }

	[SerializeField] UILabel _levelLabel;
	private UILabel levelLabel { get { return _levelLabel; } }

	[SerializeField] UILabel _levelValueLabel;
	private UILabel levelValueLabel { get { return _levelValueLabel; } }

	[SerializeField] UILabel _needItemLabel;
	private UILabel needItemLabel { get { return _needItemLabel; } }

	[SerializeField] UILabel _needItemValueLabel;
	private UILabel needItemValueLabel { get { return _needItemValueLabel; } }

	[SerializeField] UILabel _missionTitleLabel;
	private UILabel missionTitleLabel { get { return _missionTitleLabel; } }

	[SerializeField] UILabel _missionDescLabel;
	private UILabel missionDescLabel { get { return _missionDescLabel; } }

	[SerializeField] UILabel _subMissionTitleLabel;
	private UILabel subMissionTitleLabel { get { return _subMissionTitleLabel; } }

	[SerializeField] UILabel _subMissionDescLabel;
	private UILabel subMissionDescLabel { get { return _subMissionDescLabel; } }

	[SerializeField] UILabel _limitMemberLabel;
	private UILabel limitMemberLabel { get { return _limitMemberLabel; } }

	[SerializeField] UILabel _limitMemberValueLabel;
	private UILabel limitMemberValueLabel { get { return _limitMemberValueLabel; } }

	[SerializeField] UILabel _limitLevelLabel;
	private UILabel limitLevelLabel { get { return _limitLevelLabel; } }

	[SerializeField] UILabel _limitLevelValueLabel;
	private UILabel limitLevelValueLabel { get { return _limitLevelValueLabel; } }

	[SerializeField] GameObject _joinButton;
	private GameObject joinButton { get { return _joinButton; } }

	[SerializeField] GameObject _closeButton;
	private GameObject closeButton { get { return _closeButton; } }

	[SerializeField] GameObject _switchButton;
	private GameObject switchButton { get { return _switchButton; } }

	/// <summary>
	/// The events are created when the object is constructed, so listeners can be added before
	/// Awake runs.
	/// </summary>
	private ClickEvent _onClickJoin = new ClickEvent();
	public ClickEvent onClickJoin { get { return _onClickJoin; } }

	private ClickEvent _onClickDisp = new ClickEvent();
	public ClickEvent onClickDisp { get { return _onClickDisp; } }

	private ClickEvent _onClickClose = new ClickEvent();
	public ClickEvent onClickClose { get { return _onClickClose; } }

	private MemberBarClickEvent _onClickMemberBar = new MemberBarClickEvent();
	public MemberBarClickEvent onClickMemberBar { get { return _onClickMemberBar; } }
	
	[SerializeField] GameObject _passwordIconGameObj;
	private GameObject passwordIconGameObj { get { return _passwordIconGameObj; } }

	[SerializeField] UIGrid _memberInfoRoot;
	private UIGrid memberInfoRoot { get { return _memberInfoRoot; } }

	[SerializeField] UIDraggablePanel _memberDragPanel;
	private UIDraggablePanel memberDragPanel { get { return _memberDragPanel; } }

	[SerializeField] UIDraggablePanel _subMissionDragPanel;
	private UIDraggablePanel subMissionDragPanel { get { return _subMissionDragPanel; } }

	[SerializeField] GameObject[] _leftPages;
	private GameObject[] leftPages { get { return _leftPages; } }

	/// <summary>
	/// Index of the visible entry in leftPages; DispPageChange only stores it when it is in range.
	/// </summary>
	private int currentPageIndex { get; set; }

	/// <summary>
	/// Pool of instantiated member bars; SetRoomMember grows it but never shrinks it, hiding unused
	/// bars instead.
	/// </summary>
	private List<DefenseJoinMemberBar> memberBarList { get; set; }
	[SerializeField] GameObject _needItemPanelRoot;
	private GameObject needItemPanelRoot { get { return _needItemPanelRoot; } }

	protected override void Awake()
	{
		memberBarList = new List<DefenseJoinMemberBar>();
		// Page cycling hangs off onClickDisp itself, so outside listeners on onClickDisp see every
		// switch press too.
		onClickDisp.AddListener(() => DispPageSwitch());

		switchButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)5651);
		rightTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)5653);
		closeButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)1);
		joinButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)5652);
		memberLabel.text = StringTable.GetStringTable((StringTable.TableData)5626);
		playTimeLabel.text = StringTable.GetStringTable((StringTable.TableData)5627);
		levelLabel.text = StringTable.GetStringTable((StringTable.TableData)5629);
		needItemLabel.text = StringTable.GetStringTable((StringTable.TableData)5631);
		missionTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)5633);
		subMissionTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)5634);
		// Copies the caption assigned a few lines above, so this line must stay after the
		// levelLabel assignment.
		limitLevelLabel.text = this.levelLabel.text; 
		limitMemberLabel.text = StringTable.GetStringTable((StringTable.TableData)5630);

		// Each button gets a new UiDelegateComponent whose click forwards to the matching event's
		// Invoke.
		closeButton.AddComponent<UiDelegateComponent>().OnClickEvent += onClickClose.Invoke;
		joinButton.AddComponent<UiDelegateComponent>().OnClickEvent += onClickJoin.Invoke;
		switchButton.AddComponent<UiDelegateComponent>().OnClickEvent += onClickDisp.Invoke;

                SetFocus();
                base.Awake();
	}

	public override void OnBackKey()
	{
		// The back key behaves exactly like pressing the close button.
		onClickClose.Invoke();
	}

	public void SetRoomInfo(DefenseAcceptanceMode.RoomSetting setting)
	{
		leftTitleLabel.text = setting.element.name;

		ItemElement item = default(ItemElement);
		
		// The same format entry, with two arguments, is used for the member count and the level
		// value below; levelMin and levelMax fill its two placeholders.
		limitLevelValueLabel.text = string.Format(StringTable.GetStringTable((StringTable.TableData)5654), setting.levelMin, setting.levelMax);
		passwordIconGameObj.SetActive(setting.hasPassword);

		// CreateMissionString hands back the main and sub mission text for this element id; after
		// the sub text changes, the sub-mission drag panel is reset.
		DefenseAcceptanceMode.CreateMissionString((string main, string sub) => {
			this.missionDescLabel.text = main;
			this.subMissionDescLabel.text = sub;
			subMissionDragPanel.ResetPosition();
		}, setting.element.id);

		limitMemberValueLabel.text = string.Format(StringTable.GetStringTable((StringTable.TableData)5655), setting.recruitMemberNum);
		// The current member count is always shown as 1, with join_num as the second value.
		memberValueLabel.text = string.Format(StringTable.GetStringTable((StringTable.TableData)5654), 1, setting.element.join_num);

		// Integer division drops partial minutes, e.g. 150 seconds shows as 2.
		playTimeValueLabel.text = string.Format(StringTable.GetStringTable((StringTable.TableData)5672), setting.element.limit_time_sec / 60);

		descriptionLabel.text = setting.element.description;

		// 필요 아이템
		if (setting.element.key_item != 0)
		{
			// The item is looked up by the key_item id, and its jpName is shown only when the id
			// is nonzero.
			needItemPanelRoot.SetActive(true);
			item = GlobalResources.GLOBAL_RESOURCES.itemData.find(setting.element.key_item);
			needItemValueLabel.text = item.jpName;
		}
		else
		{
			needItemPanelRoot.SetActive(false);
		}

		// 리소스 소비 방식
		levelValueLabel.text = string.Format(StringTable.GetStringTable((StringTable.TableData)5654), (DefenseElement.ConsumeType)setting.element.consume_type == DefenseElement.ConsumeType.Ap ? setting.element.LimitLevelMin : setting.element.LimitLevelMin, (DefenseElement.ConsumeType)setting.element.consume_type == DefenseElement.ConsumeType.Ap ? setting.element.LimitLevelMax : setting.element.LimitLevelMax);

		// Every new room returns the left side to page 0.
		DispPageChange(0);
	}

	public void SetRoomMember(PvpRoomPalyerInfo[] members)
	{
		// The bar prefab is loaded on every call, but it is only instantiated when the pool is too
		// small.
		GameObject prefab = (GameObject)Resources.Load(GetResourcesPath.gwo(3883889443u));
		int cnt = 0;

		// Number of bars missing from the pool, e.g. 5 members with 3 bars gives 2 new bars; a
		// zero or negative value creates none.
		int overNum = members.Length - memberBarList.Count;
		if (overNum > 0)
		{
			for (; cnt < overNum; cnt++)
			{
				GameObject bar = UnityEngine.GameObject.Instantiate(prefab);
				DefenseJoinMemberBar com = bar.GetComponent<DefenseJoinMemberBar>();
				bar.transform.SetParent(memberInfoRoot.transform, false);

				// The listener is added only once, when a bar is created, so reused bars never
				// collect duplicate forwards.
				com.onClick.AddListener(onClickMemberBar.Invoke);

				memberBarList.Add(com);
			}
		}

		// The first members.Length bars take their player info and are shown.
		for (int i = 0; members.Length > i; ++i)
		{
			if (i >= memberBarList.Count) break;
			memberBarList[i].element = members[i];
			memberBarList[i].gameObject.SetActive(true);
		}

		// Leftover bars are hidden rather than destroyed, e.g. 3 members with 5 bars hides indices
		// 3 and 4.
		for (int i = members.Length; memberBarList.Count > i; ++i)
		{
			if (i >= memberBarList.Count) break;
			memberBarList[i].gameObject.SetActive(false);
		}

		// The grid is flagged to lay out the changed bars, and the member list scrolls back to its
		// start.
		memberInfoRoot.repositionNow = true;
		memberDragPanel.SetDragAmount(0, 0, false);
	}

	// 画面切替
	private void DispPageSwitch()
	{
		// Wraps past the last page, e.g. with 3 pages the index goes 0, 1, 2, 0.
		currentPageIndex++;
		if (currentPageIndex >= leftPages.Length)
		{
			currentPageIndex = 0;
		}

		DispPageChange(currentPageIndex);
	}

	// 画面切替
	private void DispPageChange(int pageIndex)
	{
		// An out-of-range index is ignored, leaving the current page and index unchanged;
		// otherwise only the page whose index matches stays active.
		if (pageIndex < leftPages.Length)
		{
			int cnt = 0;
			while (leftPages.Length > cnt)
			{
				leftPages[cnt].SetActive(pageIndex == cnt);

				++cnt;
			}
			currentPageIndex = pageIndex;
		}
	}

	/// <summary>
	/// Focusを設定
	/// </summary>
	private void SetFocus()
	{
		UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.FOCUS_CURSOR, this.gameObject);
	}

	/// <summary>
	/// Focusするオブジェクトをリストで取得する
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		// Only these three buttons are focus targets; member bars created later by SetRoomMember
		// are not in the list.
		var focusObjList = new List<GameObject>();
		focusObjList.Add(switchButton);
		focusObjList.Add(closeButton);

		// 参加
		focusObjList.Add(joinButton);

		return focusObjList;
	}

}
