/*
 * Shortens the timer on a guild room production slot by spending items, one server call per item,
 * inside a coroutine run on the given MonoBehaviour. Callers set the item number, the bag and
 * garage item uids and counts, use_amount and the slot manager before calling Shorten. The task
 * spends stocked items first, bag before garage. If it still falls short and no call failed, it
 * claims matching items from guild mail, reloads the inventory and spends bag items of that kind.
 * ConnectCounter is raised for the whole task and lowered before the last result is reported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace GuildRoom
{
    public class ShortenManager : IShortenManager
    {
        /// <summary>
        /// Defaults to spending a single item.
        /// </summary>
        int m_use_amount = 1;

        MonoBehaviour m_behaviour;

        int m_select_shortening_item;
        long m_use_item_uid_bag;
        long m_use_item_uid_garage;

        int m_amount_bag;
        int m_amount_garage;

        ISelectProductionSituationManager m_select_frame_manager;


        //==========================================================================================
        public ShortenManager( MonoBehaviour behaviour )
        {
            m_behaviour = behaviour;
        }

        public int select_shortening_item
        {
            get { return m_select_shortening_item; }
            set { m_select_shortening_item = value; }
        }

        public long use_item_uid_bag
        {
            get { return m_use_item_uid_bag; }
            set { m_use_item_uid_bag = value; }
        }

        public long use_item_uid_garage
        {
            get { return m_use_item_uid_garage; }
            set { m_use_item_uid_garage = value; }
        }

        public int amount_bag
        {
            get { return m_amount_bag; }
            set { m_amount_bag = value; }
        }

        public int amount_garage
        {
            get { return m_amount_garage; }
            set { m_amount_garage = value; }
        }

        public int shortage_amount
        {
            get
            {
                // Example: use 5 with bag 2 and garage 1 gives 2. Use 3 with a stock of 4 gives
                // -1, which is clamped to 0.
                var shortage = m_use_amount - (m_amount_bag + m_amount_garage);

                if (shortage < 0)
                {
                    shortage = 0;
                }

                return shortage;
            }
        }

        public int use_amount
        {
            get { return m_use_amount; }
            set { m_use_amount = value; }
        }

        public ISelectProductionSituationManager select_frame_manager
        {
            // Write-only, and it must be set before Shorten, because each server call reads
            // situation.frame_index from it.
            set { m_select_frame_manager = value; }
        }

        //==========================================================================================
        public Coroutine Shorten(Action<ServerApiResult> dst)
        {
            // The caller can yield the returned Coroutine to wait until dst has been invoked.
            return m_behaviour.StartCoroutine(ShortenTask(dst));
        }

        private IEnumerator ShortenTask(Action<ServerApiResult> dst)
        {
            //==== ショートニング処理 ====
            ServerApiResult shorten_result = ServerApiResult.OK;
            //
            ConnectCounter.GetInstance().PlusCount();

            int i;
            //倉庫・ガレージにあるアイテムの数
            int stock_amount = m_amount_bag + m_amount_garage;
            long use_item_uid;

            //==== 倉庫・ガレージのアイテムを使用 ====
            for (i = 0; i < m_use_amount; i++)
            {
                // If nothing fails, the loop ends at the smaller of use_amount and stock_amount,
                // and i then counts the items spent. If a call fails, i is left at the failed call
                // and the mail step is skipped.
                if (i >= stock_amount)
                {
                    break;
                }

                // The first m_amount_bag calls use the bag uid and the rest use the garage uid.
                // Example: with bag 2, garage 3 and use 4, calls 0 and 1 use the bag and calls 2
                // and 3 use the garage.
                if (i < m_amount_bag)
                {
                    use_item_uid = m_use_item_uid_bag;
                }
                else
                {
                    use_item_uid = m_use_item_uid_garage;
                }

                // The callback stores the server result in shorten_result, which is checked right
                // after the yield.
                yield return CommonApi.GuildRoomHouseTimeItem((ServerApiResult result) => shorten_result = result, m_select_frame_manager.situation.frame_index, use_item_uid);
                //
                if (shorten_result != ServerApiResult.OK)
                {
                    break;
                }
            }

            //==== 手紙からアイテムを受け取って使用 ====
            if (shorten_result == ServerApiResult.OK && i < m_use_amount)
            {
                //==== メール受領 ====
                System.Nullable<MailInfo> mail_info = null;
                // This step is reached only when every stock call succeeded and i is still below
                // use_amount. It takes the first guild mail that carries at least one attached
                // item of the selected number.
                yield return CommonApi.MailLoadListStart((MailInfo[] mail_infos) =>
                {
                    var index = Array.FindIndex(mail_infos, (MailInfo info)=>{
                            return (info.appended_item_count > 0 && info.appended_item_no == m_select_shortening_item);
                    });
                    if (index >= 0)
                    {
                        mail_info = mail_infos[index];
                    }
                }, MailGroup.Guild);

                if (mail_info.HasValue)
                {
                    // This is the remaining count, capped at what the mail carries. Example: use
                    // 5, i 2 and a mail carrying 2 gives 2.
                    int gain_amount = m_use_amount - i;
                    if (gain_amount > mail_info.Value.appended_item_count)
                    {
                        gain_amount = mail_info.Value.appended_item_count;
                    }

                    // The claim result is ignored, and the inventory reload below decides what can
                    // be spent.
                    yield return CommonApi.MailGainItemStart((ServerApiResult res) => { }, MailGroup.Guild, mail_info.Value.mail_no, gain_amount);
                }

                //====アイテムリスト取得 ====
                var in_bag = false;
                InventoryListResponsePacket.Bag item = new InventoryListResponsePacket.Bag();
                // Only inBag is searched, and the first entry whose itemNo matches is taken.
                yield return CommonApi.GetInventoryItemListStart((InventoryListResponsePacket inventory) =>
                {
                    int index = Array.FindIndex(inventory.inBag, (InventoryListResponsePacket.Bag bag) =>{
                        return bag.itemNo == m_select_shortening_item;
                    });
                    if (index >= 0)
                    {
                        item = inventory.inBag[index];
                        in_bag = true;
                    }
                });

                if (in_bag)
                {
                    // Uses the items of this kind found in the bag, but never more than
                    // m_use_amount - i, and stops at the first failure.
                    for (int j = 0; j < item.itemCount && j < m_use_amount - i; j++)
                    {
                        //==== ショートニング処理 ====
                        yield return CommonApi.GuildRoomHouseTimeItem((ServerApiResult result) => shorten_result = result, m_select_frame_manager.situation.frame_index, item.itemUniqueNo);

                        if (shorten_result != ServerApiResult.OK)
                        {
                            break;
                        }
                    }
                }
            }

            // dst receives the last server result. It is OK when nothing failed, even if fewer
            // than use_amount items were spent.
            ConnectCounter.GetInstance().MinusCount();
            dst(shorten_result);
        }
    }
}
