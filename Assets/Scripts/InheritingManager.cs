/*
 * Runs the account-transfer flow as coroutines on a temporary GameObject: a static entry point
 * creates a manager component, waits on its coroutine, then destroys the object. Execute loops
 * through a main window and a method-selection window, then runs the chosen account-menu, Google
 * sign-in or phone step, and returns to the main window whenever a step fails. ExecuteSms offers
 * only phone calling or registration, once, with no retry. Each step reports through a callback
 * that the caller's lambda stores in a local. Nested subclasses override the entry point and steps
 * per platform, and Create attaches the Android variant.
 */
using System;
using System.Collections;
using UnityEngine;

using Avabel;
using auth;
using com.garnorex.auth;

// 引き継ぎ管理クラス.
public class InheritingManager : MonoBehaviour
{
    /// <summary>
    /// Passes the same flags as the base entry point, so the Google sign-in choice is hidden.
    /// </summary>
    protected class iOS : InheritingManager
    {
        protected override Coroutine StartInherit(Action<bool> dest)
        {
            return this.StartCoroutine(this.StartInheritInternal(dest, isAccount: true, isGoogleSignIn: false, isSms: true));
        }
    }

    /// <summary>
    /// Enables the Google sign-in choice and replaces the base Google step, which only reports
    /// false, with a retrying sign-in loop.
    /// </summary>
    protected class Android : InheritingManager
    {
        protected override Coroutine StartInherit(Action<bool> dest)
        {
            return this.StartCoroutine(this.StartInheritInternal(dest, isAccount: true, isGoogleSignIn: true, isSms: true));
        }

        // Googleアカウントログイン開始
        protected override IEnumerator StartInheritGoogleSignIn(Action<bool> dest)
        {
            // 引き継ぎ処理開始.
            while (true)
            {
                // 受け取ったアクセスキーの状態からログインする.
                AuthResultCode resultCode = AuthResultCode.UNKNOWN;
                // If the callback never runs, resultCode stays UNKNOWN, which matches neither
                // success nor a handled error, so the loop calls GoogleSignIn again.
                yield return Avabel.Context.AlvotoAuthService.GoogleSignIn((AuthResultCode code, bool change) => { resultCode = code; });
                if (Avabel.Context.AlvotoAuthService.isGoogleSignInSuccess(resultCode))
                {
                    break;
                }

                // Reporting false makes StartInheritInternal show its main window again.
                if (resultCode == AuthResultCode.ERROR_PERMISSION_CANCELLED)
                {
                    // ログインせずに終了したのでエラー終了.
                    dest(false);
                    yield break;
                }

                // No dest call here, so the caller's flag keeps its initial false and
                // StartInheritInternal continues to its main window after the close dialog is
                // shown; any other unhandled code retries the sign-in.
                if (resultCode == AuthResultCode.ERROR_CANT_FIND_GOOGLE_ACCOUNT)
                {
                    // 認証プラグインの情報を破棄.
                    PaidShop.PaidShopUtil.DeleteCache();

                    Avabel.DialogUtil.ApplicationCloseDialog();
                    yield break;
                }
            }

            // ログインに成功したのでtrue.
            dest(true);
            yield break;
        }
    }

    /// <summary>
    /// Both phone steps wait one second and report ClosedByWeb, which is not CallingSuccess, so
    /// every phone path counts as failed here.
    /// </summary>
    protected class Editor : InheritingManager
    {
        protected override Coroutine StartInherit(Action<bool> dest)
        {
            return this.StartCoroutine(this.StartInheritInternal(dest, isAccount: true, isGoogleSignIn: true, isSms: true));
        }

        // 電話番号認証
        protected override IEnumerator StartCallingSmsAuth(Action<SMSAuth.SMSAuthResultCode> dest)
        {
            // 1秒待たせてアクションに結果を渡す
            yield return new WaitForSeconds(1.0f);
            dest(SMSAuth.SMSAuthResultCode.ClosedByWeb);
            yield break;
        }

        // 電話番号登録
        protected override IEnumerator StartRegisterSmsAuth(Action<SMSAuth.SMSAuthResultCode> dest)
        {
            // 1秒待たせてアクションに結果を渡す
            yield return new WaitForSeconds(1.0f);
            dest(SMSAuth.SMSAuthResultCode.ClosedByWeb);
            yield break;
        }
    }

