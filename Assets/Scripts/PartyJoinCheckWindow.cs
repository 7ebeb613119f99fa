/*
 * Shows a party confirmation window in one of two modes. Join mode, built from a PartyAcceptInfo,
 * shows the recruiting party's comment, member count and level range. It checks the player's level
 * and any password locally, then asks the server for a seat and reports the outcome in an OK
 * dialog. Recruit mode, built from explicit values, shows the player's own recruitment settings
 * with the password read-only, refreshes party and accept data through PartyManager, then sends
 * the new settings. One of the Create methods must be used, so that SetInfo runs before any click;
 * result gets false on back and true once a final OK dialog closes.
 */
using System;
using System.Collections;
using UnityEngine;

public class PartyJoinCheckWindow : UiPanelControl
{
	/// <summary>
	/// The mode picks the label set in SetLabel and which coroutine the apply button runs.
	/// </summary>
	private enum Mode
	{
		Join,
		Recruit
	}

	[SerializeField] UILabel TitleLabel;
	[SerializeField] UILabel JoinButtonLabel;
	[SerializeField] UILabel BackButtonLabel;

	[SerializeField] UILabel CommentTextLabel;
	[SerializeField] UILabel CountTextLabel;
	[SerializeField] UILabel LimitTextLabel;
	[SerializeField] UILabel PasswordTextLabel;

	[SerializeField] UILabel CommentLabel;
	[SerializeField] UILabel CountLabel;
	[SerializeField] UILabel LimitMinLabel;
	[SerializeField] UILabel LimitMaxLabel;

	[SerializeField] InputCheck m_PasswordInput;

	[SerializeField] GameObject JoinButtonObj;

	[SerializeField] UISprite KeySprite;
	[SerializeField] UISlicedSprite JoinButtonBack;
	[SerializeField] UISlicedSprite PasswordInputBack;

