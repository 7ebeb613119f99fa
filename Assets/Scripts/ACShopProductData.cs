/*
 * Shop product record built from a string-keyed response dictionary. Each known key is parsed into
 * its field: integers through int.TryParse, and texts and flags through
 * CommonApiBase.GetWebAPIResponseText. The product_contents value is read as a JSON array and
 * turned into PackContentType entries. Missing keys leave fields at their defaults. The
 * parameterless constructor leaves every field at default, including a null product_contents.
 */
using System;
using UnityEngine;

[Serializable]
	public class ACShopProductData
    {
        public int product_id;
        public string name;
        public int game_product_id;
        public int game_id;
        public int icon_id;
        public string category;
        public string sub_category;
        public string product_type;
        public string explain1;
        public string explain2;
        public string explain3;
        public string explain4;
        public bool new_flg;
        public bool campaign_flg;
        public bool recommend_flg;
        public bool popular_flg;
        public int price;
		public int stack;
        public string game_product_unit_code;
        public string game_product_name;
        public int purchase_limit;
        public int purchase_number;
        public int refine;
        public string grade;
        public int slot;
        public string product_obtain_code;
        public int coin;
        public PackContentType[] product_contents;
        /// <summary>
        /// Nullable, so null means the response had no sale_limit_date key. When the key is present
        /// the field is set even if parsing fails, and then it becomes 0.
        /// </summary>
        public int? sale_limit_date;

        public ACShopProductData()
        {

        }

        public ACShopProductData(CompactDictionary<string, string> dictionary)
        {
            // Starts as an empty array, so callers see zero contents rather than null when the
            // dictionary is null or lacks a product_contents key.
            product_contents = new PackContentType[0];
            if (dictionary != null)
            {

                // int.TryParse writes 0 when the value is not a valid integer, so for example
                // "12a" yields product_id 0 instead of an exception. A null dictionary leaves
                // every field except product_contents at its default.
                if (dictionary.ContainsKey("product_id")) int.TryParse(dictionary["product_id"], out product_id);
                if (dictionary.ContainsKey("name")) name = CommonApiBase.GetWebAPIResponseText(dictionary["name"]);
                if (dictionary.ContainsKey("game_product_id")) int.TryParse(dictionary["game_product_id"], out game_product_id);
                if (dictionary.ContainsKey("game_id")) int.TryParse(dictionary["game_id"], out game_id);
                if (dictionary.ContainsKey("icon_id")) int.TryParse(dictionary["icon_id"], out icon_id);

                if (dictionary.ContainsKey("category")) category = CommonApiBase.GetWebAPIResponseText(dictionary["category"]);				
				if (dictionary.ContainsKey("sub_category")) sub_category = CommonApiBase.GetWebAPIResponseText(dictionary["sub_category"]);
                if (dictionary.ContainsKey("product_type")) product_type = CommonApiBase.GetWebAPIResponseText(dictionary["product_type"]);
                if (dictionary.ContainsKey("explain1")) explain1 = CommonApiBase.GetWebAPIResponseText(dictionary["explain1"]);
                if (dictionary.ContainsKey("explain2")) explain2 = CommonApiBase.GetWebAPIResponseText(dictionary["explain2"]);
                if (dictionary.ContainsKey("explain3")) explain3 = CommonApiBase.GetWebAPIResponseText(dictionary["explain3"]);
                if (dictionary.ContainsKey("explain4")) explain4 = CommonApiBase.GetWebAPIResponseText(dictionary["explain4"]);
                // Flags compare the converted text with "1": only "1" gives true, while "0",
                // "true" or an empty value give false.
                if (dictionary.ContainsKey("new_flg")) new_flg = (CommonApiBase.GetWebAPIResponseText(dictionary["new_flg"]) == "1");
                if (dictionary.ContainsKey("campaign_flg")) campaign_flg = (CommonApiBase.GetWebAPIResponseText(dictionary["campaign_flg"]) == "1");
                if (dictionary.ContainsKey("recommend_flg")) recommend_flg = (CommonApiBase.GetWebAPIResponseText(dictionary["recommend_flg"]) == "1");
                if (dictionary.ContainsKey("price")) int.TryParse(dictionary["price"], out price);
                if (dictionary.ContainsKey("stack")) int.TryParse(dictionary["stack"], out stack);

                if (dictionary.ContainsKey("game_product_unit_code")) game_product_unit_code = CommonApiBase.GetWebAPIResponseText(dictionary["game_product_unit_code"]);
                if (dictionary.ContainsKey("game_product_name")) game_product_name = CommonApiBase.GetWebAPIResponseText(dictionary["game_product_name"]);
                if (dictionary.ContainsKey("purchase_limit")) int.TryParse(dictionary["purchase_limit"], out purchase_limit);
                if (dictionary.ContainsKey("purchase_number")) int.TryParse(dictionary["purchase_number"], out purchase_number);
                if (dictionary.ContainsKey("refine")) int.TryParse(dictionary["refine"], out refine);
                if (dictionary.ContainsKey("grade")) grade = CommonApiBase.GetWebAPIResponseText(dictionary["grade"]);
                if (dictionary.ContainsKey("slot")) int.TryParse(dictionary["slot"], out slot);
                if (dictionary.ContainsKey("product_obtain_code")) product_obtain_code = CommonApiBase.GetWebAPIResponseText(dictionary["product_obtain_code"]);

                if (dictionary.ContainsKey("coin")) int.TryParse(dictionary["coin"], out coin);

                if (dictionary.ContainsKey("product_contents"))
                {
                    // The raw value is parsed as JSON, and its list supplies the elements; the
                    // result array gets one slot per list element.
                    JSONObject data_array = new JSONObject(dictionary["product_contents"]);
                    product_contents = new PackContentType[data_array.list.Count];
                    // Filled from the last index down to zero, but slot i still receives element
                    // i, so the order matches the JSON array. Each element is converted to a
                    // dictionary and passed to the PackContentType constructor.
                    for (var i = product_contents.Length - 1; i >= 0; i--)
                    {
                        JSONObject jsonData = (JSONObject)data_array.list[i];
                        var arry_element = jsonData.ToDictionary();
                        product_contents[i] = new PackContentType(new CompactDictionary<string, string>(arry_element));
                    }
                }

                if (dictionary.ContainsKey("sale_limit_date"))
                {
                    // A plain int buffer is needed because an out argument cannot be a nullable
                    // int. For example, "abc" leaves the buffer at 0, so sale_limit_date becomes
                    // 0, not null.
                    int sale_limit_date_buffer = 0;
                    int.TryParse(dictionary["sale_limit_date"], out sale_limit_date_buffer);
                    sale_limit_date = sale_limit_date_buffer;
                }
            }

        }

    }
