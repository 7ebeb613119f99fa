/*
 * Drives the quest detail panel: closing it, the guerrilla DP readout and its recovery screens,
 * resizing the scrolling detail area for each quest kind, the map-entry coroutines for guerrilla
 * and world boss quests, and routing child clicks to handlers. Clicks come in through
 * OnChildClick, are looked up by GameObject name in a table built on first use, and mapped to an
 * int code that selects a handler. Most handlers hide this panel and the quest list before opening
 * a dialog. The remaining DP time is timeToFullDp minus the unscaled seconds since
 * dpStatusFetchedTime, and the guerrilla layout resets that time before its first refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using StatusType;

/// <summary>
/// クエストの詳細画面
/// </summary>
public partial class QuestDetailMenu : UiPanelControl
{
    /// <summary>
    /// 画面を閉じる
    /// </summary>
    public void WindowClose()
	{
		// ReturnRecoverWindow passes this field to InitInfo, so after a close it receives null.
		m_select_bar = null;

		gameObject.SetActive(false);
		// NGUITools.SetActive activates the list menu's hierarchy, then SetActiveSelf turns only
		// its root off, so its children keep their active state while the list stays hidden.
		NGUITools.SetActive(QuestOrderCategoryMenu.instance.gameObject, true);
		NGUITools.SetActive(QuestListMenu.instance.gameObject, true);
		NGUITools.SetActiveSelf(QuestListMenu.instance.gameObject, false);
		QuestListMenu.instance.MoveOrderCategoryPos();
		// The category menu is re-initialised once after a finished quest, and the flag is cleared
		// so later closes skip it.
		if (isQuestFinish == true)
		{
			QuestOrderCategoryMenu.instance.InitStartAfterFinish();
			isQuestFinish = false;
		}
		QuestOrderCategoryMenu.instance.QuestDetailBackWindowON();
	}

	#region Guerrilla DP recover

    /// <summary>
    /// DP回復まで残り時間を更新する処理
    /// </summary>
	public void DpTimeUpdate(out string dpText, out string timeText)
    {
        // When DP is not full, remaining time is reduced by the whole seconds elapsed and clamped
        // at zero. For example, 00:10:00 with 125.7 s elapsed truncates to 125 and gives 00:07:55,
        // and 700 s elapsed gives 00:00:00. When DP is full, the stored time is shown unchanged.
        var time = timeToFullDp;
		var elapsedTime = Time.unscaledTime - dpStatusFetchedTime;
		if (IsDpFull() == false)
		{
			if (time.TotalSeconds - elapsedTime >= 0)
			{
				time -= new TimeSpan(0, 0, 0, (int)elapsedTime);
			}
			else
			{
				time = new TimeSpan();
			}
		}

		// 現在TotalDPを算出
		int dp = QuestOrderCategoryMenu.instance.DP;
		dpText = string.Format(StringTable.GetStringTable(StringTable.TableData.DETAIL_DP_INFO2), dp);
		// Hours are passed as a string with a value from Module prepended, while minutes and
		// seconds are passed as numbers.
		timeText = string.Format(StringTable.GetStringTable(StringTable.TableData.DETAIL_DP_TIME) + Module.gwo<string>(2799355442u),
			Module.gwp<string>(447291878u) + time.Hours.ToString(), time.Minutes, time.Seconds);

		// A refetch starts only when DP is not full, no fetch is already running, and at least 0.5
		// s have passed since dpStatusFetchedTime. The remaining time must also be an exact
		// multiple of SYNC_TIME or have run out. The 0.5 s guard stops a call made right after the
		// time is reset from firing again.
		if (IsDpFull() == false && isFetchingDpStatus == false && elapsedTime >= 0.5f
			&& (time.TotalSeconds % SYNC_TIME == 0 || time.TotalSeconds <= 0))
		{
			CommonUtilBase.StartCoroutine(FetchDpStatus());
		}
    }

    /// <summary>
    /// Dreamリカバー選択画面を戻す
    /// </summary>
    public void ReturnRecoverWindow()
    {
        // Rebuilds the detail view from the stored bar and clear info before showing the list
        // again, so the detail is current when the recovery screen goes away.
        InitInfo(m_select_bar, m_questClearInfo);
        QuestListMenu.instance.WindowON();
        m_DpRecoverObj.SetActive(false);
    }

    /// <summary>
    /// Dreamリカバリー画面に遷移する
    /// </summary>
    /// <param name="bar"></param>
    public void ChangeDpRecoverWindow(EvolutionDungeonItemBar bar, bool isFailInDP)
    {
        WindowOFF();
        InventoryListResponsePacket.Bag bag = new InventoryListResponsePacket.Bag();
        // A null bar is replaced by a new empty Bag, so the recovery menu always gets an item
        // object.
        InventoryListResponsePacket.Bag _item = bar != null ? bar.Item : bag;
        // ゲリラクエストリカバー
        m_DpRecoverMenu.Init(_item , isFailInDP);

        QuestListMenu.instance.WindowOFF();
        m_DpRecoverObj.SetActive(true);
        m_DpRecoverItemSelectObj.SetActive(false);
    }

    /// <summary>
    /// Dreamリカバリーアイテム選択画面を遷移する
    /// </summary>
    public void ChangeDpRecoverItemSelectWindow()
    {
        // Swaps the recovery screen for the item picker; the picker is initialised after it is
        // activated.
        m_DpRecoverObj.SetActive(false);
        m_DpRecoverItemSelectObj.SetActive(true);
        m_DpRecoverItemSelectMenu.Init(false);
    }

    /// <summary>
    /// Dreamリカバーアイテム使用する後の画面に遷移する
    /// </summary>
    /// <param name="bag"></param>
    public void ChangeDpRecoverWindow_UseItem(InventoryListResponsePacket.Bag bag)
    {
        // Same screen switch as ChangeDpRecoverWindow, but the recovery menu is initialised with
        // the bag just used instead of a bar's item.
        WindowOFF();
        QuestListMenu.instance.WindowOFF();
        m_DpRecoverObj.SetActive(true);
        m_DpRecoverItemSelectObj.SetActive(false);
        m_DpRecoverMenu.Init_UseItem(bag);
    }

    /// <summary>
    /// Disabling the collider stops clicks; the sprite and label are tinted to show the state.
    /// </summary>
    private void SetButtonEnable(GameObject _btnObj, UISlicedSprite _sprite, UILabel _label, bool _b)
    {
        _btnObj.GetComponent<Collider>().enabled = _b;
        _sprite.color = _b ? ON_BUTTON_COLOR : OFF_BUTTON_COLOR;
        _label.color = _b ? ON_BUTTON_COLOR : OFF_BUTTON_COLOR;
    }


    #endregion // Guerrilla DP recover

    /// <summary>
    /// 未受諾クエストの表示
    /// </summary>
    private void ChangeNotMatchNpcDetailView()
	{
		// The layout methods move the frame and panel to the same y and give the frame and both
		// scroll bars the same height. The panel moves with the frame because clipRange is centred
		// on the panel. Here the clip height equals the frame height of 400.
		m_questDetailFrame.transform.localPosition = new Vector3(-7, 45, 0);
		m_questDetailFrame.transform.localScale = new Vector3(467, 400, 1);
		// Panelの切り取り範囲変更
		UIPanel sp = m_questDetailPanel.GetComponent<UIPanel>();
		// clipRange is centre x, centre y, width, height in the panel's local space.
		sp.clipRange = new Vector4(0, 0, 457, 400);
		m_questDetailPanel.transform.localPosition = new Vector3(-7, 45, 0);

		// 詳細表示のバー変更
		m_questDetailScrBarBack.transform.localScale = new Vector3(20, 400, 1);
		m_questDetailScrBarFore.transform.localScale = new Vector3(20, 400, 1);
	}

	/// <summary>
	/// 通常の詳細表示
	/// </summary>
	private void ChangeNormalDetailView()
	{
		// Tallest layout: frame 460 high at y 15, with the clip 10 shorter at 450.
		m_questDetailFrame.transform.localPosition = new Vector3(-7, 15, 0);
		m_questDetailFrame.transform.localScale = new Vector3(467, 460, 1);
		// Panelの切り取り範囲変更
		UIPanel sp = m_questDetailPanel.GetComponent<UIPanel>();
		sp.clipRange = new Vector4(0, 0, 457, 450);
		m_questDetailPanel.transform.localPosition = new Vector3(-7, 15, 0);

		// 詳細表示のバー変更
		m_questDetailScrBarBack.transform.localScale = new Vector3(20, 460, 1);
		m_questDetailScrBarFore.transform.localScale = new Vector3(20, 460, 1);
	}

	/// <summary>
	/// オープンクエストの詳細表示
	/// </summary>
	private void ChangeOpenQuestDetailView()
	{
		// Open quests get a 380 frame at y 55 with a 370 clip.
		m_questDetailFrame.transform.localPosition = new Vector3(-7, 55, 0);
		m_questDetailFrame.transform.localScale = new Vector3(467, 380, 1);
		// Panelの切り取り範囲変更
		UIPanel sp = m_questDetailPanel.GetComponent<UIPanel>();
		sp.clipRange = new Vector4(0, 0, 457, 370);
		m_questDetailPanel.transform.localPosition = new Vector3(-7, 55, 0);

		// 詳細表示のバー変更
		m_questDetailScrBarBack.transform.localScale = new Vector3(20, 380, 1);
		m_questDetailScrBarFore.transform.localScale = new Vector3(20, 380, 1);
	}

	/// <summary>
	/// ゲリラの詳細表示
	/// </summary>
	private void ChangeGuerrillaDetailView()
	{
		// Guerrilla quests get the shortest area (300 frame, 290 clip) at y 95.
		m_questDetailFrame.transform.localPosition = new Vector3(-7, 95, 0);
		m_questDetailFrame.transform.localScale = new Vector3(467, 300, 1);
		// Panelの切り取り範囲変更
		UIPanel sp = m_questDetailPanel.GetComponent<UIPanel>();
		sp.clipRange = new Vector4(0, 0, 457, 290);
		m_questDetailPanel.transform.localPosition = new Vector3(-7, 95, 0);

		// 詳細表示のバー変更
		m_questDetailScrBarBack.transform.localScale = new Vector3(20, 300, 1);
		m_questDetailScrBarFore.transform.localScale = new Vector3(20, 300, 1);

        // ゲリラ関連UI初期化
        dpStatusFetchedTime = UnityEngine.Time.unscaledTime;
        // Called after dpStatusFetchedTime is reset, so the countdown starts from zero elapsed
        // seconds.
        UpdateGuerrillaUI();
    }

    // ゲリラクエスト関連UIを更新する処理
    private void UpdateGuerrillaUI()
    {
        // The enter button is usable only when current DP covers the quest's costDP.
        m_guerrillaQuestDpEnterLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.DETAIL_DP_ENTER), m_questElement.costDP);
        SetButtonEnable(m_guerrillaEnterButtonObj, m_guerrillaEnterButtonSprite, m_guerrillaQuestDpEnterLabel, IsCostDpSatisfied());

        string dpStatusText;
        string dpTimeText;
        DpTimeUpdate(out dpStatusText, out dpTimeText);
        // Shows the DP status and the time to full DP on two lines.
        m_guerrillaQuestDpInfoLabel.text = dpStatusText + "\n" + dpTimeText;

        // The recover button is usable only while DP is below the maximum.
        SetButtonEnable(m_guerrillaDpRecoverButtonObj, m_guerrillaDpRecoverButtonSprite, m_guerrillaQuestDpRecoverLabel, !IsDpFull());
    }

    /// <summary>
    /// Dp上限ならtrueを返す
    /// </summary>
    /// <returns></returns>
    private bool IsDpFull()
    {
        var dp = QuestOrderCategoryMenu.instance.DP;
        // For example, DP 120 with maxDp 120 counts as full.
        return dp >= maxDp;
    }

    /// <summary>
    /// 消費Dp満たしているならtrueを返す
    /// </summary>
    /// <returns></returns>
    private bool IsCostDpSatisfied()
    {
        var dp = QuestOrderCategoryMenu.instance.DP;
        // For example, DP 30 and costDP 30 satisfies the cost.
        return dp >= m_questElement.costDP;
    }

	/// <summary>
	/// 【ゲリラのみ】即時開放した際に何もデータを持ってない為、
	/// マップ選択画面に遷移できないので、サーバーから無理矢理取得させて演出だけ突っ込む
	/// </summary>
	private IEnumerator MakeEnterInstanceMap()
	{
		// Sends the join request, then marks first clears; the coroutine never yields, so all of
		// this runs in its first step.
		GuerrillaPeriodInstance.JoinGuerrillaRequest(m_questElement.questCode, m_questElement.mapCode);

        // Only quests with a non-zero interval that are not yet flagged are marked SUCCESS,
        // flagged, and first-cleared, so repeat entries skip this.
        if (m_questElement.interval != 0 && ItemControl.GetQuestFlag(m_questElement.questCode) == false)
        {
            QuestUtil.SetQuestStatus(m_questElement.questCode, StatusType.QUEST_CLEAR_STATUS.SUCCESS);
            ItemControl.SetQuestFlag(m_questElement.questCode, true);
            m_questElement.ClearFirst();
        }

        // コード消費の消し込み
        if (ItemControl.CampaignCodeFlag == true)
        {
            // The possession refresh runs as its own coroutine and is not waited on before the
            // window closes.
            CommonUtilBase.StartCoroutine(ItemControl.FetchPossessionStatus(false));
        }

        WindowClose();
		yield break;
	}

	/// <summary>
	/// 【ゲリラのみ】即時開放した際に何もデータを持ってない為、
	/// マップ選択画面に遷移できないので、サーバーから無理矢理取得させて演出だけ突っ込む
	/// </summary>
	private IEnumerator JoinInstanceMap()
	{
		// If the quest has not succeeded as either a PC accept order or a PC report order, the
		// join goes through ModuleGuerrillaPeriod; otherwise the panel's own JoinGuerrillaRequest
		// is used.
		if (QuestUtil.GetStatus(m_questElement.questCode, QuestUtilInfo.OrderCategory.PC_ACCEPT_ORDER) != QUEST_CLEAR_STATUS.SUCCESS
			&& QuestUtil.GetStatus(m_questElement.questCode, QuestUtilInfo.OrderCategory.PC_REPORT_OREDR) != QUEST_CLEAR_STATUS.SUCCESS)
		{
			// NPCを定期開放している場合はcampaign_code=0以下をジョイン
			ModuleGuerrillaPeriod.JoinGuerrillaRequest(m_questElement.questCode, m_questElement.mapCode);
		}
		else
		{
			// 定期開放以外はそのまま
			JoinGuerrillaRequest(m_questElement.questCode, m_questElement.mapCode);
		}

		// Unlike the other entry paths, this first-clear branch also calls AllocationLimitDelete.
		if (m_questElement.interval != 0 && ItemControl.GetQuestFlag(m_questElement.questCode) == false)
		{
			QuestUtil.SetQuestStatus(m_questElement.questCode, StatusType.QUEST_CLEAR_STATUS.SUCCESS);
			ItemControl.SetQuestFlag(m_questElement.questCode, true);
			m_questElement.ClearFirst();
            //解消
            QuestUtil.AllocationLimitDelete();
		}

		// コード消費の消し込み
		if (ItemControl.CampaignCodeFlag == true)
		{
			CommonUtilBase.StartCoroutine(ItemControl.FetchPossessionStatus(false));
		}

		WindowClose();
		// The popup is raised after the window closes, so it appears over the restored category
		// view.
		PopupManager.Instance.PopupDialog("IngameView", WarnCommonMessage.GetMessage(WarnCommonMessage.MessageType.ConfirmCodeUsed));
		QuestOrderCategoryMenu.instance.NPCQuestStoryFlagDelete();
		yield break;
	}

	/// <summary>
	/// 【ゲリラのみ】即時開放した際に何もデータを持ってない為、
	/// マップ選択画面に遷移できないので、サーバーから無理矢理取得させて演出だけ突っ込む
	/// </summary>
	private IEnumerator MakeEnterInstanceWorldBossMap()
	{
		// The boss limit time is set before the join request, and the boss ID is set before the
		// instance ID is created.
		QuestLimitScheduleData.SetBossLimitTime(m_questElement.questCode);
		ModuleQuestLimit.JoinQuestLimitRequest(m_questElement.questCode, m_questElement.mapCode);

		WorldBossInstance.SetWorldBossID(m_questElement.mapCode);
		WorldBossInstance.CreateWorldBossInstanceID();
		// A Hard quest difficulty maps to the local Veryhard setting; any other value leaves the
		// instance difficulty as it is.
		if(MenuData.Quest.WorldBossDifficulty == (int)KnownWorldBossDifficulty.Quest.Hard) // ハード
		{
			WorldBossInstance.SetDifficulty(KnownWorldBossDifficulty.Local.Veryhard);
		}

		WarnMsgLocal.AddMasterInfoToDisposables(m_questElement.mapCode);

		if (m_questElement.interval != 0 && ItemControl.GetQuestFlag(m_questElement.questCode) == false)
		{
			QuestUtil.SetQuestStatus(m_questElement.questCode, StatusType.QUEST_CLEAR_STATUS.SUCCESS);
			ItemControl.SetQuestFlag(m_questElement.questCode, true);
			m_questElement.ClearFirst();
		}

		// コード消費の消し込み
		if (ItemControl.CampaignCodeFlag == true)
		{
			CommonUtilBase.StartCoroutine(ItemControl.FetchPossessionStatus(false));
		}

		WindowClose();
		QuestOrderCategoryMenu.instance.NPCQuestStoryFlagDelete();
		yield break;
	}

	#region Common events

	/// <summary>
	///  子要素がクリックされた
	/// </summary>
	/// <param name="component">クリックされたオブジェクト</param>
	public override void OnChildClick(GameObject component)
	{
		OnClickTask(component);
	}

	private void OnClickTask(GameObject component)
	{
		// All clicks are ignored while a yes/no selection is pending.
		if (isYesNoSelect == false)
		{
			string componentName = component.name;
			// The name-to-code table is built on the first click and cached in bqaz. It has 14
			// entries, and two different names map to code 4. Add throws on a duplicate name, so
			// new entries need unique names and a matching capacity.
			if (bqaz == null)
			{
				Dictionary<string, int> tempButtonTable =new Dictionary<string, int>(14);	// Set Capacity if change table member.
				tempButtonTable.Add(Module.gwn<string>(3159436811u), 2);
				tempButtonTable.Add(Module.gwm<string>(3410779633u), 3);
				tempButtonTable.Add(Module.gwl<string>(673907611u), 9);
				tempButtonTable.Add(Module.gwm<string>(1913780831u), 5);
				tempButtonTable.Add(Module.gwn<string>(808206892u), 6);
				tempButtonTable.Add(Module.gwm<string>(1012855778u), 10);
				tempButtonTable.Add(Module.gwl<string>(2377547677u), 1);
				tempButtonTable.Add(Module.gwo<string>(3617826816u), 4);
				tempButtonTable.Add(Module.gwm<string>(3791254774u), 8);
				tempButtonTable.Add(Module.gwm<string>(287394242u), 11);
				tempButtonTable.Add(Module.gwl<string>(509075101u), 7);
				tempButtonTable.Add(Module.gwp<string>(2035484050u), 4);
				tempButtonTable.Add(Module.gwn<string>(1388603369u), 0);
				tempButtonTable.Add(Module.gwp<string>(4102012752u), 12);

				bqaz = tempButtonTable;
			}
			int func;
			// Null names and names not in the table do nothing.
			if (componentName != null && bqaz.TryGetValue(componentName, out func))
			{
				switch (func)
				{
					case 0: OnClickCancel(); break;
					case 1: OnClickAccept(); break;
					case 2: OnClickFinish(); break;
					case 3: OnClickSuspend(); break;
					case 4: OnClickMapEnter(); break;
					case 5: OnClickJoin(); break;
					case 6: OnClickDeliver(); break;
					case 7: OnClickDpRecover(); break;
					case 8: OnClickOpenQuest(); break;
					// Code 9 runs its handler as a coroutine on this component.
					case 9: StartCoroutine(OnClickViewProgress()); break;
					case 10: OnClickTransfer(); break;
					case 11: OnClickReturn(); break;
					case 12: OnClickReportTransferButton(); break;
				}
			}
		}
	}

	/// <summary>
	/// キャンセルボタンクリック時
	/// </summary>
	private void OnClickCancel()
	{
		WindowClose();
		return;
	}

	/// <summary>
	/// サスペンドボタンクリック時
	/// </summary>
	private void OnClickSuspend()
	{
        // Suspend works only for the four order categories listed; any other category makes the
        // click do nothing.
        switch (m_category)
        {
			case QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER:
			case QuestUtilInfo.OrderCategory.NPC_REPORT_ORDER:
			case QuestUtilInfo.OrderCategory.PC_REPORT_OREDR:
			case QuestUtilInfo.OrderCategory.PC_ACCEPT_ORDER:
				QuestConfirmMenu confirmMenu;
				confirmMenu = OpenQuestConfirmDialog(QuestConfirmMenu.ConfirmType.STOP);
				confirmMenu.SuspendRes = (success =>
				{
					// The transfer and return flags are cleared only when the server reports a
					// successful suspend.
					if(success == true)
					{
						DeleteTransferReturnUsedFlags();
					}
				});

				// Both windows are hidden after the confirm dialog is opened.
				WindowOFF();
				QuestListMenu.instance.WindowOFF();
				break;
		}
    }

	/// <summary>
	/// 【クエストボタン】受注ボタンクリック時
	/// </summary>
	private void OnClickAccept()
	{
		// The accept button is the one of a quest not taken yet (WindowON: NO_ORDER).
		if (m_category == QuestUtilInfo.OrderCategory.NO_ORDER)
		{
			WindowOFF();
			QuestListMenu.instance.WindowOFF();

			// At the accept limit, an OK dialog explains the cap, and its callback reopens both
			// windows. Below the limit, the accept confirmation opens instead.
			if (QuestOrderCategoryMenu.instance.AcceptQuestNum >= QUEST_ACCEPTMAX)
			{
				string headerStr = StringTable.GetStringTable(StringTable.TableData.DIALSG_HADER_NORMAL);
				string textStr = string.Format(StringTable.GetStringTable(StringTable.TableData.DIALOG_QUEST_ACCEPT_MAX), QUEST_ACCEPTMAX);
				OpenOkDialog(headerStr, textStr, () =>
				{
					// ウィンドウを開く
					WindowON();
					QuestListMenu.instance.WindowON();
				});
			}
			else
			{
				OpenQuestConfirmDialog(QuestConfirmMenu.ConfirmType.ACCEPT);
			}
		}
		return;
	}

	/// <summary>
	/// 【クエストボタン】完了ボタンクリック時
	/// </summary>
	private void OnClickFinish()
	{
		QuestFinishMenu finish;
		// Finishing is allowed only for NPC accept and NPC report orders; any other category
		// returns before anything is hidden.
		if (m_category == QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER || m_category == QuestUtilInfo.OrderCategory.NPC_REPORT_ORDER)
		{
            finish = OpenQuestFinishDialog();
        }
        else
        {
            return;
        }

        // The finish dialog gets the quest, campaign, category, bag, equipment info and the
        // current title text.
        finish.InitStart(m_questElement, campaignElement, m_category, Bag, EqInfo, m_titleLabel.text, true);

		DeleteTransferReturnUsedFlags();
		WindowOFF();
		QuestListMenu.instance.WindowOFF();
	}

	private void OnClickDeliver()
    {
        // Delivery follows the same NPC-only rule as finishing; the item picker opens after both
        // windows are hidden.
        if (m_category == QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER || m_category == QuestUtilInfo.OrderCategory.NPC_REPORT_ORDER)
        {
            WindowOFF();
			QuestListMenu.instance.WindowOFF();
		}
		else
		{
			return;
		}

		OpenQuestTargetItemSelectDialog();
	}
	#endregion // Common events
}
