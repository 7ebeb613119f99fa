// Stands in for the Unity engine's UnityEngine.EventSystems: the handler interfaces, event data, ExecuteEvents and
// the event system object, which (the current one) does its input module's work once a frame: it reads the mouse
// from Input and sends pointer down, up and click to the object under the pointer (Input.pointerObject, as the
// stand-in lays out nothing to cast a ray against) or the nearest one above it that takes them.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
	public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }

		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}

	public class BaseEventData
	{
		readonly EventSystem system;

		public BaseEventData(EventSystem eventSystem)
		{
			system = eventSystem;
		}

		public bool used { get; private set; }

		public GameObject selectedObject
		{
			get { return system?.currentSelectedGameObject; }
			set { system?.SetSelectedGameObject(value); }
		}

		public void Use()
		{
			used = true;
		}

		public void Reset()
		{
			used = false;
		}
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left,
			Right,
			Middle
		}

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 scrollDelta { get; set; }
		public InputButton button { get; set; }
		public GameObject pointerPress { get; set; }
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();

		public static EventSystem current
		{
			get { return systems.Count > 0 ? systems[0] : null; }
			set
			{
				systems.Remove(value);
				systems.Insert(0, value);
			}
		}

		public GameObject currentSelectedGameObject { get; private set; }
		public int pixelDragThreshold { get; set; } = 10;

		protected override void OnEnable()
		{
			systems.Add(this);
		}

		protected override void OnDisable()
		{
			systems.Remove(this);
		}

		/// <summary>
		/// Only stores the object, while Unity's SetSelectedGameObject also sends deselect to the
		/// old object and select to the new one.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected)
		{
			currentSelectedGameObject = selected;
		}

		PointerEventData pointer;

		/// <summary>
		/// Sends only left-button down, up and click; Unity's input module also sends enter, exit,
		/// drag, scroll and submit, so those handlers never hear from it here, and
		/// pixelDragThreshold is never read.
		/// </summary>
		protected virtual void Update()
		{
			if (current != this)
			{
				return;
			}
			GameObject target = Input.pointerObject;
			if (Input.GetMouseButtonDown(0) && target != null)
			{
				pointer = new PointerEventData(this) { position = Input.mousePosition };
				GameObject down = ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerDownHandler);
				pointer.pointerPress = down ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
			}
			if (Input.GetMouseButtonUp(0) && pointer != null)
			{
				PointerEventData up = pointer;
				pointer = null;
				up.position = Input.mousePosition;
				ExecuteEvents.Execute(up.pointerPress, up, ExecuteEvents.pointerUpHandler);
				if (up.pointerPress != null && up.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(target))
				{
					ExecuteEvents.Execute(up.pointerPress, up, ExecuteEvents.pointerClickHandler);
				}
			}
		}
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown((PointerEventData)d);
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp((PointerEventData)d);
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick((PointerEventData)d);

		static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
		{
			List<T> list = new List<T>();
			if (go != null && go.activeInHierarchy)
			{
				foreach (T h in go.GetComponents<T>())
				{
					if (!(h is Behaviour b) || b.isActiveAndEnabled)
					{
						list.Add(h);
					}
				}
			}
			return list;
		}

		/// <summary>Sends the event to each handler of it on target; false when there is none.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = Handlers<T>(target);
			foreach (T h in handlers)
			{
				functor(h, eventData);
			}
			return handlers.Count > 0;
		}

		/// <summary>Sends the event to the nearest object from root upwards that takes it; that object, or null.</summary>
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			GameObject go = GetEventHandler<T>(root);
			Execute(go, eventData, callbackFunction);
			return go;
		}

		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
			{
				if (Handlers<T>(t.gameObject).Count > 0)
				{
					return t.gameObject;
				}
			}
			return null;
		}
	}
}
