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

	/// <summary>The listing the sell check window chose for withdrawal (ChangeSellCancel), which the cancel window's OK
	/// withdraws.</summary>
	public List<AuctionDisplayInfo> SellCheckList
	{
		get { return m_SellCheckList; }
	}

	private List<AuctionDisplayInfo> m_SellCheckList = new List<AuctionDisplayInfo>();

	/// <summary>After a withdrawal: none stays chosen (the sell check window loads the listings left again).</summary>
	public IEnumerator UpdateAuctionSellList()
	{
		m_SellCheckList = new List<AuctionDisplayInfo>();
		yield break;
	}
}
