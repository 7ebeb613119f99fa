/*
 * Lists the jobs offered by ThirdJobChangeMenuManager.Inst as selectable bars, shows the selected
 * job in one of three detail views (lock, unlock or master), and runs the job change request with
 * its follow-up refreshes. Awake sets texts, click routing, the help button and focus; Init must
 * be called after that to build the bars from the manager's DispJobInfoList, JobStrageList and
 * NowLevel. Clicks arrive in OnChildClick and are dispatched by GameObject name. m_NowSelectBar is
 * the state shared by the click handlers, the detail views and JobChange, which reads it after the
 * server call returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThirdJobChangeMenu : UiPanelControl
{
	[SerializeField] private UILabel m_LeftTitleLabel;
	[SerializeField]private UILabel m_RightTitleLabel;

	[SerializeField] private UILabel m_CloseButtonLabel;
	[SerializeField] private GameObject m_CloseButton;
	[SerializeField] private GameObject m_OKButton;
	[SerializeField] private UILabel m_OKButtonLabel;
	[SerializeField] private UISprite m_OKButtonSprite;
	[SerializeField] private GameObject m_helpBookButton;
	
	[SerializeField] private GameObject m_LockRoot;
	[SerializeField] private GameObject m_MasterRoot;
	[SerializeField] private GameObject m_UnlockRoot;
	
	[SerializeField] private ScrollBarPanel m_ScrollBarPanel;
	
	[SerializeField] private ItemDescPanel m_LockJobDescPanel;
	[SerializeField] private ItemDescPanel m_LockConditionPanel;
	
	[SerializeField] private GameObject m_SkillListButton;
	[SerializeField] private UISprite m_MasterSkillIConSprite;
	[SerializeField] private UILabel m_MasterSkillNameLabel;
	[SerializeField] private UILabel m_MasterHaveJEXPLabel;
	[SerializeField] private UILabel m_MasterHaveJEXPValLabel;
	[SerializeField] private UILabel m_SkillListLabel;
	[SerializeField] private UILabel m_JobMasterLabel;
	
	[SerializeField] private ItemDescPanel m_UnlockJobDescPanel;
	[SerializeField] private UILabel m_UnlockHaveJEXPLabel;
	[SerializeField] private UILabel m_UnlockHaveJEXPValLabel;
	
	/// <summary>
	/// Cleared while JobChange runs so the back key cannot close the menu during the request;
	/// restored at the end whether the change succeeded or failed.
	/// </summary>
	private bool m_isBackKey;
	
	/// <summary>
	/// Set by every OnChildClick and cleared in Update, so after one click is handled, later clicks
	/// are ignored until the next Update.
	/// </summary>
	private bool m_isClick;
	
	/// <summary>
	/// Bars in creation order; CreateBar selects index 0 first. m_NowSelectBar stays null when no
	/// job passes the filters in CreateBar.
	/// </summary>
	private List<ThirdJobChangeMenuBar> m_JobBarList;
	private ThirdJobChangeMenuBar m_NowSelectBar;
	
	private HelpBookElement m_helpBookElement;
	
	private UIFocusableComponent m_FocusCom;

	protected override void Awake()
	{
		base.Awake();
		
		//UI表示テキスト周りはここでセットする
		SetText();
		
		m_isBackKey = true;
		
		// UiComponentControl forwards clicks on these buttons to OnChildClick on this panel.
		m_CloseButton.AddComponent<UiComponentControl>().panelControll = this;
		
		m_OKButton.AddComponent<UiComponentControl>().panelControll = this;
		
		m_SkillListButton.AddComponent<UiComponentControl>().panelControll = this;
		
		// Must exist before Init, because CreateBar starts with DestroyBar, which clears this
		// list.
		m_JobBarList = new List<ThirdJobChangeMenuBar>();
		
		SetHelpBookElement();
		m_helpBookButton.AddComponent<UiComponentControl>().panelControll = this;
		
		m_isClick = false;
		
		// Registers only the close button here; CreateBar registers the same list again after the
		// bars are built.
		SetFocus();
	}

	public void Init()
	{
		//UIの作成処理開始
		CreateBar();
	}

	private void SetText()
	{
		m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.UI);
		
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.NOTHING);

		m_MasterHaveJEXPLabel.text = StringTable.GetStringTable(StringTable.TableData.JEXP);
		m_UnlockHaveJEXPLabel.text = StringTable.GetStringTable(StringTable.TableData.JEXP);
		
		m_SkillListLabel.text = StringTable.GetStringTable(StringTable.TableData.SKILLLIST);
		
		m_JobMasterLabel.text = StringTable.GetStringTable(StringTable.TableData.JOB_MASTER);
	}

	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(),UIFocusableComponent.OperationMode.ONLY_ESSENTIAL,gameObject);
	}

	private List<GameObject> GetFocusObjList()
	{
		var focusObj = new List<GameObject>();
		
		focusObj.Add(m_CloseButton);

		return focusObj;
	}
	
	private void SetHelpBookElement()
	{
		// The help button is hidden in three cases: no invite entry for this window, an entry that
		// is not enabled, or a help book id that finds no element. In the first two cases
		// m_helpBookElement stays null.
		var helpElement = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.UI_INDEX_THIRD_JOB_CHANGE_MENU);
		if (helpElement.HasValue == false)
		{
			m_helpBookButton.SetActive(false);
			return;
		}
		if(helpElement.Value.isEnable == false)
		{
			m_helpBookButton.SetActive(false);
			//未開放状態
			return;
		}
		m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(helpElement.Value.help_book_id);
		if (m_helpBookElement == null)
		{
			m_helpBookButton.SetActive(false);
		}
	}
	
	private void Update()
	{
		// Re-arms click handling once per frame; see m_isClick.
		m_isClick = false;
	}

	public override void OnChildClick(GameObject component)
	{
		//押した時のフラグ
		if (m_isClick == false)
		{
			// Names that match none of the constants do nothing, but the click still sets
			// m_isClick below.
			var name = component.name;
			
			if (name == GameConstants.THIRD_JOB_CHANGE_CLOSE_BUTTON)
			{
				ClickCloseButton();
			}
			else if (name == GameConstants.THIRD_JOB_CHANGE_HELP_BUTTON)
			{
				ClickHelpBookButton();
			}
			else if(name == GameConstants.THIRD_JOB_CHANGE_OK_BUTTON)
			{
				ClickOKButton();
			}
			else if(name == GameConstants.THIRD_JOB_CHANGE_SKILLLIST_BUTTON)
			{
				ClickSkillListButton();
			}
			else if (name == GameConstants.THIRD_JOB_CHANGE_MENU_BAR_NAME)
			{
				ClickThirdJobChangeBar(component);
			}
		}
		
		m_isClick = true;
	}

	public override void OnBackKey()
	{
		// Same as the close button unless JobChange is running.
		if (m_isBackKey)
		{
			ClickCloseButton();
		}
	}

	private void ClickCloseButton()
	{
		//メニュー表示用のオブジェクト毎削除する
		ThirdJobChangeMenuManager.Inst.Close();
	}
	
	private void ClickOKButton()
	{
		//ロック中の時のみ
		if (m_LockRoot.activeSelf)
		{
			// Only the lock view labels OK as JOB_DETAIL; it hands the selected job to the
			// manager's unlock menu instead of changing job.
			ThirdJobChangeMenuManager.Inst.ChangeUnlockMenu(m_NowSelectBar.JobInfo);
		}
		// The OK collider is disabled when the selected job is the current job, so this branch is
		// reached only for a different job. The coroutine runs on the manager because this panel's
		// gameObject is deactivated first, and Unity cannot run a coroutine on an inactive object.
		if (m_MasterRoot.activeSelf || m_UnlockRoot.activeSelf)
		{
			//転職中は画面を非表示にする
			gameObject.SetActive(false);
			
			//転職処理を行う
			ThirdJobChangeMenuManager.Inst.StartCoroutine(JobChange());
		}
	}

	private void ClickSkillListButton()
	{
		ThirdJobChangeMenuManager.Inst.ChangeSkillListMenu(m_NowSelectBar);
	}

	private void ClickThirdJobChangeBar(GameObject barObject)
	{
		var clickBar = barObject.GetComponent<ThirdJobChangeMenuBar>();
		
		//今の選択肢と同じものが選ばれたら処理しない
		if(clickBar == m_NowSelectBar)
		{
			return;
		}
		
		//状態が未設定のものは処理しない
		if (clickBar.JobState == default(ThirdJobChangeMenuBar.ThirdJobState))
		{
			return;
		}
		
		// The new bar is highlighted and the old one cleared before the reference moves;
		// afterwards the detail view is redrawn for the new bar.
		clickBar.Select();
		
		m_NowSelectBar.NotSelect();
		
		m_NowSelectBar = clickBar;
		
		SetJobInfo(clickBar.JobState, clickBar.JobInfo);
	}

	private void ClickHelpBookButton()
	{
		if (m_helpBookElement == null)
		{
			return;
		}
		// The panel is hidden while the help content is open. The callback shows it again whatever
		// bool result it receives.
		gameObject.SetActive(false);
		var helpLoadObj = HelpContentExec.Create((bool res) => gameObject.SetActive(true)
			, m_helpBookElement);
	}
	
	private void SetJobInfo(ThirdJobChangeMenuBar.ThirdJobState state, JobElement jobInfo)
	{
		// A state that matches none of the cases leaves the current view as it is.
		switch (state)
		{
			case ThirdJobChangeMenuBar.ThirdJobState.Lock:
				//Lockの処理時
				SetLockInfo(jobInfo);
				break;
			case ThirdJobChangeMenuBar.ThirdJobState.Unlock:
				//Unlockの時
				SetUnlockInfo(jobInfo);
				break;
			case ThirdJobChangeMenuBar.ThirdJobState.Master:
				//Masterの時
				SetMasterInfo(jobInfo);
				break;
		}
	}

	private void SetMasterInfo(JobElement jobInfo)
	{
		m_LockRoot.SetActive(false);
		
		//現在のボタンがGrayの場合はColiderもとる
		
		//現在のジョブの履歴情報を保持
		var strageList = ThirdJobChangeMenuManager.Inst.JobStrageList;

		// Starts with default field values. The loop keeps the last entry whose job_no matches.
		// With no match, job_exp and master_skillitem_no keep their defaults, so the fallback icon
		// below is used.
		JobStrageRespons.JobStrageInfo nowJobStrage = new JobStrageRespons.JobStrageInfo();
		
		for (int i = 0; i < strageList.Count; i++)
		{
			var strageInfo = strageList[i];
			
			if (strageInfo.job_no != jobInfo.id)
			{
				continue;
			}
			
			nowJobStrage = strageInfo;
		}

		// A nonzero master skill number is looked up in skillItemData for its icon and Japanese
		// name.
		if (nowJobStrage.master_skillitem_no != 0)
		{
			var skillInfo = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(nowJobStrage.master_skillitem_no);
			
			AtlasResources.inst.SetSkillSpriteAtlas(m_MasterSkillIConSprite,skillInfo.icon_texture_name);
			
			m_MasterSkillNameLabel.text = skillInfo.japanese_name;
		}
		else
		{
			// Fixed fallback sprite and STATUP_NO_SELECT text when no master skill is recorded.
			m_MasterSkillIConSprite.atlas = AtlasResources.inst.novice_atlas1;
			
			m_MasterSkillIConSprite.spriteName = "Icon_002_0_000";
			
			m_MasterSkillNameLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUP_NO_SELECT);
		}

		// The current job cannot be confirmed. For it the button is grayed, its collider is off,
		// and the label shows the current job's experience instead.
		if (jobInfo.id == ThirdJobChangeMenuManager.Inst.NowJobNo)
		{
			m_OKButton.GetComponent<Collider>().enabled = false;
			m_OKButtonLabel.color = Color.gray;
			m_OKButtonSprite.color = Color.gray;

			m_MasterHaveJEXPValLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.DECIMAL_STRING),
				ThirdJobChangeMenuManager.Inst.NowJobEXP);
		}
		else
		{
			m_OKButton.GetComponent<Collider>().enabled = true;
			m_OKButtonLabel.color = Color.white;
			m_OKButtonSprite.color = Color.white;
			
			m_MasterHaveJEXPValLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.DECIMAL_STRING),
				nowJobStrage.job_exp);
		}
		
		// Only the master root stays active; the other two roots are switched off around it.
		m_MasterRoot.SetActive(true);
		
		m_UnlockRoot.SetActive(false);
		
		m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.JOB_CHANGE);
		
		m_RightTitleLabel.text = jobInfo.name;
	}
	
	private void SetLockInfo(JobElement jobInfo)
	{
		m_LockRoot.SetActive(true);
		
		m_UnlockRoot.SetActive(false);
		
		m_MasterRoot.SetActive(false);
		
		ItemElement unlockItem;
		JobElement needJob;
		// CreateBar builds bars only for jobs with a non-null setting entry, so this lookup has
		// one for any bar that can be selected.
		SecondFeatureSettingElement addData = GlobalResources.GLOBAL_RESOURCES.secondFeatureSettingData.find(jobInfo.id);

		var lockConditionText = string.Empty;
		
		//ロック中の情報をセットする
		lockConditionText = string.Format(StringTable.GetStringTable(StringTable.TableData.CLASS_TO_UNLOCK),
			addData.unlockLevel, StringTable.GetStringTable(StringTable.TableData.HYPHEN));

		// After the CLASS_TO_UNLOCK line, one segment is appended for each required master job.
		// The string returned by the first Format is used again as a format, so HAVE_WITH must
		// still hold a placeholder for the MASTER text once the job name is filled in.
		foreach (var needMasterIDList in addData.needMasterJobIDList)
		{
			needJob = GlobalResources.GLOBAL_RESOURCES.jobData.FindByJobID(needMasterIDList);
			var haveString = string.Format(StringTable.GetStringTable(StringTable.TableData.HAVE_WITH),
				needJob.name);

			lockConditionText += string.Format(haveString, StringTable.GetStringTable(StringTable.TableData.MASTER));
		}

		// One NEED_ITEM segment per required item, holding its jpName and count, in the
		// dictionary's enumeration order.
		foreach (var unlockItemProp in addData.unlockItemDict.Keys)
		{
			unlockItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(unlockItemProp);
			var needCount = addData.unlockItemDict[unlockItemProp];
			
			lockConditionText += string.Format(StringTable.GetStringTable(StringTable.TableData.NEED_ITEM),
				unlockItem.jpName, needCount);
		}

		// Each description panel gets ScrollReset right after its text is replaced.
		m_LockConditionPanel.DescText = lockConditionText;
		m_LockConditionPanel.ScrollReset();
		
		m_RightTitleLabel.text = jobInfo.name;
		
		m_LockJobDescPanel.DescText = jobInfo.descript;
		m_LockJobDescPanel.ScrollReset();
		
		// The lock view always re-enables OK and turns it white again, undoing the gray that the
		// master or unlock view sets for the current job.
		m_OKButton.GetComponent<Collider>().enabled = true;
		m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.JOB_DETAIL);
		m_OKButtonLabel.color = Color.white;
		m_OKButtonSprite.color = Color.white;
	}

	private void SetUnlockInfo(JobElement jobInfo)
	{
		m_LockRoot.SetActive(false);
		
		m_UnlockRoot.SetActive(true);
		
		m_MasterRoot.SetActive(false);
		
		//現在のボタンがGrayの場合はColiderもとる
		
		//現在のジョブの履歴情報を保持
		var strageList = ThirdJobChangeMenuManager.Inst.JobStrageList;
		
		JobStrageRespons.JobStrageInfo nowJobStrage = new JobStrageRespons.JobStrageInfo();
		
		// Same storage lookup as SetMasterInfo: the last matching entry wins, and defaults are
		// used when nothing matches.
		for (int i = 0; i < strageList.Count; i++)
		{
			var strageInfo = strageList[i];
			
			if (strageInfo.job_no != jobInfo.id)
			{
				continue;
			}
			
			nowJobStrage = strageInfo;
		}

		// Same rule as the master view: the current job cannot be confirmed, and its experience
		// comes from the manager instead of the storage entry.
		if (jobInfo.id == ThirdJobChangeMenuManager.Inst.NowJobNo)
		{
			m_OKButton.GetComponent<Collider>().enabled = false;
			m_OKButtonLabel.color = Color.gray;
			m_OKButtonSprite.color = Color.gray;
			
			m_UnlockHaveJEXPValLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.DECIMAL_STRING),
				ThirdJobChangeMenuManager.Inst.NowJobEXP);
		}
		else
		{
			m_OKButton.GetComponent<Collider>().enabled = true;
			m_OKButtonLabel.color = Color.white;
			m_OKButtonSprite.color = Color.white;
			
			m_UnlockHaveJEXPValLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.DECIMAL_STRING),
				nowJobStrage.job_exp);
		}
		
		m_UnlockRoot.SetActive(true);
		
		m_UnlockJobDescPanel.DescText = jobInfo.descript;
		m_UnlockJobDescPanel.ScrollReset();
		
		m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.JOB_CHANGE);
		
		m_RightTitleLabel.text = jobInfo.name;
	}
	
	private IEnumerator JobChange()
	{
		// These stay ERROR and 0 if the callback never assigns them, which shows the failure
		// message and no equipment notice.
		var jobChangeRes = ServerApiResult.ERROR;
		var jobChangeTakeOff = 0;

		m_isBackKey = false;
		CommonUtilBase.CreateConnectDialog();
		// The connect dialog covers only the server call. The job id comes from m_NowSelectBar at
		// the moment the call starts.
		yield return CommonApi.JobChangeStart((res, takeOff) =>
		{
			jobChangeRes = res;
			jobChangeTakeOff = takeOff;
		}, m_NowSelectBar.JobInfo.id);
		CommonUtilBase.DeleteConnectDialog();

		// The result window is created from the ConnectDialog prefab path and given an OKWindow
		// component.
		var windowObject = CommonApiBase.CreateUi(ConnectDialog.RELEATIVE_PATH,ConnectDialog.DIALOG_PREFAB);
		OKWindow window = windowObject.AddComponent<OKWindow>();
		window.SetButtonText(StringTable.GetStringTable(StringTable.TableData.COMMON_YES));

		// The removed-equipment notice depends only on takeOff being 1, not on whether the job
		// change succeeded.
		if (jobChangeTakeOff == 1)
		{
			//装備が外れたことを通知する
			GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.REMOVED_EQUIP), false);
		}

		if (jobChangeRes == ServerApiResult.SUCCESS)
		{
			//完了報告
			window.SetText(StringTable.GetStringTable(StringTable.TableData.JOB_CHANGE_WINDOW_MESSAGE_1),
				string.Format(StringTable.GetStringTable(StringTable.TableData.JOB_CHANGE_WINDOW_MESSAGE_2), m_NowSelectBar.JobInfo.name));
		}
		else
		{
			//エラーの時
			window.SetText(StringTable.GetStringTable(StringTable.TableData.JOB_CHANGE_POP_MESSAGE_1),
				StringTable.GetStringTable(StringTable.TableData.JOB_CHANGE_POP_MESSAGE_2));
		}

		window.SetModal();

		// Polls until the player closes the OK window, which deactivates windowObject, and only then
		// tears it down.
		while (windowObject.activeSelf)
		{
			yield return null;
		}

		// Destroyed only after the loop sees it inactive.
		DestroyImmediate(windowObject);

		// The refresh runs in order: character status, then job storage, then equipment and
		// avatar, then the skill shortcut check, then the skill boost list. The detail view is
		// redrawn afterwards, so it reads the refreshed storage. The bar's JobState is not
		// recomputed here; the view is redrawn with the state the bar already had.
		if (jobChangeRes == ServerApiResult.SUCCESS)
		{
			//ここでジョブの処理の反映をおこなう
			CommonUtilBase.CreateConnectDialog();
			yield return ThirdJobChangeMenuManager.Inst.StartCoroutine(ThirdJobChangeMenuManager.Inst.GetCharcterStatus());

			yield return ThirdJobChangeMenuManager.Inst.StartCoroutine(ThirdJobChangeMenuManager.Inst.GetJobStrageInfo());

			yield return ThirdJobChangeMenuManager.Inst.StartCoroutine(RemoveEquip());

			yield return RemoveSkill();

			yield return ThirdJobChangeMenuManager.Inst.StartCoroutine(PlayerController.inst.LoadSkillBoostList());

			CommonUtilBase.DeleteConnectDialog();

			SetJobInfo(m_NowSelectBar.JobState, m_NowSelectBar.JobInfo);
		}

		// Back key and panel are restored on both success and failure.
		m_isBackKey = true;
		gameObject.SetActive(true);
		yield return null;
	}

	/// <summary>
	/// Returns the started Coroutine so JobChange can yield on it directly.
	/// </summary>
	public static Coroutine RemoveSkill()
	{
		return CommonUtilBase.StartCoroutine(ShortCutManager.m_inst.ShortcutSkillLearningCheck(null, null, 0.0f, true));
	}

	/// <summary>
	/// Fetches the equipment list, then the inventory bag, and passes both to
	/// AvatarUtil.SetAvatarTask. The cast to FieldPlayerController throws InvalidCastException if
	/// the player is another controller type.
	/// </summary>
	public static IEnumerator RemoveEquip()
	{
		EquipListResponsePacket eqResPacket = null;
		//装備データ取得
		var req = new EquipListRequestPacket();
		yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>(
			new System.Action<EquipListResponsePacket>(equipList => eqResPacket = equipList)
			, req
		);

		//アイテムデータ取得
		InventoryListResponsePacket.Bag[] items = null;
		yield return CommonApi.GetInventoryItemListStart(itemsResult => items = itemsResult.inBag);

		//avatar変更
		yield return ThirdJobChangeMenuManager.Inst.StartCoroutine(AvatarUtil.SetAvatarTask((FieldPlayerController)PlayerController.inst, eqResPacket, items));
	}

	/// <summary>
	/// Rebuilds the bars from scratch. A job is skipped when it has no secondFeatureSettingData
	/// entry or its unlockLevel exceeds NowLevel; for example, unlockLevel 50 with NowLevel 45 is
	/// skipped, while 45 with 45 is shown.
	/// </summary>
	private void CreateBar()
	{
		DestroyBar();

		m_NowSelectBar = null;
		
		foreach (var jobInfo in ThirdJobChangeMenuManager.Inst.DispJobInfoList)
		{
			var secondAddInfo = GlobalResources.GLOBAL_RESOURCES.secondFeatureSettingData.find(jobInfo.id);
			if (secondAddInfo == null)
			{
				continue;
			}

			//解放レベルに達していないジョブは表示しない
			if (secondAddInfo.unlockLevel > ThirdJobChangeMenuManager.Inst.NowLevel)
			{
				continue;
			}

			var jobBarObj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.THIRD_JOB_BAR_PREF_NAME, true);

			var jobBarScript = jobBarObj.GetComponent<ThirdJobChangeMenuBar>();

			jobBarScript.JobInfo = jobInfo;
				
			m_ScrollBarPanel.AddBar(jobBarObj.gameObject, this);

			// State rule: a job with a storage entry that is not mastered becomes Unlock, a
			// mastered job becomes Master whether or not it has an entry, and every other job
			// becomes Lock.
			m_JobBarList.Add(jobBarScript);
				
			//習得しているかどうか、Masterかどうかを検証
			if (IsUnlock(jobInfo.id) && !ThirdJobChangeMenuManager.Inst.IsMaster(jobInfo.id))
			{
				//習得済みのジョブの場合
				jobBarScript.JobState = ThirdJobChangeMenuBar.ThirdJobState.Unlock;
			}
			else if(ThirdJobChangeMenuManager.Inst.IsMaster(jobInfo.id))
			{
				//マスター済み
				jobBarScript.JobState = ThirdJobChangeMenuBar.ThirdJobState.Master;
			}
			else
			{
				jobBarScript.JobState = ThirdJobChangeMenuBar.ThirdJobState.Lock;
			}
		}

		// The first bar shown is preselected and displayed. With no bars, the detail roots are
		// left as they were.
		if (m_JobBarList.Count > 0)
		{
			//現在の仮選択肢
			m_NowSelectBar = m_JobBarList[0];
			
			m_NowSelectBar.Select();

			SetJobInfo(m_NowSelectBar.JobState, m_NowSelectBar.JobInfo);
		}

		//描画位置をリセット
		m_ScrollBarPanel.ScrollReset(false);
		
		// Re-registers focus parts after the rebuild; the list still holds only the close button.
		m_FocusCom.SetParts(GetFocusObjList(),true);
	}

	/// <summary>
	/// True when any storage entry's job_no equals jobID; an empty JobStrageList gives false.
	/// </summary>
	private bool IsUnlock(int jobID)
	{
		foreach (var stragenInfo in ThirdJobChangeMenuManager.Inst.JobStrageList)
		{
			if (stragenInfo.job_no != jobID)
			{
				continue;
			}

			return true;
		}

		return false;
	}

	private void DestroyBar()
	{
		m_NowSelectBar = null;

		// The list is cleared and the scroll panel destroys every bar object it holds, so old bar
		// references do not survive a rebuild.
		m_JobBarList.Clear();
		
		m_ScrollBarPanel.AllBarDestroy();
	}
}
