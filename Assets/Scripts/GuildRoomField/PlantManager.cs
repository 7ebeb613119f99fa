/*
 * Plants a seed in the selected guild farm frame through server calls run as a coroutine, then
 * refreshes that frame's seed and finish time. Callers set the four properties before calling
 * Plant. PlantTask sends the plant request and, if it succeeds, fetches the frame's state, updates
 * the shared situation and pushes it to the farm controller. The connect counter stays raised
 * until the caller's callback is about to run.
 */
using System.Collections;
using UnityEngine;

namespace GuildRoomField
{
    public class PlantManager : IPlantManager
    {
        private MonoBehaviour m_behaviour = null;
        private int m_item_id = 0;
        private long m_item_uid = 0;
        private ISelectFrameManager m_select_frame_manager = null;
        private IStatusManager m_status_manager = null;

        /// <summary>
        /// The behaviour only hosts the coroutine, so its lifetime bounds the request.
        /// </summary>
        public PlantManager(MonoBehaviour behaviour)
        {
            m_behaviour = behaviour;
        }

        public int item_id { get { return m_item_id; } set { m_item_id = value; } }
        public long item_uid { get { return m_item_uid; } set { m_item_uid = value; } }
        public ISelectFrameManager select_frame_manager { get { return m_select_frame_manager; } set { m_select_frame_manager = value; } }
        public IStatusManager status_manager { get { return m_status_manager; } set { m_status_manager = value; } }

        public Coroutine Plant(System.Action<ServerApiResult> dst)
        {
            return m_behaviour.StartCoroutine(PlantTask(dst));
        }

        private IEnumerator PlantTask(System.Action<ServerApiResult> dst)
        {
            ConnectCounter.GetInstance().PlusCount();

            // Stays an error if the plant callback never assigns a result.
            ServerApiResult result = ServerApiResult.ERROR_SERIALIZE;
            yield return CommonApi.GuildRoomFarmPlantSeed(
                plant_result => { result = plant_result; },
                m_status_manager.facility_id,
                m_status_manager.kind,
                m_select_frame_manager.situation.id,
                m_item_id,
                m_item_uid);
            if (result == ServerApiResult.OK)
            {
                GuildRoomFarmSingleGetResponsePacket packet = null;
                yield return CommonApi.GuildRoomFarmSingleGet(
                    response => packet = response,
                    m_status_manager.facility_id,
                    m_status_manager.kind,
                    m_select_frame_manager.situation.id);
                if (packet.result == ServerApiResult.OK)
                {
                    m_select_frame_manager.situation.seed_id = packet.info.seed_item_id;
                    // Time left is in seconds: a value of 90 gives a finish time 1 minute 30
                    // seconds from now.
                    m_select_frame_manager.situation.finish_time = System.DateTime.Now + new System.TimeSpan(0, 0, packet.info.time_left);
                }

                // Runs even when the fetch failed, sending the situation as it was.
                GuildRoomFarmController controller = GuildRoomFarmController.instance;
                if (controller != null)
                {
                    controller.SetSituation(m_select_frame_manager.situation, m_status_manager.kind);
                }
            }

            ConnectCounter.GetInstance().MinusCount();

            // The caller gets the plant result, not the fetch result.
            dst(result);
        }
    }
}
