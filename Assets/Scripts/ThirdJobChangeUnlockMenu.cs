/*
 * Shows a panel that asks whether to unlock a job. Awake fills the labels with placeholder texts
 * and sets focus. Init then looks up the job's unlock settings, gathers the player's matching
 * inventory stacks, writes a met or unmet text per condition, and enables OK only when the job and
 * item checks all pass. OK runs a coroutine chain: unlock API, then on success the job-change API,
 * a modal result window, refreshes through the menu manager, and a return to the main menu. One
 * flag limits input to one click per frame; the other blocks the back key while server calls run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThirdJobChangeUnlockMenu : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;
	[SerializeField]
	private UILabel m_MsgLabel;
	[SerializeField]
	private UILabel m_OKButtonLabel;
	[SerializeField]
	private UILabel m_CancelButtonLabel;
	[SerializeField]
	private UILabel m_NeedMatLabel;
	[SerializeField]
	private UISprite m_OKButtonSprite;

	/// <summary>
	/// Indexed by condition: 0 is level, 1 and 2 are the required master jobs, 3 is the item cost,
	/// so both arrays need at least four entries.
	/// </summary>
	[SerializeField]
	private UILabel[] m_ConditionDescLabels;
	[SerializeField]
	private UILabel[] m_ConditionResultLabels;
	[SerializeField]
	private BoxCollider m_OKButtonCollider;
	/// <summary>
	/// Set by the first click or back-key press and cleared by Update each frame, so only one input
	/// is acted on per frame.
	/// </summary>
	private bool m_isClick;
	/// <summary>
	/// Cleared while the unlock and job-change flow runs so OnBackKey ignores the back key until it
	/// finishes.
	/// </summary>
	private bool m_isBackKey;
	/// <summary>
	/// Filled by Init with one inner entry per owned bag stack, keyed by the stack's unique number,
	/// so HasCostItem can sum several stacks of one material.
	/// </summary>
	private CompactDictionary<int, CompactDictionary<long, int>> m_MatItemDict;  // int : materialID,  int : materialCount
	/// <summary>
	/// Set in Init; HasCostItem, both API calls and the success window read it, so Init must run
	/// before OK can work.
	/// </summary>
	private JobElement m_JobInfo;

	protected override void Awake () 
	{
		base.Awake();
		m_isBackKey = true;

		m_MatItemDict = new CompactDictionary<int, CompactDictionary<long, int>>();

		SetText();

		SetFocus();
	}

	private void SetText()
	{
		m_TitleLabel.text = StringTable.GetStringTable( StringTable.TableData.JOB_UNLOCK_TITLE);
		m_MsgLabel.text = StringTable.GetStringTable( StringTable.TableData.JOB_UNLOCK_MSG);
		m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_YES);
		m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_NO);
		m_NeedMatLabel.text = StringTable.GetStringTable(StringTable.TableData.JOB_UNLOCK_ITEM);

		SetDescription();

		// Every result starts as the unmet text; the checks in Init overwrite them.
		for(int i = 0; i < m_ConditionResultLabels.Length; i++)
		{
			m_ConditionResultLabels[i].text = StringTable.GetStringTable( StringTable.TableData.JOB_MASTER_FALSE);
		}
	}

	private void SetDescription()
	{
		m_ConditionDescLabels[0].text = string.Format(StringTable.GetStringTable( StringTable.TableData.JOB_MASTER_CONDITION), 0);
		m_ConditionDescLabels[1].text = string.Format(StringTable.GetStringTable( StringTable.TableData.JOB_JOBNAME), string.Empty);
		m_ConditionDescLabels[2].text = string.Format(StringTable.GetStringTable( StringTable.TableData.JOB_JOBNAME), string.Empty);
		m_ConditionDescLabels[3].text = string.Format(StringTable.GetStringTable( StringTable.TableData.JOB_ITEM_MASTER), string.Empty, 0);
	}

	private void SetDescription(SecondFeatureSettingElement ele)
	{
		m_ConditionDescLabels[0].text = string.Format(StringTable.GetStringTable( StringTable.TableData.JOB_MASTER_CONDITION), ele.unlockLevel);
		// Required job i fills description label i + 1, so two required jobs fill labels 1 and 2.
		for(int i = 0; i < ele.needMasterJobIDList.Count; i++)
		{
			JobElement jobEle = GlobalResources.GLOBAL_RESOURCES.jobData.FindByJobID(ele.needMasterJobIDList[i]);
			m_ConditionDescLabels[i + 1].text = string.Format(StringTable.GetStringTable( StringTable.TableData.JOB_JOBNAME), jobEle.name);
		}

		GenericDictionaryExtention.MyCollection<int> keys = ele.unlockItemDict.Keys;

		// Each key overwrites label 3, so with several required items the label shows the last key
		// enumerated.
		foreach(int key in keys)
		{
			ItemElement itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(key);
			m_ConditionDescLabels[3].text = string.Format(StringTable.GetStringTable( StringTable.TableData.JOB_ITEM_MASTER), itemEle.jpName, ele.unlockItemDict[key]);
		}
	}

	private void Update()
	{
		m_isClick = false;
		return;
	}

	public void Init(JobElement jobInfo)
	{
		SecondFeatureSettingElement ele = GlobalResources.GLOBAL_RESOURCES.secondFeatureSettingData.find(jobInfo.id);

		SetDescription(ele);

		// Cleared so a repeated Init keeps no stacks from a previously shown job.
		m_MatItemDict.Clear();

		// 필요한 아이템 갯수 등록
		GenericDictionaryExtention.MyCollection<int> keys = ele.unlockItemDict.Keys;
		// Every required item gets an inner dictionary even when none is owned, so HasCostItem can
		// index it and sum to zero.
		foreach(var key in keys)
		{
			m_MatItemDict.Add(key, new CompactDictionary<long, int>());

			// 보유 아이템 갯수 등록
			foreach(InventoryListResponsePacket.Bag itemEle in ThirdJobChangeMenuManager.Inst.ItemList)
			{
				if(itemEle.itemNo == key)
				{
					m_MatItemDict[key].Add(itemEle.itemUniqueNo, itemEle.itemCount);
				}
			}
		}

		// Stored before the check because HasCostItem looks the settings up again through this
		// field.
		m_JobInfo = jobInfo;
		CheckJobChangeCondition(ele);
	}

	private void CheckJobChangeCondition(SecondFeatureSettingElement ele)
	{
		bool levelMet = true;
		bool allMet = true;

		PlayerStatus player = PlayerController.inst.playerStatus;
		allMet &= levelMet;
		m_ConditionResultLabels[0].text = StringTable.GetStringTable( StringTable.TableData.JOB_MASTER_TRUE);

		// The &= operator does not short-circuit, so every check runs and updates its label even
		// after one fails; the settings must list at least two required jobs.
		allMet &= IsJobMaster(1, ele.needMasterJobIDList[0]);
		allMet &= IsJobMaster(2, ele.needMasterJobIDList[1]);
		allMet &= HasCostItem();
		ChangeEnebleOKButton(allMet);
	}

	/// <summary>
	/// Strictly greater: level 10 against a need of 10 returns false, level 11 returns true.
	/// </summary>
	private bool IsJobChangeLevel(int nowLevel, int needLevel)
	{
		return nowLevel > needLevel;
	}

	/// <summary>
	/// Writes the met or unmet text into the given result label and returns the same outcome.
	/// </summary>
	private bool IsJobMaster(int labelID, int jobID)
	{
		if(ThirdJobChangeMenuManager.Inst.IsMaster(jobID))
		{
			m_ConditionResultLabels[labelID].text = StringTable.GetStringTable( StringTable.TableData.JOB_MASTER_TRUE);
			return true;
		}
		else
		{
			m_ConditionResultLabels[labelID].text = StringTable.GetStringTable( StringTable.TableData.JOB_MASTER_FALSE);
			return false;
		}
	}

	/// <summary>
	/// Sums all owned stacks of each required item and compares with the needed amount: stacks of 3
	/// and 4 against a need of 5 give 7 &gt;= 5, met. Label 3 is only switched to the met text;
	/// otherwise it keeps the unmet text from SetText.
	/// </summary>
	private bool HasCostItem()
	{
		SecondFeatureSettingElement ele = GlobalResources.GLOBAL_RESOURCES.secondFeatureSettingData.find(m_JobInfo.id);

		bool hasAllItems = true;

		GenericDictionaryExtention.MyCollection<int> keys = ele.unlockItemDict.Keys;

		// 필요한 수
		foreach(int key in keys)
		{
			ItemElement itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(key);

			// 보유한 수
			int count = 0;
			foreach(var pair in m_MatItemDict[key].GetEnumerable())
			{
				count += pair.Value;
			}

			hasAllItems &= count >= ele.unlockItemDict[key];
		}

		if(hasAllItems)
		{
			m_ConditionResultLabels[3].text = StringTable.GetStringTable( StringTable.TableData.JOB_MASTER_TRUE);
		}
		
		return hasAllItems;
	}

	public override void OnChildClick(GameObject component)
	{
		if(!m_isClick)
		{
			m_isClick = true;
		}
		else
		{
			return;
		}

		// Dispatches by object name; clicks on other objects still consume this frame's click.
		string name = component.name;

		if(name == "OKButton")
		{
			this.StartCoroutine(ClickOKButton());
		}
		else if(name == "CancelButton")
		{
			ThirdJobChangeMenuManager.Inst.ChangeMainMenu();
		}
	}

	/// <summary>
	/// Acts like Cancel, but only when no server flow runs and no click was handled this frame.
	/// </summary>
	public override void OnBackKey()
	{
		if(m_isBackKey)
		{
			if(m_isClick)
			{
				return;
			}
			else
			{
				m_isClick = true;
				ThirdJobChangeMenuManager.Inst.ChangeMainMenu();
			}
		}
	}

	private IEnumerator ClickOKButton()
	{
		yield return LiberationJob();
	}

	/// <summary>
	/// Gray plus a disabled collider makes the OK button both look and be unclickable.
	/// </summary>
	private void ChangeEnebleOKButton(bool isActive)
	{
		Color c;
		
		if(isActive)
		{
			c = Color.white;
		}
		else
		{
			c = Color.gray;
		}
		
		m_OKButtonSprite.color = c;

		m_OKButtonCollider.enabled = isActive;
		m_OKButtonLabel.color = c;
	}

	private IEnumerator LiberationJob()
	{
		m_isBackKey = false;

		CommonUtilBase.CreateConnectDialog();
		// Starts as ERROR, so the outcome counts as failure unless the callback reports NO_ERROR.
		ServerApiResult res = ServerApiResult.ERROR;
		yield return CommonApi.LiberationJobStart((
			(ServerApiResult apiResult) =>
			{
				res = apiResult;
			})
			, m_JobInfo.id);
		CommonUtilBase.DeleteConnectDialog();

		if(res == ServerApiResult.NO_ERROR)
		{
			yield return UnlockSuccessMessage();
		}
		else
		{
			yield return UnlockFailedMessage();
		}
	}

	private void SetFocus()
	{
		UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.UI_MENU_MAIN, this.gameObject);
	}

	/// <summary>
	/// OK is focusable only if its collider is enabled at call time; Awake calls this before Init,
	/// so it sees the collider state from before the conditions are checked.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();

		if(m_OKButtonCollider.enabled)
		{
			list.Add(m_OKButtonLabel.transform.parent.gameObject);
		}

		list.Add(m_CancelButtonLabel.transform.parent.gameObject);

		return list;
	}

	private IEnumerator UnlockSuccessMessage()
	{
		// Runs only after a successful unlock; the job-change result picks which window text is
		// shown.
		EffectManager.inst.StartJob2Effect();

		m_isBackKey = false;
		CommonUtilBase.CreateConnectDialog();
		ServerApiResult res = ServerApiResult.ERROR;
		int takeOff = 0;
		yield return CommonApi.JobChangeStart((
			(ServerApiResult apiResult, int releaseNum) =>
			{
				res = apiResult;
				takeOff = releaseNum;
			})
			, m_JobInfo.id);

		GameObject ui = CommonApiBase.CreateUi("ThirdJobChange/DIalog/OKWindowNoClose", "Panel - OKWindowNoClose");
		OKWindow win = ui.AddComponent<OKWindow>();

		win.SetButtonText(StringTable.GetStringTable(StringTable.TableData.COMMON_OK));
		if(res == ServerApiResult.NO_ERROR)
		{
			win.SetText(StringTable.GetStringTable( StringTable.TableData.JOB_UNLOCK_TITLE), string.Format(StringTable.GetStringTable( StringTable.TableData.JOB_UNLOCK_RESULT), m_JobInfo.name));
		}
		else
		{
			win.SetText(StringTable.GetStringTable( StringTable.TableData.JOB_END_TITLE), StringTable.GetStringTable( StringTable.TableData.JOB_END_MESSAGE));
		}
		win.SetModal();

		// Polls each frame until the window's object becomes inactive, then destroys it.
		while(ui.activeSelf){
			yield return null;
		}

		DestroyImmediate(ui);

		CommonUtilBase.DeleteConnectDialog();
		// The connect dialog is replaced to cover the refresh calls below.
		CommonUtilBase.CreateConnectDialog();

		// Only a successful job change removes equipment and skills; the refreshes after this
		// block run in both cases.
		if(res == ServerApiResult.NO_ERROR)
		{
			yield return ThirdJobChangeMenuManager.Inst.StartCoroutine(ThirdJobChangeMenuManager.Inst.GetCharcterStatus());
			yield return ThirdJobChangeMenuManager.Inst.StartCoroutine(ThirdJobChangeMenuManager.Inst.GetJobStrageInfo());
			yield return ThirdJobChangeMenuManager.Inst.StartCoroutine(ThirdJobChangeMenu.RemoveEquip());
			yield return ThirdJobChangeMenu.RemoveSkill();
		}

		yield return ThirdJobChangeMenuManager.Inst.GetMyItem();
		yield return ThirdJobChangeMenuManager.Inst.GetJobStrageInfo();
		yield return ThirdJobChangeMenuManager.Inst.GetCharcterStatus();

		CommonUtilBase.DeleteConnectDialog();
		ThirdJobChangeMenuManager.Inst.ChangeMainMenu();

		// The back key is restored only after returning to the main menu.
		m_isBackKey = true;
	}

	/// <summary>
	/// Unlike the success path, nothing is refreshed and the panel stays open, so the back key is
	/// restored for the user to cancel.
	/// </summary>
	private IEnumerator UnlockFailedMessage()
	{
		GameObject ui = CommonApiBase.CreateUi("ThirdJobChange/DIalog/OKWindowNoClose", "Panel - OKWindowNoClose");
		OKWindow win = ui.AddComponent<OKWindow>();

		win.SetModal();
		win.SetText(StringTable.GetStringTable( StringTable.TableData.JOB_UNLOCK_TITLE), StringTable.GetStringTable( StringTable.TableData.JOB_UNLOCK_ERROR_MSG));
		win.SetButtonText(StringTable.GetStringTable(StringTable.TableData.COMMON_OK));
		
		while(ui.activeSelf){
			yield return null;
		}

		m_isBackKey = true;
		DestroyImmediate(ui);
	}
}
