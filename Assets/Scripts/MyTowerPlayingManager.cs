/*
 * Keeps one persistent manager that checks each frame, while gameplay is allowed, whether the
 * player touches a MYTOWER portal. On contact it blocks gameplay and the main UI, idles the player
 * and opens a yes/no dialog. The answer goes to the server as a next-floor or exit reply.
 * CreateMyTowerPlayingManager must run before Update can work, and DestroyMyTowerPlayingManager
 * clears the shared inst along with the map name and floor it holds.
 */
using UnityEngine;
using System.Collections;

public partial class MyTowerPlayingManager : MonoBehaviour
{
    public static MyTowerPlayingManager inst;
    public string mapName;
    public int floorNo;

    public static void CreateMyTowerPlayingManager(string mapName, int floorNo)
    {
        GameObject managerObj = null;
        // A second call reuses the existing instance and only overwrites its map name and floor
        // number.
        if(inst == null)
        {
            managerObj = new GameObject("MyTowerPlayingManager", typeof(MyTowerPlayingManager));
            DontDestroyOnLoad(managerObj);
            inst = managerObj.GetComponent<MyTowerPlayingManager>();
        }
        inst.mapName = mapName;
        inst.floorNo = floorNo;
    }

    public static void DestroyMyTowerPlayingManager()
    {
        if (inst != null)
        {
            Object.Destroy(inst.gameObject);
            inst = null;
        }
    }

    void Update()
    {
        if(!SceneManager.invalidGamePlay)
        {
            PlayerController pc = PlayerController.inst;
            PortalController portalController = SceneManager.portalManager.GetCollidedPortal(pc.gameObject.transform.position);
            if( portalController == null || portalController.portalType != PortalController.PortalType.MYTOWER )
            {
                return;
            }
            // Setting this before the coroutine starts keeps later frames from opening the dialog
            // again while it is open.
            SceneManager.invalidGamePlay = true;
            UIManager.MainUIEnabled = false;
            pc.DoIdling();

            StartCoroutine(TouchPortalTask());
        }
    }

	IEnumerator TouchPortalTask()
	{
        // This stays false unless the callback reports yes, so any other answer sends EXIT.
        bool selNextFloor = false;
        yield return CommonApiBase.YesNoDialogStart((isYes) =>
        {
            selNextFloor = isYes;
        }, StringTable.GetStringTable(80406), StringTable.GetStringTable(80418), StringTable.GetStringTable(80419), StringTable.GetStringTable(80420), false);

        if (selNextFloor)
        {
            if (GameSystemBase.EnableDebugLog)
            {
                NetManager.inst.SendPacket(new MyTowerReplyRequestPacket(MyTowerReplyRequestPacket.ReplyCode.NEXT_FLOOR), true);
            }
            else
            {
                NetManager.inst.SendPacket(new MyTowerReplyRequestPacket(MyTowerReplyRequestPacket.ReplyCode.NEXT_FLOOR), true);
            }
        }
        else
        {
            if (GameSystemBase.EnableDebugLog)
            {
                NetManager.inst.SendPacket(new MyTowerReplyRequestPacket(MyTowerReplyRequestPacket.ReplyCode.EXIT), true);
            }
            else
            {
                NetManager.inst.SendPacket(new MyTowerReplyRequestPacket(MyTowerReplyRequestPacket.ReplyCode.EXIT), true);
            }
        }
		yield break;
	}
}
