/*
 * Shows a party menu with two modes: a paged list of recruiting parties to join, and a form for
 * creating a recruitment. Search mode fetches recruitments from every channel and keeps only
 * locked or only open ones, depending on the key checkbox. It sorts them with the current channel
 * first and shows them in a fixed pool of reused bars. Child clicks are dispatched by GameObject
 * name in OnClickTask. Opening a join or create dialog hides this panel, and the dialog's callback
 * either restores the panel and redraws it or closes every party menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PartyMenuWindow : UiPanelControl
{
	/// <summary>
	/// The field holding this is never set before the first DispExec, so it starts at Search (0)
	/// and the panel opens on the search list.
	/// </summary>
	private enum MenuMode
	{
		Search = 0,
		Create = 1,
	}

	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_SearchButtonLabel;

	[SerializeField]
	private UILabel m_CreateButtonLabel;

	[SerializeField]
	private UILabel m_CloseButtonLabel;

	[SerializeField]
	private UISlicedSprite m_SearchButtonBack;

	[SerializeField]
	private UISlicedSprite m_CreateButtonBack;

	[SerializeField]
	private GameObject m_helpBookButton;

	private HelpBookElement helpBookElement;

	[SerializeField]
	private GameObject m_PartySearchObject;

	[SerializeField]
	private UILabel m_TextLabel;

	[SerializeField]
	private ScrollBarPanel_lambda m_ScrollBarPanel;

	[SerializeField]
	private BarPageControl m_BarPageCtrl;

	[SerializeField]
	private UICheckbox m_KeyCheckbox;

	/// <summary>
	/// A pool of MAX_BAR_COUNT bars created once in Awake and refilled by UpdateBar on every page
	/// change.
	/// </summary>
	private List<PartyRecruitingBar> m_BarList;

	private GameObject m_BarPrefab;

	/// <summary>
	/// True means the list keeps only recruitments with a non-empty password; false keeps only
	/// those without one.
	/// </summary>
	private bool m_isLock;

	/// <summary>
	/// Holds the filtered and sorted search results for every page; UpdateBar indexes into it by
	/// page.
	/// </summary>
	private List<PartyAcceptInfo> m_AcceptArray = new List<PartyAcceptInfo>();

	[SerializeField]
	private GameObject m_PartyCreateObject;

	[SerializeField]
	private InputCheck m_CommentInput;

	[SerializeField]
	private UILabel m_CommentTextLabel;

	[SerializeField]
	private UILabel m_CountTextLabel;

	[SerializeField]
	private UILabel m_LimitTextLabel;

	[SerializeField]
	private InputCheck m_LimitMinInput;

	[SerializeField]
	private InputCheck m_LimitMaxInput;

	[SerializeField]
	private InputCheck m_PasswordInput;

	[SerializeField]
	private GameObject m_RecruitButtonObj;

	[SerializeField]
	private CountInput m_CountInput;

	[SerializeField]
	private UILabel m_PasswordTextLabel;

	[SerializeField]
	private UILabel m_RecruitButtonLabel;

	/// <summary>
	/// Tints the background of the selected mode button; DispExec resets the other mode button to
	/// white.
	/// </summary>
	private readonly Color32 SELECT_COLOR = new Color32(153, 255, 51, byte.MaxValue);

	/// <summary>
	/// OnChildSubmit keeps m_LimitLevelMin no greater than m_LimitLevelMax, and both are sent with
	/// a new recruitment.
	/// </summary>
	private int m_LimitLevelMin = 1;

	private int m_LimitLevelMax = 100;

	private readonly int MAX_BAR_COUNT = 10;

	private UIFocusableComponent m_FocusCom;

	private MenuMode m_MenuMode;

	private readonly int DOT_MAX = 4;

	private readonly float DOT_INTERVAL = 0.7f;

	private readonly char DOT_CHAR = '・';

	protected override void Awake()
	{
		base.Awake();
		m_BarList = new List<PartyRecruitingBar>();
		// The prefab must be loaded before CreateBar below instantiates the pool from it.
		m_BarPrefab = (GameObject)Resources.Load(Module.gwl<string>(3197079737u));
		m_LimitMinInput.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_LimitMaxInput.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_RecruitButtonObj.AddComponent<UiComponentControl>().panelControll = this;
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_PARTY_40);
		m_SearchButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_PARTY_42);
		m_CreateButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_PARTY_43);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_PARTY_39);
		m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_PARTY_44);
		m_CommentInput.defaultText = string.Empty;
		m_CommentInput.text = StringTable.GetStringTable(StringTable.TableData.STRING_PARTY_56);
		m_CommentInput.m_placeholderText = StringTable.GetStringTable(StringTable.TableData.STRING_PARTY_57);
		m_PasswordInput.m_placeholderText = StringTable.GetStringTable(StringTable.TableData.STRING_PARTY_58);
		m_CommentTextLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_PARTY_51);
		m_CountTextLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_PARTY_52);
		m_LimitTextLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_PARTY_53);
		m_PasswordTextLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_PARTY_54);
		m_RecruitButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_PARTY_43);
		// The bars have to exist before SetFocus, because GetFocusObjList adds every pooled bar to
		// the focus order.
		CreateBar();
		// The page control reports a 1-based page number, which UpdateBar turns into an offset
		// into m_AcceptArray.
		m_BarPageCtrl.UpdateFunc = delegate(int page)
		{
			UpdateBar(page);
		};
		m_ScrollBarPanel.BarClickFunc = delegate(GameObject bar)
		{
			ClickBar(bar);
		};
		ContentInviteData contentInviteData = GlobalResources.GLOBAL_RESOURCES.contentInviteData;
		ContentInviteElement? contentInviteElement = contentInviteData.Find(UiWindowNameEnum.PartyMenu);
		// A help book is looked up only when this window has an enabled invite entry. Otherwise
		// helpBookElement stays null, the button is hidden and OnClickHelpBook does nothing.
		if (contentInviteElement.HasValue && contentInviteElement.Value.isEnable)
		{
			helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(contentInviteElement.Value.help_book_id);
		}
		if (this.helpBookElement == null)
		{
			m_helpBookButton.SetActive(false);
		}
		SetFocus();
	}

	private IEnumerator Start()
	{
		// The member count input runs from 1 to PARTY_MEMBER_MAX - 1 and starts at the top value;
		// with a maximum of 4 it allows 1 to 3 and starts at 3.
		m_CountInput.MaxCnt = PartyManager.PARTY_MEMBER_MAX - 1;
		m_CountInput.NowCnt = PartyManager.PARTY_MEMBER_MAX - 1;
		m_CountInput.MinCnt = 1;
		// The upper level bound defaults to the value from GetMaxLevelFromReinCountMax, the same
		// value OnChildSubmit uses as its upper bound. It is set before the first DispExec so the
		// field already shows it.
		m_LimitLevelMax = ReincarnationUtilBase.GetMaxLevelFromReinCountMax();
		m_LimitMaxInput.text = m_LimitLevelMax.ToString();
		yield return DispExec();
	}

	public IEnumerator DispExec()
	{
		// Only Search mode waits on anything, because it runs a network search; Create mode only
		// toggles objects and labels.
		switch (m_MenuMode)
		{
		case MenuMode.Create:
			m_PartyCreateObject.SetActive(true);
			m_PartySearchObject.SetActive(false);
			m_CreateButtonBack.color = SELECT_COLOR;
			m_SearchButtonBack.color = Color.white;
			m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_PARTY_41);
			break;
		case MenuMode.Search:
			m_PartyCreateObject.SetActive(false);
			m_PartySearchObject.SetActive(true);
			m_SearchButtonBack.color = SELECT_COLOR;
			m_CreateButtonBack.color = Color.white;
			m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_PARTY_40);
			m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_PARTY_44);
			// The search runs again every time Search mode is shown, including when the panel
			// comes back after a dialog is cancelled.
			yield return RecruitingPartySearch();
			break;
		}
	}

	private IEnumerator RecruitingPartySearch()
	{
		// The results list is cleared first, and the fetch callback appends each array it
		// receives, so nothing is left from an earlier search.
		CommonUtilBase.CreateConnectDialog();
		m_AcceptArray.Clear();
		yield return PartyManager.GetPartyAccepttAllChannel(delegate(PartyAcceptInfo[] infos)
		{
			m_AcceptArray.AddRange(infos);
		});
		// With the lock on, entries with an empty password are dropped; with it off, entries with
		// any password are dropped.
		if (m_isLock)
		{
			m_AcceptArray.RemoveAll((PartyAcceptInfo info) => info.password == string.Empty);
		}
		else
		{
			m_AcceptArray.RemoveAll((PartyAcceptInfo info) => info.password != string.Empty);
		}
		CommonUtilBase.DeleteConnectDialog();
		// The page resets to 1 before the page count is recalculated for the new result set.
		m_BarPageCtrl.NowPage = 1;
		// Entries on the current channel sort first, and the rest follow in ascending channel
		// number. With current channel 3 and entries on channels 5, 3 and 1, the order becomes 3,
		// 1, 5.
		m_AcceptArray.Sort(delegate(PartyAcceptInfo arg1, PartyAcceptInfo arg2)
		{
			if (arg1.channel_no == NetManager.inst.channelNo)
			{
				return (arg2.channel_no != NetManager.inst.channelNo) ? (-1) : (0);
			}
			return (arg2.channel_no == NetManager.inst.channelNo) ? 1 : (arg1.channel_no - arg2.channel_no);
		});
		// PartyManager receives the same filtered and sorted array that the bars display.
		PartyManager.inst.SetAcceptInfo(m_AcceptArray.ToArray());
		m_BarPageCtrl.CalcMaxPage(m_AcceptArray.Count, MAX_BAR_COUNT);
		UpdateBar(m_BarPageCtrl.NowPage);
	}

	/// <summary>
	/// Creates MAX_BAR_COUNT hidden bars under BarRoot and registers each one with the scroll
	/// panel, whose BarClickFunc leads to ClickBar. Reposition runs once, after all the bars are
	/// added.
	/// </summary>
	private void CreateBar()
	{
		for (int i = 0; i < MAX_BAR_COUNT; i++)
		{
			PartyRecruitingBar partyRecruitingBar = CommonApiBase.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<PartyRecruitingBar>();
			m_ScrollBarPanel.AddBar(partyRecruitingBar.gameObject);
			partyRecruitingBar.gameObject.SetActive(false);
			m_BarList.Add(partyRecruitingBar);
		}
		m_ScrollBarPanel.BarRoot.Reposition();
	}

	private void UpdateBar(int nowPage)
	{
		// Page 3 with 10 bars per page starts at index 20. With 23 entries, bars 0 to 2 show
		// entries 20 to 22 and bars 3 to 9 are hidden.
		int firstIndex = (nowPage - 1) * MAX_BAR_COUNT;
		int barIndex = 0;
		while (true)
		{
			if (barIndex < MAX_BAR_COUNT)
			{
				if (firstIndex + barIndex < m_AcceptArray.Count)
				{
					m_BarList[barIndex].gameObject.SetActive(true);
					m_BarList[barIndex].AcceptInfo = m_AcceptArray[firstIndex + barIndex];
				}
				else
				{
					m_BarList[barIndex].gameObject.SetActive(false);
				}
				barIndex++;
				continue;
			}
			break;
		}
		// The scroll position resets after each refill.
		m_ScrollBarPanel.ScrollReset();
	}

	private void DeleteBar()
	{
		// A null pool is skipped; otherwise each entry is passed to DestroyImmediate and the list
		// is emptied.
		if (m_BarList != null)
		{
			for (int i = 0; i < m_BarList.Count; i++)
			{
				UnityEngine.Object.DestroyImmediate(m_BarList[i]);
			}
			m_BarList.Clear();
		}
	}

	private void ClickBar(GameObject obj)
	{
		// The clicked bar carries the PartyAcceptInfo that UpdateBar assigned, and that info goes
		// to the join check dialog.
		PartyRecruitingBar info = obj.GetComponent<PartyRecruitingBar>();
		base.gameObject.SetActive(false);
		PartyJoinCheckWithMemberWindow.Create(delegate(bool res)
		{
			// A false result brings the panel back and redisplays the current mode, which repeats
			// the search. A true result closes every party menu.
			if (!res)
			{
				base.gameObject.SetActive(true);
				StartCoroutine(DispExec());
			}
			else
			{
				PartyWindowManager.m_inst.PartyMenuAllDelete();
			}
		}, info.AcceptInfo);
	}

	public override void OnChildClick(GameObject component)
	{
		// Clicks run as a coroutine because switching modes can wait on a search.
		StartCoroutine(OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		string name = component.name;
		if (name == Module.gwl<string>(2059427239u))
		{
			m_MenuMode = MenuMode.Search;
			yield return DispExec();
		}
		else if (name == Module.gwm<string>(4224885490u))
		{
			m_MenuMode = MenuMode.Create;
			yield return DispExec();
		}
		else if (name == Module.gwl<string>(911279261u))
		{
			PartyWindowManager.m_inst.PartyMenuAllDelete();
		}
		else if (name == Module.gwp<string>(1401577038u))
		{
			base.gameObject.SetActive(false);
			// The comment first goes through the NG word replacement and then through
			// ReplaceInvalidChars before it is sent.
			string comment = CommonUtilBase.ReplaceInvalidChars(GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(m_CommentInput.text));
			PartyJoinCheckWindow.Create(delegate(bool res)
			{
				if (!res)
				{
					base.gameObject.SetActive(true);
					StartCoroutine(DispExec());
				}
				else
				{
					PartyWindowManager.m_inst.PartyMenuAllDelete();
				}
			}, comment, m_CountInput.NowCnt, m_LimitLevelMin, m_LimitLevelMax, 0, ReincarnationUtilBase.GetReincarnationCountMax(), m_PasswordInput.text);
		}
		else if (name == Module.gwl<string>(673661157u))
		{
			OnClickHelpBook();
		}
	}

	private void OnClickHelpBook()
	{
		if (helpBookElement == null)
		{
			return;
		}
		base.gameObject.SetActive(false);
		HelpContentExec.Create(delegate
		{
			base.gameObject.SetActive(true);
		}, helpBookElement);
	}

	public override void OnChildSubmit(GameObject component)
	{
		string name = component.name;
		if (name == Module.gwl<string>(3614995474u))
		{
			// The entered text is converted with bounds 1 and the maximum level, then capped at
			// the current maximum. With a maximum of 30 and an entry of 45, the minimum becomes 30
			// and the field shows "30".
			m_LimitLevelMin = CommonUtilBase.StringToInt(1, ReincarnationUtilBase.GetMaxLevelFromReinCountMax(), m_LimitMinInput.text);
			if (m_LimitLevelMin > m_LimitLevelMax)
			{
				m_LimitLevelMin = m_LimitLevelMax;
			}
			m_LimitMinInput.text = m_LimitLevelMin.ToString();
		}
		else if (name == Module.gwl<string>(1915275949u))
		{
			// The mirror of the minimum case: a maximum below the current minimum is raised to it,
			// and the normalized value is written back to the field.
			m_LimitLevelMax = CommonUtilBase.StringToInt(1, ReincarnationUtilBase.GetMaxLevelFromReinCountMax(), m_LimitMaxInput.text);
			if (m_LimitLevelMax < m_LimitLevelMin)
			{
				m_LimitLevelMax = m_LimitLevelMin;
			}
			m_LimitMaxInput.text = m_LimitLevelMax.ToString();
		}
	}

	public override void OnBackKey()
	{
		// The back key closes every party menu, as the close button does.
		PartyWindowManager.m_inst.PartyMenuAllDelete();
	}

	private void SetFocus()
	{
		// Focus moves vertically through GetFocusObjList. The cancel key selects the close button
		// instead of closing the menu.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Vertical, base.gameObject);
		m_FocusCom.onCancelKeyAction = delegate
		{
			m_FocusCom.SelectObject(m_CloseButtonLabel.transform.parent.gameObject, false);
		};
	}

	private List<GameObject> GetFocusObjList()
	{
		// The order is the mode buttons, the close button, the lock checkbox, the pooled bars, the
		// page controls and then the create-form inputs. Objects from both modes are listed
		// whatever the current mode is.
		List<GameObject> list = new List<GameObject>();
		list.Add(m_SearchButtonLabel.transform.parent.gameObject);
		list.Add(m_CreateButtonLabel.transform.parent.gameObject);
		list.Add(m_CloseButtonLabel.transform.parent.gameObject);
		list.Add(m_KeyCheckbox.gameObject);
		foreach (PartyRecruitingBar bar in m_BarList)
		{
			list.Add(bar.gameObject);
		}
		list.AddRange(m_BarPageCtrl.GetFocusObjList());
		list.Add(m_CommentInput.gameObject);
		// These three child objects of the count input are looked up by name under its transform.
		list.Add(m_CountInput.transform.Find(Module.gwm<string>(3264178304u)).gameObject);
		list.Add(m_CountInput.transform.Find(Module.gwo<string>(2429694684u)).gameObject);
		list.Add(m_CountInput.transform.Find(Module.gwo<string>(3225976257u)).gameObject);
		list.Add(m_LimitMinInput.gameObject);
		list.Add(m_LimitMaxInput.gameObject);
		list.Add(m_PasswordInput.gameObject);
		list.Add(m_RecruitButtonObj);
		return list;
	}

	private void OnActiveKeyCheckBox(bool state)
	{
		// The search reruns only when the lock state actually changes, and a rerun returns the
		// list to page 1.
		if (m_isLock != state)
		{
			m_isLock = state;
			StartCoroutine(RecruitingPartySearch());
		}
	}
}
