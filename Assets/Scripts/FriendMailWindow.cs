/*
 * Shows a single mail in a window. SetInfo fills the labels and buttons from a MailInfo according
 * to the MailMode, and clicks on child buttons become coroutines for viewing the profile or
 * report, replying, protecting, deleting or closing. Create instantiates the prefab and then calls
 * SetInfo. Awake, which runs first, reads the protection limit and builds keyboard focus. Clicks
 * are blocked by m_isClickUpdate until a dialog answers, OnEnable runs on reactivation, or the
 * window is destroyed. The caller learns the outcome through m_Result as Back, InfoUpdate, Update
 * or Close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class FriendMailWindow : UiPanelControl
{
	/// <summary>
	/// Friend and Guild show received mail with a "from" label and a protection button. The two
	/// transmission modes show the to/from box with a "to" label, a title suffix and no protection
	/// button.
	/// </summary>
	public enum MailMode
	{
		Friend,
		Transmission,
		Guild,
		GuildTransmission
	}

	[SerializeField]
	protected UILabel		m_TitleLabel = null;
	[SerializeField]
	protected UILabel		m_ReplyButtonLabel = null;
	[SerializeField]
	protected UILabel		m_ProtectionButtonLabel = null;
	[SerializeField]
	protected UILabel		m_DeleteButtontLabel = null;
	[SerializeField]
	protected UILabel		m_CloseButtonLabel = null;
	[SerializeField]
	protected UILabel		m_AddressTextLabel = null;
	[SerializeField]
	protected UILabel		m_SubjectTextLabel = null;
	[SerializeField]
	protected GameObject	m_AddressButton = null;
	[SerializeField]
	protected UILabel		m_SubjectLabel = null;
	[SerializeField]
	protected GameObject	m_ReplyButtonObj = null;
	[SerializeField]
	protected GameObject	m_DeleteButtontObj = null;
	[SerializeField]
	protected UISprite		m_DeleteButtontBack = null;
	[SerializeField]
	protected GameObject	m_ProtectionButtonObj = null;
	[SerializeField]
	protected ItemDescPanel m_DescPanel = null;

	/// <summary>
	/// Fallback limit that Awake replaces from const data when the entry exists. ProtectTask
	/// refuses to protect once m_ProtectingCount reaches it, e.g. count 30 with max 30 is refused.
	/// </summary>
	private int				m_ProtectMax = 30;		// 保護件数上限.

	protected MailInfo					m_MailInfo;
	protected Action<MailMenuWindow.Result>	m_Result;
	/// <summary>
	/// Supplied by the caller and never changed here. A successful protection closes the window, so
	/// the stale count is not reused.
	/// </summary>
	private int				m_ProtectingCount;
	/// <summary>
	/// Set when SetInfo sends the read notice, so that Close reports InfoUpdate instead of Back and
	/// the list can refresh.
	/// </summary>
	protected bool			m_UnreadFlag = false;
	/// <summary>
	/// Re-entry guard for OnChildClick. While true, every further button click is ignored.
	/// </summary>
	protected bool			m_isClickUpdate = false;

	//オフボタンの色
	private readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, 255);
	protected UIFocusableComponent m_FocusCom;
	private FriendMailWindow.MailMode m_MailMode;

	/// <summary>
	/// The prefab is created under the UI root, which runs Awake before SetInfo, so focus is built
	/// before the mail contents are filled in.
	/// </summary>
	public static FriendMailWindow Create(Action<MailMenuWindow.Result> res,MailInfo info,MailMode mode,int protectingCount )
	{
		GameObject dwindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH,GameConstants.WINDOW_FRIENDMAIL_PATH);
		FriendMailWindow window = dwindow.GetComponent<FriendMailWindow>();
		window.SetInfo(res, info,mode,protectingCount);
		return window;
	}

	protected override void Awake()
	{
		base.Awake();
		// The value is parsed with int.Parse, so a non-numeric entry throws a FormatException
		// instead of keeping the default of 30.
		var constElem = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.MAIL_PROTECT_MAX);
		if (constElem != null)
		{
			m_ProtectMax = int.Parse(constElem.value[0]);
		}

		this.transform.SetLocalPosZ(0f);
		SetFocus();
	}

	/// <summary>
	/// Called last in both exits of SetInfo, so the texts here win over any set earlier, including
	/// the title.
	/// </summary>
	private void SetText()
	{
		// 封筒/特別ボックスの返信ボタン文字.
		if (m_MailInfo.is_conserve || m_MailInfo.is_failed)
			m_ReplyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_RESEND);
		else
			m_ReplyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_REPLY_TITLE);

		if (m_MailInfo.protected_flg)
			m_ProtectionButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_PROTECT_CANCEL);
		else
			m_ProtectionButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_PROTECT_REGIST);
		m_DeleteButtontLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_DELETE);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_CLOSE);
		m_SubjectTextLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_SUBJECT);

		//郵便 or ギルドメールのタイトル
		if (m_MailMode == MailMode.Friend || m_MailMode == MailMode.Transmission)
			m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_TITLE_FRIEND);
		else
			m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_TITLE_GUILD);

		// In the transmission modes the title is built by appending a suffix to the base title.
		// For example, a Transmission mail with is_conserve reads MAIL_TITLE_FRIEND followed by
		// MAIL_CONSERV.
		if (m_MailMode == MailMode.Friend || m_MailMode == MailMode.Guild)
		{
			m_AddressTextLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_FROM);
		}
		else
		{
			// 送信/送受信BOX
			m_AddressTextLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_TO);
			if(m_MailInfo.is_conserve || m_MailInfo.is_failed)
			{
				m_TitleLabel.text += StringTable.GetStringTable(StringTable.TableData.MAIL_CONSERV);
			}
			else
			{
				m_TitleLabel.text += StringTable.GetStringTable(StringTable.TableData.MAIL_TITLE_CONVERSE);
			}
		}
	}

	/// <summary>
	/// Stores the callback, mail, mode and count first, because SetText and the click handlers read
	/// these fields later.
	/// </summary>
	protected virtual void SetInfo(Action<MailMenuWindow.Result> res, MailInfo info ,MailMode mode,int protectingCount)
	{
		this.transform.SetLocalPosZ(0f);

		m_ProtectingCount = protectingCount;
		m_Result = res;
		m_MailInfo = info;
		m_MailMode = mode;
		
		// プレイヤー名をセット.
		if(!String.IsNullOrEmpty(m_MailInfo.player_name))
		{
			// Writes the sender name into a label found by name under the address button.
			m_AddressButton.transform.Find(Module.gwp<string>(129811504u)).GetComponent<UILabel>().text = m_MailInfo.player_name;
		}
		else
		{
			// With no player name the whole address row is removed. Destroy takes effect at the
			// end of the frame.
			Destroy(m_AddressButton);
		}

		// サブジェクトをセット.
		m_SubjectLabel.text = m_MailInfo.title;

		// メッセージをセット.
		m_DescPanel.DescText = m_MailInfo.messsage;

		// 添付物の詳細テキストをセット.
		ItemDescPanel desc = m_DescPanel;
		// Collects the attachment and date lines. They are appended after the message body only if
		// at least one was produced.
		string descText = string.Empty;

		// Official mail lists the item with its count, and only when both item number and count
		// are above zero. Other mail lists just the item name, and only when the count is zero or
		// less.
		if (m_MailInfo.group == MailGroup.OFFICIAL)
		{
			// 添付アイテムと個数.
			if (info.src_append_item_no > 0 && info.appended_item_count > 0)
			{
				ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(info.src_append_item_no);
				descText = descText + Module.gwl<string>(2839202155u)
					+ string.Format(Module.gwl<string>(1323298365u), StringTable.GetStringTable(StringTable.TableData.MAIL_GAIN_TEXT), item.jpName, info.appended_item_count)
					+ Module.gwo<string>(1283031023u);
			}
		}
		// 添付アイテム.
		else if (info.src_append_item_no > 0 && info.appended_item_count <= 0)
		{
			ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(info.src_append_item_no);
			descText = descText + "\n" + string.Format(StringTable.GetStringTable(StringTable.TableData.MAIL_APPEND_TEXT), item.jpName) + "\n";
		}

		// 送信日時.
		if (info.create_time.Ticks > 0)
		{
			// A default DateTime has Ticks 0, so mail without a creation time gets no date line.
			descText = descText + "\n" + StringTable.GetStringTable(StringTable.TableData.MAIL_SENDER) +
				"\n" + info.create_time.ToString(Module.gwn<string>(280435681u)) + "\n";
		}

		if (descText != string.Empty)
		{
			// The extra lines are separated from the message by one blank line break.
			desc.DescText = desc.DescText + "\n" + descText;
		}

		// 送信/送受信BOX
		if (m_MailMode != MailMode.Friend && m_MailMode != MailMode.Guild)
		{
			m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_TITLE_TRANSMISSION);
			// Sent and exchange mails cannot be protected, so the button is hidden before either
			// exit below.
			m_ProtectionButtonObj.SetActive(false);

			// Conserved mail returns here. It therefore skips the protected-state greying and the
			// read notice.
			if (m_MailInfo.is_conserve)
			{
				SetText();
				return;
			}

			// 失敗通知.
			if (m_MailInfo.is_failed)
				m_ReplyButtonObj.SetActive(false);
		}

		// ----保護済みかどうか.
		if (m_MailInfo.protected_flg)
		{
			// A protected mail cannot be deleted. Disabling the collider stops clicks, and the
			// grey colour only shows that state.
			m_DeleteButtontObj.GetComponent<Collider>().enabled = false; // 保護中なら無効化.
			m_DeleteButtontLabel.color = OFF_BUTTON_COLOR;
			m_DeleteButtontBack.color = OFF_BUTTON_COLOR;

			m_ProtectionButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_PROTECT_CANCEL);
		}

		// ----既読かどうか.
		if (!m_MailInfo.is_already_read)
		{
			// Marks that a read notice went out, so closing reports InfoUpdate.
			m_UnreadFlag = true;
			//既読通知.
			CommonApi.MailGainItemStart(m_UnreadCallBacl, m_MailInfo.group, m_MailInfo.mail_no, null, true);
		}

		SetText();
	}

	// メールの既読を送信
	private static void m_UnreadCallBacl(ServerApiResult dst)
	{
	}

	// プロフィールを見る
	protected IEnumerator ProfileExec()
	{
		// The profile callback fills this local through the closure. It is then handed to the
		// detail window after the request has been awaited.
		BlackListSearchWindow.OPCInfo player = default(BlackListSearchWindow.OPCInfo);
		yield return CommonApi.GetCharacterProfileStart( prof =>
		{
			player.name = m_MailInfo.player_name;
			player.playerNo = m_MailInfo.player_no;
			player.level = prof.level;
			player.jobNo = prof.job_no;
		}, m_MailInfo.player_no);

		string reportMessage = m_MailInfo.messsage;
		// An empty message is replaced by a fixed fallback text so the report always has a body.
		if( string.IsNullOrEmpty(m_MailInfo.messsage) )
		{
			reportMessage = Module.gwm<string>(3966563203u);
		}

		BlackListDetailWindow windowCtrl = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwp<string>(2333155892u)).GetComponent<BlackListDetailWindow>();

		// The first delegate opens the report screen from a Resources prefab. The second one
		// restores this window, unlocks clicks and destroys the detail window.
		StartCoroutine(windowCtrl.Init(delegate (GameObject _window)
		{
			GameObject window_ = GameObject.Instantiate(Resources.Load(Module.gwn<string>(3792870817u))) as GameObject;
			window_.GetComponent<BlackListManager>().OpenReport(m_MailInfo.player_no, reportMessage, m_MailInfo.player_name,_window);
		},
		delegate (GameObject _window)
		{
			gameObject.SetActive(true);
			m_isClickUpdate = false;
			GameObject.Destroy(_window);
		}));

		// This window stays hidden while the detail window is open, and the second delegate above
		// shows it again.
		gameObject.SetActive(false);
		windowCtrl.Player = player;
	}

	// メールの返信
	protected IEnumerator ReplyExec()
	{
		// Hiding the window keeps m_isClickUpdate set. When a compose window later reactivates it,
		// OnEnable unlocks clicks again.
		CommonUtilBase.SetActiveRecursively(gameObject, false);

		// Friend mail, and conserved mail in the friend to/from box, open the friend compose flow.
		if (m_MailMode == MailMode.Friend || (m_MailMode == MailMode.Transmission && m_MailInfo.is_conserve))
		{
			// Close is passed on to the caller and this window ends. Any other result re-shows it,
			// and the protection button is hidden again for conserved mail because recursive
			// activation would bring it back.
			Action<MailMenuWindow.Result> action = (MailMenuWindow.Result res) => 
				{
					if(res == MailMenuWindow.Result.Close)
					{
						m_Result(MailMenuWindow.Result.Close);
						Destroy(gameObject);
					}
					else
					{
						CommonUtilBase.SetActiveRecursively(gameObject, true);
						if (m_MailInfo.is_conserve)
							m_ProtectionButtonObj.SetActive(false);
					}
				};

			// Attachment mail is handed whole to MailMakeWindow. Otherwise MailMakeWindow2 is
			// prefilled with the friend address type, title and message.
			if (m_MailInfo.isConverseAttachmentMail)
			{
				MailMakeWindow.Create(action, m_MailInfo);
			}
			else
			{
				MailMakeWindow2 m_makeWindow = MailMakeWindow2.Create (action);
				m_makeWindow.address_pull_down_selection = StringTable.GetStringTable(StringTable.TableData.MAIL_SUBTITLE_FRIEND);
				m_makeWindow.subject_input_text = m_MailInfo.title;
				m_makeWindow.message_input_text = m_MailInfo.messsage;
			}
		}
		//送受信BOXの場合、ギルドメールの新規作成に直す処理.
		else if (m_MailMode == MailMode.GuildTransmission && m_MailInfo.is_conserve)
		{
			MailMakeWindow2 m_makeWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, MailMakeWindow2.kResourcePath).GetComponent<MailMakeWindow2>();
			m_makeWindow.call_back = (MailMenuWindow.Result result) =>
				{
					if(result == MailMenuWindow.Result.Close)
					{
						m_Result(MailMenuWindow.Result.Close);
						Destroy(gameObject);
					}
					else
					{
						CommonUtilBase.SetActiveRecursively(gameObject, true);
						if (m_MailInfo.is_conserve)
							m_ProtectionButtonObj.SetActive(false);
					}
				};
			m_makeWindow.address_pull_down_selection = StringTable.GetStringTable(StringTable.TableData.MAIL_SUBTITLE_GUILD);
			m_makeWindow.subject_input_text = m_MailInfo.title;
			m_makeWindow.message_input_text = m_MailInfo.messsage;
			m_makeWindow.is_failed = m_MailInfo.is_failed;
			m_makeWindow.mail_no = (int)m_MailInfo.mail_no;
		}
		else if (m_MailMode == MailMode.Guild)
		{
			// A guild reply quotes the original message through ReplyTextSetting instead of
			// copying it verbatim.
			MailMakeWindow2 m_makeWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, MailMakeWindow2.kResourcePath).GetComponent<MailMakeWindow2>();
			m_makeWindow.call_back = (MailMenuWindow.Result result) =>
				{
					if(result == MailMenuWindow.Result.Close)
					{
						m_Result(MailMenuWindow.Result.Close);
						Destroy(gameObject);
					}
					else
					{
						CommonUtilBase.SetActiveRecursively(gameObject, true);
					}
				};
			m_makeWindow.address_pull_down_selection = StringTable.GetStringTable(StringTable.TableData.MAIL_SUBTITLE_GUILD);
			m_makeWindow.subject_input_text = m_MailInfo.title;
			m_makeWindow.message_input_text = MailMakeWindow.ReplyTextSetting(m_MailInfo.messsage);
		}
		else
		{
			// The remaining cases are non-conserved mail in either to/from box. They open
			// MailMakeWindow with the message and an empty second text.
			MailMakeWindow.Create((MailMenuWindow.Result res) =>
				{
					if(res == MailMenuWindow.Result.Close)
					{
						m_Result(MailMenuWindow.Result.Close);
						Destroy(gameObject);
					}
					else
					{
						CommonUtilBase.SetActiveRecursively(gameObject, true);
					}
				}, m_MailInfo.messsage, string.Empty);
		}

		yield break;
	}

	// メールの保護
	protected IEnumerator ProtectExec()
	{
		// The dialog title and question follow the current state, and "yes" requests the opposite
		// state. Either answer unlocks clicks.
		if (!m_MailInfo.protected_flg)
		{
			YesNoExec.Create((res) => 
				{
					m_isClickUpdate = false;
					if(res) StartCoroutine(ProtectTask(true));
				},StringTable.GetStringTable(StringTable.TableData.MAIL_PROTECT_REGIST),
				StringTable.GetStringTable(StringTable.TableData.MAIL_PROTECT_REGIST_QUESTION));
		}
		else
		{
			YesNoExec.Create((res) => 
				{
					m_isClickUpdate = false;
					if(res) StartCoroutine(ProtectTask(false));
				},StringTable.GetStringTable(StringTable.TableData.MAIL_PROTECT_CANCEL),
				StringTable.GetStringTable(StringTable.TableData.MAIL_PROTECT_CANCEL_QUESTION));
		}

		yield break;
	}

	/// <summary>
	/// Shows the connect dialog first, so every exit path must remove it before opening any other
	/// window.
	/// </summary>
	private IEnumerator ProtectTask(bool protect)
	{
		string massage = string.Empty;
		string title = string.Empty;

		// 通信開始.
		CommonUtilBase.CreateConnectDialog();

		ServerApiResult s_res = ServerApiResult.ERROR;
		if (protect)
		{
			// 保護件数が超えたら登録出来ない.
			if (m_ProtectingCount >= m_ProtectMax)
			{
				// At the limit, no request is sent. The window is hidden behind the error dialog
				// and shown again after OK, and the caller is not notified.
				CommonUtilBase.DeleteConnectDialog();
				CommonUtilBase.SetActiveRecursively(gameObject, false);
				OkWindowExec.Create((res) =>
					{
						CommonUtilBase.SetActiveRecursively(gameObject, true);
					}, StringTable.GetStringTable(StringTable.TableData.MAIL_PROTECT_REGIST_ERROR),
					StringTable.GetStringTable(StringTable.TableData.MAIL_PROTECT_LIMIT_OVER));

				yield break;
			}

			// s_res starts as ERROR, so if the callback never sets OK the request counts as
			// failed.
			yield return CommonApi.MailGainItemStart((ServerApiResult res) =>
				{
					s_res = res;
				}, m_MailInfo.group, m_MailInfo.mail_no, true, null);

			if (s_res == ServerApiResult.OK)
			{
				massage = StringTable.GetStringTable(StringTable.TableData.MAIL_PROTECT_REGIST_RESULT);
				title = StringTable.GetStringTable(StringTable.TableData.MAIL_PROTECT_REGIST_SUCCESS);
			}
			else
			{
				massage = StringTable.GetStringTable(StringTable.TableData.MAIL_PROTECT_REGIST_ERROR);
				title = StringTable.GetStringTable(StringTable.TableData.MAIL_PROTECT_REGIST_FAILED);
			}
		}
		else
		{
			yield return CommonApi.MailGainItemStart((ServerApiResult res) =>
				{
					s_res = res;
				}, m_MailInfo.group, m_MailInfo.mail_no, false, null);

			if (s_res == ServerApiResult.OK)
			{
				massage = StringTable.GetStringTable(StringTable.TableData.MAIL_PROTECT_CANCEL);
				title = StringTable.GetStringTable(StringTable.TableData.MAIL_PROTECT_CANCEL_SUCCESS);
			}
			else
			{
				massage = StringTable.GetStringTable(StringTable.TableData.MAIL_PROTECT_CANCEL_ERROR);
				title = StringTable.GetStringTable(StringTable.TableData.MAIL_PROTECT_CANCEL_FAILED);
			}
		}

		// 通信終了.
		CommonUtilBase.DeleteConnectDialog();
		// The window is hidden while the result dialog is shown.
		CommonUtilBase.SetActiveRecursively(gameObject, false);

		OkWindowExec.Create((res) => 
			{
				// InfoUpdate is sent after OK whether the request succeeded or failed, and the
				// window ends in both cases.
				m_Result.Invoke(MailMenuWindow.Result.InfoUpdate);
				Destroy(gameObject);
			},massage, title);
	}

	// メールの削除
	protected IEnumerator DeleteExec()
	{
		// "Yes" starts DeleteTask, and either answer unlocks clicks.
		YesNoExec.Create((res) => 
			{
				m_isClickUpdate = false;
				if(res) StartCoroutine(DeleteTask());
			},StringTable.GetStringTable(StringTable.TableData.COMMON_DELETE),
			StringTable.GetStringTable(StringTable.TableData.MAIL_DELETE__QUESTION));

		yield break;
	}

	private IEnumerator DeleteTask()
	{
		CommonUtilBase.CreateConnectDialog();

		// Failed and conserved mails are removed locally through MailMenuWindow without a server
		// request. is_failed is checked first, so a mail with both flags is deleted as Failed.
		if (m_MailInfo.is_failed)
		{
			CommonUtilBase.DeleteConnectDialog();
			CommonUtilBase.SetActiveRecursively(gameObject, false);
			MailMenuWindow.DeleteConserveMail(MailMenuWindow.ConserveType.Failed, (int)m_MailInfo.mail_no);

			string massage = StringTable.GetStringTable(StringTable.TableData.MAIL_DELETE);
			string title = StringTable.GetStringTable(StringTable.TableData.MAIL_DELETE_SUCCESS_GIF);
			OkWindowExec.Create((res) => 
			{
				m_Result.Invoke(MailMenuWindow.Result.Update);
				Destroy(gameObject);
			}, massage, title);
		}
		else if (m_MailInfo.is_conserve)
		{
			CommonUtilBase.DeleteConnectDialog();
			CommonUtilBase.SetActiveRecursively(gameObject, false);
			MailMenuWindow.DeleteConserveMail(MailMenuWindow.ConserveType.Conserve, (int)m_MailInfo.mail_no);

			string massage = StringTable.GetStringTable(StringTable.TableData.MAIL_DELETE);
			string title = StringTable.GetStringTable(StringTable.TableData.MAIL_DELETE_SUCCESS_GIF);
			OkWindowExec.Create((res) => 
				{
					m_Result.Invoke(MailMenuWindow.Result.Update);
					Destroy(gameObject);
				},massage, title);
		}
		else
		{
			// Starts as ERROR so that a missing callback is treated as a failed delete.
			ServerApiResult s_res = ServerApiResult.ERROR;
			// 削除API送信.
			yield return CommonApi.MailDeleteStart( (ServerApiResult res) =>
				{
					s_res = res;
				},m_MailInfo.group, m_MailInfo.mail_no);

			// 通信終了.
			CommonUtilBase.DeleteConnectDialog();
			CommonUtilBase.SetActiveRecursively(gameObject, false);

			if (s_res != ServerApiResult.OK)
			{
				// On failure the window is shown again and the caller is not notified.
				OkWindowExec.Create((res) =>
					{
						CommonUtilBase.SetActiveRecursively(gameObject, true);
					}, StringTable.GetStringTable(StringTable.TableData.MAIL_DELETE_ERROR),
					StringTable.GetStringTable(StringTable.TableData.MAIL_DELETE_FAILED));
			}
			else
			{
				string massage = StringTable.GetStringTable(StringTable.TableData.MAIL_DELETE);
				string title = StringTable.GetStringTable(StringTable.TableData.MAIL_DELETE_SUCCESS_GIF);
				OkWindowExec.Create((res) =>
					{
						// Update, not InfoUpdate, tells the caller that the mail is gone from the
						// list.
						m_Result.Invoke(MailMenuWindow.Result.Update);
						Destroy(gameObject);
					}, massage, title);
			}
		}

		yield return null;
	}

	/// <summary>
	/// Gives the delete button the same disabled look and behaviour that SetInfo applies to
	/// protected mail.
	/// </summary>
	protected void DeleteButtonOffMode()
	{
		m_DeleteButtontObj.GetComponent<Collider>().enabled = false;
		m_DeleteButtontLabel.color = OFF_BUTTON_COLOR;
		m_DeleteButtontBack.color = OFF_BUTTON_COLOR;
	}

	/// <summary>
	/// Used by both the close button and the back key. The mail is sent only once, because the
	/// window is destroyed right after the callback.
	/// </summary>
	protected IEnumerator Close()
	{
		// 既読処理が入った場合.
		if (m_UnreadFlag)
			m_Result.Invoke(MailMenuWindow.Result.InfoUpdate);
		else
			m_Result.Invoke(MailMenuWindow.Result.Back);

		// 終了.
		Destroy(gameObject);

		yield break;
	}

	public override void OnChildClick(GameObject component)
	{
		// Only one click task runs at a time, and the task or its dialogs clear the flag.
		if (m_isClickUpdate) return;
		m_isClickUpdate = true;

		StartCoroutine(OnClickTask(component));
	}

	protected virtual IEnumerator OnClickTask(GameObject component)
	{
		string componentName = component.name;

		// Dispatches on the clicked object's name. Any name not matched clears the guard at once,
		// so stray clicks do not lock the window.
		if (componentName == Module.gwp<string>(2522004028u))
			yield return ProfileExec();
		else if (componentName == Module.gwl<string>(665388223u))
			yield return ReplyExec();
		else if (componentName == Module.gwl<string>(2694062819u))
			yield return ProtectExec();
		else if (componentName == Module.gwm<string>(583107944u))
			yield return DeleteExec();
		else if (componentName == Module.gwn<string>(1212199091u))
			yield return Close();
		else
			m_isClickUpdate = false;
	}

	private void OnEnable()
	{
		// Runs when a hidden window is reactivated and unlocks clicks for the flows that never
		// clear the flag themselves.
		m_isClickUpdate = false;
	}

	public override void OnBackKey()
	{
		// While an overlay panel is open, the back key belongs to it.
		if (OverlayUiPanelControl.isExist)
			return;
		StartCoroutine( Close() );
	}

	protected void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.VerticalList, this.gameObject);
		// The cancel key moves the selection to the close button, which is the parent of its
		// label, instead of closing the window at once.
		m_FocusCom.onCancelKeyAction = () => m_FocusCom.SelectObject(m_CloseButtonLabel.transform.parent.gameObject, false);
	}

	protected virtual List<GameObject> GetFocusObjList()
	{
		// List order sets vertical navigation: address, description items, reply, protect, delete,
		// close.
		List<GameObject> target = new List<GameObject>();
		target.Add(m_AddressButton);
		target.AddRange(m_DescPanel.GetFocusObjList());
		target.Add(m_ReplyButtonObj);
		target.Add(m_ProtectionButtonObj);
        target.Add(m_DeleteButtontObj);
        target.Add(m_CloseButtonLabel.transform.parent.gameObject);
		return target;
	}
}
