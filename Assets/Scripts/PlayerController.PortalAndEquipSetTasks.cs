/*
 * Coroutines on the player that drive a portal confirmation and the cycling of equipment sets.
 * portalTouch hides the main UI, waits on a modal yes/no window and, on yes, sends the touched
 * portal's position to the server. equipSetChangeTask and portalTouchRequestTask pick the next set
 * number from a per-player PlayerPrefs key and ask the server to equip it. On a cancel result they
 * save the set and retry, then reload equipment and inventory to refresh shortcuts and the avatar.
 * The two set tasks differ only in the pair of flags passed to EquipSetEquipStart, and both hold
 * waitAvaterSet true while they run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using System;

public partial class PlayerController : FieldPlayerController
{
    protected IEnumerator portalTouch()
    {
        // When isPrePortalHit is set the coroutine ends at once: no window is shown and the main
        // UI stays as it was.
        if (isPrePortalHit)
        {
            yield break;
        }

        // The portal is looked up before the window opens, so the position sent later is that of
        // the portal touched now, not after the wait.
        var portal = portalManager.GetCollidedPortal(transform.position);

        UIManager.MainUIVisible = false;

        GameObject panel = CommonApiBase.CreateUi("Common/Window_yesno", "bg_simple01");
		YesNoWindow yesno = panel.AddComponent<YesNoWindow> ();
		yesno.SetModal ();
		yesno.SetButtonText (TextKeyConstants.TEXTKEY_YES, TextKeyConstants.TEXTKEY_NO);
		yesno.SetText (TextKeyConstants.TEXTKEY_BUTTONCHECK_CONFIRM, TextKeyConstants.TEXTKEY_BUTTONCHECK_JUMP);

		// Polls once per frame until the window deactivates its panel; the result is then read
		// before DestroyImmediate removes the component holding it.
		while (panel.activeSelf)
			yield return null;

		bool result = yesno.m_result;

		UnityEngine.Object.DestroyImmediate (panel);

		if (result)
		{
            // Only a portal with a positive toFieldNo marks gameplay invalid and idles the player
            // before the request goes out.
            if (portal.toFieldNo > 0)
            {
                SceneManager.invalidGamePlay = true;
                DoIdling();
            }

            portalTouchStartTime = Time.time;

            var portalPos = portal.transform.position;

            netManager.SendPacket(new PortalTouchRequestPacket(portalPos.x, portalPos.y, portalPos.z), true);
		}

		// Reached on both the yes and the no path, so the UI hidden above is always restored once
		// the window closes.
		UIManager.MainUIVisible = true;
    }

    IEnumerator equipSetChangeTask()
    {
        EquipSetEquipResponse equipsetRes = null;
        EquipListResponsePacket res = null;
        InventoryListResponsePacket.Bag[] bag = null;

        // Falls back to 3 sets when the constant is absent.
        int defaultMax = GlobalResources.GLOBAL_RESOURCES.constData.GetIntValueTry(GameConstants.EQUIP_SET_DEFAULT_SET_NO_MAX) ?? 3;
        string key = GameConstants.EQUIP_SET_FILED_NO_MARKAR + fieldPlayer.playerNo;
        // -1 is the "never stored" default. Stored 0 or less gives 1; stored 2 with max 3 gives 3;
        // stored 3 gives 4, which wraps to 1.
        int equipSetNo = PlayerPrefs.GetInt(key, -1);
        if (equipSetNo <= 0)
        {
            equipSetNo = 1;
        }
        else
        {
            equipSetNo += 1;
            if (equipSetNo > defaultMax)
            {
                equipSetNo = 1;
            }
        }

        // Set before the first request; every exit path below clears it again.
        waitAvaterSet = true;

        equipsetRes = null;
        yield return CommonApi.EquipSetEquipStart(
            (EquipSetEquipResponse dst) =>
            {
                equipsetRes = dst;
            },
            equipSetNo,
            true,
            false
        );

        // On a cancel result, set 1 is saved from the currently equipped and avatar items, while
        // any other set is saved from zero-filled arrays of 10 and 9 entries. The equip request is
        // then repeated once.
        if (equipsetRes.result == ServerApiResult.ServerErrorActionCancel)
        {
            long[] equipList = null;
            long[] avatarList = null;
            if (equipSetNo == 1)
            {
                yield return CommonApi.GetEquipInfoListStart(
                    (EquipListResponsePacket dst) =>
                    {
                        equipList = dst.inEquipItemList;
                        avatarList = dst.avatarItemList;
                    }
                );
            }
            else
            {
                equipList = new long[10];
                avatarList = new long[9];
            }

            yield return CommonApi.EquipSetSaveStart(
                (EquipSetSaveResponse dst) =>
                {
                },
                equipSetNo,
                equipList,
                avatarList
            );

            yield return CommonApi.EquipSetEquipStart(
                (EquipSetEquipResponse dst) =>
                {
                    equipsetRes = dst;
                },
                equipSetNo,
                true,
                false
            );
        }

        // Any non-OK result, including the retry's, exits without storing the number, so the next
        // call attempts the same set again.
        if (equipsetRes.result != ServerApiResult.ServerOk)
        {
            waitAvaterSet = false;
            yield break;
        }

        // The number is persisted only after a successful equip, which keeps the cycle in step
        // with the server.
        PlayerPrefs.SetInt(key, equipSetNo);
        ShortCutManager.m_inst.SetForceNotUseSkill(5f);

        res = null;
        yield return CommonApi.GetEquipInfoListStart(
            (EquipListResponsePacket dst) =>
            {
                res = dst;
            }
        );

        bag = null;
        yield return CommonApi.GetInventoryItemListStart(
            (InventoryListResponsePacket _obj) =>
            {
                bag = _obj.inBag;
            }
        );

        // Equipment and inventory fetched above are checked for shortcut skills, with 60f passed,
        // before the avatar is rebuilt.
        yield return ShortCutManager.m_inst.ShortcutSkillLearningCheck(bag, res, 60f, false);

        // The avatar update runs as its own coroutine; waitAvaterSet is cleared below without
        // waiting for it to finish.
        StartCoroutine(AvatarUtil.SetAvatarTask(this, res, bag));

        waitAvaterSet = false;
    }

    /// <summary>
    /// Same set cycle, cancel-save-retry and refresh as equipSetChangeTask. Only the two
    /// EquipSetEquipStart flags are swapped, to false then true.
    /// </summary>
    IEnumerator portalTouchRequestTask()
    {
        EquipSetEquipResponse equipsetRes = null;
        EquipListResponsePacket res = null;
        InventoryListResponsePacket.Bag[] bag = null;

        int defaultMax = GlobalResources.GLOBAL_RESOURCES.constData.GetIntValueTry(GameConstants.EQUIP_SET_DEFAULT_SET_NO_MAX) ?? 3;
        string key = GameConstants.EQUIP_SET_FILED_NO_MARKAR + fieldPlayer.playerNo;
        int equipSetNo = PlayerPrefs.GetInt(key, -1);
        // Same wrap as above, with the branches in the opposite order: a stored value of 0 or less
        // yields set 1.
        if (equipSetNo > 0)
        {
            equipSetNo += 1;
            if (equipSetNo > defaultMax)
            {
                equipSetNo = 1;
            }
        }
        else
        {
            equipSetNo = 1;
        }

        waitAvaterSet = true;

        equipsetRes = null;
        yield return CommonApi.EquipSetEquipStart(
            (EquipSetEquipResponse dst) =>
            {
                equipsetRes = dst;
            },
            equipSetNo,
            false,
            true
        );

        // The retry after saving also passes the swapped flags, so both requests in this task use
        // the same pair.
        if (equipsetRes.result == ServerApiResult.ServerErrorActionCancel)
        {
            long[] equipList = null;
            long[] avatarList = null;
            if (equipSetNo == 1)
            {
                yield return CommonApi.GetEquipInfoListStart(
                    (EquipListResponsePacket dst) =>
                    {
                        equipList = dst.inEquipItemList;
                        avatarList = dst.avatarItemList;
                    }
                );
            }
            else
            {
                equipList = new long[10];
                avatarList = new long[9];
            }

            yield return CommonApi.EquipSetSaveStart(
                (EquipSetSaveResponse dst) =>
                {
                },
                equipSetNo,
                equipList,
                avatarList
            );

            yield return CommonApi.EquipSetEquipStart(
                (EquipSetEquipResponse dst) =>
                {
                    equipsetRes = dst;
                },
                equipSetNo,
                false,
                true
            );
        }

        if (equipsetRes.result != ServerApiResult.ServerOk)
        {
            waitAvaterSet = false;
            yield break;
        }

        PlayerPrefs.SetInt(key, equipSetNo);
        ShortCutManager.m_inst.SetForceNotUseSkill(5f);

        res = null;
        yield return CommonApi.GetEquipInfoListStart(
            (EquipListResponsePacket dst) =>
            {
                res = dst;
            }
        );

        bag = null;
        yield return CommonApi.GetInventoryItemListStart(
            (InventoryListResponsePacket _obj) =>
            {
                bag = _obj.inBag;
            }
        );

        yield return ShortCutManager.m_inst.ShortcutSkillLearningCheck(bag, res, 60f, false);

        StartCoroutine(AvatarUtil.SetAvatarTask(this, res, bag));

        waitAvaterSet = false;
    }
}
