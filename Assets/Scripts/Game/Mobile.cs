using UnityEngine;

/// <summary>
/// Placement of the mobs on the quest frame.
/// </summary>
public static class Mobile
{
	/// <summary>
	/// The transform relative to the frame's start transform (mother): the offset from the
	/// mother's position in the mother's axes, and the turn on top of the mother's rotation.
	/// A reset flag drops that part, so the mob starts at the mother's position or faces its way.
	/// </summary>
	public static void SetTransformOnFrame(Select.Transform mother, ref Select.Transform trans, out Select.Transform result, bool is_reset_limitedPos, bool is_reset_limitedRot)
	{
		Quaternion inverse = Quaternion.Inverse(mother.rotation);
		result = new Select.Transform();
		result.position = is_reset_limitedPos ? Vector3.zero : inverse * (trans.position - mother.position);
		result.rotation = is_reset_limitedRot ? Quaternion.identity : inverse * trans.rotation;
	}
}
