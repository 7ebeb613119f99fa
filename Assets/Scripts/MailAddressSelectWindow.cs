/*
 * Shows a paged window for picking one friend as a mail recipient. Create builds the window and
 * starts a coroutine that fetches the friend list, sorts it and fills the first page. Ten reusable
 * bars show one page at a time, read through a sort index into the fetched array. The pull-down
 * list re-sorts the list, and the page control redraws the bars. Picking a bar reports true with
 * that friend, while the close button and back key report false with null; all three destroy the
 * window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System.Linq;
using System;

using System.Text.RegularExpressions;	// Regexp


public class MailAddressSelectWindow : UiPanelControl {
	[SerializeField]
	UILabel m_TitleLabel;

	[SerializeField]
	UILabel m_CloseButtonLabel;

	//ソート
	[SerializeField]
	UILabel m_SortTextLabel;
	[SerializeField]
	PullDownListButton m_PullDownButton;

	[SerializeField]
	ScrollBarPanel_lambda m_ScrollBarPanel;       //バー表示

	[SerializeField]
	BarPageControl m_BarPageCtrl;

	//フレンド全リスト
	private FriendInfo[] m_FriendInfoArray;

	//添え字リスト
	private int[] m_SortIndex;

	//単一バーリスト
	private List<FriendAddressBar> m_BarList;

	//バープレハブ
	private GameObject m_BarPrefab;

	//選択バー
	private FriendAddressBar m_SelectBar;

	//ソート種類
	private enum Category
	{
		Entry,
		LastLogin,
		Name,
		Descend,
		Ascend,
		Job,
	};

	//選択色
	private readonly Color32 m_SelectColor =
		new Color32(84, 255, 0, 80);
	private readonly Color32 m_NonSelectColor =
		new Color32(121, 121, 121, 255);

	private Category m_SelectCategory;

	//バー表示最大数
	private readonly int MAX_BAR_COUNT = 10;

	//選択プレイヤー番号
	private int m_NowSelectNo;

	private bool m_IsLimit;

	/// <summary>
	/// Receives true with the chosen friend, or false with null when the window is closed without a
	/// choice.
	/// </summary>
	private Action<bool, FriendInfo?> m_Result;

	//カテゴリ名
	private CompactDictionary<Category, string> m_CatNameDic;

	private UIFocusableComponent m_FocusCom;

	public MailAddressSelectWindow() {
	}

	//作る
	public static MailAddressSelectWindow Create(
		Action<bool, FriendInfo?> res,
		int now_select_no
	) {
		GameObject windowObj = CommonApiBase.CreateUi("MailAddressSelectWindow", "Mail");

		MailAddressSelectWindow cs =
			windowObj.GetComponent<MailAddressSelectWindow>();

		cs.SetInfo(res, now_select_no);

		return cs;
	}

	/// <summary>
	/// Loads a different prefab and sets m_IsLimit before SetInfo runs, so every UpdateBar call
	/// greys out each shown bar's labels.
	/// </summary>
	public static MailAddressSelectWindow Create(
		Action<bool, FriendInfo?> res,
		int now_select_no,
		bool limit
	) {
		GameObject windowObj = CommonApiBase.CreateUi("MailAddressSelectWindow_limit", "Mail");

		MailAddressSelectWindow cs =
			windowObj.GetComponent<MailAddressSelectWindow>();
		cs.m_IsLimit = limit;

		cs.SetInfo(res, now_select_no);

		return cs;
	}

	protected override void Awake() {
		int i;

		base.Awake();

		m_BarList = new List<FriendAddressBar>();

		//リソース読み込み
		m_BarPrefab = (GameObject)UnityEngine.Resources.Load("GUI/Mail/MailAddressBar");

		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_SOLOLIFE_MAIL_ADDRESS_SELECT);

		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_COMMON_BACK);

		m_SortTextLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_SOLOLIFE_MAIL_ADDRESS_SORT);

		//カテゴリ名テーブル作成
		m_CatNameDic = new CompactDictionary<Category, string>();
		m_CatNameDic.Add(Category.Entry, StringTable.GetStringTable(StringTable.TableData.UI_SOLOLIFE_MAIL_ADDRESS_ENTRY));
		m_CatNameDic.Add(Category.LastLogin, StringTable.GetStringTable(StringTable.TableData.UI_SOLOLIFE_MAIL_ADDRESS_LASTLOGIN));
		m_CatNameDic.Add(Category.Name, StringTable.GetStringTable(StringTable.TableData.UI_SOLOLIFE_MAIL_ADDRESS_NAME));
		m_CatNameDic.Add(Category.Ascend, StringTable.GetStringTable(StringTable.TableData.UI_SOLOLIFE_MAIL_ADDRESS_ASCEND));
		m_CatNameDic.Add(Category.Descend, StringTable.GetStringTable(StringTable.TableData.UI_SOLOLIFE_MAIL_ADDRESS_DESCEND));
		m_CatNameDic.Add(Category.Job, StringTable.GetStringTable(StringTable.TableData.UI_SOLOLIFE_MAIL_ADDRESS_JOB));

		// Builds the fixed pool of MAX_BAR_COUNT bars once; paging and sorting only rebind and
		// show or hide them.
		CreateBar();

		m_BarPageCtrl.UpdateFunc = (page) => {
			UpdateBar(page);
		};
		m_ScrollBarPanel.BarClickFunc = (bar) => {
			ClickBar(bar);
		};
	}

	// Use this for initialization
	void Start() {
		List<string> sortLabels = new List<string>();
		sortLabels.Add(StringTable.GetStringTable(StringTable.TableData.UI_SOLOLIFE_MAIL_ADDRESS_NAME));
		sortLabels.Add(StringTable.GetStringTable(StringTable.TableData.UI_SOLOLIFE_MAIL_ADDRESS_LASTLOGIN));
		sortLabels.Add(StringTable.GetStringTable(StringTable.TableData.UI_SOLOLIFE_MAIL_ADDRESS_ENTRY));
		sortLabels.Add(StringTable.GetStringTable(StringTable.TableData.UI_SOLOLIFE_MAIL_ADDRESS_DESCEND));
		sortLabels.Add(StringTable.GetStringTable(StringTable.TableData.UI_SOLOLIFE_MAIL_ADDRESS_ASCEND));
		sortLabels.Add(StringTable.GetStringTable(StringTable.TableData.UI_SOLOLIFE_MAIL_ADDRESS_JOB));
		// The callback gets the chosen label text and looks up the matching category in
		// m_CatNameDic; if no value matches, it falls back to sorting by name.
		m_PullDownButton.Init(sortLabels, (name) => {
			var catList = m_CatNameDic.GetEnumerable();
			var cat = Category.Name;
			foreach (var kvp in catList) {
				if (kvp.Value == name) {
					cat = kvp.Key;
					break;
				}
			}
			SortExec(cat);
		});

		SetFocus();
	}

	//初回設定で使う
	private Coroutine SetInfo(
		Action<bool, FriendInfo?> res, int now_select_no
	) {
		return StartCoroutine(setInfo(res, now_select_no));
	}

	private IEnumerator setInfo(
		Action<bool, FriendInfo?> res, int now_select_no
	) {
		int i;

		m_NowSelectNo = now_select_no;

		// Waits for the friend fetch; nothing below runs until m_FriendInfoArray has been set by
		// the callback.
		yield return CommonApi.ListingFriend(
			(infos) => {
				this.m_FriendInfoArray = infos;
			},
			true
		);

		m_Result = res;

		// Starts as the identity mapping (0, 1, 2, ...), so entry order is shown as fetched.
		m_SortIndex = new int[m_FriendInfoArray.Length];
		for(i=0; i<m_FriendInfoArray.Length; i++) {
			m_SortIndex[i] = i;
		}

		SortExec(Category.Entry);

		// The connect dialog is shown only around page setup and the first draw.
		CommonUtilBase.CreateConnectDialog();

		//ページコントローラ設定準備完了
		m_BarPageCtrl.CalcMaxPage(
			m_FriendInfoArray.Length, MAX_BAR_COUNT);
		m_BarPageCtrl.NowPage = 1;
		UpdateBar(1);

		CommonUtilBase.DeleteConnectDialog();
	}

	//バー生成
	private void CreateBar() {
		int i;
		FriendAddressBar cs = null;

		// All bars start hidden; UpdateBar shows only as many as the current page has friends.
		for (i = 0; i < MAX_BAR_COUNT; i++) {
			cs = ChatWindowExec.CreatePreUI(
				m_BarPrefab, m_ScrollBarPanel.BarRoot.transform
			).GetComponent<FriendAddressBar>();


			m_ScrollBarPanel.AddBar(cs.gameObject);
			cs.gameObject.SetActive(false);

			m_BarList.Add(cs);
		}

		m_ScrollBarPanel.BarRoot.Reposition();

	}

//更新
	private void UpdateBar(
		int nowPage
	) {
		int i;

		// Page 2 starts at friend 10. With 13 friends, bars 0 to 2 show friends 10 to 12 and bars
		// 3 to 9 are hidden.
		int index = (nowPage - 1) * MAX_BAR_COUNT;
		for (i = 0; i < MAX_BAR_COUNT; i++) {
			if ((index + i) >= m_FriendInfoArray.Length) {
				m_BarList[i].gameObject.SetActive(false);
				continue;
			}

			m_BarList[i].gameObject.SetActive(true);
			m_BarList[i]._FriendInfo =
				m_FriendInfoArray[m_SortIndex[index + i]];

			//プレイヤー番号
			if (m_FriendInfoArray[m_SortIndex[index + i]].inCharaNo == m_NowSelectNo) {
				m_BarList[i].IsNotSelect = true;
			}
			else {
				m_BarList[i].IsNotSelect = false;
			}

			// Friends below level 10 are drawn with ChangeColor(true); all others with
			// ChangeColor(false).
			if (m_FriendInfoArray[m_SortIndex[index + i]].inLevel < 10) {
				m_BarList[i].ChangeColor(true);
			}
			else {
				m_BarList[i].ChangeColor(false);
			}

			if (m_IsLimit) {
				m_BarList[i].SetLabelColor(m_NonSelectColor);
			}
		}

		if (m_SelectBar != null) {
			m_SelectBar.ChangeColor(false);
		}

		m_ScrollBarPanel.ScrollReset();


	}

	private void ClickBar(GameObject barObj) {
		FriendAddressBar bar = barObj.GetComponent<FriendAddressBar>();
		FriendInfo info = bar._FriendInfo;

		// Reports the friend bound to the clicked bar, then closes the window.
		m_Result(true, info);
		Destroy(this.gameObject);
	}

	//ソート
	private void SortExec(Category cat) {

		m_SelectCategory = cat;

		// Sorts a copy, so m_FriendInfoArray keeps its fetched order and only m_SortIndex changes.
		List<FriendInfo> sortList = new List<FriendInfo>(m_FriendInfoArray);
		//ソート
		switch (m_SelectCategory) {
		case Category.LastLogin:
			sortList.Sort(delegate(FriendInfo a, FriendInfo b) {
				// Compares b to a, so higher inLogined comes first; ties fall back to the later
				// login_date first.
				int temp = b.inLogined.CompareTo(a.inLogined);
				if (temp == 0) {
					return b.login_date.CompareTo(a.login_date);
				}
				return temp;
			});
			break;
		case Category.Ascend:
			sortList.Sort(delegate(FriendInfo a, FriendInfo b) {
				return (int)(a.inLevel - b.inLevel);
			});
			break;
		case Category.Descend:
			sortList.Sort(delegate(FriendInfo a, FriendInfo b) {
				return (int)(b.inLevel - a.inLevel);
			});
			break;
		case Category.Job:
			sortList.Sort(delegate(FriendInfo a, FriendInfo b) {
				return (int)(a.inJobNo - b.inJobNo);
			});
			break;
		// Skips sorting; the copy stays in fetched order.
		case Category.Entry:
			//元々エントリーの順にソートしてあるのでソートしない
			break;
		// Only Category.Name reaches this case; it compares names by ordinal character codes, not
		// by culture rules.
		default:
			sortList.Sort(delegate(FriendInfo a, FriendInfo b) {
				return String.CompareOrdinal(a.inCharaName, b.inCharaName);
			});
			break;
		}

		int i;
		// Each original friend is found in the sorted copy, and its sorted position is mapped back
		// to its original index. For levels [5, 2, 9] sorted ascending to [2, 5, 9], this gives
		// m_SortIndex = [1, 0, 2].
		for (i = 0; i < m_FriendInfoArray.Length; i++) {
			m_SortIndex[sortList.IndexOf(m_FriendInfoArray[i])] = i;
		}

		// Every re-sort returns to the first page.
		m_BarPageCtrl.NowPage = 1;
		UpdateBar(m_BarPageCtrl.NowPage);
	}

	public override void OnChildClick(GameObject component) {
		//閉じるボタン
		string name = component.name;
		if (name != null) {
			// Only a child named "CloseButton" is handled; other clicks are ignored here.
			if (name == "CloseButton") {
				m_Result(false, null);
				GameObject.Destroy(this.gameObject);
			}
		}
	}

	public override void OnBackKey() {
		m_Result(false, null);
		GameObject.Destroy(this.gameObject);
	}

	private void SetFocus() {
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(
			GetFocusObjList().ToArray(),
			UIFocusableComponent.OperationMode.VERTICAL_LIST_PANEL,
			this.gameObject
		);

		// The cancel key moves focus to the close button, the label's parent object, instead of
		// closing at once.
		m_FocusCom.onCancelKeyAction = delegate() {
			m_FocusCom.SelectObject(m_CloseButtonLabel.transform.parent.gameObject, false);
		};
	}

	private List<GameObject> GetFocusObjList() {
		// The order of this list is the vertical focus order: pull-down entries, the ten bars,
		// page controls, then the close button.
		List<GameObject> focusObjs = new List<GameObject>();

		focusObjs.AddRange(m_PullDownButton.GetFocusObjList());

		foreach (FriendAddressBar bar in m_BarList) {
			focusObjs.Add(bar.gameObject);
		}

		focusObjs.AddRange(m_BarPageCtrl.GetFocusObjList());

		//閉じるボタン
		focusObjs.Add(m_CloseButtonLabel.transform.parent.gameObject);

		return focusObjs;
	}
}
