/*
 * Sets up an inherited item-purchase dialog from a prefab for the dungeon-point repair item, then,
 * once a purchase is confirmed, passes the product to a follow-up confirmation window and forwards
 * that window's answer to the caller's callback. Create is the entry point: it runs Init, which
 * stores the item number and callback, sets the situation and starts InfoUpdate.
 */
using UnityEngine;

public class DungeonRepairItemBuyDialog : IndividualWebItemBuyDialog
{
	
	public static DungeonRepairItemBuyDialog Create(System.Action<GameConstants.WindowResult> res)
	{
		DungeonRepairItemBuyDialog ret = (CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH,
		                                                         "Prefab/UI/DgWaitBeginDialog/DungeonRepairItemBuyDialog"))
			.GetComponent<DungeonRepairItemBuyDialog>();
		
		ret.Init(res);
		return ret;
	}
	
	protected void Init(System.Action<GameConstants.WindowResult> res)
	{
		this.m_ItemNo = AvabelSetting.Instance.GetDataOnPlatform().ACShopItemIdDungeonPoint;
		
		this.m_Result = res;
		
		this.transform.localPosition = new Vector3(0,0,-5);

		SetStuetion(ProductSituationCodeType.dp_repair);

		this.StartCoroutine(InfoUpdate());
	}
	
	protected override void ItemBuyEnterExec()
	{
		// The dialog is only hidden here, because every branch below reports to m_Result and then
		// destroys it.
		this.gameObject.SetActive(false);

		SecondJobChangeUnlockItemBuyEnterWindow.Create((res) =>
		{
			if (res == GameConstants.WindowResult.Yes)
			{
				this.m_Result(GameConstants.WindowResult.Yes);
				Destroy(this.gameObject);
			}
			else if (res == GameConstants.WindowResult.No)
			{
				this.m_Result(GameConstants.WindowResult.No);
				Destroy(this.gameObject);
			}
			else
			{
				// Any answer other than Yes or No is reported to the caller as Destroy.
				this.m_Result(GameConstants.WindowResult.Destroy);
				Destroy(this.gameObject);
			}
		}
		, this.m_ProductItem.product_id
		, this.m_ProductItem.game_id
		, this.m_ProductItem
		);
	}
}
