/*
 * Holds one shop product and fills it from a JSON object in SetData. Each key is looked up
 * separately, and a missing key leaves the field's current value. The two date fields are the
 * exception: they are reset to null when their key is missing or cannot be parsed. Numbers are
 * cast to int and most text goes through CommonApiBase.GetWebAPIResponseText. The sub-category
 * image URL and explanation are rewritten and percent-decoded, while the other image URLs are
 * copied as received.
 */
using System;

namespace PaidShop
{
	/// <summary>
	/// 商品関連のデータ
	/// </summary>
	public partial class ProductData
	{
		/// <summary>
		/// プロダクトID
		/// </summary>
		public int product_id;

		/// <summary>
		/// 名前
		/// </summary>
		public string name;

		/// <summary>
		/// ゲームプロダクトID
		/// </summary>
		public int game_product_id;

		/// <summary>
		/// ゲームID
		/// </summary>
		public int game_id;

		/// <summary>
		/// 所属カテゴリ
		/// </summary>
		public string category;

		/// <summary>
		/// サブ所属カテゴリ
		/// </summary>
		public string sub_category;

		/// <summary>
		/// サブカテゴリ表示用画像のURL
		/// </summary>
		public string sub_category_img_url;
		/// <summary>
		/// サブカテゴリ表示用画像の説明
		/// </summary>
		public string sub_category_explain;
		/// <summary>
		/// サブカテゴリ表示数
		/// </summary>
		public int sub_category_view_num;

		/// <summary>
		/// 商品の種類
		/// </summary>
		public string product_type;

		/// <summary>
		/// 説明文１
		/// </summary>
		public string explain1;

		/// <summary>
		/// PickUp商品フラグ (0 or 1)
		/// </summary>
		public bool pickup_flg;

		/// <summary>
		/// 課金可能終了日
		/// </summary>
		public DateTime? purchase_end_date;

		/// <summary>
		/// 販売制限掛かる日
		/// </summary>
		public DateTime? sale_limit_date;
		
		/// <summary>
		/// 価格
		/// </summary>
		public int price;

		/// <summary>
		/// 1アイテムのスタック数
		/// </summary>
		public int stack;

		/// <summary>
		/// 購入制限数
		/// </summary>
		public int purchase_limit;

		/// <summary>
		/// 購入数
		/// </summary>
		public int purchase_number;

		/// <summary>
		/// アイコン画像URL
		/// </summary>
		public string icon_img_url;

		/// <summary>
		/// リボン画像URL
		/// </summary>
		public string ribbon_img_url;

		/// <summary>
		/// 詳細画像URL
		/// </summary>
		public string detail_img_url;

		/// <summary>
		/// 通貨種別
		/// </summary>
		public int coin_expense_type_id;

