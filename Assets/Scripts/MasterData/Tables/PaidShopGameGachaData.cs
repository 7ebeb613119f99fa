using System;
using System.Collections.Generic;

/// <summary>GlobalResources.paidShopGameGachaData: rows of PaidShopGameGachaElement, found by the first column of the file.</summary>
public class PaidShopGameGachaData : MasterTable<PaidShopGameGachaData, PaidShopGameGachaElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class PaidShopGameGachaElement
{
}
