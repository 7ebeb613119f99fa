/*
 * Rotates the minimap player marker each frame to follow the assigned transform's yaw, turning by
 * old minus new heading as the camera frame does; nothing moves until PlayerTrans is set.
 */
using UnityEngine;

public class MiniMapPlayer : MonoBehaviour
{
	private Transform m_playerTrans;
	private float m_PreRot; // 현재 회전값

	public Transform PlayerTrans
	{
		get { return m_playerTrans; }
		set { m_playerTrans = value; }
	}

	public Vector2 Scale
	{
		set { this.transform.localScale = new Vector3(value.x, value.y, this.transform.localScale.z); }
	}

	void Awake()
	{
		gameObject.GetComponent<UISlicedSprite>().spriteName = ICONATLASDEF.MinimapPlayerPosition;
		m_PreRot = 0f;
	}

	void LateUpdate()
	{
		if (m_playerTrans)
		{
			// 회전
			transform.Rotate(Vector3.forward, (m_PreRot - m_playerTrans.rotation.eulerAngles.y - 180f));
			m_PreRot = m_playerTrans.rotation.eulerAngles.y - 180f;
		}
	}
}
