/*
 * Wraps a native web view, here always the Android bridge, in a Unity component that the rest of
 * the game drives and listens to. Awake builds the plugin and hands it this game object's name,
 * and OnDestroy tears it down, so the public methods only work between those two calls. Commands
 * such as loading, posting and navigation are forwarded straight to the plugin. Native
 * notifications come back through the IWebViewCallback methods and are re-raised as C# events.
 */
using System;
using UnityEngine;

public interface IWebViewCallback
{
    void OnUrlLoading(string _url);
    void OnPageStarted(string _url);
    void OnPageFinished(string _url);
    void OnReceivedError(string _url);
    void OnWebviewClose(string _url);
}

/// <summary>
/// The numeric values are part of the native protocol, because WebViewAndroid passes them to Java
/// as plain ints. Renumbering a member changes which comparison the native side applies.
/// </summary>
public enum WebViewUrlCompareType
{
    Back = 0,
    ViewError = 1,
    ExactMatch = 2,
    BackMatch = 3,
    Host = 4,
    StartsWith = 5
}

public interface IWebViewPlugin
{
    void Initialize(string _webView_object_name);
    void Uninitialize();
    void LoadURL(string _url);
    void PostURL(string _url, string _data);
    void SetVisibility(bool _visibility);
    void SetMargins(int _left, int _top, int _right, int _bottom); // Not supported IOS/Android
    void SetRect(int _left, int _top, int _width, int _height); // Not supported IOS
    void SetFullScreen();
    void GoForwardPage();
    void GoBackPage();
    void ReloadPage();
    void RegisterLoadingCallbackURL(string _compare_url, WebViewUrlCompareType _compare_type);
    void RemoveLoadingCallbackURL(string _compare_url, WebViewUrlCompareType _compare_type);
    void EvaluateJS(string _js);
    bool IsReady();
}

public class AuthWebViewObject : MonoBehaviour, IWebViewCallback
{
    public const string CALLBACK_METHOD_STRING_CLOSE = "onClose";

    /* native側にコールバックしてもらうようにしているView */
    private IWebViewPlugin plugin { get; set; }
    /// <summary>
    /// False before Awake has run and whenever plugin creation left the field unset. Most members
    /// below call the plugin without a null check, so this tells callers whether those calls are
    /// usable.
    /// </summary>
    public bool IsValid { get { return (plugin != null); } }

    /// <summary>
    /// Filled only by PostURL so that RePostURL can repeat the same request. Both stay null until
    /// the first post.
    /// </summary>
    private string last_post_url { get; set; }
    private string last_post_data { get; set; }

    /* ゲームオブジェクト名をview側に渡してコールバックを起動するやつらのdelegate */
    private Action<string> onLoadingCallback = _url => { };
    private Action<string> onPageStarted = _url => { };
    private Action<string> onPageFinished = _url => { };
    private Action<string> onReceivedError = _url => { };
    private Action onClose = () => { };
    public event Action<string> OnUrlLoadingEvent { add { onLoadingCallback += value; } remove { onLoadingCallback -= value; } }
    public event Action<string> OnPageStartedEvent { add { onPageStarted += value; } remove { onPageStarted -= value; } }
    public event Action<string> OnPageFinishedEvent { add { onPageFinished += value; } remove { onPageFinished -= value; } }
    public event Action<string> OnReceivedErrorEvent { add { onReceivedError += value; } remove { onReceivedError -= value; } }
    public event Action OnClose { add { onClose += value; } remove { onClose -= value; } }

    /// <summary>
    /// Done in Awake rather than Start so the plugin already exists when other components call into
    /// this one from their own Start.
    /// </summary>
    void Awake()
    {
        /* プラットフォームを判別して、IWebViewPluginに差し込む */
        this.initialize(this.gameObject.name);
    }
    void OnDestroy()
    {
        this.uninitialize();
    }

    /* プラットフォームを判別して、IWebViewPluginに差し込む */
    private IWebViewPlugin create_webview_plugin()
    {
        // There is no platform switch, so every build gets the Android implementation.
        return new WebViewAndroid();
    }

    private void initialize(string _webview_object_name)
    {
        this.plugin = this.create_webview_plugin();

        // The object name lets the native side address this component's public callback methods.
        plugin.Initialize(_webview_object_name);
    }

