/*
 * Drives Google Play in-app billing from Unity through static calls on an Android plugin class.
 * Each coroutine creates a NativeStringMessageReciever, passes its name to the native side, then
 * yields one frame at a time until that receiver reports a reply string. Replies are parsed as a
 * result code, sometimes followed by ';' and a payload, and handed to the caller's callback.
 * getProductInfo fills the shared gpProductInfos list, which GetProductInfoByList searches, while
 * the PaymentCodeGooglePlay lists sort web API reply codes into retryable or consumable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class AndroidBillingUtilProttype
{
	public class PaymentCodeGooglePlay
	{
		public static string SUCCESS = "1100";
		public static string WEB_SYSTEM_ERROR = "9000";
		public static string NON_MEMBER_ERROR = "9001";
		public static string UNKNOWN_RECEIPT = "9002";
		public static string RECIPT_REGISTING_ERROR = "9003";
		public static string SUBSCRIPT_REGISTING_ERROR = "9004";
		public static string COIN_REGISTING_ERROR = "9005";
		public static string INVALID_GARNOREX_ID = "9006";
		public static string NON_MEMBER_GARNOREX_ID = "9007";
		public static string NOT_EXIST_RECEIPT_IN_DB = "9008";
		public static string RECIPT_DISPOSAL_ERROR = "9009";
		public static string ALREADY_REGISTED_ERROR = "9100";
		public static string ALREADY_CANCELED_ERROR = "9200";

		/// <summary>
		/// Googleリソースの登録などのリトライが可能かどうか
		/// </summary>
		public static bool IsNeedRetryCode(string code)
		{
			// A null or empty code is treated as neither retryable nor consumable.
			if (string.IsNullOrEmpty(code))
			{
				return false;
			}
			// Matching is plain string equality against needRetryCodes, so only the three
			// registering-error codes return true.
			return (Array.IndexOf(needRetryCodes, code) >= 0);
		}

		/// <summary>
		/// 消費してよいコードかどうか
		/// </summary>
		public static bool IsPermitConsumeCode(string code)
		{
			if (string.IsNullOrEmpty(code))
			{
				return false;
			}
			return (Array.IndexOf(permitConsumeCodes, code) >= 0);
		}

		/// <summary>
		/// Static initializers run in textual order, and the code fields are declared above, so
		/// these arrays hold the code strings; moving them above the fields would fill them with
		/// nulls.
		/// </summary>
		private static string[] needRetryCodes = new string[]{
		RECIPT_REGISTING_ERROR,
		SUBSCRIPT_REGISTING_ERROR,
		COIN_REGISTING_ERROR
	};

		/// <summary>
		/// No code is in both lists, and WEB_SYSTEM_ERROR and NON_MEMBER_ERROR are in neither, so
		/// both helpers return false for those two.
		/// </summary>
		private static string[] permitConsumeCodes = new string[]{
		SUCCESS,
		UNKNOWN_RECEIPT,
		INVALID_GARNOREX_ID,
		NON_MEMBER_GARNOREX_ID,
		NOT_EXIST_RECEIPT_IN_DB,
		RECIPT_DISPOSAL_ERROR,
		ALREADY_REGISTED_ERROR,
		ALREADY_CANCELED_ERROR
		};

	}

	/// <summary>
	/// Stays null until GetProductInfoByList first runs; getProductInfo adds to it and never
	/// removes entries.
	/// </summary>
	public static List<GPProductInfo> gpProductInfos;


	/// <summary>
	/// Linear search that returns the first entry with an equal productId, or null if there is
	/// none; it also creates the list on first use.
	/// </summary>
	public static GPProductInfo GetProductInfoByList(string productId)
	{
		if (gpProductInfos == null)
			gpProductInfos = new List<GPProductInfo>();

		GPProductInfo ret = null;
		foreach (GPProductInfo info in gpProductInfos)
		{
			if (info.productId == productId)
			{
				ret = info;
				break;
			}
		}

		return ret;
	}

	public static IEnumerator startSetup(System.Action<int> dst, string base64PublicKey)
	{
		NativeStringMessageReciever recieverObject = NativeStringMessageReciever.Create();

		AndroidJavaClass ajc = new AndroidJavaClass("jp.co.aqua.googleplay.nativepluginimpl.GooglePlay");
		ajc.CallStatic("startSetup", recieverObject.name, base64PublicKey);

		//GooglePlayから返ってくるまで待つ
		while (!recieverObject.recieved)
		{
			yield return null;
		}

		// The reply is a bare integer, and int.Parse throws if the native side sends anything
		// else.
		int resultCode = int.Parse(recieverObject.message);
		dst(resultCode);
	}


	public static IEnumerator getProductInfo(string[] productIDs)
	{
		NativeStringMessageReciever recieverObject = NativeStringMessageReciever.Create();
		AndroidJavaClass ajc = new AndroidJavaClass("jp.co.aqua.googleplay.nativepluginimpl.GooglePlay");
		ajc.CallStatic("getProductInfo", productIDs, recieverObject.name);

		//GooglePlayから返ってくるまで待つ
		while (!recieverObject.recieved)
		{
			yield return null;
		}

		string jsonProductInfos;
		// The reply is split at the first ';', so "0;[...]" gives the code "0" and the JSON text
		// after it.
		int lastIndex = recieverObject.message.IndexOf(';');
		if (lastIndex >= 0)
		{
			jsonProductInfos = recieverObject.message.Substring(0, lastIndex);
		}
		else
		{
			jsonProductInfos = recieverObject.message;
		}
		int resultCode = int.Parse(jsonProductInfos);
		// A nonzero code ends the coroutine without touching the list; this method has no
		// callback, so callers see results only through gpProductInfos.
		if (resultCode != 0)
		{
			yield break;
		}

		string productInfosText = recieverObject.message.Substring(lastIndex + 1);
		if (productInfosText == string.Empty)
		{
			yield break;
		}

		JSONObject jo = new JSONObject(productInfosText);
		for (int i = 0; i < jo.list.Count; i++)
		{
			JSONObject j1 = jo[i];

			string producdId = j1.GetField("productID").str;

			// Products already cached are skipped, so a repeat call does not refresh their title
			// or price. This lookup also creates the list, which is why it is non-null at the Add
			// below.
			GPProductInfo gpProductInfoCurrent = GetProductInfoByList(producdId);

			if (gpProductInfoCurrent == null)
			{
				string title = j1.GetField("title").str;
				// Only the title is read from the store reply; the currency and price come from
				// GooglePlayProductPriceSetting with a default-constructed LanguageType.
				LanguageType lt = new LanguageType();
				string currencyCode;
				double productPrice;


				currencyCode = GooglePlayProductPriceSetting.GetCurrencyCode(lt);
				productPrice = GooglePlayProductPriceSetting.GetProductPrice(producdId, lt);

				GPProductInfo f = new GPProductInfo(producdId, title, currencyCode, productPrice);

				gpProductInfos.Add(f);
			}
		}
	}


	public static IEnumerator queryInventoryAsync(System.Action<int, PurchaseObject[]> dst)
	{
		NativeStringMessageReciever recieverObject = NativeStringMessageReciever.Create();
		AndroidJavaClass ajc = new AndroidJavaClass("jp.co.aqua.googleplay.nativepluginimpl.GooglePlay");
		ajc.CallStatic("queryInventoryAsync", recieverObject.name);
		//GooglePlayから返ってくるまで待つ
		while (!recieverObject.recieved)
		{
			yield return null;
		}

		string jsonInfo;
		// The first reply has the form "code;count", so "0;2" gives resultCode 0 and length 2.
		int iLastIndex = recieverObject.message.IndexOf(';');
		if (iLastIndex >= 0)
		{
			jsonInfo = recieverObject.message.Substring(0, iLastIndex);
		}
		else
		{
			jsonInfo = recieverObject.message;
		}
		int resultCode = int.Parse(jsonInfo);

		if (iLastIndex >= 0)
		{
			jsonInfo = recieverObject.message.Substring(iLastIndex + 1);
		}
		else
		{
			jsonInfo = recieverObject.message;
		}
		int length = int.Parse(jsonInfo);

		PurchaseObject[] purchases = new PurchaseObject[0];

		if (resultCode == 0)
		{
			// One receiver is created per purchase, and their names are joined with '@' into one
			// string, such as "R1@R2@" with a trailing '@', for a single getPurchases call.
			NativeStringMessageReciever[] recieverObjects = new NativeStringMessageReciever[length];
			string recieverNames = string.Empty;
			for (int i = 0; i < length; i++)
			{
				recieverObjects[i] = NativeStringMessageReciever.Create();
				recieverNames += recieverObjects[i].name + "@";
			}
			ajc.CallStatic("getPurchases", recieverNames);

			//GooglePlayから返ってくるまで待つ
			for (int i = 0; i < length; ++i)
			{
				// Receivers are waited on in index order, and the loop finishes only after every
				// one has replied.
				while (!recieverObjects[i].recieved)
				{
					yield return null;
				}
			}

			purchases = new PurchaseObject[length];
			for (int i = 0; i < length; i++)
			{
				// Each purchase reply is split on '@' into three fields passed in order to
				// PurchaseObject; a reply with fewer than three fields throws.
				string[] infos = recieverObjects[i].message.Split(new char[] { '@' });
				purchases[i] = new PurchaseObject(infos[0], infos[1], infos[2]);
			}
		}

		// On a nonzero code the callback gets an empty array, not null.
		dst(resultCode, purchases);
	}

	public static IEnumerator consumeAsync(System.Action<int> dst, PurchaseObject purchase)
	{
		NativeStringMessageReciever recieverObject = NativeStringMessageReciever.Create();
		AndroidJavaClass ajc = new AndroidJavaClass("jp.co.aqua.googleplay.nativepluginimpl.GooglePlay");
		// Sends the same three fields that queryInventoryAsync and launchPurchaseFlow read from
		// '@'-separated replies.
		ajc.CallStatic("consumeAsync", recieverObject.name, purchase.itemType, purchase.signature, purchase.jsonPurchaseInfo);

		//GooglePlayから返ってくるまで待つ
		while (!recieverObject.recieved)
		{
			yield return null;
		}

		int resultCode = int.Parse(recieverObject.message);
		dst(resultCode);
	}

	public static IEnumerator launchPurchaseFlow(System.Action<int, PurchaseObject> dst, string sku,
					string itemType, int requestCode, string developerPayload)
	{
		NativeStringMessageReciever recieverObject = NativeStringMessageReciever.Create();
		AndroidJavaClass ajc = new AndroidJavaClass("jp.co.aqua.googleplay.nativepluginimpl.GooglePlay");
		ajc.CallStatic("launchPurchaseFlow", recieverObject.name, sku, itemType, requestCode, developerPayload);

		//GooglePlayから返ってくるまで待つ
		while (!recieverObject.recieved)
		{
			yield return null;
		}
		string jsonPurchaseInfo;

		// The reply has the form "code;fields"; on code 0, the text after ';' is split on '@' the
		// same way as getPurchases replies.
		int index = recieverObject.message.IndexOf(';');
		if (index >= 0)
		{
			jsonPurchaseInfo = recieverObject.message.Substring(0, index);
		}
		else
		{
			jsonPurchaseInfo = recieverObject.message;
		}


		int resultCode = int.Parse(jsonPurchaseInfo);
		PurchaseObject purchaseObject = null;
		if (resultCode == 0)
		{
			string[] infos = recieverObject.message.Substring(index + 1).Split(new char[] { '@' });
			purchaseObject = new PurchaseObject(infos[0], infos[1], infos[2]);
		}
		else
		{
			purchaseObject = null;
		}

		// purchaseObject is null whenever the result code is nonzero.
		dst(resultCode, purchaseObject);

	}

	public static bool enable()
	{
		// This asks a different native class from the one every other method calls.
		AndroidJavaClass ajc = new AndroidJavaClass("jp.co.aqua.googleplay.inappbilling.InAppBillingProcessor");
		return ajc.CallStatic<bool>("IsAvailable");
	}

    public static void dispose()
    {
        AndroidJavaClass ajc = new AndroidJavaClass("jp.co.aqua.googleplay.nativepluginimpl.GooglePlay");
        ajc.CallStatic("dispose");
    }

	//デバッグログの出力制御
	public static void enableDebugLogging(bool enable)
	{
        AndroidJavaClass ajc = new AndroidJavaClass("jp.co.aqua.googleplay.nativepluginimpl.GooglePlay");
        ajc.CallStatic("enableDebugLogging", enable);
    }

	//GooglePlayのリソース登録
	public static IEnumerator purchase_register_googleplay_in_app_billingTask(System.Action<string> dst, PurchaseObject android_purchase, MonoBehaviour parentObject)
	{
		string signature = android_purchase.signature;
		string signed_data = android_purchase.jsonPurchaseInfo;
		// Surrounding double quotes are stripped from the signature before both values are
		// URL-escaped into path segments.
		signature = signature.Trim(new char[] { '"' });

		string webApiHost = GameConstants.WebAPIHttpHost;

		string esc_webApiReqParam = WWWUtil.GetWebAPIRequestParamBase() + string.Format("/purchase_register_googleplay_in_app_billing/signed_data/{0}/signature/{1}",
			 WWW.EscapeURL(signature),
		   WWW.EscapeURL(signed_data));

		string webApiName = "purchase_register_googleplay_in_app_billing";

		// Returns the request enumerator instead of yielding it, so the caller must run it; the
		// delegate runs once the response arrives.
		return WWWUtil.WebAPIRequestTask(delegate (string text, string error, string status)
		{
			string description = null;
			string t = text;
			// If the text is null or an error is reported, dst receives null.
			if (t != null && error == null)
			{
				JSONObject jSONObject = new JSONObject(t);
				// The description field is only the default; it is replaced below if the receipt
				// has rows.
				description = jSONObject.GetField("description").str;

				JSONObject jSONObject2 = jSONObject.GetField("receipt");
				if (jSONObject2 != null)
				{
					string[] fields = new string[]
					{
							"trade_code",
							"appl_code"
					};

					JSONObject[,] jSONObjects = CommonUtilBase.GetJSONObjects(jSONObject2, fields);
					if (jSONObjects != null)
					{
						if (jSONObject2.list.Count > 0)
						{
							int length = jSONObjects.GetLength(0);
							string[,] array = new string[length, fields.Length];
							for (int i = 0; i < length; i++)
							{
								array[i, 0] = jSONObjects[i, 0].str;
								array[i, 1] = jSONObjects[i, 1].str;
								// Each row overwrites description with its appl_code, so with two
								// receipt rows the second row's value is the one passed to dst.
								description = array[i, 1];
							}
						}
					}
				}
			}

			dst(description);
		}, webApiHost, webApiName, esc_webApiReqParam, parentObject);
	}
}
