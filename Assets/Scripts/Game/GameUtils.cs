using UnityEngine;

/// <summary>Showing or hiding an object's look and hit areas without deactivating it; NPC opening times.</summary>
public static class GameUtils
{
	/// <summary>Turns every renderer of the object and its children on or off.</summary>
	public static void SetRendererEnabled(GameObject obj, bool enabled)
	{
		foreach (Renderer renderer in obj.GetComponentsInChildren<Renderer>(true))
		{
			renderer.enabled = enabled;
		}
	}

	/// <summary>Turns every collider of the object and its children on or off.</summary>
	public static void SetColliderEnabled(GameObject obj, bool enabled)
	{
		foreach (Collider collider in obj.GetComponentsInChildren<Collider>(true))
		{
			collider.enabled = enabled;
		}
	}

	/// <summary>Whether the NPC is open at the time (within its display dates).</summary>
	public static bool PassOpenTime(NPCElement npc, System.DateTime time)
	{
		return npc != null && npc.CheckDispTime(time);
	}
}
