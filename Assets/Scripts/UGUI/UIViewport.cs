/*
 * Each frame after other updates, converts the screen rectangle between two marker transforms
 * (projected by the canvas camera) into a normalized viewport rect for the view camera, scaling
 * its orthographic size by the rect height. Reset defaults the view camera to the attached Camera;
 * Start falls back to the UIManager's UI camera when none is assigned.
 */
using UnityEngine;

namespace UGUI
{

[RequireComponent (typeof(Camera))]
public class UIViewport : MonoBehaviour {

	[SerializeField]
	Camera viewCamera;
	[SerializeField]
	Camera canvasCamera;
	[SerializeField]
	Transform topLeft;
	[SerializeField]
	Transform bottomRight;

	/// <summary>
	/// Orthographic size at full screen height; for example 5 with a half-height rect gives 2.5.
	/// </summary>
	float fullSize = 1f;

	public Camera ViewCamera
	{
		get
		{
			return this.viewCamera;
		}
		set
		{
			this.viewCamera = value;
		}
	}
	
	public Camera CanvasCamera
	{
		get
		{
			return this.canvasCamera;
		}
		set
		{
			this.canvasCamera = value;
		}
	}

	public Transform TopLeft
	{
		get
		{
			return this.topLeft;
		}
		set
		{
			this.topLeft = value;
		}
	}
	public Transform BottomRight{
		get
		{
			return this.bottomRight;
		}
		set
		{
			this.bottomRight = value;
		}
	}
	public float FullSize{
		get
		{
			return this.fullSize;
		}
		set
		{
			this.fullSize = value;
		}
	}

	void Reset()
	{
		if (viewCamera == null)
			this.viewCamera = GetComponent<Camera>();
	}

	// Use this for initialization
	void Start () {

		if (this.canvasCamera == null && UIManager.instance != null)
			this.canvasCamera = UIManager.instance.uiCamera;
	}
	
	// Update is called once per frame
	void LateUpdate () {

		// canvasCamera and viewCamera must be set by now.
		if (topLeft != null && bottomRight != null)
		{
			var viewRect = new Rect (0f, 0f, 1f, 1f);
			var screenTopLeft = canvasCamera.WorldToScreenPoint (this.topLeft.position);
			var screenBottomRight = canvasCamera.WorldToScreenPoint (this.bottomRight.position);

			// Viewport origin is bottom-left, so y comes from bottomRight; dividing by screen size
			// yields 0 to 1 fractions.
			viewRect.Set (
				screenTopLeft.x / Screen.width,
				screenBottomRight.y / Screen.height,
				(screenBottomRight.x - screenTopLeft.x) / Screen.width,
				(screenTopLeft.y - screenBottomRight.y) / Screen.height
			);

			var viewSize = this.fullSize * viewRect.height;

			// Assigns only on change, skipping redundant camera writes.
			if (this.viewCamera.rect != viewRect)
				this.viewCamera.rect = viewRect;
			if (this.viewCamera.orthographicSize != viewSize)
				this.viewCamera.orthographicSize = viewSize;
		}
	}
}

}
