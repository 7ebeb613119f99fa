using UnityEngine;

public partial class FieldPlayer
{
	/// <summary>The character's current world position.</summary>
	public Vector3 CachedTransformPosition
	{
		get { return transform.position; }
	}

	/// <summary>The character's sex number as text (as the per-player voice setting records it).</summary>
	public string gender_no
	{
		get { return FieldPlayerCtrl.GetAvatar.sex_no.ToString(); }
	}
}
