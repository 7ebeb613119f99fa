/*
 * Gathers material counts for the guild room by chaining three server requests inside one
 * coroutine that runs on the supplied MonoBehaviour: bag inventory, then warehouse (garage)
 * contents, then guild room material totals. Each response callback writes into the single shared
 * MaterialInfo instance that `material_info` returns, so readers see its fields change as each
 * step completes. The connection counter is raised once before the first request and lowered once
 * after the last, and the caller's callback fires only after all three have finished.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace GuildRoom
{
    /// <summary>
    /// 素材アイテムの管理をするクラス
    /// </summary>
    public class MaterialItemManager : IMaterialIteamManager
    {
        /// <summary>
        /// コンストラク
        /// </summary>
        /// <param name="behaviour"></param>
        public MaterialItemManager( MonoBehaviour behaviour )
        {
            // The stone and wood item IDs come from the first value of named constant entries. If
            // an entry is missing, its ID stays 0, and a non-numeric value makes int.Parse throw
            // here in the constructor.
            ConstElement cell = GlobalResources.GLOBAL_RESOURCES.constData.Find( "stoneId" );
            
            if ( cell != null )
            {
                this.m_stone_item_id = int.Parse(cell.value[ 0 ]);
            }

            cell = GlobalResources.GLOBAL_RESOURCES.constData.Find( "arkId" );

            if ( cell != null )
            {
                this.m_wood_item_id = int.Parse( cell.value[ 0 ] );
            }

            this.m_behaviour = behaviour;
        }

        /// <summary>
        /// 素材アイテムの情報取得
        /// </summary>
        public MaterialInfo material_info { get { return this.m_mateiral_info; } }

        /// <summary>
        /// 素材アイテムの情報更新
        /// </summary>
        /// <param name="dst"></param>
        /// <returns></returns>
        public Coroutine UpdateMaterialInfo( System.Action dst )
        {
            // The coroutine needs a MonoBehaviour host, so the one passed to the constructor must
            // still be active for the update to finish.
            return m_behaviour.StartCoroutine( UpdateMaterialInfoTask( dst ) );
        }

        /// <summary>
        /// 素材アイテムの情報更新タスク
        /// </summary>
        /// <param name="dst"></param>
        /// <returns></returns>
        public IEnumerator UpdateMaterialInfoTask( System.Action dst )
        {
            object step = null;

            // The loop body ends in an unconditional break, so it runs exactly once.
            while ( true )
            {
                ConnectCounter.GetInstance().PlusCount();
                step = CommonApi.GetInventoryItemListStart( ( InventoryListResponsePacket inventory ) =>
                {
                    InventoryListResponsePacket.Bag bag;
                    // Each response replaces the array outright, sized to the response, so an
                    // empty bag gives a zero-length array rather than keeping old entries.
                    m_mateiral_info.bag_items = new Key[ inventory.inBag.Length ];
                    
                    //新しいもの順にしたいので逆順で格納
                    for (int i = inventory.inBag.Length - 1; i >= 0; --i)
                    {
                        bag = inventory.inBag[i];
                        m_mateiral_info.bag_items[i] = new Key() { item_id = bag.itemNo, amount = bag.itemCount };
                    }
                } );
                yield return step;
                step = null;

                step = CommonApi.ListupGarageStart( ( InventoryListResponsePacket.Bag[ ] garageBags, int garageMax ) =>
                {
                    InventoryListResponsePacket.Bag bag;
                    m_mateiral_info.warehouse_items = new Key[ garageBags.Length ];

                    for (int i = garageBags.Length - 1; i >= 0; --i)
                    {
                        bag = garageBags[i];
                        m_mateiral_info.warehouse_items[i] = new Key() { item_id = bag.itemNo, amount = bag.itemCount };
                    }
                } );
                yield return step;
                step = null;

                step = CommonApi.GuildRoomMaterialInfoGet( ( GuildRoomMaterialInfo[ ] infos ) =>
                {
                    int index;
                    // Only entries whose item_id matches the configured stone or wood ID are read.
                    // If either is absent from the response, its amount keeps the value from the
                    // previous update, which is 0 on the first.
                    index = System.Array.FindIndex( infos, ( GuildRoomMaterialInfo info ) => { return ( info.item_id == this.m_stone_item_id ); } );

                    if ( index >= 0 )
                    {
                        m_mateiral_info.stone_amount = infos[ index ].item_count;
                    }

                    index = System.Array.FindIndex( infos, ( GuildRoomMaterialInfo info ) => { return ( info.item_id == this.m_wood_item_id ); } );

                    if ( index >= 0 )
                    {
                        m_mateiral_info.wood_amount = infos[ index ].item_count;
                    }
                } );
                yield return step;
                step = null;

                ConnectCounter.GetInstance().MinusCount();
                dst.Invoke();
                break;
            }
         }

        /// <summary>
        /// 木材アイテムのID、石材アイテムのID、コルーチンを使用するためのMonoBehaviour
        /// </summary>
        private int m_stone_item_id;
        private int m_wood_item_id;
        private MonoBehaviour m_behaviour;
        
        /// <summary>素材アイテムの情報管理クラス</summary>
        private MaterialInfo m_mateiral_info = new MaterialInfo();
    }
}
