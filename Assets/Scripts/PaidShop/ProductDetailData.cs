/*
 * Holds the detail of one shop product and fills it from a JSON response object. Most text fields
 * pass through CommonApiBase.GetWebAPIResponseText, the icon URL is stored as given, and numbers
 * and flags are cast or copied directly. Fields absent from the JSON keep their earlier values,
 * except sale_limit_date, which is reassigned on every call. The sale limit is read into a local
 * first and converted only after every other field is set; when it parses, it goes through
 * PaidShopUtil.GetDispTime.
 */
using System;
using UnityEngine;

namespace PaidShop
{
    /// <summary>
    /// プロダクト詳細情報表示リクエストレスポンス
    /// </summary>
    public class ProductDetailData
    {
        // 商品ID
        public int product_id;

        // 商品名
        public string name;

        // ゲーム商品ID
        public int game_product_id;

        // ゲーム商材コード
        public int game_id;

        // カテゴリ
        public string category;

        // サブカテゴリ
        public string sub_category;

        // 商品タイプ
        public string product_type;

        // 商品説明1
        public string explain1;

        // 商品説明2
        public string explain2;

        // 商品説明3
        public string explain3;

        // 商品説明4
        public string explain4;

        // 新着フラグ
        public bool new_flg;

        // キャンペーンフラグ
        public bool campaign_flg;

        // おすすめフラグ
        public bool recommend_flg;

        // 人気フラグ
        public bool popular_flg;

        // 商材価格
        public int price;

        // スタック数
        public int stack;

        // ゲーム商材単位コード
        public string game_product_unit_code;

        // ゲーム内商材名
        public string game_product_name;

        // 購入回数上限
        public int purchase_limit;

        // 購入回数
        public int purchase_number;

        // 精錬値
        public int refine;

        // グレード
        public string grade;

        // スロット
        public int slot;

        // 入手情報コード
        public string product_obtain_code;

        // 保有通貨
        public int coin;

        // 販売期限
        public Nullable<DateTime> sale_limit_date;

        // アイコン画像
        public string icon_img_url;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ProductDetailData()
        {

        }


        /// <summary>
        /// json情報のセット
        /// </summary>
        /// <param name="json">JSONObject data</param>
        public void SetData(JSONObject json)
        {
            // Stays null when the key is missing, and that later sets sale_limit_date to null.
            string dateStr = null;
            DateTime saleLimitDate;
            JSONObject j;

            // Each key is optional, and numeric values are narrowed to int by the cast.
            j = json.GetField("product_id");
            if (j != null)
                product_id = (int)j.n;

            // Text goes through GetWebAPIResponseText, so it is stored in the form that helper
            // returns rather than as the raw JSON string.
            j = json.GetField("name");
            if (j != null)
                name = CommonApiBase.GetWebAPIResponseText(j.str);

            j = json.GetField("game_product_id");
            if (j != null)
                game_product_id = (int)j.n;

            j = json.GetField("game_id");
            if (j != null)
                game_id = (int)j.n;

            j = json.GetField("category");
            if (j != null)
                category = CommonApiBase.GetWebAPIResponseText(j.str);

            j = json.GetField("sub_category");
            if (j != null)
                sub_category = CommonApiBase.GetWebAPIResponseText(j.str);

            j = json.GetField("product_type");
            if (j != null)
                product_type = CommonApiBase.GetWebAPIResponseText(j.str);

            j = json.GetField("explain1");
            if (j != null)
                explain1 = CommonApiBase.GetWebAPIResponseText(j.str);

            j = json.GetField("explain2");
            if (j != null)
                explain2 = CommonApiBase.GetWebAPIResponseText(j.str);

            j = json.GetField("explain3");
            if (j != null)
                explain3 = CommonApiBase.GetWebAPIResponseText(j.str);

            j = json.GetField("explain4");
            if (j != null)
                explain4 = CommonApiBase.GetWebAPIResponseText(j.str);

            // Flags copy the JSON boolean directly.
            j = json.GetField("new_flg");
            if (j != null)
                new_flg = j.b;

            j = json.GetField("campaign_flg");
            if (j != null)
                campaign_flg = j.b;

            j = json.GetField("popular_flg");
            if (j != null)
                popular_flg = j.b;

            j = json.GetField("price");
            if (j != null)
                price = (int)j.n;

            j = json.GetField("stack");
            if (j != null)
                stack = (int)j.n;

            j = json.GetField("game_product_unit_code");
            if (j != null)
                game_product_unit_code = CommonApiBase.GetWebAPIResponseText(j.str);

            j = json.GetField("game_product_name");
            if (j != null)
                game_product_name = CommonApiBase.GetWebAPIResponseText(j.str);

            // refine, grade and slot are copied whenever present, whatever the product type.
            j = json.GetField("refine");
            if (j != null)
                refine = (int)j.n;

            j = json.GetField("grade");
            if (j != null)
                grade = CommonApiBase.GetWebAPIResponseText(j.str);            

            j = json.GetField("slot");
            if (j != null)
                slot = (int)j.n;

            j = json.GetField("product_obtain_code");
            if (j != null)
                product_obtain_code = CommonApiBase.GetWebAPIResponseText(j.str);

            j = json.GetField("coin");
            if (j != null)
                coin = (int)j.n;

            // Only the raw string is kept here, and parsing waits until all other fields are set.
            j = json.GetField("sale_limit_date");
            if (j != null)
                dateStr = j.str;

            j = json.GetField("icon_img_url");
            // The URL is stored as sent, without the text conversion used for the other strings.
            if (j != null)
                icon_img_url = j.str;

            // if not null
            if (dateStr != null) {
                // "yyyyMMddHHmmss"をDateTime型に変換
                if (DateTime.TryParseExact(dateStr, "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out saleLimitDate)) {
                    // Parsing needs exactly 14 digits in year, month, day, hour, minute, second
                    // order; the parsed value is passed through GetDispTime before it is stored.
                    sale_limit_date = PaidShopUtil.GetDispTime(saleLimitDate);
                }
                else {
                    // A malformed date clears any earlier limit instead of keeping it.
                    sale_limit_date = null;
                }
            }
            else {
                // A missing key also clears the limit, so a reused object never keeps a stale
                // deadline.
                sale_limit_date = null;
            }
        }
    }
}
