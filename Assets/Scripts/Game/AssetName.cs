/// <summary>Names of UI prefabs loaded by name (the value is the name under the UI root).</summary>
public static class AssetName
{
	public sealed class Entry
	{
		public readonly string value;

		public Entry(string value)
		{
			this.value = value;
		}
	}

	public static readonly Entry LeagueRewardWindow = new Entry("LeagueRewardWindow");
}
