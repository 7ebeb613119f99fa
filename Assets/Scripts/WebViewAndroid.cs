/*
 * Implements the web view plugin on Android by holding a Java object created by its fully
 * qualified class name and calling its methods by string name. Every member except SetMargins
 * first checks plugin_object and does nothing, or returns false, when it is null. This makes calls
 * made before Initialize or after Uninitialize harmless. Method names and argument types passed to
 * Call must match the Java class exactly, or the call fails at run time.
 */
using UnityEngine;
using System.Text;

public class WebViewAndroid : IWebViewPlugin
{
    private const string PLUGIN_PACKAGE_NAME = "com.garnorex.plugin.webview";
    private const string PLUGIN_CLASS_NAME = "WebViewPlugin";
    /// <summary>
    /// Joined from the package and class constants into the full Java class name that the
    /// constructor below looks up.
    /// </summary>
    private const string PLUGIN_NAME = PLUGIN_PACKAGE_NAME + "." + PLUGIN_CLASS_NAME;
    private AndroidJavaObject plugin_object;

    public void Initialize(string _webView_object_name)
    {
        plugin_object = new AndroidJavaObject(PLUGIN_NAME);
        if (plugin_object == null) return;

        this.plugin_object.Call("Initialize", new object[] {_webView_object_name});
    }

    public void Uninitialize()
    {
        if (plugin_object == null) return;

        this.plugin_object.Call("Uninitialize");
        // Cleared after the native teardown, so a second Uninitialize and any later command fall
        // through the null checks.
        plugin_object = null;
    }

    public void LoadURL(string _url)
    {
        if (plugin_object == null) return;

        this.plugin_object.Call("LoadURL", new object[] {_url});
    }
    
    public void PostURL(string _url, string _data)
    {
        if (plugin_object == null) return;

        // The Java side receives the body as a UTF-8 byte array rather than a string. For example,
        // "id=1" becomes 4 bytes.
        var _postDataUtf8Bytes = System.Text.Encoding.UTF8.GetBytes(_data);

        this.plugin_object.Call("PostURL", new object[] { _url, _postDataUtf8Bytes });
    }

    /// <summary>
    /// WebView用ウィンドウの表示/非表示
    /// </summary>
    public void SetVisibility(bool _visibility)
    {
        if (plugin_object == null) return;

        this.plugin_object.Call("SetVisibility", new object[] { _visibility });
    }

    /// <summary>
    /// WebViewの表示マージン設定(Undowsは表示非表示関係なく同一サイズ)
    /// モバイル端末(IOS,Android)では非表示時には効果なし。
    /// </summary>
    [System.Obsolete("Android plugin parameters are illegal. No affect function. Please do not use.", false)]
    public void SetMargins(int _left, int _top, int _right, int _bottom)
    {}

    /// <summary>
    /// The arguments are the left and top position followed by the width and height, passed in that
    /// order as four ints.
    /// </summary>
    public void SetRect(int _left, int _top, int _width, int _height)
    {
        if (plugin_object == null) return;

        this.plugin_object.Call("SetRect", new object[] { _left, _top, _width, _height });
    }

    /// <summary>
    /// WebViewの表示サイズを画面いっぱいにする
    /// </summary>
    public void SetFullScreen()
    {
        if (plugin_object == null) return;

        this.plugin_object.Call("SetFullScreen");
    }

    /// <summary>
    /// NaviGoControllerがセットされていての
    /// ブラウザの画面進む。
    /// </summary>
    public void GoForwardPage()
    {
        if (plugin_object == null) return;

        this.plugin_object.Call("GoForwardPage");
    }

    /// <summary>
    /// NaviGoControllerがセットされていての
    /// ブラウザの画面戻る。
    /// </summary>
    public void GoBackPage()
    {
        if (plugin_object == null) return;

        this.plugin_object.Call("GoBackPage");
    }

    /// <summary>
    /// NaviGoControllerがセットされていての
    /// 表示してるページの再読み込み。
    /// </summary>
    public void ReloadPage()
    {
        if (plugin_object == null) return;

        this.plugin_object.Call("ReloadPage");
    }

    public void RegisterLoadingCallbackURL(string _compare_url, WebViewUrlCompareType _compare_type)
    {
      if (plugin_object == null) return;

      // The enum is sent as its int value. For example, WebViewUrlCompareType.Host arrives as 4.
      this.plugin_object.Call("RegisterLoadingCallbackURL", new object[] { _compare_url, (int)_compare_type });
    }

    public void RemoveLoadingCallbackURL(string _compare_url, WebViewUrlCompareType _compare_type)
    {
      if (plugin_object == null) return;

      this.plugin_object.Call("RemoveLoadingCallbackURL", new object[] { _compare_url, (int)_compare_type });
    }

    public void EvaluateJS(string _js)
    {
        if (plugin_object == null) return;

        this.plugin_object.Call("EvaluateJS", new object[] { _js });
    }

    public bool IsReady()
    {
        if (plugin_object == null) return false;
        // Returns the Java method's boolean result through Unity's generic Call.
        return this.plugin_object.Call<bool>("IsReady");
    }
}
