/*
 * Drives a native Android web view through a Java plugin object and passes its events to C#
 * delegates. Init must run first, because the plugin is created there. Until then, each plugin
 * call returns early or yields null or false. The plugin is handed this GameObject's name, and the
 * public one-string methods relay page events and script messages or open external URLs. PostURL
 * remembers its last request so the billing coroutine can resend it once payment finishes.
 */
using UnityEngine;
using System;
using System.Collections;

// Android用WebView
public class WebViewObject : MonoBehaviour
{
	System.Action<string> callback;
    private Action<string> onPageStartedFunc;
    private Action<string> onPageFinishedFunc;
    private Action<string> _onSetGoBackFunc;
    private Action<string> _onSetGoForwardFunc;
    public Action<string> onSetGoBackFunc { set { _onSetGoBackFunc = value; } }
    public Action<string> onSetGoForwardFunc { set { _onSetGoForwardFunc = value; } }

    AndroidJavaObject webView;
	Vector2 offset;

    String lastPostUrl;
    String lastPostData;


    public void Init()
    {
        Init(null, null, null);
    }

    /// <summary>
    /// Any delegate may be null, since each relay checks before calling. The back and forward
    /// handlers are cleared here, so assign them after Init.
    /// </summary>
    public void Init( Action<string> cb, Action<string> onStarted, Action<string> onFinished)
	{
		callback = cb;
        
        onPageStartedFunc = onStarted;
        onPageFinishedFunc = onFinished;

        offset = new Vector2(0, 0);

        onSetGoBackFunc = null;
        onSetGoForwardFunc = null;

        webView = new AndroidJavaObject("jp.co.bramenia.mdol.DOLCorpLib.WebViewPlugin");
		webView.Call ("Init", name);
	}

	void OnDestroy()
	{
		if (webView == null)
			return;
		webView.Call ("destroy");
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		if (webView == null)
			return;
		webView.Call ("setMargins", left, top, right, bottom);
		offset = new Vector2 ((float)left, (float)top);
	}

	public void SetVisibility(bool v)
	{
		if (webView == null)
			return;
		webView.Call ("setVisibility", v);
	}

	public void LoadURL(string url)
	{
		if (webView == null)
			return;
		webView.Call ("loadURL", url);
	}

    /// <summary>
    /// Returns the plugin's current URL. It returns null if there is no plugin or the URL is null
    /// or empty. The cache is cleared only when a URL is returned.
    /// </summary>
    public string garnorexBrowserURL()
    {
        string device;
        if (webView == null)
            return null;

        // 001 アプリ内ブラウザのURLとして返す

        device = webView.Call<string>("getUrl");

        if (device == null || device.Length == 0)
        {
            return null;
        }

        webView.Call("clearCache");

        return device;
    }
	public void PostURL(string _url, string _apostData)
	{
        // The URL and data are stored even when no plugin exists, so the billing coroutine can
        // resend them later. The body is sent as UTF-8 bytes.
        lastPostUrl = _url;
        lastPostData = _apostData;

        if (webView == null)
			return;

        byte[] postData = System.Text.Encoding.UTF8.GetBytes(_apostData);

        webView.Call("loadUrl", _url, postData);
	}
	

	public void EvaluateJS(string js)
	{
		if (webView == null)
			return;
		webView.Call ("loadURL", "javascript:" + js);
	}

    public void UrlLoading_garnorexbrowser(string url)
    {
        // Undoes escaped slashes and URL encoding, then re-escapes only the text after the scheme
        // prefix. The separator search then runs on that result and re-escapes only the text after
        // the first "|".
        url = url.Replace("\\/", "/");
        url = WWW.UnEscapeURL(url);

        var exec = "garnorexbrowser://";
        var i = url.IndexOf(exec);
        if (0 <= i)
        {
            var p = i + exec.Length;
            var body = url.Substring(p);
            body = WWW.EscapeURL(body);

            url = url.Substring(0, p);
            url = url + body;
        }

        var separator = "|";
        var j = url.IndexOf(separator);
        if (0 <= j)
        {
            var k = j + separator.Length;
            var action = url.Substring(k);
            action = WWW.EscapeURL(action);

            url = url.Substring(0, k);
            url = url + action;
        }

        Application.OpenURL(url);
    }
    public void UrlLoading_mailto(string url)
    {
        Application.OpenURL(url);
    }

