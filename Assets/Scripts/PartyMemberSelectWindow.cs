/*
 * Shows a popup about one party member, loaded by Create from one of two prefabs, after which Init
 * stores the result callback and sets the button texts. The caller then calls SetInfo to give the
 * player number and name that the buttons act on. On WvW servers SetInfo greys out the friend and
 * room buttons; on other servers it starts a check that enables the room button when that player's
 * room capacity is above zero. Clicks go through OnClickTask, which picks the expel,
 * friend-request, room-entry or close handler by object name, and several of these end by invoking
 * the callback and destroying the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// パーティー メンバー選択ウィンドウ
/// </summary>
public class PartyMemberSelectWindow : UiPanelControl
{
	/// <summary>
	/// Chooses which prefab Create loads; only Leader also changes the reject button label in Init.
	/// </summary>
	public enum SelectKind
	{
		Leader,
		Member
	}

	/// <summary>メッセージ ウィンドウ タイトル </summary>
	[SerializeField] private UILabel TitleLabel;
	[SerializeField] private UILabel RejectButtonLabel;
	[SerializeField] private UILabel FriendApplyButtonLabel;
	[SerializeField] private UILabel CloseButtonLabel;
	[SerializeField] private UILabel MyRoomButtonLabel;
	[SerializeField] private UISprite MyRoomButtonSprite;
	[SerializeField] private UILabel IDLabel;

	/// <summary>
	/// Set by SetInfo and used as the target of the expel, friend request and room entry actions.
	/// </summary>
	private int tgt_playerNo;
	private string tgt_name;
	/// <summary>
	/// Receives true only after an expel request has been sent, and false on every other path that
	/// closes the window.
	/// </summary>
	private Action<bool> result;
	private GameObject CallObj;

	private UIFocusableComponent m_FocusCom;

	protected override void Awake()
	{
		base.Awake();

		SetFocus();

		MyRoomButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)5221);
		// The room button starts disabled and is only enabled later by MyRoomButtonCheck.
		ChangeMyRoomButtonColor(false);
	}

	public static PartyMemberSelectWindow Create(Action<bool> res, SelectKind kind)
	{
		PartyMemberSelectWindow ret = null;
		switch (kind)
		{
			case (SelectKind.Leader):
				ret = CommonApiBase.CreateUi(FLOW_STEP_ID.COMMON, "prefab/common/baseui/PartyLeaderSelectPopup.prefab")
					.GetComponent<PartyMemberSelectWindow>();
				break;
			default:
				ret = CommonApiBase.CreateUi(FLOW_STEP_ID.COMMON, "prefab/common/baseui/PartyMemberSelectPopup.prefab")
				.GetComponent<PartyMemberSelectWindow>();
				break;
		}
		// Init runs right after loading, so the callback and labels are in place before the caller
		// calls SetInfo.
		ret.Init(res, kind);
		return ret;
	}

	private void Init(Action<bool> res, SelectKind kind)
	{
		result = res;
		FriendApplyButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)418);
		CloseButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)578);
		var lpos = this.transform.localPosition;
		// Keeps x and y and sets local z to -20.
		transform.localPosition = new Vector3(lpos.x, lpos.y, -20);

		switch (kind)
		{
			case (SelectKind.Leader):
				RejectButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)577);
				break;
			default:
				break;
		}
	}

	public void SetInfo(int in_playerNo, string in_name, GameObject callObj)
	{
		tgt_playerNo = in_playerNo;
		string format = StringTable.TrimDoubleQuotes(StringTable.GetStringTable((StringTable.TableData)584));
		IDLabel.text = string.Format(format, tgt_playerNo);
		tgt_name = in_name;
		TitleLabel.text = tgt_name;

		CallObj = callObj;

		if (GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo))
		{
			// WvWサーバーではフレンド申請とマイルーム移動をさせない
			var bt = FriendApplyButtonLabel.transform.parent.Find("Name");
			if (bt != null)
			{
				bt.GetComponent<UISlicedSprite>().color = Color.gray;
			}
			var collider = FriendApplyButtonLabel.transform.parent.GetComponent<Collider>();
			// Disabling the parent's collider is what blocks clicks; the gray colors only change
			// the look.
			collider.enabled = false;
			FriendApplyButtonLabel.color = Color.gray;
			ChangeMyRoomButtonColor(false);
		}
		else
		{
			// The button stays disabled from Awake until this lookup answers.
			this.StartCoroutine(MyRoomButtonCheck(in_playerNo));
		}
	}

	/// <summary>
	/// Asks for confirmation in a yes/no window. On no it reports false without sending anything;
	/// on yes it sends the expel request for tgt_playerNo and reports true. The caller destroys the
	/// window afterwards.
	/// </summary>
	private IEnumerator RejectTask()
	{
		bool yes_noFlag = false;
		yield return GuildManager.CreateYesNoWindowTask((isYes) => { yes_noFlag = isYes; },
			StringTable.GetStringTable((StringTable.TableData)582),
			string.Format(StringTable.GetStringTable((StringTable.TableData)583), tgt_name) +
				Environment.NewLine +
				StringTable.GetStringTable((StringTable.TableData)581));

		if (yes_noFlag == false)
		{
			result.Invoke(false);
			yield break;
		}

		NetManager.inst.SendPacket(new PartyExpelRequest(tgt_playerNo), true);
		result.Invoke(true);
	}

	/// <summary>
	/// Hides this window while the friend-request input is open. Cancelling shows it again.
	/// Submitting sends the request with invalid characters replaced and, when that completes,
	/// reports false and destroys the window.
	/// </summary>
	private void FriendApplyTask()
	{
		CommonUtilBase.SetActiveRecursively(this.gameObject, false);
		FriendInputExec.Create((res, message) =>
		{
			if (res == false)
			{
				CommonUtilBase.SetActiveRecursively(this.gameObject, true);
			}
			else
			{
				FriendManager.m_inst.FriendApplyTask(
					tgt_playerNo,
					tgt_name,
					CommonUtilBase.ReplaceInvalidChars(message),
					() =>
					{
						result.Invoke(false);
						GameObject.DestroyImmediate(this.gameObject);
					});
			}
		},
		StringTable.GetStringTable((StringTable.TableData)425),
		string.Format(StringTable.GetStringTable((StringTable.TableData)426), tgt_name),
		StringTable.GetStringTable((StringTable.TableData)427) + Environment.NewLine,
		StringTable.GetStringTable((StringTable.TableData)429)
		);
	}

	/// <summary>
	/// Toggles each direct child recursively but leaves this object active, so a coroutine running
	/// on it keeps going.
	/// </summary>
	private void WindowChildOnOff(bool in_switchFlag)
	{
		for (int childCnt = 0; childCnt < transform.childCount; ++childCnt)
		{
			GameObject childObj = transform.GetChild(childCnt).gameObject;
			CommonUtilBase.SetActiveRecursively(childObj, in_switchFlag);
		}
	}

	/// <summary>ボタンが押された時に
	/// 呼ばれる
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		// Run as a coroutine because the expel path waits for a confirmation window.
		this.StartCoroutine(OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		// Each branch compares the clicked object's name with a name obtained from Module; a name
		// that matches no branch does nothing.
		if (component.name == Module.gwo<string>(2132296721u))
		{
			// 子ウィンドウを閉じる
			WindowChildOnOff(false);

			// 追放
			yield return RejectTask();
			// Destroyed once RejectTask finishes, whichever answer was given.
			GameObject.Destroy(this.gameObject);
		}
		else if (component.name == Module.gwo<string>(3362403890u))
		{
			// フレンド申し込み送信
			FriendApplyTask();
		}
		else if (component.name == Module.gwp<string>(2538914786u))
		{
			// マイルームへ移動
			this.StartCoroutine(EnterMyRoom());
		}
		else if (component.name == Module.gwp<string>(1957040224u))
		{
			result.Invoke(false);
			GameObject.DestroyImmediate(this.gameObject);
		}
	}

	/// <summary>
	/// BackKeyを押したときにほんとに戻っていいか
	/// </summary>
	public override void OnBackKey()
	{
		// Closes the same way as the close branch: reports false, then destroys immediately.
		result.Invoke(false);
		GameObject.DestroyImmediate(this.gameObject);
	}

	/// <summary>
	/// 移動ボタンの色調を切り替える
	/// </summary>
	/// <param name="canEnter">true:クリック可能, false:クリック不可</param>
	private void ChangeMyRoomButtonColor(bool canEnter)
	{
		// Text, colors and the parent collider change together, so a grey button also cannot be
		// clicked.
		if (canEnter)
		{
			MyRoomButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)5221);
			MyRoomButtonLabel.color = UnityEngine.Color.white;

			MyRoomButtonSprite.color = UnityEngine.Color.white;
			MyRoomButtonSprite.transform.parent.GetComponent<Collider>().enabled = true;
		}
		else
		{
			MyRoomButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)422);
			MyRoomButtonLabel.color = UnityEngine.Color.gray;

			MyRoomButtonSprite.color = UnityEngine.Color.gray;
			MyRoomButtonSprite.transform.parent.GetComponent<Collider>().enabled = false;
		}
	}

	/// <summary>
	/// マイルーム表示判定
	/// </summary>
	private IEnumerator MyRoomButtonCheck(int playerNo)
	{
		// The counter is raised before the request and lowered in its callback, so it stays
		// balanced once the request answers.
		ConnectCounter.GetInstance().PlusCount();
		yield return CommonApi.GetMyRoomBaseInfo((result, my_room_base_info) =>
		{
			ConnectCounter.GetInstance().MinusCount();
			// The window may have been destroyed while waiting; Unity's overloaded null check then
			// skips the destroyed labels.
			if (this != null)
			{
				// A capacity of 0 keeps the button disabled; 1 or more enables it.
				ChangeMyRoomButtonColor(my_room_base_info.Capacity > 0);
			}
		}, playerNo);
	}

	/// <summary>
	/// パーティーメンバーのマイルームへ向かう
	/// </summary>
	private IEnumerator EnterMyRoom()
	{
		bool isEnter = false;
		YesNoExec ync = YesNoExec.Create((res) => { isEnter = res; }
		, StringTable.GetStringTable((StringTable.TableData)5221), StringTable.GetStringTable((StringTable.TableData)5223));
		// A destroyed Unity object compares as false, so this waits frame by frame until the
		// dialog has closed.
		while (ync)
		{
			yield return null;
		}
		if (isEnter)
		{
			// Passes a callback that calls MapChangeCharactorRoom for tgt_playerNo after the room
			// info is set.
			yield return MyRoomEdit.MyRoomEditManager.GetInstance().SetRoomInfo(() => { CommonApi.MapChangeCharactorRoom(tgt_playerNo); },
			tgt_playerNo, false);
		}
	}

	/// <summary>
	/// フォーカス設定
	/// </summary>
	private void SetFocus()
	{
		// The close button comes first in the list; the reject button is added only when the
		// prefab has one.
		List<GameObject> objs = new List<GameObject>();

		objs.Add(CloseButtonLabel.transform.parent.gameObject);
		if (RejectButtonLabel != null)
		{
			objs.Add(RejectButtonLabel.transform.parent.gameObject);
		}
		objs.Add(FriendApplyButtonLabel.transform.parent.gameObject);
		objs.Add(MyRoomButtonLabel.transform.parent.gameObject);
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(objs.ToArray()
			, UIFocusableComponent.OperationMode.LIST
			, transform.gameObject);
		// The cancel key moves focus to the close button instead of closing the window.
		m_FocusCom.onCancelKeyAction = () => m_FocusCom.SelectObject(CloseButtonLabel.transform.parent.gameObject, false);
	}
}
