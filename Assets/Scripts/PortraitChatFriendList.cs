/*
 * Shows the player's friend list as a vertical stack of bars that the user can sort and refresh.
 * On Start, and whenever the update button is pressed, InfoUpdate hides the bars, fetches friends
 * through CommonApi.ListingFriend behind a connect dialog, then rebuilds and sorts the bars. Bars
 * are pooled in friendBarList: existing ones are refilled, missing ones are instantiated under the
 * drag panel, and surplus ones are destroyed. selectEnable is false while a fetch runs, which
 * blocks refreshes and friend selection. A friend click raises onClickFriendBar, and the all-log
 * button raises onClickTypeButton with ChatType.ALL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PortraitChatFriendList : UiPanelControl
{
  [SerializeField]
  private GameObject _barPrefab;
  [SerializeField]
  private UILabel _pcNameLabel;
  [SerializeField]
  private UILabel _levelLabel;
  [SerializeField]
  private UILabel _jobLabel;
  [SerializeField]
  private UILabel _onlineLabel;
  [SerializeField]
  private UILabel _updateButtonLabel;
  [SerializeField]
  private UILabel _allTypeLogButtonLabel;
  [SerializeField]
  private PullDownListButton _sortButton;
  [SerializeField]
  private GameObject _updateButton;
  [SerializeField]
  private UIDraggablePanel _dragPanel;
  /// <summary>
  /// Outside listeners subscribe through the onClickFriendBar and onClickTypeButton properties; the
  /// panel only invokes these events.
  /// </summary>
  private PortraitChatFriendList.ClickBarEvent _onClickFriendBar = new PortraitChatFriendList.ClickBarEvent();
  private PortraitChatFriendList.ClickTypeButtonEvent _onClickTypeButton = new PortraitChatFriendList.ClickTypeButtonEvent();

  protected GameObject barPrefab
  {
    get
    {
      return this._barPrefab;
    }
  }

  protected UILabel pcNameLabel
  {
    get
    {
      return this._pcNameLabel;
    }
  }

  protected UILabel levelLabel
  {
    get
    {
      return this._levelLabel;
    }
  }

  protected UILabel jobLabel
  {
    get
    {
      return this._jobLabel;
    }
  }

  protected UILabel onlineLabel
  {
    get
    {
      return this._onlineLabel;
    }
  }

  protected UILabel updateButtonLabel
  {
    get
    {
      return this._updateButtonLabel;
    }
  }

  protected UILabel allTypeLogButtonLabel
  {
    get
    {
      return this._allTypeLogButtonLabel;
    }
  }

  protected PullDownListButton sortButton
  {
    get
    {
      return this._sortButton;
    }
  }

  protected GameObject updateButton
  {
    get
    {
      return this._updateButton;
    }
  }

  protected UIDraggablePanel dragPanel
  {
    get
    {
      return this._dragPanel;
    }
  }

  public virtual PortraitChatFriendList.ClickBarEvent onClickFriendBar
  {
    get
    {
      return this._onClickFriendBar;
    }
  }

  public virtual PortraitChatFriendList.ClickTypeButtonEvent onClickTypeButton
  {
    get
    {
      return this._onClickTypeButton;
    }
  }

  /// <summary>
  /// False from Awake until the first InfoUpdate finishes, and false again during every later
  /// refresh.
  /// </summary>
  public bool selectEnable { get; protected set; }

  /// <summary>
  /// Replaced with a fresh copy by the ListingFriend callback on each refresh.
  /// </summary>
  protected List<FriendInfo> friendInfoList { get; set; }

  /// <summary>
  /// Pooled bars; after Sort, list order is also the on-screen order from top to bottom.
  /// </summary>
  protected List<PortraitChatFriendBar> friendBarList { get; set; }

  protected PortraitChatFriendList.SortType sortType { get; set; }

  protected override void Awake()
  {
    base.Awake();
    // Created here so the list exists before Start's coroutine and the pull-down use it.
    this.friendBarList = new List<PortraitChatFriendBar>();
    this.selectEnable = false;
    // Default sort, re-applied after every refresh until the user picks another one.
    this.sortType = PortraitChatFriendList.SortType.LastTalk;
    this.CreatePullDownButton();
    this.pcNameLabel.text = StringTable.GetStringTable((StringTable.TableData) 99);
    this.jobLabel.text = StringTable.GetStringTable((StringTable.TableData) 100);
    this.onlineLabel.text = StringTable.GetStringTable((StringTable.TableData) 101);
    this.allTypeLogButtonLabel.text = StringTable.GetStringTable((StringTable.TableData) 94);
    this.updateButtonLabel.text = StringTable.GetStringTable((StringTable.TableData) 97);
  }

  protected virtual void Start()
  {
    CommonUtilBase.StartCoroutine(this.InfoUpdate());
    this.updateButton.AddComponent<UiComponentControl>().panelControll = (UiPanelControl) this;
  }

  public override void OnChildClick(GameObject component)
  {
    string name = component.name;
    if (name == null)
      return;
    // Ignored while selectEnable is false, so a second fetch cannot start while one is still
    // running.
    if (name == "UpdateButton")
    {
      if (this.selectEnable)
        CommonUtilBase.StartCoroutine(this.InfoUpdate());
    }
    else if (name == "AllLogButton")
      this.OnClickTypeButton(ChatType.ALL);
  }

  protected virtual IEnumerator InfoUpdate()
  {
    // Clicks are blocked and the stale bars hidden until the new data has been applied.
    this.selectEnable = false;
    this.SetActiveAllBars(false);
    CommonUtilBase.CreateConnectDialog();
    // The callback copies the returned array into a new list, so sorting or rebuilding never
    // touches the caller's array.
    yield return CommonApi.ListingFriend((System.Action<FriendInfo[]>) (in_info => this.friendInfoList = new List<FriendInfo>((IEnumerable<FriendInfo>) in_info)), true);
    CommonUtilBase.DeleteConnectDialog();
    // Unity's overloaded equality makes a destroyed component compare equal to null, so this stops
    // if the panel was destroyed during the request.
    if (this == null)
      yield break;
    // Bars are filled, shown, then sorted; Sort also positions them, so no separate alignment is
    // needed here.
    this.CreateBars(this.friendInfoList);
    this.SetActiveAllBars(true);
    this.Sort(this.sortType);
    this.selectEnable = true;
  }

  protected virtual void Sort(PortraitChatFriendList.SortType type)
  {
    // Stored so InfoUpdate re-applies the user's choice after a refresh.
    this.sortType = type;
    switch (type)
    {
      case PortraitChatFriendList.SortType.LastTalk:
        // Keeps only whisper entries not sent by the local player, in log order, so a higher index
        // means a later entry.
        ChatLogTextBar.BarMetaData[] targetList = Array.FindAll<ChatLogTextBar.BarMetaData>(GameSystem.inst.chatDatas.logDatas, info => info.chat_type.type == ChatType.WHIS && info.character_id != PlayerController.inst.fieldPlayer.playerNo);
        this.friendBarList.Sort((a, b) =>
        {
          // The last matching index marks the most recent whisper involving that friend, or -1 if
          // there is none.
          int aIndex = Array.FindLastIndex<ChatLogTextBar.BarMetaData>(targetList, info => info.character_id == a.friendInfo.inCharaNo);
          int bIndex = Array.FindLastIndex<ChatLogTextBar.BarMetaData>(targetList, info => info.character_id == b.friendInfo.inCharaNo);
          // Friends with no whispers fall back to the LastLogin ordering: higher inLogined first,
          // then newer login_date.
          if (aIndex < 0 && bIndex < 0)
          {
            int order = b.friendInfo.inLogined.CompareTo(a.friendInfo.inLogined);
            if (order == 0)
              order = b.friendInfo.login_date.CompareTo(a.friendInfo.login_date);
            return order;
          }
          // A friend without whispers is placed after any friend who has them.
          if (aIndex < 0)
            return 1;
          if (bIndex < 0)
            return -1;
          // The later log position comes first: aIndex 10 and bIndex 3 give -7, so a comes before
          // b.
          return bIndex - aIndex;
        });
        this.AlignmentBars();
        break;
      case PortraitChatFriendList.SortType.LastLogin:
        this.friendBarList.Sort((a, b) =>
        {
          int order = b.friendInfo.inLogined.CompareTo(a.friendInfo.inLogined);
          if (order == 0)
            order = b.friendInfo.login_date.CompareTo(a.friendInfo.login_date);
          return order;
        });
        this.AlignmentBars();
        break;
      case PortraitChatFriendList.SortType.Name:
        // Ordinal comparison orders by character code, so it is case-sensitive and ignores
        // culture.
        this.friendBarList.Sort((a, b) => string.CompareOrdinal(a.friendInfo.inCharaName, b.friendInfo.inCharaName));
        this.AlignmentBars();
        break;
      case PortraitChatFriendList.SortType.LevelAsc:
        // Ascending by level: levels 5 and 12 give -7, so the level 5 friend comes first.
        this.friendBarList.Sort((a, b) => a.friendInfo.inLevel - b.friendInfo.inLevel);
        this.AlignmentBars();
        break;
      case PortraitChatFriendList.SortType.LevelDesc:
        this.friendBarList.Sort((a, b) => b.friendInfo.inLevel - a.friendInfo.inLevel);
        this.AlignmentBars();
        break;
      case PortraitChatFriendList.SortType.Job:
        this.friendBarList.Sort((a, b) => a.friendInfo.inJobNo - b.friendInfo.inJobNo);
        this.AlignmentBars();
        break;
    }
  }

  protected void CreateBars(List<FriendInfo> friendInfoList)
  {
    // An empty result still shows a single placeholder bar rather than nothing.
    if (friendInfoList.Count > 0)
      this.CreateFriendBars(friendInfoList);
    else
      this.CreateEmptyFriendBar();
  }

  protected virtual void CreateFriendBars(List<FriendInfo> friendInfoList)
  {
    // Surplus bars beyond the new friend count are destroyed: with 5 bars and 3 friends, indices 3
    // and 4 go.
    if (friendInfoList.Count < this.friendBarList.Count)
      this.DeleteBars(friendInfoList.Count);
    int index = 0;
    PortraitChatFriendBar portraitChatFriendBar = (PortraitChatFriendBar) null;
    for (; index < friendInfoList.Count; ++index)
    {
      if (this.friendBarList.Count <= index)
      {
        // Bars are created only when the pool is short, and the click listener is added once at
        // creation, so reused bars keep it.
        portraitChatFriendBar = UnityEngine.Object.Instantiate<GameObject>(this.barPrefab).GetComponent<PortraitChatFriendBar>();
        portraitChatFriendBar.transform.SetParent(this.dragPanel.transform, false);
        portraitChatFriendBar.onClick.AddListener(new UnityAction<FriendInfo>(this.OnClickBar));
        this.friendBarList.Add(portraitChatFriendBar);
      }
      else
        portraitChatFriendBar = this.friendBarList[index];
      portraitChatFriendBar.SetInfo(friendInfoList[index]);
      // Every bar, new or reused, is set back with ChangeColor(false).
      portraitChatFriendBar.ChangeColor(false);
    }
  }

  protected virtual void CreateEmptyFriendBar()
  {
    // Keeps at most the first pooled bar, which is reused as the placeholder.
    this.DeleteBars(1);
    PortraitChatFriendBar portraitChatFriendBar;
    if (this.friendBarList.Count <= 0)
    {
      portraitChatFriendBar = UnityEngine.Object.Instantiate<GameObject>(this.barPrefab).GetComponent<PortraitChatFriendBar>();
      portraitChatFriendBar.transform.SetParent(this.dragPanel.transform, false);
      portraitChatFriendBar.onClick.AddListener(new UnityAction<FriendInfo>(this.OnClickBar));
      this.friendBarList.Add(portraitChatFriendBar);
    }
    else
      portraitChatFriendBar = this.friendBarList[0];
    portraitChatFriendBar.SetEmptyFriendInfo();
    portraitChatFriendBar.ChangeColor(false);
  }

  protected virtual void DeleteBars(int startIndex = 0)
  {
    // For 5 bars and startIndex 2, bars at indices 2 to 4 are destroyed and the count is 3. If
    // startIndex is at or past the end, the count is zero or negative, so nothing is destroyed or
    // removed.
    int count = this.friendBarList.Count - startIndex;
    for (int index = startIndex; index < this.friendBarList.Count; ++index)
      UnityEngine.Object.Destroy((UnityEngine.Object) this.friendBarList[index].gameObject);
    // Destroy is deferred by Unity, but the list entries are removed now, so later code never
    // reaches the dying bars.
    if (count > 0)
      this.friendBarList.RemoveRange(startIndex, count);
  }

  protected virtual void AlignmentBars()
  {
    // Bars are stacked downward from 0 by each bar's own height: three bars of height 40 sit at 0,
    // -40 and -80.
    float localPositionY = 0.0f;
    for (int index = 0; index < this.friendBarList.Count; ++index)
    {
      this.friendBarList[index].transform.SetLocalPosY(localPositionY);
      localPositionY -= this.friendBarList[index].height;
    }
  }

  protected virtual void SetActiveAllBars(bool active)
  {
    for (int index = 0; index < this.friendBarList.Count; ++index)
      this.friendBarList[index].gameObject.SetActive(active);
  }

  protected virtual void OnClickBar(FriendInfo info)
  {
    // Clicks are dropped during a refresh and for a friend whose inCharaNo is 0.
    if (!this.selectEnable || info.inCharaNo == 0)
      return;
    this.onClickFriendBar.Invoke(info);
  }

  protected virtual void OnClickTypeButton(ChatType type)
  {
    this.onClickTypeButton.Invoke(type);
  }

  protected virtual void CreatePullDownButton()
  {
    // The index cast below assumes SortType members run from 0 without gaps in declared order, so
    // each index maps to one member.
    Array values = Enum.GetValues(typeof (PortraitChatFriendList.SortType));
    UiListlItemParam[] uiListlItemParams = new UiListlItemParam[values.Length];
    for (int index = 0; index < values.Length; ++index)
    {
      PortraitChatFriendList.SortType type = (PortraitChatFriendList.SortType) index;
      string sortTypeLabel = this.GetSortTypeLabel(type);
      uiListlItemParams[index] = new UiListlItemParam(sortTypeLabel, (object) type);
    }
    // The callback gets the label text, but OnClickPullDown reads the selected item's data
    // instead.
    this.sortButton.Init(uiListlItemParams, new Action<string>(this.OnClickPullDown));
  }

  protected virtual string GetSortTypeLabel(PortraitChatFriendList.SortType type)
  {
    switch (type)
    {
      case PortraitChatFriendList.SortType.LastTalk:
        return StringTable.GetStringTable((StringTable.TableData) 96);
      case PortraitChatFriendList.SortType.LastLogin:
        return StringTable.GetStringTable((StringTable.TableData) 408);
      case PortraitChatFriendList.SortType.Name:
        return StringTable.GetStringTable((StringTable.TableData) 403);
      case PortraitChatFriendList.SortType.LevelAsc:
        return StringTable.GetStringTable((StringTable.TableData) 2414);
      case PortraitChatFriendList.SortType.LevelDesc:
        return StringTable.GetStringTable((StringTable.TableData) 2415);
      case PortraitChatFriendList.SortType.Job:
        return StringTable.GetStringTable((StringTable.TableData) 404);
      default:
        // A value outside SortType gets a null label.
        return (string) null;
    }
  }

  protected virtual void OnClickPullDown(string labelName)
  {
    // A negative index means nothing is selected, so the current order is kept.
    if (this.sortButton.now_select_idx < 0)
      return;
    // The item data stored in CreatePullDownButton is the SortType itself, so it passes straight
    // to Sort.
    this.Sort(this.sortButton.GetSelectedBarData<PortraitChatFriendList.SortType>());
  }

  public class ClickBarEvent : UnityEvent<FriendInfo>
  {
  }

  public class ClickTypeButtonEvent : UnityEvent<ChatType>
  {
  }

  /// <summary>
  /// Declaration order sets the pull-down order and must stay contiguous from 0 for the cast in
  /// CreatePullDownButton.
  /// </summary>
  public enum SortType
  {
    LastTalk,
    LastLogin,
    Name,
    LevelAsc,
    LevelDesc,
    Job,
  }
}
