/*
 * Runs the game's startup sequence and tracks its loading progress. Unity runs the iterator
 * returned by Start as a coroutine, and StartRoutine's fields carry that run's references and
 * strings between steps. Each other IEnumerator method builds a routine object, copies its
 * arguments (and often this component as owner) into it and returns it without running it, so the
 * caller must yield or start it. The plain subtask counter and the three per-area counters in this
 * class, together with GameSystemBase's progress values, feed one loading-bar fraction in
 * updateProgress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using com.garnorex.auth;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
//using WebAPI; (nothing in InitGameSystem uses it; WebAPI is a class to TechBattleRoomSelectMenu)

public partial class InitGameSystem : MonoBehaviour
{
    private sealed partial class StartRoutine : IEnumerator<object>, IDisposable, IEnumerator
    {
        internal DateTime startTime;

        internal PluginReceiver pluginReceiver;

        internal string text1;

        internal string text2;

        internal string[] textArray;

        internal string text3;

        internal GameObject gameObject1;

        internal UIRoot uiRoot;

        internal HostAndPort hostAndPort;

        internal GameObject gameObject2;

        internal string text4;

        internal string text5;

        internal bool flag;

        internal string text6;

        internal AppsFlyerService appsFlyerService;

        internal AtlasResourcesLoader atlasResourcesLoader;

        internal Coroutine coroutine;

        internal AsyncOperation asyncOperation;

        internal int count;

        internal string text7;

        internal GameObject gameObject3;

        /// <summary>
        /// Set by Start to the component that created the routine.
        /// </summary>
        internal InitGameSystem owner;

        internal object current;

        internal bool disposing;

        internal int state;

        private Scope1 scope1;

        private Scope2 scope2;

        /// <summary>
        /// This and the other cached delegates are static, so one instance is shared by every
        /// StartRoutine object.
        /// </summary>
        private static Action cachedAction;

        private Scope3 scope3;

        private static Action<AuthResultCode, bool> cachedAuthCallback1;

        private Scope4 scope4;

        private Scope5 scope5;

        private static Action<AuthResultCode, bool> cachedAuthCallback2;

        private Scope6 scope6;

        private Scope7 scope7;

        private static Action<bool> cachedResultCallback;

        private static Action<ServerApiResult> cachedServerApiCallback;
    }

    private int subtask_count;

    /// <summary>
    /// Weight of the plain subtasks in the progress total. subtask_count, raised one at a time by
    /// SubtaskCountUp, is measured against it.
    /// </summary>
    private int subtask_num = 27;

    private float multilingual_task_count;

    private float sys_dat_task_count;

    private float sys_motion_task_count;

    /// <summary>
    /// Fixed weights for the multilingual, system data and motion stages. They sit next to their
    /// running counts in the progress ratio.
    /// </summary>
    private readonly float multilingual_task_num = 30f;

    private readonly float sys_dat_task_num = 20f;

    private readonly float sys_motion_task_num = 5f;

    /// <summary>
    /// ShowOfficialSiteDialog and ShowErrorDialog take a parameter with this same name, which hides
    /// this field inside them, so their routines receive the argument and not this field.
    /// </summary>
    private string err_text;


    private bool isPubPlayer;

    private bool timeoutWebApi;

    private LoadingStatusReporter load_status_repo;

    public static int usedMemAtAppStart;

    public static int freeMemAtAppStart;

    public bool IsDoneInit
    {
        get;
        private set;
    }

    public bool AllowShowDialog
    {
        get;
        set;
    }

    public int? charaCount
    {
        get;
        private set;
    }

    [DebuggerHidden]
    private IEnumerator Start()
    {
        // The routine is returned unstarted, and Unity drives it because Start returns
        // IEnumerator.
        StartRoutine routine = new StartRoutine();
        routine.owner = this;
        return routine;
    }

    private void SubtaskCountUp()
    {
        // The overall count rises here, but the bar's overall fraction changes only when
        // updateProgress is next called.
        subtask_count++;
        if (GameLogoScene.inst != null)
        {
            // Clears the sub-progress bar so the next subtask starts from zero.
            GameLogoScene.inst.m_LoadingCom.SetSubProgress(0f);
        }
    }

    public void updateProgress()
    {
        if (GameLogoScene.inst != null)
        {
            // Done and total weights pair up term by term. With subtask_count 9, the other counts
            // 0 and GameSystemBase's totals 0, the total is 27+0+30+20+5+0 = 82, and the bar gets
            // 9/82 ≈ 0.11.
            float doneWeight = (float)subtask_count + (float)GameSystemBase.currentProgress + multilingual_task_count + sys_dat_task_count + sys_motion_task_count + (float)GameSystemBase.currentShaderProgress;
            float totalWeight = (float)subtask_num + (float)GameSystemBase.totalProgress + multilingual_task_num + sys_dat_task_num + sys_motion_task_num + (float)GameSystemBase.totalShaderProgress;
            GameLogoScene.inst.m_LoadingCom.SetProgress(doneWeight / totalWeight);
        }
        // The reporter receives only the plain subtask count, not the weighted fraction.
        if (load_status_repo != null)
        {
            load_status_repo.SetSubtaskCount(subtask_count);
        }
    }

    [DebuggerHidden]
    private IEnumerator DisplayTermsOfService()
    {
        // No owner is set, unlike most routines here.
        DisplayTermsOfServiceRoutine routine = new DisplayTermsOfServiceRoutine();
        return routine;
    }

    [DebuggerHidden]
    private IEnumerator ShowOfficialSiteDialog(string msg, string err_code, string err_text, bool useRetry)
    {
        ShowOfficialSiteDialogRoutine routine = new ShowOfficialSiteDialogRoutine();
        routine.msg = msg;
        routine.err_code = err_code;
        routine.err_text = err_text;
        routine.owner = this;
        routine.useRetry = useRetry;
        return routine;
    }

    [DebuggerHidden]
    public static IEnumerator OfficialSiteDialogTask(string msg, string err_code, string err_text, bool useRetry)
    {
        OfficialSiteDialogTaskRoutine routine = new OfficialSiteDialogTaskRoutine();
        routine.msg = msg;
        routine.err_code = err_code;
        routine.err_text = err_text;
        routine.useRetry = useRetry;
        return routine;
    }

    [DebuggerHidden]
    private IEnumerator ShowErrorDialog(string msg, string err_text)
    {
        ShowErrorDialogRoutine routine = new ShowErrorDialogRoutine();
        routine.msg = msg;
        routine.err_text = err_text;
        routine.owner = this;
        return routine;
    }

    [DebuggerHidden]
    private IEnumerator ShowDialog(string msg)
    {
        ShowDialogRoutine routine = new ShowDialogRoutine();
        routine.msg = msg;
        routine.owner = this;
        return routine;
    }

    [DebuggerHidden]
    public IEnumerator wait_for_init_playerctrl()
    {
        // No owner is set on this routine either.
        WaitForInitPlayerCtrlRoutine routine = new WaitForInitPlayerCtrlRoutine();
        return routine;
    }

    [DebuggerHidden]
    public IEnumerator wait_for_init_scene()
    {
        WaitForInitSceneRoutine routine = new WaitForInitSceneRoutine();
        routine.owner = this;
        return routine;
    }

    public static IEnumerator VersionCheck()
    {
        // Same as VersionCheck(null): the routine is built with no InitGameSystem reference.
        return InitGameSystem.VersionCheck(null);
    }

    [DebuggerHidden]
    public static IEnumerator VersionCheck(InitGameSystem initGameSystem)
    {
        VersionCheckRoutine routine = new VersionCheckRoutine();
        routine.initGameSystem = initGameSystem;
        return routine;
    }

    [DebuggerHidden]
    public static IEnumerator ServerVersionCheck()
    {
        ServerVersionCheckRoutine routine = new ServerVersionCheckRoutine();
        return routine;
    }

    private void CheckFreeMemorySpace()
    {
        long heapAvailableSize = PluginUtil.GetHeapAvailableSize();
        // Bytes are turned into whole mebibytes by two integer divisions, which drop any
        // remainder; for example, 1,610,612,736 bytes gives 1536. The low-memory case applies only
        // on Android, when that value is below the platform threshold.
        bool lowMemory = Application.platform == RuntimePlatform.Android && heapAvailableSize / 1024L / 1024L < AvabelSetting.Instance.GetDataOnPlatform().FreeMemorySpaceThreshold;
        // When memory is low or a forced option setting is requested, the preference values below
        // are overwritten.
        if (lowMemory || AvabelSetting.Instance.NeedForceOptionSetting)
        {
            // Fixed integer values are stored under preference keys, some taken from
            // OptionGraphicSettingWindow constants and some looked up through Module.
            PlayerPrefs.SetInt(Module.gwm<string>(2792392710u), 4);
            PlayerPrefs.SetInt(OptionGraphicSettingWindow.GRA_SCREEN_SIZE_PREFS_KEY, 0);
            PlayerPrefs.SetInt(Module.gwm<string>(3374604968u), 1);
            PlayerPrefs.SetInt(Module.gwl<string>(3591010963u), 1);
            PlayerPrefs.SetInt(Module.gwl<string>(2146750966u), 0);
            PlayerPrefs.SetInt(Module.gwl<string>(1342559687u), 2);
            PlayerPrefs.SetInt(Module.gwp<string>(811519028u), 0);
            PlayerPrefs.SetInt(Module.gwn<string>(4149453693u), 2);
            PlayerPrefs.SetInt(OptionGraphicSettingWindow.GRA_PET_DISP_PREFS_KEY, 0);
            PlayerPrefs.SetInt(OptionGraphicSettingWindow.GRA_SUMMON_DISP_PREFS_KEY, 2);
        }
        // Runs on every call, whether or not the preferences were overwritten. load_status_repo is
        // used with no null check here, unlike in updateProgress, so it must be set before this
        // method runs. The mebibyte value is cast to int.
        load_status_repo.SetAvailableMemSize((int)(heapAvailableSize / 1024L / 1024L));
        load_status_repo.Progress();
    }

    [DebuggerHidden]
    private IEnumerator CheckReviewInfo(string webApiRequestParam)
    {
        CheckReviewInfoRoutine routine = new CheckReviewInfoRoutine();
        routine.webApiRequestParam = webApiRequestParam;
        routine.owner = this;
        return routine;
    }

    [DebuggerHidden]
    private IEnumerator CheckMaintenanceState(Action<bool> result, string webApiRequestParam)
    {
        CheckMaintenanceStateRoutine routine = new CheckMaintenanceStateRoutine();
        // The caller passes a callback that receives a bool, and the routine keeps it with the
        // request parameter.
        routine.result = result;
        routine.webApiRequestParam = webApiRequestParam;
        routine.owner = this;
        return routine;
    }

    [DebuggerHidden]
    private IEnumerator CheckOpenBrowser(string webApiRequestParam)
    {
        CheckOpenBrowserRoutine routine = new CheckOpenBrowserRoutine();
        routine.webApiRequestParam = webApiRequestParam;
        routine.owner = this;
        return routine;
    }

    [DebuggerHidden]
    private IEnumerator CheckDispTitle(string webApiRequestParam)
    {
        CheckDispTitleRoutine routine = new CheckDispTitleRoutine();
        routine.webApiRequestParam = webApiRequestParam;
        routine.owner = this;
        return routine;
    }

    [DebuggerHidden]
    private IEnumerator DownloadSystemDatRevisionInfo()
    {
        // Like the two loaders below, this only builds a routine tied to this component. Its work
        // happens when the caller runs it.
        DownloadSystemDatRevisionInfoRoutine routine = new DownloadSystemDatRevisionInfoRoutine();
        routine.owner = this;
        return routine;
    }

    [DebuggerHidden]
    private IEnumerator LoadMultiLanguage()
    {
        LoadMultiLanguageRoutine routine = new LoadMultiLanguageRoutine();
        routine.owner = this;
        return routine;
    }

    [DebuggerHidden]
    private IEnumerator LoadSystemData()
    {
        LoadSystemDataRoutine routine = new LoadSystemDataRoutine();
        routine.owner = this;
        return routine;
    }
}
