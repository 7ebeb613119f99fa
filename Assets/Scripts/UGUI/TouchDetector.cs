/*
 * Turns per-frame touch or left-mouse state into touch, drag and flick events. The constructor
 * picks a polling function from Input.touchSupported. Each Update call polls once, reduces the
 * input to an InputInfo with phase Non, Down, Drag or Up, and advances a small state machine. That
 * state lives in four InputInfo snapshots: previous frame, touch start, drag start and flick
 * start, where phase Non means the stage has not begun. Listeners run synchronously inside Update,
 * so the owner must call it once per frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System;

namespace UGUI {
	public class TouchDetector {

		private TouchEvent _onTouchStart = new TouchEvent();
		private TouchEvent _onTouchEnd = new TouchEvent();
		private DragEvent _onDragBegin = new DragEvent();
		private DragEvent  _onDrag = new DragEvent();
		private DragEvent  _onDragEnd = new DragEvent();
		private FlickEvent  _onFlick = new FlickEvent();


		public TouchDetector() {
			if ( Input.touchSupported ) {
				updateFunc = CheckTouchInput;
			} else {
				updateFunc = CheckMouseInput;
			}
			Reset();

			// The flick defaults scale with the screen. On a 1080-pixel-wide screen the minimum
			// distance is 108 px and the minimum speed is 1080 px per second.
			flickEnableDistance = Screen.width * 0.1f;
			flickEnableSpeed = flickEnableDistance * 10;
		}

		public virtual TouchEvent onTouchStart { get{ return _onTouchStart; } }
		public virtual TouchEvent onTouchEnd { get{ return _onTouchEnd; } }
		public virtual DragEvent onDragBegin { get{ return _onDragBegin; } }
		public virtual DragEvent onDrag { get{ return _onDrag; } }
		public virtual DragEvent onDragEnd { get{ return _onDragEnd; } }
		public virtual FlickEvent onFlick{ get{ return _onFlick; } }



		protected InputInfo prevInput { get; set; }
		protected InputInfo touchStartInput { get; set; }
		protected InputInfo dragStartInput { get; set; }
		protected InputInfo flickStartInput { get; set; }

		/// <summary>
		/// Holds the finger being tracked, or null when none is. While it is null, the next Began
		/// touch is adopted.
		/// </summary>
		protected int? enableTouchId { get; set; }
		protected Func<InputInfo> updateFunc{ get; set; }

		public float flickEnableSpeed { get; set; }
		public float flickEnableDistance { get; set; }

		/// <summary>
		/// Default snapshots have phase Non, which marks every stage as not started.
		/// </summary>
		public virtual void Reset() {
			prevInput = new InputInfo();
			touchStartInput = new InputInfo();
			dragStartInput = new InputInfo();
			flickStartInput = new InputInfo();
			enableTouchId = null;
		}

		public virtual void Update() {
			InputInfo input = updateFunc();

			// A frame without input drops any gesture in progress. No TouchEnd, DragEnd or Flick
			// event is raised for it.
			if ( input.phase == InputInfo.Phase.Non ) {
				Reset();
				return;
			}

			switch( input.phase ) {
			case InputInfo.Phase.Down:
				onTouchStart.Invoke( new TouchInfo( input.position, Vector3.zero, input.position, 0, input.touchId  ) );
				touchStartInput = input;
				break;

			case InputInfo.Phase.Drag:
				// The movement is measured from the touch start, not from the previous frame, so a
				// drag begins once the total travel passes pixelDragThreshold. The test compares
				// squared lengths. With a threshold of 10, a move of (6,8) gives 100 and does not
				// start a drag, while (6,9) gives 117 and does.
				var pointerDelta = input.position - touchStartInput.position;

				switch (dragStartInput.phase) {
					case InputInfo.Phase.Non:
						if (pointerDelta.sqrMagnitude <= Mathf.Pow(EventSystem.current.pixelDragThreshold, 2))
							break;

						dragStartInput = input;
						// dragTime is 0 because the drag starts on this frame. onDrag then fires
						// on the same frame, so the first drag frame also reaches Drag listeners.
						onDragBegin.Invoke(new DragInfo(touchStartInput.position, prevInput.position, input.position, touchStartInput.passedTime, touchStartInput.touchId, input.position, 0f));
						onDrag.Invoke(new DragInfo(touchStartInput.position, prevInput.position, input.position, touchStartInput.passedTime, touchStartInput.touchId, dragStartInput.position, dragStartInput.passedTime));
						break;
					default:
						onDrag.Invoke(new DragInfo(touchStartInput.position, prevInput.position, input.position, touchStartInput.passedTime, touchStartInput.touchId, dragStartInput.position, dragStartInput.passedTime));
						break;
				}


				// Speed is checked per frame as a distance: speed times unscaledDeltaTime. At 1080
				// px/s and 1/60 s, that requires 18 px of movement this frame. Any slower frame
				// clears the flick start, so it always marks the beginning of the current unbroken
				// fast run.
				switch( flickStartInput.phase ) {
				case InputInfo.Phase.Non:
					if ( ( input.position - prevInput.position ).sqrMagnitude >= Mathf.Pow( flickEnableSpeed * Time.unscaledDeltaTime , 2) ) {
						flickStartInput = input;
					}
					break;
				default:
					bool overThreshold = ( input.position - prevInput.position ).sqrMagnitude >= Mathf.Pow( flickEnableSpeed * Time.unscaledDeltaTime , 2);
					if ( !overThreshold ) {
						flickStartInput = new InputInfo();
					}
					break;
				}
				break;

			case InputInfo.Phase.Up:
				// An Up with no recorded Down raises no TouchEnd.
				switch( touchStartInput.phase ) {
				case InputInfo.Phase.Non:
					break;
				default:
					onTouchEnd.Invoke( new TouchInfo( touchStartInput.position, prevInput.position, input.position, touchStartInput.passedTime, input.touchId ) );
					break;
				}

				switch( dragStartInput.phase ) {
				case InputInfo.Phase.Non:
					break;
				default:
					onDragEnd.Invoke(
						new DragInfo(
							touchStartInput.position,
							prevInput.position,
							input.position,
							touchStartInput.passedTime,
							input.touchId,
							dragStartInput.position,
							dragStartInput.passedTime
						)
					);
					dragStartInput = new InputInfo();
					break;
				}

				switch( flickStartInput.phase ) {
				case InputInfo.Phase.Non:
					break;
				default:
					// The flick needs a distance from the flick start strictly greater than
					// flickEnableDistance. The reported speed is this frame's movement divided by
					// unscaledDeltaTime.
					bool overThreshold = ( input.position - flickStartInput.position ).sqrMagnitude > Mathf.Pow( flickEnableDistance, 2 );
					if( overThreshold ) {
						onFlick.Invoke(
							new FlickInfo(
								touchStartInput.position,
								prevInput.position,
								input.position,
								touchStartInput.passedTime,
								input.touchId,
								flickStartInput.position,
								( input.position - prevInput.position ).magnitude / Time.unscaledDeltaTime,
								flickStartInput.passedTime
							) );
					}
					// The flick start is cleared whether or not the event fired.
					flickStartInput = new InputInfo();
					break;
				}

				touchStartInput = new InputInfo();
				break;
			}
				
			// prevInput is updated after the events, so each payload's prevPosition is last
			// frame's position.
			prevInput = input;
		}


		/// <summary>
		/// Stationary maps to Drag with zero movement, so with a nonzero flickEnableSpeed it
		/// cancels a pending flick. Canceled maps to Up.
		/// </summary>
		protected virtual InputInfo CheckTouchInput() {

			Touch? enableTouch = GetEnableTouch();
			if (enableTouch == null) {
				return new InputInfo();
			}

			Touch touch = enableTouch.Value;

			switch (touch.phase) {
			case TouchPhase.Began:
				return new InputInfo(InputInfo.Phase.Down, touch.position, touch.fingerId);

			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				return new InputInfo(InputInfo.Phase.Drag, touch.position, touch.fingerId);

			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				return new InputInfo(InputInfo.Phase.Up, touch.position, touch.fingerId);

			default:
				return new InputInfo();
			}
		}

		/// <summary>
		/// The tracked finger is returned while present and not canceled. If it is gone or
		/// canceled, the id is cleared and the first Began touch in Input.touches is adopted. As a
		/// result, a canceled tracked touch is never returned.
		/// </summary>
		protected virtual Touch? GetEnableTouch() {
			if ( enableTouchId != null ) {
				int touchId = enableTouchId.Value;
				Touch[] touches = Input.touches;
				for ( int i = 0; i < touches.Length; i ++ ) {
					Touch checkTouch = touches[i];
					if ( touchId == checkTouch.fingerId ) {
						if ( checkTouch.phase == TouchPhase.Canceled ) {
							break;
						}
						return checkTouch;
					}
				}
				enableTouchId = null;
			}

			if ( Input.touchCount > 0 ) {
				Touch[] touches = Input.touches;
				for ( int i = 0; i < touches.Length; i ++ ) {
					Touch checkTouch = touches[i];
					if ( checkTouch.phase == TouchPhase.Began ) {
						enableTouchId = checkTouch.fingerId;
						return checkTouch;
					}
				}

			} else {
				enableTouchId = null;
			}
			return null;
		}

		/// <summary>
		/// Only button 0 is read, and touchId is always 0. Down is tested first, so it takes
		/// precedence over Up on the same frame.
		/// </summary>
		protected virtual InputInfo CheckMouseInput() {
			if( Input.GetMouseButtonDown( 0 ) ) {
				return new InputInfo( InputInfo.Phase.Down, Input.mousePosition, 0 );
			}
			if( Input.GetMouseButtonUp( 0 ) ) {
				return new InputInfo( InputInfo.Phase.Up, Input.mousePosition, 0 );
			}
			if( Input.GetMouseButton( 0 ) ) {
				return new InputInfo( InputInfo.Phase.Drag, Input.mousePosition, 0 );
			}
			return new InputInfo();
		}



		public class TouchEvent : UnityEvent<TouchInfo> {}
		public class DragEvent : UnityEvent<DragInfo> {}
		public class FlickEvent : UnityEvent<FlickInfo> {}



		public struct InputInfo {
			/// <summary>
			/// inputedTime records Time.time at creation. passedTime is computed on each read, so
			/// it keeps growing while a snapshot is held. A default snapshot has inputedTime 0, so
			/// its passedTime equals Time.time. This uses scaled time, while the flick checks use
			/// unscaled time.
			/// </summary>
			public InputInfo( Phase phase, Vector3 position, int touchId ) : this() {
				this.phase = phase;
				this.position = position;
				this.touchId = touchId;
				this.inputedTime = Time.time;
			}

			/// <summary>
			/// Non is the default value, so new InputInfo() means no input.
			/// </summary>
			public enum Phase {
				Non,
				Down,
				Drag,
				Up
			}

			public Phase phase { get; private set; 	}
			public Vector3 position { get; private set; }
			public float inputedTime { get; private set; }
			public int touchId { get; private set; }
			public float passedTime{ get{ return Time.time - inputedTime; } }
		}
	}



	/// <summary>
	/// Event payload with screen-pixel positions. touchTime is the time elapsed since the
	/// touch-start snapshot when the event was built.
	/// </summary>
	public class TouchInfo {
		public TouchInfo( Vector3 touchStartPositon, Vector3 prevPosition, Vector3 currentPositon, float touchTime, int touchId ) {
			this.touchStartPositon = touchStartPositon;
			this.prevPosition = prevPosition;
			this.currentPositon = currentPositon;
			this.touchTime = touchTime;
			this.touchId = touchId;
		}

		public Vector3 touchStartPositon { get; protected set; }
		public Vector3 prevPosition { get; protected set; }
		public Vector3 currentPositon { get; protected set; }
		public float touchTime { get; protected set; }
		public int touchId { get; protected set; }

		/// <summary>
		/// Points from the current position back to the start. Start (100,100) and current
		/// (150,100) give (-50,0), with a touchDistance of 50.
		/// </summary>
		public Vector3 touchDirection { get { return touchStartPositon - currentPositon; } }
		public float touchDistance { get { return touchDirection.magnitude; } }


		public enum Dir4 {
			Up,
			Down,
			Left,
			Right,
			None
		}

		/// <summary>
		/// Takes the vector from the current position back to the start, as touchDirection gives it, so
		/// positive x yields Left and positive y Down. When |x| equals |y| the vertical case wins because
		/// Up and Down are tested first.
		/// </summary>
		protected Dir4 CalcDir( Vector3 dir ) {
			if( dir.x == 0f && dir.y == 0f ) {
				return Dir4.None;
			}
			else if( dir.y >= Mathf.Abs( dir.x ) ) {
				return Dir4.Down;
			}
			else if( dir.y <= -Mathf.Abs( dir.x ) ) {
				return Dir4.Up;
			}
			else if( dir.x > Mathf.Abs( dir.y ) ) {
				return Dir4.Left;
			}
			else if( dir.x < -Mathf.Abs( dir.y ) ) {
				return Dir4.Right;
			}
			return Dir4.None;
		}


		/// <summary>
		/// Vector3.Angle returns an unsigned angle in degrees, from 0 to 180, measured against
		/// Vector3.left. Vectors mirrored across the x axis therefore give the same value.
		/// </summary>
		protected float CalcAngle( Vector3 to ) {
			var from = Vector3.left;
			float angle = Vector3.Angle( from, to );
			return angle;
		}
	}



	public class DragInfo : TouchInfo {
		public DragInfo( Vector3 touchStartPositon, Vector3 prevPosition, Vector3 currentPositon, float touchTime, int touchId, Vector3 dragStartPosition, float dragTime  )
			:base( touchStartPositon, prevPosition, currentPositon, touchTime, touchId )
		{
			this.dragStartPosition = dragStartPosition;
			this.dragTime = dragTime;
		}

		public Vector3 dragStartPosition { get; protected set;}
		public float dragTime { get; protected set; }

		/// <summary>
		/// Movement since the previous frame. dragDirection, by contrast, spans from the drag
		/// start.
		/// </summary>
		public Vector3 delta { get { return currentPositon - prevPosition; } }
		public Vector3 dragDirection { get { return currentPositon - dragStartPosition; } }
		/// <summary>
		/// Passes start minus current, as CalcDir expects, so the result names the direction the
		/// finger moved. Start (0,0) and current (0,30) give (0,-30), which yields Up.
		/// </summary>
		public Dir4 dragDirection4 { get { return CalcDir( dragStartPosition - currentPositon ); } }
		public float dragDistance { get { return dragDirection.magnitude; } }
	}
}
