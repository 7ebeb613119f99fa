/// <summary>The world select view of the scene (the name of the world chosen).</summary>
public partial class SceneManager
{
	/// <summary>What the world select window shows of the chosen world.</summary>
	public class WordSelectView
	{
		/// <summary>The name label of the chosen world.</summary>
		public class NameText
		{
			public string text
			{
				get { return ServerInfo.currentServerInfo != null ? ServerInfo.currentServerInfo.name : string.Empty; }
			}
		}

		public readonly NameText SelectWorldNameText = new NameText();
	}

	readonly WordSelectView wordSelectView = new WordSelectView();

	public WordSelectView WordSelectWindow
	{
		get { return wordSelectView; }
	}
}
