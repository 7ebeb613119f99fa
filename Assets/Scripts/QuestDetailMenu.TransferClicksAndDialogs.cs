/*
 * Quest detail panel handlers that turn button presses into confirmation dialogs for transfer,
 * return, join, report transfer, dungeon point recovery, map entry and quest opening, and that
 * build this panel's other dialogs, focus list and per-quest saved flags. Most handlers first hide
 * this panel and QuestListMenu, then open a dialog whose callback either carries on with the
 * action or shows both windows again. Choices are passed on through closures capturing values such
 * as destinationMapId. Transfer and return use flags kept in PlayerPrefs under keys built from the
 * quest id and, unless the quest is account-wide, the player number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class QuestDetailMenu : UiPanelControl
{
	private void OnClickTransfer()
	{
		this.WindowOFF();
		QuestListMenu.instance.WindowOFF();
		// The transfer dialog is offered only when the quest's transferMap differs from the
		// channel field the player is on now. Otherwise an OK dialog explains that no move is
		// needed.
		int destinationMapId = this.m_questElement.transferMap;
		if (destinationMapId != NetManager.inst.channelFieldNo)
		{
			// The field is needed for its display name, which is formatted into the transfer
			// message. When no child field matches the id, no dialog opens.
			FieldElement fieldElement = GlobalResources.GLOBAL_RESOURCES.fieldData.GetChildField(destinationMapId);
			if (fieldElement != null)
			{
				string titleText = StringTable.GetText(StringTable.TableData.QUEST_TRANSFER_TITLE);
				string messageText = string.Format(StringTable.GetText(StringTable.TableData.QUEST_TRANSFER_MESSAGE), fieldElement.field_jname);
				string yesButtonText = StringTable.GetText(StringTable.TableData.QUEST_MOVE_BUTTON);
				string noButtonText = StringTable.GetText(StringTable.TableData.COMMON_CANCEL);
				this.OpenYesNoDialog(titleText, messageText, yesButtonText, noButtonText, delegate(bool isYes)
				{
					// destinationMapId is captured so the callback receives the same map id that
					// the message names.
					this.OnTransferDialogClosed(isYes, destinationMapId);
				});
			}
		}
		else
		{
			string okTitleText = StringTable.GetText(StringTable.TableData.QUEST_TRANSFER_TITLE);
			string okMessageText = StringTable.GetText(StringTable.TableData.QUEST_TRANSFER_SAME_MAP_MESSAGE);
			string okButtonText = StringTable.GetText(StringTable.TableData.QUEST_TRANSFER_OK_BUTTON);
			this.OpenOkDialog(okTitleText, okMessageText, okButtonText, delegate
			{
				this.OnTransferUnavailableDialogClosed();
			});
		}
	}

	/// <summary>
	/// Unlike transfer, return does not compare the destination with the current field. It goes
	/// straight to the confirmation once the quest's returnMap resolves to a field.
	/// </summary>
	private void OnClickReturn()
	{
		this.WindowOFF();
		QuestListMenu.instance.WindowOFF();
		int destinationMapId = this.m_questElement.returnMap;
		FieldElement childField = GlobalResources.GLOBAL_RESOURCES.fieldData.GetChildField(destinationMapId);
		if (childField != null)
		{
			string titleText = StringTable.GetText(StringTable.TableData.QUEST_TRANSFER_TITLE);
			string messageText = string.Format(StringTable.GetText(StringTable.TableData.QUEST_TRANSFER_MESSAGE), childField.field_jname);
			string yesButtonText = StringTable.GetText(StringTable.TableData.QUEST_MOVE_BUTTON);
			string noButtonText = StringTable.GetText(StringTable.TableData.COMMON_CANCEL);
			this.OpenYesNoDialog(titleText, messageText, yesButtonText, noButtonText, delegate(bool isYes)
			{
				this.OnReturnDialogClosed(isYes, destinationMapId);
			});
		}
	}

	/// <summary>
	/// Acts only for MAP_QUEST_JOIN quests. A yes starts the CheckParticipants coroutine, and a no
	/// shows this panel and the quest list again.
	/// </summary>
	private void OnClickJoin()
	{
		if (this.m_category == QuestUtilInfo.OrderCategory.MAP_QUEST_JOIN)
		{
			this.WindowOFF();
			QuestListMenu.instance.WindowOFF();
			string titleText = StringTable.GetText(StringTable.TableData.MAP_QUEST_JOIN_TITLE);
			string messageText = StringTable.GetText(StringTable.TableData.MAP_QUEST_JOIN_MESSAGE);
			this.OpenYesNoDialog(titleText, messageText, delegate(bool isYes)
			{
				if (isYes)
				{
					this.StartCoroutine(this.CheckParticipants());
				}
				else
				{
					this.WindowON();
					QuestListMenu.instance.WindowON();
				}
			});
		}
	}

	private void OnClickReportTransferButton()
	{
		// Resolves accept_npc to NPC data and then to that NPC's field. Either lookup failing
		// returns early, before anything is hidden.
		var acceptNPCInfo = GlobalResources.GLOBAL_RESOURCES.npcData.Load(this.m_questElement.accept_npc);
		if (acceptNPCInfo == null)
		{
			return;
		}
		FieldElement fieldElement = GlobalResources.GLOBAL_RESOURCES.fieldData.GetChildField(acceptNPCInfo.fieldNo);
		if (fieldElement == null)
		{
			return;
		}
		// These two panels are hidden by deactivating their GameObjects rather than through
		// WindowOFF.
		this.gameObject.SetActive(false);
		QuestListMenu.instance.gameObject.SetActive(false);
		string titleText = StringTable.GetText(StringTable.TableData.REPORT_TRANSFER_TITLE);
		string messageText = StringTable.GetText(StringTable.TableData.REPORT_TRANSFER_MESSAGE);
		string yesButtonText = StringTable.GetText(StringTable.TableData.QUEST_MOVE_BUTTON);
		string noButtonText = StringTable.GetText(StringTable.TableData.COMMON_CANCEL);
		this.OpenYesNoDialog(titleText, messageText, yesButtonText, noButtonText, delegate(bool isYes)
		{
			this.OnReportTransferDialogClosed(isYes, acceptNPCInfo);
		});
	}

	private void OnClickDpRecover()
	{
		// With a recovery item in the bag, the item window opens directly. Without one, an OK
		// dialog explains that no item is held and, when closed, may lead to the item shop.
		if (QuestUtil.isHaveDPRecoverItem(this.Bag))
		{
			this.ChangeDpRecoverWindow(null, false);
		}
		else
		{
			this.WindowOFF();
			QuestListMenu.instance.WindowOFF();
			string titleText = StringTable.GetText(StringTable.TableData.DP_RECOVER_TITLE);
			string messageText = StringTable.GetText(StringTable.TableData.DP_RECOVER_NO_ITEM_MESSAGE);
			this.OpenOkDialog(titleText, messageText, delegate()
			{
				// The shop opens only when neither the platform setting IgnoreACShop nor
				// AcShopManager.ignore_ac_shop is set. A successful purchase passes the returned
				// bag to the use-item window, and a failed one calls ReturnRecoverWindow.
				if (!AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop)
				{
					if (AcShopManager.ignore_ac_shop)
					{
						return;
					}
					AcShopItemBuyMenu.Create(delegate(bool success, InventoryListResponsePacket.Bag bag)
					{
						if (success)
						{
							this.ChangeDpRecoverWindow_UseItem(bag);
						}
						else
						{
							this.ReturnRecoverWindow();
						}
					}, AvabelSetting.Instance.GetDataOnPlatform().ACShopItemIdDungeonPoint, IndividualWebItemBuyDialog.ProductSituationCodeType.dp_repair, StringTable.GetText(StringTable.TableData.DP_RECOVER_TITLE));
				}
			});
		}
	}

	private void OnClickMapEnter()
	{
		// Acts only for NPC_ACCEPT_ORDER quests. Graid-limit instance maps use their own enter
		// dialog and always take the world boss entry coroutine.
		if (this.m_category == QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER)
		{
			this.WindowOFF();
			QuestListMenu.instance.WindowOFF();
			if (this.IsGraidLimitInstanceMap(this.m_questElement))
			{
				this.OpenQuestGraidLimitMapEnterDialog(delegate(bool isYes)
				{
					if (isYes)
					{
						this.StartCoroutine(this.MakeEnterInstanceWorldBossMap());
					}
					else
					{
						this.WindowON();
						QuestListMenu.instance.WindowON();
					}
				});
			}
			else
			{
				string titleText2 = StringTable.GetText(StringTable.TableData.MAP_ENTER_TITLE);
				string messageText2 = StringTable.GetText(StringTable.TableData.MAP_ENTER_MESSAGE);
				this.OpenYesNoDialog(titleText2, messageText2, delegate(bool isYes)
				{
					if (isYes)
					{
						// After a yes on the ordinary enter dialog, normal instance maps take
						// MakeEnterInstanceMap and every other map takes
						// MakeEnterInstanceWorldBossMap.
						if (this.IsNormalInstanceMap(this.m_questElement))
						{
							this.StartCoroutine(this.MakeEnterInstanceMap());
						}
						else
						{
							this.StartCoroutine(this.MakeEnterInstanceWorldBossMap());
						}
					}
					else
					{
						this.WindowON();
						QuestListMenu.instance.WindowON();
					}
				});
			}
		}
	}

	private void OnClickOpenQuest()
	{
		// Acts only when the quest has an open item. The player buys it through the shop menu.
		if (this.IsQuestOpenItemExist(this.m_questElement))
		{
			this.WindowOFF();
			QuestListMenu.instance.WindowOFF();
			AcShopItemBuyMenu.Create(delegate(bool success, InventoryListResponsePacket.Bag bag)
			{
				if (success)
				{
					// On purchase the finish dialog is created, the saved transfer and return
					// flags are cleared, and the dialog is then set up with this quest's data plus
					// the bought item's unique number.
					QuestFinishMenu questFinishMenu = this.OpenQuestFinishDialog();
					this.DeleteTransferReturnUsedFlags();
					questFinishMenu.InitUseOpenItemStart(this.m_questElement, this.campaignElement, this.m_category, this.Bag, this.EqInfo, this.m_titleLabel.text, bag.itemUniqueNo);
				}
				else
				{
					this.WindowON();
					QuestListMenu.instance.WindowON();
				}
			}, QuestUtil.GetQuestOpenItemID(this.m_questElement), IndividualWebItemBuyDialog.ProductSituationCodeType.quest_open, StringTable.GetText(StringTable.TableData.QUEST_OPEN_ITEM_TITLE));
		}
	}

	public override void OnBackKey()
	{
		// Back closes the panel only when back events are not being skipped and no yes/no choice
		// is pending.
		if (!this.m_backEventSkip)
		{
			if (!this.isYesNoSelect)
			{
				this.WindowClose();
			}
		}
	}

	private void SetFocus()
	{
		// The focus component is built from GetFocusObjList in vertical operation mode, with this
		// panel's GameObject passed as the owner.
		this.m_FocusCom = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList(), UIFocusableComponent.OperationMode.OPERATION_VERTICAL, this.gameObject);
	}

	public List<GameObject> GetFocusObjList()
	{
		// The capacity of 23 equals the number of Add calls below: the detail frame first, then
		// the parent object of each of 22 button labels.
		List<GameObject> list = new List<GameObject>(23);
		list.Add(this.m_questDetailFrame);
		list.Add(this.m_accOdrOpenQuestLabel.transform.parent.gameObject);
		list.Add(this.m_accOdrViewProgressLabel.transform.parent.gameObject);
		list.Add(this.m_accOdrDeliverLabel.transform.parent.gameObject);
		list.Add(this.m_accOdrEnterLabel.transform.parent.gameObject);
		list.Add(this.m_accOdrQuestTransferLabel.transform.parent.gameObject);
		list.Add(this.m_accOdrQuestReturnLabel.transform.parent.gameObject);
		list.Add(this.m_ReportTransferButtonLabel.transform.parent.gameObject);
		list.Add(this.m_accOdrFinishLabel.transform.parent.gameObject);
		list.Add(this.m_accOdrSuspendLabel.transform.parent.gameObject);
		list.Add(this.m_accOdrCancelLabel.transform.parent.gameObject);
		list.Add(this.m_clrOdrCancelLabel.transform.parent.gameObject);
		list.Add(this.m_guerrillaQuestDpEnterLabel.transform.parent.gameObject);
		list.Add(this.m_guerrillaQuestFinishLabel.transform.parent.gameObject);
		list.Add(this.m_guerrillaQuestDpRecoverLabel.transform.parent.gameObject);
		list.Add(this.m_guerrillaQuestCancelLabel.transform.parent.gameObject);
		list.Add(this.m_mapQuestJoinLabel.transform.parent.gameObject);
		list.Add(this.m_mapQuestCancelLabel.transform.parent.gameObject);
		list.Add(this.m_noOrderOKLabel.transform.parent.gameObject);
		list.Add(this.m_noOrderCancelLabel.transform.parent.gameObject);
		list.Add(this.m_worldQuestDeliverLabel.transform.parent.gameObject);
		list.Add(this.m_worldQuestFinishLabel.transform.parent.gameObject);
		list.Add(this.m_worldQuestCancelLabel.transform.parent.gameObject);
		return list;
	}

	private Coroutine CheckParticipantsNum(Action<bool> res)
	{
		// info is written from the callback when the room detail response arrives; res, when
		// given, is told whether the room has a free slot (false when no room info comes back).
		Nullable<PvpRoomDetailInfo> info = default(Nullable<PvpRoomDetailInfo>);
		// Starts the room detail request for the room uid in m_roomInfo. m_roomInfo must have a
		// value, since .Value is read when the call is made.
		return CommonApi.PvpGetRoomDetailStart(delegate(Nullable<PvpRoomDetailInfo> res_info)
		{
			info = res_info;
			if (res != null)
			{
				// Example: 3 joined players in a room with maximum_join 4 gives true, while 4 of 4
				// gives false.
				res(info.HasValue && info.Value.playerInfoS.Length < info.Value.maximum_join);
			}
		}, this.m_roomInfo.Value.room_uid);
	}

	private OkWindowExec OpenOkDialog(string titleText, string messageText, Action onCloseCallback)
	{
		// The anonymous method has no parameter list, so it converts to whatever callback type
		// Create expects and ignores that type's arguments before calling onCloseCallback.
		return OkWindowExec.Create(delegate
		{
			onCloseCallback();
		}, titleText, messageText);
	}

	private OkWindowExec OpenOkDialog(string titleText, string messageText, string okButtonText, Action onCloseCallback)
	{
		// The label-taking overload builds the plain dialog first and then relabels its button.
		OkWindowExec okWindowExec = this.OpenOkDialog(titleText, messageText, onCloseCallback);
		okWindowExec.SetButtonLabelText(okButtonText);
		return okWindowExec;
	}

	private YesNoExec OpenYesNoDialog(string titleText, string messageText, Action<bool> onCloseCallback)
	{
		return YesNoExec.Create(onCloseCallback, titleText, messageText);
	}

	private YesNoExec OpenYesNoDialog(string titleText, string messageText, string yesButtonText, string noButtonText, Action<bool> onCloseCallback)
	{
		// Same pattern as OpenOkDialog: build the plain yes/no dialog, then replace both button
		// texts.
		YesNoExec yesNoExec = this.OpenYesNoDialog(titleText, messageText, onCloseCallback);
		yesNoExec.SetButtonText(yesButtonText, noButtonText);
		return yesNoExec;
	}

	private QuestConfirmMenu OpenQuestConfirmDialog(QuestConfirmMenu.ConfirmType confirmType)
	{
		// Instantiates the confirm prefab under the UI root and passes it this panel's quest,
		// campaign, category, accept/clear info, bag, equipment, title and achievement data.
		GameObject dialogObj = UIUtility.CreatePrefab(GameConstants.UI_ROOT_PATH, Module.gwm<string>(320980319u));
		QuestConfirmMenu confirmMenu = dialogObj.GetComponent<QuestConfirmMenu>();
		confirmMenu.InitInfo(confirmType, this.m_questElement, this.campaignElement, this.m_category, this.m_acceptQuestInfo, this.Bag, this.EqInfo, this.m_titleLabel.text, this.achieve, this.m_questClearInfo);
		return confirmMenu;
	}

	private QuestFinishMenu OpenQuestFinishDialog()
	{
		// Returns the finish menu without initialising it, so the caller must call an Init method
		// on it, as OnClickOpenQuest does.
		GameObject dialogObj = UIUtility.CreatePrefab(GameConstants.UI_ROOT_PATH, Module.gwm<string>(3007305399u));
		return dialogObj.GetComponent<QuestFinishMenu>();
	}

	private QuestTargetItemSelectMenu OpenQuestTargetItemSelectDialog()
	{
		GameObject dialogObj = UIUtility.CreatePrefab(GameConstants.UI_ROOT_PATH, Module.gwo<string>(3689325305u));
		QuestTargetItemSelectMenu selectMenu = dialogObj.GetComponent<QuestTargetItemSelectMenu>();
		// The select menu receives the garage as well as the bag, along with the quest, equipment
		// and accept info.
		selectMenu.InitStart(this.m_questElement, this.Bag, this.Garage, this.EqInfo, this.m_acceptQuestInfo);
		return selectMenu;
	}

	private QuestGraidLimitMapMatchDialog OpenQuestGraidLimitMapMatchDialog()
	{
		string titleText = StringTable.GetText(StringTable.TableData.GRAID_LIMIT_MATCH_TITLE);
		string message = StringTable.GetText(StringTable.TableData.GRAID_LIMIT_MATCH_MESSAGE);
		string okButtonText = StringTable.GetText(StringTable.TableData.GRAID_LIMIT_MATCH_TITLE);
		string cancelButtonText = StringTable.GetText(StringTable.TableData.GRAID_LIMIT_MATCH_CANCEL);
		// The close callback is a static method, so it cannot reach this instance's state.
		Action<bool> callBack = QuestDetailMenu.OnGraidLimitMapMatchDialogClosed;
		return QuestGraidLimitMapMatchDialog.Create(callBack, this.m_questElement, titleText, message, okButtonText, cancelButtonText);
	}

	private QuestGraidLimitMapEnterDialog OpenQuestGraidLimitMapEnterDialog(Action<bool> onCloseCallback)
	{
		string titleText = StringTable.GetText(StringTable.TableData.MAP_ENTER_TITLE);
		string messageText = StringTable.GetText(StringTable.TableData.MAP_ENTER_MESSAGE);
		string noticeText = StringTable.GetText(StringTable.TableData.GRAID_LIMIT_ENTER_NOTICE);
		return QuestGraidLimitMapEnterDialog.Create(onCloseCallback, titleText, messageText, noticeText);
	}

	private string ReturnPrefsKey
	{
		get
		{
			// With no quest element loaded, the key is an empty string.
			if (this.m_questElement == null)
			{
				return string.Empty;
			}
			string text;
			// Account-wide quests leave the player part empty, so every character shares one flag.
			// Other quests put the player number into the key, so each character keeps its own
			// flag.
			if (this.IsAccountWideQuest(this.m_questElement))
			{
				text = string.Empty;
			}
			else
			{
				text = NetManager.inst.mainPlayer.playerNo.ToString();
			}
			return string.Format(Module.gwp<string>(2836314697u), text, this.m_questElement.quest_id);
		}
	}

	private bool LoadReturnUsedFlag()
	{
		// A key that was never saved reads as the default 0, so the flag starts false until
		// SaveReturnUsedFlag writes 1.
		return PlayerPrefs.GetInt(this.ReturnPrefsKey, 0) != 0;
	}

	private void SaveReturnUsedFlag()
	{
		PlayerPrefs.SetInt(this.ReturnPrefsKey, 1);
	}

	private string TransferPrefsKey
	{
		get
		{
			// Built the same way as ReturnPrefsKey but from a different format string, so the
			// transfer flag and return flag for one quest are stored under separate keys.
			if (this.m_questElement == null)
			{
				return string.Empty;
			}
			string text;
			if (this.IsAccountWideQuest(this.m_questElement))
			{
				text = string.Empty;
			}
			else
			{
				text = NetManager.inst.mainPlayer.playerNo.ToString();
			}
			return string.Format(Module.gwo<string>(2483219821u), text, this.m_questElement.quest_id);
		}
	}

	private bool LoadTransferUsedFlag()
	{
		// As with the return flag, a missing key reads as 0 and gives false.
		return PlayerPrefs.GetInt(this.TransferPrefsKey, 0) != 0;
	}

	private void SaveTransferUsedFlag()
	{
		PlayerPrefs.SetInt(this.TransferPrefsKey, 1);
	}
}
