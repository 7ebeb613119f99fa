using System;
using System.Collections.Generic;

/// <summary>GlobalResources.loginBonussData: rows of LoginBonussElement, found by the first column of the file.</summary>
public class LoginBonussData : MasterTable<LoginBonussData, LoginBonussElement>
{
	/// <summary>The row of the last day; null when there is none.</summary>
	public LoginBonussElement getFinalDay()
	{
		LoginBonussElement last = null;
		foreach (LoginBonussElement row in elements)
		{
			if (last == null || row.day > last.day)
			{
				last = row;
			}
		}
		return last;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class LoginBonussElement
{
	public int day;
	public int gain_gacha_ticket;
	public int gain_shop_coin;
	public int item_no;
	public int item_num;
	/// <summary>The bonus of the day from the second cycle on; all 0: the same as the first cycle.</summary>
	public int item_no_2nd;
	public int item_num_2nd;
	public int gain_shop_coin_2nd;
	public int gain_gacha_ticket_2nd;

	/// <summary>In the second cycle, replaces the values with the row's second-cycle bonus when it has one; otherwise leaves them.</summary>
	public void GetBonusDetailInfo(bool is2ndCycle, ref int itemNo, ref int itemNum, ref int shopCoin, ref int gachaTicket)
	{
		if (!is2ndCycle || (item_no_2nd == 0 && gain_shop_coin_2nd == 0 && gain_gacha_ticket_2nd == 0))
		{
			return;
		}
		itemNo = item_no_2nd;
		itemNum = item_num_2nd;
		shopCoin = gain_shop_coin_2nd;
		gachaTicket = gain_gacha_ticket_2nd;
	}
}
