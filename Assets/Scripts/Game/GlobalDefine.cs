/// <summary>
/// Constants shared across windows: the UI root of the scene, the sound source prefab, icon frame
/// sprites, a label format, and item kind numbers as ItemElement.itemKind holds them.
/// </summary>
public static class GlobalDefine
{
	/// <summary>The scene's NGUI root, the parent CreateUi uses by default.</summary>
	public const string SCENE_UI_NAME = GameConstants.UI_ROOT_PATH;

	/// <summary>Resources path of the prefab SoundManager copies for each sound effect source.</summary>
	public const string SOUND_SOURCE_PREFAB = "Sound/SoundSource";

	/// <summary>Small icon frame of a costume (avatar weapon or cloth), beside ServerDataDefine.ITEM_SMALL_ICON_PAHT.</summary>
	public const string COSTUME_SMALL_ICON_PAHT = "Icon_Common_Costume_Frame";

	/// <summary>An NGUI label text: {0} as a coloured heading line, {1} the plain text below it.</summary>
	public const string rubyColorFormat = "[ffd700]{0}[-]\n{1}";

	/// <summary>Item kinds (ItemElement.itemKind), the numbers of ItemElementBase.NewItemKind.</summary>
	public static class ItemKind
	{
		public const int WEAPON = (int)ItemElementBase.NewItemKind.WEAPON;
		public const int ARMOR = (int)ItemElementBase.NewItemKind.ARMOR;
	}

	/// <summary>Equipment kinds NewItemKind lacks (ItemElement.itemKind); ItemDefine takes 30 and up.</summary>
	public static class EquipsType
	{
		/// <summary>An orb: a weapon-slot item whose attack ranges use weapon type 1.</summary>
		public const int ORB = 29;
	}
}
