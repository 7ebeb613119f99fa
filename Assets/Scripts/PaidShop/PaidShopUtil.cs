/*
 * Static helper for the paid shop: shop constants, per-language cache paths, and revision URLs
 * chosen by server type, settings and language. Most methods are coroutines that build a parameter
 * string from WWWUtil.GetWebAPIRequestParamBase, call a Web API endpoint, parse the JSON reply
 * into model objects and hand the result to a callback instead of returning it. Callers must run
 * them as coroutines; most also need a MonoBehaviour to start the nested request. The rest saves
 * and loads cache files and builds display strings (category names, tags, deadlines) from
 * StringTable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace PaidShop
{
	public static partial class PaidShopUtil
	{
		// ページ系URL
		public const string URI_COURSE_PAGE = "/payment/course/";
		public const string URI_BUYCOIN_PAGE = "/payment/coin/";
		/// <summary>
		/// Unlike the constants around it this is static readonly, so its value is read at run time
		/// rather than copied into callers at compile time.
		/// </summary>
		public static readonly string PRODUCT_CATEGORY_FURNITURE = "8";
		
		// マンスリーコースのタイプコード
		public const string MONTHLY_COURSE_TYPE_CODE = "monthly_course_dummy";
		// コースアイコン画像名
		public const string COURSE_ICON_NAME = "book_red";

		/// <summary>パック商品のタイプコード</summary>
		public const string PACK_ITEM_TYPE_CODE = "pack";

		/// <summary>ガチャのリビジョンURL（テスト）</summary>
		public const string GACHA_REVISION_TEXT_PATH_TEST = "https://test-jp.game.example/version/";
		/// <summary>ガチャのリビジョンURL（日本）</summary>
		public const string GACHA_REVISION_TEXT_PATH_JP = "https://jp.game.example/version/";
		/// <summary>ガチャのリビジョンURL（海外）</summary>
		public const string GACHA_REVISION_TEXT_PATH_EN = "https://game.example/version/";
		/// <summary>ガチャのリビジョンURL（韓国）</summary>
		public const string GACHA_REVISION_TEXT_PATH_KR = "https://kr.game.example/version/";
		/// <summary>ガチャのリビジョンURL（台湾）</summary>
		public const string GACHA_REVISION_TEXT_PATH_TW = "https://tw.game.example/version/";

		/// <summary>画像のリビジョンURL（テスト）</summary>
		public const string IMAGE_REVISION_TEXT_PATH_TEST = "https://test-jp.game.example/resource_version/";
		/// <summary>画像のリビジョンURL（日本）</summary>
		public const string IMAGE_REVISION_TEXT_PATH_JP = "https://jp.game.example/resource_version/";
		/// <summary>画像のリビジョンURL（海外）</summary>
		public const string IMAGE_REVISION_TEXT_PATH_EN = "https://game.example/resource_version/";
		/// <summary>画像のリビジョンURL（韓国）</summary>
		public const string IMAGE_REVISION_TEXT_PATH_KR = "https://kr.game.example/resource_version/";
		/// <summary>画像のリビジョンURL（台湾）</summary>
		public const string IMAGE_REVISION_TEXT_PATH_TW = "https://tw.game.example/resource_version/";

		/// <summary>"{0}"を改行文字に変換するための文字列</summary>
		private static readonly string replace_string = "\\{0\\}";

		/// <summary>
		/// 利用言語の文末コード取得
		/// </summary>
		public static string LanguageEndCode
		{
			get
			{
				// Evaluated on each read, so the cache paths below follow StringTable.languageType
				// as soon as it changes.
				return CommonUtilBase.GetSuffixOnLocale( StringTable.languageType );
			}
		}

		/// <summary>
		/// キャッシュのルートパス
		/// </summary>
		public static string cacheRootPath
		{
			get
			{
				// Every cache path below is rooted here; the load helpers return null for missing
				// files, so a cleared cache is tolerated.
				return Application.temporaryCachePath;
			}
		}

		/// <summary>
		/// ガチャ情報のキャッシュパス
		/// </summary>
		public static string gachaInfoDatasCachePath
		{
			get
			{
				// Gives temporaryCachePath + "/gachaInfoDatas/" + the language suffix, one
				// location per language, so switching language does not reuse another language's
				// data.
				return cacheRootPath + string.Format("/gachaInfoDatas/{0}", LanguageEndCode);
			}
		}

		/// <summary>
		/// 画像キャッシュのルートパス
		/// </summary>
		public static string imageCacheRootPath
		{
			get
			{
				// Same scheme as gachaInfoDatasCachePath but under "/gachaImages/".
				return cacheRootPath + string.Format("/gachaImages/{0}", LanguageEndCode);
			}
		}

		/// <summary>
		/// ヘルプURL取得
		/// </summary>
		public static string GetHelpUrl( PaidShopCategory category )
		{
			// Settings for the current platform; without them there are no help URLs, so an empty
			// string is returned.
			AvabelSetting.Data data = AvabelSetting.Instance.GetDataOnPlatform();

			if( data == null )
				return string.Empty;

			// Each category maps to its own URL field; a category value not listed here falls
			// through to the empty string below.
			switch( category )
			{
			case PaidShopCategory.Pickup:
				return data.ACShopHelpUrlPickup;

			case PaidShopCategory.EquipGacha:
				return data.ACShopHelpUrlEquip;

			case PaidShopCategory.ItemGacha:
				return data.ACShopHelpUrlItem;

			case PaidShopCategory.AvatarGacha:
				return data.ACShopHelpUrlAvatar;

			case PaidShopCategory.Beginner:
				return data.ACShopHelpUrlBeginner;

			case PaidShopCategory.Other:
				return data.ACShopHelpUrlOther;

			case PaidShopCategory.Shop:
				return data.ACShopHelpUrlShop;
			}

			return string.Empty;
		}

		/// <summary>
		/// ガチャのリビジョンURLの取得
		/// </summary>
		public static string GetGachaRevisionPath
		{
			get
			{
				// AvabelSettingからテキストURLを取得
				string url = AvabelSetting.Instance.GachaRevisionTextUrl;

				string path = null;

				// Precedence: on a development server a non-null setting URL is used as is, even
				// DEFAULT_URL, and only null falls back to the test URL. Elsewhere a setting URL
				// is used only when it is non-null and not DEFAULT_URL; otherwise the language
				// picks a regional URL.
				if( GameSystemBase.isDevelopServer )
				{
					// 開発サーバーでは取得できていない場合のみテスト用URL
					if( url != null )
						path = url;
					else
						path = GACHA_REVISION_TEXT_PATH_TEST;
				}
				else if( url != null && url != AvabelSettingUtil.BasicMaintenanceInfo.DEFAULT_URL )
				{
					path = url;
				}
				// 取得していない場合、種類によって仮のURL設定
				else if (StringTable.languageType == LanguageType.Japanese)
				{
					path = GACHA_REVISION_TEXT_PATH_JP;
				}
				else if (StringTable.languageType == LanguageType.Korean)
				{
					path = GACHA_REVISION_TEXT_PATH_KR;
				}
				else if (StringTable.languageType == LanguageType.TW)
				{
					path = GACHA_REVISION_TEXT_PATH_TW;
				}
				else if (StringTable.languageType == LanguageType.English)
				{
					path = GACHA_REVISION_TEXT_PATH_EN;
				}
				else
				{
					// Any language other than the four checked falls back to the same overseas URL
					// as English.
					path = GACHA_REVISION_TEXT_PATH_EN;
				}

				return path;
			}
		}

		/// <summary>
		/// 画像のリビジョンURLの取得
		/// </summary>
		public static string GetImageRevisionPath
		{
			get
			{
				// 設定情報から取得
				string url = AvabelSetting.Instance.GachaImageRevisionTextUrl;

				// 初期設定
				string path = null;

				// Same precedence as GetGachaRevisionPath, but reading GachaImageRevisionTextUrl
				// and the IMAGE_REVISION constants.
				if( GameSystemBase.isDevelopServer )
				{
					// 開発サーバーでは取得できていない場合のみテスト用URL
					if( url != null )
						path = url;
					else
						path = IMAGE_REVISION_TEXT_PATH_TEST;
				}
				else if( url != null && url != AvabelSettingUtil.BasicMaintenanceInfo.DEFAULT_URL )
				{
					path = url;
				}
				// 取得していない場合、種類によって仮のURL設定
				else if(StringTable.languageType == LanguageType.Japanese)
				{
					path = IMAGE_REVISION_TEXT_PATH_JP;
				}
				else if (StringTable.languageType == LanguageType.Korean)
				{
					path = IMAGE_REVISION_TEXT_PATH_KR;
				}
				else if (StringTable.languageType == LanguageType.TW)
				{
					path = IMAGE_REVISION_TEXT_PATH_TW;
				}
				else if (StringTable.languageType == LanguageType.English)
				{
					path = IMAGE_REVISION_TEXT_PATH_EN;
				}
				else
				{
					path = IMAGE_REVISION_TEXT_PATH_EN;
				}

				return path;
			}
		}
		/// <summary>
		/// 決済停止中かをチェック
		/// </summary>
		public static IEnumerator GetIsACShopMaintenance( Action<bool,string> result,MonoBehaviour mono )
		{
			// The base parameter string every Web API call here starts from; extra parameters are
			// appended with "&".
			string requestDatas = WWWUtil.GetWebAPIRequestParamBase();

			bool isError = false;

			// REST API側に決済停止状態を要求
			string wwwText = null;
			string wwwError = null;
			// StartCoroutine is yielded so this coroutine resumes only after the request finishes;
			// the lambda copies text and error out for the checks below and ignores status.
			yield return mono.StartCoroutine( WWWUtil.WebAPIRequestTask( ( _wwwText, _wwwError, status ) =>
			{
				wwwText = _wwwText;
				wwwError = _wwwError;
			} , GameConstants.WebAPIHttpHost, "api/GetShopMaintenance", requestDatas, mono ) );
			
			// エラー表示
			if( wwwText == null || wwwError != null )
			{
				// Callback contract is result(isMaintenance, errorText): a transport failure
				// reports false with the error text, so callers must check the string before
				// trusting false.
				result.Invoke( false, wwwError );
				yield break;
			}
			else
			{
				JSONObject j_root = new JSONObject( wwwText );					
				CompactDictionary<string, string> values = j_root.ToCompactDictionary();

				try
				{
					// bool.Parse accepts "true" or "false" in any letter case; other text, or
					// anything that makes the lookup or parse throw, is caught below and reported
					// as false with the exception text.
					isError = bool.Parse( values[ "is_maintenance" ] );
				}
				catch( Exception e )
				{
					result.Invoke( false, e.ToString() );
					yield break;
				}

				// Success path: the error argument is null, which is how callers tell it apart
				// from the failure paths.
				result.Invoke( isError,null );
				yield break;
			}
		}

		/// <summary>
		/// ガチャリビジョン情報取得
		/// </summary>
		public static IEnumerator GetShopRevision( Action<string, bool> dest )
		{
			string error = null;
			string webGachaRevision = null;
			// The URL is read from GetGachaRevisionPath at call time. The first callback argument
			// is stored as the error and the second as the revision text.
			yield return WWWUtil.LoadWWW( ( err, text ) =>
			{
				error = err;
				webGachaRevision = text;
			}, PaidShopUtil.GetGachaRevisionPath, new byte[1], new Dictionary<string, string>()
			{
				{ "Request-id", WWWUtil.DeviceIdentifier }
			}, 30.0f, 6 );

			// 取得エラー
			if( error != null )
			{
				// dest(text, true) happens only with no error and non-null text; both failure
				// cases give dest(null, false), while an empty string still counts as success.
				dest( null, false );
				yield break;
			}

			if( webGachaRevision == null )
			{
				dest( null, false );
				yield break;
			}

			dest( webGachaRevision, true );
		}

		/// <summary>
		/// 画像リビジョン情報取得
		/// </summary>
		public static IEnumerator GetShopImageRevision( Action<string, bool> dest )
		{
			 string error = null;
			 string imageRevision = null;
			 // Mirror of GetShopRevision, with the URL taken from GetImageRevisionPath.
			 yield return WWWUtil.LoadWWW( ( err, text ) =>
			 {
				error = err;
				imageRevision = text;
			 }, PaidShopUtil.GetImageRevisionPath, new byte[1], new Dictionary<string, string>()
			 {
				{ "Request-id", WWWUtil.DeviceIdentifier }
			 }, 30.0f, 6 );

			// 取得エラー
			if( error != null )
			{
				dest( null, false );
				yield break;
			}

			if( imageRevision == null )
			{
				dest( null, false );
				yield break;
			}

			dest( imageRevision, true );
		}

		/// <summary>
		/// ガチャ一覧を取得
		/// ガチャ一覧を取得し、オブジェクト内に生成
		/// </summary>
		public static IEnumerator GetGachaList( Action<GachaInfo[], bool> dst, string category_code, string type_code, int page, MonoBehaviour monoBehaviour )
		{
			// 各APIで取得する情報をまとめて取得するために
			// WWWUtiltから送るパラメータにこの値が必要なので確実に先に入れておく
			string requestDatas = WWWUtil.GetWebAPIRequestParamBase();

			// REST API側にガチャ一覧を要求
			string apiUrl = requestDatas + "&" + "category_code=" + category_code + "/" + type_code + "&page=" + page;
			string wwwText = null;
			string wwwError = null;
			// The parameter string is sent as request data. With category_code "a", type_code "b"
			// and page 2 it ends in "&category_code=a/b&page=2", the two codes joined by a slash
			// into one value.
			yield return monoBehaviour.StartCoroutine( WWWUtil.WebAPIRequestTask( ( text, error, status ) =>
			{
				wwwText = text;
				wwwError = error;
			} , GameConstants.WebAPIHttpHost, "api/GetGachaList", apiUrl, monoBehaviour ) );

			// エラー表示
			if( wwwText == null || wwwError != null )
			{
				dst( null, false );
				yield break;
			}

			// The response root is treated as a JSON array; each element becomes one GachaInfo
			// through SetData.
			JSONObject j_root = new JSONObject( wwwText );
			int count = j_root.list.Count;
			// An empty list is reported the same way as a failure, dst(null, false).
			if( count > 0 )
			{
				GachaInfo[] gachaInfos = new GachaInfo[count];

				for( int i = 0; i < count; ++i )
				{
					JSONObject child = j_root.list[i] as JSONObject;
					gachaInfos[i] = new GachaInfo();
					gachaInfos[i].SetData( child );
				}

				dst( gachaInfos, true );
			}
			else
			{
				dst( null, false );
			}
		}

		/// <summary>
		/// ガチャの詳細情報を取得
		/// </summary>
		public static IEnumerator GetGachaDetailList( Action<List<GachaDetailInfo>, bool> dst, string category_code, string type_code, int page, MonoBehaviour monoBehaviour )
		{
			// 各APIで取得する情報をまとめて取得するために
			// WWWUtiltから送るパラメータにこの値が必要なので確実に先に入れておく
			string requestDatas = WWWUtil.GetWebAPIRequestParamBase();

			// REST API側にガチャ詳細情報を要求
			string apiUrl = requestDatas + "&" + "category_code=" + category_code + "/" + type_code + "&page=" + page;
			string wwwText = null;
			string wwwError = null;
			// Same request shape as GetGachaList, sent to the detail endpoint.
			yield return monoBehaviour.StartCoroutine( WWWUtil.WebAPIRequestTask( ( text, error, status ) =>
			{
				wwwText = text;
				wwwError = error;
			} , GameConstants.WebAPIHttpHost, "api/GetGachaDetailList", apiUrl, monoBehaviour ) );

			// The connecting dialog is dismissed before the result is checked, so it closes on
			// both the error and the success path.
			CommonUtilBase.DeleteConnectDialog();

			// エラー表示
			if( wwwText == null || wwwError != null )
			{
				dst( null, false );
				yield break;
			}

			JSONObject j_root = new JSONObject( wwwText );
			int count = j_root.list.Count;

			// Unlike GetGachaList, an empty response still succeeds here: dst gets an empty list
			// with true.
			List<GachaDetailInfo> gachaDetailInfos = new List<GachaDetailInfo>( count );

			for( int i = 0; i < count; ++i )
			{
				JSONObject child = j_root.list[i] as JSONObject;
				GachaDetailInfo data = new GachaDetailInfo();
				data.SetData( child );
				gachaDetailInfos.Add( data );
			}

			dst( gachaDetailInfos, true );
		}

		/// <summary>
		/// 商品一覧を取得
		/// </summary>
		public static IEnumerator GetProduct( Action<List<ProductData>, bool> dst, MonoBehaviour monoBehaviour )
		{
			// 各APIで取得する情報をまとめて取得するために
			// WWWUtiltから送るパラメータにこの値が必要なので確実に先に入れておく
			string requestDatas = WWWUtil.GetWebAPIRequestParamBase();

			// REST API側に商品一覧を要求
			string wwwText = null;
			string wwwError = null;

			// The request enumerator is yielded directly instead of through StartCoroutine; Unity
			// runs a yielded IEnumerator as a nested coroutine, so this still waits for
			// completion.
			yield return WWWUtil.WebAPIRequestTask( ( text, error, status ) =>
			{
				wwwText = text;
				wwwError = error;
			} , GameConstants.WebAPIHttpHost, "api/GetProductList", requestDatas, monoBehaviour );

			CommonUtilBase.DeleteConnectDialog();

			// エラー表示
			if( wwwText == null || wwwError != null )
			{
				dst( null, false );
				yield break;
			}

			JSONObject j_root = new JSONObject( wwwText );
			int count = j_root.list.Count;

			// As in GetGachaList, zero products is reported as dst(null, false).
			if( count > 0 )
			{
				List<ProductData> productDatas = new List<ProductData>( count );

				for( int i = 0; i < count; ++i )
				{
					JSONObject child = j_root.list[i] as JSONObject;
					ProductData data = new ProductData();
					data.SetData( child );
					productDatas.Add( data );
				}

				dst( productDatas, true );
			}
			else
			{
				dst( null, false );
			}
		}

		/// <summary>
		/// 商品の詳細情報を取得
		/// </summary>
		public static IEnumerator GetProductDetail( Action<ProductDetailData, bool> dst, int productId, MonoBehaviour monoBehaviour )
		{
			// 各APIで取得する情報をまとめて取得するために
			// WWWUtiltから送るパラメータにこの値が必要なので確実に先に入れておく
			string requestDatas = WWWUtil.GetWebAPIRequestParamBase();

			// productId is appended to the base parameters; for example 15 adds "&product_id=15".
			requestDatas = requestDatas + "&" + "product_id=" + productId;

			// REST API側に商品詳細情報を要求
			string wwwText = null;
			string wwwError = null;

			yield return WWWUtil.WebAPIRequestTask( ( text, error, status ) =>
			{
				wwwText = text;
				wwwError = error;
			} , GameConstants.WebAPIHttpHost, "api/GetProductDetail", requestDatas, monoBehaviour );

			CommonUtilBase.DeleteConnectDialog();

			// エラー表示
			if( wwwText == null || wwwError != null )
			{
				dst( null, false );
				yield break;
			}

			JSONObject j_root = new JSONObject( wwwText );

			// The whole response root describes one product, so it goes to a single
			// ProductDetailData with no count check.
			ProductDetailData productDetailData = new ProductDetailData();
			productDetailData.SetData( j_root );
			dst( productDetailData, true );
		}

		/// <summary>
		/// ガチャコイン情報を取得
		/// </summary>
		public static IEnumerator GetCoinInfo( Action<int, int, int, bool> dst, MonoBehaviour monoBehaviour )
		{
			MyPageCoinInfo MyCoinInfo = new MyPageCoinInfo();

			// MyPageCoinInfo.Request fills the passed instance; its fields are read only after
			// this yield returns.
			yield return MyPageCoinInfo.Request( MyCoinInfo, monoBehaviour );

			if( MyCoinInfo.IsRequestError )
			{
				// On failure all three amounts are 0 with false, so the flag, not the zeros, marks
				// the error.
				dst( 0, 0, 0, false );
				yield break;
			}

			// Argument order is paid coins, free coins, gacha points, then the success flag.
			dst( MyCoinInfo.Coin, MyCoinInfo.FreeCoin, MyCoinInfo.GachaPoint, true );
		}

		/// <summary>
		/// ガチャ購入状態取得
		/// </summary>
		public static IEnumerator GetGachaSaleStatus( Action<GachaSaleStatus, bool> dst, int gacha_id, MonoBehaviour monoBehaviour )
		{
			// For example gacha_id 7 appends "&gacha_id=7" to the base parameters.
			string requestDatas = WWWUtil.GetWebAPIRequestParamBase() + "&" + "gacha_id=" + gacha_id;

			// REST APIに要求
			string wwwText = null;
			string wwwError = null;
			yield return monoBehaviour.StartCoroutine( WWWUtil.WebAPIRequestTask( ( text, error, status ) =>
			{
				wwwText = text;
				wwwError = error;
			} , GameConstants.WebAPIHttpHost, "api/GetGachaSaleStatus", requestDatas, monoBehaviour ) );

			// エラー表示
			if( wwwText == null || wwwError != null )
			{
				dst( null, false );
				yield break;
			}

			JSONObject j_root = new JSONObject( wwwText );

			int count = j_root.list.Count;
			// The count only checks that the reply has any fields; the root object itself, not its
			// children, goes to SetData.
			if( count > 0 )
			{
				GachaSaleStatus oGachaSaleStatus = new GachaSaleStatus();
				oGachaSaleStatus.SetData( j_root );
				dst( oGachaSaleStatus, true );
			}
			else
			{
				dst( null, false );
			}
		}

		/// <summary>
		/// ガチャプライズ一覧取得
		/// </summary>
		public static IEnumerator GetGachaPrizeList( Action<GachaPrize[], bool> dst, int gacha_id, int page, bool isAll, MonoBehaviour monoBehaviour )
		{
			// isAll is sent as 1 or 0; gacha_id 7, page 1 and isAll true give
			// "...&gacha_id=7&page=1&is_all=1".
			string requestDatas = WWWUtil.GetWebAPIRequestParamBase() + "&" + "gacha_id=" + gacha_id + "&page=" + page + "&is_all=" + ( isAll ? 1 : 0 );

			// REST APIに要求
			string wwwText = null;
			string wwwError = null;
			yield return monoBehaviour.StartCoroutine( WWWUtil.WebAPIRequestTask( ( text, error, status ) =>
			{
				wwwText = text;
				wwwError = error;
			} , GameConstants.WebAPIHttpHost, "api/GetGachaPrizeList", requestDatas, monoBehaviour ) );

			// エラー表示
			if( wwwText == null || wwwError != null )
			{
				dst( null, false );
				yield break;
			}

			JSONObject j_root = new JSONObject( wwwText );
			int count = j_root.list.Count;

			// Zero prizes is reported as dst(null, false), the same as a failed request.
			if( count > 0 )
			{
				GachaPrize[] oGachaPrize = new GachaPrize[count];

				for( int i = 0; i < count; ++i )
				{
					JSONObject child = j_root.list[i] as JSONObject;
					oGachaPrize[i] = new GachaPrize();
					oGachaPrize[i].SetData( child );
				}

				dst( oGachaPrize, true );
			}
			else
			{
				dst( null, false );
			}
		}

		/// <summary>
		/// ガチャプライズリストを取得
		/// </summary>
		public static IEnumerator GetGameGachaPrizeList( Action<List<GachaPrize>> dst, int gameGachaId )
		{
			GameGachaListLineupResponse.LineupData[] data = null;
			// This path goes through CommonApi instead of the REST host and takes no
			// MonoBehaviour; the callback only captures the lineup array.
			yield return CommonApi.GameGachaListLineupStart_New( ( lineup ) =>
			{
				data = lineup;
			} , gameGachaId );

			// prizes stays null when no lineup arrived, so dst gets null for failure and a
			// possibly empty list otherwise; there is no separate success flag.
			List<GachaPrize> prizes = null;
			if( data != null )
			{
				prizes = new List<GachaPrize>( data.Length );
				GachaPrize prize = null;
				for( int i = 0; i < data.Length; i++ )
				{
					prize = new GachaPrize();
					prize.SetData( data[i] );
					prizes.Add( prize );
				}
			}

			dst( prizes );
		}

		/// <summary>
		/// 購入実行
		/// </summary>
		public static IEnumerator PurchaseExec( Action<GachaPurchaseInfo> dst, int gacha_id, GachaSet gacha_set, string codeType, MonoBehaviour monoBehaviour ) //	ガチャを引く
		{
			// Created up front so dst always receives an object, on the error path too.
			GachaPurchaseInfo oGachaPurchaseInfo = new GachaPurchaseInfo();

			// For example gacha_id 7, set_id 2 and codeType "x" append
			// "&gacha_id=7&set_id=2&code_type=x"; gacha_set must not be null because set_id is
			// read here.
			string requestDatas = WWWUtil.GetWebAPIRequestParamBase() + "&" + "gacha_id=" + gacha_id + "&" + "set_id=" + gacha_set.set_id + "&" + "code_type=" + codeType;

			// REST APIに要求
			string wwwText = null;
			string wwwError = null;
			// The two trailing arguments, 0 and 3600.0f, are passed only by the two purchase
			// calls; the other requests here leave them out.
			yield return monoBehaviour.StartCoroutine( WWWUtil.WebAPIRequestTask( ( text, error, status ) =>
			{
				wwwText = text;
				wwwError = error;
			} , GameConstants.WebAPIHttpHost, "api/GachaPurchase", requestDatas, monoBehaviour, 0, 3600.0f ) );

			// エラー表示
			if( wwwText == null || wwwError != null )
			{
				// Failure is signalled in the result: purchase_code becomes "error" and the
				// otherwise empty object still goes to dst, so callers must check purchase_code.
				oGachaPurchaseInfo.purchase_code = "error";

				dst( oGachaPurchaseInfo );
				yield break;
			}

			JSONObject j_root = new JSONObject( wwwText );
			// On success every result field, purchase_code included, comes from the server JSON
			// through SetData.
			oGachaPurchaseInfo.SetData( j_root );
			dst( oGachaPurchaseInfo );
		}

		/// <summary>
		/// 商品's購入実行
		/// </summary>
		public static IEnumerator PurchaseExec( Action<ProductPurchaseInfo> dst, ProductData data, int num, MonoBehaviour monoBehaviour )
		{
			// Product overload of PurchaseExec, keeping the same purchase_code = "error"
			// convention on failure.
			ProductPurchaseInfo productPurchaseInfo = new ProductPurchaseInfo();

			string requestDatas = WWWUtil.GetWebAPIRequestParamBase();
			// For example product_id 15 and num 3 append "&product_id=15&item_num=3"; data must
			// not be null.
			requestDatas += string.Format( "&product_id={0}&item_num={1}", data.product_id, num );

			// REST APIに要求
			string wwwText = null;
			string wwwError = null;
			// Yielded directly like the request in GetProduct, so this waits for completion
			// without StartCoroutine.
			yield return WWWUtil.WebAPIRequestTask( ( text, error, status ) =>
			{
				wwwText = text;
				wwwError = error;
			} , GameConstants.WebAPIHttpHost, "api/ProductPurchase", requestDatas, monoBehaviour, 0, 3600.0f );

			// エラー表示
			if( wwwText == null || wwwError != null )
			{
				productPurchaseInfo.purchase_code = "error";

				dst( productPurchaseInfo );
				yield break;
			}

			JSONObject j_root = new JSONObject( wwwText );
			productPurchaseInfo.SetData( j_root );
			dst( productPurchaseInfo );
		}

		/// <summary>
		/// ガチャ情報を保存する
		/// </summary>
		public static void SaveZip( byte[] bytes, string path )
		{
			// Only forwards to SaveBin; the bytes are written unchanged, with no unpacking.
			SaveBin( bytes, path );
		}

		/// <summary>
		/// Texture2Dをバイト配列に変換
		/// </summary>
		public static void SaveImage( Texture2D tex, string path )
		{
			// ピクセルカラーデータ取得
			byte[] savePngData = tex.EncodeToPNG();

			// The texture is re-encoded as PNG, so the file on disk is PNG whatever the texture
			// held, and LoadImage can read it back.
			SaveBin( savePngData, path );
		}

		/// <summary>
		/// Writes bytes to path, creating the parent folder first. A null array creates the folder
		/// but writes nothing. If anything throws, the file at path is deleted so no partly written
		/// file is left for LoadBin to read.
		/// </summary>
		public static void SaveBin( byte[] bytes, string path )
		{
			try
			{
				// フォルダ作成
				string dicPath = Path.GetDirectoryName( path );
				if( !Directory.Exists( dicPath ) )
				{
					Directory.CreateDirectory( dicPath );
				}

				if( bytes != null )
				{
					File.WriteAllBytes( path, bytes );
				}
			}
			catch( Exception )
			{
				// 削除処理
				File.Delete( path );
			}
		}

		/// <summary>
		/// 画像を読み込む
		/// </summary>
		public static Texture2D LoadImage( string path )
		{
			byte[] bytes = null;

			// Returns null for a missing file, an empty or unreadable file, or bytes the texture
			// cannot decode.
			if( File.Exists( path ) )
			{
				bytes = LoadBin( path );
			}
			else
			{
				return null;
			}

			if( bytes == null || bytes.Length <= 0 )
			{
				return null;
			}

			// The 2x2 size is only a placeholder; Texture2D.LoadImage resizes the texture to the
			// decoded image.
			Texture2D tex2d = new Texture2D( 2, 2, TextureFormat.RGB24, false );
			if( !tex2d.LoadImage( bytes ) )
			{
				// Destroyed on failure so the unused texture object does not stay alive; a
				// returned texture belongs to the caller, who must destroy it in the same way.
				UnityEngine.Object.Destroy( tex2d );
				return null;
			}

			return tex2d;
		}

		/// <summary>
		/// バイナリにロード
		/// </summary>
		public static byte[] LoadBin( string path )
		{
			// A missing file gives null without an exception.
			if( !File.Exists( path ) )
			{
				return null;
			}

			byte[] bytes = null;

			try
			{
				// A read failure deletes the file, so a later call finds no file and returns null
				// at once.
				bytes = File.ReadAllBytes( path );
			}
			catch( Exception )
			{
				// 削除処理
				File.Delete( path );

				return null;
			}

			return bytes;
		}

		/// <summary>
		/// キャッシュファイルを削除する
		/// </summary>
		public static void DeleteCache()
		{
			// Removes only the file at gachaInfoDatasCachePath for the current language; other
			// languages' caches and the image cache stay in place.
			if( File.Exists( gachaInfoDatasCachePath ) )
			{
				File.Delete( gachaInfoDatasCachePath );
			}
		}

		/// <summary>
		/// カテゴリ名取得
		/// </summary>
		public static string GetCategoryName( PaidShopCategory category )
		{
			// Each category maps to its own StringTable entry; an unlisted value gives an empty
			// string.
			switch( category )
			{
			case PaidShopCategory.Pickup:
				return StringTable.GetStringTable( StringTable.TableData.SHOP_CATEGORY_PICKUP );

			case PaidShopCategory.EquipGacha:
				return StringTable.GetStringTable( StringTable.TableData.SHOP_CATEGORY_EQUIP_GACHA );

			case PaidShopCategory.ItemGacha:
				return StringTable.GetStringTable( StringTable.TableData.SHOP_CATEGORY_ITEM_GACHA );

			case PaidShopCategory.AvatarGacha:
				return StringTable.GetStringTable( StringTable.TableData.SHOP_CATEGORY_AVATAR_GACHA );

			case PaidShopCategory.Beginner:
				return StringTable.GetStringTable( StringTable.TableData.SHOP_CATEGORY_BEGINNER );

			case PaidShopCategory.Other:
				return StringTable.GetStringTable( StringTable.TableData.SHOP_CATEGORY_OTHER );

			case PaidShopCategory.Shop:
				return StringTable.GetStringTable( StringTable.TableData.SHOP_CATEGORY_SHOP );
			}

			return string.Empty;
		}

		/// <summary>
		/// タグテキスト取得
		/// </summary>
		public static List<string> GetTagString( GachaDetailInfo info )
		{
			List<string> tags = new List<string>();

			// The deadline tag, when there is one, always comes first in the list.
			string tmp = GetLimitString( info.purchase_end_date, info.sale_limit_date );
			if( !string.IsNullOrEmpty( tmp ) )
			{
				tags.Add( tmp );
			}

			// The purchased-count tag is added only when box_flg is false and gacha_prize is
			// non-null; 5 prizes with 2 purchased gives the format arguments (2, 5).
			if( info.box_flg )
			{
			}
			else if( info.gacha_prize != null )
			{
				int count = 0;

				for( int i = 0; i < info.gacha_prize.Length; ++i )
				{
					if( info.gacha_prize[i].is_purchased )
					{
						++count;
					}
				}

				tags.Add( string.Format( StringTable.GetStringTable( StringTable.TableData.SHOP_GACHA_TAGTEXT ), count, info.gacha_prize.Length ) );
			}

			return tags;
		}

		/// <summary>
		/// データがある場合は残数表示.
		/// </summary>
		public static List<string> GetTagString( ProductData data )
		{
			List<string> tags = new List<string>();

			string tmp = GetLimitString( data.purchase_end_date, data.sale_limit_date );
			if( !string.IsNullOrEmpty( tmp ) )
			{
				tags.Add( tmp );
			}

			// Products with a purchase limit of 0 or less get no count tag; limit 3 with
			// purchase_number 1 formats as (1, 3).
			if( data.purchase_limit > 0 )
			{
				tags.Add( string.Format( StringTable.GetStringTable( StringTable.TableData.SHOP_PRODUCT_NUMBER_REMAINING ), data.purchase_number, data.purchase_limit ) );

				// The receive-button tag is added only for ticket products that also have a
				// purchase limit.
				if( data.product_type == GachaConstant.TICKET_KEY )
				{
					tags.Add( StringTable.GetStringTable( StringTable.TableData.SHOP_ITEM_RECEIVE_BUTTON_TEXT ) );
				}
			}

			return tags;
		}

		/// <summary>
		/// Formats one deadline against the server clock. On the same calendar day as server time
		/// it gives the today text, with hour and minute when enableTimeDisp is true; on any other
		/// day it gives a date with a two-digit year, month and day. Only dates are compared, so an
		/// earlier time today still counts as today.
		/// </summary>
		public static string GetLimitString( DateTime time, bool enableTimeDisp = true )
		{

			DateTime now = SceneManager.serverTimeManager.SeverTime;

			if( time.Date == now.Date )
			{
				// 当日の場合
				if( !enableTimeDisp )
				{
					return StringTable.GetStringTable( StringTable.TableData.SHOP_TODAY );
				}
				else
				{
					return string.Format( StringTable.GetStringTable( StringTable.TableData.SHOP_TODAY_TIME ), time.Hour, time.Minute );
				}
			}
			else
			{
				// 当日以外の場合
				string year = time.Year.ToString();
				// The year keeps only its last two characters, taken from the end of the string.
				return string.Format( StringTable.GetStringTable( StringTable.TableData.SHOP_DATE ), year.Substring( year.Length - 2, 2 ), time.Month, time.Day );
			}
		}

		/// <summary>
		/// Shows the earlier of the two deadlines: purchase end without a time, sale limit with
		/// one, and a tie goes to purchase end. With one date that one is used; with neither it
		/// returns null, which the GetTagString overloads skip.
		/// </summary>
		public static string GetLimitString( DateTime? purchase_end_date, DateTime? sale_limit_date )
		{
			if( purchase_end_date.HasValue )
			{
				if( !sale_limit_date.HasValue )
				{
					return GetLimitString( purchase_end_date.Value, false );
				}

				if( purchase_end_date.Value <= sale_limit_date.Value )
				{
					return GetLimitString( purchase_end_date.Value, false );
				}
				else
				{
					return GetLimitString( sale_limit_date.Value, true );
				}
			}
			else if( sale_limit_date.HasValue )
			{
				return GetLimitString( sale_limit_date.Value, true );
			}

			return null;
		}

		/// <summary>
		/// Webで取れた時間から表示する時刻を取得(USは時差を解消したいので１時間引いて返す).
		/// </summary>
		public static DateTime GetDispTime( DateTime webTime )
		{
			LanguageType currentLangType = StringTable.languageType;
			// English only: a web time of 10:00 is shown as 09:00, and at 00:30 the hour taken off
			// moves the date back a day; every other language gets webTime unchanged.
			if( currentLangType == LanguageType.English )
			{
				return webTime.AddHours( -1 );
			}
			else
			{
				return webTime;
			}
		}

		/// <summary>
		/// 改行文字を置換する
		/// </summary>
		public static string EnterReplace( string str )
		{
			// string.Replace matches replace_string literally, character for character, with no
			// pattern rules; each match becomes Environment.NewLine, and str must not be null.
			return str.Replace( replace_string, Environment.NewLine );
		}

		/// <summary>
		/// jsonの内容をデバッグ用の文字列にまとめる
		/// </summary>
		[System.Diagnostics.Conditional( "DEBUG_LOG" )]
		public static void DumpJson( string name, JSONObject obj )
		{
			// Because of the Conditional attribute, calls to DumpJson and their argument
			// evaluation are compiled away unless DEBUG_LOG is defined.
			string debugLog = "[ PaidShopUtil ] " + name + " JSON";
			for( int i = 0; i < obj.list.Count; i++ )
			{
				JSONObject j = obj.list[i] as JSONObject;
				// One entry per top-level field, named by obj.keys at the same index; strings,
				// numbers and booleans add their value, objects and arrays only their type, and
				// other types add nothing.
				switch( j.type )
				{
				case JSONObject.Type.STRING:
					debugLog += string.Format( "name:{0} type:{1} str:{2}", obj.keys[i] as string, j.type, j.str );
					break;

				case JSONObject.Type.NUMBER:
					debugLog += string.Format( "name:{0} type:{1} num:{2}", obj.keys[i] as string, j.type, j.n );
					break;

				case JSONObject.Type.OBJECT:
				case JSONObject.Type.ARRAY:
					debugLog += string.Format( "name:{0} type:{1}", obj.keys[i] as string, j.type );
					break;

				case JSONObject.Type.BOOL:
					debugLog += string.Format( "name:{0} type:{1} str:{2}", obj.keys[i] as string, j.type, j.b );
					break;

				default:
					break;
				}
			}
		}
	}
}
