/*
 * Coroutines on PaidShopManager refresh time-limited gem resources, confirm and run a web-shop gem
 * purchase, and re-read the coin balance. There is also a base class for shop pages that build
 * their icons lazily and load or release icon resources, and a holder for a pickup grid cell's
 * scene references. AddGemTask waits for the web shop window to be destroyed, then calls
 * UpdateCoinInfo, which writes gemData and pushes the new counts to direction and window. isBusy
 * stays true while the dialog, the web shop or the balance request is pending. A page needs
 * SetInfo before its first ActivePage, because CreatePage receives the stored values.
 */
using System.Collections;
using System.Collections.Generic;
using UGUI;
using UnityEngine;
using UnityEngine.UI;

namespace PaidShop
{
    public partial class PaidShopManager : MonoBehaviour
    {
        /// <summary>
        /// Okay is declared first, so it is 0, and NONE is set equal to it; the two compare equal.
        /// </summary>
        public enum InitResult
        {
            Okay,
            Maintenance,

            /// <summary> 不明なエラー </summary>
            Fail,

            /// <summary> ディレクトリの作成に失敗 </summary>
            Fail_CreateDirectory,

            /// <summary> メンテナンス情報の取得に失敗 </summary>
            Fail_GetMaintenance,

            /// <summary> 石所持数の取得に失敗 </summary>
            Fail_GetGem,

            /// <summary> ガチャバージョンの取得に失敗 </summary>
            Fail_GetGachaVersion,

            /// <summary> 最終更新時間の取得に失敗 </summary>
            Fail_GetImageVersion,

            /// <summary> ガチャデータの取得に失敗 </summary>
            Fail_GetGachaInfo,

            /// <summary> 商品情報の取得に失敗 </summary>
            Fail_GetProductInfo,

            /// <summary> キャッシュ消去に失敗 </summary>
            Fail_DeleteCache,

            /// <summary> 課金サービスとの接続に失敗 </summary>
            Fail_InitBilling,
            /// <summary>
            /// These values come after Fail_InitBilling in declaration order, so their numbers
            /// follow the failure codes.
            /// </summary>
            CONTINUE, BACK_TO_PUBLIC, BACK_TO_TITLE, CLOSE_APP, INTERNAL_ERROR,
            /// <summary> The start tasks report their success as NONE </summary>
            NONE = Okay,
        }

        /// <summary>
        /// Reports true without any request when timeLimitResourceList is null, and false only when
        /// no response arrives. Each returned packet replaces the packet of the first local entry
        /// with the same masterId. Returned packets with no local match are skipped, and local
        /// entries missing from the response keep their old packet.
        /// </summary>
        private IEnumerator GetTimeLimitResourceList(System.Action<bool> dst)
        {
            if (timeLimitResourceList == null)
            {
                dst?.Invoke(true);
                yield break;
            }

            TimeLimitResourceListResponsePacket response = null;
            // response stays null unless the callback hands over a packet, which is treated as
            // failure below.
            yield return CommonApi.TimeLimitResourceListGetStart(res => response = res, TimeLimitResourceElement.ResourceType.Gem);

            if (response == null)
            {
                dst?.Invoke(false);
                yield break;
            }

            for (int a = 0; a < response.m_resourceArray.Length; a++)
            {
                var packet = response.m_resourceArray[a];
                var data = timeLimitResourceList.Find((check) => (check.packet.masterId == packet.masterId));
                if (data == null)
                {
                    continue;
                }

                data.packet = packet;
            }

            dst?.Invoke(true);
        }

        private IEnumerator ConfirmAddGemTask()
        {
            isBusy = true;

            bool addGemRes = false;
            var dialog = UGUI.YesNoDialog.Create(
                (a) => addGemRes = a,
                StringTable.GetStringTable(StringTable.TableData.TIMELIMIT_PURCHASE_RECOVERY_TABLE_NO_TEXT011),
                StringTable.GetStringTable(StringTable.TableData.TIMELIMIT_PURCHASE_RECOVERY_TABLE_NO_TEXT012),
                DialogBase.BackgroundType.Type_1);

            // A Unity object converts to false once destroyed, so this waits until the dialog is
            // closed.
            yield return new WaitWhile(() => dialog);

            isBusy = false;
            // Only a yes answer continues; AddGemTask sets isBusy again itself.
            if (addGemRes == false)
            {
                yield break;
            }

            yield return AddGemTask();
        }

