// Stands in for NGUI 2.x UIViewport: fits the camera on this object to the screen area between two UI
// transforms (topLeft, bottomRight) as seen by sourceCamera, with fullSize as its orthographic size.
using UnityEngine;

public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	void Start()
	{
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate()
	{
		Camera cam = GetComponent<Camera>();
		if (cam == null || sourceCamera == null || topLeft == null || bottomRight == null) return;
		float width = Mathf.Max(1, Screen.width);
		float height = Mathf.Max(1, Screen.height);
		Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
		Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
		Rect rect = new Rect(tl.x / width, br.y / height, (br.x - tl.x) / width, (tl.y - br.y) / height);
		if (rect != cam.rect) cam.rect = rect;
		float size = fullSize * rect.height;
		if (cam.orthographicSize != size) cam.orthographicSize = size;
	}
}
