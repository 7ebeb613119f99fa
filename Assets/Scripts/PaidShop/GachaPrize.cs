/*
 * Holds one gacha prize and fills it either from a JSON entry of the gacha product list or from a
 * lineup entry of the gacha detail response. The JSON path copies only the fields that are present
 * and decodes its text fields. The lineup path takes both IDs from the item number and the name
 * from the global item table. stack defaults to 1, so a prize counts as purchased only once stack
 * is set to 0 or below.
 */
using UnityEngine;
using System.Text.RegularExpressions;

namespace PaidShop
{
/// <summary>
/// ガチャ商品データ
/// </summary>
public class GachaPrize
{
    /// <summary>
    /// ノーマル
    /// </summary>
    public const int RarityN = 0;

    /// <summary>
    /// レア
    /// </summary>
    public const int RarityR = 1;

    /// <summary>
    /// スーパーレア
    /// </summary>
    public const int RaritySR = 2;

    /// <summary>
    /// 購入済みか
    /// </summary>
    public bool is_purchased
    {
        get
        {
            // With the default stack of 1, a new prize reads as not purchased; a stack of 0 or any
            // negative value reads as purchased.
            return stack <= 0;
        }
    }

    /// <summary>
    /// 商品ID
    /// </summary>
    public int product_id;

    /// <summary>
    /// 商品名
    /// </summary>
    public string product_name;

    /// <summary>
    /// ゲーム内商材ID
    /// </summary>
    public int game_id;

    /// <summary>
    /// 説明
    /// </summary>
    public string explain1;

    /// <summary>
    /// ガチャ景品ID
    /// </summary>
    public int prize_id;

    /// <summary>
    /// 商品タイプ
    /// </summary>
    public string product_type;

    /// <summary>
    /// レアリティ
    /// </summary>
    public int rare;
    
    /// <summary>
    /// 在庫
    /// </summary>
    public int stack = 1;


    /// <summary>
    /// json情報のセット(ガチャ商品一覧取得リクエストレスポンス用)
    /// </summary>
    /// <param name="json">JSONObject data</param>
    public void SetData(JSONObject json)
    {
        JSONObject j;

        // Each field is copied only when its key exists, so an absent key leaves the earlier or
        // default value in place.
        j = json.GetField("product_id");
        if (j != null)
        {
            product_id = (int)j.n;
        }

        j = json.GetField("name");
        if (j != null)
        {
            product_name = PaidShopUtil.EnterReplace(System.Uri.UnescapeDataString(UnescapeUnicode(j.str)));
        }

        j = json.GetField("game_product_id");
        if (j != null)
        {
            // game_product_id may arrive as a string or a number; a non-numeric string makes
            // TryParse set game_id to 0.
            if (j.str != null)
                int.TryParse(j.str, out game_id);
            else
                game_id = (int)j.n;
        }

        j = json.GetField("explain1");
        if (j != null)
        {
            explain1 = PaidShopUtil.EnterReplace(System.Uri.UnescapeDataString(UnescapeUnicode(j.str)));
        }

        j = json.GetField("prize_id");
        if (j != null)
        {
            prize_id = (int)j.n;
        }

        j = json.GetField("product_type");
        if (j != null)
        {
            product_type = j.str;
        }

        j = json.GetField("rare");
        if (j != null)
        {
            rare = (int)j.n;
        }
    }


    /// <summary>
    /// json情報のセット(ガチャ詳細情報取得データ用)
    /// </summary>
    /// <param name="packet">ラインナップ数情報</param>
    public void SetData(GameGachaListLineupResponse.LineupData packet)
    {
        // Product and game IDs take the same item number here, while prize_id and stack keep their
        // previous values.
        product_id = game_id = packet.item_no;

        ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(game_id);
        // If the item table has no entry, product_name keeps its earlier value.
        if (item != null)
            product_name = item.jpName;

        rare = packet.rare;
        // Text fields are cleared because the lineup entry carries no description or product type.
        explain1 = string.Empty;
        product_type = string.Empty;
    }

    /// <summary>
    /// \uXXXX 形式の文字を実際の文字に変換
    /// </summary>
    internal static string UnescapeUnicode(string s)
    {
        return Regex.Replace(s, @"\\u([0-9a-fA-F]{4})",
            m => ((char)System.Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
    }
}
}
