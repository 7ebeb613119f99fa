namespace WvWRank
{
	/// <summary>Resource names of the WvW rank screens: window prefabs and effect ids.</summary>
	public static class Path
	{
		public static class Ui
		{
			public const string RankGetWindow = "WvWRank/RankGetWindow";
		}

		public static class Effect
		{
			/// <summary>The exclamation effect shown over the window when a new rank is given.</summary>
			public const string Exclamation = "UMExclamation";
		}
	}
}
