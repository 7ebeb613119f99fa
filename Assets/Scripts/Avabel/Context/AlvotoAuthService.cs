/*
 * Wraps a callback-driven authentication service, reached through Services.alvotoAuthService, in
 * coroutine calls that each report once through a caller-supplied callback. Each method that
 * returns a Coroutine runs an inner routine on that service object. The routine subscribes local
 * handlers to the service's events, issues the request, waits with WaitUntil until a handler sets
 * a local flag, unsubscribes, and then invokes the callback. Login switches to the Google sign-in
 * flow when its result is classed as a Google sign-in error. The SMS flows first configure the SMS
 * service from the current country code and authentication source, and the properties forward
 * account IDs and tokens from the same service.
 */
using UnityEngine;
using System;
using System.Collections;
using com.garnorex.auth;
using static auth.SMSAuth;

namespace Avabel.Context
{
    /// <summary>
    /// 認証サービス
    /// </summary>
    public static class AlvotoAuthService
    {
        #region Fields
        /// <summary>
        /// SMSサーバードメイン
        /// </summary>
        private const string smsDomain = "https://common.example/";

        /// <summary>
        /// 認証タイトル
        /// </summary>
        private const string authTitle = "avabel";
        #endregion


        /// <summary>
        /// 端末LanguageType対応変換
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private static string ToLanguageTypeForAlvotoAuth(LanguageType type)
        {
            // English,English-Us,English-Uk,English-Ca,English-Gb,Japanese,Korean,ChineseTW,ChineseCN,Thai,Spanish
            string curLangCode = string.Empty;
            // Maps the game's current language to the short code used by login requests and the
            // help page; for example, EnglishCA gives "en" and Chinese_Simple gives "zh_cn".
            switch (type)
            {
                case LanguageType.Japanese:
                    curLangCode = "ja";
                    break;
                // All five English variants share one branch, so regional English is not
                // distinguished in the code sent out.
                case LanguageType.English:
                case LanguageType.EnglishUS:
                case LanguageType.EnglishUK:
                case LanguageType.EnglishCA:
                case LanguageType.EnglishGB:
                    curLangCode = "en";
                    break;
                // The Chinese codes use an underscore separator, such as "zh_tw", rather than a
                // hyphen.
                case LanguageType.Chinese_Traditional:
                    curLangCode = "zh_tw";
                    break;
                case LanguageType.Chinese_Simple:
                    curLangCode = "zh_cn";
                    break;
                case LanguageType.Korean:
                    curLangCode = "ko";
                    break;
                case LanguageType.Thai:
                    curLangCode = "th";
                    break;
                // Any language without its own case falls back to English here, so the result is
                // never empty.
                default:
                    curLangCode = "en";
                    break;
            }
            // Every branch assigns a value, so the string.Empty initialiser is never what gets
            // returned.
            return curLangCode;
        }


        #region GarnorexAccount

        /// <summary>
        /// アカウントIDアクセサ
        /// </summary>
        public static string garnorexID { get { return Services.alvotoAuthService.garnorexID; } }

        /// <summary>
        /// アカウントTokenアクセサ
        /// </summary>
        public static string garnorexToken { get { return Services.alvotoAuthService.garnorexToken; } }

        /// <summary>
        /// 流通IDアクセサ
        /// </summary>
        public static string distributionID { get { return Services.alvotoAuthService.distributionID; } }

        /// <summary>
        /// 流通Tokenアクセサ
        /// </summary>
        public static string distributionToken { get { return Services.alvotoAuthService.distributionToken; } }

        /// <summary>
        /// 流通アプリID (ホワイト認証でのみ利用)
        /// </summary>
        public static string distributionAppID { get { return Services.alvotoAuthService.XYAuthGameID; } }

        /// <summary>
        /// 認証元
        /// </summary>
        public static AuthenticationFrom authForm { get { return Services.alvotoAuthService.authFrom; } }

        /// <summary>
        /// アカウント認証でのログインチェック
        /// </summary>
        public static bool isGarnorexAccountLongin { get { return Services.alvotoAuthService.authFrom == AuthenticationFrom.GarnorexAccount; } }


        /// <summary>
        /// AuthResultCode 成功判定
        /// </summary>
        /// <returns></returns>
        public static bool isSuccess(AuthResultCode code)
        {
            // The meaning of success is decided entirely by AuthenticationState; this wrapper adds
            // no rules of its own.
            return AuthenticationState.isSuccess(code);
        }

