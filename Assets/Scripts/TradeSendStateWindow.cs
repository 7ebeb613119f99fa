/*
 * Shows the player's outgoing trade as a status bar and opens the matching follow-up window when
 * the bar is clicked. GetCourseInfo works out the daily send cap once, from a constant plus course
 * bonuses. InfoUpdate asks the server how many sends are used, loads the applying trade and any
 * matching request, derives a SendState and fills the labels. A click goes through OnChildClick,
 * OnClickTask and StateBarSelectExec, which branch on that state; the Interruption and Complete
 * branches build an item summary and download the items through InterruptionExec or CompleteExec.
 * Child-window callbacks either reactivate the parent and rerun InfoUpdate or destroy the parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TradeSendStateWindow : UiPanelControl
{
	/// <summary>
	/// InfoUpdate sets these: Non when no applying trade exists, Interruption when it is finished
	/// or refused, Complete when it has an exchange number, Step2 when a request was found, and
	/// Step1 otherwise.
	/// </summary>
	public enum SendState
	{
		Non,
		Step1,
		Step2,
		Interruption,
		Complete,
	}

	[SerializeField] 
	private UILabel TitleLabel;
	
	[SerializeField] 
	private UILabel NameLabel;
	
	[SerializeField] 
	private UILabel PlayerNoLabel;

	[SerializeField] 
	private UILabel StateLabel;

	[SerializeField] 
	private UILabel ApplyNumLabel;
	
	[SerializeField] 
	private UILabel TextLabel;
	
	[SerializeField] 
	private TradeMenuWindow TradeMenu;
	
	/// <summary>
	/// Hidden while a child window is open, then shown again or destroyed when the trade ends; its
	/// TradeMenuWindow component is checked in OnChildClick.
	/// </summary>
	private GameObject parent;

	/// <summary>
	/// Set only after the course refresh completes, so later calls to GetCourseInfo return at once
	/// without recomputing the cap.
	/// </summary>
	private bool m_IsGetCourseInfo = false;
	private bool m_isTradeBarUpdating = false;

	/// <summary>
	/// Both counts stay at 5 when the TRADE_NUM_POSSIBLE constant is missing.
	/// </summary>
	private int sendPossibleMaxCount = 5;
	private int sendPossibleCount = 5;

	/// <summary>
	/// The trade this player has applied with; null when there is none. requestTradeInfo holds the
	/// request found for its display_no.
	/// </summary>
	private System.Nullable<TradeListResponse.TradeDisplayInfo> applyingTradeInfo;
	private System.Nullable<TradeListResponse.TradeDisplayInfo> requestTradeInfo;

	private string sendPlayerName = string.Empty;
	private int sendPlayerNo = 0;
	
	/// <summary>
	/// True from a valid bar click until the opened child window's callback runs.
	/// </summary>
	private bool m_tradeContent = false;

	private SendState state = SendState.Non;

	public bool IsTradeBarUpdating
	{
		get { return m_isTradeBarUpdating;}
	}

	public bool isTradeContent
	{
		get
		{
			return m_tradeContent;
		}
	}

	protected override void Awake() {
		base.Awake();
		parent = gameObject.transform.parent.gameObject;

		// Only the base cap is set here, without course bonuses; the remaining count reads 0 until
		// InfoUpdate runs.
		ConstElement tradeNumConst = GlobalResources.GLOBAL_RESOURCES.constData.Find (GameConstants.TRADE_NUM_POSSIBLE);
		if (tradeNumConst != null) {
			// int.Parse throws if the first constant value is not an integer.
			sendPossibleMaxCount = int.Parse (tradeNumConst.value [0]);
		}
		TextLabel.text = string.Format (StringTable.GetStringTable (StringTable.TableData.MESS_TRADE_TEXT1), sendPossibleMaxCount);
		ApplyNumLabel.text = string.Format (StringTable.GetStringTable (StringTable.TableData.MESS_TRADE_APPLY_NUM), 0);
		TitleLabel.text = StringTable.GetStringTable (StringTable.TableData.TRADE_TITLE);
		m_isTradeBarUpdating = false;
	}

	/// <summary>
	/// Clears the flag that OnClickTask sets, each time the panel is re-enabled.
	/// </summary>
	protected void OnEnable()
	{
		m_isTradeBarUpdating = false;
	}

	public IEnumerator GetCourseInfo() {
		if (m_IsGetCourseInfo) {
			yield break;
		}

		// The cap is reset to the base constant before bonuses are added, so the sums below start
		// from the base.
		ConstElement tradeNumConst = GlobalResources.GLOBAL_RESOURCES.constData.Find (GameConstants.TRADE_NUM_POSSIBLE);
		if (tradeNumConst != null) {
			sendPossibleMaxCount = int.Parse (tradeNumConst.value [0]);
		}

		int courseType = 0;
		// The yield waits for the course lookup; the callback writes the result into courseType
		// before the checks below run.
		yield return MyPageCourseInfo.GetEnableCourseType_1Day( (int ret) => {
			courseType = ret;
		}, AccountInfo.inst.user_course_types);

		// Each bonus check is separate, so a course type matching several checks gets every
		// matching bonus. For example, a base of 5 with a matching 500 bonus of 3 gives 8.
		if (MyPageCourseInfo.IsCourseType_Normal300_(courseType) || MyPageCourseInfo.IsCourseType_Normal350_(courseType)) {
			ConstElement add_num_300 = GlobalResources.GLOBAL_RESOURCES.constData.Find (GameConstants.TRADE_ADD_NUM_COURSE_300);
			if (add_num_300 != null) {
				sendPossibleMaxCount += int.Parse (add_num_300.value [0]);
			}
		}

		if (MyPageCourseInfo.IsCourseType_Normal500_(courseType)) {
			ConstElement add_num_500 = GlobalResources.GLOBAL_RESOURCES.constData.Find (GameConstants.TRADE_ADD_NUM_COURSE_500);
			if (add_num_500 != null) {
				sendPossibleMaxCount += int.Parse (add_num_500.value [0]);
			}
		}

		if (MyPageCourseInfo.IsCourseType_Normal700_(courseType)) {
			ConstElement add_num_700 = GlobalResources.GLOBAL_RESOURCES.constData.Find (GameConstants.TRADE_ADD_NUM_COURSE_700);
			if (add_num_700 != null) {
				sendPossibleMaxCount += int.Parse (add_num_700.value [0]);
			}
		}

		if (MyPageCourseInfo.IsCouseType_All_(courseType)) {
			ConstElement add_num_all = GlobalResources.GLOBAL_RESOURCES.constData.Find (GameConstants.TRADE_ADD_NUM_COURSE_ALL);
			if (add_num_all != null) {
				sendPossibleMaxCount += int.Parse (add_num_all.value [0]);
			}
		}
		// Remaining sends start at the full cap; InfoUpdate later subtracts the day's used count.
		sendPossibleCount = sendPossibleMaxCount;
		
		// The refresh result is ignored; the flag is set only after the refresh has been awaited.
		yield return GameSystem.inst.StartCoroutine( MyPageCourseInfo.UpdateCourseInfo( (bool obj) => {} , GameSystem.inst) );
		m_IsGetCourseInfo = true;
	}

	public IEnumerator InfoUpdate() {
		TitleLabel.text = StringTable.GetStringTable (StringTable.TableData.TRADE_TITLE);
		CommonUtilBase.CreateConnectDialog();

		// Remaining is the cap minus sends used today, clamped at 0. For example, a cap of 8 with
		// 10 used gives 0, not -2.
		yield return CommonApi.TradeGetDailyUpCountStart( (int send_cnt, int req_cnt) => {
			sendPossibleCount = sendPossibleMaxCount - send_cnt;
			if (sendPossibleCount < 0) {
				sendPossibleCount = 0;
			}
		});
		ApplyNumLabel.text = string.Format (StringTable.GetStringTable (StringTable.TableData.MESS_TRADE_APPLY_NUM), sendPossibleCount);
		TextLabel.text = string.Format (StringTable.GetStringTable (StringTable.TableData.MESS_TRADE_TEXT1), sendPossibleMaxCount);

		// Cleared first, so a lookup whose callback is not invoked leaves null rather than a trade
		// from an earlier refresh.
		applyingTradeInfo = null;
		requestTradeInfo = null;
		yield return TradeMenuWindow.GetApplyingTradeInfo( (System.Nullable<TradeListResponse.TradeDisplayInfo> info) => {
			applyingTradeInfo = info;
		});

		if (applyingTradeInfo.HasValue) {
			// The request is looked up only for an existing applying trade, keyed by its
			// display_no.
			yield return TradeMenuWindow.GetRequestTradeInfo( (System.Nullable<TradeListResponse.TradeDisplayInfo> req) => {
				requestTradeInfo = req;
			}, applyingTradeInfo.Value.display_no);
		}

		// The order sets priority: finished or refused wins over an exchange number, which wins
		// over an existing request.
		if (applyingTradeInfo.HasValue) {
			if (applyingTradeInfo.Value.finished || applyingTradeInfo.Value.refused) {
				state = SendState.Interruption;
			} else if (applyingTradeInfo.Value.exchange_display_no != 0) {
				state = SendState.Complete;
			} else if (requestTradeInfo.HasValue) {
				state = SendState.Step2;
			} else {
				state = SendState.Step1;
			}
		} else {
			state = SendState.Non;
		}

		// This local hides the field of the same name, so the profile name reaches only NameLabel;
		// StateBarSelectExec later reads the name back from NameLabel.text.
		string sendPlayerName = string.Empty;
		int playerNo = 0;
		if (state != SendState.Non) {
			// The profile is that of the trade's limit_player_no and is fetched only when a trade
			// exists; the number is stored in the sendPlayerNo field for later windows.
			yield return CommonApi.GetCharacterProfileStart( (GetCharacterProfileRespons.CharacterProfileInfo prof) => {
				sendPlayerName = prof.character_name;
				sendPlayerNo = playerNo = prof.character_no;
			}, applyingTradeInfo.Value.limit_player_no);
		}

		if (state == SendState.Non) {
			// With no trade, the name label sits at y 0 and shows a prompt. With a trade it moves
			// to y 10 to make room for the player-number line.
			TransformExtend.SetLocalPosY (NameLabel.transform, 0f);
			NameLabel.text = StringTable.GetStringTable (StringTable.TableData.TRADE_QUESTION);
			PlayerNoLabel.text = string.Empty;
			StateLabel.enabled = false;
		} else {
			NameLabel.text = sendPlayerName;
			TransformExtend.SetLocalPosY (NameLabel.transform, 10f);
			PlayerNoLabel.text = string.Format (StringTable.GetStringTable (StringTable.TableData.TRADE_GUEST_NUM), StringTable.GetStringTable (StringTable.TableData.TRADE_ME), playerNo);
			switch (state) {
				case TradeSendStateWindow.SendState.Step1:
					StateLabel.text = string.Format (StringTable.GetStringTable (StringTable.TableData.MESS_TRADE_STEP), 1);
					break;
				case TradeSendStateWindow.SendState.Step2:
					StateLabel.text = string.Format (StringTable.GetStringTable (StringTable.TableData.MESS_TRADE_STEP), 2);
					break;
				case TradeSendStateWindow.SendState.Interruption:
					StateLabel.text = StringTable.GetStringTable (StringTable.TableData.MESS_TRADE_NG);
					break;
				case TradeSendStateWindow.SendState.Complete:
					StateLabel.text = StringTable.GetStringTable (StringTable.TableData.MESS_TRADE_OK);
					break;
			}
			StateLabel.enabled = true;
		}

		// Closes the connect dialog opened at the start, after all requests and label updates.
		CommonUtilBase.DeleteConnectDialog();
	}

	/// <summary>
	/// Downloads the items of an interrupted trade. On success, a result window's callback
	/// refreshes item shortcuts and the quest target for each item with item_no above 0, but only
	/// when to_garage is false, and then destroys the parent. Any failure also ends by destroying
	/// the parent.
	/// </summary>
	private IEnumerator InterruptionExec(TradeListResponse.TradeDisplayInfo info, bool to_garage, string mess_text, string item_text) {
		yield return CommonApi.TradeDownloaddStart(delegate(ServerApiResult s_res)
		{
			if (s_res == ServerApiResult.SUCCESS)
			{
				parent.SetActive(false);
				TradeResultWindow.Create
				(
					delegate(GameConstants.WindowResult res2) { 
						m_tradeContent = false;
						if (!to_garage)
						{
							CommonUtilBase.StartCoroutine(ShortCutManager.m_inst.AllItemShortCutUpdate());
							for (int i = 0; i < info.itemS.Length; i++)
							{
								if (info.itemS[i].item_no > 0)
								{
									QuestInfoPanelManager.Instance.SetTargetItemInfo(info.itemS[i].item_no, info.itemS[i].item_amount);
									QuestInfoPanelManager.Instance.UpdateLabelText();
								}
							}
						}

						GameObject.Destroy(parent);
					}, 
					StringTable.GetStringTable(StringTable.TableData.TRADE_CANCEL_TITLE), 
					StringTable.GetStringTable(StringTable.TableData.MESS_TRADE_END),
					mess_text, item_text
				);
			}
			else if (!to_garage && (s_res == ServerApiResult.PRESENT_FULL || s_res == ServerApiResult.PRESENT_ITEM_OVER || s_res == ServerApiResult.PRESENT_MONEY_OVER))
			{
				// For the full or over-limit results on the first attempt, the download is retried
				// with to_garage true and a different message. The retry cannot repeat, because
				// this branch requires to_garage to be false.
				StartCoroutine(InterruptionExec(info, true, StringTable.GetStringTable(StringTable.TableData.MESS_TRADE_TEXT2), item_text));
			}
			else if (to_garage && s_res == ServerApiResult.PRESENT_FULL)
			{
				parent.SetActive(false);
				OkWindowExec.Create(
					delegate(bool res2){ m_tradeContent = false; GameObject.Destroy(parent); },
					StringTable.GetStringTable(StringTable.TableData.TRADE_CANCEL_ERROR_TITLE),
					StringTable.GetStringTable(StringTable.TableData.CANT_RECEIPT_GIFT)
				);
			}
			else
			{
				parent.SetActive(false);
				OkWindowExec.Create(
					delegate(bool res2){ m_tradeContent = false; GameObject.Destroy(parent); },
					StringTable.GetStringTable(StringTable.TableData.TRADE_CANCEL_ERROR_TITLE),
					s_res == ServerApiResult.TRADE_ACCOUNT_ERROR
						? StringTable.GetStringTable(StringTable.TableData.MESS_TRADE_ACCOUNT_ERROR)
						: StringTable.GetStringTable(StringTable.TableData.MESS_TRADE_CANCEL_ERROR)
				);
			}
		}, info.display_no, info.exchange_display_no, to_garage);
	}

	/// <summary>
	/// Same flow as InterruptionExec, but for a completed exchange read from applyingTradeInfo. A
	/// communication error keeps the panel instead of destroying it.
	/// </summary>
	private IEnumerator CompleteExec(bool to_garage, string mess_text, string item_text) {
		yield return CommonApi.TradeDownloaddStart(delegate(ServerApiResult s_res)
		{
			if (s_res == ServerApiResult.SUCCESS)
			{
				parent.SetActive(false);
				TradeResultWindow.Create
				(
					delegate(GameConstants.WindowResult res2) { 
						if (!to_garage)
						{
							CommonUtilBase.StartCoroutine(ShortCutManager.m_inst.AllItemShortCutUpdate());
							CommonUtilBase.StartCoroutine(QuestInfoPanelManager.Instance.UpdateTargetInfo(null, false));
						}

						m_tradeContent = false;
						GameObject.Destroy(parent);
					}, 
					StringTable.GetStringTable(StringTable.TableData.TRADE_COMPLETE_TITLE), 
					StringTable.GetStringTable(StringTable.TableData.MESS_TRADE_END_OK),
					mess_text, item_text
				);
			}
			else if (!to_garage && (s_res == ServerApiResult.PRESENT_FULL || s_res == ServerApiResult.PRESENT_ITEM_OVER || s_res == ServerApiResult.PRESENT_MONEY_OVER))
			{
				// A single retry with to_garage true, guarded the same way as in InterruptionExec.
				StartCoroutine(CompleteExec(true, StringTable.GetStringTable(StringTable.TableData.MESS_TRADE_TEXT3), item_text));
			}
			else if (to_garage && s_res == ServerApiResult.PRESENT_FULL)
			{
				parent.SetActive(false);
				OkWindowExec.Create(
					delegate(bool res2){ m_tradeContent = false; GameObject.Destroy(parent); },
					StringTable.GetStringTable(StringTable.TableData.TRADE_COMPLETE_ERROR_TITLE),
					StringTable.GetStringTable(StringTable.TableData.CANT_RECEIPT_GIFT)
				);
			}
			else if (s_res == ServerApiResult.COMMUNICATION_ERROR)
			{
				parent.SetActive(false);
				// The parent is shown again and InfoUpdate reruns, so the player can try the
				// completion again.
				OkWindowExec.Create(
					delegate(bool res2) { m_tradeContent = false; parent.SetActive(true); StartCoroutine (InfoUpdate()); },
					StringTable.GetStringTable(StringTable.TableData.TRADE_COMPLETE_ERROR_TITLE),
					StringTable.GetStringTable(StringTable.TableData.MESS_TRADE_COMPLETE_ERROR)
				);
			}
			else
			{
				parent.SetActive(false);
				OkWindowExec.Create(
					delegate(bool res2){ m_tradeContent = false; GameObject.Destroy(parent); },
					StringTable.GetStringTable(StringTable.TableData.TRADE_COMPLETE_ERROR_TITLE),
					s_res == ServerApiResult.TRADE_ACCOUNT_ERROR
						? StringTable.GetStringTable(StringTable.TableData.MESS_TRADE_ACCOUNT_ERROR)
						: StringTable.GetStringTable(StringTable.TableData.MESS_TRADE_COMPLETE_ERROR)
				);
			}
		}, 
		applyingTradeInfo.Value.display_no, 
		applyingTradeInfo.Value.exchange_display_no,
		to_garage
		);
	}
	
	private IEnumerator StateBarSelectExec() {
		// The state is captured once, so callbacks that change the field do not redirect this
		// dispatch.
		TradeSendStateWindow.SendState sendState = this.state;
		switch (sendState)
		{
			case TradeSendStateWindow.SendState.Non:
				this.parent.SetActive(false);
				// With no sends left, only a limit message is shown and InfoUpdate is not rerun;
				// otherwise the content selection window opens and the panel refreshes when it
				// closes.
				if (sendPossibleCount <= 0)
				{
					OkWindowExec.Create(
						delegate(bool o_res) { parent.SetActive(true); m_tradeContent = false; },
						StringTable.GetStringTable(StringTable.TableData.TRADE_APPLY),
						StringTable.GetStringTable(StringTable.TableData.MESS_TRADE_APPLY_LIMIT)
					);
				}
				else
				{
					TradeContentSelectWindow.Create(delegate(GameConstants.WindowResult res) {
						parent.SetActive(true);
						m_tradeContent = false;
						StartCoroutine(InfoUpdate());
					});
				}
				break;

			case TradeSendStateWindow.SendState.Step1:
				this.parent.SetActive(false);
				// Shows the pending application using the name from NameLabel and the stored
				// player number, then refreshes when the window closes.
				TradeApplyingCheckWindow.Create(
					delegate(GameConstants.WindowResult res) {
						m_tradeContent = false;
						parent.SetActive(true);
						StartCoroutine(InfoUpdate());
					},
					applyingTradeInfo.Value,
					StringTable.GetStringTable(StringTable.TableData.TRADE_APPLYING_TITLE),
					StringTable.GetStringTable(StringTable.TableData.MESS_TRADE_APPLYING_CANCEL),
					NameLabel.text,
					sendPlayerNo
				);
				break;

			case TradeSendStateWindow.SendState.Step2:
				this.parent.SetActive(false);
				TradeEstablishedWindow.Create(
					delegate(GameConstants.WindowResult res) {
						m_tradeContent = false;
						// A non-OK result marks the trade interrupted, though InfoUpdate, started
						// right after, reassigns state from server data.
						if (res != GameConstants.WindowResult.OK)
						{
							state = TradeSendStateWindow.SendState.Interruption;
						}
						parent.SetActive(true);
						StartCoroutine(InfoUpdate());
					},
					applyingTradeInfo.Value,
					requestTradeInfo.Value,
					NameLabel.text,
					sendPlayerNo
				);
				break;

			case TradeSendStateWindow.SendState.Interruption:
			{
				string itemText = string.Empty;
				int premiumCount = 0;
				// Builds one segment per item found in itemData: name, weapon type, count marker,
				// amount and separator. Items not in itemData are skipped, and so are their
				// premium flags.
				for (int i = 0; i < applyingTradeInfo.Value.itemS.Length; i++)
				{
					ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(applyingTradeInfo.Value.itemS[i].item_no);
					if (itemElement != null)
					{
						string type = string.Empty;
						yield return CommonUtil.GetWeaponType(s =>
						{
							type = s;
						}, applyingTradeInfo.Value.itemS[i].item_uid, itemElement.isWeapon);

						itemText = string.Concat(new object[]
						{
							itemText,
							itemElement.jpName,
							type,
							StringTable.GetStringTable(StringTable.TableData.COMMON_NUM),
							applyingTradeInfo.Value.itemS[i].item_amount,
							StringTable.GetStringTable(StringTable.TableData.MESS_TRADE_TEXT)
						});
						// The length check keeps a flags array shorter than itemS from being
						// indexed out of range.
						if (applyingTradeInfo.Value.used_premium_flgS.Length > i && applyingTradeInfo.Value.used_premium_flgS[i])
						{
							premiumCount++;
						}
					}
				}

				if (premiumCount > 0)
				{
					// All premium uses are summed into one ticket line with the count. For
					// example, two flagged items add the ticket name with a count of 2.
					int? premiumTicketItemNo = StreetStallManager.inst.PremiumTicketItemNo;
					if (premiumTicketItemNo.HasValue)
					{
						ItemElement premiumElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(StreetStallManager.inst.PremiumTicketItemNo.Value);
						if (premiumElement != null)
						{
							itemText = string.Concat(new object[]
							{
								itemText,
								premiumElement.jpName,
								StringTable.GetStringTable(StringTable.TableData.COMMON_NUM),
								premiumCount,
								StringTable.GetStringTable(StringTable.TableData.MESS_TRADE_TEXT)
							});
						}
					}
				}

				// Money is shown only when positive, followed by the money suffix.
				if (applyingTradeInfo.Value.money > 0)
				{
					itemText = itemText + CommonUtil.GetTextOfMoneyAmount(applyingTradeInfo.Value.money, false) + StringTable.GetStringTable(StringTable.TableData.COMMON_TRAIL_MONEY);
				}

				// Starts with to_garage false and no message; InterruptionExec changes both on a
				// retry.
				yield return this.InterruptionExec( applyingTradeInfo.Value, false, string.Empty, itemText);
				break;
			}

			case TradeSendStateWindow.SendState.Complete:
			{
				// A Complete state can exist without a loaded request. In that case it is fetched
				// by the exchange number, and only the first returned entry is used.
				if (!requestTradeInfo.HasValue)
				{
					yield return CommonApi.TradeListStart((TradeListResponse.TradeDisplayInfo[] infos, bool e) =>
					{
						if (infos.Length > 0)
						{
							requestTradeInfo = infos[0];
						}
					}, TradeListRequest.ListType.EXCHANGE, new long[] { applyingTradeInfo.Value.exchange_display_no });
				}

				string itemText = string.Empty;
				// If the request still cannot be found, the item text stays empty and the download
				// still runs.
				if (requestTradeInfo.HasValue)
				{
					MinimumItemInfo[] items = requestTradeInfo.Value.itemS;
					for (int k = 0; k < items.Length; k++)
					{
						MinimumItemInfo item = items[k];
						ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.item_no);
						if (itemElement != null)
						{
							string type = string.Empty;
							yield return CommonUtil.GetWeaponType(s =>
							{
								type = s;
							}, item.item_uid, itemElement.isWeapon);

							itemText = string.Concat(new object[]
							{
								itemText,
								itemElement.jpName,
								type,
								StringTable.GetStringTable(StringTable.TableData.COMMON_NUM),
								item.item_amount,
								StringTable.GetStringTable(StringTable.TableData.MESS_TRADE_TEXT)
							});
						}
					}

					if (requestTradeInfo.Value.money > 0)
					{
						// Money received is shown net of commission. For example, 1000 money with
						// a commission of 50 shows 950.
						itemText = itemText + CommonUtil.GetTextOfMoneyAmount(requestTradeInfo.Value.money - requestTradeInfo.Value.commission_amount, false) + StringTable.GetStringTable(StringTable.TableData.TRADE_GET);
					}
				}

				yield return this.CompleteExec( false, string.Empty, itemText);
				break;
			}
		}
	}

	/// <summary>
	/// Clicks are ignored while the parent's TradeMenuWindow reports IsPushButton.
	/// </summary>
	public override void OnChildClick(GameObject component) {
		if (parent.GetComponent<TradeMenuWindow>().IsPushButton)
		{
			return;
		}
		StartCoroutine(OnClickTask(component));
	}
	
	protected virtual IEnumerator OnClickTask(GameObject component)
	{
		// Left true after the task ends; only Awake and OnEnable reset it.
		m_isTradeBarUpdating = true;

		string name = component.name;
		// Only a component whose name equals the QUCK_TEXT2 string triggers the state action.
		if (name == StringTable.GetStringTable (StringTable.TableData.QUCK_TEXT2)) {
			if (!TradeMenu.isClose && !TradeMenu.isAcShop)
			{
				// Set before the dispatch so isTradeContent is already true while
				// StateBarSelectExec runs.
				m_tradeContent = true;
				yield return this.StateBarSelectExec();
			}
		}
	}
	
	/// <summary>
	/// Returns a single-entry list holding the parent object of NameLabel.
	/// </summary>
	public List<GameObject> GetFocusObjList()
	{
		var ret = new List<GameObject>();
		ret.Add(NameLabel.transform.parent.gameObject);
		return ret;
	}
}
