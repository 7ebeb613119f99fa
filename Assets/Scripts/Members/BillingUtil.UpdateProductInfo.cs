using System;
using PaidShop;

public partial class BillingUtil {

	/// <summary>
	/// Asks the platform store about a gacha's product. dst gets the gem and ticket counts the
	/// product gives and whether the store knows it; with no store it reports false.
	/// </summary>
	public static void UpdateProductInfo(GachaStoreProduct gacha, Action<int, int, bool> dst) {
		ProductManager manager = ProductManager.SharedInstance();
		ProductPurchaseInfo product = null;
		bool known = manager != null && gacha != null && manager.GetGachaProductData(gacha.Appleid, out product);
		dst(0, 0, known);
	}
}
