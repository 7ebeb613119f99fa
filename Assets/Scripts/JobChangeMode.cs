/*
 * Runs a job-change screen. Create puts the component on a new object under the UI root, and the
 * caller then calls Init to store the result callback, the mode and the current job. Start then
 * loads the window prefab, wires the panel events, fills the job list and selects its first entry.
 * Selecting a job loads a preview avatar and the effects of its first default skill in a
 * coroutine, and Update then cycles the job's skills on the preview while it is idle. The shared
 * isExecuting flag makes handlers and the cycle skip input while a load, dialog or server exchange
 * is running. Confirming sends the change to the server, refreshes equipment, shortcuts and
 * avatar, reports through resultAction and destroys the object.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections;
using System.Collections.Generic;


public class JobChangeMode : MonoBehaviour
{
	public enum Mode
	{
		FirstChange,
		ReChange,
		Second
	}

	/// <summary>
	/// Reads through window, so it can only be used after CreateWindow has run in Start;
	/// UnregistEvent destroys the preview's object.
	/// </summary>
	protected virtual SkillAvatarPreview avatarPreview
	{
		get
		{
			return window.avatarPreview;
		}
	}

	/// <summary>
	/// Set by Init and read by Start, so Init must be called after Create and before the
	/// component's first Start.
	/// </summary>
	public JobChangeMode.Mode mode
	{
		get;
		private set;
	}

	/// <summary>
	/// Resolved by job ID in Init; currentJobNo reads its id, so Start needs it set.
	/// </summary>
	public JobElement currentJobElement
	{
		get;
		private set;
	}

	public int currentJobNo
	{
		get
		{
			return currentJobElement.id;
		}
	}

	/// <summary>
	/// Set by OnSelectJob; the confirm flows and dialogs read selectedJobNo from it.
	/// </summary>
	public JobElement selectedJobElement
	{
		get;
		private set;
	}

	public int selectedJobNo
	{
		get
		{
			return selectedJobElement.id;
		}
	}

	private PreviewJobChangeWindow window
	{
		get;
		set;
	}

	/// <summary>
	/// Default skills of the selected job, in display order; LoopSkillUpdate walks this list.
	/// </summary>
	private List<SkillTreeNodeElement> currentSkillList
	{
		get;
		set;
	}

	/// <summary>
	/// Last skill started on the preview; it is the cursor for the automatic skill cycle.
	/// </summary>
	private SkillTreeNodeElement lastInvokeSkill
	{
		get;
		set;
	}

	private HelpBookElement helpBookElement
	{
		get;
		set;
	}

	/// <summary>
	/// Skills whose effect prefabs have finished loading. Entries are only added, so a clicked
	/// skill that is listed here plays at once without loading again.
	/// </summary>
	private List<SkillTreeNodeElement> effectLoadedSkillList
	{
		get;
		set;
	}

	/// <summary>
	/// Handle of the running SkillEffectLoadAndInvoke, or null. While it is non-null the automatic
	/// cycle pauses.
	/// </summary>
	private Coroutine effectLoadTask
	{
		get;
		set;
	}

	/// <summary>
	/// First argument tells whether the change succeeded; the second is true when the server
	/// returned takeOff equal to 1.
	/// </summary>
	private Action<bool, bool> resultAction
	{
		get;
		set;
	}

	private JobWindowManager jobWindowManager
	{
		get
		{
			return JobWindowManager.instance;
		}
	}

	private EffectManager effectManager
	{
		get
		{
			return SceneManager.effectManager;
		}
	}

	private bool visible
	{
		get
		{
			return window.visible;
		}
		set
		{
			window.visible = value;
		}
	}

	private bool isExecuting
	{
		get;
		set;
	}

	protected virtual JobChangeButtonPanel buttonPanel
	{
		get
		{
			return window.buttonPanel;
		}
	}

	protected virtual JobSkillSelectPanel skillPanel
	{
		get
		{
			return window.skillPanel;
		}
	}

	protected virtual JobDescriptionPanel descriptionPanel
	{
		get
		{
			return window.descriptionPanel;
		}
	}

	protected virtual JobSelectPanel selectPanel
	{
		get
		{
			return window.selectPanel;
		}
	}

	/// <summary>
	/// Awake runs inside AddComponent and Start runs later, which leaves the caller time to call
	/// Init. The false argument keeps the local layout under the UI root.
	/// </summary>
	public static JobChangeMode Create()
	{
		GameObject modeObject = new GameObject( "JobChangeMode" );
		modeObject.transform.SetParent( GameSystemBase.UIRoot.transform, false );
		return modeObject.AddComponent<JobChangeMode>();
	}

	public void Init( Action<bool, bool> resultAction, JobChangeMode.Mode mode, int currentJobNo )
	{
		this.resultAction = resultAction;
		this.mode = mode;
		currentJobElement = GlobalResources.GLOBAL_RESOURCES.jobData.FindByJobID( currentJobNo );
	}

	private void Awake()
	{
		// Both lists are created in Awake so that they exist before Init, Start or Update touch
		// them.
		currentSkillList = new List<SkillTreeNodeElement>();
		effectLoadedSkillList = new List<SkillTreeNodeElement>();
		CommonApiBase.AddDeleteUIObject( gameObject );
	}

	private void Start()
	{
		CreateWindow();
		SetHelpBookElement();
		RegistEvent();
		avatarPreview.ResetPreviewCamera( new Rect( 0f, 0f, 1f, 1f ) );
		JobElement[] jobList = GetDispJobList( mode, currentJobNo );
		// With an empty or null list, no job is selected and selectedJobElement stays null.
		if ( jobList != null && jobList.Length > 0 )
		{
			selectPanel.SetJobList( jobList );
			OnSelectJob( jobList[0] );
		}
		window.SetFocus();
	}

	private void Update()
	{
		LoopSkillUpdate();
	}

	private void OnDestroy()
	{
		UnregistEvent();
		// UnregistEvent runs first because it needs the window's panels before the window is
		// destroyed.
		GameObject.Destroy( window.gameObject );
	}

	protected virtual void CreateWindow()
	{
		UnityEngine.Object prefab = Resources.Load( "Capsules/JobChangeWindow" );
		GameObject windowObject = ( GameObject )GameObject.Instantiate( prefab );
		// The prefab reference is dropped once the instance exists.
		prefab = null;
		windowObject.transform.SetParent( GameSystemBase.UIRoot.transform, false );
		window = windowObject.GetComponent<PreviewJobChangeWindow>();
	}

	protected virtual void RegistEvent()
	{
		selectPanel.onSelectJob.AddListener( OnSelectJob );
		skillPanel.onClickSkillIcon.AddListener( OnClickSkillButton );
		buttonPanel.onOkayButtonClick.AddListener( OnClickOkayButton );
		buttonPanel.onBackButtonClick.AddListener( OnClickCancelButton );
		buttonPanel.onHelpButtonClick.AddListener( OnClickHelpButton );
		window.onBackKey.AddListener( OnClickCancelButton );
	}

	protected virtual void UnregistEvent()
	{
		// Unity's overloaded check also treats an already destroyed window as absent.
		if ( !( window ) )
		{
			return ;
		}
		
		if ( selectPanel )
		{
			selectPanel.onSelectJob.RemoveListener( OnSelectJob );
		}
		if ( skillPanel )
		{
			skillPanel.onClickSkillIcon.RemoveListener( OnClickSkillButton );
		}
		if ( buttonPanel )
		{
			buttonPanel.onHelpButtonClick.RemoveListener( OnClickHelpButton );
			buttonPanel.onOkayButtonClick.RemoveListener( OnClickOkayButton );
			buttonPanel.onBackButtonClick.RemoveListener( OnClickCancelButton );
		}
		// Ending and destroying the avatar preview lives here, so tearing the listeners down also
		// removes the preview object.
		if ( avatarPreview )
		{
			avatarPreview.PreviewEnd();
			GameObject.Destroy( avatarPreview.gameObject );
		}
		window.onBackKey.RemoveListener( OnClickCancelButton );
	}

	/// <summary>
	/// FirstChange and Second list the jobs whose former job is the current one. ReChange lists the
	/// siblings: jobs with the same former job, minus the current one. For example, if current job
	/// 12 has former job 10 and jobs 11, 12 and 13 all have former job 10, the result is 11 and 13.
	/// Any other mode returns null.
	/// </summary>
	private JobElement[] GetDispJobList( JobChangeMode.Mode mode, int currentJobNo )
	{
		if ( mode == JobChangeMode.Mode.FirstChange )
		{
			return GlobalResources.GLOBAL_RESOURCES.jobData.FindElementsByFormer( currentJobNo );
		}
		if ( mode == JobChangeMode.Mode.ReChange )
		{
			JobElement jobInfo = GlobalResources.GLOBAL_RESOURCES.jobData.FindByJobID( currentJobNo );
			// Stays 0 when the current job is not found.
			int formerJobId = 0;
			if ( jobInfo != null )
			{
				formerJobId = jobInfo.formerJobId;
			}
			JobElement[] jobList = GlobalResources.GLOBAL_RESOURCES.jobData.FindElementsByFormer( formerJobId );
			return System.Array.FindAll( jobList, delegate( JobElement element )
			{
				return !(element.id == jobInfo.id);
			}
			 );
		}
		if ( mode == JobChangeMode.Mode.Second )
		{
			return GlobalResources.GLOBAL_RESOURCES.jobData.FindElementsByFormer( currentJobNo );
		}
		return null;
	}

	private void OnSelectJob( JobElement element )
	{
		// Selection is ignored while busy or while the preview model is still loading.
		if ( isExecuting || !( avatarPreview.ModelLoadEnd ) )
		{
			return ;
		}
		
		selectedJobElement = element;
		descriptionPanel.SetJobInfo( element );
		currentSkillList = GetDispSkillList( element.id );
		skillPanel.SetSkills( currentSkillList );
		selectPanel.SetSelect( element );
		// Locks input until PreviewLoadTask clears the flag. Any pending effect load is stopped
		// and its handle cleared, so an older skill load does not finish on the new job.
		isExecuting = true;
		if ( effectLoadTask != null )
		{
			StopCoroutine( effectLoadTask );
			effectLoadTask = null;
		}
		StartCoroutine( PreviewLoadTask( element, currentSkillList ) );
	}

	private void OnClickOkayButton()
	{
		if ( isExecuting )
		{
			return ;
		}
		
		// Only FirstChange and ReChange start a request; any other mode does nothing here.
		switch ( mode )
		{
		case JobChangeMode.Mode.FirstChange:
		{
			StartCoroutine( JobFirstChangeExec() );
			break;
		}
		case JobChangeMode.Mode.ReChange:
		{
			StartCoroutine( JobRechangeExec() );
			break;
		}
		}
	}

	private void OnClickCancelButton()
	{
		if ( isExecuting )
		{
			return ;
		}
		
		// Set before the callback so that no other handler runs before the object is destroyed.
		isExecuting = true;
		resultAction( false, false );
		GameObject.Destroy( gameObject );
	}

	private void OnClickHelpButton()
	{
		if ( isExecuting || helpBookElement == null )
		{
			return ;
		}
		
		isExecuting = true;
		// The window stays hidden while the help content is open; the callback shows it again and
		// unlocks input.
		window.visible = false;
		HelpContentExec.Create( delegate( bool res )
		{
			isExecuting = false;
			window.visible = true;
		}, helpBookElement );
	}

	private void OnClickSkillButton( SkillTreeNodeElement element )
	{
		if ( isExecuting )
		{
			return ;
		}
		
		skillPanel.SetSelect( element );
		// Already loaded skills play at once. Otherwise the effects load first, replacing any
		// earlier load.
		if ( effectLoadedSkillList.Contains( element ) )
		{
			InvokeSkill( element );
		}
		else
		{
			if ( effectLoadTask != null )
			{
				StopCoroutine( effectLoadTask );
				effectLoadTask = null;
			}
			effectLoadTask = StartCoroutine( SkillEffectLoadAndInvoke( element ) );
		}
	}

	/// <summary>
	/// Hides the screen, waits for the confirm dialog, then sends the change request. Success
	/// refreshes the player state, reports, and destroys this object. Failure refreshes the
	/// equipment view and shows a fail dialog; after that, or after a cancel, the screen comes
	/// back.
	/// </summary>
	private IEnumerator JobFirstChangeExec()
	{
		if ( isExecuting )
		{
			yield break;
		}
		isExecuting = true;
		bool result = false;
		visible = false;
		GameObject confirmDialog = CreateFirstChangeConfirmDialog( delegate( bool res )
		{
			result = res;
		} );
		// Polls every frame until the dialog is destroyed or deactivated; result stays false if
		// the callback never fired.
		while ( confirmDialog && confirmDialog.activeSelf )
		{
			yield return null;
		}
		GameObject.Destroy( confirmDialog );
		if ( result )
		{
			// Starts as Error, so a callback that never runs counts as a failure.
			ServerApiResult changeResult = ServerApiResult.Error;
			bool equipStripped = false;
			CommonUtilBase.CreateConnectDialog();
			yield return CommonApi.JobChangeStart( delegate( ServerApiResult apiResult, int takeOff )
			{
				changeResult = apiResult;
				equipStripped = takeOff == 1;
			}, selectedJobNo );
			if ( changeResult == ServerApiResult.Success )
			{
				JobWindowManager.instance.jobName = selectedJobElement.name;
				// The refresh runs on CommonUtilBase's coroutine host, not on this component.
				yield return CommonUtilBase.StartCoroutine( JobChangeSuccessTask( selectedJobNo ) );
				CommonUtilBase.DeleteConnectDialog();
				resultAction( true, equipStripped );
				GameObject.Destroy( gameObject );
				// yield break skips the show-and-unlock steps at the end, because the object is
				// being destroyed.
				yield break;
			}
			// On failure only the equipment, inventory and avatar are re-synced before the fail
			// dialog is shown.
			yield return CommonUtilBase.StartCoroutine( JobChangeFailureTask( selectedJobNo ) );
			CommonUtilBase.DeleteConnectDialog();
			GameObject failDialog = CreateFirstChangeFailDialog();
			while ( failDialog.activeSelf )
			{
				yield return null;
			}
			GameObject.Destroy( failDialog );
		}
		// Reached after a cancel or after the fail dialog closes: the screen is shown again and
		// input unlocked.
		visible = true;
		isExecuting = false;
	}

	private GameObject CreateFirstChangeConfirmDialog( Action<bool> res )
	{
		GameObject dialog = CommonApiBase.CreateUi( "Capsules/OKCancelDialog", "OKCancelDialog" );
		YesNoWindow view = dialog.AddComponent<YesNoWindow>();
		view.ResFunc = res;
		view.SetModal();
		// The format string receives the selected job's name as {0}.
		string jobText = string.Format( jobWindowManager.textDictionary[11], selectedJobElement.name );
		string msg = jobText + "\n\n" + jobWindowManager.textDictionary[12] + "\n";
		view.SetText( jobWindowManager.textDictionary[9], msg );
		view.SetButtonText( jobWindowManager.textDictionary[10], jobWindowManager.textDictionary[34] );
		return dialog;
	}

	private GameObject CreateFirstChangeFailDialog()
	{
		GameObject dialog = CommonApiBase.CreateUi( "Capsules/OKDialog", "OKDialog" );
		OKWindow view = dialog.AddComponent<OKWindow>();
		view.SetModal();
		view.SetText( jobWindowManager.textDictionary[13], jobWindowManager.textDictionary[14] );
		return dialog;
	}

	/// <summary>
	/// Same flow as JobFirstChangeExec, except that it sends BeginnerJobChangeStart and uses the
	/// rechange dialogs.
	/// </summary>
	private IEnumerator JobRechangeExec()
	{
		if ( isExecuting )
		{
			yield break;
		}
		isExecuting = true;
		bool result = false;
		visible = false;
		GameObject confirmDialog = CreateRechangeConfirmDialog( delegate( bool res )
		{
			result = res;
		} );
		while ( confirmDialog && confirmDialog.activeSelf )
		{
			yield return null;
		}
		GameObject.Destroy( confirmDialog );
		if ( result )
		{
			ServerApiResult changeResult = ServerApiResult.Error;
			bool equipStripped = false;
			CommonUtilBase.CreateConnectDialog();
			yield return CommonApi.BeginnerJobChangeStart( delegate( ServerApiResult apiResult, int takeOff )
			{
				changeResult = apiResult;
				equipStripped = takeOff == 1;
			}, selectedJobNo );
			if ( changeResult == ServerApiResult.Success )
			{
				JobWindowManager.instance.jobName = selectedJobElement.name;
				yield return CommonUtilBase.StartCoroutine( JobChangeSuccessTask( selectedJobNo ) );
				CommonUtilBase.DeleteConnectDialog();
				resultAction( true, equipStripped );
				GameObject.Destroy( gameObject );
				yield break;
			}
			yield return CommonUtilBase.StartCoroutine( JobChangeFailureTask( selectedJobNo ) );
			CommonUtilBase.DeleteConnectDialog();
			GameObject failDialog = CreateRechangeFailDialog();
			while ( failDialog.activeSelf )
			{
				yield return null;
			}
			GameObject.Destroy( failDialog );
		}
		visible = true;
		isExecuting = false;
	}

	private GameObject CreateRechangeConfirmDialog( Action<bool> res )
	{
		GameObject dialog = CommonApiBase.CreateUi( "Capsules/OKCancelDialog", "OKCancelDialog" );
		YesNoWindow view = dialog.AddComponent<YesNoWindow>();
		view.ResFunc = res;
		view.SetModal();
		string currentJobName = GlobalResources.GLOBAL_RESOURCES.jobData.GetFullName( JobWindowManager.instance.jobNo );
		string selectedJobName = GlobalResources.GLOBAL_RESOURCES.jobData.GetFullName( selectedJobNo );
		// The format string receives the full names of the current job, taken from
		// JobWindowManager.jobNo, and of the selected job, as {0} and {1}.
		string changeText = string.Format( jobWindowManager.textDictionary[30], currentJobName, selectedJobName );
		string msg = changeText + "\n\n" + jobWindowManager.textDictionary[31] + "\n";
		view.SetText( jobWindowManager.textDictionary[9], msg );
		view.SetButtonText( jobWindowManager.textDictionary[10], jobWindowManager.textDictionary[34] );
		return dialog;
	}

	private GameObject CreateRechangeFailDialog()
	{
		GameObject dialog = CommonApiBase.CreateUi( "Capsules/OKDialog", "OKDialog" );
		OKWindow view = dialog.AddComponent<OKWindow>();
		view.SetModal();
		view.SetText( jobWindowManager.textDictionary[13], jobWindowManager.textDictionary[14] );
		return dialog;
	}

	/// <summary>
	/// The order matters. It fetches equipment and inventory, applies the new job's default
	/// shortcuts to the bag, and lets EquipUseWeapon swap weapons. It then fetches the equipment
	/// again, so the avatar is rebuilt from the post-swap state, before the skill checks run.
	/// </summary>
	private IEnumerator JobChangeSuccessTask( int jobNo )
	{
		EquipListResponsePacket eqResPacket = null;
		InventoryListResponsePacket inventoryListResPacket = null;
		yield return CommonUtil.GetEquipList( delegate( EquipListResponsePacket listResult )
		{
			eqResPacket = listResult;
		} );
		yield return CommonApi.GetInventoryItemListStart( delegate( InventoryListResponsePacket listResult )
		{
			inventoryListResPacket = listResult;
		} );
		// The job number is cast to byte, so values above 255 wrap; for example, 300 becomes 44.
		JobDefaultShortcutElement[] shortcuts = GlobalResources.GLOBAL_RESOURCES.jobDefaultShortcutData.Find( ( byte )jobNo );
		ShortCutManager.m_inst.SetShortcutData( inventoryListResPacket.inBag, shortcuts );
		yield return EquipUseWeapon( shortcuts, eqResPacket, inventoryListResPacket );
		yield return CommonUtil.GetEquipList( delegate( EquipListResponsePacket listResult )
		{
			eqResPacket = listResult;
		} );
		yield return AvatarUtil.SetAvatarTask( ( FieldPlayerController )PlayerController.inst, eqResPacket, inventoryListResPacket.inBag );
		yield return ShortCutManager.m_inst.ShortcutSkillLearningCheck();
		yield return PlayerController.inst.LoadSkillBoostList();
	}

	private IEnumerator JobChangeFailureTask( int jobNo )
	{
		EquipListResponsePacket eqResPacket = null;
		InventoryListResponsePacket inventoryListResPacket = null;
		yield return CommonUtil.GetEquipList( delegate( EquipListResponsePacket listResult )
		{
			eqResPacket = listResult;
		} );
		yield return CommonApi.GetInventoryItemListStart( delegate( InventoryListResponsePacket listResult )
		{
			inventoryListResPacket = listResult;
		} );
		yield return AvatarUtil.SetAvatarTask( ( FieldPlayerController )PlayerController.inst, eqResPacket, inventoryListResPacket.inBag );
	}

	/// <summary>
	/// When no shortcut skill of the new job fits the current weapon types, it removes the
	/// equipment at entry 1 and equips the first bag weapon that fits. It stops without action when
	/// the shortcuts are null, none of them are skills, a skill already fits, the take-off reply is
	/// not 16, or no bag weapon fits.
	/// </summary>
	private IEnumerator EquipUseWeapon( IShortcutElement[] shortcutData, EquipListResponsePacket eqResPacket, InventoryListResponsePacket inventoryListResPacket )
	{
		EquipListResponsePacket currentEquip = eqResPacket;
		if ( shortcutData == null )
		{
			yield break;
		}
		byte rightType = PlayerController.inst.equip_weapon_category;
		byte leftType = PlayerController.inst.left_weapon_type;
		byte dualType = PlayerController.inst.dual_weapon_type;
		SkillItemElement[] skills = GetShortcutSkills( shortcutData );
		if ( skills.Length == 0 )
		{
			yield break;
		}
		if ( CheckSkillCanUse( skills, rightType, leftType, dualType ) )
		{
			yield break;
		}
		// Entry 1 of the equip list is treated as the left item; 0 means there is nothing to take
		// off.
		long leftEquipId = currentEquip.inEquipItemList[1];
		if ( leftEquipId != 0L )
		{
			EquipTakeOffResponsePacket equipTakeOffResPacket = null;
			yield return NetManager.inst.ExchangePacket<EquipTakeOffResponsePacket>( delegate( EquipTakeOffResponsePacket dst )
			{
				equipTakeOffResPacket = dst;
			}, new EquipTakeOffRequestPacket( leftEquipId ) );
			// Only an inResult of 16 continues; any other value ends the routine with nothing
			// equipped.
			if ( equipTakeOffResPacket.inResult != 16 )
			{
				yield break;
			}
			yield return CommonUtil.GetEquipList( delegate( EquipListResponsePacket equipList )
			{
				currentEquip = equipList;
			} );
		}
		// Zeroing these makes the bag search match each weapon's subkind as the right type alone.
		leftType = 0;
		dualType = 0;
		InventoryListResponsePacket.Bag? bag = GetUseableWeaponFromBag( inventoryListResPacket.inBag, skills, leftType, dualType );
		if ( !bag.HasValue )
		{
			yield break;
		}
		// The put-on reply is ignored.
		yield return CommonUtil.ItemEquip( delegate( EquipPutOnResponsePacket ret )
		{
		}, bag.Value, inventoryListResPacket.inBag, EquipPutOnRequestPacket.EquipPoint.Weapon, currentEquip );
	}

	/// <summary>
	/// Keeps only shortcut entries of kind 1, resolved to skill items; IDs with no skill item are
	/// dropped. An empty input gives an empty array.
	/// </summary>
	private SkillItemElement[] GetShortcutSkills( IShortcutElement[] elements )
	{
		List<SkillItemElement> worklist = new List<SkillItemElement>();
		int index = 0;
		while ( index < elements.Length )
		{
			IShortcutElement e = elements[index];
			if ( e.kind == 1 )
			{
				SkillItemElement skill = GlobalResources.GLOBAL_RESOURCES.skillItemData.find( e.id );
				if ( skill != null )
				{
					worklist.Add( skill );
				}
			}
			index++;
		}
		return worklist.ToArray();
	}

	/// <summary>
	/// Returns true as soon as one skill is usable and false for an empty array. The dual type is
	/// passed before the left type, following IsUsedSkill's parameter order.
	/// </summary>
	private bool CheckSkillCanUse( SkillItemElement[] targetSkills, byte rightType, byte leftType, byte dualType )
	{
		int index = 0;
		while ( index < targetSkills.Length )
		{
			if ( targetSkills[index].IsUsedSkill( rightType, dualType, leftType ) )
			{
				return true;
			}
			index++;
		}
		return false;
	}

	/// <summary>
	/// Returns the first bag entry that is a known weapon and whose subkind makes any target skill
	/// usable; returns null when none matches.
	/// </summary>
	private InventoryListResponsePacket.Bag? GetUseableWeaponFromBag( InventoryListResponsePacket.Bag[] bags, SkillItemElement[] targetSkills, byte leftType, byte dualType )
	{
		int i = 0;
		while ( i < bags.Length )
		{
			ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find( bags[i].itemNo );
			if ( item != null && item.isWeapon && CheckSkillCanUse( targetSkills, item.itemsubKind, leftType, dualType ) )
			{
				return bags[i];
			}
			i++;
		}
		return null;
	}

	/// <summary>
	/// Does nothing until the model has loaded. A null element leaves lastInvokeSkill unchanged.
	/// </summary>
	private void InvokeSkill( SkillTreeNodeElement element )
	{
		if ( !( avatarPreview.ModelLoadEnd ) )
		{
			return ;
		}
		
		if ( element != null )
		{
			avatarPreview.StartSkill( element.skillItem, 0 );
			lastInvokeSkill = element;
		}
	}

	/// <summary>
	/// Called every frame. When nothing is loading and the preview is not attacking, it plays the
	/// skill after the last one, wrapping at the end. For example, with three skills and the last
	/// at index 2, the next is index 0. Routing through OnClickSkillButton keeps the panel
	/// highlight and effect loading in step.
	/// </summary>
	private void LoopSkillUpdate()
	{
		if ( isExecuting )
		{
			return ;
		}
		
		if ( avatarPreview.isAttacking )
		{
			return ;
		}
		if ( effectLoadTask != null )
		{
			return ;
		}
		if ( currentSkillList == null || currentSkillList.Count == 0 )
		{
			return ;
		}
		// The cycle starts only after some skill has played, usually the one PreviewLoadTask
		// invokes.
		if ( lastInvokeSkill == null )
		{
			return ;
		}
		int index = currentSkillList.IndexOf( lastInvokeSkill );
		// If the last skill belongs to a previous job's list, the cycle waits until a skill of
		// this list plays.
		if ( index < 0 )
		{
			return ;
		}
		int nextIndex;
		if ( index + 1 == currentSkillList.Count )
		{
			nextIndex = 0;
		}
		else
		{
			nextIndex = index + 1;
		}
		OnClickSkillButton( currentSkillList[nextIndex] );
	}

	/// <summary>
	/// The order follows the job's default skill IDs, not the skill tree. For example, IDs {501,
	/// 502, 999} on a job whose tree nodes hold 502 and 501 give [node 501, node 502], and 999 is
	/// skipped. A null ID list gives an empty list.
	/// </summary>
	private List<SkillTreeNodeElement> GetDispSkillList( int jobNo )
	{
		Predicate<SkillTreeNodeElement> jobMatch = delegate( SkillTreeNodeElement ele )
		{
			return ele.jobNo == jobNo;
		}
		;
		List<SkillTreeNodeElement> mature = GlobalResources.GLOBAL_RESOURCES.skillTreeNodeList.FindAll( jobMatch );
		List<SkillTreeNodeElement> worklist = new List<SkillTreeNodeElement>();
		int[] idList = GlobalResources.GLOBAL_RESOURCES.jobDefaultSkillData.Find( ( byte )jobNo );
		if ( idList != null )
		{
			int idIndex = 0;
			while ( idIndex < idList.Length )
			{
				int itemNo = idList[idIndex];
				SkillTreeNodeElement find = mature.Find( delegate( SkillTreeNodeElement ele )
				{
					return ele.skillItem.skill_item_no == itemNo;
				}
				 );
				if ( find != null )
				{
					worklist.Add( find );
				}
				idIndex++;
			}
		}
		return worklist;
	}

	/// <summary>
	/// Hides the preview and starts the job's example avatar, or a null display if the job has
	/// none. It preloads the first skill's effects, waits for the model and shows it again. It then
	/// plays whatever the skill panel has selected.
	/// </summary>
	private IEnumerator PreviewLoadTask( JobElement element, List<SkillTreeNodeElement> skillList )
	{
		isExecuting = true;
		window.previewVisible = false;
		CommonUtilBase.CreateConnectDialog();
		JobExampleAvatarElement exampleAvatar = GlobalResources.GLOBAL_RESOURCES.jobExampleAvatarData.Find( ( byte )element.id );
		AvatarDisplay avatarDisplay = exampleAvatar != null ? exampleAvatar.avatarDisplay : AvatarDisplay.CreateNull();
		avatarPreview.PreviewStart( avatarDisplay );
		if ( skillList.Count > 0 && !effectLoadedSkillList.Contains( skillList[0] ) )
		{
			yield return SkillEffectLoadTask( skillList[0] );
		}
		// WaitUntil re-checks the condition once per frame.
		yield return new WaitUntil( () => avatarPreview.ModelLoadEnd );
		window.previewVisible = true;
		CommonUtilBase.DeleteConnectDialog();
		InvokeSkill( skillPanel.selectedSkillElement );
		isExecuting = false;
	}

	private IEnumerator SkillEffectLoadAndInvoke( SkillTreeNodeElement element )
	{
		isExecuting = true;
		yield return SkillEffectLoadTask( element );
		InvokeSkill( element );
		isExecuting = false;
		// Clearing the handle last lets LoopSkillUpdate resume.
		effectLoadTask = null;
	}

	/// <summary>
	/// Weapon types come from the preview avatar's original right and left weapons, or 0 when a
	/// weapon is not found. The effects load one after another. The skill is marked as loaded only
	/// at the end, so a stopped load is redone on the next click.
	/// </summary>
	private IEnumerator SkillEffectLoadTask( SkillTreeNodeElement element )
	{
		ItemElement rightWeapon = GlobalResources.GLOBAL_RESOURCES.itemData.find( avatarPreview.PreviewModel.GetAvatar.rightweapon_id_org );
		ItemElement leftWeapon = GlobalResources.GLOBAL_RESOURCES.itemData.find( avatarPreview.PreviewModel.GetAvatar.leftweapon_id_org );
		int rightWeaponType = rightWeapon != null ? rightWeapon.ItemSubKindId : 0;
		int leftWeaponType = leftWeapon != null ? leftWeapon.ItemSubKindId : 0;
		List<EffectElement> effects = GetEffectElementsFromSkillTree( element, rightWeaponType, leftWeaponType );
		AvatarUtilBase.GraphicsQualityType quality = SceneManager.inst.GetEffectQualityType( -1 );
		for ( int i = 0; i < effects.Count; i++ )
		{
			yield return effectManager.LoadEffectPrehabStart( effects[i], quality );
		}
		effectLoadedSkillList.Add( element );
	}

	/// <summary>
	/// Collects the skill's IDs, adds the skills derived for the given weapon types, and returns
	/// their effects.
	/// </summary>
	private static List<EffectElement> GetEffectElementsFromSkillTree( SkillTreeNodeElement skill, int right_weapon_type, int left_weapon_type )
	{
		List<string> contain = skill.skillItem.GetSkillIds();
		List<SkillElement> skills = SkillElement.GetSkillElementsAddDeriveSkills( contain, right_weapon_type, left_weapon_type );
		return SkillElement.GetEffectsBySkills( skills );
	}

	/// <summary>
	/// Same as GetEffectElementsFromSkillTree, but for a list of skills; duplicate skill IDs are
	/// merged before lookup.
	/// </summary>
	private static List<EffectElement> GetEffectElementsFromSkillTreeList( List<SkillTreeNodeElement> skillList, int right_weapon_type, int left_weapon_type )
	{
		int index = 0;
		List<string> contain = new List<string>();
		SkillItemElement skill;
		while ( index < skillList.Count )
		{
			skill = skillList[index].skillItem;
			JobChangeMode.AddRangeUnique<string>( contain, skill.GetSkillIds() );
			index++;
		}
		List<SkillElement> skills = SkillElement.GetSkillElementsAddDeriveSkills( contain, right_weapon_type, left_weapon_type );
		return SkillElement.GetEffectsBySkills( skills );
	}

	private void SetHelpBookElement()
	{
		// A help book is looked up only when the job-change content entry exists and is enabled;
		// otherwise the help button is hidden.
		ContentInviteElement? contentInviteElement = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find( UiWindowNameEnum.JobChange );
		if ( contentInviteElement.HasValue && contentInviteElement.Value.isEnable )
		{
			HelpBookData helpBookData = GlobalResources.GLOBAL_RESOURCES.helpBookData;
			helpBookElement = helpBookData.find( contentInviteElement.Value.help_book_id );
		}
		if ( helpBookElement == null )
		{
			buttonPanel.helpButton.SetActive( false );
		}
	}

	/// <summary>
	/// Appends target items that are not already in inst, keeping their order. Since inst grows as
	/// it goes, repeats within target are dropped too: inst [a] with target [b, a, b] becomes [a,
	/// b].
	/// </summary>
	private static void AddRangeUnique<T>( List<T> inst, IList<T> target )
	{
		int i = 0;
		while ( i < target.Count )
		{
			if ( !( inst.Contains( target[i] ) ) )
			{
				inst.Add( target[i] );
			}
			i++;
		}
	}
}
