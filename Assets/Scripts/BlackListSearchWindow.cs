/*
 * Lists the other players on the field who are not already in the blacklist, shows them ten per
 * page in reused bars, and opens a detail window for the bar the user clicks. Awake connects page
 * changes to UpdateBar and bar clicks to ClickBar, then builds focus handling. Init(true) creates
 * the bars once and rebuilds the player list; every Init call then redraws the bars and refreshes
 * focus parts and button links. The sort button cycles the sort kind, re-sorts the list and goes
 * back to page 1. Building the focus list also sets list_end and a_page_ctrl, which focus movement
 * and link setup read later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BlackListSearchWindow : UiPanelControl {

	/// <summary>
	/// Used both as the number of bars created and as the page size passed to CalcMaxPage.
	/// </summary>
	private const int MAX_BAR_COUNT = 10;

	/// <summary>
	/// ClickSortButton indexes this array by (int)SortKind, so its order must match the enum.
	/// LoadText replaces each entry with table text.
	/// </summary>
	private string[] SortNameList = {
		"名前"
		,"レベル 低→高"
		,"レベル 高→低"
		,"職業"
	};
	
	/// <summary>
	/// MAX is a sentinel: when ClickSortButton's increment reaches it, the kind wraps back to NAME.
	/// </summary>
	private enum SortKind {
		NAME = 0,
		LV_UP,
		LV_DOWN,
		JOB,
		MAX,
	}

	public struct OPCInfo {
		public int playerNo;
		public string name;
		public int jobNo;
		public int level;
	}
	
	
	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_SortNameLabel;
	[SerializeField] private UILabel m_BackButtonLabel;
	[SerializeField] private UILabel m_SortButtonLabel;
	[SerializeField] private BarPageControl m_PageCtrl;
	[SerializeField] private ScrollBarPanel_lambda m_ScrollBarPanel;

	/// <summary>
	/// Starts as NAME, the enum default, so the first sort click applies LV_UP.
	/// </summary>
	private SortKind m_SortKind;
	
	private List<OPCInfo> m_OPCList;
	private List<BlackListBar> m_BarList;

	private UIFocusableComponent m_FocusCom;
	/// <summary>
	/// Index in focusList where the page controls begin, or -1 until GetFocusObjList has run. The
	/// focus move condition in SetFocus compares against it.
	/// </summary>
	private int list_end = -1;
	private List<GameObject> focusList;
	private GameObject[] a_page_ctrl;

	// Awake
	protected override void Awake() {
		base.Awake();
		m_OPCList = new List<OPCInfo>();
		m_BarList = new List<BlackListBar>();
		m_PageCtrl.UpdateFunc = (page) => { UpdateBar(); };
		m_ScrollBarPanel.BarClickFunc = (GameObject barObject) => { ClickBar(barObject); };

		// Bars do not exist yet, so the first focus set holds only the sort button, the page
		// controls and the back button. Init later replaces the parts.
		SetFocus();
	}

	// Start
	void Start() {
		this.LoadText();
	}

	private void LoadText() { 
		BlackListManager blm = BlackListManager.inst;
	
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.BLACKLIST_SEARCH_TITLE);
		m_SortNameLabel.text = StringTable.GetStringTable(StringTable.TableData.BLACKLIST_SEARCH_SORT_TEXT);
		m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BACK_PREV_WINDOW);
		m_SortButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BLACKLIST_SortKind_NAME);
		SortNameList[0] = StringTable.GetStringTable(StringTable.TableData.BLACKLIST_SortKind_NAME);
		SortNameList[1] = StringTable.GetStringTable(StringTable.TableData.BLACKLIST_SortKind_LV_UP);
		SortNameList[2] = StringTable.GetStringTable(StringTable.TableData.BLACKLIST_SortKind_LV_DOWN);
		SortNameList[3] = StringTable.GetStringTable(StringTable.TableData.BLACKLIST_SortKind_JOB);
	}

	public void Init(bool isInit){
		if (isInit) {
			// Bars are created once and reused, so later Init(true) calls only rebuild the player
			// list.
			if (this.m_BarList.Count == 0) {
				BarCreate();
			}
			this.CreatePcList();
		}
		this.UpdateBar();
		this.m_FocusCom.SetParts (GetFocusObjList(), true);
		this.update_button_link ();
	}

	private void BarCreate(){
		// The second callback replaces m_BarList with the list of created bars.
		this.m_ScrollBarPanel.CreateAndSetBar<BlackListBar>(
			(BlackListBar bar, int idx) => { bar.transform.SetLocalPosZ(0f); },
			(List<BlackListBar> bars) => { m_BarList = bars;}, MAX_BAR_COUNT, "BlackListBar");
		this.m_ScrollBarPanel.ScrollReset();
	}

	private void CreatePcList() {
		
		this.m_OPCList.Clear();
		List<FieldPlayerController> opcList = SceneManager.opcManager.GetOPCList();

		foreach(FieldPlayerController opc in opcList) {
				
			if(opc.name == "SERV_") continue;
			if(opc.name == "0") continue;
			// For each player this scans the whole blacklist, and a match on charactor_no drops
			// the player.
			bool isExists = false;
			for (int j = 0; j < BlackListManager.BlackList.Length; j++) {
				if(BlackListManager.BlackList[j].charactor_no == opc.fieldPlayer.playerNo){
					isExists = true;
					break;
				}
			}
			
			if(isExists) continue;
			OPCInfo newInfo = new OPCInfo();
			newInfo.playerNo = opc.fieldPlayer.playerNo;
			newInfo.level = opc.stBaseLevel.Value;
			newInfo.name = opc.fieldPlayer.playerName;
			newInfo.jobNo = opc.jobNo;
			m_OPCList.Add(newInfo);
		}

		// NowPage is set 1-based here, while UpdateBar reads NowPageAsIdx.
		this.m_PageCtrl.CalcMaxPage(m_OPCList.Count, MAX_BAR_COUNT);
		this.m_PageCtrl.NowPage = 1;
	}


	// update_bar
	private void UpdateBar() {
		
		// With no players, only the first bar stays active and shows the not-found text.
		if(this.m_OPCList.Count == 0) {
			for(int i = 0; i < this.m_BarList.Count; i++) {
				
				if(i == 0) {
					CommonUtilBase.SetActiveRecursively(this.m_BarList[i].gameObject, true);
					this.m_BarList[i].SetNotPlayerInfo(StringTable.GetStringTable(StringTable.TableData.BLACKLIST_SEARCH_NOT_FOUND));
				}else {
					CommonUtilBase.SetActiveRecursively(this.m_BarList[i].gameObject, false);
				}
			}
			this.m_ScrollBarPanel.ScrollReset();
		}else {
			// The first shown entry is NowPageAsIdx * 10. Page index 0 gives 0.
			// Page index 1 gives 10.
			int nowPcIdx = this.m_PageCtrl.NowPageAsIdx * MAX_BAR_COUNT;
			
			// Hold the current entry's level and short job name for SetPlayerInfo.
			int nowOpcLv = -1;
			string nowOpcJobName = "";

			foreach(BlackListBar now_bar in this.m_BarList ) {
				// Example: with 23 entries on page index 2, nowPcIdx starts at 20. Bars 0 to 2
				// show entries 20 to 22, and bars 3 to 9 are hidden.
				if(nowPcIdx >= m_OPCList.Count) {
					CommonUtilBase.SetActiveRecursively(now_bar.gameObject, false);
					nowPcIdx++;
					continue;
				}

				CommonUtilBase.SetActiveRecursively(now_bar.gameObject, true);

				now_bar.Player = m_OPCList[nowPcIdx];
				nowOpcLv = m_OPCList[nowPcIdx].level;
				now_bar.PlayerName = m_OPCList[nowPcIdx].name;
				nowOpcJobName = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(m_OPCList[nowPcIdx].jobNo);
				now_bar.JobNo = m_OPCList[nowPcIdx].jobNo;
				now_bar.Level = m_OPCList[nowPcIdx].level;
				now_bar.PlayerNo = m_OPCList[nowPcIdx].playerNo;
				now_bar.SetPlayerInfo(m_OPCList[nowPcIdx].name, nowOpcLv, nowOpcJobName, m_OPCList[nowPcIdx].playerNo);

				nowPcIdx++;
			}
			this.m_ScrollBarPanel.ScrollReset();
			// The set of active bars may have changed, so the focus parts and links are rebuilt.
			this.m_FocusCom.SetParts(GetFocusObjList(), false);
			this.update_button_link();
		}
	}

	private void DestroyBar() {

		foreach(BlackListBar bar in this.m_BarList) {
			// Detaching first removes the bar from its parent at once, since Destroy only takes
			// effect at the end of the frame.
			bar.transform.parent = null;
			UnityEngine.Object.Destroy(bar.gameObject);
		}

		this.m_BarList.Clear();
	}

	// on_child_click
	public override void OnChildClick(GameObject component) {
		
		string name = component.name;
		
		if(name == null) {
			return;
		}
		
		// リストボタン
		if(name == "IcBarBase") {

			this.ClickBar(component);

		}else if(name == "IcSortButton") {

			this.ClickSortButton();
			
		}else if(name == "IcBack") {

			BlackListManager.inst.ChangeMain(false);
			
		}
	}

	// on_back_key
	public override	void OnBackKey() {
		BlackListManager.inst.ChangeMain(false);
	}

	private void ClickBar(GameObject component) {
		// A bar whose PlayerNo is 0 opens nothing.
		if (component.GetComponent<BlackListBar>().PlayerNo == 0) {
			return;
		}

		BlackListManager.inst.ChangeDetailWindow(component.GetComponent<BlackListBar>().Player);
	}

	private void ClickSortButton() {
		// The order is NAME, LV_UP, LV_DOWN, JOB, then MAX, which wraps to NAME.
		this.m_SortKind++;

		if(m_SortKind  == SortKind.MAX){
			this.m_SortKind = SortKind.NAME;
		}

		switch(m_SortKind){
		case SortKind.JOB : 
			this.m_OPCList.Sort( (OPCInfo x, OPCInfo y) => {
				return x.jobNo - y.jobNo;
			});
			break;
		case SortKind.LV_UP : 
			this.m_OPCList.Sort( (OPCInfo x, OPCInfo y) => {
				return x.level - y.level;
			});
			break;
		case SortKind.NAME : 
			this.m_OPCList.Sort( (OPCInfo x, OPCInfo y) => {
				return x.name.CompareTo(y.name);
			});
			break;
		// Reached only for LV_DOWN, which swaps the operands to sort by level from high to low.
		// List.Sort is not stable, so entries with equal keys may change order between sorts.
		default: 
			this.m_OPCList.Sort( (OPCInfo x, OPCInfo y) => {
				return y.level - x.level;
			});
			break;
		}
		
		this.m_SortButtonLabel.text = SortNameList[(int)m_SortKind];
		// Each sort returns to the first page.
		this.m_PageCtrl.NowPage = 1;
		this.UpdateBar();
	}
	// Set button focus
	private void SetFocus() {
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus (GetFocusObjList ().ToArray (),
			UIFocusableComponent.OperationMode.DEFAULT, this.gameObject);
		this.m_FocusCom.disableDefaultLRMove = true;
		m_FocusCom.SetCancelButtonChange (m_BackButtonLabel.transform.parent.gameObject);
		// Returns true for the page controls and back button, whose index is list_end or later.
		// Example: with 10 bars list_end is 11. An object not in focusList gives -1, so the
		// condition returns false.
		this.m_FocusCom.defaultMoveIgnoreCond = (GameObject _selobj) => {
			int index = focusList.IndexOf(_selobj);
			return (list_end <= index); };
	}
	// Update button connection
	private void update_button_link() {
		
		GameObject linkDown = null;
		GameObject prev_page = null;
		
		if (null == m_FocusCom) {
			return;
		}

		m_FocusCom.ResetItemLinkElem ();
		
		// Fills linkDown and prev_page by ref from the bar list.
		UIFocusableItemLinkUtility.FindBarListTopEndObject<BlackListBar> (m_BarList, ref linkDown, ref prev_page);

		// Rewrite the button link to the last element and the back button
		GameObject back_button = m_BackButtonLabel.transform.parent.gameObject;
		UIFocusableItemLinkUtility.FormatPageCtrl (m_FocusCom, prev_page, back_button, a_page_ctrl);

		// Needs a_page_ctrl, filled by GetFocusObjList, to hold at least two entries.
		m_FocusCom.AddItemLinkElem (new UIFocusableItemLinkElem (back_button, a_page_ctrl [1],
			m_SortButtonLabel.transform.parent.gameObject, null, null));
	}

	// Make focus obj list
	private List<GameObject> GetFocusObjList() {
		// Order: sort button, bars, page controls, back button. Building it also sets list_end,
		// a_page_ctrl and focusList.
		List<GameObject> objList = new List<GameObject>();

		// Sort button
		objList.Add (m_SortButtonLabel.transform.parent.gameObject);
		
		// Scroll area
		foreach (BlackListBar bar in m_BarList) {
			objList.Add (bar.gameObject);
		}
		
		list_end = objList.Count;
		// Page
		var page_array = m_PageCtrl.GetFocusObjList ();
		a_page_ctrl = page_array.ToArray ();
		objList.AddRange (page_array);
		
		// Back button
		objList.Add (m_BackButtonLabel.transform.parent.gameObject);
		focusList = objList;
		
		return objList;
	}
}
