/*
 * Three coroutines here await server calls one after another and read the values that earlier
 * callbacks wrote into captured locals. InitField looks up the player's PvP room and its wait
 * time, then spawns a countdown timer. GuildRoomCanEntryCheck decides whether the current field's
 * siege fort may be entered and reports the answer through a callback. LoadShortCuts runs the
 * skill-boost and shortcut loads side by side and waits for both.
 */
using UnityEngine;
using UnityEngine.UI;
using Avabel.Context.PlayerPrefsService;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public partial class NetManager : MonoBehaviour
{
    public IEnumerator InitField()
    {
        // When a timer already exists, this returns at once, so no second one is spawned.
        if (PvStartTimer.inst)
        {
            yield break;
        }

        // Both stay 0 when no room comes back or the detail has no value; in that case the timer
        // gets Init(0, 0).
        long id = 0;
        var time = 0;

        yield return CommonApi.PvpListRoomStart(new Action<long, PvpRoomInfo[]>((roomId, rooms) =>
        {
            id = roomId;
        }));

        // A room id of 0 means there is no room, so the detail request is skipped.
        if (id != 0)
        {
            yield return CommonApi.PvpGetRoomDetailStart(new Action<PvpRoomDetailInfo?>((res) =>
            {
                if (!res.HasValue)
                {
                    return;
                }

                time = res.Value.waitTime_sec;
            }), id);
        }

        var prefab = Resources.Load(Module.gwn<string>(1128355095u));
        // Init is called on the timer the prefab's copy carries (it is PvStartTimer.inst from its Awake on).
        ((GameObject)MonoBehaviour.Instantiate(prefab)).GetComponent<PvStartTimer>().Init(time, id);
    }

    //ND用ギルドエリア進入処理の所属ギルドがあるかを問い合わせる
    public IEnumerator GuildRoomCanEntryCheck(Action<bool> dest)
    {
        // A no-op callback lets every later path call dest without a null check.
        if (dest == null)
        {
            dest = (bool res) => { };
        }

        var siegeFortsElement = GlobalResources.GLOBAL_RESOURCES.siegeFortsData.FindFort(channelFieldNo);
        // Fields with no siege fort fall through to the final dest(true) and allow entry.
        if (siegeFortsElement != null)
        {
            System.Nullable<SiegeFortSimpleInfo> fortInfo = null;

            yield return CommonApi.FortInfoListingStart((SiegeFortSimpleInfo[] res) =>
            {
                var index = Array.FindIndex(res, item => item.fort_no == siegeFortsElement.fort_no);
                if (index >= 0)
                {
                    fortInfo = res[index];
                }
            });

            // A fort that is missing from the server listing is treated as enterable.
            if (!fortInfo.HasValue)
            {
                dest(true);
                yield break;
            }

            var alliNo = 0;
            yield return CommonApi.SiegeGetAllianceInfo(new Action<AllianceData>((allianceData) =>
            {
                alliNo = allianceData.alli_no;
            }), 0);

            // Entry needs a real alliance that owns the fort; for example, alli_no 0 against an
            // owner of 0 still fails.
            if (alliNo > 0 && alliNo == fortInfo.Value.owner_allience_no)
            {
                dest(true);
                yield break;
            }

            // Refusal is reported first. The dialog's callback then sends the player to the home
            // field, at its entrance position when one is found, or by field number alone
            // otherwise.
            dest(false);
            OkWindowExec.Create(new Action<bool>((bool res) =>
            {
                var fieldEntranceElem = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(homeFieldNo, 0);
                if (fieldEntranceElem != null)
                {
                    GameCommandApi.RequestCommand(Module.gwl<string>(105668084u), new object[] { NetManager.inst.homeFieldNo, fieldEntranceElem.position_x, fieldEntranceElem.position_y, fieldEntranceElem.position_z });
                }
                else
                {
                    GameCommandApi.RequestCommand(Module.gwn<string>(1260571226u), new object[] { NetManager.inst.homeFieldNo });
                }

            }), StringTable.GetStringTable((StringTable.TableData)3518), string.Format(StringTable.GetStringTable((StringTable.TableData)3519), siegeFortsElement.fort_name));
            yield break;
        }

        dest(true);

    }

    IEnumerator LoadShortCuts(int playerNo)
    {
        bool isLoadSkillBoost = false;
        bool isLoadShortCut = false;

        playerCtrl.ResetSkillBoostInfo();
 
        // This is started without waiting, so it runs alongside the shortcut load; the flag
        // records when it completes.
        StartCoroutine(playerCtrl.LoadSkillBoost(()=> { isLoadSkillBoost = true; }));

        // The character's shortcuts are made first (the load reads the saved slots into them).
        yield return ShortCutManager.m_inst.ShortCutInit(playerNo, () => { });
        StartCoroutine(ShortCutManager.m_inst.LoadShortCut(()=> { isLoadShortCut = true; },playerNo));

        // Waits until both parallel loads have called back before the boost state is passed to the
        // shortcuts.
        var waitUntil = new WaitUntil(() => isLoadSkillBoost && isLoadShortCut);
        yield return waitUntil;

        ShortCutManager.m_inst.InformSkillBoost(playerCtrl.isSkillBoost);
        // The returned page max is ignored by this callback.
        yield return CommonApi.UpdateShortcutPageMax(new Action<int>((int idx) =>
        {
        }), this);
    }
}
