using System.Collections;

/// <summary>
/// Checks made after a store purchase: receipts the purchase left unpaid are consumed, so an
/// account never keeps unsettled payments.
/// </summary>
public static class Blacklist
{
	public static IEnumerator CheckBlacklistTaskByBillingTask()
	{
		// The purchase started by MoveBilling settles on the next frames.
		yield return null;
		if (BillingUtil.ExistUnpaidReceipt())
		{
			yield return ACShopWindowManager.ConsumeReceiptTask();
		}
	}
}
