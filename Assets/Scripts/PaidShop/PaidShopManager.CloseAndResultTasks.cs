/*
 * Coroutines for the paid shop's closing, help and result flows, plus a store price refresh. Most
 * of them open a dialog or web view, wait until that object is gone, then act on the answer. The
 * UI tasks set isBusy while they run, and either clear it at the end or finish by calling Close.
 * Closing the shop runs the billing shutdown task inside a connect dialog before the window
 * closes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UGUI;

namespace PaidShop
{
    public partial class PaidShopManager : MonoBehaviour
    {
        /// <summary>
        /// Offers a purchase that was cancelled during quick payment again, but only while the
        /// preference flag is set. The flag is cleared whatever the answer, so the offer is shown
        /// at most once. A yes opens billing for the stored item and starts the blacklist check as
        /// its own coroutine.
        /// </summary>
        public static IEnumerator ShowDialogIfQuickPaymentCanceled()
        {
            var preferences = Preferences.Instance;
            if (preferences.enableQuickPaymentCanceled == true)
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendLine(StringTable.GetStringTable(StringTable.TableData.tb_context_sell_alert_message));
                builder.AppendLineFormat(StringTable.GetStringTable(StringTable.TableData.gem_dont_many_alert_component),
                        preferences.sellOffQuickPaymentCanceledSellingGem);
                builder.AppendLine();
                builder.AppendLine(PaidShopUtil.GetPriceDetail(preferences.sellOffQuickPaymentCanceled));
                builder.AppendLine(PaidShopUtil.GetPrice(preferences.sellOffQuickPaymentCanceled));

                bool result = false;
                var dialog = YesNoDialog.Create(res => result = res,
                        StringTable.GetStringTable(StringTable.TableData.CAP_ADVICE),
                        builder.ToString(),
                        DialogBase.BackgroundType.Present);

                // Unity objects compare as false once destroyed, so this wait ends when the dialog
                // has been closed.
                yield return new WaitWhile(() => dialog);

                preferences.enableQuickPaymentCanceled = false;

                if (result)
                {
                    ACShopWindowManager.MoveBilling(preferences.sellOffQuickPaymentCanceled, 0, 0);

                    CommonUtilBase.StartCoroutine(Blacklist.CheckBlacklistTaskByBillingTask());
                    yield break;
                }
            }
        }

        public IEnumerator OpenHelpTask()
        {
            isBusy = true;

            // The help page depends on the window's current category, and isBusy stays true until
            // the web view is gone.
            string helpUrl = PaidShopUtil.GetHelpUrl(window.currentCategory);

            var webview = PaidShopWebViewWindow.LoginWebShop(helpUrl);
            yield return new WaitWhile(() => webview);

            isBusy = false;

            yield break;
        }

        public static IEnumerator CloseBillingTask()
        {
            // Order matters here: the transaction update gets one frame before the unpaid-receipt
            // check, and any unpaid receipt is consumed before billing is closed.
            BillingUtil.FireUpdateTransactions();
            yield return null;

            if (BillingUtil.ExistUnpaidReceipt())
            {
                yield return ACShopWindowManager.ConsumeReceiptTask();
            }

            BillingUtil.CloseBilling();

            yield break;
        }

        public IEnumerator CloseTask()
        {
            isBusy = true;

            bool result = false;
            // On no, only isBusy is cleared and the shop stays open. On yes, isBusy is left true
            // because Close ends the flow.
            var dialog = YesNoDialog.Create(res => result = res,
                    StringTable.GetStringTable(StringTable.TableData.CAP_ADVICE),
                    StringTable.GetStringTable(StringTable.TableData.ti_shop_storong_caution2));

            yield return new WaitWhile(() => dialog);

            if (result)
            {
                CommonUtilBase.CreateConnectDialog();

                yield return CommonUtilBase.StartCoroutine(CloseBillingTask());

                // The billing-initialized flag is reset because billing was just closed by the
                // task above.
                isBuillingInitialized = false;

                CommonUtilBase.DeleteConnectDialog();

                Close();
                yield break;
            }

            isBusy = false;

            yield break;
        }

        public IEnumerator UpdateResult(InitResult reason)
        {
            isBusy = true;

            string title = null;
            string message = null;

            // Only Maintenance and Fail set text, so any other reason shows a dialog with null
            // title and message. Either way, the window closes after the OK.
            switch (reason)
            {
                case InitResult.Maintenance:
                    title = StringTable.GetStringTable(StringTable.TableData.CAP_NOTICE_SYMBOL);
                    message = StringTable.GetStringTable(StringTable.TableData.tb_general_maintenance_notification_dialog);
                    break;

                case InitResult.Fail:
                    title = StringTable.GetStringTable(StringTable.TableData.CAP_ERROR);
                    // The Fail message ends with a code built from the enum's integer value.
                    message = StringTable.GetStringTable(StringTable.TableData.tb_general_maintenance_end_notification_dialog)
                            + string.Format(StringTable.GetStringTable(StringTable.TableData.DLG_MNT_FORMAT), (int)reason);
                    break;
            }

            var dialog = OkDialog.Create(null,
                    title, message);

            yield return new WaitWhile(() => dialog);

            Close();

            yield break;
        }

        private IEnumerator UpdateProductListTask()
        {
            // Without a product manager there is no product data to read, so nothing is refreshed.
            if (ProductManager.SharedInstance() == null)
            {
                yield break;
            }

            List<GachaDetailInfo> list = new List<GachaDetailInfo> {
                DownloadGachaListManager.Instance.GetAppleGachaGemDetail(),
                DownloadGachaListManager.Instance.GetAppleGachaGoldDetail()
            };

            foreach (var info in list)
            {
                if (info == null)
                {
                    continue;
                }

                // Entries whose gacha is not open are skipped, and so are null entries.
                if (DownloadGachaListManager.Instance.IsGachaOpen(info.Gacha.Gacha_id) == false)
                {
                    continue;
                }

                bool getCoinOk = false;

                BillingUtil.UpdateProductInfo(info.Gacha, (gem, ticket, okay) =>
                {
                    getCoinOk = okay;
                });

                // This wait ends only when a callback reports okay as true. A false result keeps
                // waiting.
                yield return new WaitWhile(() => !getCoinOk);

                ProductPurchaseInfo product = null;

                if (ProductManager.SharedInstance().GetGachaProductData(info.Gacha.Appleid, out product))
                {
                    // The refreshed entry is stored under both its Apple id and its gacha id, so
                    // lookups by either key see the new price and the cleared payment state.
                    info.SetApplePrice(product);
                    info.state.isMakingPayMent = false;
                    DownloadGachaListManager.Instance.SetAppleGachaDetailDictionaly(info.Gacha.Appleid, info);
                    DownloadGachaListManager.Instance.SetGachaDetailDictionaly(info.Gacha.Gacha_id, info);
                }
            }

            yield break;
        }
    }
}
