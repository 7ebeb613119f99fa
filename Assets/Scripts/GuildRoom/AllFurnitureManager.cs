/*
 * Loads the guild room's furniture list by requesting the placed layout and then the garage
 * contents, one after the other. It merges them into one array, with placed items first flagged as
 * arranged and garage items after them flagged as not arranged. UpdateFurniture runs this as a
 * coroutine on the MonoBehaviour passed to the constructor, and the callback fires once the array
 * has been replaced. Until then, furnitures returns the previous array, which starts out empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GuildRoom
{
    public class AllFurnitureManager : IAllFurnitureManager
    {
        public AllFurnitureManager(MonoBehaviour behavioiur)
        {
            m_behaviour = behavioiur;
        }

        #region implement Interface IAllFurnitureManager

        public FurnitureBar.BarMetaData[] furnitures { get { return m_furnitures; } }

        /// <summary>
        /// Starts the loading task on the injected behaviour and returns the Coroutine, so callers
        /// can yield on it to wait for the merged list.
        /// </summary>
        public Coroutine UpdateFurniture(Action dst)
        {
            return m_behaviour.StartCoroutine(UpdateFurnitureTask(dst));
        }

        public IEnumerator UpdateFurnitureTask(Action dst)
        {
            // ------------------ ロード開始ここから ------------------
            // インスタージ中リクエスト訂正
            ConnectCounter.GetInstance().PlusCount();
            GuildRoomLayoutInfo[] layout_infos = null;
            // The yield waits for the layout request to finish, so layout_infos is filled before
            // the garage request starts.
            yield return CommonApi.GuildRoomHouseLayoutGet(response =>
            {
                layout_infos = response.info;
            });
            InventoryListResponsePacket.Bag[] garage_items = null;
            yield return CommonApi.GuildRoomHouseGarageGet(response =>
            {
                garage_items = response.dataS;
            });
            // The array holds both lists; for example, 3 placed and 2 stored items give 5 slots,
            // with indices 0–2 placed and 3–4 stored.
            m_furnitures = new FurnitureBar.BarMetaData[layout_infos.Length + garage_items.Length];
            for (int i = 0; i < layout_infos.Length; i++)
            {
                m_furnitures[i] = new FurnitureBar.BarMetaData
                {
                    furniture = new Furniture
                    {
                        id = layout_infos[i].item_no,
                        uid = layout_infos[i].item_unique_id,
                    },
                    is_arranged = true,
                };
            }
            for (int i = 0; i < garage_items.Length; i++)
            {
                // Garage entries are offset by the layout count so they follow the placed entries
                // without overwriting them.
                m_furnitures[layout_infos.Length + i] = new FurnitureBar.BarMetaData
                {
                    furniture = new Furniture
                    {
                        id = garage_items[i].itemNo,
                        uid = garage_items[i].itemUniqueNo,
                    },
                    is_arranged = false,
                };
            }
            // インスタージ中リクエスト訂正
            ConnectCounter.GetInstance().MinusCount();
            // dst runs only after m_furnitures has been replaced and the counter raised at the
            // start has been lowered again.
            dst();
        }
        #endregion

        /// <summary>
        /// 家具データ
        /// </summary>
        private FurnitureBar.BarMetaData[] m_furnitures = new FurnitureBar.BarMetaData[0];
        /// <summary>
        /// 依存クラス
        /// </summary>
        private MonoBehaviour m_behaviour = null;
    }
}
