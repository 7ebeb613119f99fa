/// <summary>Sprites of the item table the item bars share.</summary>
public static class ItemTable
{
	/// <summary>The icon a bar shows for an item stored in a case (the same sprite ElementCaseUtil and EquipEvolutionMenu set).</summary>
	public static string AtlasName
	{
		get { return Module.gwl<string>(686440239u); }
	}
}
