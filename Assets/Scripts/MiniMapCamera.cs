/*
 * Turns and shifts a minimap frame sprite to follow the heading of an assigned camera object.
 * Awake stores the starting position as the rotation centre, and each LateUpdate rotates the
 * sprite by the heading change and places it m_distance from that centre along the new heading.
 */
using UnityEngine;

public class MiniMapCamera : MonoBehaviour
{
	private GameObject m_Camera;    // 따라다닐 카메라

	private float m_PreRot; // 현재 회전값
	private Vector2 m_RotCenter;    // 회전의 중심
	private float m_distance;   // 미니맵 플레이어 위치의 확대 배율

	public GameObject MainCamera
	{
		get { return m_Camera; }
		set { m_Camera = value; }
	}

	public Vector2 Center
	{
		set { m_RotCenter = value; }
	}

	public float Distance
	{
		set { m_distance = value; }
	}

	public Vector2 Scale
	{
		set { this.transform.localScale = new Vector3(value.x, value.y, 0f); }
	}

	void Awake()
	{
		gameObject.GetComponent<UISlicedSprite>().spriteName = "Minimap_BG";

		m_RotCenter = new Vector2(transform.localPosition.x, transform.localPosition.y);
		gameObject.transform.localScale = new Vector3(16f, 32f, transform.localScale.z);

		m_PreRot = 0f;
	}

	void LateUpdate()
	{
		if (m_Camera != null)
		{
			// 회전
			transform.Rotate(Vector3.forward, (m_PreRot - m_Camera.transform.rotation.eulerAngles.y - 180f));
			m_PreRot = m_Camera.transform.rotation.eulerAngles.y - 180f;

			float rad = m_PreRot * Mathf.Deg2Rad;
			float ang_x = Mathf.Sin(rad);
			float ang_y = Mathf.Cos(rad);

			// Example: a yaw of 90 gives m_PreRot -90, sin -1 and cos 0, so the frame sits
			// m_distance to the left of the centre.
			Vector2 framePos = m_RotCenter;
			framePos.x += m_distance * ang_x;
			framePos.y += m_distance * ang_y;
			transform.localPosition = new Vector3(framePos.x, framePos.y, 0f);
		}
	}
}
