/// <summary>Web shop paths on the payment web server (GameConstants.WebAPIHttpHost).</summary>
public static class NetConst
{
	/// <summary>The coin purchase page, opened through WebViewShopWindow.LoginWebShop.</summary>
	public const string WEB_SHOP = "/payment/coin/";
	/// <summary>The in-app item purchase API.</summary>
	public const string INAPP_BUY = "/payment/api/v1/products/items/purchase";
}
