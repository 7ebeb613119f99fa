/*
 * Holds one product won from a gacha and fills it from a JSON entry or from an item or pet entry
 * of the gacha draw response. The two response paths set both IDs from one item number and look
 * the name up in the global item table. They leave icon_id, product_obtain_code and the
 * additional-status fields untouched.
 */
using UnityEngine;

namespace PaidShop
{
/// <summary>
/// ガチャで手に入れる商品データ
/// </summary>
public class GachaProductObtain
{
    /// <summary>
    /// 商品取得情報コード
    /// </summary>
	public string product_obtain_code;

    /// <summary>
    /// 商品ID
    /// </summary>
	public int product_id;

    /// <summary>
    /// 商品名
    /// </summary>
	public string product_name;

    /// <summary>
    /// ゲーム内商品ID
    /// </summary>
	public int game_id;

    /// <summary>
    /// アイコンID
    /// </summary>
	public int icon_id;

    /// <summary>
    /// レアリティ
    /// </summary>
    public int rare;

    /// <summary>
    /// 追加ステータス情報
    /// </summary>
	public InventoryListResponsePacket.AdditionalStatus_New[] addStatusInfos;

    /// <summary>
    /// 追加ステータスを受け取った？
    /// </summary>
	public bool isReceivedAddStatus;

    /// <summary>
    /// 表示レアリティ
    /// </summary>
	public int dispRare = 0;

    /// <summary>
    /// json情報のセット
    /// </summary>
    /// <param name="json">JSONObject data</param>
    public void SetData(JSONObject json)
    {
        JSONObject j;

        // Fields missing from the JSON keep their earlier values.
        j = json.GetField("product_obtain_code");
        if (j != null) product_obtain_code = j.str;

        j = json.GetField("product_id");
        if (j != null) product_id = (int)j.n;

        j = json.GetField("name");
        // Uses the same decoding chain as GachaPrize: unicode escapes first, then percent escapes,
        // then EnterReplace.
        if (j != null) product_name = PaidShopUtil.EnterReplace(System.Uri.UnescapeDataString(GachaPrize.UnescapeUnicode(j.str)));

        j = json.GetField("game_product_id");
        if (j != null)
        {
            // Unlike GachaPrize, int.Parse throws a FormatException on a non-numeric string
            // instead of yielding 0.
            if (j.str != null) game_id = int.Parse(j.str);
            else game_id = (int)j.n;
        }

        j = json.GetField("icon_id");
        if (j != null) icon_id = (int)j.n;

        j = json.GetField("rare");
        if (j != null) rare = (int)j.n;
    }

    /// <summary>
    /// ガチャ取得アイテム情報のセット
    /// </summary>
    /// <param name="packet">取得アイテム情報</param>
    public void SetData(GameGachaDoResponse.GainItemInfo packet)
    {
        product_id = game_id = packet.item_no;

        ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(game_id);

        // Without a table entry, product_name keeps its earlier value.
        if (item != null)
            product_name = item.jpName;

        rare = packet.rare;
    }

    /// <summary>
    /// ガチャ取得ペット情報のセット
    /// </summary>
    /// <param name="packet">取得ペット情報</param>
    public void SetData(GameGachaDoResponse.GainPetInfo packet)
    {
        // A pet is keyed by its symbol item number, so it is named through the same item table as
        // ordinary items.
        product_id = game_id = packet.pet_symbol_item_no;

        ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(game_id);

        if (item != null)
            product_name = item.jpName;

        rare = packet.rare;
    }

}
}
