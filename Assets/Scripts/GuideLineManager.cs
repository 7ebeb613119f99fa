/*
 * Runs a step-by-step guideline: the guideline data fills a queue of elements, and a coroutine
 * walks that queue. The walk applies the menu, sub-menu and shortcut masks, the focus targets and
 * the inform texts it passes, and skips elements already achieved. It stops at the first element
 * whose quest or achievement condition is not yet met, then shows the line object and mission
 * panel for it. Quest manager events re-test the current element and start a new walk when it is
 * met. isUpdatingTask lets only one walk run at a time, and achievedGuideLineList remembers met
 * ids until ClearCache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GuidelineManager
{
	private enum NotifyType
	{
		QUEST_ACCEPT,
		QUEST_STOP,
		QUEST_CLEAR,

		ACHIEVEMENT_CLEAR,
	}

	/// <summary>
	/// Maps each condition type to a status coroutine that reports through its callback whether the
	/// current element's condition holds.
	/// </summary>
	private Dictionary<GuideLineElement.ConditionType, System.Func<Action<bool>, IEnumerator>> progressStatusFuncDic = new Dictionary<GuideLineElement.ConditionType, Func<Action<bool>, IEnumerator>>();

	/// <summary>
	/// Maps each quest manager notification to a test that decides whether the current element is
	/// now met and a new walk should start.
	/// </summary>
	private Dictionary<NotifyType, System.Func<int, bool>> receivedNotifyCallFuncDic = new Dictionary<NotifyType, System.Func<int, bool>>();

	private GuideLineElement m_processingGuideLineEle = null;
	public GuideLineElement ProcessingGuideLine
	{
		get { return m_processingGuideLineEle; }
	}

	/// <summary>
	/// Elements that have not been reached yet; dequeued elements are never requeued, so each mask
	/// or text element is applied only by the walk that dequeues it.
	/// </summary>
	private Queue<GuideLineElement> m_guideLineQueue = new Queue<GuideLineElement>();

	/// <summary>
	/// Ids of guidelines found met, so a later walk skips them without re-checking their
	/// conditions.
	/// </summary>
	private HashSet<int> achievedGuideLineList = new HashSet<int>();

	private GuideLineObject m_lineObject = null;

	private bool isUpdatingTask = false;
	public bool IsUpdating
	{
		get { return isUpdatingTask; }
	}

	/// <summary>
	/// Kept so that a line object or mission panel created later starts with the same visibility as
	/// the one last set.
	/// </summary>
	private bool isVisible = false;

	private bool m_isGuideLineDispEnable = true;

	private bool m_isMissionPanelDispEnable = true;

	public bool Visible
	{
		set
		{
			isVisible = value;
			if (m_lineObject != null)
			{
				m_lineObject.SetActive(value);
			}

			if (!m_mission_display.Existing) { return; }
			m_mission_display.SetActive(value);
		}
	}

	/// <summary>
	/// Needs GameSystem.inst.questManager to exist when constructed, since all five event handlers
	/// are subscribed here.
	/// </summary>
	public GuidelineManager()
	{
		progressStatusFuncDic.Add(GuideLineElement.ConditionType.QUEST_ACCEPT, IsQuestAcceptStatus);
		progressStatusFuncDic.Add(GuideLineElement.ConditionType.QUEST_PROGRESS, IsQuestProgresStatus);
		progressStatusFuncDic.Add(GuideLineElement.ConditionType.QUEST_CLEAR, IsQuestClearStatus);
		progressStatusFuncDic.Add(GuideLineElement.ConditionType.ACHIEVEMENT_CLEAR, IsAchievementClearStatus);

		//クリア状態から解除するイベントを追加
		{
			receivedNotifyCallFuncDic.Add(NotifyType.QUEST_ACCEPT, HasAchievedWhenAcceptedQuest);
			receivedNotifyCallFuncDic.Add(NotifyType.QUEST_STOP, HasAchievedWhenStoppedQuest);
			receivedNotifyCallFuncDic.Add(NotifyType.QUEST_CLEAR, HasAchievedWhenClearedQuest);
			receivedNotifyCallFuncDic.Add(NotifyType.ACHIEVEMENT_CLEAR, HasAchievedWhenClearedAchievement);

			GameSystem.inst.questManager.OnAcceptQuestEvent += OnNotifyAcceptQuestId;
			GameSystem.inst.questManager.OnStopQuestEvent += OnNotifyStopQuestid;
			GameSystem.inst.questManager.OnClearQuestEvent += OnNotifyClearQuestId;
			GameSystem.inst.questManager.OnProgressQuestEvent += OnNotifyProgressQuest;
			GameSystem.inst.questManager.OnClearAchievementEvent += OnNotifyClearAchievementId;
		}

		m_isMissionPanelDispEnable = CommonApi.LoadMissionDispEnbale();
		m_isGuideLineDispEnable = CommonApi.LoadGuideLineDipsEnable();
	}

	private IGuideLineMissionDisplay m_mission_display = new GuideLineMissionDisplay1();

	/// <summary>
	/// The prefab is loaded and instantiated only on first use; later calls re-initialise the same
	/// object for the new element.
	/// </summary>
	private void CreateGuideLineObject(GuideLineElement ele)
	{
		UnityEngine.Object lineObj_src = null;

		if (m_lineObject == null)
		{
			lineObj_src = Resources.Load("QuestGuideLine/GuideLineCanvas");
			var line = UnityEngine.Object.Instantiate(lineObj_src) as GameObject;
			m_lineObject = line.GetComponent<GuideLineObject>();
		}

		m_lineObject.Init(ele, m_isGuideLineDispEnable);
		m_lineObject.SetActive(isVisible);
	}

	/// <summary>
	/// On a WvW server the guideline is torn down and nothing is shown; otherwise the queue is
	/// filled, its head becomes current and the first walk runs without sound.
	/// </summary>
	public IEnumerator CheckGuideLineCreate()
	{
		if ( GameConstants.IsWvWServer( ServerInfo.currentServerInfo.serverGroupNo ) )
		{
			//--- WvWサーバー
			Reset();
			yield break;
		}

		GuideLineData guide_line_data = GlobalResources.GLOBAL_RESOURCES.guideLineData;
		guide_line_data.GetElementToQueue(ref m_guideLineQueue);

		//先頭を処理中に入れる
		m_processingGuideLineEle = GetNextElement();

		yield return CommonUtilBase.StartCoroutine(CreateGuideLineAsync(true));
	}

	/// <summary>
	/// Leaves achievedGuideLineList untouched, so a later walk still skips guidelines already met.
	/// </summary>
	public void Reset()
	{
		isUpdatingTask = false;
		m_guideLineQueue.Clear();
		m_processingGuideLineEle = null;
		if (m_lineObject != null)
			UnityEngine.Object.Destroy(m_lineObject.gameObject);

		m_mission_display.Delete();
	}

	/// <summary>
	/// Returns null on an empty queue, which the walk reads as every guideline being finished.
	/// </summary>
	private GuideLineElement GetNextElement()
	{
		GuideLineElement ret;

		if (m_guideLineQueue.Count > 0)
		{
			ret = m_guideLineQueue.Dequeue();
		}
		else
		{
			ret = null;
		}

		return ret;

	}


	/// <summary>
	/// Started both at login and from quest events; waiting on isUpdatingTask keeps these calls
	/// from walking the shared queue at the same time.
	/// </summary>
	private IEnumerator CreateGuideLineAsync(bool isFromLogin=false)
	{
		//他の更新処理が終わるまで待つ
		yield return new WaitWhile(() => isUpdatingTask);
		isUpdatingTask = true;

		if (!GameSystem.inst.questManager.isLoadedClearedAchievement)
		{
			yield return new WaitUntil(() => GameSystem.inst.questManager.isLoadedClearedAchievement);
		}

		// The masks, focus target and text are locals, so each walk collects and applies only the
		// entries it dequeues itself.
		int? menuMask = null;
		int? shortcutMask = null;
		int?[] subMenuMasks = new int?[4];
		GuideLineElement.TargetInfo? targetInfo = null;
		int targetCount = 0;
		String missionDescText = null;
		int missionDescCount = 0;

		while (true)
		{
			if (m_processingGuideLineEle == null)
			{
				//ガイドラインは全部終了
				Reset();
				isUpdatingTask = false;
				yield break;
			}

			var info = m_processingGuideLineEle.targetInfo;

			// Digit 10^p of the id sets one bit, with the ones digit landing in the highest of
			// four bits: id 1010 has digits 0,1,0,1 for p=0..3, giving binary 0101, so mask 5.
			if (info.type == GuideLineElement.TargetType.MENU_MASK)
			{
				int mask = 0;
				for (int p = 0; p < 4; p++)
				{
					mask <<= 1;
					if ((info.id / (int)Mathf.Pow(10, p)) % 10 != 0)
					{
						mask++;
					}
				}
				menuMask = mask;
				m_processingGuideLineEle = GetNextElement();
				continue;
			}

			if (info.type == GuideLineElement.TargetType.SUB_MENU_MASK)
			{
				// The ninth digit picks which of the four sub-menu slots gets the mask; 0 skips
				// the entry. The lower eight digits map to bits in the same order, so id 200000011
				// stores mask 3 in slot index 1.
				int subMenuNo = (info.id / (int)Mathf.Pow(10, 8)) % 10;
				if (subMenuNo > 0)
				{
					int mask = 0;
					for (int p = 7; p >= 0; p--)
					{
						mask <<= 1;
						if ((info.id / (int)Mathf.Pow(10, p)) % 10 != 0)
						{
							mask++;
						}
					}
					subMenuMasks[subMenuNo - 1] = mask;
				}
				m_processingGuideLineEle = GetNextElement();
				continue;
			}

			if (info.type == GuideLineElement.TargetType.SHORT_CUT_MASK)
			{
				int mask = 0;
				// Digit 10^p sets bit p, so id 1001 gives binary 1001, mask 9.
				for (int p = 3; p >= 0; p--)
				{
					mask <<= 1;
					if ((info.id / (int)Mathf.Pow(10, p)) % 10 != 0)
					{
						mask++;
					}
				}
				shortcutMask = mask;
				m_processingGuideLineEle = GetNextElement();
				continue;
			}

			// A focus target is only recorded here; its counter restarts so the next condition
			// elements decide whether it survives.
			if (info.type == GuideLineElement.TargetType.DEFAULT_MENU ||
				info.type == GuideLineElement.TargetType.DEFAULT_MENU_SUB ||
				info.type == GuideLineElement.TargetType.SHORT_CUT_BUTTON ||
				info.type == GuideLineElement.TargetType.AUTO_GUIDE_BUTTON)
			{
				targetInfo = info;
				targetCount = 0;
				m_processingGuideLineEle = GetNextElement();
				continue;
			}

			if (info.type == GuideLineElement.TargetType.INFORM_TEXT)
			{
				missionDescText = m_processingGuideLineEle.missionDescText;
				missionDescCount = 0;
				m_processingGuideLineEle = GetNextElement();
				continue;
			}

			//フォーカス対象は2つ先のガイドラインまで有効
			if (targetInfo.HasValue)
			{
				targetCount = targetCount + 1;
				if (targetCount >= 2)
				{
					targetInfo = null;
				}
			}

			// Same two-step limit as the focus target, applied to the inform text.
			if (missionDescText != null)
			{
				missionDescCount = missionDescCount + 1;
				if (missionDescCount >= 2)
				{
					missionDescText = null;
				}
			}

			if (ContainsAchieveGuideLine(m_processingGuideLineEle))
			{
				//既にクリアしているガイドラインなので、次へ進む
				m_processingGuideLineEle = GetNextElement();
				continue;
			}

			//処理中ガイドラインに対する条件待ち
			bool finish = true;
			yield return CommonUtilBase.StartCoroutine(CheckConditionStatus(res => { finish = res; }, m_processingGuideLineEle));

			if (finish)
			{
				achievedGuideLineList.Add(m_processingGuideLineEle.guideID);
				m_processingGuideLineEle = GetNextElement();
				continue;
			}

			break;
		}

		// At login, or when a UI sound is already playing, the guideline sound is not played.
		if (!isFromLogin && !UISoundManager.isPlaying)
		{
			UISoundManager.PlaySound(UISoundManager.SoundType.GuildeLine);
		}

		CreateGuideLineObject(m_processingGuideLineEle);
		CreateMissionPanel(m_processingGuideLineEle);

		if (menuMask.HasValue && DefaultMenuSelectUI.inst != null)
		{
			// The four-bit menu mask fits in a byte and is passed as a menu type value.
			DefaultMenuSelectUI.inst.SetVisibleMask((DefaultMenuSelectUI.MenuType)(byte)menuMask.Value);
		}

		for (int n = 0; n < subMenuMasks.Length; n++)
		{
			if (subMenuMasks[n].HasValue && DefaultMenuSelectUI.inst != null)
			{
				DefaultMenuSelectUI.inst.SetSubMenuVisibleMask(n, (byte)subMenuMasks[n].Value);
			}
		}

		if (shortcutMask.HasValue && UIManager.inst.mainUi.shop_shortcut != null)
		{
			UIManager.inst.mainUi.shop_shortcut.SetVisibleMask((byte)shortcutMask.Value);
		}

		if (targetInfo.HasValue)
		{
			switch (targetInfo.Value.type)
			{
				case GuideLineElement.TargetType.DEFAULT_MENU:
					if (DefaultMenuSelectUI.inst != null)
					{
						// A DEFAULT_MENU id is multiplied by ten before use, while a
						// DEFAULT_MENU_SUB id is passed unchanged, and a SHORT_CUT_BUTTON id is
						// passed minus one.
						DefaultMenuSelectUI.inst.SetAutoGuideFocus(targetInfo.Value.id * 10);
					}
					break;
				case GuideLineElement.TargetType.DEFAULT_MENU_SUB:
					if (DefaultMenuSelectUI.inst != null)
					{
						DefaultMenuSelectUI.inst.SetAutoGuideFocus(targetInfo.Value.id);
					}
					break;
				case GuideLineElement.TargetType.SHORT_CUT_BUTTON:
					if (UIManager.inst.mainUi.shop_shortcut != null)
					{
						UIManager.inst.mainUi.shop_shortcut.SetAutoGuideFocus(targetInfo.Value.id - 1);
					}
					break;
				case GuideLineElement.TargetType.AUTO_GUIDE_BUTTON:
					if (AutoGuideButton.inst != null)
					{
						AutoGuideButton.inst.SetAutoGuideFocus(null);
					}
					break;
			}
		}

		if (missionDescText != null)
		{
			InformTextPanel.Create(missionDescText);
		}

		isUpdatingTask = false;
	}

	/// <summary>
	/// Chooses the status coroutine by the current element's condition type; elements already
	/// cached or skipped by achievement report true at once.
	/// </summary>
	private IEnumerator CheckConditionStatus(Action<bool> res, GuideLineElement ele)
	{
		if (ContainsAchieveGuideLine(ele))
		{
			res(true);
			yield break;
		}

		yield return progressStatusFuncDic[m_processingGuideLineEle.conditionType](result => { res(result); });
	}

	/// <summary>
	/// An element also counts as achieved once the achievement named by its skipTriggerId is
	/// cleared, whatever its own condition.
	/// </summary>
	private bool ContainsAchieveGuideLine(GuideLineElement ele)
	{
		if (achievedGuideLineList.Contains(ele.guideID))
			return true;

		return GameSystem.inst.questManager.ContainsClearedAchievement(ele.skipTriggerId);
	}

	/// <summary>
	/// conditionIdList is a list of groups, and the condition holds when every id in any one group
	/// is cleared: [[1,2],[3]] holds if 1 and 2 are both cleared, or 3 is. An empty list reports
	/// false, and an empty group reports true.
	/// </summary>
	private IEnumerator IsQuestClearStatus(Action<bool> res)
	{
		if (!GameSystem.inst.questManager.isLoadedClearedQuest)
		{
			yield return new WaitUntil(() => GameSystem.inst.questManager.isLoadedClearedQuest);
		}

		foreach (var cond in m_processingGuideLineEle.conditionIdList)
		{
			bool isClear = true;

			foreach (var id in cond)
			{
				if (GameSystem.inst.questManager.ContainsClearedQuest(id) == false)
				{
					isClear = false;
					break;
				}
			}

			if (isClear)
			{
				res(true);
				yield break;
			}
		}

		res(false);
	}

	/// <summary>
	/// Runs the clear test first, so a quest already cleared also meets an accept condition;
	/// otherwise the same any-group rule is applied to accepted quests.
	/// </summary>
	private IEnumerator IsQuestAcceptStatus(Action<bool> res)
	{
		//クリア済みなら受注条件も満たしている
		bool isClear = false;
		yield return IsQuestClearStatus(_isClear => { isClear = _isClear; });

		if ( isClear )
		{
			res(isClear);
			yield break;
		}

		if (!GameSystem.inst.questManager.isLoadedAcceptedQuest)
		{
			yield return new WaitUntil(() => GameSystem.inst.questManager.isLoadedAcceptedQuest);
		}

		foreach (var cond in m_processingGuideLineEle.conditionIdList)
		{
			bool isAccepted = true;
			foreach (var id in cond)
			{
				if (GameSystem.inst.questManager.ContainsAcceptedQuest(id) == false)
				{
					isAccepted = false;
					break;
				}
			}

			if (isAccepted)
			{
				res(true);
				yield break;
			}
		}

		res(false);
	}

	/// <summary>
	/// If not yet cleared, asks the progress manager for a check and reports false; the outcome
	/// arrives later through OnNotifyProgressQuest and CheckQuestProgress.
	/// </summary>
	private IEnumerator IsQuestProgresStatus(Action<bool> res)
	{
		bool isClear = false;
		yield return IsQuestClearStatus(_isClear => { isClear = _isClear; });

		if (isClear)
		{
			res(isClear);
			yield break;
		}

		SceneManager.questProgressManager.ReservationQuestProgressCheck(0f, QuestProgressManager.RESERVE_TYPE.DEFAULT);
		res(false);
	}

	/// <summary>
	/// Same any-group rule as the quest tests, applied to cleared achievements.
	/// </summary>
	private IEnumerator IsAchievementClearStatus(Action<bool> res)
	{
		bool isClear = false;

		if (!GameSystem.inst.questManager.isLoadedClearedAchievement)
		{
			yield return new WaitUntil(() => GameSystem.inst.questManager.isLoadedClearedAchievement);
		}

		foreach (var cond in m_processingGuideLineEle.conditionIdList)
		{
			bool allClear = true;
			foreach (var id in cond)
			{
				if (GameSystem.inst.questManager.ContainsClearedAchievement(id) == false)
				{
					allClear = false;
					break;
				}
			}

			if (allClear)
			{
				isClear = allClear;
				break;
			}
		}

		res(isClear);
	}

	public bool ShouldDoCheckQuestProgress()
	{
		return m_processingGuideLineEle != null && m_processingGuideLineEle.conditionType == GuideLineElement.ConditionType.QUEST_PROGRESS;
	}

	/// <summary>
	/// Acts only while the current element waits on quest progress and names this quest; a progress
	/// below 100 is ignored. At 100 or more the element is cached as met and a new walk starts.
	/// </summary>
	public void CheckQuestProgress(int questID, int questProgress)
	{
		if (!ShouldDoCheckQuestProgress())
		{
			return;
		}

		if (!m_processingGuideLineEle.ContainsConditionId(questID))
		{
			return;
		}

		if (questProgress < 100)
		{
			return;
		}

		achievedGuideLineList.Add(m_processingGuideLineEle.guideID);
		CommonUtilBase.StartCoroutine(CreateGuideLineAsync());
	}

	public void OnNotifyAcceptQuestId(int questId)
	{
		CheackProgressCondition(NotifyType.QUEST_ACCEPT, questId);
	}

	public void OnNotifyStopQuestid(int questId)
	{
		CheackProgressCondition(NotifyType.QUEST_STOP, questId);
	}

	public void OnNotifyClearQuestId(int questId)
	{
		CheackProgressCondition(NotifyType.QUEST_CLEAR, questId);
	}

	public void OnNotifyProgressQuest(int questId, int progress)
	{
		CheckQuestProgress(questId, progress);
	}

	public void OnNotifyClearAchievementId(int achievementId)
	{
		CheackProgressCondition(NotifyType.ACHIEVEMENT_CLEAR, achievementId);
	}

	/// <summary>
	/// Notifications are ignored when no element is current, such as after every guideline has
	/// finished or after Reset.
	/// </summary>
	private void CheackProgressCondition(NotifyType type, int id)
	{
		if (m_processingGuideLineEle == null)
		{
			return;
		}

		if (receivedNotifyCallFuncDic[type](id))
		{
			CommonUtilBase.StartCoroutine(CreateGuideLineAsync());
		}
	}

	/// <summary>
	/// Ignores which quest was accepted and re-tests every group of the current element against the
	/// accepted quests.
	/// </summary>
	private bool HasAchievedWhenAcceptedQuest(int questId)
	{
		if(m_processingGuideLineEle.conditionType == GuideLineElement.ConditionType.QUEST_ACCEPT)
		{
			foreach(var cond in m_processingGuideLineEle.conditionIdList)
			{
				bool isAccepted = true;
				foreach(var id in cond)
				{
					if (!GameSystem.inst.questManager.ContainsAcceptedQuest(id))
					{
						isAccepted = false;
						break;
					}
				}

				if (isAccepted)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns false in every case, so stopping a quest never advances the guideline.
	/// </summary>
	private bool HasAchievedWhenStoppedQuest(int questId)
	{
		return false;
	}

	/// <summary>
	/// Accept and progress conditions are also met by clearing, so the clear test covers all three
	/// quest condition types, but only when the cleared quest is one of the element's condition
	/// ids.
	/// </summary>
	private bool HasAchievedWhenClearedQuest(int questId)
	{
		var conditionType = m_processingGuideLineEle.conditionType;
		if (conditionType != GuideLineElement.ConditionType.QUEST_ACCEPT &&
			conditionType != GuideLineElement.ConditionType.QUEST_PROGRESS &&
			conditionType != GuideLineElement.ConditionType.QUEST_CLEAR)
		{
			//クエスト以外の条件はクエストクリアでは不要
			return false;
		}

		if (m_processingGuideLineEle.ContainsConditionId(questId))
		{
			var cond = m_processingGuideLineEle.conditionIdList;

			foreach (var id in cond)
			{
				bool isClear = true;
				foreach (var child in id)
				{
					if (!GameSystem.inst.questManager.ContainsClearedQuest(child))
					{
						isClear = false;
						break;
					}
				}

				if (isClear)
				{
					return true;
				}
			}
		}

		return false;
	}

	private bool HasAchievedWhenClearedAchievement(int achievementId)
	{

		// Matching the skip trigger starts a new walk for any condition type; that walk then skips
		// the element through ContainsAchieveGuideLine.
		if (m_processingGuideLineEle.skipTriggerId == achievementId)
		{
			return true;
		}

		if (m_processingGuideLineEle.conditionType != GuideLineElement.ConditionType.ACHIEVEMENT_CLEAR)
		{
			return false;
		}

		var cond = m_processingGuideLineEle.conditionIdList;
		if (m_processingGuideLineEle.ContainsConditionId(achievementId))
		{
			foreach (var id in cond)
			{
				bool isClear = true;
				foreach (var child in id)
				{
					if (!GameSystem.inst.questManager.ContainsClearedAchievement(child))
					{
						isClear = false;
						break;
					}
				}

				if (isClear)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// ガイドラインのクリアキャッシュをクリアする
	/// </summary>
	public void ClearCache()
	{
		achievedGuideLineList.Clear();
	}

	/// <summary>
	/// ガイドライン,ミッション表示オプションの設定
	/// </summary>
	/// <param name="isDrawLine">ガイドラインか?</param>
	/// <param name="isShowMission">ミッションか?</param>
	public void SettingOptionFlag(bool isDrawLine, bool isShowMission)
	{
		m_isGuideLineDispEnable = isDrawLine;
		m_isMissionPanelDispEnable = isShowMission;
		if (m_lineObject != null)
		{
			m_lineObject.IsPermitDraw = isDrawLine;
		}

		if (m_mission_display.Existing)
		{
			m_mission_display.IsPermitShow = isShowMission;
			// The panel is moved into view only when missions are allowed and the current element
			// has mission text.
			MoveMissionPanel(isShowMission && m_processingGuideLineEle != null && !string.IsNullOrEmpty(m_processingGuideLineEle.missionDescText));
		}
	}

	/// <summary>
	/// Creates the panel on first use with the current visibility; a null element leaves it created
	/// but not initialised.
	/// </summary>
	private void CreateMissionPanel(GuideLineElement ele)
	{
		if (null == m_mission_display)
		{
			return;
		}

		if (!m_mission_display.Existing)
		{
			m_mission_display.CreatePanel();

			m_mission_display.SetActive(isVisible);
		}

		if (ele == null)
		{
			return;
		}
		m_mission_display.Init(ele.missionDescText, m_isMissionPanelDispEnable);

		MoveMissionPanel(!string.IsNullOrEmpty(ele.missionDescText) && m_isMissionPanelDispEnable);
	}

	private void MoveMissionPanel(bool enable)
	{
		m_mission_display.MoveMissionPanel(enable);
	}

	/// <summary>
	/// Deletes any existing panel and swaps in the display for the chosen menu type, with unknown
	/// types falling back to the first display. The new panel is built on the next
	/// CreateMissionPanel call.
	/// </summary>
	public void ChangeMissionDisplay(OptionGraphicSettingWindow.MenuType type)
	{
		if (m_mission_display.Existing)
		{
			m_mission_display.Delete();
		}

		switch (type)
		{
			case OptionGraphicSettingWindow.MenuType.CLASSIC:
				m_mission_display = new GuideLineMissionDisplay1();
				break;
			case OptionGraphicSettingWindow.MenuType.S3:
				m_mission_display = new GuideLineMissionDisplay2();
				break;
			default:
				m_mission_display = new GuideLineMissionDisplay1();
				break;
		}
	}
}
