/*
 * Two coroutines download setting XML over HTTP with retries, parse it into a settings object kept
 * in a static instance, and report the outcome through a callback of success flag, network error
 * and parse error. The AvabelSetting task tries a language-ordered URL list, stopping at the first
 * response that has text and no error. Outside the develop server it then falls back to a CDN URL.
 * The PlannerSetting task fetches one URL chosen by server type. Nested requests run on the given
 * MonoBehaviour.
 */
using UnityEngine;
using System.Collections;
using System;

/*****************************************************************
・ 共通のユーティリティ
 ******************************************************************/
public partial class CommonUtil : CommonApiBase
{
	//=========================================================================
	//
	//	AvabelSetting.xml(.bin) の読み込み
	//
	//=========================================================================

	/// <summary>
	/// AvabelSettingを読み込んでAvabelSetting.Instanceへ格納する非同期コルーチン
	/// </summary>
	/// <returns>The avabel setting task.</returns>
	/// <param name="parentObj">Parent object.</param>
	/// <param name="dst">Dst.</param>
	static public IEnumerator LoadAvabelSettingTask( MonoBehaviour parentObj, Action<bool, string, string> dst )
	{
		// These locals are filled by the request callbacks and read after each yield.
		string text = null;
		string error = null;

		{
			// 言語に応じて AvabelSetting.xml の取得順を決め、ダメだったら次の URL でやり直す
			string[] japaneseFirstUrls = new string[] { GameConstants.GetAvabelSettingXmlURL( LanguageType.JA ), GameConstants.GetAvabelSettingXmlURL( LanguageType.EN ) };
			string[] englishFirstUrls = new string[] { GameConstants.GetAvabelSettingXmlURL( LanguageType.EN ), GameConstants.GetAvabelSettingXmlURL( LanguageType.JA ) };
			string[] developUrls = new string[] { GameConstants.GetAvabelSettingXmlURLForDevelop() };
			string[] urls = null;

			// The develop server uses one URL only. JA, SYSTEM and NONE try Japanese first, and
			// any other language tries English first, so EN gives EN then JA.
			if ( GameSystemBase.isDevelopServer )
			{
				urls = developUrls;
			}
			else if ( StringTable.languageType == LanguageType.JA || StringTable.languageType == LanguageType.SYSTEM || StringTable.languageType == LanguageType.NONE )
			{
				urls = japaneseFirstUrls;
			}
			else
			{
				urls = englishFirstUrls;
			}

			for (int i = 0; i < urls.Length; i++)
			{
				string url = urls[ i ];
				// Reset before each attempt so values from a failed earlier URL don't reach the
				// check below.
				text = null;
				error = null;
				yield return parentObj.StartCoroutine( WWWUtil.HttpRequestWithRetryTask(
					( t, e, s ) => {
						text = t;
						error = e;
					}, url, new Hashtable() { { "ua", GameConstants.UserAgentLayout } } ) );

				// A response counts only with non-empty text and no error; after the last URL,
				// that attempt's values remain.
				if ( !string.IsNullOrEmpty( text ) && string.IsNullOrEmpty( error ) )
				{
					break;
				}
			}

			// CDN
			if ( !string.IsNullOrEmpty( error ) || string.IsNullOrEmpty( text ) )
			{
				// On the develop server a failed fetch skips this block, so a null text makes
				// GetBytes throw inside the try below and is reported as a parse error.
				if ( !GameSystemBase.isDevelopServer )
				{
					text = null;
					error = null;
					string url = GameConstants.AvabelSettingFileCDNURL;
					yield return parentObj.StartCoroutine( WWWUtil.HttpRequestWithRetryTask(
						( t, e, s ) => {
							text = t;
							error = e;
						}, url, new Hashtable() { { "ua", GameConstants.UserAgentLayout } } ) );

					if ( !string.IsNullOrEmpty( error ) || string.IsNullOrEmpty( text ) )
					{
						// Network failures go in the second callback argument, with the third left
						// null.
						dst( false, error, null );
						yield break;
					}
				}
			}
		}

		// AvabelSetting インスタンスをロードします
		string error1 = null;
		try
		{
			// The downloaded text is encoded back to UTF-8 bytes for the loader, and any exception
			// is kept as text.
			AvabelSetting.Instance = CommonUtilBase.LoadFromXmlBinThrowsException<AvabelSetting>( System.Text.Encoding.UTF8.GetBytes( text ) );
		}
		catch ( System.Exception e )
		{
			error1 = e.ToString();
		}

		if ( !string.IsNullOrEmpty( error1 ) )
		{
			// Parse failures use the third argument, keeping them apart from network errors.
			dst( false, null, error1 );
			yield break;
		}


		// ローカルの save file とかルート反映
		AvabelSetting.UpdateCurrentServerInfo();

		// Success is reported only after Instance is set and server info is updated.
		dst( true, null, null );
	}

	/// <summary>
	/// PlannerSetting.xml を利用して、 PlannerSetting を読み込む.
	/// </summary>
	/// <returns>The planner setting task.</returns>
	/// <param name="parentObj">Parent object.</param>
	/// <param name="dst">Dst.</param>
	static public IEnumerator LoadPlannerSettingTask( MonoBehaviour parentObj, Action<bool, string, string> dst )
	{
		string url = null;

		// Unlike the AvabelSetting task, this one has a single URL and no fallback.
		if ( GameSystemBase.isDevelopServer ) {
			url = GameConstants.PlannerSettingFileURLForDevelop;
		} else {
			url = GameConstants.PlannerSettingFileURL;
		}

		string wwwText = null;
		string wwwError = null;
		yield return parentObj.StartCoroutine( WWWUtil.HttpRequestWithRetryTask(
			(t,e,s)=>{
				wwwText = t;
				wwwError = e;
			}, url, new Hashtable() { { "ua", GameConstants.UserAgentLayout } }) );
	
		// An empty body counts as failure even when no error is returned.
		if ( !string.IsNullOrEmpty(wwwError) || string.IsNullOrEmpty(wwwText) )
		{
			dst( false, wwwError, null );
			yield break;
		}

		// 読み込んだプランナーセッティングXMLからインスタンスを作成します
		string error = null;
		try
		{
			PlannerSetting.instance = CommonUtilBase.LoadFromXmlBinThrowsException<PlannerSetting>( System.Text.Encoding.UTF8.GetBytes( wwwText ) );
		}
		catch ( System.Exception e )
		{
			error = e.ToString();
		}

		if ( !string.IsNullOrEmpty( error ) )
		{
			dst( false, null, error );
			yield break;
		}
		dst( true, null, null );
	}
}
