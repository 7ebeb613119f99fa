/*
 * Shows blocking error and message dialogs during startup, and provides small coroutines that wait
 * on startup state. The error dialogs build their text from the caller's message and StringTable
 * strings, and add error detail only when EnableDebugLog is set. Each dialog finds a scene object
 * to attach to and yields until the dialog task finishes. showRetryDlg and showMessageDlg first
 * wait for AllowShowDialog. The last two coroutines poll every frame until PlayerController.inst
 * exists or GameSystemBase.isInitFinished is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 初期化処理を行うクラスです。
/// </summary>
public partial class InitGameSystem : MonoBehaviour
{
    /// <summary>
    /// Unlike the other dialogs, this one does not wait for AllowShowDialog. Confirming it either
    /// quits the application on Android TV or opens the market URL elsewhere.
    /// </summary>
    private IEnumerator showRetry3Dlg(
        string msg,
        string err_code,
        string err_text,
        bool useRetry)
    {
        string message;

        // The error code follows the SystemUI39 label, so it is shown even when debug logging is
        // off.
        message =
            msg +
            Module.gwm<string>(1901822009u) +
            StringTable.SystemUI39 + err_code + Module.gwm<string>(3151007964u);

        // デバッグ時のみエラー情報を表示
        if (GameSystemBase.EnableDebugLog)
        {
            // A null err_text is replaced with an empty string, so the concatenation never prints
            // a null.
            message =
                message +
                Module.gwn<string>(58473371u) +
                (err_text != null ? err_text : string.Empty);
        }

        // The dialog coroutine is started on this found component rather than on this object, and
        // the dialog is attached to ope.gameObject.
        MonoBehaviour ope = GameObject.Find(Module.gwn<string>(3801310531u)).GetComponent<MonoBehaviour>();

        string button = StringTable.SystemUI32;

        // true:Android (or editor ) TV
        if (GameSystemBase.IsAndroidTVPlatform() == true)
        {
            // Android TV gets SystemUI51 as the button label, matching the quit action it triggers
            // below instead of the browser.
            button = StringTable.SystemUI51;
        }

        // リトライ可能なエラーの場合はリトライを選択できるように表示する。
        if (useRetry == true)
        {
            // With retry allowed, only a yes answer quits or opens the browser; a no answer just
            // closes the dialog and lets this coroutine end.
            yield return ope.StartCoroutine(
                CommonApiBase.YesNoDialogTask(
                    (bool isYes) =>
                    {
                        if (isYes)
                        {
                            if (GameSystemBase.IsAndroidTVPlatform() == true)
                            {
                                Application.Quit();
                            }
                            else
                            {
                                CommonUtilBase.SpawnBrowser(GameConstants.MarketURL);
                            }
                        }
                    },
                    StringTable.SystemUI4,
                    message,
                    button,
                    StringTable.RetryUI1,
                    true,
                    ope.gameObject
                )
            );

            // Once the dialog closes the caller resumes and tries its step again (the retry).
        }
        else
        {
            // Without retry, the single button always quits or opens the browser, so the player
            // cannot dismiss the error and continue.
            yield return ope.StartCoroutine(
                CommonApiBase.MessageBoxTask(
                    () =>
                    {
                        if (GameSystemBase.IsAndroidTVPlatform() == true)
                        {
                            Application.Quit();
                        }
                        else
                        {
                            CommonUtilBase.SpawnBrowser(GameConstants.MarketURL);
                        }
                    },
                    StringTable.SystemUI4,
                    message,
                    button,
                    true,
                    ope.gameObject,
                    null,
                    true
                )
            );
        }
    }

    private IEnumerator showRetryDlg(
        string msg,
        string err_code,
        string err_text,
        Action<bool> callback,
        bool useRetry = true
    )
    {
        string message;

        // Checks once per frame, so an error raised before dialogs are allowed is held until
        // AllowShowDialog becomes true.
        while (this.AllowShowDialog == false)
        {
            yield return null;
        }

        message =
            StringTable.SystemUI4 +
            Module.gwm<string>(4157182505u) +
            msg;

        // デバッグ時のみエラー情報を表示
        if (GameSystemBase.EnableDebugLog)
        {
            message =
                message +
                Module.gwn<string>(3451111244u) +
                this.subtask_count + Module.gwo<string>(1283031023u) +
                (err_text != null ? err_text : string.Empty);
        }

        // The dialog's only action quits the application, so any error shown here ends the game.
        message = message + Module.gwm<string>(3882410139u) + StringTable.SystemUI5;

        GameObject ope = GameObject.Find(Module.gwp<string>(3115240240u));

        // Yielding the task directly runs it as a nested coroutine, so this method resumes only
        // after the box closes.
        yield return CommonApiBase.MessageBoxTask(
            () =>
            {
                Application.Quit();
            },
            string.Empty,
            message,
            true,
            ope
        );
    }

    private IEnumerator showMessageDlg(string msg)
    {
        while (this.AllowShowDialog == false)
        {
            yield return null;
        }

        GameObject ope = GameObject.Find(Module.gwp<string>(3115240240u));

        // The close callback is empty, so dismissing this box lets the caller continue instead of
        // quitting.
        yield return CommonApiBase.MessageBoxTask(
            () =>
            {
            },
            string.Empty,
            msg,
            true,
            ope
        );
    }

    private IEnumerator waitPlayerController()
    {
        // There is no timeout: if the controller is never created, this coroutine never finishes.
        while (PlayerController.inst == null)
        {
            yield return null;
        }
    }

    /// <summary>
    /// 起動時初期化処理
    /// </summary>
    private IEnumerator unity_init_task()
    {
        // 初期化終了まで待機
        while (GameSystemBase.isInitFinished == false)
        {
            // updateProgress runs once per frame until initialization reports that it has
            // finished.
            this.updateProgress();
            yield return null;
        }
    }
}
