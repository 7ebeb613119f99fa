/*
 * Coroutines that prepare the paid shop and open its detail views, each reporting status through a
 * callback or by driving window state. Init clears the image cache when a refresh is requested,
 * and InitWindow initializes billing, consumes unpaid receipts and fetches coin balances. The Open
 * tasks lock the window, set the frame title and currency display, then fill the shared detail
 * window. Callers run these through StartCoroutine and see the result only when the callback
 * fires.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;

namespace PaidShop
{
public partial class PaidShopManager : MonoBehaviour
{
	/// <summary>
	/// Reports Fail_DeleteCache and stops if the cache folder can't be removed; otherwise it
	/// reports Okay, including when no refresh is requested or the folder is absent.
	/// </summary>
	public IEnumerator Init(Action<PaidShopManager.InitResult> resultAction)
	{
		if (this.imageRefresh)
		{
			bool cacheExists = Directory.Exists(PaidShopUtil.imageCacheRootPath);
			if (cacheExists)
			{
				try
				{
					Directory.Delete(PaidShopUtil.imageCacheRootPath, true);
				}
				catch (Exception)
				{
					resultAction(PaidShopManager.InitResult.Fail_DeleteCache);
					yield break;
				}
			}
		}
		resultAction(PaidShopManager.InitResult.Okay);
		yield break;
	}

	public IEnumerator InitWindow(Action<PaidShopManager.InitResult> resultAction)
	{
		bool isSuccess = false;
		yield return BillingUtil.InitBilling(delegate(bool isSuc)
		{
			isSuccess = isSuc;
		}, GameSystem.inst);
		// Set even when billing fails, so it marks that initialization was attempted, not that it
		// succeeded.
		this.isBuillingInitialized = true;
		bool flag2 = !isSuccess;
		if (flag2)
		{
			resultAction(PaidShopManager.InitResult.Fail_InitBilling);
		}
		else
		{
			bool flag = BillingUtil.ExistUnpaidReceipt();
			if (flag)
			{
				// Unpaid receipts are consumed before the coin query runs.
				yield return ACShopWindowManager.ConsumeReceiptTask();
			}
			bool getCoinOk = false;
			yield return this.UpdateCoinInfo(delegate(int gem, int ticket, bool okay)
			{
				getCoinOk = okay;
			});
			bool flag3 = !getCoinOk;
			if (flag3)
			{
				resultAction(PaidShopManager.InitResult.Fail_GetGem);
			}
			else
			{
				resultAction(PaidShopManager.InitResult.Okay);
			}
		}
		yield break;
	}

	public IEnumerator WaitSysmotionLoadTask(Action<PaidShopManager.InitResult> resultAction)
	{
		// Polls each frame until the sysmotion load is done; there is no timeout, so this waits
		// forever if loading never finishes.
		yield return new WaitWhile(delegate()
		{
			return !SceneManager.dlAssetBundle.IsDoneLoadSysmotion;
		});
		resultAction(PaidShopManager.InitResult.Okay);
		yield break;
	}

	public IEnumerator OpenGachaDetailWindowTask(GachaDetailInfo info)
	{
		this.window.interactable = false;
		this.window.frameArea.SetTitle(StringTable.GetStringTable(StringTable.Category.Abstract, StringTable.AbstractName.Info));
		this.window.frameArea.SetBackButton(PaidShopFrameArea.ButtonType.Back);
		bool gemEnable = true;
		// Tickets show only if the platform enables them and at least one gacha set allows
		// tickets; gems are always shown.
		bool ticketEnable = AvabelSetting.Instance.GetDataOnPlatform().EnableGachaTicket && Array.Find<GachaSet>(info.gacha_set, (GachaSet set) => set.is_ticket_available) != null;
		this.window.frameArea.SetGemEnable(gemEnable, ticketEnable);
		this.StartCoroutine(this.detailWindow.OpenTask());
		this.detailWindow.SetGachaInfo(this.imageManager, info);
		// One frame passes after filling the info, and with switch_prices a second frame passes
		// before the prices are refreshed.
		yield return null;
		bool switchPrices = info.switch_prices;
		if (switchPrices)
		{
			yield return null;
			this.window.UpdatePrice();
		}
		// The connect dialog stays up through the box or set update and the layout pass.
		CommonUtilBase.CreateConnectDialog();
		if (info.box_flg)
		{
			yield return this.BoxGachaInfoUpdate(null, info);
		}
		else
		{
			yield return this.GachaSetUpdate(null, info);
		}
		this.detailWindow.UpdateLayout();
		CommonUtilBase.DeleteConnectDialog();
		yield break;
	}

	public IEnumerator OpenProductDetailWindowTask(ProductData info)
	{
		this.window.interactable = false;
		this.window.frameArea.SetTitle(StringTable.GetStringTable(StringTable.Category.Abstract, StringTable.AbstractName.Info));
		this.window.frameArea.SetBackButton(PaidShopFrameArea.ButtonType.Back);
		this.window.frameArea.SetGemEnable(true, false);
		this.StartCoroutine(this.detailWindow.OpenTask());
		this.detailWindow.SetProductInfo(this.imageManager, info);
		yield return null;
		this.detailWindow.UpdateLayout();
		yield break;
	}

	public IEnumerator OpenWebGachaDetailWindowTask(GachaDetailInfo info)
	{
		bool getCoinOk = false;
		this.isBusy = true;
		// Only the first line of explain1 is used as the URL, so "a\nb" gives "a".
		string url = info.explain1.Split(new char[]
		{
			'\n'
		})[0];
		PaidShopWebViewWindow web = PaidShopWebViewWindow.LoginWebShop(url);
		yield return null;
		bool noWebWindow = web == null;
		if (noWebWindow)
		{
			// isBusy is cleared on both exit paths so the shop is not left locked.
			this.isBusy = false;
			yield break;
		}
		CommonUtilBase.CreateConnectDialog();
		yield return this.UpdateCoinInfo(delegate(int gem, int ticket, bool okay)
		{
			getCoinOk = okay;
		});
		CommonUtilBase.DeleteConnectDialog();
		bool flag3 = !getCoinOk;
		if (flag3)
		{
			// A failed balance fetch starts the fail-close task without waiting for it.
			this.StartCoroutine(this.InitFailCloseTask(PaidShopManager.InitResult.Fail_GetGem));
		}
		this.isBusy = false;
		yield break;
	}
}
}
