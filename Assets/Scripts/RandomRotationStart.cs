/*
 * In Awake, rotates once by a random angle per axis, drawn between each range's x and y, added to
 * the current rotation.
 */
using UnityEngine;

public class RandomRotationStart : MonoBehaviour
{
	[SerializeField]
	private Vector2 m_xRotationRange;
	[SerializeField]
	private Vector2 m_yRotationRange;
	[SerializeField]
	private Vector2 m_zRotationRange;

	private void Awake ()
	{
		this.transform.Rotate (
			Random.Range (m_xRotationRange.x, m_xRotationRange.y),
			Random.Range (m_yRotationRange.x, m_yRotationRange.y),
			Random.Range (m_zRotationRange.x, m_zRotationRange.y)
		);
	}
}