        /// <summary>
        /// 認証成功判定チェック
        /// </summary>
        /// <returns></returns>
        public static bool isGoogleSignInSuccess(AuthResultCode code)
        {
            // This is a separate classification from isSuccess and is meant for codes produced by
            // the Google sign-in flow.
            return AuthenticationState.isGoogleSignInSuccess(code);
        }

        /// <summary>
        /// Returns the started Coroutine so a caller can yield on it; dest receives the result code
        /// and whether the account was switched.
        /// </summary>
        public static Coroutine GoogleSignIn(System.Action<AuthResultCode, bool> dest)
        {
            // The coroutine is owned by the service's MonoBehaviour, so its lifetime follows that
            // object rather than the caller.
            return Services.alvotoAuthService.StartCoroutine(GoogleSignInInternal(dest));
        }

        /// <summary>
        /// GoogleSignIn内部処理
        /// </summary>
        /// <param name="dest"></param>
        /// <returns></returns>
        static IEnumerator GoogleSignInInternal(System.Action<AuthResultCode, bool> dest)
        {
            // ===== 変数初期化 =====
            // Google認証応答
            string googleToken = string.Empty;

            // 認証完了フラグ
            bool isFinish = false;

            // 認証結果ステータス
            AuthResultCode resultCode = AuthResultCode.UNKNOWN;

            // アカウント切り替えフラグ
            bool isChangeAccount = false;





            // ===== Googleトークン取得 =====
            yield return GoogleSignInService.GoogleSignInIn(token =>
            {
                // The token is captured only through this callback. If the callback has not set it
                // by the time the yield returns, the empty string is what gets passed to
                // LoginByGoogleSignIn below.
                googleToken = token;
            });





            // ==== 認証 ====
            // 認証結果受け取るリスナー
            System.Action<AuthResultCode, bool> gotTokenDest = (code, change) =>
            {
                // The auth-finish event passes its own result code straight through to the caller.
                resultCode = code;
                isChangeAccount = change;

                isFinish = true;
            };


            // The login-finish handler ignores the code it is given and records SUCCESS, so
            // reaching this event counts as a successful sign-in.
            System.Action<AuthResultCode, bool> gotAsrEndDest = (code, change) =>
            {
                resultCode = AuthResultCode.SUCCESS;
                isChangeAccount = change;

                // Either handler ends the wait. If both fire before WaitUntil next checks the
                // flag, the values from the later one are the ones reported.
                isFinish = true;
            };


            // 認証完了
            Services.alvotoAuthService.onAuthFinishEvent += gotTokenDest;

            // 完了受け取るリスナー
            Services.alvotoAuthService.onLoginFinishEvent += gotAsrEndDest;

            // Googleトークンで認証
            Services.alvotoAuthService.LoginByGoogleSignIn(googleToken, true, true);





            // 認証完了待ち
            yield return new WaitUntil(() => isFinish);





            // ===== 後処理 =====

            // 完了リスナー削除
            Services.alvotoAuthService.onLoginFinishEvent -= gotAsrEndDest;

            // 認証リスナー削除
            Services.alvotoAuthService.onAuthFinishEvent -= gotTokenDest;


            // 結果
            dest(resultCode, isChangeAccount);
        }

        /// <summary>
        /// Sends the mapped language and the fixed authTitle together with the two caller-supplied
        /// URLs; dest receives the same pair as in GoogleSignIn.
        /// </summary>
        public static Coroutine Login(System.Action<AuthResultCode, bool> dest, string officialWebUrl, string contactWebUrl)
        {
            // The coroutine is started on the service object, like the other flows in this class.
            return Services.alvotoAuthService.StartCoroutine(LoginInternal(dest, officialWebUrl, contactWebUrl));
        }

