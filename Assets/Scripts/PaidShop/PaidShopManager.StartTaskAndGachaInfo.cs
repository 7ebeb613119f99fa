using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UGUI;

namespace PaidShop
{
    public partial class PaidShopManager : MonoBehaviour
    {
        private IEnumerator SpinGameGachaTask(GachaSpinData spinData)
        {
            var id = spinData.info.dId;
            var spinNum = spinData.set.stack;
            spinData.dstResult = CommonUtilBase.ActivityStart<QRKService, NDGWebResData<string>>(URLSetting.PaidShop.GetFormat(URLSetting.URLIndex.PaidShop_Act), PaidShopUtil.GetGachaHttpParam(id, spinNum, GachaDirection.GachaType.UseGemSpin));

            FmodManager.PlayEffectSE(PaidShopFrameConstants.FetchSpinResultSEPath);

            yield return CommonUtilBase.ActivityEnd(spinData.dstResult);
        }

        private IEnumerator BuyItemTask(ProductData data, int num)
        {
            var param = new NetManager.GetParam();
            param.Add(NDGConstants.DOMAIN_PID, NetManager.inst.playerId.ToString());
            param.Add(PaidShopUtil.paramProductId, data.product_id.ToString());
            param.Add(PaidShopUtil.paramCount, num.ToString());

            NDGWebResData<string> purchaseResult = null;
            var purchaseUrl = URLSetting.PaidShop.GetFormat(URLSetting.URLIndex.PaidShop_Purchase);
            yield return CommonUtilBase.ActivityStart<QRKService, NDGWebResData<string>>(purchaseUrl, param, o => purchaseResult = o);

            switch ((PaidShopUtil.PurchaseResult)purchaseResult.sRes.res)
            {
                case PaidShopUtil.PurchaseResult.NoEnoughGem:
                    ConfirmDialog confirmDialog = ConfirmDialog.Create(StringTable.GetStringTable(StringTable.TableData.GachaLimitDialog_0), StringTable.GetStringTable(StringTable.TableData.GachaLimitDialog_1));
                    confirmDialog.ConfirmAction = () =>
                    {
                        StartCoroutine(AddGemTask());
                    };
                    window.frameArea.ButtonControl(true);
                    break;
                default:
                    window.detailWindow.OnPurchaseFinish((PaidShopUtil.PurchaseResult)purchaseResult.sRes.res, GemData.CreateDummyData(purchaseResult.data));

                    //効果音再生
                    FmodManager.PlayEffectSE(PaidShopFrameConstants.FetchSpinResultSEPath);

                    //ここで要求したら大丈夫そう
#if UNITY_IPHONE
                    MigrationManager.SendReqUserInfoMq(ReqPlayerDbInfo.migrationPurchaseProcessTarget);
#elif UNITY_ANDROID
                    FetchPlayerDBData.Request();
#endif
                    break;
            }

            yield break;
        }

        private IEnumerator HelpTask()
        {
            var helpWindow = FreeWordHelpWindow.Create(StringTable.GetStringTable(StringTable.TableData.Help_Shop_Title), StringTable.GetStringTable(StringTable.TableData.Help_Shop_Text));
            yield break;
        }

        private IEnumerator InitFailCloseTask(InitResult reason)
        {
            Debug.Log("is on fail callback :" + reason);

            if (window == null)
            {
                StartCoroutine(CloseTask());
                yield break;
            }

            window.SetCallback(() =>
            {
                StartCoroutine(CloseTask());
            });
            yield break;
        }

        private void Close()
        {
            //無料ガチャが残っていなければアイコン削除
            if (freeGachaRemainData != null && !freeGachaRemainData.isRemaining)
            {
                MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.FreeGacha);
            }

            //キャッシュ保存
            if (shopData != null && shopData.gachaList != null)
            {
                shopData.dataRevision = webGachaRevision;
                shopData.imageRevision = imageRevision;
                CommonUtilBase.SaveToXml(PaidShopUtil.gachaInfoDatasCachePath, shopData);
            }

            UnregistEvent();

            if (window != null)
            {
                Destroy(window.gameObject);
                window = null;
            }
            if (direction != null)
            {
                Destroy(direction.gameObject);
                direction = null;
            }
            if (loadingGauge != null)
            {
                Destroy(loadingGauge.gameObject);
                loadingGauge = null;
            }

            if (NetManager.inst.isLogin)
            {
                UIManager.MainUIVisible = true;
                SceneManager.invalidGamePlay = false;
            }

            if (resultAction != null)
            {
                resultAction(GameConstants.WindowResult.SpinErrorClose);
            }

            GameSystem.UnloadUnusedAsset();
            UIUtil.enableNGUI = true;

