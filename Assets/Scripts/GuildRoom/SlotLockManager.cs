/*
 * Locks or releases a guild room production slot on the server for the frame held by
 * select_frame_manager, which must be set first. Each call raises ConnectCounter and lowers it in
 * the callback before reporting.
 */
using System;
using UnityEngine;


namespace GuildRoom
{
    public class SlotLockManager : ISlotLockManager
    {
        ISelectProductionSituationManager m_select_frame_manager;


        //==========================================================================================
        public SlotLockManager()
        {
        }

        public ISelectProductionSituationManager select_frame_manager
        {
            set { m_select_frame_manager = value; }
        }

        //==========================================================================================
        public Coroutine LockRelease(Action dst)
        {
            ConnectCounter.GetInstance().PlusCount();
            return CommonApi.GuildRoomHouseSlotLock( (ServerApiResult result) =>
            {
                ConnectCounter.GetInstance().MinusCount();
                // A release reports completion whatever the server returned.
                dst();
            }, 
                                               m_select_frame_manager.situation.frame_index, false );
        }

        public Coroutine LockStart(Action<bool> dst)
        {
            ConnectCounter.GetInstance().PlusCount();
            // The final argument true requests the lock, and any result other than OK is reported
            // as false.
            return CommonApi.GuildRoomHouseSlotLock( (ServerApiResult result) =>
            {
                ConnectCounter.GetInstance().MinusCount();
                if(result == ServerApiResult.OK)
                {
                    dst(true);
                }
                else
                {
                    dst(false);
                }
            },
                                               m_select_frame_manager.situation.frame_index, true );
        }
    }
}
