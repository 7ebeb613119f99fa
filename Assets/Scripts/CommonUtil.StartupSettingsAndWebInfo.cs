/*
 * Startup coroutines that load the settings XML and the planner settings XML, stopping via an
 * error dialog when a download fails. They also show the emergency notice or maintenance notice
 * from those settings or from a web query, fetch a boolean web flag with retries, and fetch one
 * item's data over HTTP with offline fallbacks. Each is run with yield return, and results come
 * back through callbacks or captured locals because coroutines cannot return values.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public partial class CommonUtil : CommonApiBase
{
	/**
	 * 利用可能なAPI情報をダウンロードして更新します.
	 * @return	IEnumerator
	 */
	static public IEnumerator UpdateAvabelSettingsInfo()
	{
		// These locals are captured by the download callback so the outcome can be read after the
		// yield returns.
		bool isSuccess = false;
		string wwwError = null;
		string xmlLoadErr = null;

		// 利用可能なAPI情報をダウンロードして保存します.
		yield return DownloadAvabelSettingXml((success, err_www, err_load) =>
		{
			isSuccess = success;
			if (!success)
			{
				wwwError = err_www;
				xmlLoadErr = err_load;
			}
		}, GameSystem.inst);

		// ダウンロードできなかった場合はエラーを表示して強制終了します.
		if (!isSuccess)
		{
			// The transport error takes priority; the XML load error is shown only when there was
			// no transport error.
			string connectError = wwwError != null ? wwwError : xmlLoadErr;
			DeleteConnectDialog();
			yield return StartCoroutine(ShowErrorDialogAndQuit(StringTable.SystemUI12, connectError));
		}
	}

	/**
	 * プランナー設定情報をダウンロードして更新します.
	 * @return	IEnumerator
	 */
	static public IEnumerator UpdatePlannerSettingsInfo()
	{
		// Same flow as the settings download above, but for the planner settings XML.
		bool isSuccess = false;
		string wwwError = null;
		string xmlLoadErr = null;

		yield return DownloadPlannerSettingXml((success, err_www, err_load) =>
		{
			isSuccess = success;
			if (!success)
			{
				wwwError = err_www;
				xmlLoadErr = err_load;
			}
		}, GameSystem.inst);

		// ダウンロードできなかった場合はエラーを表示して強制終了します.
		if (!isSuccess)
		{
			string connectError = wwwError != null ? wwwError : xmlLoadErr;
			DeleteConnectDialog();
			yield return StartCoroutine(ShowErrorDialogAndQuit(StringTable.SystemUI12, connectError));
		}
	}

	/**
	 * 設定を更新し、緊急告知とメンテナンス状態を確認します.
	 * @param	parent
	 * @return	IEnumerator
	 */
	static public IEnumerator CheckStartupSettingsTask(MonoBehaviour parent)
	{
		yield return UpdateAvabelSettingsInfo();

		// 設定にメンテナンスが無い場合は、Webのメンテナンス状態を問い合わせます.
		bool isWebMaintenance = false;

		// The web maintenance state is queried only when the settings do not already declare
		// maintenance; the check below combines both sources.
		if( AvabelSetting.Instance.MentenansExist == false)
		{
			yield return GetWebMaintenanceState((bool isMaintenance) =>
			{
				isWebMaintenance = isMaintenance;
			}, parent);
		}

		// 緊急告知を見せる
		if( AvabelSetting.Instance.EmergencyExist == true )
		{
			// The emergency notice is shown first, then the optional platform URL is opened before
			// Application.Quit is called.
			yield return StartCoroutine(MessageBoxTask(null, string.Empty, AvabelSetting.Instance.EmergencyText, true));

			// 外部URLへ誘導する
			var url = AvabelSetting.Instance.EmergencyUrlOnPlatform;
			if( string.IsNullOrEmpty( url ) == false )
			{
				SpawnBrowser(url);
			}
			// 閉じる
			Application.Quit();
		}

		// メンテナンス中だった場合
		if (AvabelSetting.Instance.MentenansExist == true || isWebMaintenance == true)
		{
			// オーソライズを行う.
			bool isGM = false;

			// Authorization is used here only to learn the GM flag; the integer result is not
			// inspected, and EndAuth runs right after either way.
			yield return NetManager.inst.StartAuth((int result, bool is_gm) =>
			{
				isGM = is_gm;
			});

			NetManager.inst.EndAuth();

			// GM以外はメンテナンス中となりますというメッセージを表示してアプリケーションを終了する
			if (isGM == false)
			{
				yield return StartCoroutine(MessageBoxTask(null, string.Empty, AvabelSetting.Instance.MentenansText, true));

				// メンテページへ誘導
				var url = AvabelSetting.Instance.MentenansUrlOnPlatform;
				if( string.IsNullOrEmpty( url ) == false )
				{
					SpawnBrowser(url);
				}
				// 閉じる
				Application.Quit();
			}
		}
	}

	/**
	 * WEB記事を取得する
	 */
	static public IEnumerator GetWebInformation( MonoBehaviour parent, Action<bool> dst )
	{
		// When startup web APIs are disabled for the platform or the player is not a pub player,
		// false is reported without any request.
		if ( AvabelSetting.Instance.IgnoreStartupWebApiAllOnPlatform || ! IsPubPlayer )
		{
			dst.Invoke( false );
			yield break;
		}

		string common_params = WWWUtil.GetWebAPIRequestParamBase();
		bool is_result = false;

		// The loop retries until a parsable response arrives or an ignorable timeout occurs,
		// showing an error dialog after each other failure.
		while ( true )
		{
			string wwwText = null;
			string wwwError = null;
			// The total time is 10 seconds when timeouts may be ignored, so the loop gives up
			// quickly, and 20 seconds otherwise.
			float total_time = AvabelSetting.Instance.GetDataOnPlatform().IgnoreWebApiOnTimeout == true ? 10f : 20f;

			yield return WWWUtil.WebAPIRequestTask(
				(text, error, status) =>
				{
					wwwText = text;
					wwwError = error;
				},
				GameConstants.WebAPIHttpHost,
				StringTable.Poplar0001,
				common_params,
				parent,
				3,
				total_time,
				true,
				false);

			// タイムアウトを無視する設定ならば、取得をあきらめる
			if ( wwwError != null && AvabelSetting.Instance.GetDataOnPlatform().IgnoreWebApiOnTimeout && CommonUtilBase.HasTimeoutError( wwwError ) )
			{
				// Leaving here reports the initial false value.
				break;
			}

			bool error_flag = ( wwwText == null || wwwError != null );

			JSONObject result = null;

			if ( ! error_flag )
			{
				// The response must be JSON containing the expected field; a missing field counts
				// as an error and triggers a retry.
				result = new JSONObject(wwwText).GetField(StringTable.Poplar0002);
				error_flag = ( result == null );
			}

			if ( error_flag )
			{
				// エラーを通知して再度取得する
				yield return InitGameSystem.OfficialSiteDialogTask( StringTable.SystemUI1, ( ( int ) ErrorCode.POPLAR_UNKNOWN_ERROR ).ToString(), wwwError, true );
			}
			else
			{
				is_result = result.b;
				break;
			}
		}

		dst.Invoke( is_result );
	}

	/**
	 * アイテム情報取得関数
	 * 指定したproduct_idのアイテムを取得する
	 * @param	product_id	商品ID
	 */
	static public IEnumerator GetItem( MonoBehaviour owner, int product_id, string uuid, bool is_json, System.Action<ItemElement> obj )
	{
		// With a blank uuid, no request is made and an empty element is returned immediately.
		if (string.IsNullOrWhiteSpace(uuid))
		{
			obj.Invoke(new ItemElement(product_id, string.Empty, is_json));
			yield break;
		}

		ItemElement ite = null;
		string wwwText = null;
		string wwwError = null;

		string to_url = "http://" + GameConstants.OwnWebAPIHttpHost + "/api/item/get";

		// A response with fewer than 5 commas is treated as incomplete; for example "a,b,c" has 2
		// commas and yields an empty element.
		int itemJsonDataNum = 5;
		string common_params = "product_id=" + product_id + "&uuid=" + uuid;
		if ( ! AvabelSetting.Instance.IgnoreWebApiAllOnPlatform )
		{
			yield return owner.StartCoroutine( WWWUtil.RequestTask(( text, error, status ) =>{
				wwwText = text;
				wwwError = error;
			}, to_url, common_params, owner, GameDefine.DONWLOAD_RETRY_NUM, AvabelSetting.Instance.GetDataOnPlatform().IgnoreWebApiOnTimeout == true ? GetItemTotalTime : GetItemTotalTime * 2,WWWUtil.CHECK_NONE) );
			if (CommonUtilBase.HasTimeoutError(wwwError))
			{
				if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreWebApiOnTimeout)
				{
					if (is_json)
					{
						ite = new ItemElement(product_id, string.Empty, is_json);
					}
					else
					{
						ite = ItemElement.CreateOfflineData(product_id);
					}
				}
				else
				{
					// On this path ite stays null, so the callback receives null after the dialog.
					yield return owner.StartCoroutine(InitGameSystem.OfficialSiteDialogTask(StringTable.SystemUI1, ((int)ErrorCode.TIMEOUT_ERROR).ToString(), wwwError, true));
				}
			}
			else if (string.IsNullOrEmpty(wwwError) == false)
			{
				// Any non-timeout error yields an empty element, built without the is_json
				// argument.
				ite = new ItemElement(product_id, string.Empty);
			}
			else
			{
				if (string.IsNullOrEmpty(wwwText))
				{
					// An empty successful response becomes an unknown element with NotCaptureId
					// instead of the requested product_id.
					ite = ItemElement.CreateUnKnownData(GameConstants.NotCaptureId);
				}
				else
				{
					int cnt = wwwText.Count(m => m == ',');
					if (cnt < itemJsonDataNum)
					{
						ite = new ItemElement(product_id, string.Empty);
					}
					else
					{
						ite = new ItemElement(product_id, wwwText, is_json);
					}
				}
			}
		}
		else
		{
			// When all web APIs are disabled, the fallback matches the ignored-timeout case.
			if( is_json )
			{
				ite = new ItemElement(product_id, string.Empty, is_json);
			}
			else
			{
				ite = ItemElement.CreateOfflineData(product_id);
			}
		}
		obj.Invoke(ite);
	}
}