            Destroy(gameObject);
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// ガチャ情報を初期化する
        /// </summary>
        /// <returns></returns>
        public IEnumerator InitGachaInfo(System.Action<bool> dst)
        {
            var dstData = PaidShopUtil.GetGachaInfoDatas();
            if (dstData != null)
            {
                shopData = dstData;
                if (dst != null) dst(true);
                yield break;
            }
            //リソースデータタイムを取得
            yield return CommonUtil.RunFunc<PaidShopDataRevisionRequest.Param, PaidShopDataRevisionRequest.Result>(param => param.dst = o => webGachaRevision = o, "ShopManager");
            TextAsset cacheDataText = null;
            //保存されているキャッシュデータの取り出し
            try
            {
                cacheDataText = AssetData.LoadGroup<TextAsset>(PaidShopUtil.gachaInfoDatasCachePath);
            }
            catch (System.Exception e)
            {
                Debug.LogError("properties load json file error : " + e.Message);
            }
            if (cacheDataText != null)
            {
                shopData = CommonUtil.FromXmlString<ShopData>(cacheDataText.text);
            }
            //保存データがある場合中身確認
            if (shopData != null)
            {
                //前回取得した情報とリソースデータが違う場合
                if (webGachaRevision != shopData.dataRevision)
                {
                    yield return null;
                    //サーバーから情報取得
                    yield return CommonUtilBase.ActivityStart<PaidShopDataRequest, ShopResData>(new PaidShopDataRequest.Param("shopInfo", CommonUtil.ExcuteFunc<ShopData>(param => param.imageRevision = imageRevision)));
                }
                else
                {
                    //変更がない場合はここでチェックだけ
                    List<GachaDetailInfo> dstGachaData = new List<GachaDetailInfo>();
                    if (shopData != null && shopData.gachaList != null)
                    {
                        foreach (var gachaData in shopData.gachaList)
                        {
                            //1枚絵以外を除く
                            if (gachaData.GetGachaType() != GachaDirection.GachaType.PackGacha)
                            {
                                dstGachaData.Add(gachaData);
                                continue;
                            }
                            //期間外のデータの除外
                            if (gachaData.packGachaData.start > CommonUtilBase.ServerNowTime || CommonUtilBase.ServerNowTime > gachaData.packGachaData.end)
                            {
                                continue;
                            }
                            dstGachaData.Add(gachaData);
                        }
                    }
                    shopData.gachaList = dstGachaData;

                    CommonUtil.UpdateServerClock();
                }
            }
            else
            {
                yield return CommonUtilBase.ActivityStart<PaidShopDataRequest, ShopResData>(new PaidShopDataRequest.Param("shopInfo", CommonUtil.ExcuteFunc<ShopData>(param => param.imageRevision = imageRevision)));
            }

            //初期化処理
            if (shopData == null || shopData.gachaList == null)
            {
                if (dst != null) dst(false);
                yield break;
            }
            dst(true);
        }

        public IEnumerator InitItemInfo(System.Action<bool> dst)
        {
            NDGWebResData<ProductData[]> resData = null;
            //成功時にトップに行かせるのを回避する
            yield return CommonUtilBase.ActivityStart<ProductHttpRequest, ProductData[]>(UnityURLSetting.GetInstance().TmpURLSetting.GachaItemCategoryAll, o => resData = o);
            if (resData != null)
            {
                productDatas = resData.data != null ? new List<ProductData>(resData.data) : null;
            }
            if (productDatas != null)
            {
                dst(true);
            }
            else
            {
                dst(false);
            }
            yield break;
        }