    public InheritingManager() { 
    }

    // インスタンスを作成.
    protected static InheritingManager Create()
    {
        // The coroutines run on the component added to this object, so destroying it in Execute or
        // ExecuteSms also stops anything still running on it.
        GameObject managerObject = new GameObject(typeof(InheritingManager).Name);

        // Android is returned on every platform, so its Google sign-in override is the one Execute
        // uses.
        return managerObject.AddComponent<Android>();
    }

    /// <summary>
    /// 引き継ぎ
    /// </summary>
    public static IEnumerator Execute(Action<bool> dest)
    {
        // 管理クラスのインスタンスを作成.
        var manager = InheritingManager.Create();

        // アカウント引き継ぎUIを表示する.
        yield return manager.StartInherit(dest);

        // 管理クラスを破棄.
        UnityEngine.Object.Destroy(manager.gameObject);
    }

    // 引き継ぎ開始処理の呼び出し
    protected virtual Coroutine StartInherit(Action<bool> dest)
    {
        // Google sign-in is hidden by default.
        return this.StartCoroutine(this.StartInheritInternal(dest, isAccount: true, isGoogleSignIn: false, isSms: true));
    }

    // 引き継ぎ開始処理
    protected virtual IEnumerator StartInheritInternal(Action<bool> dest, bool isAccount, bool isGoogleSignIn, bool isSms)
    {
        // 引き継ぎ初期化.
        bool isInherit = false;

        // 引き継ぎ処理開始.
        while (true)
        {
            // 引き継ぎ方を選択する.
            SelectSignInWindow.InheritingType inheritingType = SelectSignInWindow.InheritingType.Unknown;
            // A false result means the user left; the loop breaks and dest receives false.
            yield return InheritingMainWindow.ShowWindow((bool res) => { isInherit = res; });

            if (!isInherit)
            {
                break;
            }

            // 引き継ぎ方の選択.
            yield return SelectSignInWindow.ShowWindow((SelectSignInWindow.InheritingType res) => { inheritingType = res; }, isAccount, isGoogleSignIn, isSms);
            // isInherit is already true here, so a successful step breaks the loop and dest
            // receives true; a selection of Unknown or any unmatched type falls through and the
            // main window is shown again.
            if (inheritingType == SelectSignInWindow.InheritingType.GarnorexAccount)
            {
                bool isSuccess = false;
                yield return this.StartInheritGarnorexAccount((bool res) => { isSuccess = res; });
                if (!isSuccess)
                {
                    continue;
                }

                break;
            }

            if (inheritingType == SelectSignInWindow.InheritingType.GoogleSignIn)
            {
                bool isSuccess2 = false;
                yield return this.StartInheritGoogleSignIn((bool res) => { isSuccess2 = res; });
                if (!isSuccess2)
                {
                    continue;
                }

                break;
            }

            if (inheritingType == SelectSignInWindow.InheritingType.SmsAuth)
            {
                bool isSuccess = false;
                // Only CallingSuccess counts; ClosedByUser, ClosedByWeb or an error code all lead
                // back to the main window.
                yield return this.StartCallingSmsAuth((SMSAuth.SMSAuthResultCode res) => { isSuccess = res == SMSAuth.SMSAuthResultCode.CallingSuccess; });
                if (!isSuccess)
                {
                    continue;
                }

                break;
            }
        }

        // dest is null-checked only at this point; the step methods call their callbacks without a
        // check.
        if (dest != null)
        {
            dest(isInherit);
        }

        yield break;
    }

    // アカウント引き継ぎ開始
    protected virtual IEnumerator StartInheritGarnorexAccount(Action<bool> dest)
    {
        bool isAccountLogin = false;
        // The result code and change flag are ignored; login counts only if the callback runs and
        // the service's authForm is GarnorexAccount afterwards.
        Action<AuthResultCode, bool> onAccountLogin = delegate (AuthResultCode code, bool change)
        {
            // アカウントログイン
            isAccountLogin = Avabel.Context.AlvotoAuthService.authForm == AuthenticationFrom.GarnorexAccount;
        };

        yield return Avabel.Context.AlvotoAuthService.ShowGarnorexAccountMenu(onAccountLogin);

        dest(isAccountLogin);
    }

