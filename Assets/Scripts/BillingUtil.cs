/*
 * Runs in-app billing through static coroutines that all run on one MonoBehaviour, which
 * InitBilling must store in parentObject before any other call starts a coroutine. InitBilling
 * loads the server's course-type codes, sets up Google Play billing and seeds android_purchaseS
 * with purchases still waiting to be settled. RequestBillingStart pays through a pay component
 * and, on Google Play, also runs the store purchase flow, then registers and consumes the purchase
 * through RequestConsumeTaskForGoogleplay. RequestConsumeAllTask later retries every pending
 * purchase, and the two tasking flags keep purchase and consume work from overlapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BillingUtil {

	/// <summary>
	/// Owner of every coroutine started here. It is set by InitBilling and cleared by CloseBilling,
	/// so a call made while it is null throws when StartCoroutine dereferences it.
	/// </summary>
	private static MonoBehaviour parentObject = null;
	/// <summary>
	/// Guards re-entry into RequestBillingTask and makes ExistUnpaidReceipt report false while a
	/// purchase runs.
	/// </summary>
	private static bool isPurchaseTasking = false;
	private static bool isConsumeTasking = false;

	/// <summary>
	/// Google Play purchases not yet registered and consumed. InitBilling fills it from the
	/// inventory, a successful purchase flow appends to it, and RequestConsumeTaskForGoogleplay
	/// removes an entry only when its result is 0.
	/// </summary>
	private static List<PurchaseObject> android_purchaseS = new List<PurchaseObject>();

	public static string PL_PREFS_IOS_PAYMENT_REQ = Module.gwm<string>(1195023397u);

	/// <summary>
	/// Outcome codes used only to pick a dialog title and message in GetPaymentResultTitle and
	/// GetPaymentResultMessage.
	/// </summary>
	private enum PaymentRequestResult {
		success,
		failed,
		cancelled,
		unpaidReceiptExist,
		paymentNotAllowed,
		productInactive,
		registReceiptError,
		registSubscriptionError,
		registConsumableError,
		webServerError,
		connectionError,
		registeredReceipt,
		daysOver,
		unknown,
		none,
	}

	private static bool ignoreSaveIOSReceiptDbg;

	private static void DebugLog(string str) {
		if (!GameSystemBase.EnableDebugLog) {
			return;
		}
	}

	/// <summary>
	/// Reports true at once in the editor and on non-Google platforms. On Google Play it reports
	/// true only if the course codes load and billing setup returns 0, even when the inventory
	/// query then fails.
	/// </summary>
	public static IEnumerator InitBilling(Action<bool> dst, MonoBehaviour parentObj) {
		DebugLog(Module.gwo<string>(3789677364u));
		parentObject = parentObj;
		bool isSuccess = false;
		if (IsUnityEditor()) {
			isSuccess = true;
			dst(isSuccess);
			yield break;
		}
		// The 300 session timeout is set only outside the editor, and CloseBilling resets it to 0.
		CommonApi.SetServerSessionTimeOut(300);
		if (!IsGoogleplayPlatform()) {
			isSuccess = true;
			dst(isSuccess);
			yield break;
		}

		string[] courseTypeCodeList = null;
		bool isGetCourseTypes = false;
		bool isRequestError = false;
		int retryCount = 0;
		// Makes at most three attempts, waiting 3 s after each failed one. If attempt 3 fails,
		// retryCount reaches 3, the 3 s wait still runs and the loop exits with isGetCourseTypes
		// false.
		do {
			isRequestError = false;
			MyPageCourseInfo apiCourseTypes = new MyPageCourseInfo();
			yield return StartCoroutine(parentObj, MyPageCourseInfo.Request(apiCourseTypes, parentObj));
			if (apiCourseTypes.IsRequestError) {
				isRequestError = true;
			} else {
				courseTypeCodeList = apiCourseTypes.CourseTypeCodeList;
				isGetCourseTypes = true;
			}
			retryCount++;
			if (isRequestError) {
				yield return new WaitForSeconds(3f);
			}
		} while (isRequestError && retryCount < 3);

		if (!isGetCourseTypes) {
			isSuccess = false;
			dst(isSuccess);
			yield break;
		}

		string hashString = Module.gwm<string>(3074400009u);
		int setup_res = -1;
		yield return StartCoroutine(parentObject, AndroidBillingUtilProttype.startSetup(in_setup_res => {
			setup_res = in_setup_res;
		}, hashString));
		// The list is cleared whatever the setup result, so a failed setup leaves no stale pending
		// purchases.
		android_purchaseS.Clear();

		if (setup_res == 0) {
			int inventoryAsyncRes = -1;
			PurchaseObject[] inventoryAsyncPurchases = null;
			yield return StartCoroutine(parentObject, AndroidBillingUtilProttype.queryInventoryAsync((query_res, saved_purchaseS) => {
				if (query_res == 0) {
					foreach (PurchaseObject purchaseObject in saved_purchaseS) {
						JSONObject receiptData = purchaseObject.ReceiptData;
						bool isExclude = false;
						// Only items of this type are checked against the course codes. A match is
						// dropped from the pending list, and every other returned purchase is kept
						// as unsettled.
						if (purchaseObject.itemType == Module.gwm<string>(3005402730u)) {
							if (courseTypeCodeList != null && courseTypeCodeList.Length > 0) {
								string productId = receiptData.GetField(Module.gwp<string>(2043930932u)).str;
								// The course code is the text after the last separator. If the
								// separator is absent, LastIndexOf gives -1, index becomes 0 and
								// the whole product id is compared.
								int index = productId.LastIndexOf(Module.gwl<string>(1827488727u)) + 1;
								string courseTypeCode = productId.Substring(index, productId.Length - index);
								if (Array.IndexOf<string>(courseTypeCodeList, courseTypeCode) >= 0) {
									DebugLog(Module.gwo<string>(1279802174u) + productId);
									isExclude = true;
								}
							}
						}
						if (!isExclude) {
							android_purchaseS.Add(purchaseObject);
						}
					}
				}
				inventoryAsyncRes = query_res;
				inventoryAsyncPurchases = saved_purchaseS;
			}));
			if (GameSystemBase.DevelopFlag) {
				DebugLog(string.Format(Module.gwo<string>(531652841u), setup_res, inventoryAsyncRes, (inventoryAsyncPurchases != null) ? inventoryAsyncPurchases.Length : 0));
			}
			isSuccess = true;
		} else {
			isSuccess = false;
			if (GameSystemBase.DevelopFlag) {
				DebugLog(string.Format(Module.gwo<string>(2485907658u), setup_res));
			}
		}
		dst(isSuccess);
	}

	public static void CloseBilling() {
		DebugLog(Module.gwn<string>(4095660781u));
		parentObject = null;
		if (IsUnityEditor()) {
			return;
		}
		CommonApi.SetServerSessionTimeOut(0);
		if (IsGoogleplayPlatform()) {
			AndroidBillingUtilProttype.dispose();
			android_purchaseS.Clear();
		}
	}

	/// <summary>
	/// Returns null in the editor, so callers that yield on the result wait no frames there.
	/// </summary>
	public static Coroutine RequestBillingStart(string sku) {
		if (IsUnityEditor()) {
			return null;
		}
		return StartCoroutine(parentObject, RequestBillingTask(sku));
	}

	private static IEnumerator RequestBillingTask(string sku) {
		// A second request made while one is running ends at once without buying anything or
		// reporting back.
		if (isPurchaseTasking) {
			yield break;
		}
		isPurchaseTasking = true;
		DebugLog(Module.gwp<string>(4246485018u) + sku);

		if (!IsUnityEditor()) {
			// The product code is the last '_'-separated part of the sku. For example, "a_b_c"
			// gives "c", and a sku with no '_' is used whole.
			string[] result = sku.Split(new char[] { '_' });
			string productCode = result[result.Length - 1];
			bool isPaied = false;
			bool isSuccess = false;
			string response = string.Empty;

			com.garnorex.pay.XYPay payment = new GameObject(Module.gwm<string>(2088713517u), new Type[] { typeof(com.garnorex.pay.XYPay) }).GetComponent<com.garnorex.pay.XYPay>();
			CommonUtilBase.DeleteConnectDialog();
			payment.Initialize(GameConstants.WebAPIHttpHost, Avabel.Context.AlvotoAuthService.garnorexID, Avabel.Context.AlvotoAuthService.garnorexToken, Avabel.Context.AlvotoAuthService.distributionID, Avabel.Context.AlvotoAuthService.distributionToken, Avabel.Context.AlvotoAuthService.distributionAppID, true);
			payment.Purchase(productCode, (_success, _response) => {
				isPaied = true;
				isSuccess = _success;
				response = _response;
			});
			// Suspends until the pay component's callback fires. If it never fires,
			// isPurchaseTasking stays true and every later request returns immediately.
			yield return new WaitUntil(() => isPaied);

			if (isSuccess) {
				Avabel.Context.AlvotoPushService.Purchase();
			}
			UnityEngine.Object.Destroy(payment.gameObject);

			if (IsGoogleplayPlatform()) {
				int purchase_res = -1;
				int comsum_res = -1;
				PurchaseObject purchase = null;
				// The payload joins three MD5 strings: one of the current time, one of the base
				// request parameters and one of the sku.
				string developerPayload = CommonUtilBase.GetMd5String(DateTime.Now.ToString()) + CommonUtilBase.GetMd5String(WWWUtil.GetWebAPIRequestParamBase()) + CommonUtilBase.GetMd5String(sku);
				if (!string.IsNullOrEmpty(developerPayload)) {
					string itemType = GameConstants.GetItemTypeByProductIdForGoogleplay(sku);
					yield return StartCoroutine(parentObject, AndroidBillingUtilProttype.launchPurchaseFlow((res, p) => {
						purchase_res = res;
						purchase = p;
					}, sku, itemType, UnityEngine.Random.Range(0, int.MaxValue), developerPayload));

					if (purchase_res == 0) {
						// The purchase is recorded as pending before consuming, so if consumption
						// fails or is stopped it can be retried later by RequestConsumeAllTask.
						android_purchaseS.Add(purchase);
						Avabel.Context.AlvotoPushService.Purchase();
						bool isStop = false;
						if (GameSystemBase.DevelopFlag) {
							// In develop builds a Yes/No dialog can stop consumption, leaving the
							// purchase in the pending list.
							yield return StartCoroutine(parentObject, ShowConsumeCancelSelectDialogTask(isYes => {
								isStop = !isYes;
							}));
						}
						if (!isStop) {
							yield return StartCoroutine(parentObject, RequestConsumeTaskForGoogleplay(res => {
								comsum_res = res;
							}, purchase));
						}
					}
				}
			}
		}
		isPurchaseTasking = false;
	}

	/// <summary>
	/// Returns true only when neither purchase nor consume work is running and, outside the editor
	/// on Google Play, at least one pending purchase remains. It is always false on other
	/// platforms.
	/// </summary>
	public static bool ExistUnpaidReceipt() {
		bool flag = false;
		bool flag2 = false;
		if (!isPurchaseTasking && !isConsumeTasking) {
			flag = true;
		}
		if (!IsUnityEditor() && IsGoogleplayPlatform()) {
			flag2 = (android_purchaseS.Count > 0);
		}
		if (!flag) {
			return false;
		}
		return flag2;
	}

	/// <summary>
	/// Sends the callback the number of purchases that failed to settle. If a consume run is
	/// already active, it ends without calling back.
	/// </summary>
	public static IEnumerator RequestConsumeAllTask(Action<int> dst_fail_count) {
		if (isConsumeTasking) {
			yield break;
		}
		isConsumeTasking = true;
		int fail_count = 0;
		if (!IsUnityEditor() && IsGoogleplayPlatform()) {
			bool isStop = false;
			if (GameSystemBase.DevelopFlag) {
				yield return StartCoroutine(parentObject, ShowConsumeCancelSelectDialogTask(isYes => {
					isStop = !isYes;
				}));
			}
			if (!isStop) {
				// The loop reads Count on every pass because a successful consume removes the
				// item. Stepping i back keeps the next item at the same index. With two items that
				// both succeed, i stays at 0 until the list is empty.
				for (int i = 0; i < android_purchaseS.Count; i++) {
					int comsum_res = -1;
					PurchaseObject p = android_purchaseS[i];
					yield return StartCoroutine(parentObject, RequestConsumeTaskForGoogleplay(res => {
						comsum_res = res;
					}, p));
					if (comsum_res == 0) {
						i--;
					} else {
						fail_count++;
					}
				}
			}
		}
		isConsumeTasking = false;
		dst_fail_count(fail_count);
	}

	/// <summary>
	/// Sends dst 0 when the purchase is settled. In the editor or off Google Play it sends -1 and
	/// does nothing else.
	/// </summary>
	private static IEnumerator RequestConsumeTaskForGoogleplay(Action<int> dst, PurchaseObject android_purchase) {
		string web_res = Module.gwp<string>(2681279580u);
		int consumeAsync_res = -1;
		if (!IsUnityEditor() && IsGoogleplayPlatform()) {
			yield return StartCoroutine(parentObject, AndroidBillingUtilProttype.purchase_register_googleplay_in_app_billingTask(res => {
				web_res = res;
			}, android_purchase, parentObject));

			// The purchase is consumed only after the web server has registered it and returned a
			// code that permits consumption.
			if (AndroidBillingUtilProttype.PaymentCodeGooglePlay.IsPermitConsumeCode(web_res)) {
				string productId = android_purchase.ReceiptData.GetField(Module.gwl<string>(2687765977u)).str;
				string itemTypeStr = android_purchase.itemType;
				bool isNoConsumeItem = itemTypeStr == Module.gwp<string>(874641197u);
				// Items of this type are never consumed with the store. A permitted server code
				// alone counts as success, so they still leave the pending list.
				if (isNoConsumeItem) {
					DebugLog(productId + Module.gwp<string>(751558067u));
					consumeAsync_res = 0;
				} else {
					yield return StartCoroutine(parentObject, AndroidBillingUtilProttype.consumeAsync(res => {
						consumeAsync_res = res;
					}, android_purchase));
					// Purchase tracking is sent only for a full server success and never against
					// the develop server.
					if (web_res == AndroidBillingUtilProttype.PaymentCodeGooglePlay.SUCCESS && !GameSystemBase.isDevelopServer) {
						yield return StartCoroutine(parentObject, SendPaymentTrackForGoogleplay(productId));
					}
				}
			} else {
				int code = -1;
				if (!string.IsNullOrEmpty(web_res)) {
					if (!int.TryParse(web_res, out code)) {
						code = -1;
					}
				}
				// A refused server code is encoded as 777000000 plus its absolute value. For
				// example, "12" gives 777000012, while an empty or non-numeric reply counts as -1
				// and gives 777000001.
				consumeAsync_res = 777000000 + Mathf.Abs(code);
			}

			if (consumeAsync_res == 0) {
				android_purchaseS.Remove(android_purchase);
			}
		}
		dst(consumeAsync_res);
	}

	/// <summary>
	/// Looks up the product in the cached list first and fetches product info only on a miss. It
	/// sends the price, name, id and currency to the appsFlyerService, and otherwise logs the
	/// product id.
	/// </summary>
	private static IEnumerator SendPaymentTrackForGoogleplay(string productId) {
		if (!GameSystemBase.isDevelopServer) {
			GPProductInfo product_info = AndroidBillingUtilProttype.GetProductInfoByList(productId);
			if (product_info == null) {
				yield return StartCoroutine(parentObject, AndroidBillingUtilProttype.getProductInfo(new string[] { productId }));
				product_info = AndroidBillingUtilProttype.GetProductInfoByList(productId);
			}
			if (product_info != null) {
				string product_name = product_info.itemName;
				string product_currency = product_info.itemPriceCurrency;
				double product_price = product_info.itemPrice;
				Avabel.Services.appsFlyerService.SendPurchase(product_price, product_name, productId, product_currency);
				yield break;
			}
		}
		DebugLog(Module.gwn<string>(3280675697u) + productId);
	}

	private static bool CanUseBilling() {
		bool result = false;
		if (!IsUnityEditor() && IsGoogleplayPlatform()) {
			result = AndroidBillingUtilProttype.enable();
		}
		return result;
	}

	public static void FireUpdateTransactions() {
	}

	/// <summary>
	/// Hides the connection dialog so the message box is not covered, and returns the coroutine so
	/// callers can yield on it.
	/// </summary>
	private static Coroutine ShowMessageDialog(string title, string message) {
		CommonUtilBase.DeleteConnectDialog();
		return StartCoroutine(parentObject, CommonApiBase.MessageBoxTask(null, title, message, true));
	}

	/// <summary>
	/// Outside develop builds dst is never called, so callers keep their default of not stopping.
	/// The connection dialog is hidden while the question is shown and recreated afterwards.
	/// </summary>
	private static IEnumerator ShowConsumeCancelSelectDialogTask(Action<bool> dst) {
		if (GameSystemBase.DevelopFlag) {
			CommonUtilBase.DeleteConnectDialog();
			yield return StartCoroutine(parentObject, CommonApiBase.YesNoDialogTask(isYes => {
				dst(isYes);
			}, Module.gwm<string>(3472619523u), Module.gwo<string>(3117225746u), true));
			CommonUtilBase.CreateConnectDialog();
		}
	}

	private static IEnumerator ShowSaveReceiptCancelSelectDialogTask(Action<bool> dst) {
		if (GameSystemBase.DevelopFlag) {
			yield return StartCoroutine(parentObject, CommonApiBase.YesNoDialogTask(isYes => {
				dst(isYes);
			}, Module.gwn<string>(2543291901u), Module.gwn<string>(3878980962u), true));
		}
	}

	/// <summary>
	/// Shows nothing when the message is null or empty (cancelled, registeredReceipt, none). A
	/// daysOver or unknown result shows its message under an empty title.
	/// </summary>
	private static IEnumerator ShowRequestBillingResultDialog(PaymentRequestResult result, string sku) {
		string dlg_title = GetPaymentResultTitle(result);
		string dlg_message = GetPaymentResultMessage(result);
		if (!string.IsNullOrEmpty(dlg_message)) {
			if (GameSystemBase.EnableDebugLog) {
				dlg_message = dlg_message + Module.gwo<string>(3575181897u) + sku;
			}
			yield return ShowMessageDialog(dlg_title, dlg_message);
		}
	}

	/// <summary>
	/// Returns null for codes that should produce no dialog, and ShowRequestBillingResultDialog
	/// relies on that.
	/// </summary>
	private static string GetPaymentResultMessage(PaymentRequestResult code) {
		string result = null;
		switch (code) {
		case PaymentRequestResult.success:
			result = GetStringTable(StringTable.TableData.STR_SYSTEM_INFO_BILLING_COMPLETE_MSG);
			break;
		case PaymentRequestResult.failed:
			result = GetStringTable(StringTable.TableData.STR_SYSTEM_INFO_BILLING_FAILURE_WARNING);
			break;
		case PaymentRequestResult.cancelled:
		case PaymentRequestResult.registeredReceipt:
		case PaymentRequestResult.none:
			break;
		case PaymentRequestResult.unpaidReceiptExist:
			result = GetStringTable(StringTable.TableData.STR_SYSTEM_INFO_BILLING_UNPAIDEXIST_WARNING);
			break;
		case PaymentRequestResult.paymentNotAllowed:
			result = GetStringTable(StringTable.TableData.STR_SYSTEM_INFO_BILLING_PINIT_WARNING);
			break;
		case PaymentRequestResult.productInactive:
			result = GetStringTable(StringTable.TableData.STR_SYSTEM_INFO_BILLING_INACTIVE);
			break;
		case PaymentRequestResult.registReceiptError:
			result = GetStringTable(StringTable.TableData.STR_SYSTEM_INFO_BILLING_REGISTERR_RECEIPT);
			break;
		case PaymentRequestResult.registSubscriptionError:
			result = GetStringTable(StringTable.TableData.STR_SYSTEM_INFO_BILLING_REGISTERR_SUBSCRIPTION);
			break;
		case PaymentRequestResult.registConsumableError:
			result = GetStringTable(StringTable.TableData.STR_SYSTEM_INFO_BILLING_REGISTERR_CONSUMABLE);
			break;
		case PaymentRequestResult.webServerError:
			result = GetStringTable(StringTable.TableData.STR_SYSTEM_INFO_BILLING_REGISTERR_WEBSERVER);
			break;
		case PaymentRequestResult.connectionError:
			result = StringTable.SystemUI1;
			break;
		case PaymentRequestResult.daysOver:
			result = GetStringTable(StringTable.TableData.STR_SYSTEM_INFO_BILLING_DAYSOVER);
			break;
		case PaymentRequestResult.unknown:
			result = StringTable.ErrorUI2;
			break;
		}
		return result;
	}

	/// <summary>
	/// Starts from an empty string so that a code with no title of its own still yields a usable
	/// title.
	/// </summary>
	private static string GetPaymentResultTitle(PaymentRequestResult code) {
		string result = string.Empty;
		switch (code) {
		case PaymentRequestResult.success:
			result = GetStringTable(StringTable.TableData.STR_SYSTEM_INFO_BILLING_COMPLETE);
			break;
		case PaymentRequestResult.failed:
		case PaymentRequestResult.unpaidReceiptExist:
		case PaymentRequestResult.paymentNotAllowed:
		case PaymentRequestResult.productInactive:
			result = GetStringTable(StringTable.TableData.STR_SYSTEM_INFO_BILLING_FAILURE);
			break;
		case PaymentRequestResult.registReceiptError:
		case PaymentRequestResult.registSubscriptionError:
		case PaymentRequestResult.registConsumableError:
		case PaymentRequestResult.webServerError:
		case PaymentRequestResult.connectionError:
			result = GetStringTable(StringTable.TableData.STR_SYSTEM_INFO_BILLING_REGISTERR);
			break;
		case PaymentRequestResult.cancelled:
		case PaymentRequestResult.registeredReceipt:
		case PaymentRequestResult.daysOver:
		case PaymentRequestResult.unknown:
		case PaymentRequestResult.none:
			break;
		}
		return result;
	}

	private static bool IsUnityEditor() {
		return Application.isEditor;
	}

	private static bool IsGoogleplayPlatform() {
		return GameSystemBase.IsGoogleplayPlatform;
	}

	/// <summary>
	/// Runs the routine on the given owner. Every call in this class passes parentObject.
	/// </summary>
	private static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
		return owner.StartCoroutine(routine);
	}

	private static string GetStringTable(StringTable.TableData tableData) {
		return StringTable.GetStringTable(tableData);
	}
}