		/// <summary>
		/// データを設定する
		/// </summary>
		/// <param name="json"></param>
		public void SetData(JSONObject json)
		{
			string product_end_dateStr = null;//商品の課金終了日
			// The default DateTime only serves as the out target for TryParse.
			DateTime product_end_dateTime = new DateTime();

			JSONObject fieldJSON = null;

			// Numeric fields are cast with (int), which truncates toward zero, so 2.9 in the JSON
			// becomes 2.
			fieldJSON = json.GetField("product_id");
			if (fieldJSON != null)
			{
				product_id = (int)fieldJSON.n;
			}
			fieldJSON = json.GetField("name");
			if (fieldJSON != null)
			{
				name = CommonApiBase.GetWebAPIResponseText(fieldJSON.str);
			}
			fieldJSON = json.GetField("game_product_id");
			if (fieldJSON != null)
			{
				game_product_id = (int)fieldJSON.n;
			}
			fieldJSON = json.GetField("game_id");
			if (fieldJSON != null)
			{
				game_id = (int)fieldJSON.n;
			}
			fieldJSON = json.GetField("category");
			if (fieldJSON != null)
			{
				category = CommonApiBase.GetWebAPIResponseText(fieldJSON.str);
			}
			fieldJSON = json.GetField("sub_category");
			if (fieldJSON != null)
			{
				sub_category = CommonApiBase.GetWebAPIResponseText(fieldJSON.str);
			}
			
			fieldJSON = json.GetField( "sub_category_img_url" );
			if (fieldJSON != null)
			{
				// The ApplicationConfig address constant is replaced while the text is still
				// encoded, and only then is the whole string percent-decoded, so a sequence such
				// as %20 becomes a space.
				sub_category_img_url = fieldJSON.str.
					Replace(ApplicationConfig.SERVER_ADDRESS_UNESCAPE, ApplicationConfig.SERVER_ADDRESS_ESCAPE);

				sub_category_img_url = System.Uri.UnescapeDataString(sub_category_img_url);
			}
			
			fieldJSON = json.GetField( "sub_category_explain" );
			if (fieldJSON != null)
			{
				sub_category_explain = fieldJSON.str.
					Replace(ApplicationConfig.SERVER_ADDRESS_UNESCAPE, ApplicationConfig.SERVER_ADDRESS_ESCAPE);

				sub_category_explain = System.Uri.UnescapeDataString(sub_category_explain);
			}
			
			fieldJSON = json.GetField( "sub_category_view_num" );
			if (fieldJSON != null)
			{
				sub_category_view_num = (int)fieldJSON.n;
			}
			fieldJSON = json.GetField("product_type");
			if (fieldJSON != null)
			{
				product_type = CommonApiBase.GetWebAPIResponseText(fieldJSON.str);
			}
			fieldJSON = json.GetField("explain1");
			if (fieldJSON != null)
			{
				explain1 = CommonApiBase.GetWebAPIResponseText(fieldJSON.str);
			}
			fieldJSON = json.GetField("pickup_flg");
			if (fieldJSON != null)
			{
				pickup_flg = fieldJSON.b;
			}
			fieldJSON = json.GetField("purchase_end_date");
			// Cleared before the lookup so that a product without this key, or with an unparsable
			// date, ends up with no end date rather than a stale one.
			purchase_end_date = null;
			if (fieldJSON != null)
			{
				product_end_dateStr = fieldJSON.str;

				// TryParse uses the current culture and accepts many formats. A date-only string
				// parses to midnight, so adding 23 hours and 59 minutes stores 23:59 of that day
				// as the end time.
				if (System.DateTime.TryParse(product_end_dateStr, out product_end_dateTime))
				{
					purchase_end_date = product_end_dateTime.AddHours(23).AddMinutes(59);
				}
			}
			//販売制限日
			fieldJSON = json.GetField("sale_limit_date");
			if (fieldJSON != null)
			{
				string dateStr = fieldJSON.str;

				DateTime dateTime;
				// Unlike purchase_end_date, only the exact year-month-day form is accepted, and
				// anything else, including a trailing time, leaves the date null. The parsed value
				// then passes through PaidShopUtil.GetDispTime before it is stored.
				if (System.DateTime.TryParseExact(dateStr, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out dateTime))
				{
					sale_limit_date = PaidShopUtil.GetDispTime(dateTime);
				}
				else
				{
					sale_limit_date = null;
				}
			}
			else
			{
				sale_limit_date = null;
			}



			fieldJSON = json.GetField("price");
			if (fieldJSON != null)
			{
				price = (int)fieldJSON.n;
			}

			fieldJSON = json.GetField("stack");
			if (fieldJSON != null)
			{
				stack = (int)fieldJSON.n;
			}
			fieldJSON = json.GetField("purchase_limit");
			if (fieldJSON != null)
			{
				purchase_limit = (int)fieldJSON.n;
			}
			fieldJSON = json.GetField("purchase_number");
			if (fieldJSON != null)
			{
				purchase_number = (int)fieldJSON.n;
			}
			fieldJSON = json.GetField("icon_img_url");
			// Image URLs are stored exactly as received, without the address replacement or
			// decoding applied to the sub-category image URL.
			if (fieldJSON != null)
			{
				icon_img_url = fieldJSON.str;
			}
			fieldJSON = json.GetField("ribbon_img_url");
			if (fieldJSON != null)
			{
				ribbon_img_url = fieldJSON.str;
			}
			fieldJSON = json.GetField("detail_img_url");
			if (fieldJSON != null)
			{
				detail_img_url = fieldJSON.str;
			}
			// The key read here is coin_expense_type, without the _id suffix the field carries.
			fieldJSON = json.GetField("coin_expense_type");
			if (fieldJSON != null)
			{
				coin_expense_type_id = (int)fieldJSON.n;
			}
		}

	}

}
