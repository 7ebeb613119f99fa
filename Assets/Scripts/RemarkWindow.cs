/*
 * Runs the in-game chat input. The current remark type picks the path: a whisper send window, LINE
 * via a URL scheme, a tweet flow, or the device touch-screen keyboard. On the keyboard path,
 * StartWindowTask opens the keyboard and waits while m_is_speech_keyboard_open or m_isChatChecking
 * is set. Update must be called every frame so KeyboadExec can watch the keyboard and either send
 * at once or start the confirmation coroutine. Sends go through the ChatMessageSend overloads,
 * which trim text to 30 characters, or 999 when it starts with "/", before calling
 * CommonApi.ChatSay.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Text;

/// <summary>
/// Not a MonoBehaviour, so it starts its coroutines through CommonUtilBase.StartCoroutine and
/// depends on its owner to call Update.
/// </summary>
public class RemarkWindow : IChatMessageSender
{
    /// <summary>
    /// Null whenever no keyboard session is active. KeyboadExec, ChatMessageSend, Close and
    /// CloseAndWait all clear it, and ChatCheckTask reads its text, so it must still be set when a
    /// check starts.
    /// </summary>
    private TouchScreenKeyboard m_keyboard;
    /// <summary>
    /// Set when StartWindowTask opens the keyboard; clearing it ends that coroutine's wait loop
    /// unless a chat check is still running.
    /// </summary>
    private bool m_is_speech_keyboard_open;

    /// <summary>
    /// True from the frame the confirmation coroutine starts until it finishes; it keeps
    /// StartWindowTask waiting and stops KeyboadExec from starting a second check.
    /// </summary>
    private bool m_isChatChecking;
    private bool m_isChatCheck; // 発言確認機能有効フラグ

    // チャット/Whis文字数
    private int m_text_max = 30;
    // コマンド入力文字数
    private int m_command_text_max = 999;

    /// <summary>
    /// Write-only; Initialize also overwrites it from saved settings, and KeyboadExec reads it only
    /// when a keyboard is confirmed.
    /// </summary>
    public bool IsChatCheck { set { m_isChatCheck = value; } }

    // 入力テキスト
    private string m_text = string.Empty;

    /// <summary>
    /// ウィスパーの対象キャラナンバー
    /// </summary>
    private int? targetCharaNo { get; set; }

    // チャットタイプ
    private ChatType chat_type { get { return GameSystem.inst.chatDatas.remarkType; } }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
    {
        // 発言確認設定読み込み
        m_isChatCheck = CommonApi.LoadChatCheckSettingEnable();
    }

    /// <summary>
    /// 発言窓起動コルーチン
    /// </summary>
    /// <param name="dst">発言窓破棄時のコールバック</param>
    public Coroutine StartWindow(Action dst = null)
    {
        // Passing null clears any whisper target left over from an earlier call.
        return StartWindow(dst, null);
    }

    /// <summary>
    /// 発言窓起動コルーチン
    /// </summary>
    /// <param name="dst">発言窓破棄時のコールバック</param>
    public Coroutine StartWindow(Action dst, int? targetCharacterNo)
    {
        // Stored before the coroutine starts, so every plain ChatMessageSend(string) until the
        // next StartWindow call is sent as a whisper to this target.
        targetCharaNo = targetCharacterNo;

        return CommonUtilBase.StartCoroutine(StartWindowTask(dst));
    }

    /// <summary>
    /// メッセージ表示コルーチン
    /// </summary>
    /// <returns>コルーチン</returns>
    private IEnumerator StartWindowTask(Action dst)
    {
        // Whisの場合
        if (chat_type == ChatType.WHIS)
        {
            // メインウィンドウを非表示
            UIManager.MainUIVisible = false;

            // Whis送信窓作成
            var whisper_exec = WisperChatExec.Create(this);

            // 送信窓が存在する限り
            while (whisper_exec)
            {
                // Polls once per frame until whisper_exec tests false, then restores the main UI.
                yield return null;
            }

            // メインウィンドウを表示
            UIManager.MainUIVisible = true;
        }
        // LINEの場合
        else if (chat_type == ChatType.LINE)
        {
            // メインウィンドウを非表示
            UIManager.MainUIVisible = false;

            // LINEに送信
            yield return CommonUtilBase.StartCoroutine(LineSendMessage());

            // メインウィンドウを表示
            UIManager.MainUIVisible = true;
        }
        // TWITTERの場合
        else if (chat_type == ChatType.TWITTER)
        {
            // メインウィンドウを非表示
            UIManager.MainUIVisible = false;

            // Twitterチャットに送信
            yield return CommonUtilBase.StartCoroutine(TwitterSendMessage());

            // メインウィンドウを表示
            UIManager.MainUIVisible = true;
        }
        else
        {
            // キーボードを作成 
            m_keyboard = TouchScreenKeyboard.Open(
                m_text,
                TouchScreenKeyboardType.Default,
                false, false, false, false,
                StringTable.GetStringTable(StringTable.TableData.UI_chat));

            // フラグセット
            m_is_speech_keyboard_open = true;

            // 発言中・発言チェック中は閉じるまで返らない
            while (m_is_speech_keyboard_open || m_isChatChecking)
            {
                // Both flags are checked because, after a confirmed keyboard with checking on,
                // KeyboadExec clears the open flag on the next frame while the check window is
                // still up; this keeps dst from running until the check ends.
                yield return null;
            }
        }

        // 発言窓から抜けた場合の処理
        if (dst != null)
        {
            // Runs for every chat type, after the WHIS, LINE and TWITTER branches have shown the
            // main UI again.
            dst();
        }
    }

    /// <summary>
    /// LINEに発言を送るコルーチン
    /// </summary>
    private IEnumerator LineSendMessage()
    {
        // Uses the same first-time notice and saved flag as the Twitter flow, so whichever flow
        // runs first shows it and the other skips it.
        yield return CommonUtilBase.StartCoroutine(TwitterAttention_CreateWindow());

        // The callback opens the LINE scheme only for non-empty text with a configured scheme. The
        // text and the market URL are joined, escaped together, then appended to the scheme.
        yield return CommonUtilBase.StartCoroutine(LineSendMessageInput(
            (in_text) =>
            {
                // チャット欄のテキストが空白ではない
                if (in_text != string.Empty)
                {
                    // URLスキーマが設定されている
                    if (AvabelSetting.Instance.LineUrlSchemeOnPlatform != null)
                    {
                        // ディープリンクURI
                        string DeepLinkUrl =
                            string.Format("{0}{1}",
                                    AvabelSetting.Instance.LineUrlSchemeOnPlatform,
                                    WWW.EscapeURL(string.Format("{0}{1}",
                                                    in_text,
                                                    AvabelSetting.Instance.MarketUrlOnPlatform)));

                        // URLスキーマを開く
                        Application.OpenURL(DeepLinkUrl);
                    }
                }
            }));
    }

    /// <summary>
    /// Twitter注意ウィンドウ表示コルーチン
    /// </summary>
    private IEnumerator TwitterAttention_CreateWindow()
    {
        // 初回のみ表示する
        bool isFirst = PlayerPrefs.GetInt("tutoTwitter") == 0;
        if (!isFirst)
        {
            yield break;
        }

        // Marked as seen before the window is built, so the notice is not shown again even if this
        // window is never closed.
        PlayerPrefs.SetInt("tutoTwitter", 1);

        GameObject go = CommonApiBase.CreateUi(CommonApi.PartsPath, "OKWindowParts");
        OKWindow si = go.AddComponent<OKWindow>();
        si.SetText(StringTable.GetStringTable(StringTable.TableData.UI_chat_twital1),
                   StringTable.GetStringTable(StringTable.TableData.UI_chat_twital2));
        si.SetButtonText(StringTable.GetStringTable(StringTable.TableData.UI_cmn_ok));
        si.SetModal();

        // ウィンドウが閉じられるまで待つ
        while (go.activeSelf)
        {
            // The wait ends when the window's GameObject is deactivated, not destroyed; the object
            // is destroyed below.
            yield return null;
        }

        // DestroyImmediate removes it in the same frame, before the caller opens its input window.
        GameObject.DestroyImmediate(go);
    }

    /// <summary>
    /// LINE用入力文字列コルーチン
    /// </summary>
    private IEnumerator LineSendMessageInput(Action<string> _text)
    {
        // LINE用入力ウィンドウの表示
        LineInputMessageExec liec =
            CommonApiBase.CreateUi(CommonApi.PartsPath, "LineInputMessage").GetComponent<LineInputMessageExec>();

        // チャット入力
        liec.m_InputText = _text;

        // LINE用入力ウィンドウが閉じるまで待つ
        while (true)
        {
            // Ends once the LineInputMessageExec component tests false; calling the m_InputText
            // callback is left to that window.
            if (!liec)
            {
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Twitterに発言を送るコルーチン
    /// </summary>
    private IEnumerator TwitterSendMessage()
    {
        // Twitterの注意ウィンドウを呼び出す
        yield return CommonUtilBase.StartCoroutine(TwitterAttention_CreateWindow());

        // 本日既に呟いているか調べる
        int playerNo = PlayerController.inst.fieldPlayer.playerNo;
        // The same key holds the buff date written further down, so isTweeted and canUseBuff read
        // the same stored value.
        string tweetedKey = "tweetTutorialComp" + playerNo.ToString();
        bool isTweeted = false;
        if (PlayerPrefs.HasKey(tweetedKey))
        {
            string tweetedString = PlayerPrefs.GetString(tweetedKey);
            DateTime tweetedDt;
            if (DateTime.TryParse(tweetedString, out tweetedDt))
            {
                TimeSpan tweetedTs = DateTime.Now - tweetedDt;
                // TimeSpan.Days truncates. With a stored midnight, a read at 23:59 the same day
                // gives 0 days and counts as tweeted; a read at the next midnight gives 1.
                isTweeted = tweetedTs.Days == 0;
            }
        }

        // 呟き済みの場合は通知する
        if (isTweeted)
        {
            OkWindowExec okWnd = OkWindowExec.Create(
                (res) => { },
                StringTable.GetStringTable(StringTable.TableData.UI_chat_tweet_title),
                StringTable.GetStringTable(StringTable.TableData.UI_chat_tweet_already));
            // The notice is informational only; the flow then goes on to the input window, which
            // shows a different description line.
            yield return new WaitWhile(() => okWnd != null);
        }

        // TWITTER用入力ウィンドウ作成
        string tweetText = string.Empty;
        string tweetUrl = null;
        yield return CommonUtilBase.StartCoroutine(TwitterSendMessageInput(
            (in_text) =>
            {
                // The lambda writes to the local captured here, which is read once the input
                // coroutine has finished.
                tweetText = in_text;
            }, isTweeted));

        // テキストが入力されていない
        if (string.IsNullOrEmpty(tweetText))
        {
            // Empty OK input, cancel and back all give an empty string and end the flow here.
            yield break;
        }

        // ハッシュタグ取得APIを呼び出す
        string hashTag = String.Empty;
        // hashTag stays empty when the response or its wording is null or empty, and the tweet is
        // then built without one.
        yield return CommonApi.TweetBuffWordingGetStart(
       (res) =>
       {
           if (res != null)
           {
               if (!String.IsNullOrEmpty(res.wording))
               {
                   hashTag = "#" + res.wording;
               }
           }
       }
       );

        // ハッシュタグを付ける
        var stringBuilder = new StringBuilder();
        // Space is left for the tag; for example, wording "abc" gives "#abc", 4 characters, which
        // leaves 136 for the text.
        stringBuilder.Append(
                    CommonApi.StringLengthCheck(tweetText, 140 - hashTag.Length));

        stringBuilder.Append(hashTag);
        tweetText = stringBuilder.ToString();

        // 呟き用URL作成
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            // Outside iPhone, the escaped tweet is put into an intent URI as its message
            // parameter.
            tweetUrl = string.Format("intent://post?message={0}#Intent;scheme=twitter;package=com.twitter.android;end", WWW.EscapeURL(tweetText));
        }
        else
        {
            // On iPhone the raw text is kept, but neither opening branch below runs there, so
            // tweeted stays false and the flow stops before the buff request.
            tweetUrl = tweetText;
        }

        if (string.IsNullOrEmpty(tweetUrl))
        {
            yield break;
        }

        // 呟いたか
        bool tweeted = false;
        // Android opens the URI in a web view; other non-iPhone platforms open it directly and
        // count it as posted.
        if (Application.platform == RuntimePlatform.Android)
        {
            // WebViewで呟き画面を開く
            WebViewShopWindow webViewShopWindow = CommonApiBase.CreateUi("WebViewHatShop").GetComponent<WebViewShopWindow>();
            webViewShopWindow.URL = tweetUrl;
            webViewShopWindow.OpenWebView();

            // WebViewが閉じるまで待つ
            while (webViewShopWindow.IsOpenWebView)
            {
                // 呟き完了画面に遷移したか調べる
                if (!tweeted && webViewShopWindow.URL != null)
                {
                    // Counts the post once the web view's current URL contains the tweet-intent
                    // address; after the first match the check is skipped.
                    if (0 <= webViewShopWindow.URL.IndexOf("https://twitter.com/intent/tweet?text="))
                    {
                        tweeted = true;
                    }
                }
                yield return null;
            }

            if (webViewShopWindow != null)
            {
                // The web view window is destroyed once it stops reporting open.
                UnityEngine.Object.Destroy(webViewShopWindow.gameObject);
                webViewShopWindow = null;
            }
        }
        else if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            // URLを開く
            Application.OpenURL(tweetUrl);
            tweeted = true;
        }

        // 呟いていない
        if (!tweeted)
        {
            yield break;
        }

        // 前回のバフ取得日時を調べる
        string tweetBuffTimeKey = "tweetTutorialComp" + PlayerController.inst.fieldPlayer.playerNo.ToString();
        string lastTimeString = PlayerPrefs.GetString(tweetBuffTimeKey);
        bool canUseBuff = false;
        DateTime lastDt;
        // A missing or unparsable stored date allows the buff; otherwise at least one whole day
        // must have passed.
        if (!DateTime.TryParse(lastTimeString, out lastDt))
        {
            canUseBuff = true;
        }
        else
        {
            TimeSpan lastTs = DateTime.Now - lastDt;
            if (lastTs.Days >= 1)
            {
                canUseBuff = true;
            }
        }

        if (canUseBuff)
        {
            // The date is recorded only on an Available result, so a failed request leaves the
            // buff open for the next tweet.
            yield return NetManager.inst.ExchangePacket<TweetBuffUseResponsePacket>(
             (TweetBuffUseResponsePacket response) =>
             {
                 if (response.result == ServerApiResult.Available)
                 {
                     // 最終呼び出し日時を更新する
                     string timeKey = tweetBuffTimeKey;
                     DateTime dtResult = DateTime.Today;
                     // Stores today's midnight, not the current time, so later day counts start
                     // from the beginning of this day.
                     PlayerPrefs.SetString(timeKey, dtResult.ToString());
                 }

             }, new TweetBuffUseRequestPacket());
        }
    }

    /// <summary>
    /// Twitter呟き用入力文字列コルーチン
    /// </summary>
    private static IEnumerator TwitterSendMessageInput(Action<string> text, bool isTweeted)
    {
        // ウィンドウの作成
        var ui = InputWindowExec.Create();

        // Set only by OK, so cancel and back report an empty string.
        var reciveText = string.Empty;

        ui.titleLabelText = StringTable.GetStringTable(StringTable.TableData.UI_chat_tweet_title);
        ui.desc1LabelText = StringTable.GetStringTable(StringTable.TableData.UI_chat_tweet1);
        ui.desc2LabelText = StringTable.GetStringTable(StringTable.TableData.UI_chat_tweet2);
        // isTweeted switches the third description line to its alternate text.
        ui.desc3LabelText = StringTable.GetStringTable(isTweeted ? StringTable.TableData.UI_chat_tweet4 : StringTable.TableData.UI_chat_tweet3);
        ui.leftButtonLabelText = StringTable.GetStringTable(StringTable.TableData.UI_cmn_ok);
        ui.rightButtonLabelText = StringTable.GetStringTable(StringTable.TableData.UI_cmn_cancel);

        // 左ボタンアクション
        ui.leftButtonAction = (inputText) =>
        {
            // All three handlers are swapped for no-ops first, so another press before the destroy
            // takes effect does nothing.
            ui.leftButtonAction = (arg) => { };
            ui.rightButtonAction = (arg) => { };
            ui.backKeyAction = (arg) => { };

            reciveText = inputText;
            UnityEngine.Object.Destroy(ui.gameObject);
        };

        // 右ボタンアクション
        ui.rightButtonAction = (inputText) =>
        {
            ui.leftButtonAction = (arg) => { };
            ui.rightButtonAction = (arg) => { };
            ui.backKeyAction = (arg) => { };

            UnityEngine.Object.Destroy(ui.gameObject);
        };

        // 戻る
        ui.backKeyAction = (inputText) =>
        {
            ui.leftButtonAction = (arg) => { };
            ui.rightButtonAction = (arg) => { };
            ui.backKeyAction = (arg) => { };

            UnityEngine.Object.Destroy(ui.gameObject);
        };

        while (true)
        {
            // ウィンドウを閉じるまで返らない
            if (!ui)
            {
                // The callback runs once, only after the window is gone.
                break;
            }
            yield return null;
        }

        // 文字列取得
        text(reciveText);
    }

    #region chat_check

    /// <summary>
    ///  発言チェックコルーチン
    /// </summary>
    /// <returns></returns>
    public IEnumerator ChatCheckTask()
    {
        // メインウィンドウ非表示
        UIManager.MainUIVisible = false;

        // The inner coroutine hands back the checked text; an empty result sends nothing.
        yield return CommonUtilBase.StartCoroutine(ChatCheckTask(
        (in_text) =>
        {
            if (in_text != string.Empty)
            {
                // 発言を通知
                ChatMessageSend(in_text);
            }
        }));

        // メインウィンドウ表示
        UIManager.MainUIVisible = true;
        // Clearing both flags and the keyboard here is what releases StartWindowTask's wait loop.
        m_isChatChecking = false;
        m_is_speech_keyboard_open = false;
        m_keyboard = null;
    }

    /// <summary>
    /// 発言チェックコルーチン
    /// </summary>
    public IEnumerator ChatCheckTask(Action<string> text)
    {
        // m_keyboard must still hold the keyboard that KeyboadExec saw confirmed.
        string result_str = m_keyboard.text;

        // 文字数制限に合わせて切り出す
        int text_max = result_str.StartsWith("/") ? m_command_text_max : m_text_max;
        // For example, "hello" is cut to 30 characters and "/who" to 999; the same limit goes to
        // the check window.
        result_str = CommonApi.StringLengthCheck(result_str, text_max);

        // テキストボックスウィンドウを作成
        MessageCheckWindow message_check_window =
            MessageCheckWindow.Create(text, result_str, this, text_max);

        // ウィンドウ終了まで待つ
        while (message_check_window)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Send path used when checking is off: takes the text, ends the keyboard session, then sends.
    /// </summary>
    public void ChatMessageSend()
    {
        // テキスト取得
        m_text = m_keyboard.text;

        // キーボード削除
        m_keyboard = null;

        // フラグセット
        m_is_speech_keyboard_open = false;

        // 空白の場合はなにもしない
        if (string.IsNullOrEmpty(m_text))
        {
            return;
        }

        // m_text also seeds the next keyboard, so it is reset only after a send; empty text
        // returns earlier.
        ChatMessageSend(m_text);

        // テキスト初期化
        m_text = string.Empty;
    }
    #endregion

    /// <summary>
    /// 閉じるコルーチン
    /// </summary>
    /// <returns></returns>
    public IEnumerator CloseAndWait()
    {
        if (m_keyboard == null)
        {
            // Nothing to wait for when no keyboard is open.
            yield break;
        }

        m_keyboard.active = false;

        // キーボードが閉じるまで待つ
        while (TouchScreenKeyboard.visible)
        {
            // Waits on the global TouchScreenKeyboard.visible, so any keyboard still shown also
            // holds this loop.
            yield return null;
        }

        m_keyboard = null;
    }


    /// <summary>
    /// チャット送信
    /// </summary>
    /// <param name="in_message"></param>
    public void ChatMessageSend(string in_message)
    {
        // 空文字以外
        if (in_message != string.Empty)
        {
            // Whisの対象キャラナンバーが指定されていたら、個別にWhisメッセージを送信
            if (targetCharaNo.HasValue)
            {
                // Whisメッセージを送信
                ChatMessageSend(targetCharaNo.Value, ChatType.WHIS, in_message);
            }
            else
            {
                // チャットメッセージ送信
                ChatMessageSend(chat_type, in_message);
            }

            // On the first non-empty send, stores a per-player marker keyed by the player number
            // followed by "tutoChat".
            if (!(PlayerPrefs.HasKey(NetManager.inst.mainPlayer.playerNo + "tutoChat")))
            {
                PlayerPrefs.SetInt(NetManager.inst.mainPlayer.playerNo + "tutoChat", 1);
            }
        }

    }

    /// <summary>
    /// Whisメッセージ送信
    /// </summary>
    /// <param name="targetCharacterNo"></param>
    /// <param name="in_message"></param>
    public void ChatMessageSend(int targetCharacterNo, string in_message)
    {
        // 空文字以外
        if (in_message != string.Empty)
        {
            // メッセージを送信
            ChatMessageSend(targetCharacterNo, chat_type, in_message);
        }

    }

    /// <summary>
    /// Chatメッセージを送信
    /// </summary>
    /// <param name="in_message"></param>
    private void ChatMessageSend(ChatType type, string in_message)
    {
        // Same limits as the keyboard check: 999 for text starting with "/", otherwise 30.
        if (in_message.StartsWith("/"))
        {
            in_message = CommonApi.StringLengthCheck(in_message, m_command_text_max);
        }
        else
        {
            in_message = CommonApi.StringLengthCheck(in_message, m_text_max);
        }
        // チャット送信
        CommonApi.ChatSay((int)(type), in_message);
    }

    /// <summary>
    /// Whisメッセージを送信
    /// </summary>
    /// <param name="targetCharacterNo"></param>
    /// <param name="in_message"></param>
    private void ChatMessageSend(int targetCharacterNo, ChatType type, string in_message)
    {
        // targetCharacterNoが正の数であることを確認
        if (targetCharacterNo > 0)
        {
            // コマンドチャット欄のテキストをコマンド最大文字数制限に合わせて切り出して送信
            if (in_message.StartsWith("/"))
            {
                // Reached only for positive target numbers; zero or negative ones drop the message
                // without sending.
                in_message = CommonApi.StringLengthCheck(in_message, m_command_text_max);
            }
            else
            {
                in_message = CommonApi.StringLengthCheck(in_message, m_text_max);
            }

            // 個別に送信
            CommonApi.ChatSay(targetCharacterNo, (int)type, in_message);
        }
    }

    /// <summary>
    /// 更新通知
    /// </summary>
    public void Update()
    {
        // Nothing else advances the keyboard state, so this must run every frame while the
        // keyboard path is open.
        KeyboadExec();
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    public void Close()
    {
        // キーボード削除
        if (m_keyboard != null)
        {
            // Unlike CloseAndWait this returns at once, and leaves m_is_speech_keyboard_open for
            // KeyboadExec's null branch to clear.
            m_keyboard.active = false;
            m_keyboard = null;
        }
    }

    /// <summary>
    /// キーボード処理
    /// </summary>
    private void KeyboadExec()
    {
        if (m_keyboard == null)
        {
            // キーボードが無いのに発言枠が開いている
            if (m_is_speech_keyboard_open)
            {
                // Clearing it ends StartWindowTask's wait once no check is running.
                m_is_speech_keyboard_open = false;
            }
            return;
        }

        // 発言枠を開いていない
        if (!m_is_speech_keyboard_open)
        {
            // キーボード削除
            m_keyboard = null;
            // Reached after the open flag is cleared while a keyboard is still held, for example
            // the frame after a check starts; the reference is dropped without deactivating it.
            return;
        }

        // 決定時
        if (m_keyboard.done && !m_keyboard.wasCanceled)
        {
            // 発言確認機能が無効
            if (!m_isChatCheck)
            {
                // 送信処理
                ChatMessageSend();
                // With checking off, a confirmed keyboard is sent and closed in the same frame.
                return;
            }

            // 発言チェック中でなく、チャット欄のテキストが空白ではない
            if (!m_isChatChecking && m_keyboard.text != string.Empty)
            {
                // 発言チェックコルーチン開始
                CommonUtilBase.StartCoroutine(ChatCheckTask());
                // On the next frame the keyboard is still done, so this branch is skipped and the
                // line below clears the open flag while the check window stays open.
                m_isChatChecking = true;
                return;
            }

            // 発言窓を閉じる
            m_is_speech_keyboard_open = false;
            // Also reached when a confirmed keyboard holds empty text with checking on, which
            // closes the window without sending.
            return;
        }

        // キーボードが表示されていない
        if (!TouchScreenKeyboard.visible)
        {
            // キーボードを削除
            m_keyboard = null;
            // Hidden without a confirm; on the next frame the null branch above clears the open
            // flag.
            return;
        }

        // ログインしていない、またはフィールド切り替え中
        if (!NetManager.inst.isLogin || UIManager.playerControlPad.IsFieldChange)
        {
            // 発言枠を閉じる
            m_keyboard.active = false;
            // キーボード削除
            m_keyboard = null;
            // Forced close on logout or a field change; nothing is sent.
            return;
        }

        // キャンセル時は発言を送らない
        if (m_keyboard.wasCanceled)
        {
            // キーボードを削除
            m_keyboard = null;
        }
    }
}
