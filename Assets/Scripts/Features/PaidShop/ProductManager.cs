using System.Collections.Generic;
using ProductPurchaseInfo = PaidShop.ProductPurchaseInfo;

/// <summary>
/// Products the platform store reported, by store product id. There is no platform store in this
/// build, so SharedInstance is null until a store registers itself with Open.
/// </summary>
public class ProductManager
{
	private static ProductManager shared;

	private readonly Dictionary<string, ProductPurchaseInfo> gachaProducts = new Dictionary<string, ProductPurchaseInfo>();

	public static ProductManager SharedInstance()
	{
		return shared;
	}

	/// <summary>Called when a platform store is available.</summary>
	public static ProductManager Open()
	{
		if (shared == null)
		{
			shared = new ProductManager();
		}
		return shared;
	}

	public void SetGachaProductData(string storeId, ProductPurchaseInfo product)
	{
		gachaProducts[storeId] = product;
	}

	public bool GetGachaProductData(string storeId, out ProductPurchaseInfo product)
	{
		product = null;
		if (string.IsNullOrEmpty(storeId))
		{
			return false;
		}
		return gachaProducts.TryGetValue(storeId, out product);
	}
}