        private IEnumerator AddGemTask()
        {
            isBusy = true;

            PaidShopWebViewWindow webViewShopWindow = PaidShopWebViewWindow.LoginWebShop(Module.gwp<string>(4195251367u));
            // Same destroyed-object check: the balance is re-read only after the web shop window
            // is gone.
            yield return new WaitWhile(() => webViewShopWindow);

            bool getCoinOk = false;
            // The connect dialog covers only the balance request and is removed before the result
            // is checked.
            CommonUtilBase.CreateConnectDialog();
            yield return UpdateCoinInfo((_gem, _ticket, _res) => getCoinOk = _res);
            CommonUtilBase.DeleteConnectDialog();
            isBusy = false;

            if (getCoinOk == false)
            {
                // Started as a separate coroutine and not awaited, so AddGemTask ends right away.
                StartCoroutine(InitFailCloseTask(InitResult.Fail_GetGem));
            }
        }

        /// <summary>
        /// dst receives gem, ticket and the success flag. The free gem count is stored but passed
        /// neither to dst nor to SetGem.
        /// </summary>
        private IEnumerator UpdateCoinInfo(System.Action<int, int, bool> dst)
        {
            yield return PaidShopUtil.GetCoinInfo((coin, free, point, res) =>
            {
                // If the manager was destroyed during the request, gemData is left as it was, but
                // dst is still called with the old values.
                if (this)
                {
                    gemData.gem = coin;
                    gemData.freeGem = free;
                    gemData.ticket = point;
                }

                dst?.Invoke(gemData.gem, gemData.ticket, res);
            }, this);

            // direction and window are refreshed even when the request failed, using whatever
            // gemData holds.
            if (direction)
            {
                direction.UpdateGem();
            }

            if (window)
            {
                window.frameArea.SetGem(gemData.gem, gemData.ticket);
            }
        }
    }

    public abstract class PaidShopPageBase : MonoBehaviour
    {
        private UGUI.ButtonControlBase<PaidShopIconBase>.ClickEvent _onClickIcon = new UGUI.ButtonControlBase<PaidShopIconBase>.ClickEvent();

        public virtual List<PaidShopIconBase> iconCells { get; protected set; }
        public virtual UGUI.ButtonControlBase<PaidShopIconBase>.ClickEvent onClickIcon => _onClickIcon;
        private PaidShopImageManager manager { get; set; }
        private List<GachaDetailInfo> gachaList { get; set; }
        private List<ProductData> productList { get; set; }
        private FreeGachaRemainData freeData { get; set; }

        private bool isCreated { get; set; }
        public virtual bool scrollEnable { get; set; }

        /// <summary>
        /// iconCells is created only here, so an override that skips base.Awake leaves the icon
        /// loops below with a null list.
        /// </summary>
        protected virtual void Awake()
        {
            iconCells = new List<PaidShopIconBase>();
        }

        /// <summary>
        /// CreatePage runs only on the first call. A later SetInfo does not rebuild the page. Every
        /// call asks each icon to request its resources from the stored manager.
        /// </summary>
        public void ActivePage()
        {
            int a;
            PaidShopIconBase icon;
            if (isCreated == false)
            {
                CreatePage(manager, gachaList, productList, freeData);
                isCreated = true;
            }

            for (a = 0; a < iconCells.Count; a++)
            {
                icon = iconCells[a];
                icon.RequestResource(manager);
            }
        }

        /// <summary>
        /// Releases through the same manager but keeps isCreated, so the icons survive for the next
        /// ActivePage.
        /// </summary>
        public void InactivePage()
        {
            int a;
            PaidShopIconBase icon;
            for (a = 0; a < iconCells.Count; a++)
            {
                icon = iconCells[a];
                icon.ReleaseResource(manager);
            }
        }

        /// <summary>
        /// Empty by default; derived pages fill iconCells here.
        /// </summary>
        protected virtual void CreatePage(PaidShopImageManager manager, List<GachaDetailInfo> gachaList, List<ProductData> productList, FreeGachaRemainData freeData)
        {
        }

        public virtual void SetInfo(PaidShopImageManager manager, List<GachaDetailInfo> gachaList, List<ProductData> productList, FreeGachaRemainData freeData)
        {
            this.manager = manager;
            this.gachaList = gachaList;
            this.productList = productList;
            this.freeData = freeData;
        }

        public void UpdatePrice()
        {
            for (int a = 0; a < iconCells.Count; a++)
            {
                iconCells[a].UpdatePrice();
            }
        }
    }

    /// <summary>
    /// Exposes inspector-assigned references read-only; they stay null until set in the scene.
    /// </summary>
    public class PaidShopPickupGridCell : MonoBehaviour
    {
        [SerializeField]
        private GameObject _gridRoot = default;

        [SerializeField]
        private Text _titleText = default;

        [SerializeField]
        private Text _descriptionText = default;

        public GameObject gridRoot => _gridRoot;
        public Text titleText => _titleText;
        public Text descriptionText => _descriptionText;
    }
}
