/*
 * Shows a paged, searchable list of recruiting guilds and opens a detail window for the one the
 * player picks. Start wires the checkbox and policy pull-down, then InfoUpdate reads the player's
 * pending application, pages through the server's recruit list, moves the applied-to guild (or a
 * placeholder entry) to the front, drops guilds whose master is black-listed, and keeps at most
 * 100. CreateInfo and CreateExec turn the current search list into at most ten bars for the
 * current page, and each bar starts its own member-count request. Search filters the full list
 * into m_searchInfoList, while paging and the detail window's return rebuild from that subset.
 * Cancel, the back key and the detail window's Close report through the callback given to Create
 * and destroy the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class GuildListExec : UiPanelControl
{
	[SerializeField] UILabel TitleLabel;
	[SerializeField] UILabel GuildNameLabel;	//!< ギルド名
	[SerializeField] UILabel GuildPolicyLabel;	//!< ポリシー
	[SerializeField] UILabel SearchButtonLabel;
	[SerializeField] UILabel ResetButtonLabel;
	[SerializeField] UILabel CloseButtonLabel;
	[SerializeField] UILabel PageLabel;

	[SerializeField] InputCheck PageInput;
	[SerializeField] InputCheck KeywordInput;
	[SerializeField] PullDownListButton m_GuildPolicyPullDownListButton;

	[SerializeField] UIGrid m_Grid;
	[SerializeField] UIDraggablePanel m_ParentDraggablePanel;
	[SerializeField] UICheckbox m_checkBox;

	/// <summary>
	/// Bar objects now on screen; DeleteBar destroys and clears them, and GetFocusObjList reads
	/// them.
	/// </summary>
	private List<GameObject> barList;
	private GameObject barPrefab;
	private SpringPanel springPanel;

	/// <summary>
	/// m_guildInfoList holds every loaded guild after reordering and black-list removal;
	/// m_searchInfoList is the subset that is paged and shown.
	/// </summary>
	private List<GuildRecruitListRespons.GuildRecruitInfo> m_guildInfoList;
	private List<GuildRecruitListRespons.GuildRecruitInfo> m_searchInfoList;
	/// <summary>
	/// Maps guild number to its bar so a member-count reply that arrives later can find the bar to
	/// update.
	/// </summary>
	private CompactDictionary<int, GuildBar> m_guildBarList;

	private readonly Vector3 DEFAULT_PANEL_POS = new Vector3(-15f, -30f, 0f);
	private readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0f, 0f, 690f, 320f);
	private readonly int MAX_BAR_COUNT = 10;	//!< 一度に表示するギルド情報の数
	/// <summary>
	/// Overwritten by each member-count reply, so it only holds the value for the bar being
	/// updated.
	/// </summary>
	private int maxMember = 10;
	private int pageMax = 1;
	/// <summary>
	/// One-based current page; CreateInfo and PageUpdate keep it within 1..pageMax.
	/// </summary>
	private int numPage = 1;
	/// <summary>
	/// Zero means no policy filter, matching the "all" entry of the pull-down.
	/// </summary>
	private int m_policy;
	private string m_keyword = string.Empty;
	/// <summary>
	/// Set by Create; called with Back or Close just before this window destroys itself.
	/// </summary>
	private System.Action<GuildManager.Result> result;

	/// <summary>
	/// True while InfoUpdate runs, so toggling the checkbox cannot start a second load at the same
	/// time.
	/// </summary>
	private bool m_isInfoUpdate = false;

	private string guildPolicyAllStr;

	///=============ここからaddNewRequest==============

	//退会時、一覧に表示されていなかったギルド
	public GuildRecruitListRespons.GuildRecruitInfo nonGuildInfo;
	//申請中の情報
	public ApplyInfo m_applyInfo;
	
	public struct ApplyInfo
	{
		//申請の有無
		public bool enable;
		//リクエスト時のギルド番号
		public int guildNo;
		/// <summary>
		/// When this has a value, InfoUpdate sends a request to cancel the application flag.
		/// </summary>
		public bool? last_result;
	}

	///=============ここまでaddNewRequest==============

	UIFocusableComponent m_FocusCom;

	/// <summary>
	/// Loads the window prefab and stores the callback, which must be set before any close path
	/// calls result.
	/// </summary>
	public static GuildListExec Create(System.Action<GuildManager.Result> res)
	{
		GuildListExec mw = CommonApiBase.CreateUi("Prefabs/GuildList/GuildListWindow", "GuildListWindow").GetComponent<GuildListExec>();
		mw.result = res;
		return mw;
	}

	/// <summary>
	/// Fills the localized labels, loads the bar prefab and creates the lists; SetFocus has to come
	/// after barList exists because GetFocusObjList walks it.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_GUILDLIST_TITLE);
		GuildNameLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_GUILDLIST_GUILDNAME);
		GuildPolicyLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_GUILDLIST_GUILDPOLICY);
		SearchButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_GUILDLIST_SEARCH);
		ResetButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_GUILDLIST_RESET);
		CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_GUILDLIST_CLOSE);
		m_checkBox.GetComponentInChildren<UILabel>().text = StringTable.GetStringTable(StringTable.TableData.GUILD_GUILDLIST_NON_GUILD_FILTER);
		guildPolicyAllStr = StringTable.GetStringTable(StringTable.TableData.GUILD_GUILDLIST_GUILDPOLICYALL);

		KeywordInput.m_placeholderText = StringTable.GetStringTable(StringTable.TableData.GUILD_GUILDLIST_SEARCHWORD);
		KeywordInput.defaultText = StringTable.GetStringTable(StringTable.TableData.GUILD_GUILDLIST_SEARCHWORD);

		barPrefab = (GameObject)Resources.Load("Prefabs/GuildList/EvlalinBar");

		barList = new List<GameObject>();
		m_guildInfoList = new List<GuildRecruitListRespons.GuildRecruitInfo>();
		m_searchInfoList = new List<GuildRecruitListRespons.GuildRecruitInfo>();
		m_guildBarList = new CompactDictionary<int, GuildBar>();

		// Set before Start assigns onStateChange, and the first load sends this unchecked state as
		// its filter.
		m_checkBox.isChecked = false;
		SetFocus();
	}

	private IEnumerator Start()
	{
		// Toggling the filter reloads everything through InitTask unless a load is already
		// running.
		m_checkBox.onStateChange = (bool state) =>
		{
			if (!m_isInfoUpdate)
			{
				StartCoroutine(InitTask());
			}
		};

		List<string> pullDownList = new List<string>(GuildUtil.GetGuildPolicyList());
		// Entry 0 of the policy list is replaced by the "all" text, which the selection callback
		// maps to policy 0.
		pullDownList[0] = guildPolicyAllStr;

		m_GuildPolicyPullDownListButton.Init(pullDownList, (string selLabelText) =>
		{
			if (selLabelText == guildPolicyAllStr)
			{ //「すべて」(仕様により文字列比較になっているが、cfg化などすると不具合になる可能性あり)
				m_policy = 0;
			}
			else
			{
				m_policy = GuildUtil.GetGuildPolicyIndex(selLabelText);
			}
		});

		// Start waits for the first full load.
		yield return InfoUpdate();
	}

	public IEnumerator InfoUpdate()
	{
		m_isInfoUpdate = true;
		// The connect dialog stays up until the end of this method.
		CommonUtilBase.CreateConnectDialog();

		// ギルド申請の状態をチェック
		nonGuildInfo.name = string.Empty;
		// Fills m_applyInfo from the server.
		yield return CommonApi.GetGuildApplicationStart((bool in_enable, int in_guildNo, bool? in_lastResult) =>
		{
			m_applyInfo.enable = in_enable;
			m_applyInfo.guildNo = in_guildNo;
			m_applyInfo.last_result = in_lastResult;
		});

		if (m_applyInfo.last_result.HasValue)
		{
			//申請取り消しフラグを下す
			CommonApi.CancelGuildApplicationStart((ServerApiResult apiResult) => { });
		}

		// 全ギルドの情報
		int loadCount = 0;
		// The list is rebuilt from scratch on every load.
		m_guildInfoList.Clear();
		bool exist_next = true;
		while (exist_next)
		{
			exist_next = false;
			// Each request starts at the count already loaded: if the first reply has 50 guilds
			// and the second has 30 with no next page, the requests use offsets 0 and 50 and the
			// list ends with 80.
			yield return CommonApi.ListGuildOrderRecruittStart((GuildRecruitListRespons.GuildRecruitInfo[] in_guildInfo, bool in_exist_next) =>
			{
				m_guildInfoList.AddRange(in_guildInfo);
				exist_next = in_exist_next;
			}, loadCount, m_checkBox.isChecked);
			loadCount = m_guildInfoList.Count;
		}

		// Stays 0 unless the applied-to guild is found in the list; a non-zero value keeps that
		// guild out of the black-list filter.
		int applyGuildNo = 0;
		//申請中の場合
		if (m_applyInfo.enable)
		{
			GuildInfo myGuildInfo = default(GuildInfo);
			yield return CommonApi.GetGuildInfoStart((GuildInfo info, GuildMemberInfo[] member) =>
			{
				myGuildInfo = info;
			}, m_applyInfo.guildNo, false);

			// A guild whose info is not enabled is shown as a "retired" placeholder instead.
			if (myGuildInfo.enable)
			{
				// すでに申請したギルドを先頭に
				GuildRecruitListRespons.GuildRecruitInfo apply = m_guildInfoList.Find(in_info => (in_info.guild_no == m_applyInfo.guildNo));
				// Moving the match to index 0 puts it first on page one.
				if (apply.guild_no > 0)
				{
					applyGuildNo = apply.guild_no;
					m_guildInfoList.Remove(apply);
					m_guildInfoList.Insert(0, apply);
				}
				else
				{
					//一覧に表示されていないギルド
					nonGuildInfo.name = StringTable.GetStringTable(StringTable.TableData.GUILD_GUILDLIST_NON_GUILD);
					nonGuildInfo.guild_no = m_applyInfo.guildNo;
					m_guildInfoList.Insert(0, nonGuildInfo);
				}
			}
			else
			{
				//「退会済み」のステータスを入れる
				nonGuildInfo.name = StringTable.GetStringTable(StringTable.TableData.GUILD_GUILDLIST_NON_GUILD_RETIRE);
				//退会時のギルド番号
				nonGuildInfo.guild_no = m_applyInfo.guildNo;
				//ギルド一覧のリストに「退会済み」を追加
				m_guildInfoList.Insert(0, nonGuildInfo);
			}
		}

		// Starts empty so that a missing reply leaves the list unfiltered.
		BlackListElement[] blackLists = new BlackListElement[0];
		yield return CommonApi.BlackListGetStart((BlackListElement[] list) =>
		{
			blackLists = list;
		});

		//ブラックリストのギルドマスターのギルドを一覧から除外(申請中のギルドは除く)
		if (blackLists.Length > 0 && m_guildInfoList.Count > 0)
		{
			foreach (var elm in blackLists)
			{
				// Walking backward lets RemoveAt run without skipping the next entry.
				for (int i = m_guildInfoList.Count - 1; i >= 0; --i)
				{
					GuildRecruitListRespons.GuildRecruitInfo info = m_guildInfoList[i];
					if (applyGuildNo > 0 && info.guild_no == applyGuildNo)
					{
						continue;
					}
					if (elm.charactor_no == info.guild_master_no)
					{
						m_guildInfoList.RemoveAt(i);
					}
				}
			}
		}

		numPage = 1;
		// GetRange makes a new list, so later clearing m_searchInfoList leaves m_guildInfoList
		// untouched; with 130 guilds, 100 are kept and shown as 10 pages.
		m_searchInfoList = m_guildInfoList.GetRange(0, Mathf.Min(100, m_guildInfoList.Count));	//初期値の取得数オーバー対策　ここで100以上の場合は初回起動時の取得数オーバーで切られている
		CreateInfo(m_searchInfoList);
		m_isInfoUpdate = false;

		CommonUtilBase.DeleteConnectDialog();
		m_FocusCom.SetParts(GetFocusObjList(), true);
	}

	//情報作成処理
	private void CreateInfo( List<GuildRecruitListRespons.GuildRecruitInfo> list )
	{
		//ページのセッティング
		pageMax = list.Count / MAX_BAR_COUNT;
		// Rounds up: 23 entries give 2 full pages plus a remainder, so pageMax is 3.
		if(list.Count % MAX_BAR_COUNT > 0f)
		{
			pageMax++;
		}
		// An empty list still has one page, so the label reads 1/1.
		if(pageMax == 0)
		{
			pageMax++;
		}

		//今のページが最大ページより大きかったら
		//今のページを最大ページにする
		if(numPage > pageMax)
		{
			// Keeps the current page valid after the list shrinks.
			numPage = pageMax;
		}

		LabelUpdate();

		//情報作成
		CreateExec(list);
	}

	private void CreateExec( List<GuildRecruitListRespons.GuildRecruitInfo> list )
	{
		// Old bars are destroyed before the new page's bars are created.
		DeleteBar();

		//情報表示
		int nowCount = (numPage - 1) * MAX_BAR_COUNT;
		// The last page may be partial. With 23 entries on page 3, nowCount is 20 and barCount is 3.
		int barCount = list.Count - nowCount;
		// Any page before the last shows exactly ten bars.
		if(barCount > MAX_BAR_COUNT)
		{
			barCount = MAX_BAR_COUNT;
		}

		for(int i = nowCount; i < (nowCount + barCount); i++)
		{
			// A member-count request starts only for bars that were actually created.
			if(CreateBar(list[i]) == true)
			{
				GuildRecruitListRespons.GuildRecruitInfo info = list[i];
				GuildInfoGetTask(info.guild_no);
			}
		}

		// The grid is laid out again after the bars are added, and the focus list is refreshed to
		// include them.
		m_Grid.Reposition();
		m_FocusCom.SetParts(GetFocusObjList(), false);
	}

	/// <summary>
	/// Returns false when the prefab is missing or the bar cannot be created; otherwise makes the
	/// bar drag the parent panel, registers it under its guild number and routes its selection to
	/// SelectExec.
	/// </summary>
	private bool CreateBar( GuildRecruitListRespons.GuildRecruitInfo in_info )
	{ 
		if(barPrefab != null)
		{
			GameObject barObject = ChatWindowExec.CreatePreUI(barPrefab, m_Grid.transform);
			if(barObject != null)
			{
				UIDragPanelContents drag = barObject.AddComponent<UIDragPanelContents>();
				drag.draggablePanel = m_ParentDraggablePanel;
				GuildBar bar = barObject.GetComponent<GuildBar>();
				m_guildBarList.Add(in_info.guild_no, bar);
				bar.SetInfo(this, (GuildRecruitListRespons.GuildRecruitInfo info) =>
				{
					SelectExec(info);
				}, in_info);
				barList.Add(barObject);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// DestroyImmediate removes the bars right away; clearing the map means replies for the old
	/// page find no bar.
	/// </summary>
	private void DeleteBar()
	{
		if(barList != null)
		{
			for(int i = 0; i < barList.Count; i++)
			{
				DestroyImmediate(barList[i]);
			}
			barList.Clear();
			m_guildBarList.Clear();
		}
	}

	/// <summary>
	/// Hides this window while the detail window is open; Close is passed on and ends this window,
	/// and any other result shows it again and rebuilds the current page, which requests member
	/// counts again.
	/// </summary>
	private void SelectExec( GuildRecruitListRespons.GuildRecruitInfo info )
	{
		CommonUtilBase.SetActiveRecursively(gameObject, false);
		GuildDetailExec.Create((GuildManager.Result res) =>
		{
			if(res == GuildManager.Result.Close)
			{
				result(GuildManager.Result.Close);
				DestroyImmediate(this.gameObject);
			}
			else
			{
				CommonUtilBase.SetActiveRecursively(gameObject, true);
				CreateExec(m_searchInfoList);
			}
		}, info, m_applyInfo);
	}

	/// <summary>
	/// Wraps around: with pageMax 3, page 0 goes to 3 and page 4 goes to 1; with a single page
	/// nothing happens.
	/// </summary>
	public void PageUpdate(int in_page)
	{
		if(pageMax <= 1)
		{
			return;
		}

		CommonUtilBase.CreateConnectDialog();

		if(springPanel == null)
		{
			springPanel = m_ParentDraggablePanel.GetComponent<SpringPanel>();
		}
		if(springPanel != null)
		{
			// The spring is turned off so it does not pull the panel after PanelPosInit resets its
			// position.
			springPanel.enabled = false;
		}

		int tmp = in_page;
		//先頭より前なら最終ページへ
		if(tmp < 1)
		{
			tmp = pageMax;
		}

		//最終ページより後なら先頭ページへ
		if(tmp > pageMax)
		{
			tmp = 1;
		}
		numPage = tmp;
		LabelUpdate();
		PanelPosInit();
		CreateExec(m_searchInfoList);

		CommonUtilBase.DeleteConnectDialog();
	}

	//	ギルド一覧のScrollなどのリセット
	private void PanelPosInit()
	{
		// Puts the scroll panel back to its default offset and clip area, so each new page starts
		// at the top.
		m_ParentDraggablePanel.transform.localPosition = DEFAULT_PANEL_POS;
		m_ParentDraggablePanel.panel.clipRange = DEFAULT_PANEL_CLIPRANGE;
	}

	private Coroutine GuildInfoGetTask( int in_guildNo )
	{
		return StartCoroutine(guildInfoGetTask(in_guildNo));
	}

	/// <summary>
	/// Subscribes to incoming packets, sends a guild info request and polls once per frame until a
	/// reply for this guild number arrives; the number check lets several of these tasks run at
	/// once.
	/// </summary>
	private IEnumerator guildInfoGetTask( int in_guildNo )
	{
		GuildInfoGetRespons guildResPacket = null;
		PacketRecieveHandler packetRecieveEvent = delegate (PacketType packetType, ResponsePacket packet)
		{
			if (packet is GuildInfoGetRespons)
			{
				if ((packet as GuildInfoGetRespons).info.guild_no == in_guildNo)
				{
					guildResPacket = packet as GuildInfoGetRespons;
				}
			}
		};

		GuildBar bar = null;
		int memberNum = 0;

		NetManager.inst.packetRecieveEvent += packetRecieveEvent;
		NetManager.inst.SendPacket(new GuildInfoGetRequest(in_guildNo, true, false, true), true);

		while (guildResPacket == null)
		{
			yield return null;
		}

		// Unsubscribes once the matching reply is stored.
		NetManager.inst.packetRecieveEvent -= packetRecieveEvent;

		//ギルドメンバー人数
		memberNum = guildResPacket.member_infoS.Length;

		// 最大人数を取得
		GuildSkillElement element = GlobalResources.GLOBAL_RESOURCES.guildSkillData.find(2, (byte)(guildResPacket.info.extend_member_lv));
		// With a skill entry found for the guild's extend_member_lv, its effect_value is added to
		// the default maximum: a default of 30 plus 5 would show n/35.
		if (element != null)
		{
			maxMember = GuildManager.DefaultMemberMax + element.effect_value;
		}
		else
		{
			maxMember = GuildManager.DefaultMemberMax;
		}

		// The bar may already be gone if the page changed while waiting, and then nothing is
		// updated.
		if (m_guildBarList.TryGetValue(in_guildNo, out bar))
		{
			bar.SetMemberCount(memberNum, maxMember);
		}
	}

	private void LabelUpdate()
	{
		// Shows, for example, "2/5" after the page text, and copies the page into the jump input.
		PageLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_GUILDLIST_PAGE) + numPage + "/" + pageMax;
		PageInput.text = numPage.ToString();
	}

	/// <summary>
	/// Always filters the full list, so searches do not narrow each other, and starts again at page
	/// 1.
	/// </summary>
	private void KeywordSearch( string keyword, int policy )
	{
		m_searchInfoList.Clear();
		List<GuildRecruitListRespons.GuildRecruitInfo> list = m_guildInfoList;

		//検索
		m_searchInfoList = new List<GuildRecruitListRespons.GuildRecruitInfo>(list.FindAll(delegate(GuildRecruitListRespons.GuildRecruitInfo guildInfo)
		{
			bool res = false;

			// ポリシー指定がない場合はフィルタリングはしない
			if(policy == 0 || guildInfo.policy == policy)
			{
				System.Globalization.CompareInfo comp = System.Globalization.CultureInfo.CurrentCulture.CompareInfo;

				// キーワード指定がない場合はフィルタリングはしない
				// 大文字小文字、ひらがなカタカナ、全角半角のいずれかを区別しない検索で一致すればよい
				if(string.IsNullOrEmpty(keyword) ||
				   comp.IndexOf(guildInfo.name, keyword, CompareOptions.IgnoreKanaType) >= 0 ||
				   comp.IndexOf(guildInfo.name, keyword, CompareOptions.IgnoreCase) >= 0 ||
				   comp.IndexOf(guildInfo.name, keyword, CompareOptions.IgnoreWidth) >= 0 ||
				   comp.IndexOf(guildInfo.message, keyword, CompareOptions.IgnoreCase) >= 0 ||
				   comp.IndexOf(guildInfo.message, keyword, CompareOptions.IgnoreKanaType) >= 0 ||
				   comp.IndexOf(guildInfo.message, keyword, CompareOptions.IgnoreWidth) >= 0)
				{
					res = true;
				}
			}
			return res;
		}));

		PanelPosInit();
		numPage = 1;
		CreateInfo(m_searchInfoList);
	}

	/// <summary>
	/// Clears both lists, resets the scroll, reloads, then clears the keyword; the selected policy
	/// is kept.
	/// </summary>
	private IEnumerator InitTask() 
	{
		m_guildInfoList.Clear();
		m_searchInfoList.Clear();

		PanelPosInit();
		yield return InfoUpdate();

		m_keyword = string.Empty;
		KeywordInput.text = string.Empty;
	}

	public override void OnChildClick(GameObject component) {
		// Runs as a coroutine so the reset branch can wait for the reload.
		StartCoroutine(OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component) {
		// Buttons are told apart by their object names; any other name does nothing.
		string name = component.name;
		if(name == "BtnPageBack")
		{
			PageUpdate(numPage - 1);
		}
		else if(name == "BtnPageNext")
		{
			PageUpdate(numPage + 1);
		}
		else if(name == "BtnSearch")
		{
			KeywordSearch(m_keyword, m_policy);
		}
		else if(name == "BtnReset")
		{
			yield return InitTask();
		}
		else if(name == "BtnCancel")
		{
			result(GuildManager.Result.Back);
			DestroyImmediate(this.gameObject);
		}
	}

	public override void OnChildSubmit(GameObject component) {
		if(component.name == "BtnJum")
		{
			// Reads the typed page using 1 and pageMax as bounds, then shows and opens that page.
			numPage = CommonUtilBase.StringToInt(1, pageMax, PageInput.text);
			PageInput.text = numPage.ToString();
			PageUpdate(numPage);
		}
		else if(component.name == "InputRoomName")
		{
			// Only the submitted text is kept, so Search uses the last submitted keyword.
			m_keyword = KeywordInput.text;
		}
	}

	/// <summary>
	/// Same result as the cancel button.
	/// </summary>
	public override void OnBackKey() {
		result(GuildManager.Result.Back);
		DestroyImmediate(gameObject);
	}

	private void SetFocus() 
	{
		// Registers the focus list once at start; InfoUpdate and CreateExec later replace its
		// parts as the bars change.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.FORWARD, gameObject);
	}

	/// <summary>
	/// Lists the search controls, then each bar on the page, then the footer buttons and close
	/// button; the footer paths must exist under this object.
	/// </summary>
	private List<GameObject> GetFocusObjList() 
	{
		List<GameObject> gameObjectList = new List<GameObject>();

		gameObjectList.Add(KeywordInput.gameObject);
		gameObjectList.AddRange(m_GuildPolicyPullDownListButton.GetFocusObjList());
		gameObjectList.Add(SearchButtonLabel.transform.parent.gameObject);
		gameObjectList.Add(ResetButtonLabel.transform.parent.gameObject);
		gameObjectList.Add(m_checkBox.gameObject);

		foreach (GameObject go in barList) 
		{
			gameObjectList.Add(go.gameObject);
		};

		gameObjectList.Add(transform.Find("Footer/BtnJum").gameObject);
		gameObjectList.Add(transform.Find("Footer/BtnPageNext").gameObject);
		gameObjectList.Add(transform.Find("Footer/BtnPageBack").gameObject);
		gameObjectList.Add(CloseButtonLabel.transform.parent.gameObject);

		return gameObjectList;
	}
}
