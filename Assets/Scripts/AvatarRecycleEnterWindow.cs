/*
 * Confirmation window for recycling the selected inventory bags into a gain item read from
 * constant data. Create instantiates the prefab and calls Init, which stores the result callback
 * and the bags and lists their names in the description panel; Awake sets the fixed labels, reads
 * the gain item number and builds focus navigation. The decision button runs ExchangeTask, which
 * sends the bags' unique numbers to the server and opens a follow-up window whose close reports
 * YOBIDASI and destroys this window. Cancel or the back key reports CANCEL and destroys the window
 * at once.
 */
using System;
using System.Collections;
using UnityEngine;

public class AvatarRecycleEnterWindow : UiPanelControl {
	[SerializeField]
	private UILabel m_TitleLabel;
	[SerializeField]
	private UILabel m_OKButtonLabel;
	[SerializeField]
	private UILabel m_CancelButtonLabel;
	[SerializeField]
	private UILabel m_TextLabel;
	[SerializeField]
	private UILabel m_MessageLabel;
	[SerializeField]
	private ItemDescPanel m_DescPanel;
	
	/// <summary>
	/// Kept so that ExchangeTask can send the same bags that Init listed.
	/// </summary>
	private InventoryListResponsePacket.Bag[] m_SelectItems;
	private int m_RecycleGainItemNo;
	private Action<GameConstants.WindowResult> m_Result;
	
	private UIFocusableComponent m_FocusCom;

	
	public static AvatarRecycleEnterWindow Create (Action<GameConstants.WindowResult> result, InventoryListResponsePacket.Bag[] in_select_item) {
		AvatarRecycleEnterWindow window = CommonApiBase.CreateUi("window-avatar_recycle_enter", "AvatarRecycleEnterWindow").GetComponent<AvatarRecycleEnterWindow>();
		window.Init(result, in_select_item);
		return window;
	}
	
