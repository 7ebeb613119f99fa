/*
 * Shows a prompt for answering another player's party invitation or friend application, and
 * reports the outcome through a result callback. Create picks the window (the party kind goes
 * through PartyPromptWithMemberWindow), then Setup stores the player number, name and kind that
 * the later handlers read, and fills the labels. Each button press or back key first runs a
 * coroutine that fetches the sender's profile. If that character appears deleted, an OK window
 * says so and the prompt closes with Cancel. Otherwise a yes or no answer is sent to the server,
 * an optional result dialog is shown, and Cancel is reported before the panel is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendPromptExec : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;
	[SerializeField]
	private UILabel m_Label;
	[SerializeField]
	private UILabel m_MessageLabel;
	[SerializeField]
	private UILabel m_ProfileButtonLabel;
	[SerializeField]
	private UILabel m_YesButtonLabel;
	[SerializeField]
	private UILabel m_NoButtonLabel;
	[SerializeField]
	private UILabel m_ReserveButtonLabel;
	[SerializeField]
	private UILabel m_MessageTextLabel;

	/// <summary>
	/// These three fields are set only in Setup and are read by the click, back-key and answer
	/// coroutines.
	/// </summary>
	private int m_PlayerNo;
	private string m_Name;
	private ApplyCheckExec.BarKind m_Kind;

	/// <summary>
	/// Each button is the parent object of its label, the same objects GetFocusObjList puts in the
	/// focus order.
	/// </summary>
	protected GameObject yes_button
	{
		get
		{
			return m_YesButtonLabel.transform.parent.gameObject;
		}
	}
	protected GameObject no_button
	{
		get
		{
			return m_NoButtonLabel.transform.parent.gameObject;
		}
	}
	protected GameObject reserve_button
	{
		get
		{
			return m_ReserveButtonLabel.transform.parent.gameObject;
		}
	}

	/// <summary>
	/// This callback is invoked before each path that destroys the panel; the profile path hides
	/// the panel and does not call it.
	/// </summary>
	System.Action<GameConstants.WindowResult> m_Result;
	/// <summary>
	/// SetFocus destroys this focus controller before building a new one, so at most one is owned
	/// by the panel.
	/// </summary>
	UIFocusableComponent m_FocusCom;

	/// <summary>
	/// Both branches end in Setup on the returned instance, so the fields and labels are filled
	/// before the caller gets it.
	/// </summary>
	static public new FriendPromptExec Create(System.Action<GameConstants.WindowResult> res, int in_plNo, string in_name, string in_message, ApplyCheckExec.BarKind in_kind, long party_no)
	{
		FriendPromptExec p = null;

		if (in_kind != ApplyCheckExec.BarKind.Party)
		{
			p = CommonApiBase.CreateUi("Prefab/UI", "OverlayWindowFriendApplyPrompt").GetComponent<FriendPromptExec>();
		}
		else
		{
			p = PartyPromptWithMemberWindow.Create(res, in_plNo, in_name, in_message, in_kind, party_no);
		}
		p.Setup(res, in_plNo, in_name, in_message, in_kind);

		return p;
	}


	protected override void Awake()
	{
		base.Awake();

		// These fixed texts are set at wake-up, before Setup runs. The profile label is
		// null-checked because not every prefab may have one.
		m_MessageTextLabel.text = StringTable.GetStringTable((StringTable.TableData)427) + " :";
		m_YesButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)444);
		m_NoButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)445);
		m_ReserveButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)432);
		if (m_ProfileButtonLabel != null)
		{
			m_ProfileButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)1312);
		}
		SetFocus();
	}

	protected void Setup(System.Action<GameConstants.WindowResult> res, int in_plNo, string in_name, string in_message, ApplyCheckExec.BarKind in_kind)
	{
		m_Result = res;
		m_PlayerNo = in_plNo;
		m_Name = in_name;
		m_Kind = in_kind;

		// Only the Party and Friend kinds set the title and body; the message label below is set
		// for every kind.
		if (in_kind == ApplyCheckExec.BarKind.Party)
		{
			m_TitleLabel.text = StringTable.GetStringTable((StringTable.TableData)994);
			m_Label.text = string.Format(StringTable.GetStringTable((StringTable.TableData)996), m_Name) +"\n"
				+ StringTable.GetStringTable((StringTable.TableData)997);
		}
		else if (in_kind == ApplyCheckExec.BarKind.Friend)
		{
			m_TitleLabel.text = StringTable.GetStringTable((StringTable.TableData)995);
			m_Label.text = string.Format(StringTable.GetStringTable((StringTable.TableData)998), m_Name)+""
				+ StringTable.GetStringTable((StringTable.TableData)999);
		}
		// The sender's message goes through the word filter first, then through
		// ReplaceInvalidChars, before it is shown.
		m_MessageLabel.text = CommonUtilBase.ReplaceInvalidChars(GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(in_message));
	}

	/// <summary>
	/// The connect dialog stays up while the profile request runs. The callback receives true when
	/// the profile's job_no is zero or less, which is treated as a deleted character.
	/// </summary>
	IEnumerator CharDeleteCheck(System.Action<bool> IsDelete)
	{
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.GetCharacterProfileStart(prof =>
		{
			IsDelete(prof.job_no <= 0);
		}, m_PlayerNo);
		CommonUtilBase.DeleteConnectDialog();
	}
	public override void OnChildClick(GameObject component)
	{
		// Click handling runs as a coroutine because the deletion check has to wait for the
		// server.
		StartCoroutine(OnClickTask(component));
	}
	IEnumerator OnClickTask(GameObject component)
	{
		bool isDel = false;
		// The flag is captured through a lambda, since a nested coroutine cannot return a value.
		yield return CharDeleteCheck(del => { isDel = del; });
		if (isDel == true)
		{
			OkWindowExec.Create(res =>
			{
				m_Result(GameConstants.WindowResult.Cancel);
				DestroyImmediate(gameObject);
			}
			, StringTable.GetStringTable((StringTable.TableData)1000),
			StringTable.GetStringTable((StringTable.TableData)1001)
			);
		}
		else
		{
			// The action is chosen by the clicked object's name; any other name does nothing.
			string com_name = component.name;
			if (com_name == "BtnYes")
			{
				yield return PromptExec(true);
			}
			else if (com_name == "BtnNo")
			{
				yield return PromptExec(false);
			}
			else if (com_name == "BtnReserve")
			{
				// Reserve reports No and closes without sending any answer to the server.
				m_Result(GameConstants.WindowResult.No);
				DestroyImmediate(gameObject);
			}
			else if (com_name == "BtnProfile")
			{
				// The panel is hidden while the profile window is open and reactivated by its
				// callback; no result is reported on this path.
				this.gameObject.SetActive(false);
				FriendProfileExec.Create(res =>
				{
					this.gameObject.SetActive(true);
				}, m_PlayerNo);
			}
		}
	}

	public override void OnBackKey()
	{
		// While OverlayUiPanelControl.isExist is true, the back key is ignored.
		if (OverlayUiPanelControl.isExist == true)
		{
			return;
		}

		StartCoroutine(OnBackKeyTask());
	}


	IEnumerator OnBackKeyTask()
	{
		bool isDel = false;
		yield return CharDeleteCheck(del => { isDel = del; });
		if (isDel == true)
		{
			OkWindowExec.Create(res =>
			{
				m_Result(GameConstants.WindowResult.Cancel);
				DestroyImmediate(gameObject);
			}
			, StringTable.GetStringTable((StringTable.TableData)1000),
			StringTable.GetStringTable((StringTable.TableData)1001)
			);
		}
		else
		{
			// Without a deletion, the back key acts like Reserve: it reports No and makes no
			// server call.
			m_Result(GameConstants.WindowResult.No);
			DestroyImmediate(gameObject);
		}
	}
	/// <summary>
	/// YesOrNo is the answer to send. NonFlag marks a sender who is already a party member or
	/// friend, and then no answer is sent. An empty title or message means no dialog is shown.
	/// </summary>
	IEnumerator PromptExec(bool YesOrNo)
	{
		ServerApiResult result = ServerApiResult.NG;
		bool NonFlag = false;
		string panelName = string.Empty;
		string panelMessage = string.Empty;

		if (m_Kind == ApplyCheckExec.BarKind.Party)
		{
			bool t_Answer = YesOrNo;
			// If the sender is already a party member, the server call is skipped and a message
			// containing m_Name is shown.
			NonFlag = PartyManager.inst.IsPartyMember(m_PlayerNo);
			if (NonFlag == false)
			{
				// 返事をする
				yield return CommonApi.AnswerPartyInviteStart(res => { result = res; }, m_PlayerNo, t_Answer);
				if (result == ServerApiResult.NG)
				{
					panelName = StringTable.GetStringTable((StringTable.TableData)1004);
					panelMessage = StringTable.GetStringTable((StringTable.TableData)1005);
				}
				else if (result == ServerApiResult.OK)
				{
					if (t_Answer == false)
					{
						panelName = StringTable.GetStringTable((StringTable.TableData)994);
						panelMessage = StringTable.GetStringTable((StringTable.TableData)1003);
					}
					else
					{
						panelName = StringTable.GetStringTable((StringTable.TableData)994);
						panelMessage = StringTable.GetStringTable((StringTable.TableData)1002);
						// After an accepted invite, local party state is reset before fresh party
						// info is requested.
						PartyManager.inst.PartyReset();
						PartyManager.inst.GetPartyInfoExec(); // パーティステータスを更新
					}
				}
				else if (result == ServerApiResult.NG_ALREADY_JOIN)
				{
					panelName = StringTable.GetStringTable((StringTable.TableData)567);
					// leaderInfo is nullable. When it has a value, the message includes the
					// current leader's name; otherwise a fixed text is used.
					if (PartyManager.inst.leaderInfo != null)
					{
						panelMessage = string.Format(StringTable.GetStringTable((StringTable.TableData)1008), PartyManager.inst.leaderInfo.Value.name);
					}
					else
					{
						panelMessage = StringTable.GetStringTable((StringTable.TableData)568);
					}
				}
				else
				{
					panelName = StringTable.GetStringTable((StringTable.TableData)1006);
					panelMessage = StringTable.GetStringTable((StringTable.TableData)1007);
				}
			}
			else
			{
				panelName = StringTable.GetStringTable((StringTable.TableData)994);
				panelMessage = string.Format(StringTable.GetStringTable((StringTable.TableData)1008), m_Name);
			}
		}
		else if (m_Kind == ApplyCheckExec.BarKind.Friend)
		{
			int friendNum = 0;
			// The callback counts the friends and sets NonFlag if the sender's character number is
			// already in the list.
			yield return CommonApi.ListingFriend(infos =>
			{
				friendNum = infos.Length;
				foreach (var info in infos)
				{
					if (info.inCharaNo == m_PlayerNo)
					{
						NonFlag = true;
						break;
					}
				}
			}
			, false);

			if (NonFlag == false)
			{
				// 遊び相手登録人数チェック
				if (friendNum >= FriendManager.FRIEND_MEMBER_MAX && YesOrNo == true)
				{
					// When the list is full and the answer is yes, a refusal is sent instead. For
					// example, if friendNum equals FRIEND_MEMBER_MAX, false goes to the server and
					// the full-list dialog follows; this result is not checked.
					yield return CommonApi.AnswerApplicationFriend(res => { result = res; }, m_PlayerNo, false);
					panelName = StringTable.GetStringTable((StringTable.TableData)995);
					panelMessage = StringTable.GetStringTable((StringTable.TableData)1009);
				}
				else
				{
					// 返事をする
					yield return CommonApi.AnswerApplicationFriend(res => { result = res; }, m_PlayerNo, YesOrNo);
					// An OK with yes posts a system chat line and updates the minimap. An OK with
					// no leaves both strings empty, so the panel closes without a dialog.
					if (result == ServerApiResult.OK)
					{
						if (YesOrNo == true)
						{
							// 申請成功
							Chat.AddMessage("", string.Format(StringTable.GetStringTable((StringTable.TableData)1010), m_Name), ChatType.SYSTEM);
							MiniMapWindow.inst.AddFriendNo(m_PlayerNo);
							MiniMapWindow.inst.CheckChangeOPCIcon();
						}
					}
					else if (result == ServerApiResult.NG_OTHER_FRIEND_EXCEEDED)
					{
						panelName = StringTable.GetStringTable((StringTable.TableData)1011);
						panelMessage = StringTable.GetStringTable((StringTable.TableData)1013);
					}
					else
					{
						panelName = StringTable.GetStringTable((StringTable.TableData)1011);
						panelMessage = StringTable.GetStringTable((StringTable.TableData)1007);
					}
				}
			}
			else
			{
				panelName = StringTable.GetStringTable((StringTable.TableData)995);
				panelMessage = string.Format(StringTable.GetStringTable((StringTable.TableData)1012), m_Name);
			}
		}

		// For example, an accepted friend application sets neither string, so the else branch
		// reports Cancel and destroys the panel at once.
		if ((string.Empty != panelName) &&
			(string.Empty != panelMessage))
		{
			// The panel is captured in a local so the OK window's callback destroys this prompt
			// after the dialog is dismissed.
			var panel = this.gameObject;
			// 確認ダイアログ
			OkWindowExec.Create(res =>
			{
				m_Result(GameConstants.WindowResult.Cancel);
				Destroy(panel);
			}
			, panelName, panelMessage);
		}else
		{
			m_Result(GameConstants.WindowResult.Cancel);
			Destroy(gameObject);
		}
	}

	protected void SetFocus()
	{
		if (m_FocusCom != null)
		{
			Destroy(m_FocusCom.gameObject);
		}
		// Focus moves vertically through the list from GetFocusObjList, attached to this panel.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.VERTICAL, this.gameObject);
	}

	/// <summary>
	/// The order is profile, yes, no, reserve. The method is virtual, so a subclass can change the
	/// focusable set.
	/// </summary>
	public virtual List<GameObject> GetFocusObjList()
	{
		List<GameObject> objList = new List<GameObject>();

		objList.Add(m_ProfileButtonLabel.transform.parent.gameObject);
		objList.Add(m_YesButtonLabel.transform.parent.gameObject);

		objList.Add(m_NoButtonLabel.transform.parent.gameObject);
		objList.Add(m_ReserveButtonLabel.transform.parent.gameObject);

		return objList;
	}
}
