/*
 * Shows a paged list of nearby characters that the player can sort and open a profile from. Awake
 * fills the labels, builds a fixed set of reusable bars and hooks the page and click callbacks.
 * Start then fills the sort pull-down, loads the list through InfoUpdate and only afterwards
 * builds keyboard focus. Every sort or page change rewrites the same bars from m_OpcList. Clicking
 * a bar hides this window while a profile window is open. The back button and back key report
 * CancelSelected to the caller and destroy the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoomMemberListExec : UiPanelControl
{
	private const int MAX_BAR_COUNT = 10;

	/// <summary>タイトル </summary>
	[SerializeField]
	private UILabel m_TitleLabel;

	/// <summary>バックボタン </summary>
	[SerializeField]
	private UILabel m_BackButtonLabel;

	/// <summary>ソート </summary>
	[SerializeField]
	private UILabel m_SortTextLabel;

	[SerializeField]
	private UILabel m_MessageLabel;

	/// <summary>ソートプルダウン </summary>
	[SerializeField]
	private PullDownListButton m_PullDownButton;

	[SerializeField]
	private ScrollBarPanel_lambda m_ScrollBarPanel;

	/// <summary>ページ移動コントロール </summary>
	[SerializeField]
	private BarPageControl m_BarPageCtrl;

	/// <summary>
	/// Filtered list of nearby characters; it is sorted in place, and the current page is a
	/// ten-entry slice of it.
	/// </summary>
	private List<NearCharacterInfoResponse.NearCharacterInfo> m_OpcList;

	private List<FriendSearchBar> m_BarList;

	private GameObject m_BarPrefab;

	private FriendAddressBar m_SelectBar;

	private Category m_SelectCategory;

	private int m_NowSelectNo;

	/// <summary>
	/// Copy of the friend array passed to Create, searched by character number when a bar is
	/// clicked.
	/// </summary>
	private List<FriendInfo> m_FriendInfos;

	private Action<GameConstants.WindowResult> m_Result;

	/// <summary>
	/// Maps each sort category to its display string, so the string chosen in the pull-down can be
	/// turned back into a category.
	/// </summary>
	private CompactDictionary<Category, string> m_CatNameDic;

	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// Init runs right after the prefab is made, after Awake but before Start, so the callback and
	/// friend list are set before any data loads.
	/// </summary>
	public static RoomMemberListExec Create(Action<GameConstants.WindowResult> result, FriendInfo[] infos)
	{
		RoomMemberListExec component = CommonApiBase.CreateUi("UI/MenuWindow/", "RoomMemberListWindowPrefab").GetComponent<RoomMemberListExec>();
		component.Init(result, infos);
		return component;
	}

	private void Init(Action<GameConstants.WindowResult> result, FriendInfo[] infos)
	{
		m_Result = result;
		m_FriendInfos = new List<FriendInfo>(infos);
	}

	protected override void Awake()
	{
		base.Awake();
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.RoomMemberListTitle);
		m_MessageLabel.text = StringTable.GetStringTable(StringTable.TableData.RoomMemberListViewError);
		m_SortTextLabel.text = StringTable.GetStringTable(StringTable.TableData.RoomMemberListCategory);
		m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Back);
		m_CatNameDic = new CompactDictionary<Category, string>();
		m_CatNameDic.Add(Category.Name, StringTable.GetStringTable(StringTable.TableData.RoomMemberListCategoryName));
		m_CatNameDic.Add(Category.Descend, StringTable.GetStringTable(StringTable.TableData.RoomMemberListCategoryDescend));
		m_CatNameDic.Add(Category.Ascend, StringTable.GetStringTable(StringTable.TableData.RoomMemberListCategoryAscend));
		m_CatNameDic.Add(Category.Job, StringTable.GetStringTable(StringTable.TableData.RoomMemberListCategoryJob));
		m_BarList = new List<FriendSearchBar>();
		m_OpcList = new List<NearCharacterInfoResponse.NearCharacterInfo>();
		m_BarPrefab = (GameObject)Resources.Load("UI/MenuWindow/FriendSearchBarPrefab");
		CreateBar();
		m_BarPageCtrl.UpdateFunc = delegate
		{
			UpdateBar();
		};
		m_ScrollBarPanel.BarClickFunc = delegate(GameObject bar)
		{
			ClickBar(bar);
		};
	}

	private IEnumerator Start()
	{
		List<string> categoryNames = new List<string>();
		categoryNames.Add(StringTable.GetStringTable(StringTable.TableData.RoomMemberListCategoryName));
		categoryNames.Add(StringTable.GetStringTable(StringTable.TableData.RoomMemberListCategoryDescend));
		categoryNames.Add(StringTable.GetStringTable(StringTable.TableData.RoomMemberListCategoryAscend));
		categoryNames.Add(StringTable.GetStringTable(StringTable.TableData.RoomMemberListCategoryJob));
		// The pull-down reports the chosen display string; a string that matches no entry falls
		// back to sorting by name.
		m_PullDownButton.Init(categoryNames, delegate(string name)
		{
			Category key = Category.Name;
			foreach (KeyValuePair<Category, string> item in m_CatNameDic.GetEnumerable())
			{
				if (item.Value == name)
				{
					key = item.Key;
					break;
				}
			}
			SortExec(key);
		});
		// Focus is built only after the list has loaded and the bars have been filled.
		yield return InfoUpdate();
		SetFocus();
	}

	public IEnumerator InfoUpdate()
	{
		// The connect dialog stays up until the list request completes and the first page is
		// drawn.
		CommonUtilBase.CreateConnectDialog();
		m_OpcList.Clear();
		yield return CommonApi.NearCharacterListStart(delegate(NearCharacterInfoResponse.NearCharacterInfo[] info)
		{
			foreach (NearCharacterInfoResponse.NearCharacterInfo nearCharacterInfo in info)
			{
				// Entries whose name starts with either of two fixed prefixes, or whose player
				// number is blacklisted, never enter the list.
				if (!nearCharacterInfo.name.StartsWith(Module.gwo<string>(3598865864u)) && !nearCharacterInfo.name.StartsWith(Module.gwp<string>(192143371u)) && !BlackListManager.Contains(nearCharacterInfo.player_no))
				{
					m_OpcList.Add(nearCharacterInfo);
				}
			}
		});
		// Page count is set from the filtered count, and the view always restarts on page 1 with
		// name order.
		m_BarPageCtrl.CalcMaxPage(m_OpcList.Count, MAX_BAR_COUNT);
		m_BarPageCtrl.NowPage = 1;
		SortExec(Category.Name);
		UpdateBar();
		CommonUtilBase.DeleteConnectDialog();
	}

	private void CreateBar()
	{
		// Exactly ten bars are built once and reused for every page; the focus links below index
		// the tenth bar directly, so MAX_BAR_COUNT must stay at 10.
		for (int i = 0; i < MAX_BAR_COUNT; i++)
		{
			FriendSearchBar friendSearchBar = CommonApiBase.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<FriendSearchBar>();
			m_BarList.Add(friendSearchBar);
			m_ScrollBarPanel.AddBar(friendSearchBar.gameObject);
			friendSearchBar.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = m_ScrollBarPanel.draggablePanel;
			friendSearchBar.gameObject.SetActive(false);
		}
		m_ScrollBarPanel.BarRoot.Reposition();
	}

	private void UpdateBar()
	{
		// Page numbers start at 1. With page 3 and 23 entries, firstIndex is 20, so bars 0 to 2
		// show entries 20 to 22 and bars 3 to 9 are hidden.
		int firstIndex = (m_BarPageCtrl.NowPage - 1) * MAX_BAR_COUNT;
		for (int i = 0; i < MAX_BAR_COUNT; i++)
		{
			int opcIndex = firstIndex + i;
			if (opcIndex < m_OpcList.Count)
			{
				m_BarList[i].gameObject.SetActive(true);
				m_BarList[i].CharInfo = m_OpcList[opcIndex];
			}
			else
			{
				m_BarList[i].gameObject.SetActive(false);
			}
		}
		m_ScrollBarPanel.ScrollReset();
	}

	private void ClickBar(GameObject barObject)
	{
		// Skips the click when the clicked object or its bar component is missing or already
		// destroyed.
		if (!(bool)barObject)
		{
			return;
		}
		FriendSearchBar bar = barObject.GetComponent<FriendSearchBar>();
		if (!(bool)bar)
		{
			return;
		}
		// Matches the clicked character to a friend entry by character number.
		FriendInfo friendInfo = m_FriendInfos.Find((FriendInfo info) => bar.CharInfo.player_no == info.inCharaNo);
		Action<FriendManager.Result> completeCallback = delegate(FriendManager.Result res)
		{
			// Back from the profile shows this window again; any other result clears FriendManager
			// data and closes this window.
			switch (res)
			{
			case FriendManager.Result.Back:
				base.gameObject.SetActive(true);
				break;
			default:
				FriendManager.m_inst.AllDelete();
				UnityEngine.Object.Destroy(base.gameObject);
				break;
			}
		};
		// A positive character number opens the profile from the friend data; otherwise it opens
		// from the nearby-character data.
		if (friendInfo.inCharaNo > 0)
		{
			FriendProfileExec.Create(completeCallback, friendInfo);
		}
		else
		{
			FriendProfileExec.Create(completeCallback, bar.CharInfo);
		}
		// Hidden, not destroyed, so the Back result can reactivate it.
		base.gameObject.SetActive(false);
	}

	private void SortExec(Category cat)
	{
		m_SelectCategory = cat;
		Category selectCategory = m_SelectCategory;
		switch (selectCategory)
		{
		case Category.Name:
			// Ordinal comparison orders names by raw character codes, not by culture rules.
			// List.Sort is not stable, so equal keys may change order.
			m_OpcList.Sort((NearCharacterInfoResponse.NearCharacterInfo a, NearCharacterInfoResponse.NearCharacterInfo b) => string.CompareOrdinal(a.name, b.name));
			break;
		case Category.Descend:
			// Descend puts higher levels first: for levels 5 and 9 the comparison gives 9 - 5 = 4,
			// so the level-9 entry comes first.
			m_OpcList.Sort((NearCharacterInfoResponse.NearCharacterInfo a, NearCharacterInfoResponse.NearCharacterInfo b) => b.level - a.level);
			break;
		case Category.Ascend:
			m_OpcList.Sort((NearCharacterInfoResponse.NearCharacterInfo a, NearCharacterInfoResponse.NearCharacterInfo b) => a.level - b.level);
			break;
		case Category.Job:
			m_OpcList.Sort((NearCharacterInfoResponse.NearCharacterInfo a, NearCharacterInfoResponse.NearCharacterInfo b) => a.job_no - b.job_no);
			break;
		}
		// A new sort always jumps back to the first page.
		m_BarPageCtrl.NowPage = 1;
		UpdateBar();
	}

	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		// Only the back button's collider, matched by object name, acts here; other child clicks
		// do nothing.
		if (component.name == "ButtonCollider_BACK")
		{
			m_Result(GameConstants.WindowResult.CancelSelected);
			UnityEngine.Object.Destroy(base.gameObject);
		}
		yield break;
	}

	public override void OnBackKey()
	{
		m_Result(GameConstants.WindowResult.CancelSelected);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void SetFocus()
	{
		// Free mode starts with every focusable object; the explicit links added next override the
		// default navigation.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Free, base.gameObject);
		AddFocusEle();
		m_FocusCom.onCancelKeyAction = delegate
		{
			// Cancel moves focus to the back button instead of closing the window.
			m_FocusCom.SelectObject(m_BackButtonLabel.transform.parent.gameObject, false);
		};
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		focusObjs.AddRange(m_PullDownButton.GetFocusObjList());
		using (List<FriendSearchBar>.Enumerator enumerator = m_BarList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				FriendSearchBar bar = enumerator.Current;
				focusObjs.Add(bar.gameObject);
			}
		}
		focusObjs.AddRange(m_BarPageCtrl.GetFocusObjList());
		focusObjs.Add(m_BackButtonLabel.transform.parent.gameObject);
		return focusObjs;
	}

	public void AddFocusEle()
	{
		// Bars have no left or right link, so default left-right movement is switched off.
		m_FocusCom.disableDefaultLRMove = true;
		for (int i = 0; i < m_BarList.Count; i++)
		{
			GameObject upObj;
			GameObject downObj;
			if (i > 0)
			{
				upObj = m_BarList[i - 1].gameObject;
			}
			else
			{
				upObj = m_PullDownButton.ButtonObj;
			}
			// The first bar links up to the pull-down button and the last bar links down to the
			// left page arrow.
			downObj = ((i >= m_BarList.Count - 1) ? m_BarPageCtrl.LeftArrowObject : m_BarList[i + 1].gameObject);
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarList[i].gameObject, upObj, downObj, null, null));
		}
		// Each page control links up to the last bar and down to the back button, and the last two
		// arguments chain the three page controls into a loop.
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarPageCtrl.PageInputObject, m_BarList[9].gameObject, m_BackButtonLabel.transform.parent.gameObject, m_BarPageCtrl.RightArrowObject, m_BarPageCtrl.LeftArrowObject));
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarPageCtrl.LeftArrowObject, m_BarList[9].gameObject, m_BackButtonLabel.transform.parent.gameObject, m_BarPageCtrl.PageInputObject, m_BarPageCtrl.RightArrowObject));
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarPageCtrl.RightArrowObject, m_BarList[9].gameObject, m_BackButtonLabel.transform.parent.gameObject, m_BarPageCtrl.LeftArrowObject, m_BarPageCtrl.PageInputObject));
	}

	/// <summary>
	/// Values follow the order the names are added to the pull-down in Start.
	/// </summary>
	private enum Category
	{
		Name = 0,
		Descend = 1,
		Ascend = 2,
		Job = 3
	}
}