        /// <summary>
        /// Login内部処理
        /// ※Google Sign-Inエラー時はGoogleSignInで認証し直す
        /// </summary>
        /// <returns></returns>
        static IEnumerator LoginInternal(System.Action<AuthResultCode, bool> dest, string officialWebUrl, string contactWebUrl)
        {
            // ===== 変数初期化 =====
            // 認証完了フラグ
            bool isFinish = false;

            // アカウント切り替えフラグ
            bool isChangeAccount = false;

            // 認証結果ステータス
            AuthResultCode resultCode = AuthResultCode.UNKNOWN;







            // ===== 認証実行 =====
            {
                // 詳細言語コード変換(認証リクエスト利用)
                var lang = ToLanguageTypeForAlvotoAuth(StringTable.languageType);


                // 認証完了リスナー受け取る
                System.Action<AuthResultCode, bool> onFinishEvent = (code, change) =>
                {
                    // Unlike GoogleSignIn, both handlers here pass the received code through
                    // unchanged.
                    resultCode = code;
                    isChangeAccount = change;

                    isFinish = true;
                };

                // ログイン完了リスナー受け取る
                System.Action<AuthResultCode, bool> onLoginFinish = (code, change) =>
                {
                    // Whichever of the two events arrives last before the wait is checked decides
                    // resultCode and isChangeAccount.
                    resultCode = code;
                    isChangeAccount = change;

                    isFinish = true;
                };




                // Handlers are attached before Login is called, so an event raised while that call
                // is still running is still caught.
                Services.alvotoAuthService.onAuthFinishEvent += onFinishEvent;

                // The wait below has no time limit. If neither event fires, the routine and both
                // subscriptions stay alive.
                Services.alvotoAuthService.onLoginFinishEvent += onLoginFinish;

                // 認証要求
                Services.alvotoAuthService.Login(lang, authTitle, officialWebUrl, contactWebUrl);

                // 認証終了待ち合わせ
                yield return new WaitUntil(() => isFinish);



                // 認証後処理
                Services.alvotoAuthService.onLoginFinishEvent -= onLoginFinish;

                // Removal uses the same delegate instances that were added, so it detaches exactly
                // these handlers. After this, a resultCode classed as a Google sign-in error hands
                // the same dest to GoogleSignIn, and Login's own result is discarded. Either way,
                // dest is called once.
                Services.alvotoAuthService.onAuthFinishEvent -= onFinishEvent;
            }







            // ===== 結果判定 =====
            // エラー判定
            if (AuthenticationState.isGoogleSignInError(resultCode))
            {
                // ===== Google認証へ =====
                yield return GoogleSignIn(dest);
            }
            else
            {
                // 結果
                dest(resultCode, isChangeAccount);
            }
        }
        #endregion


        #region GarnorexToken
        /// <summary>
        /// Token更新要求
        /// </summary>
        /// <returns></returns>
        public static Coroutine RefreshToken(System.Action<bool> dest)
        {
            // Returns the running Coroutine; dest receives whether the token is valid after the
            // refresh.
            return Services.alvotoAuthService.StartCoroutine(RefreshTokenInternal(dest));
        }

        /// <summary>
        /// RefreshToken内部処理
        /// </summary>
        static IEnumerator RefreshTokenInternal(System.Action<bool> dest)
        {
            // ===== 変数初期化 =====
            // 検証完了フラグ
            bool isFinish = false;

            // Token有効化検証値
            bool isValidToken = false;







            // ===== 処理完了イベント初期化 =====
            System.Action<bool> OnFinishHandler = (isValid) =>
            {
                // RefreshToken and CheckToken both listen on onRefreshTokenEvent. If both are
                // running at once, a single event completes both waits with the same value.
                isValidToken = isValid;

                isFinish = true;
            };

            // Token処理完了リスナー受け取る
            Services.alvotoAuthService.onRefreshTokenEvent += OnFinishHandler;




            // ===== Token更新リクエスト =====
            Services.alvotoAuthService.RefreshToken();

            // 検証待ち合わせ
            yield return new WaitUntil(() => isFinish);





            // ===== 後処理 =====
            {
                // 処理完了リスナー削除
                Services.alvotoAuthService.onRefreshTokenEvent -= OnFinishHandler;


                // 結果
                dest(isValidToken);
            }
        }
        #endregion


        #region Check
        /// <summary>
        /// Token検証要求(結果はonRefreshTokenEventで受け取る)
        /// </summary>
        /// <returns></returns>
        public static Coroutine CheckToken(System.Action<bool> dest)
        {
            // Uses the same completion event and handler shape as RefreshToken; only the service
            // request differs.
            return Services.alvotoAuthService.StartCoroutine(CheckTokenInternal(dest));
        }

