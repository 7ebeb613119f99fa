/*
 * Two coroutines tear down a logged-in session and handle the return-home choice, and both share
 * the returnHomeDialog field. ReturnToTitleTask closes any open dialog and portrait mode, fades
 * out, sends a field-exit packet and closes the socket. It then clears the state of many managers,
 * runs a settings check behind a loading window, loads a scene asynchronously and finally
 * repositions the character. OpenReturnHomeDialogTask shows either a revival-item dialog or a
 * return-home-point dialog, waits for a choice or for the dialog to vanish, and passes the result,
 * possibly null, to a callback.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class NetManager : MonoBehaviour
{
    private IEnumerator ReturnToTitleTask()
    {
        SceneManager.invalidGamePlay = true;
        if (this.returnHomeDialog != null)
        {
            UnityEngine.Object.DestroyImmediate(this.returnHomeDialog.gameObject, true);
            this.returnHomeDialog = null;
        }
        if (PortraitMode.instance)
        {
            PortraitMode.instance.EndPortrait();
            // EndPortrait may not clear the instance at once, so this polls once per frame until
            // it is gone.
            while (PortraitMode.instance)
            {
                yield return null;
            }
        }
        // The music fade starts only when FadeOutTask returns true; the later WaitWhile on
        // IsOnFadeOut lets that fade finish before the UI is hidden.
        if (this.FadeOutTask())
        {
            SoundManager.inst.BgmFadeOut(fadeTime);
        }
        this.m_seatNo = 0;
        this.isLogined = false;
        // The 0.35-second pause happens only when GuildChangeMasterForceNoAnswer returns true, and
        // it comes before the socket is closed.
        if (FriendManager.m_inst != null && FriendManager.m_inst.GuildChangeMasterForceNoAnswer())
        {
            yield return new WaitForSeconds(0.35f);
        }
        // The exit request is sent before the socket closes. Exceptions are discarded, and the
        // finally block nulls socketWapper whether or not sending or closing threw.
        try
        {
            if (this.socketWapper != null)
            {
                var requestPacket = new MobfieldOutRequest();
                this.SendPacket(requestPacket, true);
                this.CloseSocket();
            }
        }
        catch (Exception ex)
        {
        }
        finally
        {
            this.socketWapper = null;
        }
        this.last_connect_port = 0;
        yield return new WaitWhile(() => this.IsOnFadeOut());
        this.HideUGUI();
        if (PvStartTimer.inst)
        {
            PvStartTimer.inst.Destroy();
        }
        if (ConnectingDialogBase.Inst)
        {
            ConnectingDialogBase.Inst.Destroy();
        }
        if (UGUI.PagedMessageWindow.IsCreated())
        {
            UGUI.PagedMessageWindow.DestroyWindow();
        }
        if (TutorialPagedMessageWindow.IsCreate())
        {
            TutorialPagedMessageWindow.WindowDestroy();
        }
        SceneManager.autoQuestManager.EndAutoQuest();
        if (GuideArrow.inst)
        {
            GuideArrow.inst.DestroyObject();
        }
        if (DamageView.inst)
        {
            DamageView.inst.DestroyDamageSprites();
        }
        UIManager.MainUIVisible = false;
        if (FriendManager.m_inst)
        {
            FriendManager.m_inst.ApplyListReset();
        }
        if (AchievementManager.m_inst)
        {
            AchievementManager.m_inst.Reset();
        }
        GameSystem.inst.loginBonusReceive.ClearLoginBonusInfo();
        MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.All);
        RewardBoxIcon.IconDelete();
        MailNotifyWindow.InitNotifyFlag();
        this.invincibleTime = null;
        this.ClearAsycnOrderProcess();
        CommonApi.ResetBlockRequestedInventoryList();
        GameSystem.inst.guideLineManager.ClearCache();
        SceneManager.fieldObjectManager.ClearQuestCache();
        GameSystem.inst.questManager.Reset();
        SceneManager.Reset();
        GameSystem.inst.chatDatas.LogClear();
        GameSystem.inst.chatDatas.RemarkTypeClear();
        WvWLog.Delete();
        // The index is reset before the label refresh so the label reads 0.
        ShortCutManager.m_inst.ShortCutIndex = 0;
        UIManager.playerControlPad.shortcutChangeButton.ShortCutIndexLabelChange();
        ShortCutManager.m_inst.ResetShortcutButton();
        ShortCutManager.m_inst.Mode = ShortcutMode.Normal;
        ShortCutManager.m_inst.loginCharaNo = 0;
        PlayerController.inst.fixedAvatarType = FieldPlayerController.FixedAvatarType.None;
        PlayerController.inst.tempAvatarDisplay = null;
        this.CreateLoadingWindow(false);
        // Progress goes 0 of 1 during the settings check, then is set to 1 of 1 before the window
        // closes.
        this.progress_current = 0;
        this.progress_max = 1;
        yield return CommonUtil.CheckAvabelSettingTask();
        this.progress_current = this.progress_max;
        this.DestroyLoadingWindow();
        this.progress_max = 0;
        this.progress_current = 0;
        AsyncOperation loadOperation = Application.LoadLevelAsync(Module.gwo<string>(3041416384u));
        // Yielding the AsyncOperation resumes only after the scene load completes, so the position
        // and camera changes below apply to the loaded scene.
        yield return loadOperation;
        this.SetCharacterPosition(new Vector3(0f, 0f, 32f), true);
        PlayerCamera.inst.enabled = false;
        Array.Clear(this.reloginLastTimes, 0, this.reloginLastTimes.Length);
    }

    private IEnumerator OpenReturnHomeDialogTask(Action<ReturnType?> dest, InventoryListResponsePacket.Bag[] revivalItems, InventoryListResponsePacket.Bag? defaultSelectBag)
    {
        // A null callback is replaced with a no-op so the final call needs no check.
        if (dest == null)
        {
            dest = (res) => { };
        }
        if (this.returnHomeDialog)
        {
            UnityEngine.Object.DestroyImmediate(this.returnHomeDialog.gameObject, true);
            this.returnHomeDialog = null;
        }
        ReturnType? type = null;
        // The revival dialog needs both a non-empty item array and a default bag. An empty array
        // or a missing bag falls back to the return-home-point dialog.
        if (revivalItems.Length > 0 && defaultSelectBag.HasValue)
        {
            this.returnHomeDialog = RevivalItemUseDialog.Create((ReturnType res) => type = res, revivalItems, defaultSelectBag.Value);
        }
        else
        {
            this.returnHomeDialog = ReturnHomePointDialog.CreateDialog((ReturnType res) => type = res);
        }
        UIManager.inst.AllUIDelete();
        // If the dialog is destroyed elsewhere before a choice, type stays null and the callback
        // receives null.
        yield return new WaitUntil(() => type.HasValue || !this.returnHomeDialog);
        if (this.returnHomeDialog)
        {
            UnityEngine.Object.DestroyImmediate(this.returnHomeDialog);
        }
        dest(type);
    }
}
