/*
 * Runs the shop's start-up checks and data loads as separate coroutine steps; each yields on an
 * asynchronous request, writes what comes back into fields of the manager shared with other steps,
 * and then hands one InitResult to resultAction before ending. The maintenance, revision, gem and
 * gacha steps stop at the first failing request and report a step-specific failure. The shop-info
 * step fills the start time, preview player data and the in-game gacha and time-limited resource
 * lists, and reports Okay whatever its requests return.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace PaidShop {

    public partial class PaidShopManager : MonoBehaviour
    {
        //------------------------------------------------------------------ 
        //  Public Function
        //------------------------------------------------------------------ 
        public IEnumerator InitState_CheckMaintenance(Action<InitResult> resultAction)
        {
            //status check
            string error = null;
            // Starts as true so that if the callback exits early because the manager was
            // destroyed, the step reports Maintenance rather than Okay.
            bool isMaintenance = true;
            yield return PaidShopUtil.GetIsACShopMaintenance((isMainte, errorMsg) =>
            {
                // Unity's overloaded bool is false once this MonoBehaviour is destroyed, so the
                // callback does nothing in that case.
                if (!this)
                {
                    return;
                }

                error = errorMsg;
                isMaintenance = isMainte;
            }, this);

            // The error is checked first, so a failed query reports Fail_GetMaintenance whatever
            // the maintenance flag holds.
            if (error != null)
            {
                resultAction(InitResult.Fail_GetMaintenance);
                yield break;
            }

            if (isMaintenance)
            {
                resultAction(InitResult.Maintenance);
                yield break;
            }

            resultAction(InitResult.Okay);
        }

        public IEnumerator InitState_GetRevision(Action<InitResult> resultAction)
        {
            // Revision
            bool isSuccess = false;
            yield return PaidShopUtil.GetShopRevision((rev, success) =>
            {
                webGachaRevision = rev;
                isSuccess = success;
            });

            if (!isSuccess)
            {
                resultAction(InitResult.Fail_GetGachaVersion);
                yield break;
            }

            // Reset so the image revision result is judged only by its own callback, not by the
            // earlier success.
            isSuccess = false;
            yield return PaidShopUtil.GetShopImageRevision((rev, success) =>
            {
                imageRevision = rev;
                isSuccess = success;
            });

            if (!isSuccess)
            {
                resultAction(InitResult.Fail_GetImageVersion);
                yield break;
            }

            resultAction(InitResult.Okay);
        }

        public IEnumerator InitState_GetGem(Action<InitResult> resultAction)
        {
            bool result = false;
            // The gem data is replaced with a fresh object before the update; the callback's gem
            // and ticket values are ignored and only its success flag is used.
            gemData = new GemData();
            yield return UpdateCoinInfo((gem, ticket, res) =>
            {
                result = res;
            });

            if (!result)
            {
                resultAction(InitResult.Fail_GetGem);
                yield break;
            }

            resultAction(InitResult.Okay);
        }

        public IEnumerator InitState_GetShopInfo(Action<InitResult> resultAction)
        {
            // The local clock is kept if the server time callback does not assign a value.
            shopStartTime = DateTime.Now;

            // Auth is started only when not already logged in, and EndAuth below is called only
            // for an auth this step began.
            bool needAuth = !NetManager.inst.isAuthLogin;
            if (needAuth)
            {
                yield return NetManager.inst.StartAuth();
            }

            //get a server time
            yield return CommonApi.GetServerTimeOnLocale(t =>
            {
                if (!this)
                {
                    return;
                }

                shopStartTime = t;
            });

            //mypagechara
            yield return CommonApi.GetMyCharaDetailList(dst =>
            {
                if (!this)
                {
                    return;
                }

                previewPack.playerInfo = dst;
            });

            // On an old-version server neither list is rebuilt, so both keep whatever they held
            // before.
            if (!GameSystemBase.isOldVerServer)
            {
                //全てのガチャは
                //インゲームで取得する
                inGameGachaList = new List<GachaDetailInfo>();

                // タイムリソースのリストをパックにして保存しておく
                timeLimitResourceList = new List<TimeLimitResourcePack>();
                TimeLimitResourceListResponsePacket response = null;
                yield return CommonApi.TimeLimitResourceListGetStart((res) =>
                {
                    response = res;
                } , TimeLimitResourceElement.ResourceType.GACHA);

                // A null response leaves both new lists empty, and the step still reports Okay.
                if (response != null)
                {
                    GameGachasData gameGachasData = GlobalResources.GLOBAL_RESOURCES.gameGachasData;

                    PaidShopGameGachaData paidShopGameGachaData = GlobalResources.GLOBAL_RESOURCES.paidShopGameGachaData;

                    TimeLimitResourceData timeLimitResourceData = GlobalResources.GLOBAL_RESOURCES.timeLimitResourceData;

                    for (int i = 0; i < response.m_resourceArray.Length; i++)
                    {
                        TimeLimitResourceListResponsePacket.ResourceData data = response.m_resourceArray[i];
                        TimeLimitResourceElement resourceMaster = timeLimitResourceData.find(data.masterId);
                        // Resources whose masterId is not in the master data are skipped and add
                        // neither a pack nor gachas.
                        if (resourceMaster == null) continue;

                        TimeLimitResourcePack timeLimitResourcePack = new TimeLimitResourcePack(resourceMaster, data);
                        timeLimitResourceList.Add(timeLimitResourcePack);

                        // One resource can map to several gachas; only those with a paid-shop
                        // entry become a GachaDetailInfo, so a resource linked to three gachas,
                        // one without an entry, adds two.
                        List<GameGachasElement> gachaMasterList = gameGachasData.FindFromTimeLimitResourceId(data.masterId);
                        for (int j = 0; j < gachaMasterList.Count; j++)
                        {
                            PaidShopGameGachaElement paidShopGameGacha = paidShopGameGachaData.find(gachaMasterList[j].id);
                            if (paidShopGameGacha == null) continue;

                            GachaDetailInfo info = new GachaDetailInfo();
                            info.SetData(new PaidShopGameGachaElementPack(paidShopGameGacha , gachaMasterList[j]));
                            inGameGachaList.Add(info);
                        }
                    }
                }
            }

            if (needAuth)
            {
                NetManager.inst.EndAuth();
            }

            resultAction(InitResult.Okay);
        }

        public IEnumerator InitState_InitGacha(Action<InitResult> resultAction)
        {

            bool res = false;

            yield return InitGachaInfo(delegate(bool arg1)
            {
                res = arg1;
            });

            if (!res)
            {
                resultAction(InitResult.Fail_GetGachaInfo);
                yield break;
            }

            // The same flag is reused; item info is loaded only after gacha info succeeded.
            yield return InitItemInfo(delegate(bool arg1) { res = arg1; });
            if (!res)
            {
                resultAction(InitResult.Fail_GetProductInfo);
                yield break;
            }

            resultAction(InitResult.Okay);
        }
    }
}
