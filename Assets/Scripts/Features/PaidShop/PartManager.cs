using System.Collections.Generic;
using UnityEngine;

/// <summary>Names of the UI parts PartManager opens (prefab paths under Resources).</summary>
public class CommandList
{
	public static readonly CommandList instance = new CommandList();

	public readonly string GACHA_DIRECT_COASTER_LOAD = "UI/Parts/GachaDirectCoasterLoad";
	public readonly string WORLD_MAP_CHOICE_ITEM = "UI/Parts/WorldMapChoiceItem";
	public readonly string BASE_COMMON = "UI/Parts/BaseCommon";
}

/// <summary>A UI part opened by PartManager.</summary>
public class PartPanel : MonoBehaviour
{
	/// <summary>Shown when the state changes.</summary>
	public void OnChangeState()
	{
		gameObject.SetActive(true);
	}
}

/// <summary>The common base part, with the game title.</summary>
public class BaseCommonPart : MonoBehaviour
{
	public GameObject gametitle;
}

/// <summary>UI parts made from prefabs, one instance per name.</summary>
public class PartManager
{
	private static PartManager instance;

	public static PartManager inst
	{
		get
		{
			if (instance == null)
			{
				instance = new PartManager();
			}
			return instance;
		}
	}

	private readonly Dictionary<string, PartPanel> parts = new Dictionary<string, PartPanel>();

	/// <summary>Opens the part of a name, making it on first use; null when it has no prefab.</summary>
	public PartPanel openPart(string name)
	{
		PartPanel part;
		if (!parts.TryGetValue(name, out part) || !part)
		{
			var prefab = Resources.Load<GameObject>(name);
			if (prefab == null)
			{
				return null;
			}
			var obj = Object.Instantiate(prefab);
			part = obj.GetComponent<PartPanel>() ?? obj.AddComponent<PartPanel>();
			parts[name] = part;
		}
		part.OnChangeState();
		return part;
	}

	/// <summary>The open part of a name, or null.</summary>
	public Transform getPart(string name)
	{
		PartPanel part;
		return parts.TryGetValue(name, out part) && part ? part.transform : null;
	}

	public BaseCommonPart getBaseCommonPart()
	{
		var part = openPart(CommandList.instance.BASE_COMMON);
		if (part == null)
		{
			return null;
		}
		return part.GetComponent<BaseCommonPart>() ?? part.gameObject.AddComponent<BaseCommonPart>();
	}
}