    private void uninitialize()
    {
        plugin.Uninitialize();
    }

    /// <summary>
    /// WebViewで指定URLを表示
    /// </summary>
    public void LoadURL(string _url)
    {
        plugin.LoadURL(_url);
    }

    /// <summary>
    /// WebViewでPOST認証
    /// </summary>
    public void PostURL(string _url, string _data)
    {
        // Recorded before forwarding, so a later RePostURL sends the same URL and body again.
        last_post_url = _url;
        last_post_data = _data;
        plugin.PostURL(_url, _data);
    }

    /// <summary>
    /// 直前のPostURLでWebViewでPOST認証
    /// </summary>
    public void RePostURL()
    {
        PostURL(last_post_url, last_post_data);
    }

    /// <summary>
    /// WebView用ウィンドウの表示/非表示
    /// </summary>
    public void SetVisibility(bool _visibility)
    {
        plugin.SetVisibility(_visibility);
    }

    /// <summary>
    /// WebViewの表示マージン設定(Undowsは表示非表示関係なく同一サイズ)
    /// モバイル端末(IOS,Android)では非表示時には効果なし。
    /// </summary>
    [Obsolete("Android plugin parameters are illegal. No affect function. Please do not use.", false)]
    public void SetMargins(int _left, int _top, int _right, int _bottom)
    {
        plugin.SetMargins(_left, _top, _right, _bottom);
    }

    /// <summary>
    /// Androidのみ設定有効.
    /// </summary>
    public void SetRect(int _left, int _top, int _width, int _height)
    {
        plugin.SetRect(_left, _top, _width, _height);
    }

    /// <summary>
    /// WebViewの表示サイズを画面いっぱいにする
    /// </summary>
    public void SetFullScreen()
    {
        plugin.SetFullScreen();
    }

    /// <summary>
    /// NaviGoControllerがセットされていての
    /// ブラウザの画面戻る。
    /// </summary>
    public void GoBackPage()
    {
        plugin.GoBackPage();
    }

    /// <summary>
    /// NaviGoControllerがセットされていての
    /// ブラウザの画面進む。
    /// </summary>
    public void GoForwardPage()
    {
        plugin.GoForwardPage();
    }

    /// <summary>
    /// NaviGoControllerがセットされていての
    /// 表示してるページの再読み込み。
    /// </summary>
    public void ReloadPage()
    {
        plugin.ReloadPage();
    }

    /// <summary>
    /// コールバックエリアの設定
    /// </summary>
    public void RegisterLoadingCallbackURL(string _compare_url, WebViewUrlCompareType _compare_type)
    {
        plugin.RegisterLoadingCallbackURL(_compare_url, _compare_type);
    }

    /// <summary>
    /// コールバックエリアの削除
    /// </summary>
    public void RemoveLoadingCallbackURL(string _compare_url, WebViewUrlCompareType _compare_type)
    {
        plugin.RemoveLoadingCallbackURL(_compare_url, _compare_type);
    }

    /// <summary>
    /// WebView JSへ指定文字列を発行する
    /// </summary>
    [Obsolete("特に理由が無い場合、LoadURL()を使用して下さい。")]
    public void EvaluateJS(string _js)
    {
        plugin.EvaluateJS(_js);
    }

    /// <summary>
    /// プラットフォームの検証
    /// </summary>
    public bool IsReady()
    {
        // The only forwarder that tolerates a missing plugin, giving false instead of calling
        // through.
        return (plugin == null) ? false : plugin.IsReady();
    }

    /*
      * ViewからゲームオブジェクトへのコールバックのDelegate化
      * UnityGameObject軸でコールバックを発行したくないときは
      * AuthWebViewObject.OnUrlLoadingEvent等のイベントを
      * 購読して利用して下さい。
    */
    public void OnUrlLoading(string _url)
    {
        this.onLoadingCallback(_url);
    }

    public void OnPageStarted(string _url)
    {
        this.onPageStarted(_url);
    }

    public void OnPageFinished(string _url)
    {
        this.onPageFinished(_url);
    }

    public void OnReceivedError(string _url)
    {
        this.onReceivedError(_url);
    }

    /// <summary>
    /// The URL argument is ignored, because the OnClose event carries no parameter.
    /// </summary>
    public void OnWebviewClose(string _url)
    {
        this.onClose();
    }
}
