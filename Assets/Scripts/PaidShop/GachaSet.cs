using UnityEngine;

namespace PaidShop
{
/// <summary>
/// ガチャの購入申請に使うパターン
/// </summary>
public class GachaSet
{
    /// <summary>
    /// ガチャセットID
    /// </summary>
    public int set_id;

    /// <summary>
    /// ノーマル通貨費用
    /// </summary>
    public int price;

    /// <summary>
    /// 有償通貨費用
    /// </summary>
    public int price_gacha_point;

    /// <summary>
    /// ガチャ購入回数
    /// </summary>
    public int stack;

    /// <summary>
    /// 有償通貨での購入可能フラグ
    /// </summary>
    public bool is_purchase_available;

    /// <summary>
    /// フリーコイン消費可能フラグ
    /// </summary>
    public bool is_coin_available;

    /// <summary>
    /// チケット使用可能フラグ
    /// </summary>
    public bool is_ticket_available;

    /// <summary>
    /// フリーコイン消費タイプのID
    /// </summary>
    public int coin_expense_type_id;

    /// <summary>
    /// json情報のセット
    /// </summary>
    /// <param name="json">JSONObject data</param>
    public void SetData(JSONObject json)
    {
        // Keys absent from the reply keep the field's current value; on a new instance that is 0
        // or false.
        JSONObject j;
        j = json.GetField("set_id");
        if (j != null) set_id = (int)j.n;

        j = json.GetField("price");
        if (j != null) price = (int)j.n;

        j = json.GetField("price_gacha_point");
        if (j != null) price_gacha_point = (int)j.n;

        j = json.GetField("stack");
        // stack here is how many draws one purchase of this set gives, not remaining stock.
        if (j != null) stack = (int)j.n;

        j = json.GetField("is_purchase_available");
        if (j != null) is_purchase_available = j.b ;

        j = json.GetField("is_coin_available");
        if (j != null) is_coin_available = j.b ;

        j = json.GetField("is_ticket_available");
        if (j != null) is_ticket_available = j.b;

        j = json.GetField("coin_expense_type_id");
        if (j != null) coin_expense_type_id = (int)j.n;
    }
}
}
