/*
 * Fetches the facilities that can be rented and turns the server's parallel id and experience
 * arrays into Facility objects for the callback.
 */
using System;
using UnityEngine;

namespace GuildRoom
{
    public class CanRentalFacilityManager : ICanRentalFacilityManager
    {
        public Coroutine GetCanRentalFacility(Action<Facility[]> dst)
        {
            ConnectCounter.GetInstance().PlusCount();
            return CommonApi.GuildRoomFacilityEnableRental(
                (int[] ids, int[] exps) =>
                {
                    ConnectCounter.GetInstance().MinusCount();
                    // 戻り値として返すデータを作成する
                    Facility[] results = new Facility[ids.Length];
                    // ids and exps are paired by index, and the result length follows ids; the
                    // reverse loop still writes each index to its own slot, so the order matches
                    // ids.
                    for (int i = results.Length - 1; i >= 0; --i)
                    {
                        results[i] = new Facility
                        {
                            id = ids[i],
                            exp = exps[i],
                        };
                    }
                    dst(results);
                }
            );
        }
    }
}
