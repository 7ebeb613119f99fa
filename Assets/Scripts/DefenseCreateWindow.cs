/*
 * Runs a Unity panel that lists placeable defense entries as bars, shows the details of one entry
 * and passes button clicks outward through UnityEvents. Awake fills the fixed labels from
 * StringTable and wires the create, close and scale buttons to their events. The owner then calls
 * SetElements to fill the bar list, SetCategory to relabel the scale button, and SetDetail and
 * SetSelect as the user picks a bar. Bars are pooled in barList: new ones are made only when more
 * elements arrive than bars exist, and extra bars are hidden, not destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 発掘作戦_設置選択画面
/// </summary>
public class DefenseCreateWindow : UiPanelControl
{
        // ============ UI ============
        /// <summary>DEFENSE_SELECT</summary>
        [SerializeField]
        private UILabel _leftTitleLabel;
	/// <summary>【関連ミッション】</summary>
	[SerializeField]
	private UILabel _rightTitleLabel;
	/// <summary>SCALE</summary>
	[SerializeField]
	private UILabel _scaleButtonLabel;
    /// <summary>RETURN</summary>
    [SerializeField]
    private UILabel _closeButtonLabel;
    /// <summary>SET_DEFENSE</summary>
    [SerializeField]
    private UILabel _createButtonLabel;
    [SerializeField]
    private UILabel _scaleLabel;
	[SerializeField]
	private UILabel _descriptionLabel;
	/// <summary>【推奨人数】</summary>
	[SerializeField]
	private UILabel _memberLabel;
	[SerializeField]
	private UILabel _memberValueLabel;
	/// <summary>【制限時間】</summary>
	[SerializeField]
	private UILabel _playTimeLabel;
	[SerializeField]
	private UILabel _playTimeValueLabel;
	/// <summary>【制限Lv】</summary>
	[SerializeField]
	private UILabel _levelLabel;
	[SerializeField]
	private UILabel _levelValueLabel;
	/// <summary>【必要アイテム】</summary>
	[SerializeField]
	private UILabel _needItemLabel;
	[SerializeField]
	private UILabel _needItemValueLabel;
    /// <summary>決定ボタン</summary>
    [SerializeField]
    private GameObject _createButton;
    /// <summary>閉じるボタン</summary>
    [SerializeField]
    private GameObject _closeButton;
    /// <summary>拡張ボタン</summary>
    [SerializeField]
    private GameObject _scaleButton;
    /// <summary>必要アイテム表示エリア</summary>
    [SerializeField]
	private GameObject _needItemPanelRoot;
	/// <summary>バーのルート</summary>
	[SerializeField]
	private UIGrid _barRoot;
	/// <summary>ドラッグパネル</summary>
	[SerializeField]
	private UIDraggablePanel _dragPanel;

	// ============ UnityEvent ============
	public class BarClickEvent : UnityEngine.Events.UnityEvent<DefenseElement>{}
	/// <summary>/// 選択時のコールバック./// </summary>
	private BarClickEvent _onClickBar = new BarClickEvent();

    /// <summary>
    /// A parameterless event shared by the create, scale and close buttons; outside code adds
    /// listeners through the matching public properties.
    /// </summary>
    public class ClickEvent : UnityEngine.Events.UnityEvent{}
    /// <summary>/// 作成ボタンを押した時のコールバック./// </summary>
    private ClickEvent _onClickCreate = new ClickEvent();
    /// <summary>/// 拡張ボタンを押した時のコールバック./// </summary>
    private ClickEvent _onClickScale = new ClickEvent();
    /// <summary>/// 閉じるボタンを押した時のコールバック./// </summary>
    private ClickEvent _onClickClose = new ClickEvent();


    // ============ get ============
    private  UILabel leftTitleLabel{get{return _leftTitleLabel;}}
    private  UILabel rightTitleLabel{get{return _rightTitleLabel;}}
    private  UILabel scaleButtonLabel{get{return _scaleButtonLabel;}}
    private  UILabel closeButtonLabel{get{return _closeButtonLabel;}}
    private  UILabel createButtonLabel{get{return _createButtonLabel;}}
    private  UILabel scaleLabel{get{return _scaleLabel;}}
    private  UILabel descriptionLabel{get{return _descriptionLabel;}}
    private  UILabel memberLabel{get{return _memberLabel;}}
    private  UILabel memberValueLabel{get{return _memberValueLabel;}}
    private  UILabel playTimeLabel{get{return _playTimeLabel;}}
    private  UILabel playTimeValueLabel{get{return _playTimeValueLabel;}}
    private  UILabel levelLabel{get{return _levelLabel;}}
    private  UILabel levelValueLabel{get{return _levelValueLabel;}}
    private  UILabel needItemLabel{get{return _needItemLabel;}}
    private  UILabel needItemValueLabel{get{return _needItemValueLabel;}}
    private  GameObject createButton{get{return _createButton;}}
    private  GameObject closeButton{get{return _closeButton;}}
    private  GameObject scaleButton{get{return _scaleButton;}}
	/// <summary>/// 選択時のコールバック./// </summary>
	public BarClickEvent onClickBar
    {
        get{ return _onClickBar; }
    }
    public ClickEvent onClickCreate
    {
        get{ return _onClickCreate; }
    }
    public ClickEvent onClickScale
    {
        get{ return _onClickScale; }
    }
    public ClickEvent onClickClose
    {
        get{ return _onClickClose; }
    }
    private GameObject needItemPanelRoot
    {
    	get{ return _needItemPanelRoot; }
    }
    private UIGrid barRoot
    {
    	get{ return _barRoot; }
    }
    private UIDraggablePanel dragPanel
    {
    	get{ return _dragPanel; }
    }
    /// <summary>
    /// Pool of bar instances, created in Awake and only ever grown by SetElements; bar i shows
    /// elements[i] while it is active.
    /// </summary>
    private List<DefenseKindBar> barList { get; set; }
    // =============================

    protected override void Awake()
    {
        base.Awake();

        // ============ 文字設置 ============
        barList = new List<DefenseKindBar>();
        // barList is created just above, so SetElements can only run after Awake, or barList.Count
        // would throw on null.
        leftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_SELECT);
        rightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.RELATED_MISSION);
        scaleLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_SELECT_EXPANDED);
        closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CLOSE);
        createButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SET_DEFENSE);

        memberLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_SELECT_MEMBER);
        playTimeLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_SELECT_PLAYTIME);
        levelLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_SELECT_LEVEL);
        needItemLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_SELECT_NEEDITEM);
        // ==================================


		// ================== UnityEventにメソッドを登録(UI操作) ==================
        createButton.AddComponent<UiDelegateComponent>().OnClickEvent
            += onClickCreate.Invoke;
            
        // Each button gets a new UiDelegateComponent whose click calls Invoke on the event
        // instance, so listeners added to the public event later still receive the click.
        closeButton.AddComponent<UiDelegateComponent>().OnClickEvent
            += onClickClose.Invoke;

        scaleButton.AddComponent<UiDelegateComponent>().OnClickEvent
            += onClickScale.Invoke;
		// ============================================================
    }


    /// <summary>
    /// The back key runs the same listeners as the close button.
    /// </summary>
    public override void OnBackKey()
    {
        onClickClose.Invoke();
    }

	/// <summary>
	/// 設置アイテムを一覧表示にセットする.
	/// </summary>
	public void SetElements(DefenseElement[] elements)
	{
        // Example: 5 elements and 3 pooled bars give diff 2, so two bars are made; 2 elements and
        // 3 bars give diff -1, so none are made and the third bar is hidden below.
        int diff = elements.Length - barList.Count;

        if(diff > 0)
        {
            // The prefab is loaded only when bars must be added, and it must carry a
            // DefenseKindBar component.
            GameObject barPrefab = (GameObject)Resources.Load("UI/Prefab/DefenseKindBar");
            for(int i = 0;i < diff;++i)
            {
                GameObject instantiateBar = Instantiate(barPrefab);
                // Passing false keeps the prefab's local position, rotation and scale under the
                // grid instead of preserving its world transform.
                instantiateBar.transform.SetParent(barRoot.transform, false);
                DefenseKindBar scriptBar = instantiateBar.GetComponent<DefenseKindBar>();
                // The bar's click is forwarded unchanged to onClickBar listeners with the
                // DefenseElement that the bar reports.
                scriptBar.onClick.AddListener(onClickBar.Invoke);
                barList.Add(scriptBar);
            }
        }

        for(int i = 0;i < barList.Count;++i)
        {
            if(i < elements.Length)
            {
			    // A reused bar is deselected first, so no highlight carries over from the previous
			    // list; the owner must call SetSelect again to mark one.
			    barList[i].NonSelect();
                barList[i].element = elements[i];
			    barList[i].gameObject.SetActive(true);
            }
            else
            {
                // Surplus bars stay in the pool and keep their old element; they are only
                // deactivated.
                barList[i].gameObject.SetActive(false);
            }
        }
		
		// Asks the grid to lay out its children again, then scrolls the panel back to its start.
		barRoot.repositionNow = true;
        dragPanel.SetDragAmount(0, 0 ,false);

		// Focus is rebuilt after the bars change so that the focus list matches the current
		// barList.
		SetFocus();
    }

	/// <summary>
	/// Only these three categories change the scale button text; any other category leaves the
	/// previous text in place.
	/// </summary>
	public void SetCategory(DefenseElement.Category cate)
	{
		if(cate == DefenseElement.Category.HAVE_ITEM)
		{
			scaleButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_SELECT_OPEN_STOCK);
		}
		else if(cate == DefenseElement.Category.RESEARCH_SELECT)
		{
			scaleButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_SELECT_OPEN_SET);
		}
		else if(cate == DefenseElement.Category.DEFENSE_SELECT)
		{
			scaleButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_SELECT_OPEN_DEFENSE);
		}
	}

	/// <summary>
	/// 選択データをセットする.
	/// </summary>
	public void SetDetail(DefenseElement element)
	{
		if(element != null)
		{
            // The DEFENSE_LEVEL format string is filled with 1 and join_num, so 4 members appear
            // as the range from 1 to 4.
            memberValueLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.DEFENSE_LEVEL),1,element.join_num);
            // Integer division truncates to whole minutes, so 150 seconds shows as 2.
            playTimeValueLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.DEFENSE_EXP),(element.limit_time_sec/60));

            // A key_item of 0 means no item is needed, so the item area is hidden.
            if (element.key_item == 0)
            {
				needItemPanelRoot.SetActive(false);
			}
			else
			{
				// The item is looked up by its id in the global item data, and its jpName is
				// shown.
				ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(element.key_item);
				needItemValueLabel.text = itemElement.jpName;
				needItemPanelRoot.SetActive(true);
			}

			levelValueLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.DEFENSE_LEVEL),element.LimitLevelMin,element.LimitLevelMax);
			descriptionLabel.text = element.description;
        }
        else
		{
			// A null element clears every detail value and hides the item area; the fixed labels
			// and the scale button text are left alone.
			playTimeValueLabel.text = string.Empty;
			memberValueLabel.text = string.Empty;
			needItemPanelRoot.SetActive(false);
			levelValueLabel.text = string.Empty;
			descriptionLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// 選択中のアイテムをする.
	/// </summary>
	public void SetSelect(DefenseElement element)
	{
		// Elements are compared by reference, so a bar is highlighted only if it holds that same
		// instance; every other bar, hidden ones included, is deselected.
		for(int i = 0;i < barList.Count;++i)
		{
			if(barList[i].element == element)
			{
				barList[i].Select();
				continue;
			}
            else
            {
                barList[i].NonSelect();
            }
		}
    }

    // ============ 以下 コントローラー ============
    private UIFocusableComponent currentFocusCom { get; set; }
    /// <summary>
    /// The first call creates a focus component in Local mode on this panel's object; later calls
    /// reuse it, replace its parts and move focus to the close button.
    /// </summary>
    private void SetFocus()
    {
        if(currentFocusCom)
        {
            currentFocusCom.SetParts(GetFocusObjList(),false);
            // After the list is refreshed, focus starts on the close button.
            currentFocusCom.SelectObject(closeButton, false);
        }
        else
        {
            currentFocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(),
                                                                    UIFocusableComponent.OperationMode.Local,
                                                                    this.gameObject);
        }
    }
    /// <summary>
    /// Builds the focus list in this order: scale button, each pooled bar in list order, close
    /// button, then create button.
    /// </summary>
    private List<GameObject> GetFocusObjList()
    {
        var focusObjs = new List<GameObject>();

        focusObjs.Add(scaleButton);
        focusObjs.AddRange( barList.ConvertAll( (DefenseKindBar bar) => bar.gameObject) );
        focusObjs.Add(closeButton);
        focusObjs.Add(createButton);

        return focusObjs;
    }
}