        private IEnumerator BoxGachaInfoUpdate(System.Action<int> dst, GachaDetailInfo info)
        {
            ShopResData resData = null;
            if (info == null)
            {
                yield return CommonUtilBase.ActivityStart<BoxGachaRequest, ShopResData>(new BoxGachaRequest.Param(null, o => resData = o));
                if (resData != null && shopData.gachaList != null)
                {
                    GameSystem.DebugLog("aaa");
                    foreach (var tmp in shopData.gachaList)
                    {
                        if (tmp.GetGachaType() != GachaDirection.GachaType.BoxGacha)
                        {
                            continue;
                        }
                        var boxGacha = resData.gachaList[tmp.dId];
                        if (boxGacha != null)
                        {
                            tmp.boxGachaData = boxGacha;

                            foreach (var tmpInfo in ((ShopData.BoxGachaData)tmp.boxGachaData).data)
                            {
                                if (tmpInfo.count == tmpInfo.max)
                                {
                                    dst(tmp.dId);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                //個別のアップデート
                yield return CommonUtilBase.ActivityStart<BoxGachaRequest, ShopResData>(new BoxGachaRequest.Param(info, o => resData = o));
                if (resData != null)
                {
                    if (shopData.gachaList != null)
                    {
                        foreach (var tmp in shopData.gachaList)
                        {
                            if (tmp.GetGachaType() != GachaDirection.GachaType.BoxGacha)
                            {
                                continue;
                            }
                            var boxGacha = resData.gachaList[info.dId];
                            if (boxGacha != null && tmp.dId == info.dId)
                            {
                                tmp.boxGachaData = boxGacha;
                            }
                        }
                    }
                }
                dst(info.dId);
            }
        }

        /// <summary>
        /// 地域限定の表示切替を行うための処理
        /// </summary>
        /// <returns></returns>
        private IEnumerator UpdateTimeLimitResource(System.Action<bool> dst)
        {
            NetManager.GetParam param = new NetManager.GetParam();
            param.Add(PaidShopUtil.globalTimeLimitRegionAreaIdKey, ((int)GlobalValueManager.mapAreaId).ToString());
            shopData.timeLimitData = null;
            NDGWebResData<ShopResData.TimeLimitInfo> resData = null;
            yield return CommonUtilBase.ActivityStart<ShopTimeLimitRequest, ShopResData.TimeLimitInfo>(param, o => resData = o);
            if (resData != null)
            {
                //基本的に差し替え用のデータは無い
                if (resData.data.isOpen)
                {
                    //全ての中から一覧取得
                    foreach (var tmp in shopData.gachaList)
                    {
                        if (tmp.dId == resData.data.dId)
                        {
                            ShopResData.TimeLimitInfo info = resData.data;
                            info.gachaDetailInfo = tmp;
                            //参照として持っていれば場合分けいらない
                            info.inGamePlay = shopData.gachaList;
                            shopData.timeLimitData = info;
                            break;
                        }
                    }
                }
            }

            if (dst != null) dst(true);
        }

        IEnumerator Start()
        {
            yield return StartTask();
        }

        /// <summary>ここに処理を順に追加し終端に失敗時挙動処理を入れる</summary>
        /// <returns>Start()</returns>
        private IEnumerator StartTask()
        {
            loadingGauge = LoadingWindow.Create();
            loadingGauge.SetACShopLoadMode();
            window = PaidShopWindow.Create();

            List<System.Func<System.Action<InitResult>, IEnumerator>> task = new List<System.Func<System.Action<InitResult>, IEnumerator>>();

            task.Add(StartTask_CreateDirectory);
            task.Add(StartTask_GetAuthedInfo);
            task.Add(StartTask_GetGemInfo);

            // 有効性の確認
            task.Add(StartTask_GetGachaRevision);
            task.Add(StartTask_GetGachaInfo);
            task.Add(StartTask_DeleteImage);

            task.Add(StartTask_WaitResourceLoad);
            task.Add(StartTask_GetWebState);

            task.Add(StartTask_Accounting);

            // 前処理の実行
            for (int i = 0; i < task.Count; i++)
            {
                loadingGauge.SetProgress((float)i / (float)task.Count);

                InitResult res = InitResult.Fail;
                yield return task[i].Invoke(result => res = result);

                if (res == InitResult.Okay)
                {
                    continue;
                }

                UIUtil.enableNGUI = false;
                StartCoroutine(InitFailCloseTask(res));
                yield break;
            }

            loadingGauge.SetProgress(1.0f);
            yield return null;

            Destroy(loadingGauge.gameObject);
            UIUtil.enableNGUI = false;

            window.frameArea.SetTitle(StringTable.GetStringTable(StringTable.TableData.Territory_52));
            window.frameArea.SetBackButton(PaidShopFrameArea.ButtonType.Close);
            window.frameArea.SetGemEnable(true, AvabelSetting.Instance.GetDataOnPlatform().EnableGachaTicket);

            //この状態でウィンドウに値をセットしていく
            window.frameArea.SetGem(gemData.gem, gemData.ticket);
            window.frameArea.SetLoadingState(imageManager.isLoading);
            window.SetInfo(imageManager, shopData.gachaList, productDatas, inGameGachaList, freeGachaRemainData);
            detailWindow = PaidShopDetailWindow.Create(window.detailArea.transform, previewPack);
            detailWindow.isManagerBusy = () => { return isBusy; };
            detailWindow.gameObject.SetActive(false);

            if (defaultProductId.HasValue)
            {
                window.SelectProduct(defaultProductId.Value);
            }

            //見た目のアクティブ化を図る
            window.SwitchPage(defaultCategory, true);

            direction = GachaDirection.GachaDirection.Create(gemData, previewPack, new CanvasGroup[] { window.CanvasGroup() });
            direction.isManagerBusy = () => { return isBusy; };
            StartCoroutine(direction.StartPreloadResource());

            yield return null;

            RegistEvent();
        }

        private IEnumerator StartTask_CreateDirectory(System.Action<InitResult> resultAction)
        {
            InitResult res = InitResult.Fail_CreateDirectory;

            try
            {
                string filePath = Path.GetDirectoryName(PaidShopUtil.gachaInfoDatasCachePath);
                if (!File.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }
                res = InitResult.Okay;
            }
            catch
            {
                res = InitResult.Fail_CreateDirectory;
            }

            resultAction(res);

            yield break;
        }
    }
}
