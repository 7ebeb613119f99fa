/*
 * Drags a handle vertically so that it follows the touch point. Its local y is clamped between
 * -0.1 and a floor 250 units above the bottom of the UI root. After clamping, the drag is passed
 * to each AdjustInfo listener. Awake must run before any drag so that the floor is set.
 */
using UnityEngine;


public class ScrollAreaAdjustButton : MonoBehaviour
{
	private const float Threshold = 0.1f;

	private const float ThresholdZero = 0.1f;

	private const float ThresholdOne = 0.9f;

	private const float MaxY = -0.1f;

	private const float MinYoffset = 250f;

	private float minY { get; set; }

	private ScrollAreaAdjustButton.AdjustInfo[] adjustInfos
	{
		get
		{
			return this._adjustInfos;
		}
	}

	private void Awake()
	{
		// The floor sits 250 units above minus the root height; for example, a root height of 1000
		// gives -750.
		this.minY = -GameSystemBase.UIRootHeight + 250f;
	}

	private void OnDrag(Vector2 delta)
	{
		Vector2 touchPoint = UICamera.lastTouchPosition;
		touchPoint = UICamera.currentCamera.ScreenToWorldPoint(touchPoint);
		Vector3 localPosition = base.transform.localPosition;
		base.transform.position = new Vector3(base.transform.position.x, touchPoint.y, base.transform.position.z);
		Vector3 clampedLocalPosition = base.transform.localPosition;
		if (clampedLocalPosition.y > -0.1f)
		{
			clampedLocalPosition.y = -0.1f;
		}
		if (clampedLocalPosition.y < this.minY)
		{
			clampedLocalPosition.y = this.minY;
		}
		base.transform.localPosition = clampedLocalPosition;
		// The movement is measured after clamping, so listeners receive zero when the handle is
		// pinned at a limit, while the raw delta still carries the drag.
		Vector3 localDelta = clampedLocalPosition - localPosition;
		int i = 0;
		while (i < this.adjustInfos.Length)
		{
			this.adjustInfos[i].OnDrag(delta, localDelta, clampedLocalPosition);
			i++;
		}
	}

	[SerializeField]
	private ScrollAreaAdjustButton.AdjustInfo[] _adjustInfos;

	public abstract class AdjustInfo : MonoBehaviour
	{
		public abstract void OnDrag(Vector2 delta, Vector3 localDelta, Vector3 buttonLocalPos);
	}
}
