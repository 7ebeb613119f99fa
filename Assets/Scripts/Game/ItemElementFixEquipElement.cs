/// <summary>
/// The element an item type always has (a fixed-element weapon or armour): its element kind and
/// the icon that shows it. Items look it up through their item element; null when the type has
/// no fixed element.
/// </summary>
public class ItemElementFixEquipElement
{
	public ElementType elementType;

	public ElementType GetElementType()
	{
		return elementType;
	}

	public ElementType get_element_type()
	{
		return elementType;
	}

	/// <summary>Sprite name of the element's icon (empty for a kind with no icon).</summary>
	public string GetElementIconPath()
	{
		return CommonUtil.GetElementIconName(elementType);
	}

	public string GetIconNameOfElement()
	{
		return GetElementIconPath();
	}
}
