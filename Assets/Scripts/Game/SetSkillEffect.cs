using UnityEngine;

/// <summary>Helpers for the objects skill and sheathing effects move around.</summary>
public static class SetSkillEffect
{
	/// <summary>
	/// The trunk of a weapon: the transform that carries the whole weapon, which is moved between
	/// the hand bone and the sheath as one piece (the weapon object's own transform).
	/// </summary>
	public static Transform FindTrunkOfTransform(GameObject weapon)
	{
		return weapon.transform;
	}
}
