/*
 * Drives a Java authentication controller through Unity's JNI bridge from one static reference.
 * The controller is created by whichever of Initialize, InitializeForDebug or
 * OverwriteIntegrationApiServer runs first. The remaining methods, apart from CountryCode, forward
 * one call by name to it and throw NullReferenceException while it is null. CountryCode reads the
 * device locale on its own.
 */
using UnityEngine;

namespace com.garnorex.auth
{
    public class GarnorexAuthBinding_Android
    {
		/// <summary>
		/// Shared by every method and never replaced once set, so whichever controller class was
		/// created first, release or debug, serves all later calls.
		/// </summary>
		static AndroidJavaObject Plugin;
		
		public static string GetGarnorexId()
		{
			// CallStatic invokes a static Java method on the controller's class and returns its
			// result as a managed string.
			return Plugin.CallStatic<string>("GetAccountId");
		}

		public static string GetGarnorexToken()
		{
			return Plugin.CallStatic<string>("GetToken");
		}

		public static string GetAuthenticationState()
		{
			return Plugin.CallStatic<string>("GetAuthenticationState");
		}

		public static string GetAuthenticationType()
		{
			return Plugin.CallStatic<string>("GetAuthenticationType");
		}
		
		public static void Initialize(string langCode, string objName, string url, string resoucePath)
		{
			var pluginClass = new AndroidJavaClass("jp.co.garnorex.authentication.AuthenticationPlugin");
			
			var curActivity = pluginClass.GetStatic<AndroidJavaObject>("CurrentActivity");
			
			if(Plugin == null)
				Plugin = new AndroidJavaObject("jp.co.garnorex.authentication.AuthenticationController");
			
			// Arguments go in the order activity, language code, URL, resource path. The listener
			// object name is not part of this call and is sent just below.
			Plugin.Call("Initialize", new object[4] { curActivity, langCode, url,resoucePath});
			
			Plugin.Call("SetClientLangCode");
			Plugin.Call("SetListenerObjName", objName);
			Plugin.Call("UnknownMethod1");
			Plugin.Call("UnknownMethod2");
		}
		
		public static void InitializeForDebug(string langCode, string objName, string url, string resoucePath)
		{
			var pluginClass = new AndroidJavaClass("jp.co.garnorex.authentication.AuthenticationPluginDebug");

			var curActivity = pluginClass.GetStatic<AndroidJavaObject>("CurrentActivity");
			
			if(Plugin == null)
				Plugin = new AndroidJavaObject("jp.co.garnorex.authentication.AuthenticationControllerDebug");
			
			// Unlike the release path, the debug path sends logging and listener setup before
			// Initialize, which runs last.
			Plugin.Call("EnableLog");
			Plugin.Call("EnableDebugLog");
			Plugin.Call("UnknownMethod3");
			
			Plugin.Call("SetListenerObjName", objName);
			Plugin.Call("UnknownMethod1");
			
			Plugin.Call("UnknownMethod4");
			Plugin.Call("Initialize", new object[4] { curActivity, langCode, url, resoucePath});
		}

		public static void OverwriteIntegrationApiServer(string serverDomain)
		{
			// Can create the debug controller on its own, so calling this before Initialize leaves
			// Initialize reusing the debug class.
			if(Plugin == null)
				Plugin = new AndroidJavaObject("jp.co.garnorex.authentication.AuthenticationControllerDebug");
			
			Plugin.Call("OverwriteIntegrationApiServer", serverDomain);
		}
		
		public static void EnableIgnoreMaintecheck()
		{
			Plugin.Call("EnableIgnoreMaintecheck");
		}
		
		public static void SetOfficialSiteUrl(string offcialSiteUrl)
		{
			Plugin.Call("SetOfficialSiteUrl", offcialSiteUrl);
		}
		
		public static void SetContactSiteUrl(string contactSiteUrl)
		{
			Plugin.Call("SetContactSiteUrl", contactSiteUrl);
		}
		
		public static void SetContractUrl(string contractUrl, string agreeApi, string distribution_code)
		{
			Plugin.Call("SetContractUrl", contractUrl, agreeApi, distribution_code);
		}
		
		public static void Login()
		{	
			Plugin.Call("Login");
		}

		public static void LoginWithGoogleSignIn(string param, bool isOverwriteConfirmation, bool isDisplayError)
		{
			Plugin.Call("LoginWithGoogleSignIn", param, isOverwriteConfirmation, isDisplayError);
		}

		public static void ShowMenu()
		{
			Plugin.Call("ShowMenu");
		}
		
		public static void CheckToken()
		{
			Plugin.Call("CheckToken");
		}

		public static void RefreshToken()
		{
			Plugin.Call("RefreshToken");
		}

		/**
		* パスコード上書き
		* @param passcode 新しいパスコード
		* @param platform プラットフォーム
		*/
		public static void OverwritePasscode(string passcode, string platform)
		{
			Plugin.Call("OverwritePasscode", passcode, platform);
		}
		
		/**
		* Activityを再登録
		*/
		public static void ReSetActivity(AndroidJavaObject activity)
		{
			Plugin.Call("ReSetActivity", activity);
		}
        
        public static void ForceCloseMenu()
        {
            Plugin.Call("ForceCloseMenu");
        }

		public static string CountryCode()
		{
			var locale = new AndroidJavaClass("java.util.Locale");
			AndroidJavaObject locale_obj = locale.CallStatic<AndroidJavaObject>("getDefault");
			// getCountry returns a Java String wrapped as an object, so toLowerCase runs in Java.
			// "US" becomes "us", and a locale without a country gives an empty string.
			AndroidJavaObject country = locale_obj.Call<AndroidJavaObject>("getCountry");		
			var result = country.Call<string>("toLowerCase");

			// The result is already a managed string, so releasing the three Java references
			// afterwards does not affect it.
			locale.Dispose();
			locale_obj.Dispose();
			country.Dispose();
			
			return result;
		}
	}

}