	/// <summary>
	/// Sprite given to the password background in Recruit mode, where the input is shown but cannot
	/// be edited.
	/// </summary>
	private readonly string NON_SELECT_SPRITE = "SCWN_com_button_01_01";
	/// <summary>
	/// Gray tint for the join button, label and key icon while joining is blocked.
	/// </summary>
	private readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, 255);

	/// <summary>
	/// These defaults hold only until SetInfo, which overwrites each of them in both modes.
	/// </summary>
	private string comment = string.Empty;
	private int amountNum;
	private int limitLevelMin = 1;
	private int limitLevelMax = 100;

	private int limitReincarnationMin;
	private int limitReincarnationMax = 10;

	private string password = string.Empty;

	private PartyAcceptInfo acceptInfo;

	/// <summary>
	/// Called just before the window is destroyed: false from the back button or back key, true
	/// after a final OK dialog.
	/// </summary>
	private Action<bool> result;

	protected override void Awake()
	{
		base.Awake();
		SetFocus();
	}

	protected GameObject join_button
	{
		get { return JoinButtonLabel.transform.parent.gameObject; }
	}

	protected GameObject back_button
	{
		get { return BackButtonLabel.transform.parent.gameObject; }
	}

	protected GameObject password_input_button
	{
		get { return m_PasswordInput.gameObject; }
	}

	public static PartyJoinCheckWindow Create(Action<bool> res, PartyAcceptInfo info)
	{
		var window = CommonApiBase.CreateUi("Prefabs/UI/Window/", "PartyJoinCheckWindow").GetComponent<PartyJoinCheckWindow>();
		window.SetInfo(res, info);
		return window;
	}

	public static PartyJoinCheckWindow Create(Action<bool> res,
		string in_comment, int in_amount, int in_minLimit, int in_maxLimit, int incarmationMin, int incarmationMax,
		string in_password)
	{
		var window = CommonApiBase.CreateUi("UI/Window/", "PartyJoinCheckWindow").GetComponent<PartyJoinCheckWindow>();
		window.SetInfo(res, in_comment, in_amount, in_minLimit, in_maxLimit, incarmationMin, incarmationMax, in_password);
		return window;
	}

	/// <summary>
	/// Set on the first apply or back click, so repeated taps are ignored while a request runs; it
	/// is cleared only when a local check fails and the window stays open.
	/// </summary>
	private bool m_IsButtonTap = false;
	private UIFocusableComponent m_FocusCom = null;
	private Mode m_Mode = Mode.Join;

	private void SetLabel()
	{
		switch (m_Mode)
		{
			case Mode.Join:
				TitleLabel.text = StringTable.GetStringTable(565);
				JoinButtonLabel.text = StringTable.GetStringTable(608);
				BackButtonLabel.text = StringTable.GetStringTable(561);
				PasswordTextLabel.text = (password == string.Empty)
					? StringTable.GetStringTable(537)
					: StringTable.GetStringTable(571);
				break;
			default:
				TitleLabel.text = StringTable.GetStringTable(607);
				JoinButtonLabel.text = StringTable.GetStringTable(609);
				BackButtonLabel.text = StringTable.GetStringTable(573);
				PasswordTextLabel.text = StringTable.GetStringTable(537);
				break;
		}

		CommentTextLabel.text = StringTable.GetStringTable(534);
		CountTextLabel.text = StringTable.GetStringTable(535);
		LimitTextLabel.text = StringTable.GetStringTable(536);
		PasswordTextLabel.text = StringTable.GetStringTable(537);
		m_PasswordInput.m_placeholderText = StringTable.GetStringTable(542);
	}

	/// <summary>
	/// With a password, the join button starts disabled and gray until OnChildSubmit sees typed
	/// text; without one, the input is hidden and the join label is centred.
	/// </summary>
	protected virtual void SetInfo(Action<bool> res, PartyAcceptInfo info)
	{
		result = res;
		m_Mode = Mode.Join;

		acceptInfo = info;
		comment = acceptInfo.comment;
		amountNum = acceptInfo.amount;
		limitLevelMin = acceptInfo.minLv;
		limitLevelMax = acceptInfo.maxLv;
		limitReincarnationMin = acceptInfo.minReincarnation;
		limitReincarnationMax = acceptInfo.maxReincarnation;
		password = acceptInfo.password;
		CommentLabel.text = comment;
		CountLabel.text = amountNum.ToString();
		LimitMinLabel.text = limitLevelMin.ToString();
		LimitMaxLabel.text = limitLevelMax.ToString();
		m_PasswordInput.text = string.Empty;

		if (password != string.Empty)
		{
			PasswordTextLabel.enabled = true;
			PasswordTextLabel.text = StringTable.GetStringTable(571);
			m_PasswordInput.enabled = true;
			PasswordInputBack.enabled = true;
			KeySprite.enabled = true;
			CommonUtilBase.SetActiveRecursively(m_PasswordInput.gameObject, true);

			JoinButtonObj.GetComponent<Collider>().enabled = false;
			JoinButtonLabel.color = OFF_BUTTON_COLOR;
			JoinButtonBack.color = OFF_BUTTON_COLOR;
			KeySprite.color = OFF_BUTTON_COLOR;
		}
		else
		{
			PasswordTextLabel.enabled = false;
			m_PasswordInput.enabled = false;
			PasswordInputBack.enabled = false;
			KeySprite.enabled = false;
			CommonUtilBase.SetActiveRecursively(m_PasswordInput.gameObject, false);

			JoinButtonLabel.pivot = UIWidget.Pivot.Center;
			JoinButtonLabel.lineWidth = 200;
			JoinButtonLabel.transform.localPosition = new Vector3(0, 0, -1f);
		}

		SetLabel();
	}

	private void SetInfo(Action<bool> res,
		string in_comment, int in_amount, int in_minLimit, int in_maxLimit, int incarmationMin, int incarmationMax,
		string in_password
	)
	{
		// Recruit mode always leaves the join button enabled, since no password has to be typed
		// here.
		result = res;
		comment = in_comment;
		amountNum = in_amount;
		limitLevelMin = in_minLimit;
		limitLevelMax = in_maxLimit;
		limitReincarnationMin = incarmationMin;
		limitReincarnationMax = incarmationMax;

		password = in_password;
		CommentLabel.text = comment;
		CountLabel.text = amountNum.ToString();
		LimitMinLabel.text = limitLevelMin.ToString();
		LimitMaxLabel.text = limitLevelMax.ToString();

		m_Mode = Mode.Recruit;

		// The password is shown in the input, but its collider is turned off below, so it cannot
		// be edited here.
		m_PasswordInput.label.text = password;
		m_PasswordInput.text = password;

		PasswordTextLabel.enabled = true;
		PasswordTextLabel.text = StringTable.GetStringTable(550);

		JoinButtonLabel.pivot = UIWidget.Pivot.Center;
		JoinButtonLabel.lineWidth = 200;
		JoinButtonLabel.transform.localPosition = new Vector3(0, 0, -1f);
		JoinButtonObj.GetComponent<Collider>().enabled = true;
		JoinButtonLabel.color = Color.white;
		JoinButtonBack.color = Color.white;

		KeySprite.enabled = false;
		PasswordInputBack.spriteName = NON_SELECT_SPRITE;
		CommonUtilBase.SetActiveRecursively(m_PasswordInput.gameObject, true);
		m_PasswordInput.gameObject.GetComponent<Collider>().enabled = false;

		SetLabel();
	}

	private IEnumerator ApplyExec()
	{
		string caption;
		string desc;
		int errCode;

		// 通信
		CommonUtilBase.CreateConnectDialog();
		// Stays 255 when the response callback never runs, so that case takes the error branch.
		errCode = 255;
		yield return NetManager.inst.ExchangePacket<PartyTakeupAllChannelResponse>(
			(response) =>
			{
				errCode = response.result;
			},
			new PartyTakeupAllChannelRequest(acceptInfo.seatNo, m_PasswordInput.text, acceptInfo.leader_no),
			7f
		);

		// The success texts are set first and are replaced only when the code is nonzero.
		caption = StringTable.GetStringTable(565);
		desc = StringTable.GetStringTable(566);

		// エラーハンドリング
		if (errCode == 0)
		{
			PartyManager.inst.GetPartyInfoExec();
		}
		else
		{
			caption = StringTable.GetStringTable(567);
			// For code 290 the message names the current leader, but only when PartyManager holds
			// leader info; otherwise the generic failure text is used.
			if (errCode == 290 && PartyManager.inst.leaderInfo.HasValue)
			{
				var leader = PartyManager.inst.leaderInfo.Value;
				desc = string.Format(StringTable.GetStringTable(1008), leader.name);
			}
			else
			{
				desc = StringTable.GetStringTable(568);
			}
		}

		CommonUtilBase.DeleteConnectDialog();
		// The window is hidden, not destroyed, until the OK dialog closes; result(true) is
		// reported for success and failure alike.
		CommonUtilBase.SetActiveRecursively(gameObject, false);
		OkWindowExec.Create((res) =>
		{
			result(true);
			GameObject.Destroy(gameObject);
		}, caption, desc);
	}

	private IEnumerator AcceptExec()
	{
		CommonUtilBase.CreateConnectDialog();

		// The comment is passed through the NG-word filter and then through invalid-character
		// replacement before it is sent.
		string replacedComment = CommonUtilBase.ReplaceInvalidChars(
			GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(comment));
		yield return null;

		// The party member and accept lists are refreshed, and recruitFlag is set, before the
		// change request goes out.
		yield return CommonApi.GetPartyMemberListStart((infos, leader, isArea) =>
		{
			PartyManager.inst.SetPartyInfo(infos, leader, isArea);
		}, false);

		PartyManager.inst.recruitFlag = true;
		yield return PartyManager.GetPartyAccept((infos) =>
		{
			PartyManager.inst.SetAcceptInfo(infos);
			if (PartyManager.inst.myPartyAcceptInfo.HasValue)
			{
				PartyManager.inst.AddPartyButton(PartyManager.inst.myPartyAcceptInfo.Value);
			}
		});

		CommonUtilBase.DeleteConnectDialog();
		CommonUtilBase.SetActiveRecursively(gameObject, false);

		// The send is not awaited, so the completion dialog appears right after it.
		NetManager.inst.SendPacket(
			new PartyChangeAcceptAllChannelRequest(
				true, amountNum, limitLevelMin, limitLevelMax,
				replacedComment, password, limitReincarnationMin, limitReincarnationMax
			)
		, true);

		// 完了ダイアログ
		OkWindowExec.Create((res) =>
		{
			result(true);
			GameObject.Destroy(gameObject);
		}, StringTable.GetStringTable(607), StringTable.GetStringTable(610));
	}

	private bool IsLimitLevelCheck()
	{
		// Both bounds are inclusive: with min 10 and max 20, level 20 passes and level 21 fails.
		var level = PlayerController.inst.playerStatus.level;
		return (limitLevelMin <= level && level <= limitLevelMax);
	}

	private bool IsPasswordCheck()
	{
		// An exact, case-sensitive comparison of the typed text with the party password.
		return (password == m_PasswordInput.text);
	}

	public override void OnChildClick(GameObject component)
	{
		// Runs as a coroutine, so an apply click can wait for the network request.
		StartCoroutine(OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		if (m_IsButtonTap) { yield break; }

		var name = component.name;

		switch (name)
		{
			case "BackButton":
				m_IsButtonTap = true;
				result(false);
				GameObject.Destroy(gameObject);
				break;

			case "ApplyButton":
				m_IsButtonTap = true;

				// Local checks run in order: level first, then password only when the party has
				// one. A failed check shows an OK dialog and clears m_IsButtonTap so the user can
				// try again.
				if (m_Mode == Mode.Join)
				{
					if (!IsLimitLevelCheck())
					{
						CommonUtilBase.SetActiveRecursively(this.gameObject, false);
						OkWindowExec.Create(
							(res) =>
							{
								CommonUtilBase.SetActiveRecursively(this.gameObject, true);
							}
							, StringTable.GetStringTable(562)
							, StringTable.GetStringTable(563));
						m_IsButtonTap = false;
					}
					else if (password != string.Empty && !IsPasswordCheck())
					{
						CommonUtilBase.SetActiveRecursively(this.gameObject, false);
						OkWindowExec.Create(
							(res) =>
							{
								CommonUtilBase.SetActiveRecursively(this.gameObject, true);
							}
							, StringTable.GetStringTable(574)
							, StringTable.GetStringTable(575));
						m_IsButtonTap = false;
					}
					else
					{
						yield return ApplyExec();
					}
				}
				else
				{
					yield return AcceptExec();
				}
				break;
		}
	}

	public override void OnChildSubmit(GameObject component)
	{
		string value = component.name;

		if (value != "PasswordInput") { return; }

		// Only emptiness is checked here; the password itself is compared when apply is clicked.
		if (m_PasswordInput.text != string.Empty)
		{
			JoinButtonObj.GetComponent<Collider>().enabled = true;
			JoinButtonLabel.color = Color.white;
			JoinButtonBack.color = Color.white;
			KeySprite.color = Color.white;
		}
		else
		{
			JoinButtonObj.GetComponent<Collider>().enabled = false;
			JoinButtonLabel.color = OFF_BUTTON_COLOR;
			JoinButtonBack.color = OFF_BUTTON_COLOR;
			KeySprite.color = OFF_BUTTON_COLOR;
		}
	}

	public override void OnBackKey()
	{
		// Not guarded by m_IsButtonTap, so the back key closes the window even while a request
		// runs.
		result(false);

		Destroy(gameObject);
	}

	protected virtual GameObject[] GetFocusObjects()
	{
		return new GameObject[]
		{
			JoinButtonLabel.transform.parent.gameObject,
			BackButtonLabel.transform.parent.gameObject,
		};
	}

	protected void SetFocus()
	{
		// The old focus component is destroyed first, so repeated calls leave only one.
		if (m_FocusCom != null)
		{
			GameObject.Destroy(m_FocusCom.gameObject);
		}

		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(
			GetFocusObjects(), // 所持フォーカス
			UIFocusableComponent.OperationMode.Cursor, // カーソル操作
			gameObject  // 所持しているUIパネル
		);

		// The cancel key only moves focus to the back button; closing still takes a click or
		// OnBackKey.
		m_FocusCom.onCancelKeyAction = () =>
		{
			m_FocusCom.SelectObject(BackButtonLabel.transform.parent.gameObject, false);
		};
	}
}
