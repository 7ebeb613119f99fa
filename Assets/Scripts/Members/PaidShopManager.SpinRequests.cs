using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace PaidShop
{
	public partial class PaidShopManager
	{
		/// <summary>Result of the draw the direction shows now.</summary>
		private GachaSpinResult gacha;

		/// <summary>Run when the player leaves a draw direction with its back button.</summary>
		private Action backCallback;

		/// <summary>Result code and text of the last draw request.</summary>
		private WEBAPI.ResultCode responseCode;
		private string responseText;

		/// <summary>Seconds spent in the shop up to the last draw result.</summary>
		private int gameTime;

		/// <summary>The draw request being sent; null when none is.</summary>
		private Coroutine spinRequest;

		/// <summary>Shows an error message and waits until the player has closed it.</summary>
		private IEnumerator ErrorCloseAfterEndedMessagePausing(SystemMessage.Message message)
		{
			var dialog = UGUI.OkDialog.Create(null, message.MessageTitle, message.MessageText);
			yield return new WaitWhile(() => dialog);
		}

		/// <summary>
		/// Before a step is tried again: a step to retry waits a second; a failed one tells the
		/// player and waits for the message to be closed, and one sent back to the field closes
		/// the shop then. Other results go on at once.
		/// </summary>
		private IEnumerator WaitRetryCheck(InitResult result)
		{
			switch (result)
			{
				case InitResult.CONTINUE:
					yield return new WaitForSeconds(1.0f);
					break;
				case InitResult.BACK_TO_PUBLIC:
				case InitResult.INTERNAL_ERROR:
					// The shop is still loading on the NGUI layer (the uGUI one is hidden until its window opens).
					bool closed = false;
					OkWindowExec.Create(ok => closed = true,
						StringTable.GetStringTable(StringTable.TableData.CAP_ERROR),
						StringTable.GetStringTable(StringTable.TableData.ServerConnectErrorMessage));
					yield return new WaitUntil(() => closed);
					if (result == InitResult.BACK_TO_PUBLIC)
					{
						// The start's steps end with the shop, at the frame's end.
						Close();
						yield return null;
					}
					break;
			}
		}

		/// <summary>Reads the gems the web holds for the signed-in account.</summary>
		private IEnumerator GetWebXave()
		{
			yield return PaidShopUtil.CallGetGemData(data => gemData = data, false, null);
		}

		/// <summary>The usable gachas of a reply are made known to the store gacha list.</summary>
		private void UpdateProductsFromGachaDetailInfo(UserUsableGachaDetail data)
		{
			if (shopData == null || shopData.gachaList == null)
			{
				return;
			}
			foreach (var entry in data.detail)
			{
				var info = shopData.gachaList.Find(g => g.gacha_id == entry.gacha_id);
				if (info != null)
				{
					DownloadGachaListManager.Instance.SetGachaDetailDictionaly(info.gacha_id, info);
				}
			}
		}

		/// <summary>The gacha list as the game's own tables give it (in-game gachas).</summary>
		private IEnumerator StartTask_GetGachaListFromGameGacha(Action<InitResult> resultAction)
		{
			yield return InitState_GetShopInfo(resultAction);
		}

		/// <summary>The gacha list and the products as the gacha web gives them (GachaCheck, ProductCheck).</summary>
		private IEnumerator StartTask_GetGachaListFromGachaRoot(Action<InitResult> resultAction)
		{
			bool okay = false;
			yield return GachaCheck(res => okay = res);
			if (okay)
			{
				yield return ProductCheck(res => okay = res);
			}
			resultAction(okay ? InitResult.Okay : InitResult.Fail_GetGachaInfo);
		}

		/// <summary>
		/// Looks for the cached picture pack of url: found gets whether it must be loaded again
		/// (it is from another revision than the current one) and the cached file, null when none.
		/// </summary>
		private IEnumerator StartTask_FindStackImage(string url, Action<bool, ImageUtility> found)
		{
			ImageUtility image = null;
			bool reload = false;
			if (!string.IsNullOrEmpty(url) && System.IO.Directory.Exists(PaidShopUtil.imageCacheRootPath))
			{
				string prefix = CommonUtilBase.GetMd5String(url) + "_";
				foreach (var path in System.IO.Directory.GetFiles(PaidShopUtil.imageCacheRootPath, prefix + "*"))
				{
					string revision = System.IO.Path.GetFileName(path).Substring(prefix.Length);
					image = new ImageUtility(path, revision);
					reload = imageRevision != null && revision != imageRevision;
					break;
				}
			}
			found(reload, image);
			yield break;
		}

		/// <summary>Shows a gacha's web page and waits until it is closed; closed runs then.</summary>
		private IEnumerator ShowWebWindow(GachaDetailInfo info, Action closed)
		{
			var webview = PaidShopWebViewWindow.LoginWebShop(info.probability_url);
			yield return new WaitWhile(() => webview);
			if (closed != null)
			{
				closed();
			}
		}

		/// <summary>Waits until the draw request has been answered; done gets true then.</summary>
		private IEnumerator DashOnSpinAPI(Action<bool> done)
		{
			yield return null;
			if (spinRequest != null)
			{
				yield return spinRequest;
			}
			done(true);
		}

		/// <summary>
		/// Sends the draw request of spinData. onStart gets the request once it is sent, onSuccess
		/// when it was answered with a result, onError (timed out, result code, text) otherwise.
		/// responseCode and responseText keep the answer; spinData.data the result.
		/// </summary>
		private IEnumerator SpinGachaTaskOnEntity(GachaSpinData spinData, Action<UnityWebRequest> onStart, Action<UnityWebRequest> onSuccess, Action<bool, WEBAPI.ResultCode, string> onError)
		{
			spinRequest = StartCoroutine(SpinRequestTask(spinData, onStart, onSuccess, onError));
			yield return spinRequest;
			spinRequest = null;
		}

		private IEnumerator SpinRequestTask(GachaSpinData spinData, Action<UnityWebRequest> onStart, Action<UnityWebRequest> onSuccess, Action<bool, WEBAPI.ResultCode, string> onError)
		{
			var query = new StringBuilder();
			foreach (var pair in PaidShopUtil.GetGachaHttpParam(spinData.info.dId, spinData.set.stack, GachaDirection.GachaType.UseGemSpin))
			{
				if (query.Length > 0)
				{
					query.Append('&');
				}
				query.Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value));
			}
			string url = "http://" + GameConstants.WebAPIHttpHost + URLSetting.PaidShop.GetFormat(URLSetting.URLIndex.PaidShop_Act);
			using (UnityWebRequest request = UnityWebRequest.Post(url, query.ToString()))
			{
				StartCoroutine(NativeUtils.WebConnectionCoroutine(request, CommonConst.API_TIMEOUT_TIME));
				onStart(request);
				var wait = new WaitWWW(request, CommonConst.API_TIMEOUT_TIME, Localization.Get("60100007"));
				yield return wait;

				responseText = wait.result == WaitWWW.Result.Success ? request.downloadHandler.text : null;
				if (responseText == null)
				{
					responseCode = WEBAPI.ResultCode.ERROR;
					onError(wait.result == WaitWWW.Result.Timeout, responseCode, null);
					yield break;
				}
				var reply = WEBAPI.ParseData<GachaSpinReply>(responseText, enableAuthError: true);
				responseCode = reply.result_code;
				if (responseCode != WEBAPI.ResultCode.SUCCESS)
				{
					onError(false, responseCode, responseText);
					yield break;
				}
				var purchase = new GachaPurchaseInfo();
				purchase.SetData(new JSONObject(responseText));
				spinData.data = new GachaSpinResult
				{
					purchase = purchase,
					info = spinData.info,
					thanks = new GachaSpinResult.CoasterId { id = reply.thanks },
					gacha_expired = reply.gacha_expired,
				};
				onSuccess(request);
			}
		}

		/// <summary>Reply of a draw request beside the purchase itself.</summary>
		private class GachaSpinReply : WEBAPI.Response
		{
			public int thanks;
			public long gacha_expired;
		}

		/// <summary>After a draw the prices and balloons of the shop are brought up to date.</summary>
		private IEnumerator DashOnRequestBalloonUpdate(Action<bool> done)
		{
			yield return null;
			if (window)
			{
				window.UpdatePrice();
			}
			done(true);
		}
	}
}
