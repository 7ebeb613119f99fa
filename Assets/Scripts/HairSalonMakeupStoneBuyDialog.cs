/*
 * Shows a purchase dialog for the salon's makeup stone and reports the outcome through a result
 * callback. Create loads the prefab under the UI root, and Init stores the callback, reads the
 * item number from constant data, sets the product situation and starts the info-update coroutine.
 * Confirming the buy hides this dialog, opens the confirm window, passes its result on and
 * destroys this dialog.
 */
using UnityEngine;

public class HairSalonMakeupStoneBuyDialog : IndividualWebItemBuyDialog
{
	public static HairSalonMakeupStoneBuyDialog Create(System.Action<GameConstants.WindowResult> res)
	{
		HairSalonMakeupStoneBuyDialog component = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "HairSalonShop/HairSalonMakeupStoneBuyDialog").GetComponent<HairSalonMakeupStoneBuyDialog>();
		component.Init(res);
		return component;
	}

	protected void Init(System.Action<GameConstants.WindowResult> res)
	{
		m_Result = res;
		// A z of -5 places the dialog in front of the UI at z 0.
		base.transform.localPosition = new Vector3(0f, 0f, -5f);
		ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.HAIR_SALON_MAKEUP_STONE_NO);
		// The item number is set only when the constant entry exists; its first value is parsed as
		// an integer.
		if (constElement != null)
		{
			m_ItemNo = int.Parse(constElement.value[0]);
		}
		SetStuetion(IndividualWebItemBuyDialog.ProductSituationCodeType.hair_salon);
		StartCoroutine(InfoUpdate());
	}

	protected override void ItemBuyEnterExec()
	{
		// Hidden rather than destroyed so the confirm window's callback can still report through
		// m_Result before destroying it.
		base.gameObject.SetActive(false);
		HairSalonMakeupStoneBuyEnterWindow.Create(delegate(GameConstants.WindowResult res)
		{
			if (res == GameConstants.WindowResult.NO)
			{
				m_Result(GameConstants.WindowResult.NO);
				Object.Destroy(base.gameObject);
			}
			else if (res == GameConstants.WindowResult.ERROR)
			{
				m_Result(GameConstants.WindowResult.ERROR);
				Object.Destroy(base.gameObject);
			}
			else
			{
				m_Result(GameConstants.WindowResult.YES);
				Object.Destroy(base.gameObject);
			}
		}, m_ProductItem.product_id, m_ProductItem.game_id, m_ProductItem);
	}
}