    // Googleアカウントログイン開始
    protected virtual IEnumerator StartInheritGoogleSignIn(Action<bool> dest)
    {
        // Choosing Google therefore always fails unless a subclass overrides this step.
        dest(false);

        yield break;
    }

    // 電話番号認証処理
    protected virtual IEnumerator StartCallingSmsAuth(Action<SMSAuth.SMSAuthResultCode> dest)
    {
        // ClosedByUser is reported if CallingAccount never invokes its callback.
        SMSAuth.SMSAuthResultCode result = SMSAuth.SMSAuthResultCode.ClosedByUser;

        yield return Avabel.Context.AlvotoAuthService.CallingAccount((SMSAuth.SMSAuthResultCode res) =>
        {
            result = res;
        });

        // For these two codes the error dialog is shown and closed before dest is called, so the
        // caller resumes only after the user dismisses it.
        if (result == SMSAuth.SMSAuthResultCode.AuthKeyFormatError || result == SMSAuth.SMSAuthResultCode.WebPageError)
        {
            yield return this.ErrorSmsAuth();
        }

        dest(result);
    }

    // 電話番号登録処理
    protected virtual IEnumerator StartRegisterSmsAuth(Action<SMSAuth.SMSAuthResultCode> dest)
    {
        // Reached only through the Register choice of ExecuteSms; Execute never calls it.
        SMSAuth.SMSAuthResultCode result = SMSAuth.SMSAuthResultCode.ClosedByUser;

        yield return Avabel.Context.AlvotoAuthService.RegisterAccount((SMSAuth.SMSAuthResultCode res) =>
        {
            result = res;
        });

        dest(result);
    }

    // 電話番号認証エラー処理
    protected virtual IEnumerator ErrorSmsAuth()
    {
        // The localized login error text gets a fixed code suffix.
        string message = StringTable.LoginUI_Error + "401";
        var obj = new
        {
            window = OkWindowExec.Create((bool res) => { }, string.Empty, message)
        };
        // Unity objects convert to false once destroyed, so this waits until the OK window is
        // closed; its own callback does nothing.
        yield return new WaitWhile(() => { return (bool)obj.window; });
    }

    /// <summary>
    /// 電話番号引き継ぎ
    /// </summary>
    public static IEnumerator ExecuteSms(Action<bool> dest)
    {
        // Same create, wait and destroy sequence as Execute.
        var manager = InheritingManager.Create();
        yield return manager.StartSmsInherit(dest);
        UnityEngine.Object.Destroy(manager.gameObject);
        yield break;
    }

    // 電話番号認証引き継ぎ開始処理の呼び出し
    protected virtual Coroutine StartSmsInherit(Action<bool> dest)
    {
        // The flags are passed along, but StartSmsInheritInternal does not read them.
        return this.StartCoroutine(this.StartSmsInheritInternal(dest, isAccount: true, isGoogleSignIn: false, isSms: true));
    }

    // 電話番号認証引き継ぎ開始処理
    protected virtual IEnumerator StartSmsInheritInternal(Action<bool> dest, bool isAccount, bool isGoogleSignIn, bool isSms)
    {
        // 電話番号認証方を選択する.
        SelectSmsAuthWindow.SmsAuthType inheritingType = SelectSmsAuthWindow.SmsAuthType.Unknown;
        bool isInherit = false;

        // The window is shown once; an Unknown or unmatched choice leaves isInherit false and dest
        // receives false.
        yield return SelectSmsAuthWindow.ShowWindow(delegate (SelectSmsAuthWindow.SmsAuthType res)
        {
            inheritingType = res;
        });

        // 電話番号認証開始
        if (inheritingType == SelectSmsAuthWindow.SmsAuthType.Calling)
        {
            // SMS認証を行う
            yield return this.StartCallingSmsAuth((SMSAuth.SMSAuthResultCode res) =>
            { isInherit = res == SMSAuth.SMSAuthResultCode.CallingSuccess; });
        }
        else if (inheritingType == SelectSmsAuthWindow.SmsAuthType.Register)
        {
            // 電話番号登録を行う
            yield return this.StartRegisterSmsAuth((SMSAuth.SMSAuthResultCode res) =>
            { isInherit = res == SMSAuth.SMSAuthResultCode.CallingSuccess; });
        }

        // In both branches success requires the CallingSuccess code, including for registration.
        if (dest != null)
        {
            dest(isInherit);
        }

        yield break;
    }
}
