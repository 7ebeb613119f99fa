/*
 * Adds an XYPay component to its own GameObject, initializes it with fixed credentials and
 * debugging on, then starts one purchase with an empty callback. initialize must run before
 * purchase, which uses the component it creates.
 */
using System.Collections;
using UnityEngine;

namespace com.garnorex.pay
{
    public class XYPayExample : MonoBehaviour
    {
        private XYPay m_XYPay;

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void initialize()
        {
            m_XYPay = gameObject.AddComponent<XYPay>();

            m_XYPay.Initialize(
                "<WEB_API_SERVER_DOMAIN>",                  //Webサーバのドメイン
                "<GARNOREX_ID>",                             //あそびもピッコインアカウントのアカウントID
                "<GARNOREX_TOKEN>",                          //あそびもピッコインアカウントのプラットフォームトークン
                "<XY_AUTH_ID>",                             //XYアカウントSDKの認証情報
                "<XY_AUTH_TOKEN>",                          //XYアカウントSDKの認証情報
                "<XY_GAME_ID>",                             //ゲームＩＤ(登録者が任意の文字列を割り振る、小遊指定の文字列は無い)
                true);                                      //デバックモード(WebAPIのデバックを有効・無効にできる)
        }

        // Action<bool, string> bool:true=課金成功 false=課金失敗 string:課金失敗の場合のメッセージ
        public IEnumerator purchase()
        {
            // purchase is an iterator, so none of its body, this call included, runs unless it is
            // started with StartCoroutine.
            m_XYPay.Purchase("<XY_PAY_PRODUCT_ID>", (_success, _response) =>
            {
            });
            // Purchase returns as soon as it has started its own coroutine; this 1000-second wait
            // only delays the end of this enumerator.
            yield return new WaitForSeconds(1000f);
        }
    }
}
