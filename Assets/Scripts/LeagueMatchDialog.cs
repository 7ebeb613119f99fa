/*
 * Shows a dialog while a league entry waits for a match, counting down the wait time the server
 * reported and polling the matching status every few seconds. Create reuses the one live instance
 * or builds the prefab, sets its labels and starts the countdown. Update starts UpdateMatchStatus,
 * and the m_isRequest flag lets only one poll run at a time. The buttons and the back key lead to
 * EntryCancel, which may ask for confirmation, repeats the cancel request until the server accepts
 * it, then reports the retry choice to the callback and destroys the dialog. Outside callers can
 * end the wait through EntryForceCancel or GvEntryForceCancel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// リーグマッチング中ダイアログ
/// </summary>
public class LeagueMatchDialog : UiPanelControl
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy and in the force-cancel paths, so Create can tell
	/// whether a dialog is already open.
	/// </summary>
	public static LeagueMatchDialog inst;

	[SerializeField]
	UILabel m_titleLabel;               /// マッチング中メッセージ

	[SerializeField]
	UILabel m_waitTimeLabel;				/// 待ち時間ラベル
	[SerializeField]
	UILabel m_waitTimeValLabel;				/// 待ち時間

	[SerializeField]
	UILabel m_ButtonLabel;					/// ボタンラベル

	[SerializeField]
	UILabel m_retryButtonLabel;             /// ボタンラベル
	[SerializeField]
	UILabel m_closeButtonLabel;             /// ボタンラベル

	[SerializeField]
	UISlicedSprite Background;			/// ダイアログ背景

	[SerializeField]
	BoxCollider m_Collider;		/// ダイアログ外側当たり判定

	[SerializeField]
	ItemDescPanel m_itemDescPanel;      /// [i]ボタン用説明文パネル

	[SerializeField]
	GameObject m_button;
	[SerializeField]
	GameObject m_retryButton;
	[SerializeField]
	GameObject m_closeButton;

	/// <summary>
	/// Seconds since the last poll finished; UpdateMatchStatus sets it back to zero.
	/// </summary>
	float m_timer;
	bool m_isRequest;
	/// <summary>
	/// The countdown shows m_waitDuration_sec minus the Time.fixedTime elapsed since
	/// m_countStartTime; both are reset after each successful poll.
	/// </summary>
	float m_waitDuration_sec;
	float m_countStartTime;
	LeagueUtil.EntryRule m_entryRule;
	System.Action<bool> result;
	/// <summary>
	/// True while a cancel is running, so clicks and the back key are ignored; only a declined
	/// confirmation sets it back to false.
	/// </summary>
	bool m_cancelRequest;
	YesNoExec m_ynWindow;
	bool m_gvForceCancel;
	bool m_timeupForceCancel;
	bool m_ignoreLeagueMatchError;

	/// <summary>
	/// Interval in seconds between matching-status polls.
	/// </summary>
	const float WAIT_TIME = 3f;

	/// <summary>
	/// 生成
	/// </summary>
	public static LeagueMatchDialog Create(System.Action<bool> result, LeagueUtil.EntryRule entryRule, int waitDuration_sec)
	{
		LeagueMatchDialog instance;
		// An open dialog is returned unchanged, so the new callback, rule and duration passed here
		// are not applied to it.
		if (inst != null)
		{
			return inst;
		}
		instance = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "PartyPrefab/LeagueMatchDialog").GetComponent<LeagueMatchDialog>();
		instance.SetLabel();
		instance.m_waitDuration_sec = waitDuration_sec;
		instance.m_countStartTime = Time.fixedTime;
		instance.m_entryRule = entryRule;
		instance.result = result;
		Vector3 pos = instance.transform.localPosition;
		instance.transform.localPosition = new Vector3(pos.x, pos.y, -15f);
		return instance;
	}

	public bool IgnoreLeagueMatchError
	{
		set
		{
			m_ignoreLeagueMatchError = value;
		}
	}

	/// <summary>Awake</summary>
	protected override void Awake()
	{
		inst = this;

		base.Awake();

		this.m_retryButton.SetActive(false);
		this.m_closeButton.SetActive(false);
		// フォーカスをアイテム説明に移す
		this.SetFocus();
	}

	void Update()
	{

		// Because m_timer is only reset when a poll completes, the next poll starts about three
		// seconds after the previous one returned.
		this.m_timer += Time.deltaTime;
		if (this.m_timer > WAIT_TIME)
		{
			// Polling stops for good once a GV or time-up force cancel has been raised.
			if (this.m_isRequest == false && this.m_gvForceCancel == false && this.m_timeupForceCancel == false)
			{
				this.m_isRequest = true;
				StartCoroutine(UpdateMatchStatus());
			}
		}

		// Example: with a wait of 120 seconds and 30.7 seconds elapsed, (int)89.3 gives 89; a
		// negative value is held at 0.
		int remainingSec = (int)(this.m_waitDuration_sec - (Time.fixedTime - this.m_countStartTime));
		if (remainingSec < 0)
		{
			remainingSec = 0;
		}

		// ここで待機中処理
		this.m_waitTimeValLabel.text = DungeonControllerSuperClass.GetCountTimeMinutesText(remainingSec, false);
	}

	/// <summary>破棄</summary>
	private void OnDestroy ()
	{
		inst = null;
	}

	/// <summary>ラベルのセット</summary>
	public void SetLabel()
	{
		m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.LeagueMatchDialog_1);

		m_itemDescPanel.DescText = StringTable.GetStringTable(StringTable.TableData.Common_0Parameter) + StringTable.GetStringTable(StringTable.TableData.LeagueMatchDialog_2);

		m_waitTimeLabel.text = StringTable.GetStringTable(StringTable.TableData.LeagueMatchDialog_3);

		// 参加ボタンラベルの設定
		m_ButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Common_Login);
		m_retryButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.LeagueMatchDialog_4);
		m_closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Common_None);

		// ダイアログ当たり判定のセット
		ColliderSet();
	}

	/// <summary>
	/// ダイアログ外側当たり判定のセット
	/// </summary>
	void ColliderSet()
	{
		m_Collider.size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 0);
	}

	/// <summary>
	/// UI更新(子からの通知)
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		// While a cancel is running or a GV force cancel is in progress, every click is ignored.
		if (this.m_cancelRequest == true)
		{
			return;
		}

		if (this.m_gvForceCancel == true)
		{
			return;
		}

		string name = component.name;
		// Retry and OK both cancel with retry=true, while Close cancels with retry=false.
		if (name == "Retry_Btn")
		{
			// リトライボタンが押された。
			m_cancelRequest = true;
			StartCoroutine(EntryCancel(true));
			return;
		}

		if (name == "OK_Btn")
		{
			// OKボタンが押された。
			this.m_cancelRequest = true;
			StartCoroutine(EntryCancel(true));
			return;
		}

		if (name == "Close_Btn")
		{
			// キャンセルボタンが押された。
			this.m_cancelRequest = true;
			StartCoroutine(EntryCancel(false));
			return;
		}
	}

	/// <summary>
	///  戻るキーを押した時の処理
	/// </summary>
	public override void OnBackKey()
	{
		if (this.m_cancelRequest == true)
		{
			return;
		}

		if (this.m_gvForceCancel == true)
		{
			return;
		}

		// キャンセルボタンが押された。
		this.m_cancelRequest = true;
		StartCoroutine(EntryCancel(false));
	}

	IEnumerator UpdateMatchStatus()
	{
		// This starts as ERROR, so if the callback never sets it the poll counts as failed and the
		// countdown is left as it was.
		ServerApiResult result = ServerApiResult.ERROR;
		int waitDuration_sec = 0;

		yield return CommonApi.LeagueGetMatchingInfoStart(
			(LeagueMatchingInfoResponse res) =>
			{
				result = res.result;
				waitDuration_sec = res.waitDuration_sec;
			}
		);

		if (result == ServerApiResult.SUCCESS)
		{
			this.m_waitDuration_sec = waitDuration_sec;
			this.m_countStartTime = Time.fixedTime;
		}
		else if (result == ServerApiResult._434_NO_KOUMA_DATA && this.m_ignoreLeagueMatchError == false)
		{
			yield return EntryForceCancel(false);
		}

		// Clearing both of these lets Update start the next poll after another WAIT_TIME.
		this.m_timer = 0;
		this.m_isRequest = false;
		yield break;
	}

	IEnumerator EntryCancel(bool retry)
	{
		// Only guild death-match entries ask the player to confirm before cancelling.
		if (this.m_entryRule == LeagueUtil.EntryRule.GuildDeathMatch)
		{
			bool ret = false;

			m_ynWindow = YesNoExec.Create((bool res) => { ret = res; }, StringTable.GetStringTable(StringTable.TableData.YESNO_CANCEL), StringTable.GetStringTable(StringTable.TableData.YESNO_CANCELDESCRIPTION));
			m_ynWindow.BackgroundOpacity();
			// A destroyed Unity object tests as false, so this loop waits until the confirmation
			// window is closed.
			while (this.m_ynWindow)
			{
				yield return null;
			}

			if (ret == false)
			{
				// キャンセルを取りやめた
				this.m_cancelRequest = false;
				yield break;
			}
		}

		// The cancel request is sent again every second until it succeeds; a time-up force cancel
		// leaves the loop without calling the server.
		while (true)
		{
			if (this.m_timeupForceCancel == true)
			{
				break;
			}

			ServerApiResult comm_result = ServerApiResult.ERROR;
			yield return CommonApi.LeagueEntryCancelStart(
				(LeagueEntryCancelResponse res) =>
				{
					comm_result = res.result;
				}
			);

			if (comm_result == ServerApiResult.SUCCESS)
			{
				break;
			}

			yield return new WaitForSeconds(1);
		}

		if (this.result != null)
		{
			this.result(retry);
		}
		Object.Destroy(this.gameObject);
		yield break;
	}

	/// <summary>
	/// With timeup set, the dialog stays open with polling stopped and the retry and close buttons
	/// shown. Otherwise the callback receives false and the dialog and any confirmation window are
	/// destroyed.
	/// </summary>
	public IEnumerator EntryForceCancel(bool timeup)
	{
		string message = StringTable.GetStringTable(StringTable.TableData.LeagueMatchDialog_5);
		GainItemWindow.ShowGainItemWindow(message, true);
		Chat.AddMessage("", message, ChatType.SYSTEM);

		if (timeup == true)
		{
			// 以降のマッチング状況の取得を止める。
			this.m_timeupForceCancel = true;

			// OKボタンを隠し、リトライボタンを表示する。
			this.m_button.SetActive(false);
			this.m_retryButton.SetActive(true);

			// 閉じるボタンを表示。
			this.m_closeButton.SetActive(true);

			// キャンセルされました
			this.m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.LeagueMatchDialog_9);

			// キャンセルされました。
			this.m_itemDescPanel.DescText = StringTable.GetStringTable(StringTable.TableData.Common_0Parameter) + StringTable.GetStringTable(StringTable.TableData.LeagueMatchDialog_10);
			yield break;
		}

		if (this.result != null)
		{
			this.result(false);
		}

		if (this.m_ynWindow != null)
		{
			Object.Destroy(this.m_ynWindow.gameObject);
		}

		// inst is cleared here rather than waiting for OnDestroy, because Destroy takes effect
		// only at the end of the frame; this lets Create build a new dialog at once.
		inst = null;
		Object.Destroy(this.gameObject);

		yield break;
	}

	public IEnumerator GvEntryForceCancel(string character_name)
	{
		string txt;
		OkWindowExec okWindow;

		// Set first so clicks, the back key and polling stop while the notice is shown.
		this.m_gvForceCancel = true;

		txt = string.Format(StringTable.GetStringTable(StringTable.TableData.GvMatchingRetryTxt), character_name);
		// The window's result is ignored; closing it is all that matters.
		okWindow = OkWindowExec.Create((bool ret) => { }, StringTable.GetStringTable(StringTable.TableData.YESNO_CANCEL), txt);
		okWindow.SetBackgroundAlpha(1);

		// ウィンドウが閉じられるまで待つ
		while (okWindow)
		{
			yield return null;
		}

		inst = null;
		if (this.m_ynWindow != null)
		{
			Object.Destroy(this.m_ynWindow.gameObject);
		}
		Object.Destroy(this.gameObject);
	}

	void SetFocus()
	{
		UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList(), UIFocusableComponent.OperationMode.POINT, this.gameObject);
	}

	GameObject[] GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();

		// The focus order is the description panel's items, then retry, close, and finally the
		// main button, which is found as the parent of its label.
		list.AddRange(this.m_itemDescPanel.GetFocusObjList());
		list.Add(m_retryButton);
		list.Add(m_closeButton);
		list.Add(this.m_ButtonLabel.transform.parent.gameObject);

		return list.ToArray();
	}

}
