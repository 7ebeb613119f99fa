using System;
using System.Collections.Generic;

/// <summary>GlobalResources.gameGachasData: rows of GameGachasElement, found by the first column of the file.</summary>
public class GameGachasData : MasterTable<GameGachasData, GameGachasElement>
{
	/// <summary>The rows whose shop_no is the value.</summary>
	public GameGachasElement[] FindShopNoElements(long value) { return FindByColumn("shop_no", value); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GameGachasElement
{
	public int shop_no;
	public int cost_amount;
	public int cost_item;
	public int id;
	public bool isSendLocationBagGarage;
	public string name;
	public bool petGachaFlg;
	public int set_cost_amount;
	public int set_count;
}
