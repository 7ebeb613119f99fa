using System;
using System.Collections;

/// <summary>Tells the shop web that the player has seen a product's balloon.</summary>
public static class IAccessClientRequestBalloonUpdate
{
	private const string BALLOON_UPDATE_PATH = "/payment/api/v1/products/balloon";

	/// <summary>done runs when the web took it, error with the reason otherwise.</summary>
	public static IEnumerator IAccessServerBalloonUpdateTask(int productId, Action done, Action<string> error)
	{
		var param = new NetManager.GetParam();
		param.Add(PaidShop.PaidShopUtil.paramProductId, productId.ToString());
		NDGWebResData<string> result = null;
		yield return CommonUtilBase.ActivityStart<QRKService, NDGWebResData<string>>(BALLOON_UPDATE_PATH, param, res => result = res);
		if (result != null && result.sRes.res == 0)
		{
			done();
		}
		else
		{
			error(result == null ? "no reply" : "res " + result.sRes.res);
		}
	}
}
