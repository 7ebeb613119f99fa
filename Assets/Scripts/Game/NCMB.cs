/// <summary>
/// Constants of the challenge dungeon bars: the message names the bars send to the main menu and
/// the prefab of a category bar.
/// </summary>
public static class NCMB
{
	/// <summary>A constant read back as the type the caller asks for.</summary>
	public sealed class Constant
	{
		private readonly object value;

		public Constant(object value)
		{
			this.value = value;
		}

		public T GetValue<T>()
		{
			return (T)value;
		}
	}

	public static class ChallengeDungeonMenuBarConstants
	{
		public static class Method
		{
			/// <summary>Sent with the bar when a bar is clicked (ChallengeDungeonMainMenuWindow.SelectExec, by the list shown).</summary>
			public static readonly Constant DECIDE = new Constant("SelectExec");
		}
	}

	public static class ChallengeDungeonCategoryBarConstants
	{
		public static class Method
		{
			/// <summary>Sent with the bar when a category is chosen (ChallengeDungeonMainMenuWindow.SelectCategoryBar).</summary>
			public static readonly Constant SELECT = new Constant("SelectCategoryBar");
		}

		public static class Path
		{
			public const string BAR = "Challenge_dungeon/Challenge_dungeon_category_bar";
		}
	}
}
