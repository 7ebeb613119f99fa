/*
 * Sends the editor's current room layout to the server one item at a time. PublishTask first
 * fetches the stored layout for the grid world's character and waits until ConnectCounter reports
 * no open connection. It then builds one request for each ceiling, wall and floor placement, each
 * followed by the accessories whose parent uid matches it. The requests are sent in sequence, and
 * each uses Position when its uid is in the fetched layout and Placement otherwise.
 * ServerApiResult.OK goes to dst once the loop ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MyRoom;

namespace MyRoomEdit
{
    public class PublishManager : GuildRoomEdit.IPublishManager
    {
        GuildRoomEdit.IEditManager m_edit_manager;
        GridWorld m_grid_world;
        /// <summary>
        /// Starts as an empty array, so the uid lookups find nothing instead of hitting null before
        /// a fetch. Each publish replaces it.
        /// </summary>
        MyRoomLayoutInfo[] m_layout_infos = new MyRoomLayoutInfo[0];

        public PublishManager(GuildRoomEdit.IEditManager edit_manager, GridWorld grid_world)
        {
            m_edit_manager = edit_manager;
            m_grid_world = grid_world;
        }

        public UnityEngine.Coroutine Publish(Action<ServerApiResult> dst)
        {
            // Runs PublishTask on CommonUtilBase's coroutine runner and returns its handle.
            return CommonUtilBase.StartCoroutine(PublishTask(dst));
        }

        /// <summary>
        /// Fetches the current server layout first, so each item is sent as moved when its uid is
        /// already in it and as newly placed otherwise.
        /// </summary>
        public IEnumerator PublishTask(Action<ServerApiResult> dst)
        {
            // Paired with the MinusCount just before dst is called.
            ConnectCounter.GetInstance().PlusCount();

            yield return CommonApi.GetMyRoomLayoutInfos((result, layout_infos) => {
                // LayoutChangePlacementRoom reads this fetched layout to choose each change type.
                m_layout_infos = layout_infos;
            },
            m_grid_world.character_no);

            // Waits one frame, then polls each frame while a counted connection is open, so the
            // request list is built only after that waiting ends.
            yield return null;

            while (ConnectCounter.GetInstance().IsConnecting()) {
                yield return null;
            }

            //--- Requestを生成
            List<MyRoomLayoutInfo> layout_requests = new List<MyRoomLayoutInfo>();

            //--- 背景
            int index1 = Array.FindIndex(m_layout_infos, info => info.ItemUniqueId == m_edit_manager.ceiling_pattern.uid);

            int index2 = Array.FindIndex(m_layout_infos, info => info.ItemUniqueId == m_edit_manager.wall_pattern.uid);

            int index3 = Array.FindIndex(m_layout_infos, info => info.ItemUniqueId == m_edit_manager.floor_pattern.uid);

            //--- 天井
            foreach (GuildRoomEdit.CeilingWallPlaceInfo ceiling in m_edit_manager.ceiling_furnitures) {
                // Ceiling entries send a fixed angle of 0, no parent and no attach point, with
                // placement_no as the second position argument.
                layout_requests.Add(new MyRoomLayoutInfo(
                    ceiling.furniture.uid,
                    0,
                    0,
                    0,
                    ceiling.furniture.id,
                    0,
                    ceiling.placement_no));

                // Accessories are added right after their parent, so the parent's request is sent
                // first. Only accessories whose parent is a ceiling, wall or floor item are sent.
                foreach (GuildRoom.Accessory accessory in m_edit_manager.accessorys) {
                    if (accessory.parent_uid != ceiling.furniture.uid) {
                        continue;
                    }

                    layout_requests.Add(new MyRoomLayoutInfo(
                        accessory.furniture.uid,
                        accessory.angle,
                        accessory.parent_uid,
                        accessory.placement_no,
                        accessory.furniture.id,
                        0,
                        0));
                }
            }

            //--- 壁面
            foreach (GuildRoomEdit.CeilingWallPlaceInfo wall in m_edit_manager.wall_furnitures) {
                // Wall entries differ from ceiling entries only in the fixed angle of 1.
                layout_requests.Add(new MyRoomLayoutInfo(
                    wall.furniture.uid,
                    1,
                    0,
                    0,
                    wall.furniture.id,
                    0,
                    wall.placement_no));

                foreach (GuildRoom.Accessory accessory in m_edit_manager.accessorys) {
                    if (accessory.parent_uid != wall.furniture.uid) {
                        continue;
                    }

                    layout_requests.Add(new MyRoomLayoutInfo(
                        accessory.furniture.uid,
                        accessory.angle,
                        accessory.parent_uid,
                        accessory.placement_no,
                        accessory.furniture.id,
                        0,
                        0));
                }
            }

            //--- 床
            foreach (GuildRoomEdit.FloorPlaceInfo floor in m_edit_manager.floor_furnitures) {
                // Floor entries carry their own angle, with placement_x as the first position and
                // placement_z as the second.
                layout_requests.Add(new MyRoomLayoutInfo(
                    floor.furniture.uid,
                    floor.angle,
                    0,
                    0,
                    floor.furniture.id,
                    floor.placement_x,
                    floor.placement_z));

                foreach (GuildRoom.Accessory accessory in m_edit_manager.accessorys) {
                    if (accessory.parent_uid != floor.furniture.uid) {
                        continue;
                    }

                    // Accessory entries carry angle, parent uid and attach point, with both
                    // positions set to 0.
                    layout_requests.Add(new MyRoomLayoutInfo(
                        accessory.furniture.uid,
                        accessory.angle,
                        accessory.parent_uid,
                        accessory.placement_no,
                        accessory.furniture.id,
                        0,
                        0));
                }
            }

            // Each yield waits for one ChangeMyRoomLayout coroutine, so the requests go out one at
            // a time in list order.
            foreach (MyRoomLayoutInfo request in layout_requests) {
                yield return LayoutChangePlacementRoom(request.ItemNo,
                                                       request.ItemUniqueId,
                                                       request.ClientPosX,
                                                       request.ClientPosY,
                                                       request.Direction,
                                                       request.ParentItemUniqueId,
                                                       request.PlacementNo);
            }

            ConnectCounter.GetInstance().MinusCount();
            // dst receives OK once every request coroutine has been waited on. Each request's own
            // result is looked at only inside LayoutChangePlacementRoom's callback.
            dst(ServerApiResult.OK);
        }

        /// <summary>
        /// Uses Position when the uid is in the fetched layout and Placement otherwise.
        /// </summary>
        UnityEngine.Coroutine LayoutChangePlacementRoom(int item_no,
                                                        long uid,
                                                        int position1,
                                                        int position2,
                                                        int angle,
                                                        long parent_uid,
                                                        int attach_point)
        {
            MyRoomLayoutChangeType change_type = MyRoomLayoutChangeType.Placement;

            // A uid already in the fetched layout, such as an item the server already holds, is
            // sent as Position. A uid not in it is sent as Placement.
            int index = Array.FindIndex(m_layout_infos, info => info.ItemUniqueId == uid);
            if (index >= 0) {
                change_type = MyRoomLayoutChangeType.Position;
            }

            // The arguments follow the constructor order uid, angle, parent uid, attach point,
            // item number, then the two positions. This matches how PublishTask reads them back
            // out of each request.
            MyRoomLayoutInfo layout = new MyRoomLayoutInfo(uid,
                                                           angle,
                                                           parent_uid,
                                                           attach_point,
                                                           item_no,
                                                           position1,
                                                           position2);

            // The change type is sent as its int value.
            return CommonApi.ChangeMyRoomLayout(result => {

                if (result != ServerApiResult.OK) {
                    //--- 通信エラー発生
                }

            },
            (int)change_type,
            layout);
        }
    }
}
