using Xunit;

// Jobs 41-43: the paid shop, the street stall and player-to-player trade.
public class JobsMarketTests : ServerFixture
{
	[Fact]
	public void ShopCourseAffectReportsTheServersResult()
	{
		ServerApiResult? result = null;
		CommonApi.ShopCourseAffectStart(r => result = r);
		RunUntil(() => result != null);
		Assert.Equal(ServerApiResult.Success, result);
	}

	[Fact]
	public void StallPurchaseReportsTheServersResult()
	{
		ServerApiResult? result = null;
		CommonApi.AuctionBuyStart(r => result = r, (AuctionDisplayNo)42, 1, false, "");
		RunUntil(() => result != null);
		Assert.Equal(ServerApiResult.Success, result);
	}

	[Fact]
	public void TradeExchangeReportsTheServersResult()
	{
		ServerApiResult? result = null;
		CommonApi.TradeExchangeStart(r => result = r, 3, 4);
		RunUntil(() => result != null);
		Assert.Equal(ServerApiResult.Success, result);
	}
}
