/*
 * Runs a one-shot resource download flow as a self-owned game object: on Awake it builds a path
 * list of screenshot asset bundles, drops paths already in the bundle cache, asks the user to
 * confirm, downloads the rest and shows a success or failure dialog. Execute drives every step in
 * sequence as one coroutine, sharing a single path array that BundleCachedCheck edits in place and
 * DownloadTask then reads. Progress and state are published through UnityEvents that the window
 * subscribes to in CreateWindow. The object destroys itself when the flow ends or is cancelled.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public class ResourceDownload : MonoBehaviour
{
    /// <summary>
    /// Carries a progress ratio, current count divided by the matching maximum.
    /// </summary>
    public class ProgressChangeEvent : UnityEvent<float> { };
    public class StateChangeEvent : UnityEvent<State> { };

    /// <summary>
    /// Time budget for the check loops; once a frame's stopwatch exceeds 10 ms, the loop yields
    /// until the next frame.
    /// </summary>
    protected const float CheckTimeMaxPerFrameMs = 10.0f;
    /// <summary>
    /// DownloadTask stops with a storage error when available storage drops below this many
    /// megabytes.
    /// </summary>
    protected const int NeedFreeSpaceMb = 30;

    private int _checkCountCurrent;
    private int _downloadCountCurrent;
    private State _state;

    private ProgressChangeEvent _onCheckProgressChanged = new ProgressChangeEvent();
    private ProgressChangeEvent _onDownloadProgressChanged = new ProgressChangeEvent();
    private StateChangeEvent _onStateChanged = new StateChangeEvent();

    protected readonly string assetExtension = ".unity3d";

    #region public methods

    /// <summary>
    /// Returns the shared AssetBundleManager.inst instance used for cache checks and downloads.
    /// </summary>
    protected virtual AssetBundleManager assetBundleManager { get { return AssetBundleManager.inst; } }
    protected virtual ResourceDownloadWindow window { get; set; }

    public virtual ProgressChangeEvent onCheckProgressChanged { get { return _onCheckProgressChanged; } }
    public virtual ProgressChangeEvent onDownloadProgressChanged { get { return _onDownloadProgressChanged; } }
    public virtual StateChangeEvent onStateChanged { get { return _onStateChanged; } }

    /// <summary>
    /// Setter raises onCheckProgressChanged only on a real change, so repeated equal writes send no
    /// events.
    /// </summary>
    public virtual int checkCountCurrent
    {
        get { return _checkCountCurrent; }
        set
        {
            if (value == _checkCountCurrent)
            {
                return;
            }

            _checkCountCurrent = value;
            // Example: value 5 with checkCountMax 20 sends 0.25; float division means a zero
            // maximum yields NaN or Infinity rather than an exception.
            onCheckProgressChanged.Invoke((float)value / checkCountMax);
        }
    }

    public virtual int checkCountMax { get; protected set; }

    public virtual int downloadCountCurrent
    {
        get { return _downloadCountCurrent; }
        protected set
        {
            if (value == _downloadCountCurrent)
            {
                return;
            }

            _downloadCountCurrent = value;
            // Ratio against downloadCountMax, which BundleCachedCheck sets to the full path count.
            onDownloadProgressChanged.Invoke((float)value / downloadCountMax);
        }
    }

    public virtual int downloadCountMax { get; protected set; }

    public virtual State state
    {
        get { return _state; }
        protected set
        {
            if (_state == value)
            {
                return;
            }

            _state = value;
            // Listeners see each state only once because equal assignments return early.
            onStateChanged.Invoke(value);
        }
    }

    /// <summary>
    /// ResourceDownload空オブジェクトを作成する
    /// </summary>
    public static ResourceDownload Create()
    {
        // AddComponent runs Awake at once, so the flow starts as soon as Create returns.
        var downloaderObject = new GameObject(typeof(ResourceDownload).Name);
        return downloaderObject.AddComponent<ResourceDownload>();
    }

    #endregion

    #region public methods

    protected virtual void Awake()
    {
        // Execute runs on this component, so destroying the game object also stops the whole flow.
        StartCoroutine(Execute());
    }

    protected virtual void OnDestroy()
    {
        // Removes the window when the object is destroyed by Cancel, by the cancelled confirm
        // dialog or at the end of Execute.
        DestroyWindow();

        onCheckProgressChanged.RemoveAllListeners();
        onDownloadProgressChanged.RemoveAllListeners();
    }

    protected virtual void CreateWindow()
    {
        var asset = Resources.Load<GameObject>("Prefabs/UI/ResourceDownload/Window");
        var windowObject = Instantiate(asset);
        // Passing false keeps the prefab's local layout instead of preserving its world position
        // under the UI root.
        windowObject.transform.SetParent(GameSystemBase.UIRoot.transform, false);
        window = windowObject.GetComponent<ResourceDownloadWindow>();
        // Closing the window cancels the flow through Cancel.
        window.onCloseClicked.AddListener(Cancel);
        onStateChanged.AddListener(window.UpdateState);
        // The listener added above reports only later changes, so the current state is pushed once
        // here.
        window.UpdateState(state);
        onCheckProgressChanged.AddListener(window.UpdateCheckProgress);
        onDownloadProgressChanged.AddListener(window.UpdateDownloadProgress);
    }

    protected virtual void DestroyWindow()
    {
        // Unity's bool conversion also treats an already destroyed window as false, so repeated
        // calls are harmless.
        if (!window)
        {
            return;
        }

        window.onCloseClicked.RemoveListener(Cancel);
        Destroy(window.gameObject);
    }

    /// <summary>
    /// dest receives the user's yes/no choice; Execute waits until this dialog's object is no
    /// longer active in the hierarchy.
    /// </summary>
    protected virtual GameObject CreateComfirmDialog(Action<bool> dest)
    {
        var asset = Resources.Load<GameObject>("Prefabs/UI/ResourceDownload/YesNoDialog");
        var dialogObject = Instantiate(asset);
        dialogObject.transform.SetParent(GameSystemBase.UIRoot.transform, false);
        YesNoWindow window = dialogObject.AddComponent<YesNoWindow>();
        window.ResFunc = dest;
        window.SetText(StringTable.GetStringTable(StringTable.TableData._5555), StringTable.GetStringTable(StringTable.TableData._5556));
        window.SetButtonText(StringTable.GetStringTable(StringTable.TableData._11), StringTable.GetStringTable(StringTable.TableData._12));
        return window.gameObject;
    }

    protected virtual GameObject CreateSuccessDialog()
    {
        var okWindow = OKWindow.Create();
        okWindow.SetText(StringTable.GetStringTable(StringTable.TableData._5559), StringTable.GetStringTable(StringTable.TableData._5560));
        okWindow.SetModal();
        okWindow.SetButtonText(StringTable.GetStringTable(StringTable.TableData._0));
        return okWindow.gameObject;
    }

    protected virtual GameObject CreateFailureDialog()
    {
        var okWindow = OKWindow.Create();
        okWindow.SetText(StringTable.GetStringTable(StringTable.TableData._5561), StringTable.GetStringTable(StringTable.TableData._5562));
        okWindow.SetModal();
        okWindow.SetButtonText(StringTable.GetStringTable(StringTable.TableData._0));
        return okWindow.gameObject;
    }

    /// <summary>
    /// Sets checkCountMax to the element total of both data sets before state switches to
    /// PathCheck, then hands the collected paths to pathListDest as an array.
    /// </summary>
    protected virtual IEnumerator NeedResourceCheck(Action<string[]> pathListDest)
    {
        var pathList = new List<string>();
        checkCountCurrent = 0;
        checkCountMax = 0;

        // フィールド画像
        var fieldData = GlobalResources.GLOBAL_RESOURCES.fieldData;
        checkCountMax += fieldData.elementCount;

        // モンスター画像
        var monsterData = GlobalResources.GLOBAL_RESOURCES.monsterData;
        checkCountMax += monsterData.elementCount;

        state = State.PathCheck;
        yield return TargetMapCheck(pathList, fieldData);
        yield return TargetMonsterCheck(pathList, monsterData);

        pathListDest(pathList.ToArray());
    }

    /// <summary>
    /// Adds only the entry whose key equals 12600000; every entry still advances checkCountCurrent.
    /// </summary>
    protected virtual IEnumerator TargetMapCheck(List<string> list, FieldData fieldData)
    {
        var stopwatch = new Stopwatch();
        var targetDir = "ScreenshotResources/Field/";

        // Loop body runs exactly once because it ends in break.
        while (true)
        {
            stopwatch.Start();

            foreach (var idMap in fieldData)
            {
                var key = idMap.Key;
                var value = idMap.Value;
                var resourceName = value.data.imageSetName;
                var path = targetDir + resourceName + assetExtension;
                checkCountCurrent += 1;

                if (key != 12600000)
                {
                    continue;
                }

                list.Add(path);

                // Budget check sits after the Add, so it is reached only for the matching entry.
                if (stopwatch.ElapsedMilliseconds > CheckTimeMaxPerFrameMs)
                {
                    stopwatch.Stop();
                    // Resetting around the yield starts a fresh budget each frame, so time spent
                    // waiting is not counted.
                    stopwatch.Reset();
                    yield return null;
                    stopwatch.Start();
                }
            }

            stopwatch.Stop();
            stopwatch.Reset();
            break;
        }
    }
    protected virtual IEnumerator TargetMonsterCheck(List<string> list, MonsterData monsterData)
    {
        var stopwatch = new Stopwatch();
        var targetDir = "ScreenshotResources/Monster/";

        while (true)
        {
            stopwatch.Start();

            foreach (var idMonster in monsterData)
            {
                // Keys are zero-padded to at least six digits; for example, 1234 becomes "001234",
                // whose third digit "1" is kept, while 127001 has third digit "7" and is skipped.
                var id = idMonster.Key.ToString("D6");
                var thirdDigit = id.Substring(2, 1);
                if (thirdDigit == "7")
                {
                    continue;
                }

                // Example: key 5 gives "ScreenshotResources/Monster/M_000005/M_000005.unity3d".
                var path = targetDir + string.Format("M_{0}", id) + "/" + string.Format("M_{0}", id) + assetExtension;
                list.Add(path);
                checkCountCurrent += 1;

                if (stopwatch.ElapsedMilliseconds > CheckTimeMaxPerFrameMs)
                {
                    stopwatch.Stop();
                    stopwatch.Reset();
                    yield return null;
                    stopwatch.Start();
                }
            }

            stopwatch.Stop();
            stopwatch.Reset();
            break;
        }
    }

    /// <summary>
    /// Replaces each cached path with null in the caller's array, which is the same array Execute
    /// later passes to DownloadTask, so cached bundles are skipped there.
    /// </summary>
    protected virtual IEnumerator BundleCachedCheck(string[] pathList)
    {
        var stopwatch = new Stopwatch();
        int count = 0;
        while (true)
        {
            stopwatch.Start();

            downloadCountMax = pathList.Length;
            state = State.PrevLoad;
            // count is declared outside the loop, so it is not reset when the loop resumes after a
            // yield.
            for (; count < pathList.Length; count++)
            {
                if (assetBundleManager.isCachedFromPath(pathList[count]))
                {
                    pathList[count] = null;
                }
                // Counts every path checked, cached or not, against downloadCountMax.
                downloadCountCurrent++;

                if (stopwatch.ElapsedMilliseconds > CheckTimeMaxPerFrameMs)
                {
                    stopwatch.Stop();
                    stopwatch.Reset();
                    yield return null;
                    stopwatch.Start();
                }
            }

            stopwatch.Stop();
            stopwatch.Reset();
            break;
        }
    }

    /// <summary>
    /// Downloads paths one at a time; the first storage shortfall or download error is reported
    /// through isErrorDest, sets Failure and ends the task without trying the remaining paths.
    /// </summary>
    protected virtual IEnumerator DownloadTask(string[] pathList, Action<string> isErrorDest)
    {
        for (int count = 0; count < pathList.Length; count++)
        {
            {
                var current = count;
                var errorText = (string)null;
                // Checked before every entry, including null ones, so low storage stops the task
                // even when nothing remains to fetch.
                if (PluginUtil.AvailableStorageMB < NeedFreeSpaceMb)
                {
                    isErrorDest("ストレージが足りません。\nエラーが起きました。");
                    state = ResourceDownload.State.Failure;
                    yield break;
                }

                state = State.Download;
                errorText = null;
                if (string.IsNullOrEmpty(pathList[current])) { continue; }
                // Runs on the manager's coroutine and waits for it; the callback stores any error
                // message in errorText.
                yield return assetBundleManager.StartCoroutine(assetBundleManager.downloadResourceTask((res) => errorText = res, pathList[current], true));

                if (!string.IsNullOrEmpty(errorText))
                {
                    isErrorDest(errorText);
                    state = ResourceDownload.State.Failure;
                    yield break;
                }
                // Advanced only after a download that reports no error.
                downloadCountCurrent++;
            }
        }

        // Reached only when no entry failed, including when every path was null.
        state = ResourceDownload.State.Success;
        yield break;
    }

    public virtual void Cancel()
    {
        state = State.Cancelled;
        // Destroying the object stops Execute and triggers OnDestroy cleanup.
        Destroy(gameObject);
    }

    protected virtual IEnumerator Execute()
    {
        var okflag = false;
        var errorText = (string)null;
        var dlList = (string[])null;
        GameObject dlDialog = null;

        CreateWindow();

        dlList = null;
        // dlList is filled by the callback when the check finishes, before BundleCachedCheck runs.
        yield return NeedResourceCheck((res) => { dlList = res; });

        yield return BundleCachedCheck(dlList);

        //ダイアログを表示してOk/Cancelを選ばせる
        dlDialog = CreateComfirmDialog((res) => { okflag = res; });

        //ダイアログが消えるまでまちます
        while (dlDialog.activeInHierarchy) { yield return null; }
        // Polling activeInHierarchy means the flow continues only after the dialog deactivates
        // itself.
        Destroy(dlDialog);

        //Cancelされたらここで中断
        if (!okflag) { Destroy(gameObject); yield break; }

        errorText = null;
        yield return DownloadTask(dlList, (res) => errorText = res);

        // The progress window is removed before the result dialog appears.
        DestroyWindow();

        //ダウンロード終わったよ
        if (!string.IsNullOrEmpty(errorText))
        {
            dlDialog = CreateFailureDialog();
        }
        else
        {
            dlDialog = CreateSuccessDialog();
        }

        //OKダイアログが消えるまでまちます
        while (dlDialog.activeInHierarchy) { yield return null; }

        Destroy(dlDialog);
        // Final step; OnDestroy then clears the remaining listeners.
        Destroy(gameObject);
    }
    #endregion

    /// <summary>
    /// Execute moves through these in order; Init is the default value until PathCheck, and
    /// Cancelled comes only from Cancel.
    /// </summary>
    public enum State
    {
        Init,
        PathCheck,
        PrevLoad,
        Download,
        Success,
        Failure,
        Cancelled,
    }
}
