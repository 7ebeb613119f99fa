/*
 * A confirmation popup for paying to open a challenge-dungeon reward. Start asks the server for
 * the player's money, refreshes the reward list, and prices the next opening from how many rewards
 * are already open, disabling the open button when money is short. Clicking open sends the pay
 * request; a success result or ChallengeBoxGetError leads to the bag window and an OK callback,
 * while any other result shows an error and reports CANCEL. Create sets the callback and floor
 * number after Awake has run but before Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChallengeDungeonRewardOpenWindow : UiPanelControl {

	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_OpenButtonLabel;

	[SerializeField]
	private UILabel m_CancelButtonLabel;

	[SerializeField]
	private UILabel m_MessageTextLabel;

	[SerializeField]
	private UILabel m_OpenFeeLabel;

	[SerializeField]
	private UILabel m_OpenFeeTextLabel;

	[SerializeField]
	private UILabel m_PossessionLabel;

	[SerializeField]
	private UILabel m_PossessionTextLabel;

	[SerializeField]
	private UILabel m_PossessionShortageLabel;

	[SerializeField]
	private GameObject	m_OpenButtonObj				= null;

	[SerializeField]
	private UISlicedSprite m_OpenButtonBack = null;

	/// <summary>
	/// One grey is used for both the button background and its label when opening is not
	/// affordable.
	/// </summary>
	private readonly Color32 OFF_BUTTON_COLOR = new Color32(81, 81, 81, 255);

	private ChallengeDungeonElement				m_CDElement			= null;
	/// <summary>
	/// Cost of the next opening, worked out in Start; zero while no reward has been opened.
	/// </summary>
	private int 								m_OpenFee 			= 0;
	private int 								m_HaveMoney 		= 0;
	private int									m_ToFloorNo			= 0;
	/// <summary>
	/// Receives OK or CANCEL exactly once, right before this window destroys itself.
	/// </summary>
	private System.Action<GameConstants.WindowResult>	m_Result			= null;
	
	public static ChallengeDungeonRewardOpenWindow Create(System.Action<GameConstants.WindowResult> in_result, int in_floor_no) {
		var window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Dungeon/ChallengeDungeonRewardOpenWindow").GetComponent<ChallengeDungeonRewardOpenWindow>();
		window.m_Result = in_result;
		window.m_ToFloorNo = in_floor_no;
		return window;
	}
	
	protected override void Awake() {
		base.Awake();
		m_TitleLabel.text 				= StringTable.GetStringTable(StringTable.TableData.COMMON_OPEN_TREASURE);
		m_OpenButtonLabel.text 		= StringTable.GetStringTable(StringTable.TableData.COMMON_OPEN_WINDOW_OPEN);
		m_CancelButtonLabel.text 		= StringTable.GetStringTable(StringTable.TableData.COMMON_BACK);
		m_MessageTextLabel.text 		= StringTable.GetStringTable(StringTable.TableData.COMMON_OPEN_MESSAGE);
		m_OpenFeeTextLabel.text 		= StringTable.GetStringTable(StringTable.TableData.COMMON_OPEN_FEE);
		m_PossessionTextLabel.text 	= StringTable.GetStringTable(StringTable.TableData.COMMON_OPEN_POSSESSION);
		m_PossessionShortageLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_OPEN_SHORTAGE);
		
		// Runs after the labels are filled, since Start is still waiting on the server.
		SetFocus();
	}
	
	IEnumerator Start()
	{
		CommonUtilBase.CreateConnectDialog();
		yield return NetManager.inst.ExchangePacket
			(
				(ChrStatResponsePacket chrst) =>
				{
					PlayerController.inst.playerStatus.SetStatus(chrst);
					m_HaveMoney = chrst.inHaveMoney;
					m_PossessionLabel.text = m_HaveMoney + StringTable.GetStringTable(StringTable.TableData.COMMON_YEN);
				},
				new ChrStatRequestPacket()
			);
		// Must finish before RewardInfos is read, so the opened count reflects the server.
		yield return ChallengeDungeonRewardManager.inst.RewardInfoUpdate();
		
		var reward_infos_ =  ChallengeDungeonRewardManager.inst.RewardInfos;
		m_CDElement = GlobalResources.GLOBAL_RESOURCES.challeDungeonData.Find(ChallengeDungeonRewardManager.inst.CDungeonNo);
		
		int opened_count_ = 0;
		foreach (var info_ in reward_infos_) {
			if (info_.is_opened == true) {
				opened_count_++;
			}
		}
		
		// With 0 opened the fee is 0 and with 1 it is the base fee. Each further opening
		// multiplies by the scale and floors, e.g. base 100, scale 1.5, 3 opened: 100 → 150 → 225.
		if (opened_count_ <= 0) {
			m_OpenFee = 0;
		}
		else {
			m_OpenFee				= m_CDElement.open_fee;
			int count = 1;
			while(count < opened_count_){
				m_OpenFee = (int)Mathf.Floor(m_OpenFee * m_CDElement.open_fee_scale);
				count++;
			}
		}

		// A fee equal to the money held is still allowed.
		if (m_OpenFee > m_HaveMoney)
		{
			m_PossessionShortageLabel.enabled = true;
			// Turning off the collider stops the button from receiving clicks at all.
			m_OpenButtonObj.GetComponent<Collider>().enabled = false;
			m_OpenButtonBack.color = OFF_BUTTON_COLOR;
			m_OpenButtonLabel.color = OFF_BUTTON_COLOR;
			m_OpenFeeLabel.text = "" + m_OpenFee + StringTable.GetStringTable(StringTable.TableData.COMMON_YEN);
		}
		else
		{
			m_PossessionShortageLabel.enabled = false;
			m_OpenButtonObj.GetComponent<Collider>().enabled = true;
			m_OpenButtonBack.color = Color.white;
			m_OpenButtonLabel.color = Color.white;
			m_OpenFeeLabel.text = m_OpenFee + StringTable.GetStringTable(StringTable.TableData.COMMON_YEN);
		}
		CommonUtilBase.DeleteConnectDialog();
	}
	
	private IEnumerator RewardOpenTask()
	{
		CommonUtilBase.CreateConnectDialog();
		// Starts as Failed so a callback that never fires takes the else branch.
		ServerApiResult result = ServerApiResult.Failed;
		yield return CommonApi.ChallengeItemPayStart(
			(_result) =>
			{
				result = _result;
			},
			m_ToFloorNo);
		CommonUtilBase.DeleteConnectDialog();
		
		// Hidden but not destroyed, so the callbacks below can still report and destroy it; the
		// coroutine is started through CommonUtilBase, not this deactivated object.
		gameObject.SetActive(false);
		
		if (result == ServerApiResult.Success || result == ServerApiResult.ChallengeBoxGetError)
		{
			// Only ChallengeBoxGetError shows a notice before the bag; on Success the reference is
			// null and the wait below is skipped.
			var ok_window_ = result != ServerApiResult.ChallengeBoxGetError ? null : OkWindowExec.Create(
				(res) =>
				{
				},
				StringTable.GetStringTable(StringTable.TableData.COMMON_OPEN_TREASURE), 
				StringTable.GetStringTable(StringTable.TableData.COMMON_OPEN_WINDOW_GET_ERROR_MESSAGE));
			
			// Polls each frame until the notice compares equal to null, which for a Unity object
			// happens once it is destroyed.
			while (ok_window_ != null)
			{
				yield return null;
			}
			
			// After success or this result the bag is shown and the caller gets OK; every other
			// result reports CANCEL through the second message.
			ChallengeDungeonRewardBagWindow.Create(
				(res) =>
				{
					if ( m_Result != null )
					{
						m_Result(GameConstants.WindowResult.OK);
					}
					
					Destroy(gameObject);
				},
				m_ToFloorNo);
		}
		else
		{
			OkWindowExec.Create(
				(res) =>
				{
					if ( m_Result != null )
					{
						m_Result(GameConstants.WindowResult.CANCEL);
					}
					
					Destroy(gameObject);
				},
				StringTable.GetStringTable(StringTable.TableData.COMMON_OPEN_TREASURE), 
				StringTable.GetStringTable(StringTable.TableData.COMMON_OPEN_WINDOW_GET_ERROR_MESSAGE_2));
		}
	}
	
	public override void OnChildClick(GameObject component) {
		StartCoroutine(OnClickTask(component));
	}
	
	private IEnumerator OnClickTask(GameObject component) {
		// Buttons are told apart by GameObject name.
		var id_name_ = component.name;
		if (id_name_ == GameConstants.NAME_CANCEL_BUTTON)
		{
			m_Result(GameConstants.WindowResult.CANCEL);
			Destroy(gameObject);
		}
		else if(id_name_ == "OpenButton")
		{
			yield return CommonUtilBase.StartCoroutine(RewardOpenTask());
		}
	}
	
	public override void OnBackKey() {
		// The back key is ignored while any overlay panel is present.
		if (OverlayUiPanelControl.isExist == true) {
			return;
		}
		m_Result(GameConstants.WindowResult.CANCEL);
		Destroy(gameObject);
	}
	
	private void SetFocus()
	{
		// Focus moves up and down between the open and cancel buttons, in the order built below.
		UIFocusableComponent.CreateAndSetFocus(
			GetFocusObjList().ToArray(),
			UIFocusableComponent.OperationMode.UP_DOWN,
			gameObject
			);
	}
	
	private List<GameObject> GetFocusObjList()
	{
		var focusObjs = new List<GameObject>();
		focusObjs.Add(m_OpenButtonObj);
		// The cancel button is taken to be the parent of its label.
		focusObjs.Add(m_CancelButtonLabel.transform.parent.gameObject);
		return focusObjs;
	}
}
