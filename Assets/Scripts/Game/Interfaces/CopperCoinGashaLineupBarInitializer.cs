/// <summary>Fills a bar of the copper-coin gacha lineup for one kind of item (avatar, pet, weapon...).</summary>
public interface CopperCoinGashaLineupBarInitializer
{
	void InitializeBar(CopperCoinGashaLineupBar bar, ItemElement ele);
}
