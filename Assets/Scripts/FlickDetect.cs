/*
 * Turns a press, a drag and a release into one flick event in one of four directions. OnPress
 * routes to OnDragStart and OnDragEnd, and touch positions are converted from screen pixels to
 * UI-root units. The first drag fixes a target direction, and later drags cancel the gesture if
 * the direction from the start point changes. Release fires onFlicked only when the last movement
 * still points that way and happened within about two frames.
 */
using UnityEngine;
using UnityEngine.Events;

public class FlickDetect : MonoBehaviour
{
	public enum Direction
	{
		Up,
		Down,
		Left,
		Right,
	}

	public class FlickEvent : UnityEvent<Direction> { }

	private FlickEvent _onFlicked = new FlickEvent();
	public virtual FlickEvent onFlicked { get { return this._onFlicked; } }

	protected virtual Vector2? touchStartPos { get; set; }
	protected virtual Vector2? prevTouchPos { get; set; }
	protected virtual Vector2 mousePoint { get; set; }
	protected virtual Direction? targetDirection { get; set; }
	private float uiPosRatio { get; set; }
	private float lastDragTime { get; set; }

	protected virtual void Awake()
	{
		// Converts screen pixels to UI units; a 640-high root on a 1280-pixel screen gives a ratio
		// of 0.5.
		uiPosRatio = GameSystemBase.UIRootHeight / Screen.height;
		TouchClear();
	}

	protected virtual void OnPress( bool isDown )
	{
		if( isDown )
		{
			OnDragStart();
		}
		else
		{
			OnDragEnd();
		}
	}

	protected virtual void OnDragStart()
	{
		this.touchStartPos = UICamera.lastTouchPosition * uiPosRatio;
		this.mousePoint = (Vector2)this.touchStartPos;
	}

	protected virtual void OnDrag( Vector2 delta )
	{
		if( this.touchStartPos != null )
		{
			this.prevTouchPos = this.mousePoint;
			this.mousePoint = UICamera.lastTouchPosition * uiPosRatio;
			this.lastDragTime = Time.unscaledTime;

			if( this.targetDirection != null )
			{
				var direction = CheckDirection( (Vector2)this.touchStartPos, this.mousePoint );
				if( direction != null )
				{
					if( direction != this.targetDirection )
					{
						// Clearing nulls touchStartPos, so every later drag of this press clears
						// again and the flick is lost until the next press.
						this.TouchClear();
					}
				}
				else
				{
					TouchClear();
				}
			}
			else
			{
				this.targetDirection = CheckDirection( (Vector2)this.touchStartPos, this.mousePoint );
			}
		}
		else
		{
			TouchClear();
		}
	}

	protected virtual void OnDragEnd()
	{
		if( this.touchStartPos != null )
		{
			if( this.targetDirection != null )
			{
				if( this.prevTouchPos != null )
				{
					var mousePos = UICamera.lastTouchPosition * uiPosRatio;
					var lastDirection = CheckDirection( (Vector2)this.prevTouchPos, mousePos );
					if( lastDirection != null && lastDirection == this.targetDirection )
					{
						// Requires the finger to still be moving at release: the last drag must be
						// no older than two frames of unscaled delta time.
						if ( Time.unscaledTime - this.lastDragTime <= Time.unscaledDeltaTime * 2 )
						{
							this.onFlicked.Invoke( (Direction)this.targetDirection );
						}
					}
				}
			}
		}

		TouchClear();
	}

	public virtual void TouchClear()
	{
		this.touchStartPos = null;
		this.targetDirection = null;
		this.prevTouchPos = null;
		this.lastDragTime = 0f;
	}

	protected Direction? CheckDirection( Vector2 from, Vector2 to )
	{
		var delta = to - from;
		return CheckDirection( delta );
	}
	protected Direction? CheckDirection( Vector2 delta )
	{
		Direction? result;

		if( delta.sqrMagnitude <= 0 )
		{
			result = null;
		}
		else
		{
			// The larger axis wins; equal magnitudes fall to the vertical branch, so a delta of
			// (3, -3) gives Down.
			if( delta.x * delta.x > delta.y * delta.y )
			{
				if( delta.x > 0 )
				{
					result = Direction.Right;
				}
				else
				{
					result = Direction.Left;
				}
			}
			else
			{
				if( delta.y > 0 )
				{
					result = Direction.Up;
				}
				else
				{
					result = Direction.Down;
				}
			}
		}

		return result;
	}
}
