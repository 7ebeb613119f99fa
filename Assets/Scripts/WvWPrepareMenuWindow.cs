/*
 * Opens a multi-panel menu that gets the server time to find the current or next period in a time
 * table, then loads force and copy-character data before choosing which panel to show. Create
 * instantiates the prefab, wires every button in Init, sets up focus, hides all panels and then
 * starts the opening coroutine. One SetWindowType switch turns the left menu, background,
 * information, force and prepare-info panels on or off, and every button handler either goes
 * through it or destroys the menu. The front-return path asks for a yes/no confirmation and sends
 * a set-start request with team and field numbers; on success it ends auth and starts a new login.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WvWPrepareMenuWindow : MonoBehaviour
{
	/// <summary>
	/// Each value is one layout applied by SetWindowType; Hidden turns off every panel, including
	/// the left menu and the background sprite.
	/// </summary>
	public enum WindowType
	{
		Hidden,
		InformationOnly,
		Information,
		ForceInfo,
		PrepareInformation
	}

	private const string RESOURCE_PATH = "ui/WvW/Renewal201609/PrepareMenuWindow2";

	[SerializeField]
	private UISprite m_BackGroundSprite;

	[SerializeField]
	private WvWLeftMenuWindow m_LeftMenuWindow;

	[SerializeField]
	private WvWInformationWindow m_InformationWindow;

	/// <summary>
	/// Prefab-time local x of the information panel, captured in Init so SetInformationType can
	/// restore it after centering.
	/// </summary>
	private float m_InformationX;

	[SerializeField]
	private WvWForceWindow m_ForceWindow;

	[SerializeField]
	private WvWInformationWindow m_PrepareInfoWindow;

	/// <summary>
	/// Written by UpdatePeriod and true only when the server time falls inside a period; when
	/// false, OpenWindowTask shows the information-only layout and loads no force data.
	/// </summary>
	private bool m_InSession;

	private WvWForceInfoControler m_Force = new WvWForceInfoControler();

	private WvWSimpleCopyCharacterInfoControler m_CopyChara = new WvWSimpleCopyCharacterInfoControler();

	/// <summary>
	/// While true, ShowFrontReturnDialog and OnClickHelpBook do nothing, so a front-return callback
	/// never runs and the current layout stays as it is.
	/// </summary>
	private bool m_isPopupLock;

	private HelpBookElement m_helpBookElement;

	private UIFocusableComponent m_FocusCom;

	public WvWInformationWindow PrepareInfoWindow
	{
		get
		{
			return m_PrepareInfoWindow;
		}
	}

	public bool isPopupLock
	{
		set
		{
			m_isPopupLock = value;
		}
	}

	/// <summary>
	/// Hidden is applied before OpenWindow, so no panel shows while the connect dialog is up during
	/// loading.
	/// </summary>
	public static WvWPrepareMenuWindow Create()
	{
		WvWPrepareMenuWindow wvWPrepareMenuWindow = null;
		GameObject gameObject = CommonApiBase.CreateUi("ui/WvW/Renewal201609/PrepareMenuWindow2", "PrepareMenuWindow2");
		wvWPrepareMenuWindow = gameObject.GetComponent<WvWPrepareMenuWindow>();
		wvWPrepareMenuWindow.Init();
		wvWPrepareMenuWindow.SetFocus();
		wvWPrepareMenuWindow.HiddenWindow();
		wvWPrepareMenuWindow.OpenWindow();
		return wvWPrepareMenuWindow;
	}

	public void Init()
	{
		m_LeftMenuWindow.Init();
		m_InformationWindow.Init();
		m_PrepareInfoWindow.Init();
		m_ForceWindow.Init();
		// ShowFrontReturnDialog hides every panel first, so declining must restore the Information
		// layout; confirming starts FrontReturnTask.
		m_LeftMenuWindow.SetAction(WvWLeftMenuWindow.UIEventType.Button1Click, delegate
		{
			ShowFrontReturnDialog(delegate(bool res)
			{
				if (res)
				{
					StartCoroutine(FrontReturnTask());
				}
				else
				{
					SetWindowType(WindowType.Information);
				}
			});
		});
		m_LeftMenuWindow.SetAction(WvWLeftMenuWindow.UIEventType.Button2Click, ShowForceWindow);
		m_LeftMenuWindow.SetAction(WvWLeftMenuWindow.UIEventType.Button3Click, ShowPrepareInfoWindow);
		m_LeftMenuWindow.SetAction(WvWLeftMenuWindow.UIEventType.CloseButtonClick, CloseWindow);
		m_LeftMenuWindow.SetAction(WvWLeftMenuWindow.UIEventType.BackKey, CloseWindow);
		m_InformationWindow.SetAction(WvWInformationWindow.UIEventType.ButtonClick, CloseWindow);
		m_InformationWindow.SetAction(WvWInformationWindow.UIEventType.BackKey, CloseWindow);
		// Read here, before any SetInformationType call, so it holds the uncentered position.
		m_InformationX = m_InformationWindow.transform.localPosition.x;
		m_PrepareInfoWindow.TitleText = StringTable.GetStringTable(StringTable.TableData.WVW_PREPARE_INFO_TITLE);
		m_PrepareInfoWindow.InfoText = StringTable.GetStringTable(StringTable.TableData.WVW_PREPARE_INFO);
		m_PrepareInfoWindow.ButtonText = StringTable.GetStringTable(StringTable.TableData.WVW_PREPARE_BUTTON);
		m_PrepareInfoWindow.SetAction(WvWInformationWindow.UIEventType.ButtonClick, ChangeToPrepareTask);
		m_LeftMenuWindow.SetAction(WvWLeftMenuWindow.UIEventType.HelpBookButtonClick, OnClickHelpBook);
		m_InformationWindow.SetAction(WvWInformationWindow.UIEventType.HelpBookButtonClick, OnClickHelpBook);
		SetHelpBookElement();
		m_isPopupLock = false;
	}

	private void SetHelpBookElement()
	{
		// Find yields a nullable struct, and the help book is looked up only for an existing,
		// enabled entry; if none is found, both help buttons are hidden.
		ContentInviteElement? contentInviteElement = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.PrepareView2);
		if (contentInviteElement != null && contentInviteElement.Value.isEnable)
		{
			m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(contentInviteElement.Value.help_book_id);
		}
		if (m_helpBookElement == null)
		{
			m_LeftMenuWindow.HelpBookButtonActive = false;
			m_InformationWindow.HelpBookButtonActive = false;
		}
	}

	private void OpenWindow()
	{
		StartCoroutine(OpenWindowTask());
	}

	private void HiddenWindow()
	{
		SetWindowType(WindowType.Hidden);
	}

	private void ShowInformationOnly()
	{
		SetWindowType(WindowType.InformationOnly);
	}

	private void ShowInformation()
	{
		SetWindowType(WindowType.Information);
	}

	private void ShowForceWindow()
	{
		SetWindowType(WindowType.ForceInfo);
	}

	private void ShowPrepareInfoWindow()
	{
		SetWindowType(WindowType.PrepareInformation);
	}

	private void ShowFrontReturnDialog(System.Action<bool> onClick)
	{
		if (!m_isPopupLock)
		{
			// Panels are hidden before the dialog appears, so the onClick callback is responsible
			// for restoring a layout or closing.
			SetWindowType(WindowType.Hidden);
			YesNoExec yesNoExec = YesNoExec.Create(onClick, StringTable.GetStringTable(StringTable.TableData.MEMBER_MANAGE_DLG_TITLE), StringTable.GetStringTable(StringTable.TableData.WVW_PREPARE_FRONT_RETURN));
			yesNoExec.SetButtonText(StringTable.GetStringTable(StringTable.TableData.BUTTON_YES), StringTable.GetStringTable(StringTable.TableData.BUTTON_NO));
		}
	}

	public void CloseWindow()
	{
		Object.Destroy(base.gameObject);
	}

	private void OnClickHelpBook()
	{
		if (!m_isPopupLock && m_helpBookElement != null)
		{
			// The whole menu is deactivated while help content is open, and the callback passed to
			// HelpContentExec reactivates it.
			base.gameObject.SetActive(false);
			HelpContentExec.Create(delegate
			{
				base.gameObject.SetActive(true);
			}, m_helpBookElement);
		}
	}

	private IEnumerator OpenWindowTask()
	{
		CommonUtilBase.CreateConnectDialog();
		// m_InSession is set inside the server-time callback, so it is valid only after this yield
		// returns.
		yield return UpdatePeriod();
		if (!m_InSession)
		{
			ShowInformationOnly();
			CommonUtilBase.DeleteConnectDialog();
			yield break;
		}
		yield return m_Force.UpdateForceInfo();
		yield return m_CopyChara.UpdateInfo();
		// A failed copy-character fetch removes the connect dialog and destroys the menu.
		if (!m_CopyChara.IsResultOK)
		{
			CommonUtilBase.DeleteConnectDialog();
			CloseWindow();
			yield break;
		}
		// In this mode the menu opens straight into the front-return confirmation, and declining
		// closes the menu instead of showing Information.
		if (PlannerSetting.instance.isWvWASFMode == true)
		{
			ShowFrontReturnDialog(delegate(bool res)
			{
				if (res)
				{
					StartCoroutine(FrontReturnTask());
				}
				else
				{
					CloseWindow();
				}
			});
		}
		else
		{
			m_ForceWindow.SetForceInfo(m_Force, m_CopyChara.CopyCharaInfo.Value.team_no);
			ShowInformation();
		}
		CommonUtilBase.DeleteConnectDialog();
	}

	private void ChangeToPrepareTask()
	{
		// The prepare window is created before this menu destroys itself.
		WvW.PrepareWindow2.Create();
		CloseWindow();
	}

	private IEnumerator FrontReturnTask()
	{
		ServerApiResult result = ServerApiResult.OK;
		// Without copy-character info, nothing is sent and no connect dialog is created.
		if (!m_CopyChara.CopyCharaInfo.HasValue)
		{
			yield break;
		}
		CommonUtilBase.CreateConnectDialog();
		int field = m_CopyChara.CopyCharaInfo.Value.field_no;
		// A field number of 0 is replaced by the team's lobby room field; for example, team_no 2
		// with field_no 0 sends the lobby field for team 2.
		if (field == 0)
		{
			field = GlobalResources.GLOBAL_RESOURCES.wvwFieldData.GetLobbyRoomFieldNo(m_CopyChara.CopyCharaInfo.Value.team_no);
		}
		yield return CommonApi.WorldOverCharacterInfoSetStart(delegate(ServerApiResult res)
		{
			result = res;
		}, m_CopyChara.CopyCharaInfo.Value.team_no, field);
		// On failure the connect dialog stays up until the error window is dismissed, and the menu
		// is shown again once it closes.
		if (result != ServerApiResult.OK)
		{
			OkWindowExec.Create(delegate
			{
				CommonUtilBase.DeleteConnectDialog();
				SetWindowType(WindowType.Information);
			}, StringTable.GetStringTable(StringTable.TableData.NET_NET_ERRORSTR), StringTable.GetStringTable(StringTable.TableData.BUTTON_CLOSE));
		}
		else
		{
			CommonUtilBase.DeleteConnectDialog();
			// On success the current auth is ended and LoginWvsWStart is called with 0 before the
			// menu is destroyed.
			NetManager.inst.EndAuth();
			NetManager.inst.LoginWvsWStart(0);
			CloseWindow();
		}
	}

	private IEnumerator UpdatePeriod()
	{
		// If the callback never assigns it, this stays null, the period panel is left unchanged,
		// and m_InSession keeps its earlier value.
		WvWTimeTableElement wvwTimeTable = null;
		yield return CommonApi.GetServerTime(delegate(System.DateTime t)
		{
			System.DateTime timeOnLocale = CommonUtilBase.GetTimeOnLocale(t);
			wvwTimeTable = GlobalResources.GLOBAL_RESOURCES.wvwTimeTableData.FindPeriod(timeOnLocale);
			m_InSession = wvwTimeTable != null;
			if (!m_InSession)
			{
				// Outside a session the next period is shown instead; if none exists, the panel
				// text is not updated.
				wvwTimeTable = GlobalResources.GLOBAL_RESOURCES.wvwTimeTableData.FindPeriodNext(timeOnLocale);
			}
		});
		if (wvwTimeTable == null)
		{
			yield break;
		}
		// The start and end dates use two different format strings from the string table.
		string startText = wvwTimeTable.StartDate.ToString(StringTable.GetStringTable(StringTable.TableData.WVW_TIME_TABLE_DATE_FORMAT4));
		string endText = wvwTimeTable.EndDate.ToString(StringTable.GetStringTable(StringTable.TableData.WVW_TIME_TABLE_DATE_FORMAT3));
		m_InformationWindow.PeriodPanel.SetPeriod(startText, endText);
	}

	private void SetWindowType(WindowType windowType)
	{
		// Values not listed do nothing. ForceInfo and PrepareInformation skip SetInformationType,
		// so the hidden information panel keeps its last position.
		switch (windowType)
		{
		case WindowType.Hidden:
			SetLeftMenuActive(false);
			m_PrepareInfoWindow.gameObject.SetActive(false);
			m_ForceWindow.gameObject.SetActive(false);
			m_InformationWindow.gameObject.SetActive(false);
			break;
		case WindowType.InformationOnly:
			SetLeftMenuActive(false);
			m_PrepareInfoWindow.gameObject.SetActive(false);
			m_ForceWindow.gameObject.SetActive(false);
			SetInformationType(true);
			m_InformationWindow.gameObject.SetActive(true);
			break;
		case WindowType.Information:
			SetLeftMenuActive(true);
			m_PrepareInfoWindow.gameObject.SetActive(false);
			m_ForceWindow.gameObject.SetActive(false);
			SetInformationType(false);
			m_InformationWindow.gameObject.SetActive(true);
			break;
		case WindowType.ForceInfo:
			SetLeftMenuActive(true);
			m_PrepareInfoWindow.gameObject.SetActive(false);
			m_InformationWindow.gameObject.SetActive(false);
			m_ForceWindow.gameObject.SetActive(true);
			break;
		case WindowType.PrepareInformation:
			SetLeftMenuActive(true);
			m_InformationWindow.gameObject.SetActive(false);
			m_ForceWindow.gameObject.SetActive(false);
			m_PrepareInfoWindow.gameObject.SetActive(true);
			break;
		}
	}

	private void SetLeftMenuActive(bool isActive)
	{
		m_LeftMenuWindow.gameObject.SetActive(isActive);
		m_BackGroundSprite.gameObject.SetActive(isActive);
	}

	private void SetInformationType(bool isCenter)
	{
		Transform transform = m_InformationWindow.transform;
		Vector3 localPosition = transform.localPosition;
		// Centered mode puts the panel at half its background's x scale (a scale x of 600 gives x
		// 300); otherwise it uses the saved m_InformationX.
		localPosition.x = ((!isCenter) ? m_InformationX : (m_InformationWindow.BackGroundScale.x * 0.5f));
		transform.localPosition = localPosition;
		m_InformationWindow.BackGroundActive = isCenter;
		m_InformationWindow.ButtonActive = isCenter;
		m_InformationWindow.HelpBookButtonActive = isCenter;
		// Overrides the isCenter assignment above, so the help button stays hidden whenever no
		// help book was found.
		if (m_helpBookElement == null)
		{
			m_InformationWindow.HelpBookButtonActive = false;
		}
	}

	private void SetFocus()
	{
		if (m_FocusCom == null)
		{
			// The focus component is built only once and later calls just reset the selection; the
			// cancel key moves the selection to the left menu's close button instead of closing.
			m_FocusCom = UIFocusableComponent.CreateAndSetFocus(m_LeftMenuWindow.GetButtons().ToArray(), UIFocusableComponent.OperationMode.DirectionalAndFixedPosition, base.gameObject);
			m_FocusCom.Add(m_InformationWindow.ButtonObject);
			m_FocusCom.Add(m_PrepareInfoWindow.ButtonObject);
			m_FocusCom.onCancelKeyAction = delegate
			{
				m_FocusCom.SelectObject(m_LeftMenuWindow.CloseButtonObject, false);
			};
		}
		m_FocusCom.SelectReset();
	}
}
