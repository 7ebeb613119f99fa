/*
 * Holds the outcome of one gacha purchase as read from a server JSON reply. SetData copies each
 * known field from the JSON, decoding text fields and building one GachaProductObtain per prize
 * entry. GetPurchaseResult then turns the returned purchase_code string into a PurchaseResult
 * value through a lookup table that all instances share. Call SetData first, because until
 * purchase_code is set the result is Non.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GachaPurchaseInfo
{
	/// <summary>
	/// Values start at 1, so they are one higher than the lookup indices used in GetPurchaseResult.
	/// Non means the code was missing or not recognised.
	/// </summary>
	public enum PurchaseResult
	{
		PurchaseOk = 1,
		SaleNot,
		PointShortage,
		GachaTicketNot,
		GachaTicketShortage,
		FreeGachaNonExecutable,
		FreeGachaNot,
		GetProductImpossible,
		PurchaseLimitOver,
		IpAddressBlocked,
		Fail,
		Non
	};

	public string purchase_code;	// 購入コード
	public int   gacha_id;	// 購入したガチャのID
	public string name;	// 購入したガチャの名前
	public string category;	// 購入したガチャのカテゴリ名
	public int   revolving;	// 購入したガチャのリボ支払い回数
	public int   coin_remaining;	// ガチャ購入後の所持ゴールド
	public int   gacha_ticket_remaining;	// ガチャ購入後の所持ガチャ券
	public int   gacha_price;	// ガチャ＞購入単価
	public int   gacha_ticket_price;	// ガチャ＞ガチャ券での購入単価
	public int   purchase_price;	// 購入された単価
	public int   purchase_gacha_ticket;	// 購入された際のガチャ券必要数
	public string purchase_datetime;	// 購入日時 YYYY/MM/DD hh:mm:ss
	public GachaProductObtain[] gacha_prize;	// ガチャで獲得したアイテム

	public GachaPurchaseInfo()
	{
	}

	/// <summary>
	/// Each field is assigned only when its key is present. Missing keys leave the earlier values,
	/// or the defaults on a new instance.
	/// </summary>
	public void SetData( JSONObject json )
	{
		JSONObject temp;

		temp = json.GetField("purchase_code");
		if (temp != null) {
			purchase_code = temp.str;
		}
		temp = json.GetField("gacha_id");
		if (temp != null){
			gacha_id = (int)temp.n;
		}
		temp = json.GetField("name");
		if (temp != null) {
			// '+' becomes a space before percent-decoding, so an encoded "%2B" still ends up as a
			// literal plus. EnterReplace is then applied to the decoded name only, not to
			// category.
			name = GachaWindowManager.EnterReplace(Uri.UnescapeDataString(temp.str.Replace("+", " ")));
		}
		temp = json.GetField("category");
		if (temp != null) {
			category = Uri.UnescapeDataString(temp.str.Replace("+", " "));
		}
		temp = json.GetField("revolving");
		if (temp != null) {
			revolving = (int)temp.n;
		}
		temp = json.GetField("coin_remaining");
		if (temp != null) {
			coin_remaining = (int)temp.n;
		}
		temp = json.GetField("gacha_ticket_remaining");
		if (temp != null) {
			gacha_ticket_remaining = (int)temp.n;
		}
		temp = json.GetField("gacha_price");
		if (temp != null) {
			gacha_price = (int)temp.n;
		}
		temp = json.GetField("gacha_ticket_price");
		if (temp != null) {
			gacha_ticket_price = (int)temp.n;
		}
		temp = json.GetField("purchase_price");
		if (temp != null) {
			purchase_price = (int)temp.n;
		}
		temp = json.GetField("purchase_gacha_ticket");
		if (temp != null) {
			purchase_gacha_ticket = (int)temp.n;
		}
		temp = json.GetField("purchase_datetime");
		if (temp != null) {
			purchase_datetime = temp.str;
		}
		// The array length equals the number of list entries, so an empty list gives an empty
		// array, not null. Each element is filled by its own SetData call.
		temp = json.GetField("gacha_prize");
		if (temp != null) {
			int index;
			int count = temp.list.Count;
			gacha_prize = new GachaProductObtain[count];
			index = 0;
			while (index < count) {
				JSONObject jsonTemp = temp.list[index] as JSONObject;
				gacha_prize[index] = new GachaProductObtain();
				gacha_prize[index].SetData( jsonTemp );
				index++;
			}
		}
	}

	public PurchaseResult GetPurchaseResult()
	{
		if (purchase_code == null) {
			return PurchaseResult.Non;
		}
		// The table is built on the first call and then reused by every instance.
		if (dic == null) {
			Dictionary<string, int> table = new Dictionary<string, int>(11);
			table.Add("PLACEHOLDER_PURCHASE_CODE_0", 0);
			table.Add("PLACEHOLDER_PURCHASE_CODE_1", 1);
			table.Add("PLACEHOLDER_PURCHASE_CODE_2", 2);
			table.Add("PLACEHOLDER_PURCHASE_CODE_3", 3);
			table.Add("PLACEHOLDER_PURCHASE_CODE_4", 4);
			table.Add("PLACEHOLDER_PURCHASE_CODE_5", 5);
			table.Add("PLACEHOLDER_PURCHASE_CODE_6", 6);
			table.Add("PLACEHOLDER_PURCHASE_CODE_7", 7);
			table.Add("PLACEHOLDER_PURCHASE_CODE_8", 8);
			table.Add("PLACEHOLDER_PURCHASE_CODE_9", 9);
			table.Add("PLACEHOLDER_PURCHASE_CODE_10", 10);
			dic = table;
		}
		int result;
		if (!dic.TryGetValue(purchase_code, out result)) {
			return PurchaseResult.Non;
		}
		// A table index n maps to the enum member with value n+1. For example, index 2 gives
		// PointShortage, whose value is 3.
		switch (result) {
		case 0:
			return PurchaseResult.PurchaseOk;
		case 1:
			return PurchaseResult.SaleNot;
		case 2:
			return PurchaseResult.PointShortage;
		case 3:
			return PurchaseResult.GachaTicketNot;
		case 4:
			return PurchaseResult.GachaTicketShortage;
		case 5:
			return PurchaseResult.FreeGachaNonExecutable;
		case 6:
			return PurchaseResult.FreeGachaNot;
		case 7:
			return PurchaseResult.GetProductImpossible;
		case 8:
			return PurchaseResult.PurchaseLimitOver;
		case 9:
			return PurchaseResult.IpAddressBlocked;
		case 10:
			return PurchaseResult.Fail;
		default:
			return PurchaseResult.Non;
		}
	}

	/// <summary>
	/// Stays null until the first GetPurchaseResult call that has a non-null purchase_code.
	/// </summary>
	private static Dictionary<string, int> dic;
}
