/*
 * Keeps the personal room's storage contents and capacity. Both start as an empty array and 100
 * and are replaced only when UpdateFurniture's server response arrives, after which the caller's
 * callback runs.
 */
using GuildRoom;
using System;
using UnityEngine;

namespace MyRoomEdit
{
    //====================================================================
    /// <summary>
    /// 屋敷にて、倉庫の家具のデータを管理するクラス
    /// </summary>
    public class GarageFurnitureManager : GuildRoom.IGarageFurnitureManager
    {
        //====================================================================
        // フィールド
        // ギルドルームを中心に操作するので、
        // 倉庫という名称にしているが内部としてはマイルームの倉庫
        private GuildRoom.Furniture[] m_furnitures = new Furniture[0];

        /// <summary>
        /// Default capacity used only until the first response overwrites it.
        /// </summary>
        int m_garage_max = 100;

        //====================================================================
        // プロパティ
        public int garage_max
        {
            get
            {
                return this.m_garage_max;
            }
        }

        public GuildRoom.Furniture[] furnitures
        {
            get
            {
                return this.m_furnitures;
            }
        }

        //====================================================================
        // メソッド


        //--------------------------------------------------------------------
        /// <summary>
        /// マイルームの倉庫家具情報を取得
        /// </summary>
        public Coroutine UpdateFurniture(Action dst)
        {
            //家具の取得が完了したら、その処理に移る
            ConnectCounter.GetInstance().PlusCount();
            // The connection counter is raised before the request and lowered first thing in the
            // response callback, so it stays balanced once a response arrives.
            return CommonApi.GetMyRoomGarage((MyRoomGetHouseGarageResponsePacket response) =>
            {
                ConnectCounter.GetInstance().MinusCount();

                m_garage_max = response.Capaciy;

                InventoryListResponsePacket.Bag[] bag_items = response.BagItems;
                int length = bag_items.Length;
                // A new array replaces the old one, so arrays fetched earlier through furnitures
                // keep their previous contents; no bag items gives an empty array.
                this.m_furnitures = new Furniture[length];

                for (int count = 0; count < length; ++count)
                {
                    InventoryListResponsePacket.Bag bag = bag_items[count];
                    this.m_furnitures[count] = new Furniture()
                    {
                        id      = (int)bag.itemNo,
                        uid     = bag.itemUniqueNo,
                    };
                }
                // dst runs only after both capacity and furnitures are updated.
                dst();
            });
        }
    }
} // namespace MyRoomEdit
