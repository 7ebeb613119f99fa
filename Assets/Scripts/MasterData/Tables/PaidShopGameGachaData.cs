using System;
using System.Collections.Generic;

/// <summary>GlobalResources.paidShopGameGachaData: rows of PaidShopGameGachaElement, found by the first column of the file.</summary>
public class PaidShopGameGachaData : MasterTable<PaidShopGameGachaData, PaidShopGameGachaElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class PaidShopGameGachaElement
{
	/// <summary>The gacha's id (GameGachasElement.id), the first column.</summary>
	public int id;
	/// <summary>Description shown in the shop ("<br>" marks line breaks).</summary>
	public string description;
	/// <summary>URL of the page listing the prize probabilities.</summary>
	public string probabilityUrl;
	/// <summary>Image URLs of the ribbon, the icon and the detail banner.</summary>
	public string ribbonImage;
	public string iconImage;
	public string detailImage;
}
