using System.IO;
using System.Xml.Serialization;

public partial class CommonUtil
{
	/// <summary>
	/// Suffix of the prefab names of the UI layer in use; the windows are built for the one NGUI
	/// layer, whose prefabs carry no suffix.
	/// </summary>
	public static string GetUILayerExtension()
	{
		return string.Empty;
	}

	public static bool IsEquipItem(ItemElement item)
	{
		return item != null && item.isEquipItem;
	}

	public static bool IsWeaponTypeItem(ItemElement item)
	{
		return item != null && item.isWeapon;
	}

	/// <summary>Whether the item can be upgraded (it has an upgrade limit).</summary>
	public static bool IsUpgradeItem(ItemElement item)
	{
		return item != null && item.upgMaxLv > 0;
	}

	/// <summary>Rare items (rarity 3 and up, the boundary of ItemFindRuleRare) get the rare icon frame.</summary>
	public static bool IsRareIconItem(ItemElement item)
	{
		return item != null && item.rare >= 3;
	}

	/// <summary>The element a fixed-element item shows by default: the level-1 form of its element.</summary>
	public static ElementType GetFixEquipDefaultAttribute(ItemElementFixEquipElement fixEquip)
	{
		return GetElementLevel1(fixEquip.elementType);
	}

	/// <summary>Display name of a status that status-up items raise.</summary>
	public static string GetStatusUpTypeName(StatusUpDefsElement.StatusUpType type)
	{
		return StatusUpDefsElement.GetStateName(type);
	}

	/// <summary>The T written as XML in text (XmlSerializer); null for empty text.</summary>
	public static T FromXmlString<T>(string text) where T : class
	{
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}
		using (StringReader reader = new StringReader(text))
		{
			return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
		}
	}
}
