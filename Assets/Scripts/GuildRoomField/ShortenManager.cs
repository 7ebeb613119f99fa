/*
 * Shortens a farm frame's remaining time by spending shortening items through server calls, run as
 * a coroutine on the supplied MonoBehaviour. Shorten starts ShortenTask, which first uses items
 * from the bag and then from the garage. If more units are still wanted, it claims purchased items
 * from mail, reloads the inventory and uses those units from the bag. It then moves the frame's
 * finish_time earlier by the number of units used, pushes the situation to the farm controller and
 * reports the last server result to the callback.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GuildRoomField
{
    public partial class ShortenManager : IShortenManager
    {
        /// <summary>
        /// The behaviour is used only to host the coroutine started by Shorten.
        /// </summary>
        public ShortenManager(MonoBehaviour behabiour) {
            m_behavioiur = behabiour;
        }

        /// <summary>
        /// These are write-only dependencies, and ShortenTask reads all three managers, so each
        /// must be set before Shorten is called.
        /// </summary>
        public ISelectFrameManager select_frame_manager {
            set { m_select_frame_manager = value; }
        }

        public ISelectShorteningItemManager select_shortening_item_manager {
            set { m_select_shortening_item_manager = value; }
        }

        public IStatusManager status_manager {
            set { m_status_manager = value; }
        }

        public Coroutine Shorten(Action<ServerApiResult> dst) {
            return m_behavioiur.StartCoroutine(ShortenTask(dst));
        }

        /// <summary>
        /// The connection counter is raised here and lowered just before dst runs; no path returns
        /// early, so each finished run reaches both.
        /// </summary>
        IEnumerator ShortenTask(Action<ServerApiResult> dst) {
            ConnectCounter.GetInstance().PlusCount();
            var shorten_result = ServerApiResult.Success;
            int i = 0;
            // item_count caps the first loop at the units held. For example, amount_bag 2,
            // amount_garage 3 and use_amount 7 give five calls, the first two with uid_bag and the
            // next three with uid_garage, which leaves i at 5.
            var item_count = m_select_shortening_item_manager.amount_bag + m_select_shortening_item_manager.amount_garage;
            for (; i < m_select_shortening_item_manager.use_amount; i++) {
                if (i >= item_count) {
                    break;
                }
                long bag_uid = m_select_shortening_item_manager.uid_bag;
                if (i >= m_select_shortening_item_manager.amount_bag) {
                    // バックパックがなくなったので、倉庫から使用するように
                    bag_uid = m_select_shortening_item_manager.uid_garage;
                }
                yield return CommonApi.GuildRoomFarmTimeItem((shorten_res) => shorten_result = shorten_res, m_status_manager.facility_id, m_status_manager.kind, m_select_frame_manager.situation.id, bag_uid);
                // i is incremented only after a success, so it counts the units actually used; the
                // failed result is what dst later receives.
                if (shorten_result != ServerApiResult.Success) {
                    break;
                }
            }

            // The task tries to top up from purchase mail only when every call succeeded but fewer
            // than use_amount units were available.
            if (shorten_result == ServerApiResult.Success && i < m_select_shortening_item_manager.use_amount) {
                var mail_info = default(MailInfo?);
                yield return CommonApi.MailLoadListStart(infos => {
                    // The first mail in this group that carries the item id with a nonzero
                    // attached count is chosen.
                    var index = Array.FindIndex(infos, info => info.appended_item_count > 0 && info.appended_item_no == m_select_shortening_item_manager.item_id);
                    if (index >= 0) {
                        mail_info = infos[index];
                    }
                }, MailGroup.GUILD_ROOM_ITEM_BUY_REQ);
                if (mail_info.HasValue) {
                    // The claim is capped at the mail's attached count, so 4 still wanted with 3
                    // attached claims 3. The claim callback ignores its result.
                    var remain = m_select_shortening_item_manager.use_amount - i;
                    if (remain > mail_info.Value.appended_item_count) {
                        remain = mail_info.Value.appended_item_count;
                    }
                    yield return CommonApi.MailGainItemStart(res => {}, MailGroup.GUILD_ROOM_ITEM_BUY_REQ, mail_info.Value.mail_no, remain);
                }
                var in_bag = false;
                var item = default(InventoryListResponsePacket.Bag);
                // The inventory is reloaded after the claim, and only the first inBag entry with
                // this item id is used. Its count and use_amount together bound the second loop.
                yield return CommonApi.GetInventoryItemListStart(response => {
                    var index = Array.FindIndex(response.inBag, bag => bag.itemNo == m_select_shortening_item_manager.item_id);
                    if (index >= 0) {
                        item = response.inBag[index];
                        in_bag = true;
                    }
                });
                if (in_bag) {
                    // Units now found in the bag are used, but never more than
                    // use_amount - i.
                    for (int j = 0; j < item.itemCount && i < m_select_shortening_item_manager.use_amount; j++) {
                        yield return CommonApi.GuildRoomFarmTimeItem((apiResult) => shorten_result = apiResult, m_status_manager.facility_id, m_status_manager.kind, m_select_frame_manager.situation.id, item.itemUniqueNo);
                        if (shorten_result != ServerApiResult.Success) {
                            break;
                        }
                        i++;
                    }
                }
            }

            // The finish time moves earlier by generalValue1 minutes for each successful use, so
            // 30 per item with i = 3 gives 90 minutes. An item missing from itemData leaves the
            // time unchanged.
            var item_element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_select_shortening_item_manager.item_id);
            if (item_element != null) {
                m_select_frame_manager.situation.finish_time -= new TimeSpan(0,item_element.generalValue1 * i,0);
            }
            // The updated situation is pushed to the farm controller only when one exists, but dst
            // is still called either way.
            var controller = GuildRoomFarmController.instance;
            if (controller != null) {
                controller.SetSituation(m_select_frame_manager.situation,m_status_manager.kind);
            }
            ConnectCounter.GetInstance().MinusCount();
            dst(shorten_result);
        }

        private MonoBehaviour m_behavioiur;
        private ISelectFrameManager m_select_frame_manager;
        private ISelectShorteningItemManager m_select_shortening_item_manager;
        private IStatusManager m_status_manager;
    }
}
