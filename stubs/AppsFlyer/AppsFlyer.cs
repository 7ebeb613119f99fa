// Stands in for the AppsFlyer app-install tracking SDK as the game calls it: plain, no event leaves the
// client.
using System.Collections.Generic;

public static class AppsFlyer
{
	public static void init(string devKey)
	{
	}

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
	}
}

/// <summary>The SDK's standard event and parameter names.</summary>
public static class AFInAppEvents
{
	public const string PURCHASE = "af_purchase";
	public const string PRICE = "af_price";
	public const string CONTENT_TYPE = "af_content_type";
	public const string CONTENT_ID = "af_content_id";
	public const string CURRENCY = "af_currency";
}
