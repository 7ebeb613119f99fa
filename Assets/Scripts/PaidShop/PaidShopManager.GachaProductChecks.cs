/*
 * Refreshes the paid shop's gacha and product data from the server as coroutines, each reporting
 * success through a callback. GachaCheck reads the cached ShopData and refetches the gacha list
 * when the server revision differs or no list is cached. It then runs GachaSetUpdate one gacha at
 * a time for the price-switching gachas and the free gacha, combining their results with AND.
 * GachaSetUpdate and GetPrizeList write sale status and prize stock straight into the
 * GachaDetailInfo objects they receive, so callers see the changes on those shared objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



namespace PaidShop
{
    public partial class PaidShopManager : MonoBehaviour
    {
        private IEnumerator GachaCheck(Action<bool> callback)
        {
            shopData = null;
            // A null load falls back to an empty ShopData, so the revision checks below always
            // have an object to read.
            shopData = CommonUtilBase.LoadFromXml<ShopData>(PaidShopUtil.gachaInfoDatasCachePath);

            if (shopData == null)
            {
                shopData = new ShopData();
            }

            // This field is set here but not read in this method; it is true when the cached image
            // revision differs from the current imageRevision.
            imageRefresh = shopData.imageRevision != imageRevision;
            // A null gachaList forces a fetch even when the revisions match, because the FindAll
            // below needs a list.
            bool dataRefresh = webGachaRevision != shopData.dataRevision || shopData.gachaList == null;

            if (dataRefresh)
            {
                List<GachaDetailInfo> infos = null;
                bool get_res = false;
                yield return PaidShopUtil.GetGachaDetailList((List<GachaDetailInfo> arg1, bool arg2) =>
                {
                    infos = arg1;
                    get_res = arg2;
                }, string.Empty, string.Empty, 0, this);

                // On failure the cached gachaList stays unchanged, the set updates are skipped and
                // the caller gets false.
                if (infos == null || get_res == false)
                {
                    if (callback != null)
                    {
                        callback(false);
                    }
                    yield break;
                }

                shopData.gachaList = infos;
            }

            // Each yield waits for one GachaSetUpdate to finish before the next one starts. The
            // result stays true only if every query succeeds: for example, true, false, true gives
            // false, and all three queries still run.
            List<GachaDetailInfo> gachaList = shopData.gachaList.FindAll(info => info.switch_prices);
            bool result = true;
            for (int i = 0; i < gachaList.Count; i++)
            {
                yield return GachaSetUpdate((r) =>
                {
                    result &= r;
                }, gachaList[i]);
            }
            GachaDetailInfo gachaDetailInfo = shopData.gachaList.Find(info => info.category_id == GachaCategory.Free);
            if (gachaDetailInfo != null)
            {
                yield return GachaSetUpdate((res) =>
                        {
                            result &= res;
                        }, gachaDetailInfo);
                // This is built after the update, so it reflects the free_remaining value just
                // copied from the sale status when that query succeeded.
                freeGachaRemainData = new FreeGachaRemainData(gachaDetailInfo.free_remaining);
            }

            if (callback != null)
            {
                // The callback runs before UpdateByPurchaseEndDate, so it sees shopData as it was
                // before that purchase-end-date pass.
                callback(result);
            }
            shopData.UpdateByPurchaseEndDate(shopStartTime);
        }

        private IEnumerator ProductCheck(Action<bool> callback)
        {
            bool get_res = false;
            // If the reply succeeds with a null list, get_res is true and the callback gets true,
            // while productDatas keeps its previous value.
            yield return PaidShopUtil.GetProduct((arg1, arg2) =>
            {
                get_res = arg2;
                if (arg1 != null)
                {
                    if (get_res)
                    {
                        productDatas = arg1;
                    }
                }
            }, this);

            if (!get_res)
            {
                if (callback != null)
                {
                    callback(false);
                }
                yield break;
            }

            if (callback != null)
            {
                callback(true);
            }
        }
        private IEnumerator GetPrizeList(Action<int> callback, GachaDetailInfo info)
        {
            // The prize list is assigned whatever the result flag says, and the stock check below
            // runs only if the assigned list is non-null.
            yield return PaidShopUtil.GetGachaPrizeList((list, res) => { info.gacha_prize = list; }
            , info.gacha_id, 0, true, this
            );
            int closeCount = 0;
            if (info.gacha_prize != null)
            {
                // The sale status is fetched to mark acquired prizes only when the gacha reports
                // more prizes than the list holds.
                if (info.gacha_prize_count > info.gacha_prize.Length)
                {
                    yield return PaidShopUtil.GetGachaSaleStatus((arg1, arg2) =>
                    {
                        if (arg2)
                        {
                            if (info != null && info.gacha_id == arg1.gacha_id)
                            {
                                if (info.gacha_prize != null)
                                {
                                    for (int i = 0; i < info.gacha_prize.Length; i++)
                                    {
                                        if (arg1.gacha_prize != null)
                                        {
                                            for (int j = 0; j < arg1.gacha_prize.Length; j++)
                                            {
                                                // gacha_prize_stock is read at index j, so it must
                                                // run parallel to arg1.gacha_prize. Example: with
                                                // ids [10,11], stock [5,2] and acquired [11], prize
                                                // 10 gets stack 5, prize 11 gets stack 0, and
                                                // closeCount becomes 1.
                                                if (info.gacha_prize[i].prize_id == arg1.gacha_prize[j])
                                                {
                                                    if (arg1.acquired_gacha_prize != null)
                                                    {
                                                        // Each acquired id is compared in turn until one
                                                        // matches, which sets stack to zero and ends the
                                                        // search. Otherwise stack holds the stock value. If the
                                                        // list is empty, stack is never touched.
                                                        for (int k = 0; k < arg1.acquired_gacha_prize.Length; k++)
                                                        {
                                                            if (info.gacha_prize[i].prize_id == arg1.acquired_gacha_prize[k])
                                                            {
                                                                closeCount++;
                                                                info.gacha_prize[i].stack = 0;
                                                                break;
                                                            }
                                                            else
                                                            {
                                                                info.gacha_prize[i].stack = arg1.gacha_prize_stock[j];
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }, info.gacha_id, this);
                }
            }
            if (callback != null)
            {
                // Reports how many prizes were found acquired, which is zero when no stock check
                // ran.
                callback(closeCount);
            }
        }

        private IEnumerator GachaSetUpdate(Action<bool> callback, GachaDetailInfo info)
        {
            bool result = false;
            yield return PaidShopUtil.GetGachaSaleStatus((arg1, arg2) =>
            {
                result = arg2;
                if (arg2)
                {
                    // A reply for a different gacha id changes nothing, yet the callback still
                    // reports the success flag.
                    if (arg1.gacha_id == info.gacha_id)
                    {
                        info.gacha_set = arg1.gacha_set;
                        info.free_remaining = arg1.free_remaining;
                    }
                }
            }, info.gacha_id, this);

            if (callback != null)
            {
                callback(result);
            }
        }
    }
}
