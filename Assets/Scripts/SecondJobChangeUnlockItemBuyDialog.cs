/// <summary>
/// Builds the unlock-item purchase dialog from a UI prefab and picks which item number to sell from
/// a constant table entry. The choice depends on whether any second jobs are unlocked yet. It then
/// starts the inherited product info update. On confirm it hides itself, opens the enter window,
/// forwards that window's result to the caller and destroys itself.
/// </summary>
public class SecondJobChangeUnlockItemBuyDialog : IndividualWebItemBuyDialog
{
	public static SecondJobChangeUnlockItemBuyDialog Create(System.Action<GameConstants.WindowResult> res, int unlockJobCnt)
	{
		SecondJobChangeUnlockItemBuyDialog secondJobChangeUnlockItemBuyDialog = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "SecondJobChangeMenu/SecondJobChangeUnlockItemBuyDialog").GetComponent<SecondJobChangeUnlockItemBuyDialog>();
		secondJobChangeUnlockItemBuyDialog.Init(res, unlockJobCnt);
		return secondJobChangeUnlockItemBuyDialog;
	}

	protected void Init(System.Action<GameConstants.WindowResult> res, int unlockJobCnt)
	{
		m_Result = res;
		base.transform.localPosition = new UnityEngine.Vector3(0f, 0f, -5f);
		ConstElement constElement = null;
		constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.SECOND_JOBCHANGE_UNLOCK_ITEM_NO);
		// A count of zero reads value[0]; any other count, negative included, reads value[1]. If
		// the constant is missing, m_ItemNo keeps whatever value it already had.
		if (unlockJobCnt == 0)
		{
			if (constElement != null)
			{
				m_ItemNo = int.Parse(constElement.value[0]);
			}
		}
		else if (constElement != null)
		{
			m_ItemNo = int.Parse(constElement.value[1]);
		}
		SetStuetion(ProductSituationCodeType.second_job_change);
		StartCoroutine(InfoUpdate());
	}

	protected override void ItemBuyEnterExec()
	{
		// The dialog is hidden rather than destroyed so that m_Result and m_ProductItem stay
		// usable until the enter window answers. Every branch below then destroys it.
		base.gameObject.SetActive(false);
		SecondJobChangeUnlockItemBuyEnterWindow.Create(delegate(GameConstants.WindowResult res)
		{
			if (res == GameConstants.WindowResult.BUY)
			{
				m_Result.Invoke(GameConstants.WindowResult.BUY);
				UnityEngine.Object.Destroy(base.gameObject);
			}
			else if (res == GameConstants.WindowResult.OK)
			{
				m_Result.Invoke(GameConstants.WindowResult.OK);
				UnityEngine.Object.Destroy(base.gameObject);
			}
			else
			{
				// Any result other than BUY or OK, such as CANCEL, reaches the caller as NONE.
				m_Result.Invoke(GameConstants.WindowResult.NONE);
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}, m_ProductItem.product_id, m_ProductItem.game_id, m_ProductItem);
	}
}
