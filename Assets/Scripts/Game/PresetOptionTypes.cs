using UnityEngine;

// Types the preset-option compress popup (CompressItemWithPresetOptionPopup) is declared with.

/// <summary>Base of the popups that ask for a positive or negative answer.</summary>
public class PopupBase : MonoBehaviour
{
}

/// <summary>An equipment item as the server holds it, with its options.</summary>
public class ServerItem
{
}

/// <summary>An equipment set an item belongs to.</summary>
public class EquipItemSet
{
}

/// <summary>Icon of a server item in a popup.</summary>
public class ServerItemIconCustom : MonoBehaviour
{
}
