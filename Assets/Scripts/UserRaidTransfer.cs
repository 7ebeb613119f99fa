/*
 * Runs a raid transfer flow once, as a coroutine started on Start. It asks the server for a raid
 * uid, asks the player to confirm, creates a raid room with that uid, then takes a room uid from
 * the room list and enters that map. The single result variable is overwritten by each call. Other
 * outcomes show an OK window and end in WindowClose.
 */
using UnityEngine;
using System.Collections;

public class UserRaidTransfer : MonoBehaviour
{
	void Start() {
        StartCoroutine(InitInfo());
	}
	
    IEnumerator InitInfo()
    {
		YesNoExec yesNoExec;
        bool yes;
		OkWindowExec okWindowExec;

		// Starts as ERROR, so if the callback never sets it, the flow takes the failure message
		// path.
		ServerApiResult result = ServerApiResult.ERROR;
		int raid_uid = 0;
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.UserRaidGetStartUID(delegate(UserRaidStartUIDResponsePacket response) {
    		result     = response.result;
    		raid_uid   = response.raid_uid;
		});
		CommonUtilBase.DeleteConnectDialog();

		if(result == ServerApiResult.OK) {
			yes = false;
			yesNoExec = YesNoExec.Create(delegate(bool _res) {
				yes = _res;
			}, StringTable.GetStringTable(StringTable.TableData.PVPRAID_TRANSFER_TITLE), StringTable.GetStringTable(StringTable.TableData.PVPRAID_TRANSFER));
			yesNoExec.SetHelpBookElement(UiWindowNameEnum.Pvp08_RecruitmentResult);

			// Waits frame by frame until the dialog object is destroyed, which makes its Unity
			// bool test false; yes then holds the answer.
			while(yesNoExec) {
				yield return null;
			}

			if(!yes) {
				WindowClose();
				yield break;
			}

			CommonUtilBase.CreateConnectDialog();
			MapApiResult result_as_mapapi = 0;
			yield return CommonApi.UserRaidMakeRoomStart(delegate(ServerApiResult apiResult, MapApiResult mapResult) {
    			result     = apiResult;
    			result_as_mapapi   = mapResult;
			}, 0, 200, 1440*60, 30/*最低定員*/, string.Empty, string.Empty, FieldVsRule.Raid, 1/*カスタム有効無効*/, raid_uid, 1, 999);
			CommonUtilBase.DeleteConnectDialog();

			if(result == ServerApiResult.OK) {
    			CommonUtilBase.CreateConnectDialog();

    			long room_uid = 0;
    			yield return CommonApi.UserRaidListRoomStart(delegate(long roomUid, PvpRoomInfo[] rooms) {
        			room_uid     = roomUid;
    			}, 0);

    			CommonUtilBase.DeleteConnectDialog();

    			// This path never calls WindowClose, so this object and the scene flags stay as
    			// they are.
    			CommonApi.PvpEnterMap(room_uid);
				yield break;
			}

			okWindowExec = OkWindowExec.Create(delegate(bool res) {
			}, StringTable.GetStringTable(StringTable.TableData.PVPRAID_TRANSFER_TITLE), StringTable.SystemUI1);
			while(okWindowExec) {
				yield return null;
			}

			WindowClose();
			yield break;
		}

		string txt = string.Empty;
		// Only LIMIT_OVER from the uid request gets its own text; any other failure gets the
		// generic one.
		if(result == ServerApiResult.LIMIT_OVER) {
    		txt = StringTable.GetStringTable(StringTable.TableData.PVPRAID_TRANSFER_NG);
		}else {
    		txt = StringTable.SystemUI1;
		}

		// The coroutine ends at once; closing happens when the player presses OK.
		OkWindowExec.Create(delegate(bool _ret) {
			WindowClose();
		}, StringTable.GetStringTable(StringTable.TableData.PVPRAID_TRANSFER_TITLE), txt);
    }
    
    /// <summary>
    /// Destroying the object also stops any coroutine still running on it.
    /// </summary>
    void WindowClose() {
		SceneManager.invalidGamePlay = false;
		UIManager.MainUIVisible = true;
		Destroy(gameObject);
	}
}
