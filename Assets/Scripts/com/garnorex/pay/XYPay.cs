/*
 * Runs a purchase in two stages: a provisional order registered with a web server over HTTP, then
 * payment through an Android plugin chosen from a purchase UI. Initialize must come first: it
 * stores the server domain and account credentials that RegisterPurchaseTask later posts, creates
 * the plugin object and passes it this GameObject's name. Purchase keeps the caller's callback,
 * runs RegisterPurchaseTask as a coroutine, parses the JSON reply into an XYPayPurchaseDetail and
 * opens XYPayUI, whose buttons are wired to AliPay and WechatPay. XYPayResult, also wired as the
 * UI's CloseUI, ends the flow by destroying the UI and reporting to the stored callback.
 */
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace com.garnorex.pay
{
    /*
     * 小遊課金類クラス
     *  処理の流れ
     *  １．初回起動時に本クラスを生成する
     *  2．生成後にXYPay.Initializeメソッドを呼び出すことで、XYPayクラスの初期化処理を実行する（Initializeメソッド呼び出し時に、Webサーバ側へのGarnorexID・GarnorexToken・XYAuthID・XYAuthToken・GameIDの送信処理が実行される）
     *  3．Webサーバから仮発注のレスポンスを受け取り、課金種別選択画面を表示
     *  ４．課金種別選択画面にて課金ボタンを押すとWebサーバに本発注が仮発注についての情報が通知され、端末が小遊課金端末通信処理を実行し、小遊課金モジュールにプラットホーム指定の課金処理を実行する
    */
    public class XYPay : MonoBehaviour
    {
        //課金画面UI格納変数
        private XYPayUI m_XYPayUI;

        /// <summary>
        /// 課金情報
        /// </summary>
        public class XYPayPurchaseDetail
        {
            /// <summary>
            /// Order ID read from the provisional-order response; AliPay and WechatPay pass it to
            /// the plugin together with the other three fields, in declaration order.
            /// </summary>
            public string orderID;
            /// <summary>
            /// 商品ID
            /// </summary>
            public string ProductID;

            /// <summary>
            /// 商品情報
            /// </summary>
            public string ProductName;

            /// <summary>
            /// 商品価格
            /// </summary>
            public string MoneyAmount;
        }

        /// <summary>
        /// AndroidJavaObject
        /// </summary>
        private AndroidJavaObject m_Plugin;

        /// <summary>
        /// Action
        /// </summary>
        private Action<bool, string> m_callback;

        // webAPI要求のURLはゲームクライアント側に直に定義されるのではなくWebサーバのドメインまで定義する
        // 以下はwebAPI要求に設定するパラメーター変数群

        /// <summary>
        ///Webサーバ側URIの変数格納用
        /// </summary>
        private string m_WebServerDomain;
        /// <summary>
        ///Webサーバの仮発注URIの変数格納用
        /// </summary>
        private readonly string NORVELIN_PAY_REGISTER_PURCHASE_URI = "<REGISTER_PURCHASE_URI>";

        // 以下は仮発注･本発注に向けたものの成功時のレスポンス参照用のパラメータ
        /// <summary>
        /// [仮発注]あそびもアカウントpublication ID変数格納用のキー
        /// </summary>
        private readonly string NORVELIN_PAY_REGISTER_PURCHASE_PARAM_GARNOREX_ID = "<PARAM_GARNOREX_ID>";
        /// <summary>
        /// [仮発注用]あそびもアカウントのユーザアカウントtoken変数格納用のキー
        /// </summary>
        private readonly string NORVELIN_PAY_REGISTER_PURCHASE_PARAM_GARNOREX_TOKEN = "<PARAM_GARNOREX_TOKEN>";
        /// <summary>
        /// [仮発注用]プラットホーム区分変数格納用のキー
        /// </summary>
        private readonly string NORVELIN_PAY_REGISTER_PURCHASE_PARAM_GARNOREX_PLATFORM_CODE = "<PARAM_PLATFORM_CODE>";
        /// <summary>
        /// [仮発注用]配信種別変数格納用のキー
        /// </summary>
        private readonly string NORVELIN_PAY_REGISTER_PURCHASE_PARAM_GARNOREX_DISTRIBUTION_CODE = "<PARAM_DISTRIBUTION_CODE>";
        /// <summary>
        /// [仮発注用]商品種別変数格納用のキー
        /// </summary>
        private readonly string NORVELIN_PAY_REGISTER_PURCHASE_PARAM_GARNOREX_PRODUCT_TYPE_CODE = "<PARAM_PRODUCT_TYPE_CODE>";
        /// <summary>
        /// [仮発注用]配信先機種毎のアカウントID変数格納用のキー
        /// </summary>
        private readonly string NORVELIN_PAY_REGISTER_PURCHASE_PARAM_GARNOREX_DISTRIBUTION_UID = "<PARAM_DISTRIBUTION_UID>";
        /// <summary>
        /// [仮発注用]配信先機種毎のアカウントのユーザアカウントトークン変数格納用のキー
        /// </summary>
        private readonly string NORVELIN_PAY_REGISTER_PURCHASE_PARAM_GARNOREX_DISTRIBUTION_TOKEN = "<PARAM_DISTRIBUTION_TOKEN>";
        /// <summary>
        /// [仮発注用]注文ID取得用のパラメーターのキー
        /// </summary>
        private readonly string NORVELIN_PAY_REGISTER_PURCHASE_ORDER_ID = "<ORDER_ID_KEY>";
        /// <summary>
        /// [仮発注用]商品ID取得用のパラメーターのキー
        /// </summary>
        private readonly string NORVELIN_PAY_REGISTER_PURCHASE_PRODUCT_ID = "<PRODUCT_ID_KEY>";
        /// <summary>
        /// Static, so one value is shared by every instance; Initialize passes it as the fifth
        /// argument of the plugin's initialize call.
        /// </summary>
        public static readonly string m_WxAppID = "<WECHAT_APP_ID>";
        /// <summary>
        /// [仮発注用]商品名取得用のパラメーターのキー
        /// </summary>
        private readonly string NORVELIN_PAY_REGISTER_PURCHASE_PRODUCT_NAME = "<PRODUCT_NAME_KEY>";
        /// <summary>
        /// [仮発注用]価格取得用のパラメーターのキー
        /// </summary>
        private readonly string NORVELIN_PAY_REGISTER_PURCHASE_MONEY_AMOUNT = "<MONEY_AMOUNT_KEY>";
        /// <summary>
        /// [初期化時取得]あそびもアカウントID格納、webAPI通信用
        /// </summary>
        private string m_GarnorexID;
        /// <summary>
        /// [初期化時取得]あそびもアカウントtoken格納、webAPI通信用
        /// </summary>
        private string m_GarnorexToken;
        /// <summary>
        /// [初期化時取得]XYアカウント認証用ID格納、webAPI通信用
        /// </summary>
        private string m_NorvelinID;
        /// <summary>
        ///[初期化時取得]XYアカウント認証用token格納、webAPI通信用
        /// </summary>
        private string m_NorvelinToken;
        /// <summary>
        ///[初期化時取得]小遊ゲームID格納、webAPI通信用
        /// </summary>
        private string m_GameID;

        // Use this for initialization 
        void Awake()
        {
        }

        /// <summary>
        /// Must run before Purchase. RegisterPurchaseTask reads the stored IDs and tokens and joins
        /// m_WebServerDomain to the register path, and AliPay and WechatPay send nothing until
        /// m_Plugin is set. _isDebug is only forwarded to the plugin.
        /// </summary>
        public void Initialize(string _webServerDomain, string _garnorexID, string _garnorexToken, string _XYAuthID, string _XYAuthToken, string _GameID, bool _isDebug)
        {
            m_WebServerDomain = _webServerDomain;
            m_GarnorexID = _garnorexID;
            m_GarnorexToken = _garnorexToken;
            m_NorvelinID = _XYAuthID;
            m_NorvelinToken = _XYAuthToken;
            m_GameID = _GameID;


            //android側クラスを参照する
            AndroidJavaClass jClass = new AndroidJavaClass("<ACTIVITY_CLASS_NAME>");

            // Reads a static field of the Java class to get the activity object that the plugin's
            // initialize call receives first.
            AndroidJavaObject activity = jClass.GetStatic<AndroidJavaObject>("<ACTIVITY_FIELD_NAME>");
            //使用する小遊課金プラグインのクラス名になる
            m_Plugin = new AndroidJavaObject("<PAY_PLUGIN_CLASS_NAME>");

            //小遊課金モジュールを構成するクラスName（小遊課金ライブラリSDKの提供方法に依存する）
            if (m_Plugin != null)
            {
                // Invoked as a static Java method through the plugin object. The argument order
                // (activity, this GameObject's name, game ID, a fixed string, app ID, debug flag)
                // has to match the Java method's parameters.
                m_Plugin.CallStatic(
                    "<PAY_PLUGIN_INITIALIZE_METHOD>",
                    activity,
                    gameObject.name,
                    _GameID,
                    "<PAY_PLUGIN_INITIALIZE_PARAM>",
                    m_WxAppID,
                    _isDebug);
            }
        }

        /// <summary>課金をする
        /// リトライを行わないため、一つずつ実行する必要がある。課金中はボタンを有効にしてはいけない
        /// </summary>
        ///<param name="_ProductID">商品ID</param>
        ///<param name="_callback">コールバック</param>
        public void Purchase(string _ProductID, Action<bool, string> _callback)
        {

            // The single callback slot is shared with XYPayResult. A second Purchase before the
            // first finishes replaces it, which is why purchases must run one at a time.
            m_callback = _callback;
            //小遊課金メッセージ表示前のAPI通信フロー
            StartCoroutine(RegisterPurchaseTask(
                _ProductID,

                (_success, _response) =>
                {
                    //課金画面表示
                    if (_success)
                    {
                        // The body is parsed as JSON. Anything that does not come back as a
                        // dictionary, such as a top-level array, is reported as a failed purchase
                        // and the callback is cleared.
                        var dic = Json.Deserialize(_response) as Dictionary<string, object>;
                        if (dic == null)
                        {
                            m_callback(false, "<PURCHASE_RESULT_ERROR_MESSAGE>");
                            m_callback = null;
                            return;
                        }
                        object jsondata;
                        jsondata = null;
                        //仮発注に失敗する
                        if (!dic.TryGetValue("<RESULT_KEY>", out jsondata) || !(bool)jsondata)
                        {
                            m_callback(false, "<PURCHASE_RESULT_ERROR_MESSAGE>");
                            m_callback = null;
                            return;
                        }

                        //課金画面表示に必要な情報を確保しておく
                        var xypaypurchasedetail = new XYPayPurchaseDetail();
                        // Each of the four keys is read directly and turned into text with
                        // ToString, so a numeric price parsed as 600 becomes the string "600" in
                        // MoneyAmount.
                        xypaypurchasedetail.orderID = dic[NORVELIN_PAY_REGISTER_PURCHASE_ORDER_ID].ToString();
                        xypaypurchasedetail.ProductID = dic[NORVELIN_PAY_REGISTER_PURCHASE_PRODUCT_ID].ToString();
                        xypaypurchasedetail.ProductName = dic[NORVELIN_PAY_REGISTER_PURCHASE_PRODUCT_NAME].ToString();
                        xypaypurchasedetail.MoneyAmount = dic[NORVELIN_PAY_REGISTER_PURCHASE_MONEY_AMOUNT].ToString();
                        //課金ＵＩを表示
                        OpenXYPayUI(xypaypurchasedetail);
                    }
                    else
                    {
                        //仮発注に失敗
                        m_callback(false, "<REGISTER_PURCHASE_ERROR_MESSAGE>");
                        m_callback = null;
                    }
                }
            )
            );
        }

        //仮発注処理
        //アフィリエイトコードなどを用いた認証が必要な課金プラットホーム（例：mecurypayプラットホーム）には必要に応じ仮発注APIのパラメータを拡張することになる
        private IEnumerator RegisterPurchaseTask(string _ProductID, Action<bool, string> _callback)
        {
            // Posts eight form fields: the stored account ID and token, the platform code from
            // GameConstants, two fixed codes, the per-platform account ID and token, and the
            // requested product ID.
            WWWForm form = new WWWForm();
            form.AddField(NORVELIN_PAY_REGISTER_PURCHASE_PARAM_GARNOREX_ID, m_GarnorexID);
            form.AddField(NORVELIN_PAY_REGISTER_PURCHASE_PARAM_GARNOREX_TOKEN, m_GarnorexToken);
            form.AddField(NORVELIN_PAY_REGISTER_PURCHASE_PARAM_GARNOREX_PLATFORM_CODE, GameConstants.WebAPIPlatformCode);
            form.AddField(NORVELIN_PAY_REGISTER_PURCHASE_PARAM_GARNOREX_DISTRIBUTION_CODE, "<DISTRIBUTION_CODE>");
            form.AddField(NORVELIN_PAY_REGISTER_PURCHASE_PARAM_GARNOREX_PRODUCT_TYPE_CODE, "<PRODUCT_TYPE_CODE>");
            form.AddField(NORVELIN_PAY_REGISTER_PURCHASE_PARAM_GARNOREX_DISTRIBUTION_UID, m_NorvelinID);
            form.AddField(NORVELIN_PAY_REGISTER_PURCHASE_PARAM_GARNOREX_DISTRIBUTION_TOKEN, m_NorvelinToken);
            form.AddField(NORVELIN_PAY_REGISTER_PURCHASE_PRODUCT_ID, _ProductID);

            // The URL is the domain given to Initialize followed directly by the register path,
            // with no separator added between them.
            using (var w = UnityWebRequest.Post(m_WebServerDomain + NORVELIN_PAY_REGISTER_PURCHASE_URI, form))
            {
                // Suspends the coroutine until the request finishes; the callback below therefore
                // runs on a later frame, not inside Purchase.
                yield return w.Send();

                // Only transport failures take this branch, reporting the request's error text.
                // HTTP error statuses fall through to the status check.
                if (w.isNetworkError)
                {
                    _callback(false, w.error);
                }
                else
                {
                    string text = w.downloadHandler.text;
                    // Success needs both status 200 and a non-empty body. For example, a 200 with
                    // an empty body and a 500 carrying an error page both report false along with
                    // the body text.
                    if (w.responseCode == 200 && !string.IsNullOrEmpty(text))
                    {
                        _callback(true, text);
                    }
                    else
                    {
                        _callback(false, text);
                    }
                }
            }
        }

        //課金UI生成処理
        private void OpenXYPayUI(XYPayPurchaseDetail _payment)
        {
            //課金画面が表示されていない場合
            if (m_XYPayUI == null)
            {
                //存在がないのであれば、XYPayUIクラスを初期化して生成する
                m_XYPayUI = XYPayUI.Create(_payment);
                //課金画面を表示する
                m_XYPayUI.gameObject.SetActive(true);
                // The callbacks are wired only when a new UI is created; if m_XYPayUI is still
                // set, this method leaves the existing UI untouched. Unity's overloaded null check
                // treats a destroyed UI as null, so after XYPayResult destroys it, the next order
                // builds a fresh one.
                m_XYPayUI.CloseUI = XYPayResult;
                m_XYPayUI.AliPayPurchase = AliPay;
                m_XYPayUI.WechatPayPurchase = WechatPay;
            }
        }

        //取引締め処理
        public void XYPayResult(string _result)
        {
            // The result string is compared against fixed success and cancel markers; any other
            // value counts as a failure and becomes the callback message. Cancel neither closes
            // the UI nor calls the callback.
            if (_result.Equals("<XY_PAY_RESULT_SUCCESS>"))
            {
                //取引成功
                if (m_XYPayUI != null)
                {
                    //課金ＵＩ非アクティブにする
                    m_XYPayUI.gameObject.SetActive(false);
                    //課金ＵＩを除去する
                    Destroy(m_XYPayUI.gameObject);
                }
                //課金プラットホームでの取引処理完了後に、Webサーバでも取引結果の確認を行い
                //ゲームクライアントに先に返信しておく
                m_callback(true, string.Empty);

            }
            else if (_result.Equals("<XY_PAY_RESULT_CANCEL>"))
            {
                // 取消しボタン押下時は何もしない
            }
            else
            {
                // 決済失敗時、課金ＵＩを除去する
                if (m_XYPayUI != null)
                {
                    //課金ＵＩ非アクティブにする
                    m_XYPayUI.gameObject.SetActive(false);
                    //課金ＵＩを除去する
                    Destroy(m_XYPayUI.gameObject);
                }
                // Unlike the error paths in Purchase, neither this branch nor the success branch
                // clears m_callback; it stays set until the next Purchase replaces it.
                m_callback(false, _result);
            }
        }
        //モジュール経由での課金処理
        public void AliPay(XYPayPurchaseDetail _payment)
        {
            // If Initialize has not run, m_Plugin is null and nothing is sent to the plugin.
            if (m_Plugin != null)
            {
                // Passes the four detail fields in this order: order ID, product ID, product name,
                // amount.
                m_Plugin.CallStatic("<PAY_PLUGIN_ORDER_METHOD>", _payment.orderID, _payment.ProductID, _payment.ProductName, _payment.MoneyAmount);
            }
        }

        //アフィリエイトコードなどを用いた認証が必要な課金プラットホーム経由での課金処理例
        public void WechatPay(XYPayPurchaseDetail _payment)
        {
            if (m_Plugin != null)
            {
                // Takes the same arguments as AliPay but calls a different static plugin method.
                m_Plugin.CallStatic("<PAY_PLUGIN_WECHAT_ORDER_METHOD>", _payment.orderID, _payment.ProductID, _payment.ProductName, _payment.MoneyAmount);
            }
        }
    }
}