    public void UrlLoading_GooglePayment(string url)
    {
        StartCoroutine(RequestBillingTask(url));
    }


    IEnumerator RequestBillingTask(string url)
    {
        // 003 google 決済

        int i;
        string billingKey;
        string payload;

        // The web view stays hidden, and the touch mask and connect dialog stay up, until the
        // billing request finishes.
        SetVisibility(false);

        CommonUtil.CreateUITouchMask(-510f);
        CommonUtilBase.CreateConnectDialog();

        // After "url=", the text up to the last space is the billing key and the rest is the
        // payload. For example, "url=abc xyz" gives key "abc" and payload "xyz". With no space,
        // the key is null. Without "url=", the whole string is the key.
        i = url.IndexOf("url=");
        if (i >= 0)
        {
            // urlパラメータ以降の文字列
            i += "url=".Length;
            url = url.Substring(i, url.Length - i);

            payload = null;
            i = url.LastIndexOf(" ");
            if (i >= 0)
            {
                billingKey = url.Substring(0, i);
                i++;
                payload = url.Substring(i, url.Length - i);
            }
            else
            {
                billingKey = null;
            }
        }
        else
        {
            billingKey = url;
            payload = string.Empty;
        }

        yield return BillingUtil.RequestBillingStart(billingKey);

        SetVisibility(true);

        // Resends the last posted form, only when both its URL and data are non-empty, so the page
        // reloads after billing.
        if (!string.IsNullOrEmpty(lastPostUrl) && !string.IsNullOrEmpty(lastPostData))
        {
            PostURL(lastPostUrl, lastPostData);
        }

        CommonUtilBase.DeleteConnectDialog();
        CommonUtil.RemoveUITouchMask();
    }


    public void UrlLoading_GoogleCanceling(string url)
    {
        string _url;

        // Opens the version-up URL from settings when it is not null, whatever url was passed.
        _url = AvabelSetting.Instance.VersionupUrlOnPlatform;

        if (_url != null)
        {
            Application.OpenURL(_url);
        }
    }

    public void CallFromJS(string message)
    {
        if (callback != null)
        {
            callback(message);
        }
    }

	public void OnPageStarted( string url )
    {
        if (onPageStartedFunc != null)
        onPageStartedFunc( url );
    }
    public void OnPageFinished( string url )
    {
        if (onPageFinishedFunc != null)
        onPageFinishedFunc( url );
    }

    /// <summary>
    /// Passes the state string to the handler set through the write-only property, and does nothing
    /// if none was set.
    /// </summary>
    public void SetGoForwardPageState(string state)
    {
        if (_onSetGoForwardFunc == null)
            return;
        _onSetGoForwardFunc(state);
    }
    public void SetGoBackPageState(string state)
    {
        if (_onSetGoBackFunc == null)
            return;
        _onSetGoBackFunc(state);
    }

    //戻る
    public void GoBackPage()
    {
        if (webView == null)
            return;
        webView.Call("goBackPage");
    }

    //進む
    public void GoForwardPage()
    {
        if (webView == null)
            return;
        webView.Call("goForwardPage");
    }

    //再読み込み
    public void ReloadPage()
    {
        if (webView == null)
            return;
        webView.Call("reloadPage");
    }

    /// <summary>
    /// Returns false when no plugin exists, so the caller sees navigation as unavailable before
    /// Init.
    /// </summary>
    public bool CanGoBackPage()
    {
        if (webView == null)
            return false;
        return webView.Call<bool>("canGoBackPage");
    }

    public bool CanGoForwardPage()
    {
        if (webView == null)
            return false;
        return webView.Call<bool>("canGoForwardPage");
    }
}
