/*
 * Drives a job-change panel that builds scrollable bars from SecondJobChangeMenuManager's display
 * list, keeps one bar selected and fills one of three detail views (lock, unlock, master) from
 * that bar's state. OnChildClick dispatches by the clicked GameObject's name and accepts one click
 * per frame. Confirming on an unlocked or mastered job hides the panel and runs JobChange on the
 * manager, which calls the server, shows a result window, refreshes stats, storage, equipment and
 * skills, then redraws and shows the panel again. Init must follow Awake, which creates the bar
 * list and focus component that CreateBar uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SecondJobChangeMenu : UiPanelControl
{
	[SerializeField]
	private UILabel m_LeftTitleLabel;

	[SerializeField]
	private UILabel m_RightTitleLabel;

	[SerializeField]
	private UILabel m_CloseButtonLabel;

	[SerializeField]
	private GameObject m_CloseButton;

	[SerializeField]
	private GameObject m_OKButton;

	[SerializeField]
	private UILabel m_OKButtonLabel;

	[SerializeField]
	private UISprite m_OKButtonSprite;

	[SerializeField]
	private GameObject m_helpBookButton;

	/// <summary>
	/// The three detail roots are switched so that SetLockInfo, SetMasterInfo and SetUnlockInfo
	/// each leave exactly one of them active; ClickOKButton reads which one is active to decide
	/// what confirming does.
	/// </summary>
	[SerializeField]
	private GameObject m_LockRoot;

	[SerializeField]
	private GameObject m_MasterRoot;

	[SerializeField]
	private GameObject m_UnlockRoot;

	[SerializeField]
	private ScrollBarPanel m_ScrollBarPanel;

	[SerializeField]
	private ItemDescPanel m_LockJobDescPanel;

	[SerializeField]
	private ItemDescPanel m_LockConditionPanel;

	[SerializeField]
	private GameObject m_SkillListButton;

	[SerializeField]
	private UISprite m_MasterSkillIConSprite;

	[SerializeField]
	private UILabel m_MasterSkillNameLabel;

	[SerializeField]
	private UILabel m_MasterHaveJEXPLabel;

	[SerializeField]
	private UILabel m_MasterHaveJEXPValLabel;

	[SerializeField]
	private UILabel m_SkillListLabel;

	[SerializeField]
	private UILabel m_JobMasterLabel;

	[SerializeField]
	private ItemDescPanel m_UnlockJobDescPanel;

	[SerializeField]
	private UILabel m_UnlockHaveJEXPLabel;

	[SerializeField]
	private UILabel m_UnlockHaveJEXPValLabel;

	/// <summary>
	/// Cleared while JobChange runs, so OnBackKey cannot close the panel in the middle of the
	/// server exchange, and set again when it finishes.
	/// </summary>
	private bool m_isBackKey;

	/// <summary>
	/// Set by the first accepted click and cleared in Update, which limits OnChildClick to one
	/// dispatched click per frame.
	/// </summary>
	private bool m_isClick;

	/// <summary>
	/// Holds every bar in the scroll panel, both base bars and follow-up bars, in creation order;
	/// GetFocusObjList reads it to put the bars first in the focus list.
	/// </summary>
	private List<SecondJobChangeMenuBar> m_JobBarList;

	/// <summary>
	/// The one highlighted bar whose job the detail view shows; ClickSecondJobChangeBar, JobChange
	/// and ClickSkillLIstButton dereference it without a null check.
	/// </summary>
	private SecondJobChangeMenuBar m_NowSelectBar;

	private HelpBookElement m_helpBookElement;

	private UIFocusableComponent m_FocusCom;

	protected override void Awake()
	{
		base.Awake();
		m_isBackKey = true;
		SetText();
		// Each button gets a new UiComponentControl whose panelControll points back to this panel.
		m_CloseButton.AddComponent<UiComponentControl>().panelControll = this;
		m_SkillListButton.AddComponent<UiComponentControl>().panelControll = this;
		m_OKButton.AddComponent<UiComponentControl>().panelControll = this;
		m_helpBookButton.AddComponent<UiComponentControl>().panelControll = this;
		// Created before SetFocus, because GetFocusObjList iterates this list; at this point it is
		// empty, so the focus starts with only the buttons and panels until CreateBar calls
		// SetParts.
		m_JobBarList = new List<SecondJobChangeMenuBar>();
		SetFocus();
		m_isClick = false;
		SetHelpBookElement();
	}

	private void SetText()
	{
		m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_JOB_CHANGE_TITLE_1000);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_CLOSE_BUTTON_0000);
		m_SkillListLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_JOB_CHANGE_BTN_002);
		m_MasterHaveJEXPLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_JOB_CHANGE_TXT_001);
		m_UnlockHaveJEXPLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_JOB_CHANGE_TXT_001);
		m_JobMasterLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_JOB_CHANGE_TXT_002);
	}

	private void SetHelpBookElement()
	{
		// Stays at its default value when no invite entry is found, and m_helpBookElement is then
		// still null, so the help button is hidden.
		ContentInviteElement invite = default(ContentInviteElement);
		ContentInviteElement? contentInviteElement = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.SecondJobChangeMenu);
		if (contentInviteElement.HasValue)
		{
			invite = contentInviteElement.Value;
			m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(invite.help_book_id);
		}
		// The button also stays hidden when an invite exists but is disabled, or when its
		// help_book_id has no help book entry.
		if (!invite.isEnable || m_helpBookElement == null)
		{
			m_helpBookButton.SetActive(false);
		}
	}

	private void Update()
	{
		m_isClick = false;
	}

	public override void OnChildClick(GameObject component)
	{
		if (!m_isClick)
		{
			m_isClick = true;
			// Names that match no branch are ignored, but they still use up this frame's click.
			string childName = component.name;
			if (childName == "close_button")
			{
				ClickCloseButton();
			}
			else if (childName == "OKButton")
			{
				ClickOKButton();
			}
			else if (childName == "help_button")
			{
				ClickHelpBookButton();
			}
			else if (childName == "SecondJobChangeBar")
			{
				ClickSecondJobChangeBar(component);
			}
			else if (childName == "SkillListButton")
			{
				ClickSkillLIstButton();
			}
		}
	}

	/// <summary>
	/// Must be called after Awake; CreateBar relies on m_JobBarList and m_FocusCom, which Awake
	/// creates.
	/// </summary>
	public void Init()
	{
		CreateBar();
	}

	public override void OnBackKey()
	{
		if (m_isBackKey)
		{
			ClickCloseButton();
		}
	}

	private void ClickCloseButton()
	{
		SecondJobChangeMenuManager.Inst.Close();
	}

	private void ClickOKButton()
	{
		// In the lock view the button opens the manager's unlock menu for the selected job instead
		// of changing job.
		if (m_LockRoot.activeSelf)
		{
			SecondJobChangeMenuManager.Inst.ChangeUnlockMenu(m_NowSelectBar.JobInfo);
		}
		else if (m_UnlockRoot.activeSelf || m_MasterRoot.activeSelf)
		{
			// The panel is hidden before the coroutine starts, so the coroutine runs on the
			// manager, because Unity cannot start a coroutine on an inactive GameObject; JobChange
			// shows the panel again when it ends.
			base.gameObject.SetActive(false);
			SecondJobChangeMenuManager.Inst.StartCoroutine(JobChange());
		}
	}

	private void ClickHelpBookButton()
	{
		if (!(m_helpBookElement == null))
		{
			// The panel is hidden while the help content is open, and the callback passed to
			// HelpContentExec.Create makes it visible again.
			base.gameObject.SetActive(false);
			HelpContentExec.Create(delegate
			{
				base.gameObject.SetActive(true);
			}, m_helpBookElement);
		}
	}

	private void ClickSkillLIstButton()
	{
		SecondJobChangeMenuManager.Inst.ChangeSkillListMenu(m_NowSelectBar);
	}

	private void ClickSecondJobChangeBar(GameObject barObject)
	{
		SecondJobChangeMenuBar bar = barObject.GetComponent<SecondJobChangeMenuBar>();
		// Clicking the bar that is already selected, or a bar in Hide state, does nothing, so the
		// detail view is not rebuilt.
		if (bar == m_NowSelectBar || bar.JobState == SecondJobChangeMenuBar.SecondJobState.Hide)
		{
			return;
		}
		m_NowSelectBar.NonSelect();
		m_NowSelectBar = bar;
		m_NowSelectBar.Select();
		SetJobInfo(bar.JobState, bar.JobInfo);
	}

	private void SetJobInfo(SecondJobChangeMenuBar.SecondJobState state, JobElement jobInfo)
	{
		// States other than Lock, Master and Unlock, such as Hide, leave the detail roots and
		// labels as they were.
		switch (state)
		{
		case SecondJobChangeMenuBar.SecondJobState.Lock:
			SetLockInfo(jobInfo);
			break;
		case SecondJobChangeMenuBar.SecondJobState.Master:
			SetMasterInfo(jobInfo);
			break;
		case SecondJobChangeMenuBar.SecondJobState.Unlock:
			SetUnlockInfo(jobInfo);
			break;
		}
	}

	private void SetMasterInfo(JobElement jobInfo)
	{
		m_LockRoot.SetActive(false);
		m_UnlockRoot.SetActive(false);
		m_MasterRoot.SetActive(true);
		m_RightTitleLabel.text = jobInfo.name;
		JobStrageRespons.JobStrageInfo jobStrageInfo = new JobStrageRespons.JobStrageInfo();
		List<JobStrageRespons.JobStrageInfo> jobStrageList = SecondJobChangeMenuManager.Inst.JobStrageList;
		// Finds the storage entry for this job by job_no; when none matches, the freshly
		// constructed JobStrageInfo from above is used.
		for (int i = 0; i < jobStrageList.Count; i++)
		{
			if (jobStrageList[i].job_no == jobInfo.id)
			{
				jobStrageInfo = jobStrageList[i];
				break;
			}
		}
		// A master skill item number of 0 means the job has none, and the question sprite and the
		// STR_JOB_CHANGE_NONE text are shown.
		if (jobStrageInfo.master_skillitem_no != 0)
		{
			SkillItemElement skillItemElement = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(jobStrageInfo.master_skillitem_no);
			AtlasResources.inst.SetSkillSpriteAtlas(m_MasterSkillIConSprite, skillItemElement.icon_texture_name);
			m_MasterSkillNameLabel.text = skillItemElement.japanese_name;
		}
		else
		{
			m_MasterSkillIConSprite.atlas = AtlasResources.inst.novice_atlas1;
			m_MasterSkillIConSprite.spriteName = "question";
			m_MasterSkillNameLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_JOB_CHANGE_NONE);
		}
		m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_JOB_CHANGE_BTN_102);
		// The current job cannot be chosen again, so its OK button loses its collider and is
		// grayed out, and its EXP comes from the manager's NowJobEXP rather than the storage
		// entry.
		if (jobInfo.id == SecondJobChangeMenuManager.Inst.NowJobNo)
		{
			m_OKButton.GetComponent<Collider>().enabled = false;
			m_OKButtonLabel.color = Color.gray;
			m_OKButtonSprite.color = Color.gray;
			m_MasterHaveJEXPValLabel.text = string.Format("{0}", SecondJobChangeMenuManager.Inst.NowJobEXP);
		}
		else
		{
			m_OKButton.GetComponent<Collider>().enabled = true;
			m_OKButtonLabel.color = Color.white;
			m_OKButtonSprite.color = Color.white;
			m_MasterHaveJEXPValLabel.text = string.Format("{0}", jobStrageInfo.job_exp);
		}
	}

	private void SetLockInfo(JobElement jobInfo)
	{
		m_LockRoot.SetActive(true);
		m_UnlockRoot.SetActive(false);
		m_MasterRoot.SetActive(false);
		m_RightTitleLabel.text = jobInfo.name;
		m_LockJobDescPanel.DescText = jobInfo.descript;
		m_LockJobDescPanel.ScrollReset();
		SecondFeatureSettingElement secondFeatureSettingElement = GlobalResources.GLOBAL_RESOURCES.secondFeatureSettingData.find(jobInfo.id);
		string conditionText = string.Empty;
		// The condition text is the unlock-level line, then the STR_JOB_CHANGE_TXT_004 text, then
		// one line per required item; for example an item needing 3 copies adds "・name×3" and a
		// newline.
		conditionText = string.Format(StringTable.GetStringTable(StringTable.TableData.STR_JOB_CHANGE_TXT_003), secondFeatureSettingElement.unlockLevel);
		conditionText += StringTable.GetStringTable(StringTable.TableData.STR_JOB_CHANGE_TXT_004);
		GenericDictionaryExtention.MyCollection<int> keys = secondFeatureSettingElement.unlockItemDict.Keys;
		foreach (int itemNo in keys)
		{
			int itemCount = secondFeatureSettingElement.unlockItemDict[itemNo];
			ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
			conditionText += string.Format("・{0}×{1}\n", itemElement.jpName, itemCount);
		}
		m_LockConditionPanel.DescText = conditionText;
		m_LockConditionPanel.ScrollReset();
		// The lock view always enables the button and uses the BTN_101 label, because it leads to
		// the unlock menu rather than to a job change.
		m_OKButton.GetComponent<Collider>().enabled = true;
		m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_JOB_CHANGE_BTN_101);
		m_OKButtonLabel.color = Color.white;
		m_OKButtonSprite.color = Color.white;
	}

	private void SetUnlockInfo(JobElement jobInfo)
	{
		m_LockRoot.SetActive(false);
		m_UnlockRoot.SetActive(true);
		m_MasterRoot.SetActive(false);
		m_RightTitleLabel.text = jobInfo.name;
		m_UnlockJobDescPanel.DescText = jobInfo.descript;
		m_UnlockJobDescPanel.ScrollReset();
		// Same storage lookup as in SetMasterInfo; the EXP rule below matches SetMasterInfo as
		// well, and this view shows no master skill.
		JobStrageRespons.JobStrageInfo jobStrageInfo = new JobStrageRespons.JobStrageInfo();
		List<JobStrageRespons.JobStrageInfo> jobStrageList = SecondJobChangeMenuManager.Inst.JobStrageList;
		for (int i = 0; i < jobStrageList.Count; i++)
		{
			if (jobStrageList[i].job_no == jobInfo.id)
			{
				jobStrageInfo = jobStrageList[i];
				break;
			}
		}
		m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_JOB_CHANGE_BTN_102);
		if (jobInfo.id == SecondJobChangeMenuManager.Inst.NowJobNo)
		{
			m_OKButton.GetComponent<Collider>().enabled = false;
			m_OKButtonLabel.color = Color.gray;
			m_OKButtonSprite.color = Color.gray;
			m_UnlockHaveJEXPValLabel.text = string.Format("{0}", SecondJobChangeMenuManager.Inst.NowJobEXP);
		}
		else
		{
			m_OKButton.GetComponent<Collider>().enabled = true;
			m_OKButtonLabel.color = Color.white;
			m_OKButtonSprite.color = Color.white;
			m_UnlockHaveJEXPValLabel.text = string.Format("{0}", jobStrageInfo.job_exp);
		}
	}

	private IEnumerator JobChange()
	{
		// Stays at Error unless the JobChangeStart callback overwrites it; takeOff is the
		// callback's second value and selects skill removal further down.
		ServerApiResult res = ServerApiResult.Error;
		int takeOff = 0;
		m_isBackKey = false;
		CommonUtilBase.CreateConnectDialog();
		// Yielding on the returned request waits for the server result before the connect dialog
		// is removed.
		yield return CommonApi.JobChangeStart(delegate(ServerApiResult apiResult, int takeOffFlag)
		{
			res = apiResult;
			takeOff = takeOffFlag;
		}, m_NowSelectBar.JobInfo.id);
		CommonUtilBase.DeleteConnectDialog();
		GameObject okWindowObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "OKWindow");
		OKWindow okWindow = okWindowObject.AddComponent<OKWindow>();
		okWindow.SetButtonText(StringTable.GetStringTable(StringTable.TableData.STR_SKILL_REMOVE_AGREE_BUTTON_1000));
		// Only JobChangeError shows the failure texts; every other result shows the gain-item
		// window and the success texts with the selected job's name.
		if (res == ServerApiResult.JobChangeError)
		{
			okWindow.SetText(StringTable.GetStringTable(StringTable.TableData.STR_JOB_CHANGE_WINDOW_REMOVE_INFO_003), StringTable.GetStringTable(StringTable.TableData.STR_JOB_CHANGE_WINDOW_REMOVE_INFO_004));
		}
		else
		{
			GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.STR_JOB_CHANGE_WINDOW_AVATARS_MESSAGE_3100), false);
			okWindow.SetText(StringTable.GetStringTable(StringTable.TableData.STR_JOB_CHANGE_WINDOW_REMOVE_INFO_001), string.Format(StringTable.GetStringTable(StringTable.TableData.STR_JOB_CHANGE_WINDOW_REMOVE_INFO_002), m_NowSelectBar.JobInfo.name));
		}
		okWindow.SetModal();
		// Polls once per frame until the OK window's GameObject is deactivated, then destroys it.
		while (okWindowObject.activeSelf)
		{
			yield return null;
		}
		Object.DestroyImmediate(okWindowObject);
		// The refresh runs only when the change was not rejected, and its steps are awaited one
		// after another: character stats, job storage, equipment, optional skill removal when
		// takeOff is 1, then the skill boost list.
		if (res != ServerApiResult.JobChangeError)
		{
			CommonUtilBase.CreateConnectDialog();
			yield return SecondJobChangeMenuManager.Inst.StartCoroutine(SecondJobChangeMenuManager.Inst.GetCharStat());
			yield return SecondJobChangeMenuManager.Inst.StartCoroutine(SecondJobChangeMenuManager.Inst.GetJobStrageInfo());
			yield return SecondJobChangeMenuManager.Inst.StartCoroutine(RemoveEquip());
			if (takeOff == 1)
			{
				yield return RemoveSkill();
			}
			yield return SecondJobChangeMenuManager.Inst.StartCoroutine(PlayerController.inst.LoadSkillBoostList());
		}
		CommonUtilBase.DeleteConnectDialog();
		// Redraws the detail view of the still-selected bar from the refreshed storage data before
		// back key handling and the panel come back.
		SetJobInfo(m_NowSelectBar.JobState, m_NowSelectBar.JobInfo);
		m_isBackKey = true;
		base.gameObject.SetActive(true);
	}

	/// <summary>
	/// Static, so it can be used without a panel instance; the returned Coroutine runs on
	/// CommonUtilBase and can be yielded by the caller, as JobChange does.
	/// </summary>
	public static Coroutine RemoveSkill()
	{
		return CommonUtilBase.StartCoroutine(ShortCutManager.m_inst.ShortcutSkillLearningCheck(null, null, 0f, true));
	}

	/// <summary>
	/// Fetches the equipment list, then the inventory bag, each through a callback that stores the
	/// response, and only then passes both to AvatarUtil.SetAvatarTask for the player.
	/// </summary>
	public static IEnumerator RemoveEquip()
	{
		EquipListResponsePacket eqResPacket = null;
		yield return NetManager.inst.ExchangePacket(delegate(EquipListResponsePacket obj)
		{
			eqResPacket = obj;
		}, new EquipListRequestPacket());
		InventoryListResponsePacket.Bag[] items = null;
		yield return CommonApi.GetInventoryItemListStart(delegate(InventoryListResponsePacket inventory)
		{
			items = inventory.inBag;
		});
		yield return SecondJobChangeMenuManager.Inst.StartCoroutine(AvatarUtil.SetAvatarTask((FieldPlayerController)PlayerController.inst, eqResPacket, items));
	}

	private void CreateBar()
	{
		// Clears the old bars first, so calling Init again rebuilds the list instead of appending
		// to it.
		BarDestroy();
		m_NowSelectBar = null;
		foreach (JobElement dispJobInfo in SecondJobChangeMenuManager.Inst.DispJobInfoList)
		{
			// Each displayed job gets a base bar loaded from the SecondJobChangeBar prefab, added
			// to the scroll panel and to m_JobBarList.
			SecondJobChangeMenuBar secondJobChangeMenuBar = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "SecondJobChangeMenu/SecondJobChangeBar", true).GetComponent<SecondJobChangeMenuBar>();
			secondJobChangeMenuBar.JobInfo = dispJobInfo;
			m_ScrollBarPanel.AddBar(secondJobChangeMenuBar.gameObject, this);
			m_JobBarList.Add(secondJobChangeMenuBar);
			// Only rank 1 jobs get a follow-up bar. Below the unlock level it is a question bar;
			// otherwise it is a job bar whose state is Master if the manager reports it mastered,
			// else Unlock if storage has the job, else Lock. A missing setting row adds no second
			// bar.
			if (dispJobInfo.jobRank == 1)
			{
				SecondFeatureSettingElement secondFeatureSettingElement = GlobalResources.GLOBAL_RESOURCES.secondFeatureSettingData.find(dispJobInfo.id);
				if (secondFeatureSettingElement != null)
				{
					if (secondFeatureSettingElement.unlockLevel > SecondJobChangeMenuManager.Inst.NowLevel)
					{
						SecondJobChangeMenuBar secondJobChangeMenuBar3 = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "SecondJobChangeMenu/QuestionJobChangeBar", true).GetComponent<SecondJobChangeMenuBar>();
						secondJobChangeMenuBar3.SetQuestionBar();
						m_ScrollBarPanel.AddBar(secondJobChangeMenuBar3.gameObject, this);
						m_JobBarList.Add(secondJobChangeMenuBar3);
					}
					else
					{
						SecondJobChangeMenuBar secondJobChangeMenuBar2 = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "SecondJobChangeMenu/MasterJobChangeBar", true).GetComponent<SecondJobChangeMenuBar>();
						secondJobChangeMenuBar2.ReincarnationIconEnable = false;
						if (SecondJobChangeMenuManager.Inst.isMaster(dispJobInfo.id))
						{
							secondJobChangeMenuBar2.JobState = SecondJobChangeMenuBar.SecondJobState.Master;
						}
						else if (isUnlock(dispJobInfo.id))
						{
							secondJobChangeMenuBar2.JobState = SecondJobChangeMenuBar.SecondJobState.Unlock;
						}
						else
						{
							secondJobChangeMenuBar2.JobState = SecondJobChangeMenuBar.SecondJobState.Lock;
						}
						secondJobChangeMenuBar2.JobInfo = dispJobInfo;
						m_ScrollBarPanel.AddBar(secondJobChangeMenuBar2.gameObject, this);
						m_JobBarList.Add(secondJobChangeMenuBar2);
					}
				}
			}
			// Every base bar is selected in turn as the loop advances, the previous one deselected,
			// so the last job in DispJobInfoList ends up selected and is shown after the loop. This
			// runs after any rank 1 bar is added, so the base bar's own state is forced to Unlock.
			if (m_NowSelectBar != null)
			{
				m_NowSelectBar.NonSelect();
			}
			m_NowSelectBar = secondJobChangeMenuBar;
			m_NowSelectBar.Select();
			secondJobChangeMenuBar.JobState = SecondJobChangeMenuBar.SecondJobState.Unlock;
		}
		// With an empty DispJobInfoList nothing is selected and the detail view keeps whatever it
		// showed before.
		if (m_NowSelectBar != null)
		{
			SetJobInfo(m_NowSelectBar.JobState, m_NowSelectBar.JobInfo);
		}
		m_ScrollBarPanel.ScrollReset(false);
		// The focus parts are replaced with the rebuilt list, which now holds the new bars.
		m_FocusCom.SetParts(GetFocusObjList(), true);
	}

	/// <summary>
	/// A job counts as unlocked whenever the storage list holds an entry for it; CreateBar checks
	/// a mastered job as Master instead.
	/// </summary>
	private bool isUnlock(int jobID)
	{
		foreach (JobStrageRespons.JobStrageInfo jobStrage in SecondJobChangeMenuManager.Inst.JobStrageList)
		{
			if (jobStrage.job_no == jobID)
			{
				return true;
			}
		}
		return false;
	}

	private void BarDestroy()
	{
		// Dropping the selection here keeps m_NowSelectBar from pointing at a bar that
		// AllBarDestroy is about to remove.
		m_NowSelectBar = null;
		m_JobBarList.Clear();
		m_ScrollBarPanel.AllBarDestroy();
	}

	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.SCROLL_CLIP, base.gameObject);
	}

	private List<GameObject> GetFocusObjList()
	{
		// Built in this order: every job bar, the close button, the focus objects of the three
		// description panels, then the skill list and OK buttons.
		List<GameObject> list = new List<GameObject>();
		foreach (SecondJobChangeMenuBar jobBar in m_JobBarList)
		{
			list.Add(jobBar.gameObject);
		}
		list.Add(m_CloseButton);
		list.AddRange(m_LockJobDescPanel.GetFocusObjList());
		list.AddRange(m_LockConditionPanel.GetFocusObjList());
		list.AddRange(m_UnlockJobDescPanel.GetFocusObjList());
		list.Add(m_SkillListButton);
		list.Add(m_OKButton);
		return list;
	}
}
