namespace GuildRoom
{
	/// <summary>
	/// Window ids of the guild room WindowFactory that the furniture crafting material window
	/// moves between: the furniture list (20), the material select itself (21), and the crafting
	/// confirmation its create button leads to (22).
	/// </summary>
	public enum WindowType
	{
		MadeFurnitureList = 20,
		MaterialSelect = 21,
		CategorySelect = 22
	}
}
