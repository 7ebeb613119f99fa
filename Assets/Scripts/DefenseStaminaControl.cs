/*
 * Recovers a defense stamina value by using an inventory item, and reports the outcome through the
 * callback passed to Init. Init keeps only the bags whose item data has subkind 89, then picks one
 * of four flows: no matching item (notice, then an optional shop purchase), use count reached,
 * stamina already full, or opening the charge window. The window's select, charge and back events
 * lead to a selection sub-window, an item-use request, or a cancel. Init must run first, because
 * the handlers read the list, status packet and callback it stores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DefenseStaminaControl : MonoBehaviour
{
	/// <summary>
	/// Outcome passed to resultAction; the shown code only ever passes Charged or Cancel.
	/// </summary>
	public enum ResultType
	{
		None,
		Charged,
		Cancel
	}

	/// <summary>
	/// Virtual, so a subclass can replace it together with CreateWindow and DestroyWindow.
	/// </summary>
	protected virtual DefenseStaminaChargeWindow window { get; set; }

	private System.Action<ResultType> resultAction { get; set; }

	/// <summary>
	/// Blocks SelectItemTask from opening a second selection window while one is still open.
	/// </summary>
	private bool isExecuting { get; set; }

	private List<InventoryListResponsePacket.Bag> recoverItemList { get; set; }

	private DefenseStatusGetResponse defenseStatusPacket { get; set; }

	/// <summary>
	/// Stays null until a selection finishes; OnClickCharge does nothing while it is null.
	/// </summary>
	private InventoryListResponsePacket.Bag? selectedItem { get; set; }
	
	public void Init(System.Action<ResultType> resultAction, List<InventoryListResponsePacket.Bag> itemList, DefenseStatusGetResponse defenseStatusPacket)
	{
		this.resultAction = resultAction;
		// Bags whose item data cannot be found are dropped along with those of any other subkind.
		this.recoverItemList = itemList.FindAll(item =>
		{
			var data = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
			return data != null && data.itemsubKind == 89;
		});
		
		this.defenseStatusPacket = defenseStatusPacket;
		this.selectedItem = null;

		// The checks run in this order, so with no matching item and full stamina, the no-item
		// flow runs.
		if (this.recoverItemList.Count <= 0)
		{
			// 強化外骨格アイテムがない
			StartCoroutine(NotHaveItemRecoverTask());
		}
		else if (defenseStatusPacket.item_use_count >= defenseStatusPacket.item_use_count_max)
		{
			// 強化外骨格アイテムの使用回数に到達済み
			StartCoroutine(ReachRecoverMaxCountTask());
		}
		else if (defenseStatusPacket.stamina >= defenseStatusPacket.stamina_max)
		{
			// スタミナ回復の必要がないから出来ないよ
			StartCoroutine(AlreadyStaminaMaxTask());
		}
		else
		{
			StartCoroutine(HasItemRecoverTask());
		}
	}

	protected virtual void CreateWindow()
	{
		// Listeners added here are removed again in DestroyWindow.
		GameObject tempObject = CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, null, "UIAsset/Ui_Prefabs/DefenseStaminaChargeWindow", true);
		this.window = tempObject.GetComponent<DefenseStaminaChargeWindow>();
        this.window.onClickSelect.AddListener(this.OnClickBar);
        this.window.onClickCharge.AddListener(this.OnClickCharge);
        this.window.onClickBack.AddListener(this.OnClickBack);
	}

	protected virtual void DestroyWindow()
	{
		// Unity's bool conversion skips cleanup when no window was created or it has already been
		// destroyed.
		if (this.window)
		{
            this.window.onClickSelect.RemoveListener(this.OnClickBar);
            this.window.onClickCharge.RemoveListener(this.OnClickCharge);
            this.window.onClickBack.RemoveListener(this.OnClickBack);
            Destroy(this.window.gameObject);
        }
	}

	private IEnumerator ReachRecoverMaxCountTask()
	{
		var okDialog = OkWindowExec.Create(null, StringTable.GetStringTable(StringTable.TableData.DefenseStaminaChargeWindow_61_2), StringTable.GetStringTable(StringTable.TableData.DefenseStaminaChargeWindow_59));

		// Unity object truthiness makes this wait until the dialog object is destroyed, that is,
		// closed.
		yield return new WaitWhile(() => okDialog);

		resultAction(ResultType.Cancel);
	}

	private IEnumerator AlreadyStaminaMaxTask()
	{
		var okDialog = OkWindowExec.Create(null, StringTable.GetStringTable(StringTable.TableData.DefenseStaminaChargeWindow_61_2), StringTable.GetStringTable(StringTable.TableData.DefenseStaminaChargeWindow_61_3));

		yield return new WaitWhile(() => okDialog);

		resultAction(ResultType.Cancel);
	}

	private IEnumerator NotHaveItemRecoverTask()
	{
		var buyResult = false;
		var buyItem = new InventoryListResponsePacket.Bag();
		// The body always ends in a break, so the notice and buy menu each appear at most once.
		while(true){
			var okDialog = OkWindowExec.Create((flag) => {}, StringTable.GetStringTable(StringTable.TableData.PlayerItemInfoWindow_360), StringTable.GetStringTable(StringTable.TableData.DefenseStaminaChargeWindow_61_5));

			yield return new WaitWhile(() => okDialog);

			// If either setting turns the shop off, buyResult stays false and the flow reports
			// Cancel.
			if(AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop){
				break;
			}

			// Reset before the menu opens, so only the callback from this menu can mark a
			// purchase.
			buyResult = false;
			buyItem = new InventoryListResponsePacket.Bag();
			var buyMenu = AcShopItemBuyMenu.Create((_res, _bag) => {
				buyResult = _res;
				buyItem = _bag;
			}, AvabelSetting.Instance.GetDataOnPlatform().ACShopItemIdDefenseStamina , IndividualWebItemBuyDialog.ProductSituationCodeType.dp_repair, StringTable.GetStringTable(StringTable.TableData.PlayerItemInfoWindow_360));

			yield return new WaitWhile(() => buyMenu);

			break;
		}

		if(buyResult){
			// On a purchase, the bought bag is used at once and ItemUseTask reports the result; no
			// charge window appears.
			yield return ItemUseTask(buyItem);
		}else{
			resultAction(ResultType.Cancel);
		}
	}

	private IEnumerator HasItemRecoverTask()
	{
		CreateWindow();

		// The window starts empty, so Charge does nothing until SelectItemTask stores a selection.
		this.window.SetItem(null);
        this.window.SetStatus(this.defenseStatusPacket);

		yield break;
	}


	private void OnClickBar()
	{
		StartCoroutine(SelectItemTask());
	}

	private void OnClickCharge()
	{
		var selectedItem = this.selectedItem;
		if (selectedItem.HasValue)
		{
			// The window is destroyed before the request, so it cannot be clicked during the
			// server call.
			DestroyWindow();
			StartCoroutine(ItemUseTask(this.selectedItem.Value));
		}
	}


	private void OnClickBack()
	{
		DestroyWindow();
		resultAction(ResultType.Cancel);
	}

	private IEnumerator SelectItemTask()
	{
		if (this.isExecuting)
		{
			yield break;
		}

		this.isExecuting = true;

		// The charge window is hidden, not destroyed, while the selection window is open, and is
		// shown again below.
		this.window.gameObject.SetActive(false);
		bool isSelect = false;
		InventoryListResponsePacket.Bag? selectItem = null;
		GameObject tempObject = CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, null, "UIAsset/Ui_Prefabs/DefenseStaminaSelect", true);
		DefenseStaminaItemSelectWindow selectWindow = tempObject.GetComponent<DefenseStaminaItemSelectWindow>();
		selectWindow.Init((result, item) =>
		{
			isSelect = result;
			selectItem = item;
		}, this.recoverItemList);
		yield return new WaitWhile(() => selectWindow);

		this.selectedItem = selectItem;
		// The window shows an item only when the selection was confirmed and carries a value.
		if (isSelect && selectItem.HasValue)
		{
			this.window.SetItem(selectItem);
		}
		else
		{
			this.window.SetItem(null);
		}
		this.window.gameObject.SetActive(true);

		this.isExecuting = false;
	}

	private IEnumerator ItemUseTask(InventoryListResponsePacket.Bag item)
	{
		// Starts as None; if the callback never sets it, the fallback message appears and Cancel
		// is reported.
		var result = InventoryUseResponsePacket.Result.None;
		// The connecting dialog stays up only while the recover request is running.
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.DefenseStaminaRecoverItemUseStart((res) => {
			result = res.result;
		}, item.itemNo);
		CommonUtilBase.DeleteConnectDialog();

		var okDialog = CreateDialogFromResult(result);

		yield return new WaitWhile(() => okDialog);

		if (result == InventoryUseResponsePacket.Result.SUCCESS)
		{
			this.resultAction(ResultType.Charged);
		}
		else
		{
			this.resultAction(ResultType.Cancel);
		}
	}

	/// <summary>
	/// RECOVER_COUNT_OVER and STAMINA_MAX reuse the texts of Init's early checks; any other result,
	/// None included, gets the fallback message.
	/// </summary>
	private OkWindowExec CreateDialogFromResult(InventoryUseResponsePacket.Result itemUseResult)
	{
		var title = (string)null;
		var message = (string)null;

		if (itemUseResult == InventoryUseResponsePacket.Result.SUCCESS)
		{
			title = StringTable.GetStringTable(StringTable.TableData.PlayerItemInfoWindow_360);
			message = StringTable.GetStringTable(StringTable.TableData.DefenseStaminaChargeWindow_59_2);
		}
		else if (itemUseResult == InventoryUseResponsePacket.Result.RECOVER_COUNT_OVER)
		{
			// 強化外骨格を装着しすぎている
			title = StringTable.GetStringTable(StringTable.TableData.DefenseStaminaChargeWindow_61_2);
			message = StringTable.GetStringTable(StringTable.TableData.DefenseStaminaChargeWindow_59);
		}
		else if (itemUseResult == InventoryUseResponsePacket.Result.STAMINA_MAX)
		{
			// スタミナが既に最大
			title = StringTable.GetStringTable(StringTable.TableData.DefenseStaminaChargeWindow_61_2);
			message = StringTable.GetStringTable(StringTable.TableData.DefenseStaminaChargeWindow_61_3);
		}
		else
		{
			// サーバーとの通信に失敗したか、レスポンスが想定外のタイプだった
			title = StringTable.GetStringTable(StringTable.TableData.DefenseStaminaChargeWindow_61_2);
			message = StringTable.GetStringTable(StringTable.TableData.DefenseStaminaChargeWindow_59_5);
		}

		return OkWindowExec.Create(null, title, message);
	}

}