	protected override void Awake() {
		base.Awake();

		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.AVTCOM_SLOT_RECYCLE);
		m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BTN_BACK);
		m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_EXCHANGE_HEADER);
		m_MessageLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_EXCHANGE_MESSAGE);
		// If the constant is missing, m_RecycleGainItemNo stays 0 and that number is what
		// ExchangeTask looks up.
		ConstElement gainItem = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.RECYCLE_GAIN_ITEM_NO);
		if (gainItem != null) {
			// Only the first entry of the constant's value list is parsed as the item number.
			m_RecycleGainItemNo = int.Parse(gainItem.value[0]);
		}
		m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BTN_EXEC);

		this.SetFocus();
	}
	
	private void Init(Action<GameConstants.WindowResult> result, InventoryListResponsePacket.Bag[] in_select_item) {
		this.m_Result = result;
		this.m_SelectItems = in_select_item;
		
		InventoryListResponsePacket.Bag[] select_items = this.m_SelectItems;
		ItemElement itemElement;
		for (int i = 0; i < select_items.Length; i++) {
			InventoryListResponsePacket.Bag bag = select_items[i];
			// Empty slots are left out of the list: a bag with itemNo 0 or itemUniqueNo 0 adds no
			// line.
			if (bag.itemNo > 0 && bag.itemUniqueNo > 0L) {
				itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
				// Appends with +=, so any text already in the panel stays and each name ends with
				// a newline.
				m_DescPanel.DescText += itemElement.jpName + "\n"; 
			}
		}
	}
	
	private IEnumerator ExchangeTask() {
		// Every bag's unique number is copied here, including any that Init left out of the listed
		// names.
		long[] select_items = new long[m_SelectItems.Length];
		for (int i = 0; i < m_SelectItems.Length; i++) {
			select_items[i] = m_SelectItems[i].itemUniqueNo; 
		}
		
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_RecycleGainItemNo);
		
		CreationResponsePacket resPacket = null;
		CommonUtilBase.CreateConnectDialog();
		
		// The callback stores the server reply; resPacket is only read after this yield finishes.
		yield return CommonApi.RecycleStart((res)=>{resPacket = res;},
		                                            itemElement.itemNo,
		                                            select_items);
		
		// The connect dialog is removed before the reply is checked, so it closes on every result.
		CommonUtilBase.DeleteConnectDialog();
		if (resPacket.result == ServerApiResult.SR_SUCCESS) {
			CreateSuccessWindow window = CreateSuccessWindow.Create((res) => {this.m_Result(GameConstants.WindowResult.YOBIDASI); Destroy(this.gameObject);});
			// When created_in_garage is set, the message gets a third line; the other arguments
			// are the same as in the else branch.
			if (resPacket.created_in_garage) {
				window.LabelSet(StringTable.GetStringTable(StringTable.TableData.AVATAR_RECYCLE_SUCCESS_M1), StringTable.GetStringTable(StringTable.TableData.AVATAR_RECYCLE_SUCCESS_M2) + "\n" + StringTable.GetStringTable(StringTable.TableData.AVATAR_RECYCLE_SUCCESS_M3), itemElement, resPacket.amount);
				window.WindowReposition();
				window.CategoryButtonOff();
			}
			else {
				window.LabelSet(StringTable.GetStringTable(StringTable.TableData.AVATAR_RECYCLE_SUCCESS_M1), StringTable.GetStringTable(StringTable.TableData.AVATAR_RECYCLE_SUCCESS_M2), itemElement, resPacket.amount);
				window.WindowReposition();
				window.CategoryButtonOff();
			}
		}
		else if (resPacket.result == ServerApiResult.SR_EXPIRED_BUILT) {
			// Each result branch reports YOBIDASI and destroys this window only when the shown
			// window's callback runs.
			OkWindowExec.Create((res) =>  {this.m_Result(GameConstants.WindowResult.YOBIDASI); Destroy(this.gameObject);}, StringTable.GetStringTable(StringTable.TableData.RECYCLE_ALL_PIECE_USED_T), StringTable.GetStringTable(StringTable.TableData.RECYCLE_ALL_PIECE_USED_M));
		}
		else {
			OkWindowExec.Create((res) => {this.m_Result(GameConstants.WindowResult.YOBIDASI); Destroy(this.gameObject);}, StringTable.GetStringTable(StringTable.TableData.RECYCLE_ALL_PIECE_USED_T), StringTable.GetStringTable(StringTable.TableData.RECYCLE_ALL_PIECE_USED_FOR_AVATAR_M));
		}
		// Hidden rather than destroyed so that the lambdas above can still reach this window and
		// destroy it later.
		this.gameObject.SetActive(false);
	}
	
	public override void OnChildClick(GameObject component) {
		// Runs as a coroutine because the exchange waits for the server reply.
		StartCoroutine(OnClickTask(component));
	}
	
	protected virtual IEnumerator OnClickTask(GameObject component) {
		string decisionInfo = component.name;
		
		if (decisionInfo == "FocusButton.btn_cancel") {
			m_Result(GameConstants.WindowResult.CANCEL);
			Destroy(this.gameObject);
		}
		else if (decisionInfo == "FocusButton.btn_decision") {
			yield return this.ExchangeTask();
		}
	}
	
	public override void OnBackKey() {
		// The back key does nothing while an overlay panel exists, so the window is not closed
		// beneath it.
		if (OverlayUiPanelControl.isExist) {
			return;
		}
		m_Result(GameConstants.WindowResult.CANCEL);
		Destroy(this.gameObject);
	}
	
	private void SetFocus() {
		this.m_FocusCom = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.CUSTOM, this.gameObject);
	}
	
	private System.Collections.Generic.List<GameObject> GetFocusObjList() {
		System.Collections.Generic.List<GameObject> focusObjs = new System.Collections.Generic.List<GameObject>();
		focusObjs.AddRange(this.m_DescPanel.GetFocusObjList());
		// The buttons are the parents of their labels; focus order is the description panel's
		// objects, then OK, then cancel.
		focusObjs.Add(this.m_OKButtonLabel.transform.parent.gameObject);
		focusObjs.Add(this.m_CancelButtonLabel.transform.parent.gameObject);
		return focusObjs;
	}
    
}
