/*
 * Fetches a coin total, a free-coin count and a gacha point count from a web API into an instance
 * through a coroutine that resets the values, awaits the request and parses the JSON reply. Read
 * the properties only after the coroutine ends, checking IsRequestError first.
 */
using System.Collections;
using UnityEngine;

internal class MyPageCoinInfo
{
    private int m_Coin;
    private int m_FreeCoin;
    private bool m_IsRequestError;
    private string m_RequestStatusCode;
    private int m_GachaPoint;

    public int Coin => m_Coin;

    /// <summary>
    /// With 100 coins in total and 30 free, this gives 70.
    /// </summary>
    public int PaidCoin => m_Coin - m_FreeCoin;

    public int FreeCoin => m_FreeCoin;

    public bool IsRequestError => m_IsRequestError;

    public string RequestStatusCode => m_RequestStatusCode;

    public int GachaPoint => m_GachaPoint;

    public static IEnumerator Request(MyPageCoinInfo _coinInfo, MonoBehaviour _monoBehaviour)
    {
        // Resetting first means a failed or partial request leaves zeros, not values from an
        // earlier call.
        _coinInfo.m_Coin = 0;
        _coinInfo.m_FreeCoin = 0;
        _coinInfo.m_IsRequestError = false;
        _coinInfo.m_RequestStatusCode = string.Empty;
        _coinInfo.m_GachaPoint = 0;
        string wwwText = null;
        string wwwError = null;
        string wwwStatus = null;
        string webAPIRequestParamBase = WWWUtil.GetWebAPIRequestParamBase();
        string param = webAPIRequestParamBase;
        // Waiting on the nested coroutine ensures the callback has filled these locals before they
        // are read below.
        yield return _monoBehaviour.StartCoroutine(WWWUtil.WebAPIRequestTask(delegate(string text, string error, string status)
        {
            wwwText = text;
            wwwError = error;
            wwwStatus = status;
        }, GameConstants.WebAPIHttpHost, Module.gwn<string>(3814827902u), param, _monoBehaviour));
        // The status is kept even when the request failed.
        if (wwwStatus != null)
        {
            _coinInfo.m_RequestStatusCode = wwwStatus;
        }
        if (wwwText != null && wwwError == null)
        {
            JSONObject jSONObject = new JSONObject(wwwText);
            JSONObject field = jSONObject.GetField(Module.gwn<string>(2829407271u));
            // Only this field is required; the other two stay zero when absent.
            if (field == null)
            {
                _coinInfo.m_IsRequestError = true;
                yield break;
            }
            _coinInfo.m_Coin = (int)field.n;
            JSONObject field2 = jSONObject.GetField(Module.gwm<string>(417623036u));
            if (field2 != null)
            {
                _coinInfo.m_FreeCoin = (int)field2.n;
            }
            JSONObject field3 = jSONObject.GetField(Module.gwp<string>(666247963u));
            if (field3 != null)
            {
                _coinInfo.m_GachaPoint = (int)field3.n;
            }
        }
        else
        {
            // A missing body or any error string marks the request as failed.
            _coinInfo.m_IsRequestError = true;
        }
    }
}
