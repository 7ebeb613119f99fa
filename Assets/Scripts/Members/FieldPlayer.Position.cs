using UnityEngine;

/// <summary>
/// Where the character was drawn in the last frame (NetManager ranks display priority by it).
/// </summary>
public partial class FieldPlayer : MonoBehaviour
{
	public Vector3 lastDrawnPos
	{
		get { return transform.position; }
	}
}
