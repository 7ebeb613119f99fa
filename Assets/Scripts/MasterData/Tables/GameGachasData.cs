using System;
using System.Collections.Generic;

/// <summary>GlobalResources.gameGachasData: rows of GameGachasElement, found by the first column of the file.</summary>
public class GameGachasData : MasterTable<GameGachasData, GameGachasElement>
{
	/// <summary>The rows whose shop_no is the value.</summary>
	public List<GameGachasElement> FindShopNoElements(long value) { return new List<GameGachasElement>(FindByColumn("shop_no", value)); }

	/// <summary>The rows bought with the time-limited resource whose id is the value.</summary>
	public List<GameGachasElement> FindFromTimeLimitResourceId(long value) { return new List<GameGachasElement>(FindByColumn("timeLimitResourceId", value)); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GameGachasElement
{
	public int shop_no;
	public int cost_amount;
	public int cost_item;
	public int id;
	public bool isSendLocationBagGarage;
	/// <summary>The prizes are sent to the G-mail box rather than to the bag.</summary>
	public bool isSendLocationGmMail;
	public string name;
	public bool petGachaFlg;
	public int set_cost_amount;
	public int set_count;
	/// <summary>The title shown over the gacha's lineup.</summary>
	public string title;
	/// <summary>Id of the time-limited resource (TimeLimitResourceElement.id) the gacha is paid with; 0 for none.</summary>
	public int timeLimitResourceId;
}
