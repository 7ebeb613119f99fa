/*
 * Shows the management-group mails in pages of ten reusable bars and opens a notice or
 * attached-item window for a clicked bar. Create hides the main UI and stores the result callback,
 * Awake builds the bars and wires the page and click handlers, and Start runs the first load.
 * Child windows report back through ResultExec, which reloads the list or closes it; Close reports
 * None, shows the main UI again and destroys the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List of the notice (management) mails: mails the operator sends, with or without attached
/// items. Built like the friend mail list (MailMenuWindow): a page of mail bars; a bar opens the
/// notice mail, or the attached-mail window when it carries items.
/// </summary>
public class NoticeMailMenuWindow : UiPanelControl
{
	private const int DivideReceiveCount = 50;
	private const int ReceiveCountMax = 100;
	private const int MAX_BAR_COUNT = 10;

	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_CloseButtonLabel;
	[SerializeField] private ScrollBarPanel_lambda m_ScrollBarPanel;
	[SerializeField] private BarPageControl m_BarPageCtrl;

	private Action<GameConstants.WindowResult> m_Result;
	private GameObject m_BarPrefab;
	private readonly List<MailListBar> m_BarList = new List<MailListBar>();
	/// <summary>
	/// Starts empty so a page change before the first load hides every bar instead of reading a
	/// null array.
	/// </summary>
	private MailInfo[] m_Mails = new MailInfo[0];
	/// <summary>
	/// True during a reload so ClickBar ignores bars that still show the old list.
	/// </summary>
	private bool m_IsLoading;

	public static NoticeMailMenuWindow Create(Action<GameConstants.WindowResult> result)
	{
		UIManager.MainUIVisible = false;
		NoticeMailMenuWindow window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "NoticeMailMenu(UI)").GetComponent<NoticeMailMenuWindow>();
		window.m_Result = result;
		return window;
	}

	protected override void Awake()
	{
		base.Awake();
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_000_TITLE);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SYS_014);
		m_BarPrefab = (GameObject)Resources.Load(GameConstants.RESOURCE_PREFAB_FRIENDMAILLISTBAR_PATH);
		CreateBar();
		m_BarPageCtrl.UpdateFunc = page => UpdateBar(page, true);
		m_ScrollBarPanel.BarClickFunc = bar => ClickBar(bar);
	}

	private IEnumerator Start()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(pos.x, pos.y, 0f);
		yield return NoticeMailUpdate(true);
	}

	private void CreateBar()
	{
		for (int i = 0; i < MAX_BAR_COUNT; ++i)
		{
			MailListBar bar = ChatWindowExec.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<MailListBar>();
			bar.gameObject.SetActive(false);
			m_BarList.Add(bar);
			m_ScrollBarPanel.AddBar(bar.gameObject);
		}
		m_ScrollBarPanel.BarRoot.Reposition();
	}

	/// <summary>Loads the notice mails again; isFirstPage goes back to page one.</summary>
	private IEnumerator NoticeMailUpdate(bool isFirstPage)
	{
		m_IsLoading = true;
		List<MailInfo> mails = new List<MailInfo>();
		CommonUtilBase.CreateConnectDialog();
		// The callback appends each batch it is given, so mails gathers every batch before the
		// array is replaced.
		yield return CommonApi.MailLoadListStart_Division(dest => mails.AddRange(dest), MailGroup.Manage, DivideReceiveCount, ReceiveCountMax);
		CommonUtilBase.DeleteConnectDialog();
		m_Mails = mails.ToArray();
		if (isFirstPage)
		{
			m_BarPageCtrl.NowPage = 1;
		}
		m_BarPageCtrl.CalcMaxPage(m_Mails.Length, MAX_BAR_COUNT);
		// Without isFirstPage, NowPage is left as it was, so a reload after Back stays on the page
		// the player was viewing.
		UpdateBar(m_BarPageCtrl.NowPage, isFirstPage);
		m_IsLoading = false;
	}

	private void UpdateBar(int nowPage, bool isScrollReset)
	{
		// Page 3 starts at mail 20; with 23 mails, bars 0 to 2 show mails 20 to 22 and bars 3 to 9
		// are hidden.
		int first = (nowPage - 1) * MAX_BAR_COUNT;
		for (int i = 0; i < MAX_BAR_COUNT; ++i)
		{
			if (first + i >= m_Mails.Length)
			{
				m_BarList[i].gameObject.SetActive(false);
			}
			else
			{
				m_BarList[i].gameObject.SetActive(true);
				m_BarList[i].MailInfo = m_Mails[first + i];
			}
		}
		m_ScrollBarPanel.BarRoot.Reposition();
		if (isScrollReset)
		{
			m_ScrollBarPanel.ScrollReset();
		}
	}

	private void ClickBar(GameObject obj)
	{
		if (m_IsLoading)
		{
			return;
		}
		MailInfo mail = obj.GetComponent<MailListBar>().MailInfo;
		// Either an item count or an item number marks the mail as carrying an attachment.
		if (mail.appended_item_count > 0 || mail.appended_item_no > 0)
		{
			NoticeAttachMailWindow.AttachCreate(ResultExec, mail);
		}
		else
		{
			NoticeMailWindow.Create(ResultExec, mail);
		}
		// The list is only hidden while the child window is open; ResultExec shows it again or
		// closes it.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Update reloads from page one, Back and InfoUpdate reload on the current page, Close ends the
	/// list, and any other result just shows it again.
	/// </summary>
	private void ResultExec(MailMenuWindow.Result res)
	{
		switch (res)
		{
		case MailMenuWindow.Result.Close:
			Close();
			break;
		case MailMenuWindow.Result.Update:
			gameObject.SetActive(true);
			StartCoroutine(NoticeMailUpdate(true));
			break;
		case MailMenuWindow.Result.Back:
		case MailMenuWindow.Result.InfoUpdate:
			gameObject.SetActive(true);
			StartCoroutine(NoticeMailUpdate(false));
			break;
		default:
			gameObject.SetActive(true);
			break;
		}
	}

	/// <summary>The back key (and the close button) close the list unless an overlay window is open.</summary>
	public override void OnBackKey()
	{
		if (OverlayUiPanelControl.isExist == false)
		{
			Close();
		}
	}

	private void Close()
	{
		// The callback is optional; the main UI is restored and the window destroyed either way.
		if (m_Result != null)
		{
			m_Result(GameConstants.WindowResult.None);
		}
		UIManager.MainUIVisible = true;
		Destroy(gameObject);
	}
}
