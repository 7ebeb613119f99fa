public partial class ShopItemBar
{
	/// <summary>Name of the bar object (the prefab's name, which CommonApiBase.CreateUi keeps): a click on the bar itself.</summary>
	public const string NO_MAIN_COMPONENT_NAME = "ShopItemBar";
	/// <summary>Name of the button that switches the item detail display.</summary>
	public const string INFO_BUTTON_NAME = "InfoButton";
}
