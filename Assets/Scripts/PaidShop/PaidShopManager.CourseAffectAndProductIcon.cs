/*
 * Coroutines for the paid shop flow. One waits for a web shop window to go away, then refreshes
 * course info behind a connect dialog and, if the course changed while logged in, starts the shop
 * course-affect call, with isBusy set for the whole wait. The others restore the shop frame when
 * the detail window closes, or hand a product selection to its icon's click handler.
 */
using System.Collections;
using UnityEngine;

namespace PaidShop
{
    public partial class PaidShopManager : MonoBehaviour
    {
        private IEnumerator LaunchCourseAffectTask()
        {
            isBusy = true;
            PaidShopWebViewWindow webView = PaidShopWebViewWindow.LoginWebShop("");
            // The Unity bool conversion turns false once the window object is destroyed, so this
            // waits for it to close.
            while ((bool)webView)
            {
                yield return null;
            }
            CommonUtilBase.CreateConnectDialog();
            bool isCourseChanged = false;
            // In the editor the course update is skipped, so isCourseChanged stays false and no
            // course-affect call is made.
            if (!Application.isEditor)
            {
                yield return CommonUtilBase.StartCoroutine(MyPageCourseInfo.UpdateCourseInfo(delegate (bool obj)
                {
                    isCourseChanged = obj;
                }, GameSystem.inst));
                if (isCourseChanged && NetManager.inst.isLogin)
                {
                    yield return CommonApi.ShopCourseAffectStart(delegate (ServerApiResult obj)
                    {
                    });
                }
            }
            CommonUtilBase.DeleteConnectDialog();
            isBusy = false;
        }

        public IEnumerator CloseDetailTask()
        {
            window.frameArea.SetTitle(StringTable.GetStringTable(StringTable.TableData.ShopTitle));
            window.frameArea.SetBackButton(PaidShopFrameArea.ButtonType.Close);
            window.frameArea.SetGemEnable(show: true, AvabelSetting.Instance.GetDataOnPlatform().EnableGachaTicket);
            yield return detailWindow.CloseTask();
            detailWindow.ReleaseInfo(imageManager);
            window.interactable = true;
        }

        public IEnumerator OpenProductIcon(int? productId)
        {
            if (productId.HasValue)
            {
                PaidShopIconBase icon = window.GetProductIcon(productId.Value);
                // A missing icon, or a Cource or WebView icon, gets the full close that resets the
                // title, back button and gem display. Other icons only release the detail info and
                // re-enable the window before their click runs.
                if (!(bool)icon || icon.type == IconType.Cource || icon.type == IconType.WebView)
                {
                    yield return CloseDetailTask();
                }
                else
                {
                    detailWindow.ReleaseInfo(imageManager);
                    window.interactable = true;
                }
                if ((bool)icon)
                {
                    icon.onClick.Invoke(icon);
                }
            }
            else
            {
                // A null id leaves the detail window open and only updates its bounds.
                detailWindow.UpdateBounds();
            }
        }
    }
}
