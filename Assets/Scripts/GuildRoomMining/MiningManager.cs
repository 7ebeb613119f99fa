/*
 * Wraps a HarvestManager for mining: the shared select frame, choices, request item and amount
 * pass straight through to it, and mining, take-all and discard-all calls forward to it. It adds a
 * guild-room expansion material step. That step reads how much stone and wood the guild holds,
 * refreshes the housing status for each cap, then takes or discards the matching mining choices
 * one material at a time. It records each take and each discard in lists that UpdateAcceptItems
 * clears. The request item and amount live on the wrapped manager, so only one take or discard
 * sequence should run at a time.
 */
using GuildRoom;
using GuildRoomField;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GuildRoomMining
{
    /// <summary>
    /// 収穫マネージャ。
    /// </summary>
    public class MiningManager : IHarvestManager, IMiningManager
    {
        /// <summary>
        /// 選択枠マネージャ。
        /// </summary>
        public ISelectFrameManager select_frame_manager { get { return m_harvest_manager.select_frame_manager; } set { m_harvest_manager.select_frame_manager = value; } }

        /// <summary>
        /// 選択肢一覧。
        /// </summary>
        public CatalogItemInfo[] accept_items { get { return m_harvest_manager.accept_items; }}

        /// <summary>
        /// 収穫商品。
        /// </summary>
        public CatalogItemInfo accept_request_item { get { return m_harvest_manager.accept_request_item; } set { m_harvest_manager.accept_request_item = value; } }

        /// <summary>
        /// 収穫アイテム数。
        /// </summary>
        public int accept_request_amount { get { return m_harvest_manager.accept_request_amount; } set { m_harvest_manager.accept_request_amount = value; } }

        /// <summary>
        /// 採掘物を更新。
        /// </summary>
        public Coroutine UpdateAcceptItems(System.Action<ServerApiResult> dst)
        {
            // Empties both result lists before the choices reload, so they only describe material
            // runs since the last refresh; nothing else clears them.
            m_success_guild_room_materials.Clear();
            m_failure_guild_room_materials.Clear();
            return m_harvest_manager.UpdateAcceptItems(dst);
        }

        /// <summary>
        /// 採掘する。
        /// </summary>
        public Coroutine Accept(System.Action<ServerApiResult> dst, bool to_garage)
        {
            // to_garage is passed through unchanged; the material step always passes true here.
            return m_harvest_manager.Accept(dst, to_garage);
        }

        /// <summary>
        /// 全て採掘する。
        /// </summary>
        public Coroutine AcceptAll(System.Action<CatalogItemInfo[], CatalogItemInfo[]> dst)
        {
            return m_harvest_manager.AcceptAll(dst);
        }

        /// <summary>
        /// 全て破棄する。
        /// </summary>
        public Coroutine AllDestroy(System.Action dst)
        {
            return m_harvest_manager.AllDestroy(dst);
        }

        /// <summary>
        /// ギルド農場拡張素材を取得する。
        /// </summary>
        public Coroutine AcceptGuildRoomMaterial(System.Action dst)
        {
            // Runs on the wrapped manager's MonoBehaviour, so the returned Coroutine can be
            // yielded by a caller and stops if that behaviour is disabled or destroyed.
            return m_harvest_manager.behaviour.StartCoroutine(AcceptGuildRoomMaterialTask(dst));
        }

        /// <summary>
        /// ギルド農場拡張素材を取得する。
        /// </summary>
        public IEnumerator AcceptGuildRoomMaterialTask(System.Action dst)
        {
            // Both counts stay 0 when the server list has no entry for an ID, so the full cap is
            // then treated as still needed.
            int stone_amount = 0;
            int wood_amount = 0;

            // ギルド農場拡張素材の個数を取得する
            yield return CommonApi.GuildRoomMaterialInfoGet((GuildRoomMaterialInfo[] infos) =>
            {
                // Only the first entry with a matching ID is used; further duplicates are ignored.
                int index = System.Array.FindIndex(infos, 0, info =>
                {
                    return info.item_id == m_stone_id;
                });

                if (index >= 0)
                {
                    stone_amount = infos[index].item_count;
                }

                index = System.Array.FindIndex(infos, 0, info =>
                {
                    return info.item_id == m_wood_id;
                });

                if (index >= 0)
                {
                    wood_amount = infos[index].item_count;
                }
            });

            // The connect counter is raised only around the status refresh and lowered once it
            // finishes. The status (its stone_max and wood_max) is read before both materials are
            // handled: a new status manager holds none.
            ConnectCounter.GetInstance().PlusCount();
            // The empty callback means only the refreshed status object is used, read right after
            // this yield.
            yield return m_housing_status_manager.UpdateHousingStatus(() => { });
            ConnectCounter.GetInstance().MinusCount();

            // 拡張素材を採取する
            yield return m_harvest_manager.behaviour.StartCoroutine(AcceptGuildRoomMaterialTask(m_stone_id, stone_amount, m_housing_status_manager.status.stone_max));
            yield return m_harvest_manager.behaviour.StartCoroutine(AcceptGuildRoomMaterialTask(m_wood_id, wood_amount, m_housing_status_manager.status.wood_max));

            // Called once both chains end, whatever their outcomes; callers learn the results only
            // through the success and failure lists.
            dst();

            yield break;
        }

        /// <summary>
        /// ギルド農場拡張素材を取得する。
        /// </summary>
        /// <param name="item_no">アイテムID。</param>
        /// <param name="now_amount">現在の取得個数。</param>
        /// <param name="max_amount">最大の取得個数。</param>
        public IEnumerator AcceptGuildRoomMaterialTask(int item_no, int now_amount, int max_amount)
        {
            // 選択肢情報
            CatalogItemInfo[] items = m_harvest_manager.accept_items;

            // 拡張素材の取得に必要な個数内で足りる物を選択する
            int index = System.Array.FindIndex(items, 0, item =>
            {
                return item.item_no == item_no;
            });

            // No choice for this ID ends the chain without touching either list.
            if (index < 0)
            {
                yield break;
            }

            ServerApiResult result;

            // Accept takes no item or amount argument, so both are set on the shared harvest
            // manager first.
            m_harvest_manager.accept_request_item = items[index];

            // 拡張素材の取得に必要な残りの個数を計算する
            int rest_amount = max_amount - now_amount;

            // 必要な個数が取得できる個数より大きい場合は取得個数を修正する
            if (rest_amount > m_harvest_manager.accept_request_item.item_amount)
            {
                // Example: cap 100, held 70, choice offers 50: rest is 30, below 50, so 30 is
                // requested. With held 30 instead, rest 70 is cut to 50.
                rest_amount = m_harvest_manager.accept_request_item.item_amount;
            }

            m_harvest_manager.accept_request_amount = rest_amount;

            // Preset to Failure so that when rest is 0 or less, Accept is skipped and control
            // falls through to the discard path below.
            result = ServerApiResult.Failure;

            // 採掘する
            if (rest_amount > 0)
            {
                // Waits for the request to finish; result is only set inside the callback.
                yield return m_harvest_manager.Accept(accept_result =>
                {
                    result = accept_result;
                }, true);
            }

            // 成功したら成功リストに格納する
            if (result == ServerApiResult.Success)
            {
                HarvestInfo harvest_info = new HarvestInfo();

                harvest_info.item_id = item_no;
                // The amount is read back from the shared property rather than rest_amount; both
                // are equal unless Accept changes that property.
                harvest_info.amount = m_harvest_manager.accept_request_amount;
                // The choice's build_lv is stored as the harvest index and is the same value later
                // sent to the discard request.
                harvest_info.harvest_index = m_harvest_manager.accept_request_item.build_lv;

                m_success_guild_room_materials.Add(harvest_info);

                // After a successful take, the method re-runs itself with now_amount raised by the
                // taken amount and the same max_amount, so the fresh accept_items are searched again;
                // the chain ends only when no entry for item_no remains.
                yield return m_harvest_manager.behaviour.StartCoroutine(AcceptGuildRoomMaterialTask(item_no, now_amount + harvest_info.amount, max_amount));
            }

            // 破棄する農作物の選択肢を取得する
            items = m_harvest_manager.accept_items;

            index = System.Array.FindIndex(items, 0, item =>
            {
                return item.item_no == item_no;
            });

            // 見つからなかったら終わる
            if (index < 0)
            {
                yield break;
            }

            // Level and amount are copied before the request so the values recorded in the failure
            // entry match what was sent.
            int build_lv = items[index].build_lv;
            int item_amount = items[index].item_amount;

            // 破棄する
            yield return CommonApi.GuildRoomFarmPlantHarvestGain((ServerApiResult destroy_result) =>
            {
                // result is shared with the take step above; a successful take does not stop this
                // overwrite.
                result = destroy_result;
            },
            m_harvest_manager.status_manager.facility_id,
            m_harvest_manager.status_manager.kind,
            m_harvest_manager.select_frame_manager.situation.id,
            build_lv,
            false,
            false,
            item_amount);

            // A failed discard ends the chain here with nothing recorded and no further recursion.
            if (result != ServerApiResult.Success)
            {
                yield break;
            }

            // 破棄したものを失敗リストに格納する
            HarvestInfo failure_info = new HarvestInfo { item_id = item_no, amount = item_amount, harvest_index = build_lv };

            // A failure entry means the choice was discarded, not that a take request failed: any
            // choice still left for this ID after the cap is met or a take fails lands here.
            m_failure_guild_room_materials.Add(failure_info);

            // 収穫物が残っていたらリストから削る
            index = m_harvest_manager.select_frame_manager.situation.harvest_items.FindIndex(item =>
            {
                return item.item_id == failure_info.item_id;
            });

            // Only the first situation entry with the same item ID is removed, so the local frame
            // matches the server after the discard.
            if (index >= 0)
            {
                m_harvest_manager.select_frame_manager.situation.harvest_items.RemoveAt(index);
            }

            // Retries with the same now_amount, since discarded items add nothing to the held
            // count; the chain ends once lookup finds no choice or a discard fails.
            yield return m_harvest_manager.behaviour.StartCoroutine(AcceptGuildRoomMaterialTask(item_no, now_amount, max_amount));
        }

        /// <summary>
        /// 調達させたギルド農場拡張素材情報一覧。
        /// </summary>
        public HarvestInfo[] success_guild_room_materials { get { return m_success_guild_room_materials.ToArray(); } }

        /// <summary>
        /// 破棄したギルド拡張素材情報一覧。
        /// </summary>
        public HarvestInfo[] failure_guild_room_materials { get { return m_failure_guild_room_materials.ToArray(); } }

        /// <summary>
        /// ギルド農場拡張素材用の石材アイテムID。
        /// </summary>
        int m_stone_id;

        /// <summary>
        /// ギルド農場拡張素材用の木材アイテムID。
        /// </summary>
        int m_wood_id;
        
        /// <summary>
        /// ギルド拡張素材採取イベントで採取に成功したアイテム情報リスト。
        /// </summary>
        List<HarvestInfo> m_success_guild_room_materials = new List<HarvestInfo>();

        /// <summary>
        /// ギルド拡張素材採取イベントで破棄したアイテム情報リスト。
        /// </summary>
        List<HarvestInfo> m_failure_guild_room_materials = new List<HarvestInfo>();

        /// <summary>
        /// 収穫物を受け取る処理などの共通機能。
        /// </summary>
        HarvestManager m_harvest_manager;
        
        /// <summary>
        /// ハウジングマネージャ。
        /// </summary>
        IHousingStatusManager m_housing_status_manager;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public MiningManager(MonoBehaviour behaviour, IStatusManager status_manager, IHousingStatusManager housing_status_manager)
        {
            // The wrapped manager gets the same behaviour and status manager and owns every
            // coroutine this class starts.
            m_harvest_manager = new HarvestManager(behaviour, status_manager);

            ConstElement element = GlobalResources.GLOBAL_RESOURCES.constData.Find(ConstName.GUILD_ROOM_MATERIAL_STONE_ITEM_ID);

            if (element != null)
            {
                // The first value of the constant is parsed; int.Parse throws if that text is not
                // an integer. A missing constant leaves the ID at 0.
                m_stone_id = int.Parse(element.value[0]);
            }

            element = GlobalResources.GLOBAL_RESOURCES.constData.Find(ConstName.GUILD_ROOM_MATERIAL_WOOD_ITEM_ID);

            if (element != null)
            {
                m_wood_id = int.Parse(element.value[0]);
            }

            // Kept only for the status refresh and its stone and wood caps during the material
            // step.
            m_housing_status_manager = housing_status_manager;
        }
    }
}
