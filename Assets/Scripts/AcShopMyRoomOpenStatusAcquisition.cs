/*
 * Works out whether the field player's room counts as open, then invokes the given callback.
 * UpdateStart runs UpdateTask as a coroutine, and is_opened holds the result once the callback
 * fires.
 */
using System.Collections;

using UnityEngine;



public class AcShopMyRoomOpenStatusAcquisition : MyRoomEnter.IRoomOpenStatusAcquisition
{
    bool m_is_opened;



    public bool is_opened
    {
        get
        {
            return this.m_is_opened;
        }



        set
        {
            this.m_is_opened = value;
        }
    }



    public Coroutine UpdateStart(System.Action dst)
    {
        return CommonUtilBase.StartCoroutine(this.UpdateTask(dst));
    }



    public IEnumerator UpdateTask(System.Action dst)
    {
        // A platform setting can skip the server check and report the room as open.
        if(AvabelSetting.Instance.GetDataOnPlatform().ACShopIgnoreMyRoomOpenCheck)
        {
            this.m_is_opened = true;

            dst.Invoke();
            
            yield break;
        }
        


        // Captured once so EndAuth is called only when this task started the auth.
        bool is_need_auth = !NetManager.inst.isAuthLogin;

        ConnectCounter.GetInstance().PlusCount();



        if(is_need_auth)
        {
            yield return NetManager.inst.StartAuth();
        }



        yield return CommonApi.GetMyRoomBaseInfo((ServerApiResult result, MyRoomBaseInfo my_room_base_info) =>
        {
            // Any non-success result leaves the room marked closed.
            this.m_is_opened = result == ServerApiResult.SUCCESS;
        }, PlayerController.inst.fieldPlayer.playerNo);



        if(is_need_auth)
        {
            NetManager.inst.EndAuth();
        }

        ConnectCounter.GetInstance().MinusCount();



        dst.Invoke();
    }
}
