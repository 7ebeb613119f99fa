/*
 * Shows a purchase dialog for one shop item. Create loads the prefab and calls Init, which stores
 * the result callback and item number, applies the situation code and starts the base class's
 * InfoUpdate coroutine. When the purchase is entered, the dialog hides itself and opens
 * SecondJobChangeUnlockItemBuyEnterWindow with the product fields. That window's answer is passed
 * to m_Result, and the dialog is then destroyed.
 */
using System;
using UnityEngine;

public class AcShopItemBuyDialog : IndividualWebItemBuyDialog
{
	public static AcShopItemBuyDialog Create(Action<GameConstants.WindowResult> res, ProductSituationCodeType _situationCodeType, int _item_no)
	{
		AcShopItemBuyDialog component = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "UI/Common/AcShopItemBuyDialog").GetComponent<AcShopItemBuyDialog>();
		component.Init(res, _situationCodeType, _item_no);
		return component;
	}

	protected void Init(Action<GameConstants.WindowResult> res, ProductSituationCodeType _situationCodeType, int _item_no)
	{
		m_Result = res;
		base.transform.localPosition = new Vector3(0f, 0f, -5f);
		m_ItemNo = _item_no;
		SetStuetion(_situationCodeType);
		StartCoroutine(InfoUpdate());
	}

	protected override void ItemBuyEnterExec()
	{
		// The dialog is hidden, not destroyed, so m_Result and m_ProductItem stay usable until the
		// confirmation window answers; each branch below destroys it afterwards.
		base.gameObject.SetActive(value: false);
		SecondJobChangeUnlockItemBuyEnterWindow.Create(delegate(GameConstants.WindowResult res)
		{
			switch (res)
			{
			case GameConstants.WindowResult.NO_BUTTON:
				m_Result(GameConstants.WindowResult.NO_BUTTON);
				UnityEngine.Object.Destroy(base.gameObject);
				break;
			case GameConstants.WindowResult.YES_BUTTON:
				m_Result(GameConstants.WindowResult.YES_BUTTON);
				UnityEngine.Object.Destroy(base.gameObject);
				break;
			// Any result other than NO_BUTTON or YES_BUTTON reaches the caller as BACK.
			default:
				m_Result(GameConstants.WindowResult.BACK);
				UnityEngine.Object.Destroy(base.gameObject);
				break;
			}
		}, m_ProductItem.product_id, m_ProductItem.game_id, m_ProductItem);
	}
}
