using Xunit;

// The loader reads the shipped tables into GlobalResources under the names the windows read them by.
public class MasterDataTests
{
	[Fact]
	public void TheLoaderFillsTheTablesTheGameReads()
	{
		GlobalResources gr = new GlobalResources();
		GlobalResourceLoader.LoadNPCResource(gr, p => { });
		System.Collections.IEnumerator load = GlobalResourceLoader.LoadSystemData(null, null, p => { });
		while (load.MoveNext())
		{
		}
		Assert.Equal("Merchant Tom", gr.npcData.find(102).name);
		Assert.Equal("Wooden Sword", GlobalResources.GLOBAL_RESOURCES.itemData.find(1001).jpName);
		Assert.Null(GlobalResources.GLOBAL_RESOURCES.itemData.find(5));
		// The shortcut bar asks the item file's key column as "item_no".
		Assert.Equal("Wooden Sword", GlobalResources.GLOBAL_RESOURCES.itemData.RowData("item_no", 1001).jpName);
	}
}
