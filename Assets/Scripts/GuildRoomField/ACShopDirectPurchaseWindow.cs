/*
 * Loads, shows and buys one shop product in a quantity that covers a required item count, rounded
 * up to whole stacks. Create instantiates the dialog prefab and calls Init, which stores the item
 * number, needed amount and result callback, then starts the InfoUpdate coroutine. InfoUpdate
 * checks shop maintenance, reads the coin balance, loads the product list, finds the product whose
 * item id matches, works out the number of stacks, and fills in the labels. When any step fails,
 * it calls FaildExec and stops. ItemBuyTask posts the product id and stack count, then passes the
 * server's result code to the base ItemBuyResult.
 */
using System.Collections;
using UnityEngine;

namespace GuildRoomField
{
    public class ACShopDirectPurchaseWindow : IndividualWebItemBuyDialog
    {
        /// <summary>
        /// 必要なアイテム数
        /// </summary>
        private int m_need_amount = 0;
        /// <summary>
        /// 購入する個数
        /// </summary>
        private int m_buy_amount = 1;
        /// <summary>
        /// アイテムのスタック
        /// </summary>
        private int m_stack = 6;

        /// <summary>
        /// The window returned here is still empty: its product, stack and cost fields are only
        /// filled once the InfoUpdate coroutine started by Init has finished its web requests.
        /// </summary>
        public static ACShopDirectPurchaseWindow Create(System.Action<GameConstants.WindowResult> callback, IndividualWebItemBuyDialog.ProductSituationCodeType situation, int item_no, int need_amount)
        {
            GameObject go = CommonApiBase.CreateUi("GuildRoom2/Dialog/SoukoSubServerShopDirectPurchaseWindow", false);
            ACShopDirectPurchaseWindow ret = go.GetComponent<ACShopDirectPurchaseWindow>();

            ret.Init(callback, situation, item_no, need_amount);

            return ret;
        }

        /// <summary>
        /// 商品の名前
        /// </summary>
        public string product_name { get { return m_ProductItem.name; } }
        /// <summary>
        /// 商品のスタック
        /// </summary>
        public int product_stack { get { return m_stack; } }
        /// <summary>
        /// 商品を購入する個数
        /// </summary>
        public int product_buy_amount { get { return m_buy_amount; } }

        public void Init(System.Action<GameConstants.WindowResult> callback, IndividualWebItemBuyDialog.ProductSituationCodeType situation, int item_no,
            int need_amount)
        {
            m_ItemNo = item_no;
            m_Result = callback;
            product_situation = situation;
            m_need_amount = need_amount;

            //ダイアログのポジションを画面の中心に持ってくる

            transform.localPosition = Vector3.zero;

            StartCoroutine(InfoUpdate());

        }


        protected override IEnumerator InfoUpdate()
        {
            CommonUtilBase.CreateConnectDialog();

            // Cleared first, so that a lookup which finds no match leaves it null and the later
            // null check aborts, instead of reusing an earlier product.
            m_ProductItem = null;
            bool get_res = false;

            bool isMaintenance = false;
            object maintenance = GetIsACShopMaintenance((isMainte, errorMsg) =>
            {
                isMaintenance = isMainte;

                // Success means that no error message came back; the maintenance flag is only
                // acted on after this check passes.
                get_res = errorMsg == null;
            });

            yield return maintenance;

            if (!get_res)
            {
                FaildExec();

                yield break;
            }

            if (isMaintenance)
            {
                CommonUtilBase.DeleteConnectDialog();

                // During maintenance, the caller gets Cancel once the notice is dismissed, and the
                // window destroys itself.
                OkWindowExec.Create(res =>
                {
                    m_Result.Invoke(GameConstants.WindowResult.Cancel);

                    Destroy(gameObject);
                }, StringTable.GetStringTable(StringTable.TableData.ACショップ_メンテナンス), StringTable.GetStringTable(StringTable.TableData.ACショップ_メンテナンス_詳細), true, false);

                yield break;
            }

            // The coin balance is kept in num_coin for the affordability check below and for the
            // displayed balance.
            object coin_get = GachaWindowManager.GetCoinInfo((coin, res) =>
            {
                num_coin = coin;
                coin_text = string.Format(StringTable.GetStringTable(StringTable.TableData.アイテム購入_所持コイン), num_coin);

                get_res = res;
            }, this);

            yield return coin_get;

            if (!get_res)
            {
                FaildExec();

                yield break;
            }

            JSONObject json = null;

            switch (product_situation)
            {
                case ProductSituationCodeType.NOT_SITUATION:
                {
                    int pagenum = 0;

                    // リクエスト1回
                    object request_num_obj = GetProductNum((num, isOK) =>
                    {
                        pagenum = num;
                        get_res = isOK;
                    });
                    yield return request_num_obj;

                    if (!get_res)
                    {
                        FaildExec();

                        yield break;
                    }

                    // リクエスト回数分処理
                    for (int count = 1; count <= pagenum; count++)
                    {
                        object request_num_req = GetProduct(count, (data, isOK) =>
                        {
                            // The first page's JSON becomes the accumulator, and each later page's
                            // entries are appended to its list.
                            if (json == null) json = data;
                            else if (data != null) json.list.AddRange(data.list);
                            get_res = isOK;
                        });

                        yield return request_num_req;
                    }
                }
                break;
                default:
                {
                    object request_get =
                        GetSituationProduct(GetSituationCode(product_situation), (data, isOK) =>
                        {
                            json = data;
                            get_res = isOK;
                        });

                    yield return request_get;
                }
                break;
            }

            if (json == null || !get_res)
            {
                FaildExec();

                yield break;
            }

            // アイテムIDから商品情報を探しだす
            foreach (JSONObject data in json.list)
            {
                CompactDictionary<string, string> data_dic = data.ToCompactDictionary();

                if (data_dic == null) continue;

                // Each entry's item id is parsed and compared with m_ItemNo; the first match wins,
                // and entries that cannot be turned into a dictionary are skipped.
                int item_id = int.Parse(data_dic[Module.gwl<string>(1608421996u)]);

                if (m_ItemNo != item_id) continue;

                m_ProductItem = new ACShopProductData(data_dic);

                break;
            }

            if (m_ProductItem == null)
            {
                FaildExec();

                yield break;
            }

            // The stack size is reset to 6 on each load. If the constant entry exists, its first
            // value replaces the 6, and a value that is not an integer aborts the load.
            m_stack = 6;

            ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(Module.gwl<string>(2466476700u));

            if (constElement != null && int.TryParse(constElement.value[0], out m_stack) == false)
            {
                FaildExec();

                yield break;
            }

            // The stack count is rounded up: a need of 13 with a stack of 6 gives 13/6 = 2, plus 1
            // for the remainder of 1, so 3 stacks; a need of 12 gives exactly 2.
            m_buy_amount = m_need_amount / m_stack;

            if (m_need_amount % m_stack > 0)
            {
                ++m_buy_amount;
            }

            // アイテム情報探す
            ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_ProductItem.game_id);
            if (item == null)
            {
                FaildExec();

                yield break;
            }

