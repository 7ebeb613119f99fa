using System.Collections;

public partial class StStallSellCheckWindow
{
	/// <summary>
	/// Fills the first bars with the player's own listings (Init has loaded them into
	/// m_MyAuctionItemAry): item, count, unit price, and whether the listing is still on sale or
	/// sold out. The other bars stay the empty slots Init made.
	/// </summary>
	private IEnumerator GetNowAuctionList()
	{
		StreetStallManager inst = StreetStallManager.inst;
		int count = System.Math.Min(m_MyAuctionItemAry.Count, m_BarList.Count);
		for (int i = 0; i < count; i++)
		{
			AuctionDisplayInfo info = m_MyAuctionItemAry[i];
			StStallBuyItemBar bar = m_BarList[i];
			bar.ChangeNormalbar();
			bar.Item = info;
			bar.Price = info.unitprice;
			bar.IconWaku.spriteName = WAKU_BLUE;
			StreetStallManager.TEXT_KEY state = info.current_item_count == 0 ? StreetStallManager.TEXT_KEY.SC_SOLD_OUT : StreetStallManager.TEXT_KEY.SC_SELL_NOW;
			bar.ParamLabel.text = inst.m_TextDict[(int)state];
		}
		if (m_FocusCom != null)
		{
			m_FocusCom.SetParts(GetFocusObjList(), true);
		}
		yield break;
	}
}
