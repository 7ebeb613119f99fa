/*
 * Turns touch input into a one-finger drag and a two-finger pinch, using the mouse and scroll
 * wheel where touch is unavailable. OnUpdate is meant to run once per frame: it clears the outputs
 * and recomputes them. It claims finger ids through TouchManager so that touches already
 * registered there are not taken, and releases them when they lift. The properties expose the
 * values from the latest call.
 */
using UnityEngine;

public class TouchScreenPad : MonoBehaviour
{
	public float DragX
	{
		get
		{
			return dragX;
		}
	}

	public float DragY
	{
		get
		{
			return dragY;
		}
	}

	public float DragDist
	{
		get
		{
			return Mathf.Sqrt(dragX * dragX + dragY * dragY);
		}
	}

	public float PinchMove
	{
		get
		{
			return pinchMove;
		}
	}

	/// <summary>
	/// Returns a two-element array holding the first and second tracked ids, each -1 when unused;
	/// the same array is refilled on every call.
	/// </summary>
	public int[] OnUpdate()
	{
		this.dragX = 0f;
		this.dragY = 0f;
		this.pinchMove = 0f;
		if (!TouchScreenPad.IsTouchDevice())
		{
			if (Input.GetMouseButtonUp(0))
			{
				TouchManager.RemoveUsedFingerId(this.touchFingerId);
				this.touchFingerId = -1;
			}
			if (this.touchFingerId >= 0)
			{
				// Drag is the offset from the press point as a fraction of the screen; moving 192
				// px right on a 1920-wide screen gives 0.1.
				this.dragX = (Input.mousePosition.x - this.touchStartPos.x) / (float)Screen.width;
				this.dragY = (Input.mousePosition.y - this.touchStartPos.y) / (float)Screen.height;
			}
			else if (Input.GetMouseButtonDown(0))
			{
				this.touchFingerId = 0;
				TouchManager.AddUsedFingerId(this.touchFingerId);
				this.touchStartPos = Input.mousePosition;
			}
			// Scroll input, scaled by 500, stands in for the pinch.
			this.pinchMove = Input.GetAxis("Mouse ScrollWheel") * 500f;
		}
		else
		{
			// Each flag stays true unless its tracked finger is seen still down this frame; a true
			// flag frees that finger after the loop.
			bool firstReleased = true;
			bool secondReleased = true;
			int touchCount = TouchScreenPad.GetTouchCount();
			if (touchCount > 0)
			{
				for (int touchIndex = 0; touchIndex < touchCount; touchIndex++)
				{
					Touch touch = TouchScreenPad.GetTouch(touchIndex);
					if (this.touchFingerId >= 0)
					{
						// A touch in phase Ended or Canceled fails this test, so the first finger
						// gets released.
						if (touch.fingerId == this.touchFingerId && (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary))
						{
							this.dragX = (touch.position.x - this.touchStartPos.x) / (float)Screen.width;
							this.dragY = (touch.position.y - this.touchStartPos.y) / (float)Screen.height;
							firstReleased = false;
						}
						if (this.touchFingerIdSecond >= 0)
						{
							if (touch.fingerId == this.touchFingerIdSecond)
							{
								Vector2 firstPosition = Vector2.zero;
								for (int i = 0; i < touchCount; i++)
								{
									Touch other = TouchScreenPad.GetTouch(i);
									if (other.fingerId == this.touchFingerId)
									{
										firstPosition = other.position;
									}
								}
								float distance = Vector2.Distance(firstPosition, touch.position);
								// Pinch is the per-frame change in pixel distance; going from 300
								// to 320 gives 20.
								this.pinchMove = distance - this.prePinchDist;
								this.prePinchDist = distance;
								secondReleased = false;
							}
						}
						else if ((touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) && !TouchManager.ContainsFingerId(touch.fingerId))
						{
							// The distance is recorded and pinchMove is zeroed so the first pinch
							// frame does not jump.
							this.touchFingerIdSecond = touch.fingerId;
							TouchManager.AddUsedFingerId(this.touchFingerIdSecond);
							secondReleased = false;
							Vector2 firstPosition2 = Vector2.zero;
							for (int j = 0; j < touchCount; j++)
							{
								Touch other2 = TouchScreenPad.GetTouch(j);
								if (other2.fingerId == this.touchFingerId)
								{
									firstPosition2 = other2.position;
								}
							}
							this.prePinchDist = Vector2.Distance(firstPosition2, touch.position);
							this.pinchMove = 0f;
							break;
						}
					}
					else if ((touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) && !TouchManager.ContainsFingerId(touch.fingerId))
					{
						// An untracked touch is claimed as the first finger, and scanning stops
						// for this frame.
						this.touchFingerId = touch.fingerId;
						TouchManager.AddUsedFingerId(this.touchFingerId);
						this.touchStartPos = touch.position;
						firstReleased = false;
						break;
					}
				}
			}
			// While two fingers are held, drag is suppressed so a pinch does not also pan.
			if (this.touchFingerIdSecond >= 0)
			{
				this.dragX = 0f;
				this.dragY = 0f;
			}
			if (firstReleased)
			{
				TouchManager.RemoveUsedFingerId(this.touchFingerId);
				this.touchFingerId = -1;
			}
			if (secondReleased)
			{
				TouchManager.RemoveUsedFingerId(this.touchFingerIdSecond);
				this.touchFingerIdSecond = -1;
			}
		}
		this.touchFingers[0] = this.touchFingerId;
		this.touchFingers[1] = this.touchFingerIdSecond;
		return this.touchFingers;
	}

	internal static bool IsTouchDevice()
	{
		return CommonUtilBase.IsTouchDevice;
	}

	internal static int GetTouchCount()
	{
		return Input.touchCount;
	}

	internal static Touch GetTouch(int index)
	{
		return Input.GetTouch(index);
	}

	private float dragX;

	private float dragY;

	private Vector2 touchStartPos;

	private float pinchMove;

	private float prePinchDist;

	/// <summary>
	/// -1 marks no finger tracked.
	/// </summary>
	private int touchFingerId = -1;

	private int touchFingerIdSecond = -1;

	private int[] touchFingers = new int[2];
}
