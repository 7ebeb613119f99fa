/*
 * Shows a confirmation panel for accepting or stopping a quest, sends the matching request to the
 * server and then routes the player to the next screen. InitInfo must run before any click,
 * because the label text and every click handler read the fields it sets. A click starts the
 * OnClickTask coroutine. On OK, ClickOkButton hides the panel, calls QuestTransmission and then
 * either shows an error or moves into one of three follow-ups: instance-map entry, collect-quest
 * finish, or field transfer. Each exit ends in WindowClose, or in WindowSubmitClose, which first
 * restores the order menus. The dialog and isBackKey fields carry a back-key press from OnBackKey
 * into the dialog callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestConfirmMenu : UiPanelControl
{
	public enum ConfirmType
	{
		ACCEPT,
		STOP
	}
	[SerializeField]
	private UILabel m_titleLabel;
	[SerializeField]
	private UILabel m_questInfoLabel;
	[SerializeField]
	private UILabel m_confirmInfoLabel;
	[SerializeField]
	private UILabel m_okButtonLabel;
	[SerializeField]
	private UILabel m_cancelButtonLabel;
	private QuestConfirmMenu.ConfirmType m_confirmType;
	private QuestElement m_questElement;
	private QuestUtilInfo.OrderCategory m_category;
	private QuestAcceptInfo? m_acceptQuestInfo;
	private InventoryListResponsePacket.Bag[] m_bag;
	private EquipListResponsePacket m_eqinfo;
	private int[] m_achieve;
	private QuestClearInfo[] m_questClearInfo;
	/// <summary>
	/// The yes/no dialog that is open now, if any. OnBackKey forwards the back key to it and then
	/// clears it.
	/// </summary>
	private YesNoExec dialog;
	/// <summary>
	/// Set by OnBackKey so that a dialog callback answering "no" skips WindowSubmitClose. That
	/// callback resets it to false.
	/// </summary>
	private bool isBackKey;
	private GameObject tutorialGuideFingerObject;
	/// <summary>
	/// Starts as a no-op so ClickOkButton can call it without a null check when no caller has set
	/// SuspendRes.
	/// </summary>
	private System.Action<bool> m_suspendRes = delegate(bool _res)
	{
	};
	/// <summary>
	/// Only passed on to QuestFinishMenu when a collect quest is finished from this panel.
	/// </summary>
	private RoutineCampaignElement campaignElement
	{
		get;
		set;
	}
	/// <summary>
	/// Write-only hook. It receives true once the server request succeeds and false after a
	/// failure.
	/// </summary>
	public System.Action<bool> SuspendRes
	{
		set
		{
			this.m_suspendRes = value;
		}
	}
	/// <summary>
	/// Only the cancel label and focus are set here. The title, info and OK labels wait for
	/// InitInfo because they depend on the confirm type.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		this.m_cancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.QUEST_CONFIRM_CANCEL);
		this.SetFocus();
	}
	/// <summary>
	/// The nullable comparison shows the guide only when the order category menu has a tutorial
	/// quest id and that id equals this quest's id. The finger is parented to the OK button's
	/// object at a fixed offset.
	/// </summary>
	private void CreateTutorialGuideFinger()
	{
		int questId = this.m_questElement.quest_id;
		int? tutorialQuestId = QuestOrderCategoryMenu.instance.TutorialQuestId;
		if (questId == tutorialQuestId.GetValueOrDefault() && tutorialQuestId != null)
		{
			this.tutorialGuideFingerObject = QuestTutorialGuideCreate.CreateQuestTapGuide(new Vector3(96f, -48f, -100f), this.m_okButtonLabel.transform.parent.gameObject);
		}
	}
	/// <summary>
	/// Unity's bool conversion skips an object that is already destroyed. Setting the field to null
	/// makes a second call do nothing.
	/// </summary>
	private void DestroyTutorialGuideFinger()
	{
		if (this.tutorialGuideFingerObject)
		{
			UnityEngine.Object.Destroy(this.tutorialGuideFingerObject);
			this.tutorialGuideFingerObject = null;
		}
	}
	/// <summary>
	/// Passes an empty string so that the quest summary text is built from the quest and player
	/// data instead.
	/// </summary>
	public void InitInfo(QuestConfirmMenu.ConfirmType _confirmType, QuestElement _questElement, RoutineCampaignElement _campaignElement, QuestUtilInfo.OrderCategory _category, QuestAcceptInfo? _acceptQuestInfo, InventoryListResponsePacket.Bag[] _bag, EquipListResponsePacket _eqinfo, int[] _achieve, QuestClearInfo[] _questClearInfo)
	{
		this.InitInfo(_confirmType, _questElement, _campaignElement, _category, _acceptQuestInfo, _bag, _eqinfo, string.Empty, _achieve, _questClearInfo);
	}
	public void InitInfo(QuestConfirmMenu.ConfirmType _confirmType, QuestElement _questElement, RoutineCampaignElement _campaignElement, QuestUtilInfo.OrderCategory _category, QuestAcceptInfo? _acceptQuestInfo, InventoryListResponsePacket.Bag[] _bag, EquipListResponsePacket _eqinfo, string _quest_text, int[] _achieve, QuestClearInfo[] _questClearInfo)
	{
		this.m_confirmType = _confirmType;
		this.m_questElement = _questElement;
		this.m_category = _category;
		this.m_acceptQuestInfo = _acceptQuestInfo;
		this.m_bag = _bag;
		this.m_eqinfo = _eqinfo;
		this.m_achieve = _achieve;
		this.m_questClearInfo = _questClearInfo;
		this.campaignElement = _campaignElement;
		// An empty string makes the label use a summary built by QuestUtil from the inventory,
		// equipment and achievement data. Any other string is shown as given.
		if (_quest_text == string.Empty)
		{
			this.m_questInfoLabel.text = QuestUtil.ConvertQuestSimpleString(this.m_questElement, this.m_category, this.m_acceptQuestInfo, this.m_bag, this.m_eqinfo, null, this.m_achieve);
		}
		else
		{
			this.m_questInfoLabel.text = _quest_text;
		}
		if (_confirmType == QuestConfirmMenu.ConfirmType.ACCEPT)
		{
			this.m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.QUEST_CONFIRM_ACCEPT_TITLE);
			this.m_confirmInfoLabel.text = StringTable.GetStringTable(StringTable.TableData.QUEST_CONFIRM_ACCEPT_INFO);
			// Item-use quests put a trigger-item line in front of the usual accept text, joined by
			// a fixed separator string.
			if (_questElement.isItemUseQuest)
			{
				this.m_confirmInfoLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.QUEST_CONFIRM_TRIG_ITEM), QuestUtil.ConvertQuestTrigItemString(_questElement)) + Module.gwp<string>(1975004718u) + StringTable.GetStringTable(StringTable.TableData.QUEST_CONFIRM_ACCEPT_INFO);
			}
			this.m_okButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.QUEST_CONFIRM_ACCEPT_BUTTON);
			// The tutorial finger is only created for ACCEPT, so STOP panels never show it.
			this.CreateTutorialGuideFinger();
		}
		else
		{
			if (_confirmType == QuestConfirmMenu.ConfirmType.STOP)
			{
				this.m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.QUEST_CONFIRM_STOP_TITLE);
				this.m_confirmInfoLabel.text = StringTable.GetStringTable(StringTable.TableData.QUEST_CONFIRM_STOP_INFO);
				this.m_okButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.QUEST_CONFIRM_STOP_BUTTON);
			}
		}
	}
	/// <summary>
	/// Hides the panel's children without destroying the object, so the fields stay readable by the
	/// coroutine that follows.
	/// </summary>
	public void WindowOFF()
	{
		CommonUtilBase.SetChildActiveRecursively(base.gameObject, false);
	}
	/// <summary>
	/// Used by the cancel button and by a back key with no dialog open. It brings back the detail
	/// and list menus this panel covered.
	/// </summary>
	private void WindowCancelClose()
	{
		QuestDetailMenu.instance.WindowON();
		QuestListMenu.instance.WindowON();
		this.WindowClose();
	}
	/// <summary>
	/// The order category menu is activated before its restart method for the given confirm type
	/// runs. The list menu is then activated and moved to the order category position before this
	/// panel is destroyed. Error windows also exit through here.
	/// </summary>
	private void WindowSubmitClose()
	{
		QuestOrderCategoryMenu.instance.gameObject.SetActive(true);
		if (this.m_confirmType == QuestConfirmMenu.ConfirmType.STOP)
		{
			QuestOrderCategoryMenu.instance.InitStartAfterStop();
		}
		else
		{
			if (this.m_confirmType == QuestConfirmMenu.ConfirmType.ACCEPT)
			{
				QuestOrderCategoryMenu.instance.InitStartAfterAccept();
			}
		}
		QuestListMenu.instance.gameObject.SetActive(true);
		QuestListMenu.instance.MoveOrderCategoryPos();
		this.WindowClose();
	}
	/// <summary>
	/// Every exit path of the panel ends here, so the tutorial finger is removed together with the
	/// panel.
	/// </summary>
	private void WindowClose()
	{
		this.DestroyTutorialGuideFinger();
		UnityEngine.Object.Destroy(base.gameObject);
	}
	public override void OnChildClick(GameObject component)
	{
		// Runs as a coroutine so the OK flow can wait on server calls and dialogs across frames.
		base.StartCoroutine(this.OnClickTask(component));
	}
	private IEnumerator OnClickTask(GameObject component)
	{
		// The clicked object's name picks the action: one name cancels, the other runs the OK
		// flow. Any other name only waits one frame.
		string name = component.name;
		if (name == Module.gwm<string>(2166007391u))
		{
			this.WindowCancelClose();
		}
		else if (name == Module.gwn<string>(2352410035u))
		{
			yield return this.ClickOkButton();
		}
		yield return null;
	}
	public override void OnBackKey()
	{
		// With a dialog open, the back key goes to that dialog. isBackKey tells its callback not
		// to run WindowSubmitClose. Clearing dialog lets the next back key cancel the panel
		// itself.
		if (this.dialog != null)
		{
			this.isBackKey = true;
			this.dialog.OnBackKey();
			this.dialog = null;
		}
		else
		{
			this.WindowCancelClose();
		}
	}
	private void SetFocus()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		// The OK and cancel buttons are the parents of their labels, and they are given focus in
		// vertical order.
		focusObjs.Add(this.m_okButtonLabel.transform.parent.gameObject);
		focusObjs.Add(this.m_cancelButtonLabel.transform.parent.gameObject);
		UIFocusableComponent.CreateAndSetFocus(focusObjs.ToArray(), UIFocusableComponent.OperationMode.VERTICAL, base.gameObject);
	}
	private IEnumerator MakeEnterInstanceMap()
	{
		this.WindowOFF();
		bool result = false;
		// result is true only for SUCCESS. On failure the order menu is restored; on success the
		// panel closes (a hidden one left behind would be reused by the next confirmation).
		yield return QuestUtil.MakeInstanceMap((ServerApiResult _result) => result = _result == ServerApiResult.SUCCESS, this.m_questElement);
		if (!result)
		{
			this.WindowSubmitClose();
		}
		else
		{
			this.WindowClose();
		}
	}
	/// <summary>
	/// Does nothing without a quest. On server success, ACCEPT and STOP each update local quest
	/// state. Later checks may then open an instance-map prompt, a collect-finish prompt or a
	/// transfer prompt before the panel closes.
	/// </summary>
	private IEnumerator ClickOkButton()
	{
		if (this.m_questElement == null)
		{
			yield break;
		}
		// The panel is hidden and a connect dialog covers the screen while the request is pending.
		CommonUtilBase.SetChildActiveRecursively(base.gameObject, false);
		CommonUtilBase.CreateConnectDialog();
		// Stays ERROR if QuestTransmission never reports a result, so the error path is taken.
		ServerApiResult _result = ServerApiResult.ERROR;
		yield return this.QuestTransmission((ServerApiResult res) => _result = res);
		CommonUtilBase.DeleteConnectDialog();
		// Waits about one frame's duration after removing the connect dialog before opening any
		// further UI.
		yield return new WaitForSeconds(Time.deltaTime);
		if (_result != ServerApiResult.SUCCESS)
		{
			// The error window's OK leads to WindowSubmitClose, so a failed request still returns
			// to the order menu.
			this.ErrorMessageDisp(_result);
			this.m_suspendRes(false);
			yield break;
		}
		this.m_suspendRes(true);
		if (this.m_confirmType == QuestConfirmMenu.ConfirmType.ACCEPT)
		{
			QuestUtil.AddNewAcceptQuest(this.m_questElement.quest_id);
			UISoundManager.PlaySound(UISoundManager.SoundType.QuestOrder);
			// A negative QuestID means the info panel is tracking no quest. The accept list is
			// then fetched, and the panel is given the entry for this quest unless the quest's
			// category is 7.
			if (QuestInfoPanelManager.Instance.QuestID < 0)
			{
				yield return CommonApi.QuestAcceptListStart((QuestAcceptListResponse _obj) =>
				{
					QuestAcceptInfo[] infos = _obj.infoS;
					for (int i = 0; i < infos.Length; i++)
					{
						QuestAcceptInfo info = infos[i];
						if (this.m_questElement.quest_id == info.quest_id && this.m_questElement.category != 7)
						{
							QuestInfoPanelManager.Instance.SetQuestData(this.m_questElement, info, this.m_bag, this.m_eqinfo, null);
						}
					}
				});
			}
		}
		else if (this.m_confirmType == QuestConfirmMenu.ConfirmType.STOP)
		{
			// A stopped quest is removed from local progress and from the new-accept marks,
			// mirroring AddNewAcceptQuest on accept.
			SceneManager.questProgressManager.RemoveAcceptQuest(this.m_questElement.quest_id);
			QuestUtil.DeleteNewAcceptQuest(this.m_questElement.quest_id);
		}
		// Accepting a special-defeat quest always ends in this branch. "Yes" enters the instance
		// map. "No" returns to the order menu, unless the answer came from a back key, in which
		// case only the flag is reset.
		if (this.m_questElement.isSpecialDefeatKind && this.m_confirmType == QuestConfirmMenu.ConfirmType.ACCEPT)
		{
			bool result = false;
			YesNoExec yesNo = YesNoExec.Create((bool res) => result = res, StringTable.GetStringTable(StringTable.TableData.QUEST_INSTANCE_MAP_TITLE), StringTable.GetStringTable(StringTable.TableData.QUEST_INSTANCE_MAP_INFO) + Module.gwn<string>(3238958533u) + StringTable.GetStringTable(StringTable.TableData.QUEST_INSTANCE_MAP_NOTE));
			yesNo.SetButtonText(StringTable.GetStringTable(StringTable.TableData.QUEST_INSTANCE_MAP_ENTER_BUTTON), StringTable.GetStringTable(StringTable.TableData.QUEST_CONFIRM_CANCEL));
			this.dialog = yesNo;
			// Polls once per frame until the dialog compares equal to null.
			while (yesNo != null)
			{
				yield return null;
			}
			if (result)
			{
				yield return this.MakeEnterInstanceMap();
			}
			else if (!this.isBackKey)
			{
				this.WindowSubmitClose();
			}
			else
			{
				this.isBackKey = false;
			}
			yield break;
		}
		// CheckCollectQuestClear reports (finish chosen, progress complete). If finish is chosen,
		// the finish menu opens. If progress is complete but finish is declined, the panel returns
		// to the order menu. If progress is incomplete, the transfer checks below still run.
		if (this.m_questElement.isCollectKind)
		{
			bool isClear = false;
			bool isCondition = false;
			yield return CommonUtilBase.StartCoroutine(this.CheckCollectQuestClear((bool ok, bool condition) =>
			{
				isClear = ok;
				isCondition = condition;
			}));
			if (isClear)
			{
				GameObject finishObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwn<string>(3541062257u));
				QuestFinishMenu finishMenu = finishObject.GetComponent<QuestFinishMenu>();
				// The finish menu reuses the quest text already shown in this panel, so a custom
				// _quest_text carries over.
				finishMenu.InitStart(this.m_questElement, this.campaignElement, this.m_category, this.m_bag, this.m_eqinfo, this.m_questInfoLabel.text, false);
				this.WindowClose();
				yield break;
			}
			if (isCondition)
			{
				this.WindowSubmitClose();
				yield break;
			}
		}
		// A transfer is only offered when accepting a quest whose transfer map differs from the
		// current channel field. Stopping, having no transfer map, or already being on that field
		// all go straight back to the order menu.
		if (this.m_confirmType == QuestConfirmMenu.ConfirmType.STOP)
		{
			this.WindowSubmitClose();
		}
		else if (!this.m_questElement.HasTransferMap)
		{
			this.WindowSubmitClose();
		}
		else if (this.m_questElement.transferMap != NetManager.inst.channelFieldNo)
		{
			this.CheckTransferExec();
		}
		else
		{
			this.WindowSubmitClose();
		}
	}
	/// <summary>
	/// The server reply arrives as an int and is cast to ServerApiResult. For STOP, SuspendQuest
	/// runs after the request whatever the result. A null callback is allowed.
	/// </summary>
	private IEnumerator QuestTransmission(System.Action<ServerApiResult> res)
	{
		ServerApiResult _result = ServerApiResult.ERROR;
		if (this.m_confirmType == QuestConfirmMenu.ConfirmType.ACCEPT)
		{
			yield return CommonApi.QuestAcceptStart((int _res) => _result = (ServerApiResult)_res, this.m_questElement.quest_id, true);
		}
		else if (this.m_confirmType == QuestConfirmMenu.ConfirmType.STOP)
		{
			yield return CommonApi.QuestStopStart((int _res) => _result = (ServerApiResult)_res, this.m_questElement.quest_id, true);
			QuestInfoPanelManager.Instance.SuspendQuest(this.m_questElement.quest_id);
		}
		if (res != null)
		{
			res(_result);
		}
	}
	/// <summary>
	/// The title follows the confirm type. The message stays the default text unless an ACCEPT
	/// result matches one of the listed codes. STOP always shows the default message.
	/// </summary>
	private void ErrorMessageDisp(ServerApiResult _result)
	{
		CommonUtilBase.SetChildActiveRecursively(base.gameObject, false);
		string info = string.Empty;
		string info2 = StringTable.GetStringTable(StringTable.TableData.QUEST_ERROR_DEFAULT);
		if (this.m_confirmType == QuestConfirmMenu.ConfirmType.ACCEPT)
		{
			info = StringTable.GetStringTable(StringTable.TableData.QUEST_CONFIRM_ACCEPT_TITLE);
			if (_result == ServerApiResult.DUPLICATE_ACCEPT)
			{
				info2 = StringTable.GetStringTable(StringTable.TableData.QUEST_ERROR_DUPLICATE_ACCEPT);
			}
			else if (_result == ServerApiResult.TRANSITION_OBJECT_NOT_EXIST)
			{
				info2 = StringTable.GetStringTable(StringTable.TableData.QUEST_ERROR_TRANSITION_OBJECT_NOT_EXIST);
			}
			else if (_result == ServerApiResult.SUSPEND_ALREADY)
			{
				info2 = StringTable.GetStringTable(StringTable.TableData.QUEST_ERROR_SUSPEND_ALREADY);
			}
			else if (_result == ServerApiResult.CHANNEL_STILL_EXIST)
			{
				info2 = StringTable.GetStringTable(StringTable.TableData.QUEST_ERROR_CHANNEL_STILL_EXIST);
			}
			else if (_result == ServerApiResult.DUPLICATE_ACCEPT_COLLECT)
			{
				info2 = StringTable.GetStringTable(StringTable.TableData.QUEST_ERROR_DUPLICATE_ACCEPT_COLLECT);
			}
			else if (_result == ServerApiResult.QUEST_STOP_WARNING)
			{
				info2 = StringTable.GetStringTable(StringTable.TableData.QUEST_ERROR_QUEST_STOP_WARNING);
			}
			else if (_result == ServerApiResult.INSTANCE_MAP_ENTRANCE)
			{
				info2 = StringTable.GetStringTable(StringTable.TableData.QUEST_ERROR_INSTANCE_MAP_ENTRANCE);
			}
			else if (_result == ServerApiResult.QUEST_LIMIT)
			{
				info2 = StringTable.GetStringTable(StringTable.TableData.QUEST_ERROR_QUEST_LIMIT);
			}
			else if (_result == ServerApiResult.QUEST_IN_PROGRESS_OR_COMPLETED)
			{
				info2 = StringTable.GetStringTable(StringTable.TableData.QUEST_ERROR_QUEST_IN_PROGRESS_OR_COMPLETED);
			}
			else if (_result == ServerApiResult.QUEST_ACCEPT_CLOSED)
			{
				info2 = StringTable.GetStringTable(StringTable.TableData.QUEST_ERROR_QUEST_ACCEPT_CLOSED);
			}
		}
		else if (this.m_confirmType == QuestConfirmMenu.ConfirmType.STOP)
		{
			info = StringTable.GetStringTable(StringTable.TableData.QUEST_CONFIRM_STOP_TITLE);
		}
		OkWindowExec.Create(delegate(bool _ret)
		{
			this.WindowSubmitClose();
		}, info, info2);
	}
	/// <summary>
	/// The prompt is shown only when CheckUnlockQuestClear passes and the field row exists, which
	/// also keeps field non-null for the message format. Otherwise the panel returns to the order
	/// menu.
	/// </summary>
	private void CheckTransferExec()
	{
		FieldElement field = GlobalResources.GLOBAL_RESOURCES.fieldData.find(this.m_questElement.transferMap);
		if (!this.CheckUnlockQuestClear(this.m_questElement.transferMap) || field == null)
		{
			this.WindowSubmitClose();
		}
		else
		{
			this.dialog = YesNoExec.Create(delegate(bool res)
			{
				if (res)
				{
					// With an entrance row at index 0 for the map, the command carries that
					// entrance's field number, position and angle. Without one, only the map
					// number is sent.
					FieldEntranceElement fieldEntranceElement = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(this.m_questElement.transferMap, 0);
					if (fieldEntranceElement != null)
					{
						GameCommandApi.RequestCommand(Module.gwp<string>(10688381u), new object[]
						{
							fieldEntranceElement.field_no,
							fieldEntranceElement.position_x,
							fieldEntranceElement.position_y,
							fieldEntranceElement.position_z,
							fieldEntranceElement.angle
						});
					}
					else
					{
						GameCommandApi.RequestCommand(Module.gwm<string>(2258767226u), new object[]
						{
							this.m_questElement.transferMap
						});
					}
				}
				else
				{
					if (!this.isBackKey)
					{
						this.WindowSubmitClose();
					}
					else
					{
						this.isBackKey = false;
					}
				}
			}, StringTable.GetStringTable(StringTable.TableData.QUEST_TRANSFER_TITLE), string.Format(StringTable.GetStringTable(StringTable.TableData.QUEST_TRANSFER_INFO), field.field_jname), false);
			this.dialog.SetButtonText(StringTable.GetStringTable(StringTable.TableData.QUEST_TRANSFER_BUTTON), StringTable.GetStringTable(StringTable.TableData.COMMON_NO));
		}
	}
	/// <summary>
	/// Returns true when no clear data was given, without checking any rows. Returns false when no
	/// transport row has this map id. For example, a row with unlock_quest_id1 = 10 and
	/// unlock_quest_id2 = 0 passes only if quest 10 is in m_questClearInfo.
	/// </summary>
	private bool CheckUnlockQuestClear(int transferMap)
	{
		IEnumerable<MainTowerTransportElement> enumerable = GlobalResources.GLOBAL_RESOURCES.mainTowerTransportData.elements.Where((MainTowerTransportElement m) => m.mapId == transferMap);
		if (this.m_questClearInfo == null)
		{
			return true;
		}
		if (enumerable != null)
		{
			foreach (MainTowerTransportElement targetField in enumerable)
			{
				// A transport row with no unlock quests unlocks at once. Otherwise quest 1 and
				// quest 2 must both be cleared when they are set. Any row that passes unlocks
				// the map.
				if (targetField.unlock_quest_id1 <= 0 && targetField.unlock_quest_id2 <= 0)
				{
					return true;
				}
				bool entryFlag = true;
				if (targetField.unlock_quest_id1 > 0)
				{
					entryFlag &= this.m_questClearInfo.Any((QuestClearInfo m) => m.quest_id == targetField.unlock_quest_id1);
				}
				if (targetField.unlock_quest_id2 > 0)
				{
					entryFlag &= this.m_questClearInfo.Any((QuestClearInfo m) => m.quest_id == targetField.unlock_quest_id2);
				}
				if (entryFlag)
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Fetches the accepted-quest list and checks whether this quest's progress has reached 100. If
	/// it has, a finish-or-later window is shown and the callback receives (player chose finish,
	/// true). Otherwise the callback receives (false, false) without any window.
	/// </summary>
	private IEnumerator CheckCollectQuestClear(System.Action<bool, bool> res)
	{
		List<QuestAcceptInfo> questAcceptInfo = new List<QuestAcceptInfo>();
		QuestElement acceptQuest = null;
		bool result = false;
		bool isOK = false;
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.QuestAcceptListStart((QuestAcceptListResponse _obj) =>
		{
			questAcceptInfo.AddRange(_obj.infoS);
			for (int i = 0; i < questAcceptInfo.Count; i++)
			{
				if (this.m_questElement.quest_id == questAcceptInfo[i].quest_id)
				{
					acceptQuest = GlobalResources.GLOBAL_RESOURCES.questData.find(questAcceptInfo[i].quest_id);
					// GetQuestProgress is compared against 100, and the lambda returns at the
					// first matching entry at or above it, so later entries are not checked.
					if (QuestUtil.GetQuestProgress(acceptQuest, questAcceptInfo[i], this.m_bag, this.m_eqinfo, this.m_achieve) >= 100)
					{
						result = true;
						return;
					}
				}
			}
		});
		CommonUtilBase.DeleteConnectDialog();
		if (result)
		{
			YesNoWindowWithFrame window = YesNoWindowWithFrame.CreateWihtScroll((bool ok) => isOK = ok);
			window.TitleLabel.text = this.m_titleLabel.text;
			window.Msg.pivot = UIWidget.Pivot.Center;
			window.SetMsgLabel(this.m_titleLabel.text, StringTable.GetStringTable(StringTable.TableData.QUEST_COLLECT_CLEAR_INFO), this.GetTargetItemText(acceptQuest), string.Empty);
			window.SetButtonLabel(StringTable.GetStringTable(StringTable.TableData.QUEST_COLLECT_FINISH_BUTTON), StringTable.GetStringTable(StringTable.TableData.QUEST_COLLECT_LATER_BUTTON));
			// A destroyed Unity object converts to false, so this waits until the window has been
			// closed.
			while (window)
			{
				yield return null;
			}
			res(isOK, result);
		}
		else
		{
			res(false, result);
		}
	}
	/// <summary>
	/// The quest argument is not read. The item text is built from m_questElement and the current
	/// bag and equipment, after the target-item heading and the same separator used in InitInfo.
	/// </summary>
	private string GetTargetItemText(QuestElement quest)
	{
		return StringTable.GetStringTable(StringTable.TableData.QUEST_COLLECT_TARGET_ITEM) + Module.gwp<string>(1975004718u) + QuestUtil.GetCollectItemText(this.m_questElement, this.m_bag, this.m_eqinfo);
	}
}
