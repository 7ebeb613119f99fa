/*
 * Runs the smartphone quest detail panel. On wake it hides the progress and transfer controls. It
 * then uses the reward state, the new-UI flag and whether the quest is multiplayer to decide if
 * the progress and CT buttons show, and uses party membership, leadership and the quest's
 * destination map to decide if the two-button transfer panel is shown and wired. Initialization
 * builds each main view for the current quest and creates the detail controller that the detail
 * button later calls into. Transfer and return buttons confirm through a modal, record a used flag
 * and send a field-entrance command, or a tower-interrupt command when no entrance entry exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System;

// スマホUI：クエスト詳細
public partial class QuestDetailMenu : UiPanelControl
{
	/// <summary>クエスト概要</summary>
	public MainViewInfo[] MainViewInfos = null;
	/// <summary>クエスト詳細情報</summary>
	public MonoBehaviour m_mainViewPanel;

	// クエスト詳細情報ボタン
	public UIButton[] detailInfoButton;

	/// <summary>CTコンテンツ起動ボタン</summary>
	public QuestCTButton ctButton = null;

	/// <summary>アイテム一覧を開くボタン</summary>
	public QuestItemListButton itemListButton = null;

	// クエストコントローラー
	QuestDetailController m_detailController = null;

	// クエスト進行画面へ変更ボタン、クエスト終了ボタン
	public UIButton gotoProgressCategoryButton;
	public UIButton cancelProgressCategoryButton;

	//最後につけていたタブインデックス 詳細選択後の戻り用
	public static int LastTabIndex = -1;
	/// <summary>
	/// CheckTransferButton looks up children of this panel named "Button" and "Button_2" and
	/// expects a TransferUIButton and a UIButtonMessage on each.
	/// </summary>
	public GameObject transferPanel;

	/// <summary>
	/// The main view starts active while the progress button and transfer panel start hidden, and
	/// GotoProgressForDebug may show them again. Any exception from that setup goes to OnQuestError
	/// as a message instead of leaving Awake.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		m_mainViewPanel.gameObject.SetActive(true);
		gotoProgressCategoryButton.gameObject.SetActive(false);
		transferPanel.SetActive(false);

        try
        {
            GotoProgressForDebug();
        }
        catch (System.Exception e)
        {
            OnQuestError(e.Message);
        }
    }

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// SuspendQuest(-1) is only called while the panel manager instance still exists.
		if (QuestInfoPanelManager.Instance != null)
			QuestInfoPanelManager.Instance.SuspendQuest(-1);
	}

	// 初期化
	protected override void OnInitialize()
	{
		// Every detail-info button is passed to UIButtonColor.Clear together with
		// CheckAcceptGoOgain, the party and entry check defined below.
		for(int i = 0; i < detailInfoButton.Length; ++i)
			UIButtonColor.Clear(detailInfoButton[i], CheckAcceptGoOgain);

		if(AppMain.useNewUI && ctButton != null) ctButton.PlayClear();

		// 各クエスト情報創成
		foreach(var c in MainViewInfos)
		{
			// Each view's content is created before this quest's data is set on it.
			c.CreateContent();
				c.SetQuestData(CurrentElement);
		}

		// コントローラー初期化
		Debug.Assert(m_detailController == null);
		// The assert above requires that no controller exists yet, so initialization is meant to
		// run once per instance. DetailInfoButton later calls into this controller.
		m_detailController = new QuestDetailController();
		m_detailController.Initialize();

        // The main view panel stays visible only when the panel manager is tracking this same
        // quest ID.
        if (QuestInfoPanelManager.Instance.QuestID != CurrentElement.quest_id)
            m_mainViewPanel.gameObject.SetActive(false);
    }

	protected override void OnClose(){
	}

	//クリア要件表示カテゴリボタン
	public void DetailInfoButton()
	{
		// Under the new UI the CT clear effect is stopped before the transfer panel is hidden and
		// the one-shot tutorial check runs for this quest.
		if(AppMain.useNewUI && ctButton != null) ctButton.StopClear();

		if(transferPanel.activeSelf == true) transferPanel.SetActive(false);

		QuestListMenu.instance.CheckOneshotTutorialStart(CurrentElement.quest_id);

		m_detailController.OnDetailInfoButton();
		if(transferPanel != null) transferPanel.SetActive(false);
	}

	/// 1個手前の画面に戻る ボタン
	public override void OnBack()
	{
		// このメニューを閉じ，クエスト一覧へ戻る
		TutorialWindow.UnblockCtrl(this.gameObject);
		// Tutorial control blocking on this object is released first, then this window closes and
		// the quest list window is switched back on.
		WindowClose();
		QuestListMenu.instance.WindowON();
	}

	public void OnClickGotoProgressCategoryButton()
	{
		// Swaps the goto button for the cancel button, shows the transfer panel and hands the main
		// view panel's GameObject to the panel manager.
		gotoProgressCategoryButton.gameObject.SetActive(false);
		cancelProgressCategoryButton.gameObject.SetActive(true);
		if(transferPanel != null) transferPanel.SetActive(true);

		QuestInfoPanelManager.Instance.SetQuestData(m_mainViewPanel.gameObject);
	}

	/// <summary> [TLO] クエスト進行併記タブ用</summary>
	void GotoProgressForDebug()
	{
		//// ユーザが報酬回収状態だったら、ボタンを有効にする

		int l_state = (int)QuestArrayData.inst.GetRewardState(CurrentElement.quest_id);


		// The new UI always hides both the goto and CT buttons. The old UI shows both only when
		// the reward state is nonzero and the quest is not multiplayer, so state 0 or a multi
		// quest hides both. The cancel button is hidden in every case, then the transfer panel is
		// evaluated.
		if (AppMain.useNewUI)
		{
			gotoProgressCategoryButton.gameObject.SetActive(false);
			ctButton.gameObject.SetActive(false);
		}
		else
		{
			if (l_state == 0)
			{
				gotoProgressCategoryButton.gameObject.SetActive(false);
				ctButton.gameObject.SetActive(false);
			}
			else
			{
				if (CurrentElement.IsMulti == true)
				{
					gotoProgressCategoryButton.gameObject.SetActive(false);
					ctButton.gameObject.SetActive(false);
				}
				else
				{
					gotoProgressCategoryButton.gameObject.SetActive(true);
					ctButton.gameObject.SetActive(true);
				}
			}
		}
		cancelProgressCategoryButton.gameObject.SetActive(false);
		CheckTransferButton();
	}

	void CheckTransferButton()
	{
		// A destination of -1 hides the transfer panel in every branch. Inside a party only the
		// leader gets the panel, while outside a party it shows whenever a destination exists.
		// Both paths wire the buttons the same way.
		int destinationMapId = QuestOrderArrayData.GetQuestDestinationMapId(CurrentElement.quest_id);
		if (PartyManager.inst.IsPartyAffiliation()) {
			if (PartyManager.inst.IsLeader() == true) {
				if (destinationMapId != -1) {
					transferPanel.SetActive(true);

					var transferButton1 = transferPanel.transform.Find("Button").GetComponent<TransferUIButton>();
					// The first button receives this destination's transfer-used flag. The second
					// button receives 0, or 1 when the return crystal is unavailable.
					transferButton1.SetItem(destinationMapId, QuestDetailMenu.CheckUsedTransferFlag(destinationMapId));
					var transferButton2 = transferPanel.transform.Find("Button_2").GetComponent<TransferUIButton>();
					transferButton2.SetItem(destinationMapId, 0);

					UIButtonMessage msgs = transferButton1.GetComponent<UIButtonMessage>();
					msgs.target = transferButton1.gameObject;

					// Each UIButtonMessage targets its own button and names the handler method by
					// string, so renaming OnClickTransferDetailButton or OnClickReturnDetailButton
					// breaks the link.
					msgs.functionName = "OnClickTransferDetailButton";

					UIButtonMessage msg = transferButton2.GetComponent<UIButtonMessage>();
					msg.target = transferButton2.gameObject;

					// Without an available return crystal, the second button's handler name is
					// cleared and its collider is disabled.
					if (QuestItem.IsAvailableReturnCrystal() == true)
					{
						msg.functionName = "OnClickReturnDetailButton";
					}
					else
					{
						msg.functionName = "";
						ColliderButton.SetEnabled(transferButton2.gameObject, false);
						transferButton2.SetItem(destinationMapId, 1);
					}
				}
				else
				{
					transferPanel.SetActive(false);
				}
			}
			else
			{
				transferPanel.SetActive(false);
			}
		}
		else
		{
			if (destinationMapId != -1)
			{
				transferPanel.SetActive(true);

				var transferButton1 = transferPanel.transform.Find("Button").GetComponent<TransferUIButton>();
				transferButton1.SetItem(destinationMapId, QuestDetailMenu.CheckUsedTransferFlag(destinationMapId));
				var transferButton2 = transferPanel.transform.Find("Button_2").GetComponent<TransferUIButton>();
				transferButton2.SetItem(destinationMapId, 0);

				UIButtonMessage msgs = transferButton1.GetComponent<UIButtonMessage>();
				msgs.target = transferButton1.gameObject;

				msgs.functionName = "OnClickTransferDetailButton";

				UIButtonMessage msg = transferButton2.GetComponent<UIButtonMessage>();
				msg.target = transferButton2.gameObject;

				if (QuestItem.IsAvailableReturnCrystal() == true)
				{
					msg.functionName = "OnClickReturnDetailButton";
				}
				else
				{
					msg.functionName = "";
					ColliderButton.SetEnabled(transferButton2.gameObject, false);
					transferButton2.SetItem(destinationMapId, 1);
				}
			}
			else
			{
				transferPanel.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 移動ボタンが押されたときの挙動
	/// </summary>
	public void OnClickTransferDetailButton()
	{
		// 連打対応
		IndicatorIcon.Start();

		// The indicator starts before the modal opens. Answering no restores this window and the
		// quest list and stops the indicator. Answering yes hides the panel and saves the transfer
		// flag unless the category is NPC_ACCEPT_ORDER. It then looks up the entrance entry for
		// the destination: if one is found it sends its field number, position and angle, and if
		// none is found it sends the interrupt command with the map ID.
		var destinationMapId = QuestOrderArrayData.GetQuestDestinationMapId(CurrentElement.quest_id);
		ModalWindowManager.Push(Language._("モンスターハンター"), Language._("移動先"),
			(isYes) =>
		{
			if (!isYes) { this.WindowON(); QuestListMenu.instance.WindowON(); IndicatorIcon.Stop(); return; }

			transferPanel.SetActive(false);

			if (m_category != QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER)
				SaveTransferUsedFlag();

			var element = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(destinationMapId, 0);

			if (element == null)
			{
				GameCommandApi.RequestCommand(Module.GenerateString("debug/set_interrupt_by_tower_id"), destinationMapId);
			}
			else
			{
				GameCommandApi.RequestCommand(Module.GenerateString("field_entrance/apply_quest_by_destination")
					, element.field_no
					, element.position_x , element.position_y , element.position_z, element.angle
					);
			}
		});
	}

	public void OnClickReturnDetailButton()
	{
		// 連打対応
		IndicatorIcon.Start();

		// Follows the same flow as the transfer button, but always saves the return flag, which
		// SaveReturnUsedFlag keys by the quest's start map, while the command still uses the
		// destination map.
		var destinationMapId = QuestOrderArrayData.GetQuestDestinationMapId(CurrentElement.quest_id);
		ModalWindowManager.Push(Language._("モンスターハンター"), Language._("戻り先"),
			(isYes) =>
			{
				if(!isYes){ this.WindowON(); QuestListMenu.instance.WindowON(); IndicatorIcon.Stop(); return; }

				transferPanel.SetActive(false);

				SaveReturnUsedFlag();

				var element = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(destinationMapId, 0);

				if (element == null)
				{
					GameCommandApi.RequestCommand(Module.GenerateString("debug/set_interrupt_by_tower_id"), destinationMapId);
				}
				else
				{
					GameCommandApi.RequestCommand(Module.GenerateString("field_entrance/apply_quest_by_destination")
						, element.field_no
						, element.position_x , element.position_y , element.position_z, element.angle
						);
				}
			});
	}

	/// <summary>マップ移動確認の結果処理</summary>
	System.Action<bool> CreateMapChangeCallback(NPCElement acceptNPCInfo)
	{
		// A yes reports the map change for the accepting NPC. A no reactivates this object and the
		// quest list object.
		return (isYes) =>
		{
			if (isYes)
			{
				QuestUtil.QuestReportMapChange(acceptNPCInfo);
			}
			else
			{
				this.gameObject.SetActive(true);
				QuestListMenu.instance.gameObject.SetActive(true);
			}
		};
	}

	/// <summary>クエスト進行表示の切替</summary>
	IEnumerator ChangeViewProgressCor()
	{
		// The auto-guide is stopped only when it is running with auto type 0.
		if (PlayerController.inst.autoGuideController.IsRunning)
		{
			if (PlayerController.inst.autoGuideController.CurrentAutoType == 0)
				PlayerController.inst.autoGuideController.StopNode();
		}

		// Acts as a toggle. If this quest is already tracked, it is suspended with -1 and the
		// button state is set to false. Otherwise isYesNoSelect stays true while the manager's
		// SetQuestData coroutine runs, and the button state becomes true only on yes.
		if (QuestInfoPanelManager.Instance.QuestID == m_questElement.quest_id)
		{
			QuestInfoPanelManager.Instance.SuspendQuest(-1);
			ChangeViewProgressButtonState(false);
			yield break;
		}

		isYesNoSelect = true;
		yield return QuestInfoPanelManager.Instance.SetQuestData(
			(isYes) =>
			{
				if (isYes) ChangeViewProgressButtonState(true);
			},
			m_questElement, m_acceptQuestInfo, Bag, EqInfo, null);
		isYesNoSelect = false;
	}

	/// <summary>出撃人数を確認してインスタンスマップへ入場</summary>
	IEnumerator CheckParticipantsAndJoinCor()
	{
		// The flag defaults to false. If the matching response has no value, the callback never
		// fires and the capacity-over text is shown.
		bool isRoomCapacityOk = false;
		CommonUtilBase.CreateConnectDialog();							// ※メニュー起動中のみ、手動でインジケーターを設定

		yield return CheckParticipantsNum((res) => { isRoomCapacityOk = res; });
		yield return CommonUtilBase.StartCoroutine(PartyManager.inst.GetPartyInfoExecCor());
		yield return new WaitForSeconds(0.5f);

		// The connect dialog is removed only after the capacity check, the party info refresh and
		// a half-second wait.
		CommonUtilBase.DeleteConnectDialog();							// connecting表示消去

		if (PartyManager.inst.IsPartyAffiliation() && isRoomCapacityOk)
		{
			StartCoroutine(JoinInstanceMap());
		}
		else
		{
			string title = StringTable.GetStringTable(StringTable.TableData.CONFIRM_TITLE);				// 確認
			// With capacity available but no party, the standby text is shown. Closing either
			// dialog closes this window.
			string text = StringTable.GetStringTable(isRoomCapacityOk
				? StringTable.TableData.CONFIRM_QUEST_APPLY_STANDBY
				: StringTable.TableData.CONFIRM_QUEST_CAPACITY_OVER);
			OpenOkDialog(title, text,
				() =>
				{
					WindowClose();
				});
		}
	}

	//----------------------------------------
	// プロダクト判定（プロダクト切替あり）
	//----------------------------------------
	bool CheckAcceptGoOgain(){

		// Players outside a party always pass. Inside a party the check fails with an error
		// message when HasUourou is true for the quest, and the text depends on whether
		// m_acceptQuestInfo is set.
		if(PartyManager.inst.IsPartyAffiliation() == true){

			if(QuestOrderArrayData.HasUourou(CurrentElement.quest_id) == true){
				// 「うろ」判定
				{
					string title = Language._("エラー");

					var ev = new System.Text.StringBuilder();
					if (m_acceptQuestInfo != null)
					{
						ev.Append(Language._("権限不足")); 
					}
					else
					{
						ev.Append(Language._("権限不足のためすでに挑戦"));
					}

					string topText = Language._(ev.ToString());
					SystemMessageManager.TryCommandParingUnlock(MessageData_SYSTEM.MSG_ID.ERROR, 0.25f, title, topText, "0", "0", SystemMessageManager.TYPE_MESSAGE.NORMAL_MESSAGE);
					return false;
				}
			}

			// The check also fails when the player has not entered and the quest is not in
			// window-scroll mode.
			if(PartyManager.inst.IsMeEnter() == false && false == QuestOrderArrayData.IsWindowScrollMode(CurrentElement.quest_id))
			{
				// 他が入場している場合は中止
				string title = Language._("エラー");
				string topText = Language._("申請人数が上限に達しています");
				SystemMessageManager.TryCommandParingUnlock(MessageData_SYSTEM.MSG_ID.ERROR, 0.25f, title, topText, "0", "0", SystemMessageManager.TYPE_MESSAGE.NORMAL_MESSAGE);
				return false;
			}
		}
		return true;
	}

	/// <summary>画面移動前に呼んで，遷移済みフラグを立てる</summary>
	public void SaveTransferUsedFlag(){ CheckUsedTransferFlag(QuestOrderArrayData.GetQuestDestinationMapId(CurrentElement.quest_id), true); }
	/// <summary>画面移動前に呼んで，遷移済みフラグを立てる</summary>
	public void SaveReturnUsedFlag(){   CheckUsedReturnFlag(  QuestOrderArrayData.GetQuestStartMapId(      CurrentElement.quest_id), true); }

	/// <summary> このインスタンスにおける CurrentElement.quest_id </summary>
	Quest CurrentElement => this.m_questElement;


	/// <summary> [NEW UI] クエスト詳細：出撃人数チェック </summary>
	IEnumerator CheckParticipantsNum(System.Action<bool> res)
	{
		PvpRoomDetailInfo? info = null;
		// The matching request's enumerator is returned directly, and res runs only when a value
		// arrives. For example, 3 players with maximum_join 4 gives true, and 4 of 4 gives false.
		return DmmsAccessor.instance.RequestMatching_Get(this.CurrentElement.quest_id,
			(PvpRoomDetailInfo? arg1) =>
			{
				if (arg1.HasValue)
				{
					info = arg1;
					res(info.Value.playerInfoS.Length < info.Value.maximum_join);
				}
			});
	}

	void OpenOkDialog(string title, string text, System.Action onCloseCallback){
		// The dialog's callback argument is ignored and onCloseCallback is invoked with none.
		ModalWindowManager.OpenOkDialog(title, text, 
			(a) => {
				onCloseCallback();
			});
	}
}