        /// <summary>
        /// CheckToken内部処理
        /// </summary>
        static IEnumerator CheckTokenInternal(System.Action<bool> dest)
        {
            // ===== 変数初期化 =====
            // 検証完了フラグ
            bool isFinish = false;

            // Token有効化検証値
            bool isValidToken = false;

            // ===== 処理完了イベント初期化 =====
            System.Action<bool> OnFinishHandler = (isValid) =>
            {
                // The value is taken as-is from the event and reported after the listener is
                // removed.
                isValidToken = isValid;
                isFinish = true;
            };


            // Token処理完了リスナー受け取る
            Services.alvotoAuthService.onRefreshTokenEvent += OnFinishHandler;

            // ===== Token認証リクエスト =====
            Services.alvotoAuthService.CheckToken();



            // 検証待ち合わせ
            yield return new WaitUntil(() => isFinish);





            // ===== 後処理 =====
            {
                // 処理完了リスナー削除
                Services.alvotoAuthService.onRefreshTokenEvent -= OnFinishHandler;


                // 結果
                dest(isValidToken);
            }
        }
        #endregion


        #region Menu
        /// <summary>
        /// アカウントメニュー表示
        /// </summary>
        public static Coroutine ShowGarnorexAccountMenu(System.Action<AuthResultCode, bool> dest)
        {
            // The menu runs until it is closed; dest always receives SUCCESS, plus whether any
            // login in the menu switched accounts.
            return Services.alvotoAuthService.StartCoroutine(ShowGarnorexAccountMenuInternal(dest));
        }

        /// <summary>
        /// アカウントメニュー表示内部処理
        /// </summary>
        /// <returns></returns>
        static IEnumerator ShowGarnorexAccountMenuInternal(System.Action<AuthResultCode, bool> dest)
        {
            // ===== 変数初期化 =====
            // 検証完了フラグ
            bool isFinish = false;

            // アカウント切り替えフラグ
            bool isChangeAccount = false;







            // ===== アカウントメニューイベント初期化 =====
            System.Action closeMenuHandler = () =>
            {
                // Only closing the menu ends the wait. Login events raised while it is open update
                // the switch flag but do not finish the routine.
                isFinish = true;
            };


            // The result code is ignored and only the flag is kept, so the last login event before
            // closing decides isChangeAccount.
            System.Action<AuthResultCode, bool> LoginHandler = (code, isChange) =>
            {
                isChangeAccount = isChange;
            };


            // Handles onLoginFinishEvent the same way as LoginHandler, so either event can record
            // an account switch.
            System.Action<AuthResultCode, bool> LoginFinishHandler = (code, isChange) =>
            {
                isChangeAccount = isChange;
            };





            // Token検証完了リスナー受け取る
            Services.alvotoAuthService.onAuthFinishEvent += LoginHandler;

            // Login検証完了リスナー受け取る
            Services.alvotoAuthService.onLoginFinishEvent += LoginFinishHandler;

            // アカウントメニュー終了リスナー受け取る
            Services.alvotoAuthService.onCloseMenuEvent += closeMenuHandler;





            // ===== アカウントメニュー表示要求 =====
            Services.alvotoAuthService.ShowGarnorexAccountMenu(false);


            // 検証待ち合わせ
            yield return new WaitUntil(() => isFinish);




            // ===== 後処理 =====
            {
                // アカウントメニュー終了リスナー削除
                Services.alvotoAuthService.onCloseMenuEvent -= closeMenuHandler;

                // Token検証完了リスナー削除
                Services.alvotoAuthService.onAuthFinishEvent -= LoginHandler;

                // Login検証完了リスナー削除
                Services.alvotoAuthService.onLoginFinishEvent -= LoginFinishHandler;

                // 結果
                dest(AuthResultCode.SUCCESS, isChangeAccount);
            }
        }

        /// <summary>
        /// アカウントメニューを閉じる
        /// </summary>
        public static void CloseGarnorexAccountMenu()
        {
            // A ShowGarnorexAccountMenu routine waiting on the menu ends only when the service
            // raises onCloseMenuEvent.
            Services.alvotoAuthService.CloseGarnorexAccountMenu();
        }
        #endregion


        #region SMS
        /// <summary>
        /// 認証元をSMS認証用の認証種別文字列へ変換
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        static string AuthStateToSmsAuthTypeString(AuthenticationFrom state)
        {
            // Any source other than the three checked below leaves this empty, and the empty
            // string is passed on to the SMS service unchanged.
            string auth = string.Empty;

            // For example, GarnorexAccount gives "auth_garnorex", and SMS gives "SMS" in upper
            // case.
            if (state == AuthenticationFrom.GarnorexAccount) { auth = "auth_garnorex"; }
            else if (state == AuthenticationFrom.Mobile) { auth = "mobile"; }
            else if (state == AuthenticationFrom.SMS) { auth = "SMS"; }

            return auth;
        }

