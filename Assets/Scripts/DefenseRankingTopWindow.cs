/*
 * Shows a defense ranking list with a fixed pool of bars, several setting buttons and a page
 * control. Awake fills the static labels from the string table and creates the bar pool. It then
 * routes page changes to onUpdatePage and sets up focus. Button clicks, bar clicks and the back
 * key only raise public UnityEvents, so the owner decides what happens. The owner then pushes data
 * back through SetElements, SetCategory, SetWeek and CalcMaxPage. roomBars stays null until Awake
 * has run, so the bar methods must not be called before then.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DefenseRankingTopWindow : UiPanelControl
{
	/// <summary>
	/// Events are created once and are readonly, so listeners added by the owner stay attached for
	/// the window's lifetime.
	/// </summary>
	public class ClickEvent : UnityEvent {}
	public class BarClickEvent : UnityEvent<DefenseElement, DefenseRankingResponsePacket> {}
	public class UpdatePageEvent : UnityEvent<int> { }

	// UI参照設定用フィールド
	[SerializeField] private UILabel				_leftTitleLabel;
	[SerializeField] private UILabel				_rightTitleLabel;
	[SerializeField] private UILabel				_closeButtonLabel;
	[SerializeField] private UILabel				_courseLabel;
	[SerializeField] private UILabel				_courseValueLabel;
	[SerializeField] private UILabel				_spanLabel;
	[SerializeField] private UILabel				_spanValueLabel;
	[SerializeField] private UILabel				_descriptionLabel;
	[SerializeField] private UILabel				_descriptionButtonLabel;
	[SerializeField] private UILabel				_roomNameLabel;
	[SerializeField] private UILabel				_roomScoreLabel;

	[SerializeField] private GameObject				_courseButton;
	[SerializeField] private GameObject				_spanButton;
	[SerializeField] private GameObject				_descriptionButton;
	[SerializeField] private GameObject				_closeButton;

	[SerializeField] private UIGrid					_barRoot;
	[SerializeField] private UIDraggablePanel		_dragCom;
	[SerializeField] private BarPageControl			_barPageControl;

	private readonly ClickEvent							_onClickClose		= new ClickEvent();
	private readonly ClickEvent							_onClickWeek		= new ClickEvent();
	private readonly ClickEvent							_onClickScale		= new ClickEvent();
	private readonly ClickEvent							_onClickDetail		= new ClickEvent();
	private readonly BarClickEvent						_onClickBar			= new BarClickEvent();
	private readonly UpdatePageEvent					_onUpdatePage		= new UpdatePageEvent();
	/// <summary>
	/// Bar pool of length MaxBarCount, filled once in CreateBar and reused for every page of data.
	/// </summary>
	private DefenseRankingKindBar[]						roomBars			{ get; set; }

	/// <summary>
	/// Sets both the pool size and the most entries shown at once; overriding it changes both.
	/// </summary>
	public virtual int MaxBarCount
	{
		get
		{
			return 10;
		}
	}

	private UILabel leftTitleLabel
	{
		get
		{
			return _leftTitleLabel;
		}
	}

	private UILabel rightTitleLabel
	{
		get
		{
			return _rightTitleLabel;
		}
	}

	private UILabel closeButtonLabel
	{
		get
		{
			return _closeButtonLabel;
		}
	}

	private UILabel courseLabel
	{
		get
		{
			return _courseLabel;
		}
	}

	private UILabel courseValueLabel
	{
		get
		{
			return _courseValueLabel;
		}
	}

	private UILabel spanLabel
	{
		get
		{
			return _spanLabel;
		}
	}

	private UILabel spanValueLabel
	{
		get
		{
			return _spanValueLabel;
		}
	}

	private UILabel descriptionLabel
	{
		get
		{
			return _descriptionLabel;
		}
	}

	private UILabel descriptionButtonLabel
	{
		get
		{
			return _descriptionButtonLabel;
		}
	}

	private UILabel roomNameLabel
	{
		get
		{
			return _roomNameLabel;
		}
	}

	private UILabel roomScoreLabel
	{
		get
		{
			return _roomScoreLabel;
		}
	}

	private GameObject courseButton
	{
		get
		{
			return _courseButton;
		}
	}

	private GameObject spanButton
	{
		get
		{
			return _spanButton;
		}
	}

	private GameObject descriptionButton
	{
		get
		{
			return _descriptionButton;
		}
	}
		
	private GameObject closeButton
	{
		get
		{
			return _closeButton;
		}
	}

	public ClickEvent onClickClose
	{
		get
		{
			return _onClickClose;
		}
	}

	public ClickEvent onClickWeek
	{
		get
		{
			return _onClickWeek;
		}
	}

	public ClickEvent onClickScale
	{
		get
		{
			return _onClickScale;
		}
	}

	public ClickEvent onClickDetail
	{
		get
		{
			return _onClickDetail;
		}
	}

	public BarClickEvent onClickBar
	{
		get
		{
			return _onClickBar;
		}
	}

	public UpdatePageEvent onUpdatePage
	{
		get
		{
			return _onUpdatePage;
		}
	}

	private UIGrid barRoot
	{
		get
		{
			return _barRoot;
		}
	}

	private UIDraggablePanel dragCom
	{
		get
		{
			return _dragCom;
		}
	}

	private BarPageControl barPageControl
	{
		get
		{
			return _barPageControl;
		}
	}

	/// <summary>
	/// Reads and writes the page control's NowPage directly.
	/// </summary>
	public int currentPage
	{
		get
		{
			return barPageControl.NowPage;
		}
		set
		{
			barPageControl.NowPage = value;
		}
	}

	public int maxPage
	{
		get
		{
			return barPageControl.MaxPage;
		}
	}

	/// <summary>
	/// Forwards the entry count and per-page bar count to the page control, which updates maxPage.
	/// </summary>
	public void CalcMaxPage(int length, int barCount)
	{
		barPageControl.CalcMaxPage(length, barCount);
	}

	/// <summary>
	/// CreateBar must run before SetFocus, because the focus list includes every bar's GameObject.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		leftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_RANKING_TITLE_LEFT);
		rightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_RANKING_TITLE_RIGHT);
		closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CLOSE_BUTTON);
		courseLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_RANKING_COURSE);
		spanLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_RANKING_WEEK);
		descriptionLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_RANKING_DESC);
		descriptionButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_RANKING_DESC_BUTTON);
		roomNameLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_RANKING_TABLE_NAME);
		roomScoreLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_RANKING_TABLE_SCORE);

		this.CreateBar();

		// The page control reports page changes through onUpdatePage, so owner listeners decide
		// which entries to load for the new page.
		barPageControl.UpdateFunc = onUpdatePage.Invoke;

		SetFocus();
	}

	/// <summary>
	/// The back key is treated the same as pressing the close button.
	/// </summary>
	public override void OnBackKey()
	{
		onClickClose.Invoke();
	}
		
	/// <summary>
	/// The course button raises onClickScale and the span button raises onClickWeek. Any other
	/// child is ignored here; bars report through their own onClick.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		if (component == closeButton)
		{
			onClickClose.Invoke();
		}
		else if (component == courseButton)
		{
			onClickScale.Invoke();
		}
		else if (component == spanButton)
		{
			onClickWeek.Invoke();
		}
		else if (component == descriptionButton)
		{
			onClickDetail.Invoke();
		}
	}

	/// <summary>
	/// Loads the prefab once and creates MaxBarCount hidden bars under barRoot. Each bar's onClick
	/// forwards its element and packet to onClickBar.
	/// </summary>
	private void CreateBar()
	{
		GameObject prefab = Resources.Load(PathUtil.UiDefenseRankingBarPath) as GameObject;

		roomBars = new DefenseRankingKindBar[MaxBarCount];
		for (int n = 0; n < MaxBarCount; ++n)
		{
			GameObject go = CommonApiBase.CreatePreUI(prefab, barRoot.transform);
			roomBars[n] = go.GetComponent<DefenseRankingKindBar>();
			roomBars[n].gameObject.SetActive(false);
			roomBars[n].onClick.AddListener(onClickBar.Invoke);
		}
	}
		
	/// <summary>
	/// Hides every bar and clears its element and packet, so a hidden bar holds no stale data.
	/// </summary>
	public void DisableBars()
	{
		foreach (var bar in roomBars)
		{
			bar.gameObject.SetActive(false);
			bar.element = null;
			bar.packet = null;
		}
	}

	/// <summary>
	/// Bar n shows entry n while n is below elements.Length; the rest are hidden and cleared. For
	/// example, 3 entries with 10 bars shows bars 0–2 and hides 3–9. Entries past MaxBarCount are
	/// not shown.
	/// </summary>
	public void SetElements(KeyValuePair<DefenseElement, DefenseRankingResponsePacket>[] elements)
	{
		for (int n = 0; n < MaxBarCount; ++n)
		{
			var bar = roomBars[n];
			if (n < elements.Length)
			{
				bar.element = elements[n].Key;
				bar.packet = elements[n].Value;
				bar.gameObject.SetActive(true);
			}
			else
			{
				bar.gameObject.SetActive(false);
				bar.element = null;
				bar.packet = null;
			}
		}

		// Makes the grid lay out only the active bars again. Resetting the drag amount to 0,0
		// scrolls the list back to its start.
		barRoot.repositionNow = true;
		dragCom.SetDragAmount(0f, 0f, false);
	}

	/// <summary>
	/// Categories other than All, Record and Challenge leave the course text unchanged.
	/// </summary>
	public void SetCategory(DefenseElement.Category category)
	{
		if (category == DefenseElement.Category.All)
		{
			courseValueLabel.text = StringTable.GetStringTable(StringTable.TableData.SELECT_ALL);
		}
		else if (category == DefenseElement.Category.Record)
		{
			courseValueLabel.text = StringTable.GetStringTable(StringTable.TableData.RECORD_DEFENSE_COURSE_NAME);
		}
		else if (category == DefenseElement.Category.Challenge)
		{
			courseValueLabel.text = StringTable.GetStringTable(StringTable.TableData.CHALLENGE_DEFENSE_COURSE_NAME);
		}
	}

	/// <summary>
	/// Weeks other than This and Last leave the span text unchanged.
	/// </summary>
	public void SetWeek(DefenseAcceptanceMode.Week week)
	{
		if (week == DefenseAcceptanceMode.Week.This)
		{
			spanValueLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_RANKING_WEEK_THIS);
		}
		else if (week == DefenseAcceptanceMode.Week.Last)
		{
			spanValueLabel.text = StringTable.GetStringTable(StringTable.TableData.DEFENSE_RANKING_WEEK_LAST);
		}
	}

	/// <summary>
	/// Serial focus starts on the close button.
	/// </summary>
	private void SetFocus()
	{
		var firstFocus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.FOCUS_SERIAL, gameObject);
		firstFocus.SelectObject(closeButton, false);
	}

	/// <summary>
	/// Order is the four buttons, then every bar (hidden ones included), then the page control's
	/// objects. This list is passed in the same order to serial focus mode.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		var objList = new List<GameObject>();
		objList.Add(courseButton);
		objList.Add(spanButton);
		objList.Add(descriptionButton);
		objList.Add(closeButton);
		objList.AddRange(System.Array.ConvertAll(roomBars, bar => bar.gameObject));
		objList.AddRange(barPageControl.GetFocusObjList());
		return objList;
	}
}
