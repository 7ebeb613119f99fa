/*
 * Drives a report dialog for a blacklisted player, with two modes depending on whether m_MsgLabel
 * is assigned. Without it, the panel is an editing step: the player types a reason and OK hands
 * the reason and quoted text to BlackListManager to open the confirmation window. With it, the
 * input is read-only, and OK runs ReportPlayer to send the report and show a result dialog. Cancel
 * in the confirm mode reopens the editing window with the same text, so nothing typed is lost.
 * m_isBackKey gates the back key while a request or result dialog is open.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BlackListReportWindow : UiPanelControl {

	[SerializeField]
	private UILabel m_TitleLabel;
	[SerializeField]
	private UILabel m_ReportReasonNameLabel;
	[SerializeField]
	private UILabel m_OKButtonLabel;
	[SerializeField]
	private UILabel m_CancelButtonLabel;
	[SerializeField]
	private UILabel m_MsgLabel;
	[SerializeField]
	private UISlicedSprite m_ReportBackSprite;
	[SerializeField]
	private UILabel m_ReportButtonLabel;
	[SerializeField]
	private BoxCollider m_ReportButtonCol;
	[SerializeField]
	private UILabel m_ReportPlayerNameLabel;
	[SerializeField]
	private UIInput m_Input;
	[SerializeField]
	private UILabel m_SayLabel;
	[SerializeField]
	private GameObject m_SayNameObj;

	/// <summary>
	/// Target of the report; its playerNo is sent to the server, and it is passed back to
	/// BlackListManager on every window switch.
	/// </summary>
	private BlackListSearchWindow.OPCInfo m_Player;

	/// <summary>
	/// False from the start of ReportPlayer until its result dialog closes, so the back key cannot
	/// cancel mid-request.
	/// </summary>
	private bool m_isBackKey;

	public BlackListSearchWindow.OPCInfo Player {
		get { return m_Player; }
		set { m_Player = value; }
	}

	protected override void Awake() {
		base.Awake();

		SetText();

		m_isBackKey = true;

		this.SetFocus();
	}

	private void SetText() {
		BlackListManager inst = BlackListManager.inst;

		this.m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.REPORT_TITLE);
		this.m_ReportPlayerNameLabel.text = StringTable.GetStringTable(StringTable.TableData.REPORT_PLAYER_NAME);
		this.m_ReportReasonNameLabel.text = StringTable.GetStringTable(StringTable.TableData.REPORT_REASON_NAME);
		this.m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.REPORT_TITLE);
		this.m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.REPORT_CANCEL_BUTTON_TEXT);
	}

	/// <summary>
	/// Must be called after Awake, since it overwrites the player-name label that SetText filled.
	/// An empty report greys out the report button and disables its collider, so it cannot be
	/// clicked.
	/// </summary>
	public void Init(BlackListSearchWindow.OPCInfo player, string report, string sayword) {
		this.m_Player = player;

		this.m_ReportPlayerNameLabel.text = string.Format("player_no:{0} {1}", StringTable.GetStringTable(StringTable.TableData.REPORT_PLAYER_NAME), player.name);

		this.m_Input.text = report;

		if (this.m_ReportButtonCol != null) {
			if (report.Length != 0) {
				this.m_ReportButtonCol.enabled = true;
				this.m_ReportBackSprite.color = Color.white;
				this.m_ReportButtonLabel.color = Color.white;
			} else {
				this.m_ReportButtonCol.enabled = false;
				this.m_ReportBackSprite.color = Color.gray;
				this.m_ReportButtonLabel.color = Color.gray;
			}
		}

		if (this.m_MsgLabel != null) {
			this.m_MsgLabel.text = StringTable.GetStringTable(StringTable.TableData.REPORT_CONFIRM_MSG);
			this.m_Input.enabled = false;
		}

		// Exactly string.Empty hides the quoted-message row. ReportPlayer later tests the same
		// label to choose where to return.
		if (sayword == string.Empty) {
			CommonUtilBase.SetActiveRecursively(this.m_SayNameObj.gameObject, false);
		} else {
			CommonUtilBase.SetActiveRecursively(this.m_SayNameObj.gameObject, true);
		}
		this.m_SayLabel.text = sayword;
	}

	public override void OnChildClick(GameObject component) {
		string name = component.name;
		if (name != null) {
			if (name == "OKButton") {
				this.ClickReport();
				return;
			}
			if (name == "CancelButton") {
				this.ClickCancel();
				return;
			}
		}
	}

	/// <summary>
	/// Back behaves like Cancel, but only while m_isBackKey is true.
	/// </summary>
	public override void OnBackKey() {
		if (this.m_isBackKey) {
			this.ClickCancel();
		}
	}

	private void ClickReport() {
		if (this.m_MsgLabel != null) {
			this.StartCoroutine(this.ReportPlayer());
		} else {
			BlackListManager.inst.ChangeReportConfirmWindow(this.m_Player, this.m_Input.text, this.m_SayLabel.text);
		}
	}

	private IEnumerator ReportPlayer() {
		this.m_isBackKey = false;
		ServerApiResult apiResult = ServerApiResult.NONE;
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.BlackReportStart(delegate(ServerApiResult result) {
			apiResult = result;
		}, this.m_Player.playerNo, this.m_Input.text, this.m_SayLabel.text);
		CommonUtilBase.DeleteConnectDialog();

		// Only KONKATSU_BAN gets the error dialog. Every other result, including NONE if the
		// callback never ran, shows the success dialog.
		if (apiResult == ServerApiResult.KONKATSU_BAN) {
			GameObject ngDialog = CommonApiBase.CreateUi("API_CONNECT", "Dlg_Konkatsu_NG");
			OKWindow ngWindow = ngDialog.AddComponent<OKWindow>();
			ngWindow.SetText(StringTable.GetStringTable(StringTable.TableData.REPORT_ERROR_TITLE), StringTable.GetStringTable(StringTable.TableData.REPORT_ERROR_MSG));
			ngWindow.SetModal();
			// Polls once per frame until the modal OKWindow deactivates its object, then destroys
			// the instance created here.
			while (ngDialog.activeSelf) {
				yield return null;
			}
			UnityEngine.Object.Destroy(ngDialog);
			this.m_isBackKey = true;
		} else {
			GameObject okDialog = CommonApiBase.CreateUi("API_CONNECT", "Dlg_OK");
			OKWindow okWindow = okDialog.AddComponent<OKWindow>();
			okWindow.SetText(StringTable.GetStringTable(StringTable.TableData.REPORT_OK_BUTTON_TEXT), StringTable.GetStringTable(StringTable.TableData.REPORT_OK_MSG));
			okWindow.SetModal();
			while (okDialog.activeSelf) {
				yield return null;
			}
			UnityEngine.Object.Destroy(okDialog);
			this.m_isBackKey = true;
		}

		// A report made with quoted text closes the whole blacklist UI. Otherwise it returns to
		// the main blacklist view.
		if (this.m_SayLabel.text != string.Empty) {
			BlackListManager.inst.AllClose();
		} else {
			BlackListManager.inst.ChangeMain(true);
		}
	}

	private void ClickCancel() {
		if (this.m_MsgLabel != null) {
			BlackListManager.inst.ChangeReportWindow(this.m_Player, this.m_Input.text, this.m_SayLabel.text);
		} else {
			BlackListManager.inst.BackFromReport();
		}
	}

	/// <summary>
	/// Cleans the typed reason with ReplaceInvalidChars and writes it back. The button is enabled
	/// from the cleaned length, so input made only of invalid characters leaves it disabled. This
	/// only runs in editing mode, where m_ReportButtonCol is set.
	/// </summary>
	private void OnSubmit() {
		if (this.m_ReportButtonCol != null) {
			string reason = CommonUtilBase.ReplaceInvalidChars(this.m_Input.text);
			this.m_Input.text = reason;
			if (reason.Length != 0) {
				this.m_ReportButtonCol.enabled = true;
				this.m_ReportBackSprite.color = Color.white;
				this.m_ReportButtonLabel.color = Color.white;
			} else {
				this.m_ReportButtonCol.enabled = false;
				this.m_ReportBackSprite.color = Color.gray;
				this.m_ReportButtonLabel.color = Color.gray;
			}
		}
	}

	private void SetFocus() {
		UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.ANALOG, base.gameObject);
	}

	/// <summary>
	/// Focus order is input, then OK, then Cancel. The buttons are taken as the parents of their
	/// labels.
	/// </summary>
	private List<GameObject> GetFocusObjList() {
		List<GameObject> focusObjs = new List<GameObject>();
		focusObjs.Add(this.m_Input.gameObject);
		focusObjs.Add(this.m_OKButtonLabel.transform.parent.gameObject);
		focusObjs.Add(this.m_CancelButtonLabel.transform.parent.gameObject);
		return focusObjs;
	}
}