            // The coin shortfall is only checked under either ignore flag. For example, a price of
            // 100 and 3 stacks need 300 coins, and having fewer ends with Cancel.
            if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
            {
                if (num_coin < m_ProductItem.price * m_buy_amount)
                {
                    CommonUtilBase.DeleteConnectDialog();

                    OkWindowExec.Create(res =>
                    {
                        m_Result.Invoke(GameConstants.WindowResult.Cancel);

                        Destroy(gameObject);
                    }, StringTable.GetStringTable(StringTable.TableData.アイテム購入_不足), StringTable.GetStringTable(StringTable.TableData.アイテム購入_不足_リンク), true, false);

                    yield break;
                }
            }

            // アイテムの名前、購入する個数、金額をウィンドウに表示
            m_BuyItemNameLabel.text = m_ProductItem.name;
            m_BuyItemDetailLabel.text = item.jpDescription;
            item_weight = item.weight;
            itemIcon.SetItemInfo(item);

            // The count and cost labels show stacks bought, not items, and the total is the unit
            // price times the stack count.
            item_count_text = string.Format(StringTable.GetStringTable(StringTable.TableData.アイテム購入_単位), m_buy_amount);
            item_cost_text = string.Format(StringTable.GetStringTable(StringTable.TableData.アイテム購入_金額), m_ProductItem.price * m_buy_amount);

            CommonUtilBase.DeleteConnectDialog();
        }

        protected override IEnumerator ItemBuyTask()
        {
            CommonUtilBase.CreateConnectDialog();

            // The request body is the shared request parameters plus this product's id and the
            // stack count worked out in InfoUpdate.
            string postField = WWWUtil.GetWebAPIRequestParamBase() + string.Format(Module.gwo<string>(2019870773u), m_ProductItem.product_id, m_buy_amount);

            string _wwwText = null;

            string _wwwError = null;

            object requestObj = WWWUtil.WebAPIRequestTask((text, error, status) =>
            {
                _wwwText = text;

                _wwwError = error;
            }, GameConstants.WebAPIHttpHost, Module.gwm<string>(2139811335u), postField, this);

            yield return requestObj;

            // The request counts as failed if no response text arrived or if any error string is
            // set.
            bool failed = _wwwText == null || _wwwError != null;

            CommonUtilBase.DeleteConnectDialog();

            if (failed)
            {
                FaildExec();

                yield break;
            }

            JSONObject json = new JSONObject(_wwwText);

            CompactDictionary<string, string> dic = json.ToCompactDictionary();

            // The response must parse into a dictionary containing the result-code key; the base
            // class decides how each code is shown to the user.
            string res_code = dic[Module.gwo<string>(3688131634u)];

            base.ItemBuyResult(res_code);
        }
    }
}
