using System.Collections;
using System.Collections.Generic;

public partial class StreetStallManager
{
	/// <summary>NGUI colour codes the stall windows wrap message parts in.</summary>
	public const string BLUE_COLOR = "[4CCCFF]";
	public const string COLOR_END = "[-]";

	/// <summary>The money unit written after an amount (the stall's text for it).</summary>
	public string RarPercentBracket
	{
		get { return GetText(TEXT_KEY.QUEST_ZENY); }
	}

	/// <summary>The player's own listings as last loaded by UpdateAuctionSellList.</summary>
	public List<AuctionDisplayInfo> SellCheckList
	{
		get { return m_SellCheckList; }
	}

	private List<AuctionDisplayInfo> m_SellCheckList = new List<AuctionDisplayInfo>();

	/// <summary>Loads the player's own listings again into SellCheckList.</summary>
	public IEnumerator UpdateAuctionSellList()
	{
		List<AuctionDisplayInfo> list = new List<AuctionDisplayInfo>();
		yield return CommonApi.AuctionDisplayListByOwnStart(delegate(AuctionDisplayInfo[] obj)
		{
			list.AddRange(obj);
		});
		m_SellCheckList = list;
	}
}
