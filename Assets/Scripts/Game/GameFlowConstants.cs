/// <summary>
/// Resources paths of parts the crafting flow creates.
/// </summary>
public static class GameFlowConstants
{
	/// <summary>One material bar of the crafting windows (the CreateMaterialBar prefab).</summary>
	public const string BAR_CREATE_MATERIAL = "prefabs/ui/menus/CreateMaterialBar";
}
