/*
 * Shows a paged, sortable list of nearby characters that the player can add as friends. Create
 * takes a result callback and the current friends. Awake builds ten reusable bars and wires the
 * paging and click callbacks. Start then fills the sort pull-down, sets up cursor focus and runs
 * InfoUpdate, which fetches the nearby characters, filters them into m_OpcList and sorts them.
 * SortExec and UpdateBar redraw page 1 from that shared list. Clicking a bar hides this window and
 * opens a profile, while the back key or the matching button reports Cancel and destroys the
 * window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Network = ClientCommon.NetWorkCommon;
using Response = NearCharacterInfoResponse;

public partial class FriendSearchExec : UiPanelControl
{
	[SerializeField] UILabel m_TitleLabel = null;
	[SerializeField] UILabel m_BackButtonLabel = null;
	[SerializeField] UILabel m_SortTextLabel = null;
	[SerializeField] UILabel m_MessageLabel = null;
	[SerializeField] PullDownListButton m_PullDownButton = null;
	[SerializeField] ScrollBarPanel_lambda m_ScrollBarPanel = null;
	[SerializeField] BarPageControl m_BarPageCtrl = null;

	List<Response.NearCharacterInfo> m_OpcList = null;
	List<FriendSearchBar> m_BarList = null;
	const int MAX_BAR_COUNT = 10;
	GameObject m_BarPrefab = null;

	FriendAddressBar m_SelectBar = null;
	Category m_SelectCategory = Category.Name;
	int m_NowSelectNo = 0;

	List<FriendInfo> m_FriendInfos = null;

	CompactDictionary<Category, string> m_CatNameDic = null;

	UIFocusableComponent m_FocusCom = null;

	System.Action<GameConstants.WindowResult> m_Result = null;
	
	//========================================================================
	// Static Function
	//========================================================================

	public static FriendSearchExec Create(System.Action<GameConstants.WindowResult> result, FriendInfo[] infos)
	{
		// Init must fill m_FriendInfos before Start runs, because InfoUpdate reads it to skip
		// existing friends.
		FriendSearchExec window = CommonApiBase.CreateUi("FriendList", "FriendSearchUI").GetComponent<FriendSearchExec>();
		window.Init(result, infos);
		return window;
	}

	//========================================================================
	// Private Function
	//========================================================================

	void Init(System.Action<GameConstants.WindowResult> result, FriendInfo[] infos)
	{
		m_Result = result;
		// The array is copied into a new list, so later changes to the caller's array are not seen
		// here; a null array makes the List constructor throw.
		m_FriendInfos = new List<FriendInfo>(infos);
	}

	//****************************************
	// Call On Hierarchy

	protected override void Awake()
	{
		base.Awake();

		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.FRIEND_LIST_TITLE);
		m_MessageLabel.text = StringTable.GetStringTable(StringTable.TableData.FRIEND_LIST_SEARCH_MESSAGE);
		m_SortTextLabel.text = StringTable.GetStringTable(StringTable.TableData.FRIEND_LIST_CATEGORY_SORT);

		m_BarList = new List<FriendSearchBar>();
		m_OpcList = new List<Response.NearCharacterInfo>();
		// Maps each category to its display text, so the pull-down callback can turn the chosen
		// text back into a category.
		m_CatNameDic = new CompactDictionary<Category, string>();

		//リストのカテゴリ用の文字列を挿入
		m_CatNameDic.Add(Category.Name, StringTable.GetStringTable(StringTable.TableData.FRIEND_LIST_CATEGORY_NAME));
		m_CatNameDic.Add(Category.Ascend, StringTable.GetStringTable(StringTable.TableData.FRIEND_LIST_ASCEND));
		m_CatNameDic.Add(Category.Descend, StringTable.GetStringTable(StringTable.TableData.FRIEND_LIST_DESCEND));
		m_CatNameDic.Add(Category.Job, StringTable.GetStringTable(StringTable.TableData.FRIEND_LIST_CATEGORY_JOB));

		//バーのプレハブ
		m_BarPrefab = Resources.Load("SceneMenu/Menu020_FriendList/prefab/FriendListSearchBar") as GameObject;

		//バー作成
		CreateBar();

		//戻るボタンの表示文字列
		m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.FRIEND_LIST_BACK);

		// Changing the page only redraws the ten bars from m_OpcList; no new data is fetched.
		m_BarPageCtrl.UpdateFunc = page => { UpdateBar(); };

		m_ScrollBarPanel.BarClickFunc = bar => { ClickBar(bar); };
	}

	IEnumerator Start()
	{
		//プルダウンメニューの表示文字列
		List<string> strList = new List<string>();
		strList.Add(StringTable.GetStringTable(StringTable.TableData.FRIEND_LIST_CATEGORY_NAME));
		strList.Add(StringTable.GetStringTable(StringTable.TableData.FRIEND_LIST_ASCEND));
		strList.Add(StringTable.GetStringTable(StringTable.TableData.FRIEND_LIST_DESCEND));
		strList.Add(StringTable.GetStringTable(StringTable.TableData.FRIEND_LIST_CATEGORY_JOB));

		//プルダウンメニュー作成
		m_PullDownButton.Init(strList, name =>
		{
			//catの初期値はnameだったためこうなってる
			Category cat = Category.Name;
			// This is a reverse lookup by text. If two categories had the same text the last match
			// would win, and text with no match leaves the sort on Name.
			foreach (KeyValuePair<Category, string> entry in m_CatNameDic.GetEnumerable())
			{
				if (entry.Value == name)
				{
					cat = entry.Key;
				}
			}
			//表示順を変えてしまう 
			SortExec(cat);
		});

		//フォーカス設定
		SetFocus();

		// Inside a Unity coroutine, yielding an IEnumerator waits until the whole fetch and redraw
		// have finished.
		yield return InfoUpdate();
	}

	public IEnumerator InfoUpdate()
	{
		// The connect dialog stays up through the fetch and is removed at the end of this method.
		CommonUtilBase.CreateConnectDialog();
		// The list is cleared first so that running this again replaces the previous results
		// instead of adding to them.
		m_OpcList.Clear();

		// Each fetched character is kept only if its name starts with neither reserved prefix, it
		// is not blacklisted and its player number matches no current friend's inCharaNo.
		yield return CommonApi.NearCharacterListStart(info =>
		{
			foreach (Response.NearCharacterInfo pc in info)
			{
				//初期の名前がおかしいのをとりのぞく
				if (pc.name.StartsWith(Network.InvalidName) || pc.name.StartsWith(Network.OperationName))
					continue;

				//ブラックリストに登録されているキャラなら追加しない
				if (BlackListManager.Contains(pc.player_no))
					continue;

				//すでに登録済みのキャラなら追加しない
				if (m_FriendInfos.FindIndex(item => pc.player_no == item.inCharaNo) >= 0)
					continue;

				m_OpcList.Add(pc);
			}
		});

		//内容更新
		m_BarPageCtrl.CalcMaxPage(m_OpcList.Count, MAX_BAR_COUNT);

		//バーの表示更新
		m_BarPageCtrl.NowPage = 1;
		// SortExec already resets the page to 1 and calls UpdateBar, so the next line draws the
		// same page a second time.
		SortExec(Category.Name);
		UpdateBar();

		CommonUtilBase.DeleteConnectDialog();
	}

	//****************************************
	// Common Function

	//指定されたバーの数ぶん召喚する
	void CreateBar()
	{
		// Exactly MAX_BAR_COUNT bars are built once and reused for every page. They start hidden
		// until UpdateBar gives them data.
		for (int id = 0; id < MAX_BAR_COUNT; id++)
		{
			FriendSearchBar bar = ChatWindowExec.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<FriendSearchBar>();
			m_BarList.Add(bar);
			m_ScrollBarPanel.AddBar(bar.gameObject);
			bar.gameObject.SetActive(false);

			// Adding the drag component lets a drag that starts on a bar scroll the shared panel.
			UIDragPanelContents drag = bar.gameObject.AddComponent<UIDragPanelContents>();
			drag.draggablePanel = m_ScrollBarPanel.draggablePanel;
		}
		m_ScrollBarPanel.BarRoot.Reposition();
	}

	//内容更新
	void UpdateBar()
	{
		//表示インデックス初期化
		int dispID = (m_BarPageCtrl.NowPage - 1) * MAX_BAR_COUNT;

		//表示内容変更
		for (int id = 0; id < MAX_BAR_COUNT; id++)
		{
			// For example, on page 3 dispID is 20, so the bars show indices 20 to 29. With 23
			// entries, bars 0 to 2 show 20 to 22 and bars 3 to 9 are hidden.
			int playerIndex = dispID + id;

			if (playerIndex >= m_OpcList.Count)
			{
				//抽出数よりdispIDの数が大きければ非表示
				m_BarList[id].gameObject.SetActive(false);
				continue;
			}

			//対応する番号のキャラ情報を渡して表示有効に
			m_BarList[id].CharInfo = m_OpcList[playerIndex];
			m_BarList[id].gameObject.SetActive(true);
		}

		//スクロール位置をリセット
		m_ScrollBarPanel.ScrollReset();
	}

	void ClickBar(GameObject barObject)
	{
		FriendSearchBar bar = null;

		//キャラ情報表示画面へ移動
		System.Action<FriendManager.Result> DetailResult = res =>
		{
			// Back shows this window again. Any other result clears the friend manager's data and
			// destroys this window without calling m_Result.
			if (res == FriendManager.Result.Back)
			{
				//自身を表示
				gameObject.SetActive(true);
			}
			else
			{
				//フレンドのステータスを更新する
				FriendManager.m_inst.AllDelete();
				Destroy(gameObject);
			}
		};

		//オブジェクトが指定されていなければ何もしない
		if (barObject == null)
			return;

		bar = barObject.GetComponent<FriendSearchBar>();

		if (bar == null)
			return;

		// The window is only hidden, not destroyed, so the profile's Back result can show it
		// again.
		gameObject.SetActive(false);
		FriendProfileExec.Create(DetailResult, bar.CharInfo);
	}

	//ソート実行
	void SortExec(Category cat)
	{
		//ソートカテゴリON
		m_SelectCategory = cat;

		//カテゴリに応じてソート
		switch (m_SelectCategory)
		{
			case Category.Name:
				//名前(Ａ→Ｚ)
				m_OpcList.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
				break;
			case Category.Descend:
				//レベル順(高→低)
				m_OpcList.Sort((a, b) => (b.level - a.level));
				break;
			case Category.Ascend:
				//レベル順(低→高)
				m_OpcList.Sort((a, b) => (a.level - b.level));
				break;
			case Category.Job:
				//職業順
				m_OpcList.Sort((a, b) => (a.job_no - b.job_no));
				break;
		}
		//表示ページを1にして0件対策
		m_BarPageCtrl.NowPage = 1;
		UpdateBar();
	}

	//その他機能
	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(this.OnClickTask(component));
	}

	IEnumerator OnClickTask(GameObject component)
	{
		string name = component.name;
		// Only a child whose name equals Network.OperationName closes the window; clicks on other
		// children do nothing here.
		if (name != null && name == Network.OperationName)
		{
			m_Result(GameConstants.WindowResult.Cancel);
			Destroy(gameObject);
		}
		yield break;
	}

	//戻るキー
	public override void OnBackKey()
	{
		// The caller is told Cancel before the window is destroyed.
		m_Result(GameConstants.WindowResult.Cancel);

		Destroy(gameObject);
	}

	//ボタンにフォーカス判定を追加
	void SetFocus()
	{
		// The focus order is the pull-down items, then the bars, then the page controls, then the
		// back button.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Cursor, gameObject);

		AddFocusEle();

		m_FocusCom.onCancelKeyAction = () =>
		{
			// The cancel key moves the cursor to the back button's parent object, which is the
			// object added to the focus list.
			m_FocusCom.SelectObject(m_BackButtonLabel.transform.parent.gameObject, false);
		};
	}

	//フォーカス判定をつける対象を返す
	List<GameObject> GetFocusObjList()
	{
		List<GameObject> ret = new List<GameObject>();

		//プルダウンメニュー
		ret.AddRange(m_PullDownButton.GetFocusObjList());

		foreach (FriendSearchBar bar in m_BarList)
		{
			ret.Add(bar.gameObject);
		}

		ret.AddRange(m_BarPageCtrl.GetFocusObjList());

		ret.Add(m_BackButtonLabel.transform.parent.gameObject);

		return ret;
	}

	//オブジェクト間の関係を決定するやつ
	public void AddFocusEle()
	{
		// Automatic left and right moves are turned off, so only the links added below decide
		// where the cursor goes.
		m_FocusCom.disableDefaultLRMove = true;

		for (int no = 0; no < m_BarList.Count; no++)
		{
			GameObject UpObj;

			// The first bar moves up to the pull-down and the last bar moves down to the left page
			// arrow. Every other bar links to its neighbours.
			if (no == 0)
			{
				UpObj = m_PullDownButton.ButtonObj;
			}
			else
			{
				UpObj = m_BarList[no - 1].gameObject;
			}

			GameObject DownObj = null;
			if (no < m_BarList.Count - 1)
			{
				DownObj = m_BarList[no + 1].gameObject;
			}
			else
			{
				DownObj = m_BarPageCtrl.LeftArrowObject;
			}

			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarList[no].gameObject, UpObj, DownObj, null, null));
		}

		//ページ操作
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarPageCtrl.LeftArrowObject,
															m_BarList[MAX_BAR_COUNT - 1].gameObject,
															m_BackButtonLabel.transform.parent.gameObject,
															m_BarPageCtrl.PageInputObject,
															m_BarPageCtrl.RightArrowObject));

		// Each of the three page controls moves up to the last bar and down to the back button.
		// Their last two links point to the other two controls, so the cursor cycles among them.
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarPageCtrl.PageInputObject,
															m_BarList[MAX_BAR_COUNT - 1].gameObject,
															m_BackButtonLabel.transform.parent.gameObject,
															m_BarPageCtrl.RightArrowObject,
															m_BarPageCtrl.LeftArrowObject));
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarPageCtrl.RightArrowObject,
															m_BarList[MAX_BAR_COUNT - 1].gameObject,
															m_BackButtonLabel.transform.parent.gameObject,
															m_BarPageCtrl.LeftArrowObject,
															m_BarPageCtrl.PageInputObject));
	}

	//************************************************************
	// Nested Class
	//************************************************************
	enum Category
	{
		/// <summary>
		/// This order is not the pull-down's text order. The pull-down choice is matched by its
		/// text, so the order of these values does not matter there.
		/// </summary>
		Name,
		Descend,
		Ascend,
		Job
	}
}
