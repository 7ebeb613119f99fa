/*
 * Shows the members of one guild in a paged list of ten reusable bars and lets the player cancel
 * that guild's siege alliance. Create instantiates the window, then stores the callback, the guild
 * number and the alliance number. Awake builds the bars and focus handling before Start runs
 * InfoUpdate, which fetches the guild data and fills the first page. Page changes call UpdateBar,
 * which maps the current page onto the fixed bars. The release button asks for confirmation, then
 * AllianceReleaseTask calls the server and reports Update once the result dialog is dismissed,
 * while Back reports Close and destroys the window at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SiegeAllianceGuildInfoWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_AllianceReleaseButtonLabel;
	[SerializeField]
	private UILabel m_BackButtonLabel;
	[SerializeField]
	private ScrollBarPanel_lambda m_ScrollBarPanel;
	[SerializeField]
	private BarPageControl m_BarPageCtrl;

	private List<SiegeAllianceGuildMemberBar> m_BarList;
	private GameObject m_BarPrefab;

	private int m_GuildNo;
	private GuildInfo m_GuildInfo;
	private GuildMemberInfo[] m_GuildMemberInfo;
	private int m_AllianceNo;

	private System.Action<GameConstants.WindowResult> m_Result;
	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// Serves both as the number of bars created and as the page size, so page n shows members
	/// (n-1)*10 through n*10-1.
	/// </summary>
	private readonly int MAX_BAR_COUNT = 10;

	public static SiegeAllianceGuildInfoWindow Create(System.Action<GameConstants.WindowResult> res, int guild_no, int alli_no)
	{
		SiegeAllianceGuildInfoWindow panel = CommonApiBase.CreateUi("SiegeAllianceGuildInfoWindow", "SiegeAllianceGuildInfoWindow").GetComponent<SiegeAllianceGuildInfoWindow>();
		// Init has to set the guild number before Start runs InfoUpdate, which reads it for the
		// request.
		panel.Init(res, guild_no, alli_no);

		return panel;
	}

	void Init(System.Action<GameConstants.WindowResult> res, int guild_no, int alli_no)
	{
		m_Result = res;
		m_GuildNo = guild_no;
		m_AllianceNo = alli_no;
	}

	protected override void Awake()
	{
		base.Awake();

		m_BarList = new List<SiegeAllianceGuildMemberBar>();

		m_AllianceReleaseButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3482);
		m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BACK);

		m_BarPrefab = (GameObject)Resources.Load("UI/SiegeAllianceGuildMemberBar");

		// Must run before SetFocus, because GetFocusObjList collects the bars from m_BarList.
		CreateBar();

		m_BarPageCtrl.UpdateFunc = (int page) =>
		{
			UpdateBar();
		};

		SetFocus();
	}

	IEnumerator Start()
	{
		yield return StartCoroutine(InfoUpdate());
	}

	IEnumerator InfoUpdate()
	{
		CommonUtilBase.CreateConnectDialog();

		// The callback fills m_GuildInfo and m_GuildMemberInfo, and the lines after the yield read
		// both.
		yield return (CommonApi.GetGuildInfoStart((info, member_info) =>
		{
			m_GuildInfo = info;
			m_GuildMemberInfo = member_info;
		}, m_GuildNo, true, false, false));

		m_TitleLabel.text = m_GuildInfo.name;

		m_BarPageCtrl.CalcMaxPage(m_GuildMemberInfo.Length, MAX_BAR_COUNT);
		m_BarPageCtrl.NowPage = 1;

		UpdateBar();

		CommonUtilBase.DeleteConnectDialog();

		// Focus is rebuilt after loading, and the list includes all ten bars whether they are
		// active or hidden.
		m_FocusCom.SetParts(GetFocusObjList(), true);
	}

	private void CreateBar()
	{
		SiegeAllianceGuildMemberBar bar = null;

		for (int count = 0; count < MAX_BAR_COUNT; count++)
		{
			bar = CommonApiBase.CreateUi(m_ScrollBarPanel.BarRoot.gameObject, m_BarPrefab, true).GetComponent<SiegeAllianceGuildMemberBar>();

			{
				UIDragPanelContents panel = bar.gameObject.AddComponent<UIDragPanelContents>();

				panel.draggablePanel = m_ScrollBarPanel.draggablePanel;
			}

			bar.transform.SetLocalPosZ(0.0f);

			m_ScrollBarPanel.AddBar(bar.gameObject);
			bar.gameObject.SetActive(false);

			m_BarList.Add(bar);
		}

		m_ScrollBarPanel.BarRoot.Reposition();
	}

	private void UpdateBar()
	{
		int bar_count = 0;

		// For example, page 3 gives an offset of 20, so with 23 members slots 0-2 show members
		// 20-22 and slots 3-9 are hidden.
		int bar_offset = ((m_BarPageCtrl.NowPage - 1) * MAX_BAR_COUNT);

		for (int slot_num = 0; slot_num < MAX_BAR_COUNT; slot_num++)
		{
			bar_count = bar_offset + slot_num;

			if (bar_count < m_GuildMemberInfo.Length)
			{
				m_BarList[slot_num].gameObject.SetActive(true);
			}
			else
			{
				m_BarList[slot_num].gameObject.SetActive(false);
			}

			// Hidden slots keep their previous MemberInfo, and only visible bars are reassigned.
			if (bar_count >= m_GuildMemberInfo.Length)
			{
				continue;
			}

			m_BarList[slot_num].MemberInfo = m_GuildMemberInfo[bar_count];
		}

		m_ScrollBarPanel.ScrollReset();
	}

	private IEnumerator AllianceReleaseTask()
	{
		var result = ServerApiResult.None;

		CommonUtilBase.CreateConnectDialog();

		yield return CommonApi.SiegeAllianceRelease((res) =>
		{
			result = res;
		}, m_GuildNo, m_AllianceNo);

		CommonUtilBase.DeleteConnectDialog();

		// The window is hidden rather than destroyed, so the dialog callback can still call
		// m_Result and then destroy it.
		this.gameObject.SetActive(false);

		// All three outcomes report Update and destroy the window; they differ only in the
		// message, and the success message is formatted with the guild name.
		if (result == ServerApiResult.Success)
		{
			OkWindowExec.Create(res =>
			{
				m_Result(GameConstants.WindowResult.Update);

				GameObject.Destroy(this.gameObject);
			}, StringTable.GetStringTable((StringTable.TableData)3482), string.Format(StringTable.GetStringTable((StringTable.TableData)3485), m_GuildInfo.name));
		}
		else if (result == ServerApiResult.NotSuchSiegeGuild)
		{
			OkWindowExec.Create(res => 
			{
				m_Result(GameConstants.WindowResult.Update);

				GameObject.Destroy(this.gameObject);
			}, StringTable.GetStringTable((StringTable.TableData)3482), StringTable.GetStringTable((StringTable.TableData)3484));
		}
		else
		{
			OkWindowExec.Create(res =>
			{
				m_Result(GameConstants.WindowResult.Update);

				GameObject.Destroy(this.gameObject);
			}, StringTable.GetStringTable((StringTable.TableData)3482), StringTable.GetStringTable((StringTable.TableData)3486));
		}
	}

	public override void OnChildClick(GameObject component)
	{
		string name = component.name;

		// Clicks are matched by comparing the clicked object's name with the labels' names.
		if (name == m_BackButtonLabel.name)
		{
			m_Result(GameConstants.WindowResult.Close);

			GameObject.DestroyImmediate(this.gameObject);
		}
		else if (name == m_AllianceReleaseButtonLabel.name)
		{
			// The release runs only on Yes; choosing No leaves the window open as it was.
			YesNoExec.Create((res) =>
			{
				if (res)
				{
					StartCoroutine(AllianceReleaseTask());
				}
			}, StringTable.GetStringTable((StringTable.TableData)3482), string.Format(StringTable.GetStringTable((StringTable.TableData)3483), m_GuildInfo.name));
		}
	}

	public override void OnBackKey()
	{
		// The back key does nothing while an overlay panel exists.
		if (OverlayUiPanelControl.isExist)
		{
			return;
		}

		m_Result(GameConstants.WindowResult.Close);

		GameObject.DestroyImmediate(this.gameObject);
	}

	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.LongPress, this.gameObject);
		m_FocusCom.onCancelKeyAction = () =>
		{
			// The cancel key moves focus to the Back button instead of closing the window.
			m_FocusCom.SelectObject(m_BackButtonLabel.transform.parent.gameObject, false);
		};
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();

		foreach(var bar in m_BarList)
		{
			focusObjs.Add(bar.gameObject);
		}

		focusObjs.AddRange(m_BarPageCtrl.GetFocusObjList());

		// Focus order runs bars, page controls, release, then back, and each button is reached
		// through its label's parent object.
		focusObjs.Add(m_AllianceReleaseButtonLabel.transform.parent.gameObject);

		// Backキー.
		focusObjs.Add(m_BackButtonLabel.transform.parent.gameObject);

		return focusObjs;
	}
}
