using Xunit;

// The string table loads the shipped language file through Resources.Load and gives each window its text.
public class StringTableTests
{
	[Fact]
	public void LoadedTextIsFoundAndAMissingKeyGivesEmpty()
	{
		UnityEngine.TextAsset text = (UnityEngine.TextAsset)UnityEngine.Resources.Load("Language/StringTable_English");
		StringTable.StringTableLoad(text.bytes, text.bytes.Length);
		Assert.Equal("Back", StringTable.GetStringTable(StringTable.TableData.COMMON_BACK));
		Assert.Equal("", StringTable.GetStringTable((StringTable.TableData)5922));
	}
}