        /// <summary>
        /// SMS認証へ行く前処理
        /// </summary>
        static void SmsInit()
        {
            // The country code and source are read at call time, so each SMS flow is configured
            // from the service's current state.
            var countryCode = Services.alvotoAuthService.countryCode;
            // The auth type string is built from the current authentication source before being
            // handed to Initialize.
            var auth = AuthStateToSmsAuthTypeString(Services.alvotoAuthService.authFrom);

            // SMS設定
            Services.alvotoSmsAuthService.Initialize(smsDomain, authTitle, countryCode, auth);
        }


        /// <summary>
        /// 携帯連携(SMS認証)
        /// </summary>
        /// <returns></returns>
        public static Coroutine CallingAccount(System.Action<SMSAuthResultCode> dest)
        {
            // Returns the running Coroutine; dest receives the SMS result code and may be null.
            return Services.alvotoAuthService.StartCoroutine(CallingAccountInternal(dest));
        }

        /// <summary>
        /// CallingAccount内部処理
        /// </summary>
        static IEnumerator CallingAccountInternal(System.Action<SMSAuthResultCode> dest)
        {
            // SMS認証前処理
            AlvotoAuthService.SmsInit();


            // SMSでのイベント結果保持変数
            Nullable<SMSAuthResultCode> isRestart = null;


            // SmsInit must run before this call so that the SMS service already holds the domain,
            // title, country and auth type. The current account ID and token come from the
            // properties above.
            Services.alvotoSmsAuthService.OpenAccountWebview(garnorexID, garnorexToken, AuthType.SMS, AuthMethodType.Calling, restart =>
            {
                // A nullable is used so that any returned code, including the enum's default
                // value, counts as completion; HasValue is what separates "no result yet" from a
                // real result.
                isRestart = restart;
            });



            // 認証完了待ち
            yield return new WaitUntil(() => isRestart.HasValue);

            // 処理完了結果
            if (dest != null)
            {
                // Unlike the account flows, a null dest is allowed here, and the result is then
                // dropped.
                dest(isRestart.Value);
            }
        }

        /// <summary>
        /// SMSコード送信をして連携
        /// </summary>
        /// <returns></returns>
        public static Coroutine RegisterAccount(System.Action<SMSAuthResultCode> dest)
        {
            // Same flow as CallingAccount, but it opens the webview with AuthMethodType.Register,
            // where the SMS code is entered.
            return Services.alvotoAuthService.StartCoroutine(RegisterAccountInternal(dest));
        }

        /// <summary>
        /// RegisterAccount内部処理
        /// </summary>
        static IEnumerator RegisterAccountInternal(System.Action<SMSAuthResultCode> dest)
        {
            // SMS認証前処理
            AlvotoAuthService.SmsInit();


            // 処理完了結果
            Nullable<SMSAuthResultCode> isRestart = null;



            // SMSコード送信を入力して連携
            Services.alvotoSmsAuthService.OpenAccountWebview(garnorexID, garnorexToken, AuthType.SMS, AuthMethodType.Register, code =>
            {
                // The webview's result is stored here; the wait below ends only when this callback
                // runs.
                isRestart = code;
            });


            // 認証完了待ち合わせ
            yield return new WaitUntil(() => isRestart.HasValue);




            // 処理完了結果
            if (dest != null)
            {
                // The webview's code is forwarded unchanged; the routine does not interpret it.
                dest(isRestart.Value);
            }
        }
        #endregion


        #region Help
        /// <summary>
        /// ヘルプサイトページへのリンク処理 LanguageType対応
        /// 
        /// en  英語
        /// ja  日本語
        /// ko  韓国語
        /// th  タイ語
        /// zh_cn   中国語(簡体字)
        /// zh_tw   中国語(繁体字)
        /// ※対応外言語コードは英語が表示されます。
        /// </summary>
        public static void OpenFaqWebPage()
        {
            // 詳細言語コード変換(認証リクエスト利用)
            var langCode = ToLanguageTypeForAlvotoAuth(StringTable.languageType);


            // ヘルプURL + 詳細言語コード + 中央寄せ(文字切れ解消)
            var tileUrl = AlvotoServiceSetting.helpAvabelUrl + langCode + "?qb_header_position=center";


            // ブラウザでURL起動
            Application.OpenURL(tileUrl);
        }
        #endregion
    }
}
