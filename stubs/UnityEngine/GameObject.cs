// Stands in for the Unity engine's GameObject: components, activity, tags, lookups and messages.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal Transform transformComponent;
		[NonSerialized] internal bool activeSelfFlag = true;
		[NonSerialized] internal bool keepOnLoad;
		// A blank stand-in for a prefab or asset that is not on disk (see Resources): it makes what is asked of it.
		[NonSerialized] internal bool placeholder;
		// For a placeholder: the concrete component types its prefab carries for fields a blank cannot fill
		// ("DeclaringType.field" -> type; see Placeholders.Describe), shared by its clones and blank children.
		[NonSerialized] internal Dictionary<string, Type> fieldTypes;
		// A prefab loaded from Resources: not part of the scene, never woken.
		[NonSerialized] internal bool isAsset;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		internal GameObject(string name, bool rect)
		{
			this.name = name;
			transformComponent = rect ? new RectTransform() : new Transform();
			transformComponent.gameObjectRef = this;
			components.Add(transformComponent);
			EngineLoop.Register(this);
		}

		public Transform transform
		{
			get { return transformComponent; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		public bool isStatic { get; set; }

		public bool activeSelf
		{
			get { return activeSelfFlag; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform t = transformComponent;
				for (; t.parentTransform != null; t = t.parentTransform)
				{
					if (!t.gameObjectRef.activeSelfFlag)
					{
						return false;
					}
				}
				return t.gameObjectRef.activeSelfFlag && !t.gameObjectRef.isAsset && !destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value)
			{
				return;
			}
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			EngineLoop.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform))
			{
				return transformComponent;
			}
			if (componentType == typeof(RectTransform))
			{
				return MakeRectTransform();
			}
			Component c = Cloner.New(componentType);
			Attach(c);
			foreach (RequireComponent req in componentType.GetCustomAttributes<RequireComponent>(true))
			{
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (t != null && GetComponent(t) == null && !t.IsAbstract)
					{
						AddComponent(t);
					}
				}
			}
			if (placeholder)
			{
				Placeholders.Fill(c);
			}
			EngineLoop.ComponentAdded(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObjectRef = this;
			components.Add(c);
		}

		internal RectTransform MakeRectTransform()
		{
			if (transformComponent is RectTransform rt)
			{
				return rt;
			}
			rt = new RectTransform();
			transformComponent.MoveTo(rt);
			rt.gameObjectRef = this;
			components[components.IndexOf(transformComponent)] = rt;
			transformComponent = rt;
			return rt;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			if (placeholder && !destroyed)
			{
				if (type == typeof(RectTransform))
				{
					return MakeRectTransform();
				}
				// Colliders, the Animation a motion's prefab carries its clips on, a sound's AudioSource, a model's
				// skinned mesh (a blank mesh).
				if ((typeof(Collider).IsAssignableFrom(type) || type == typeof(Animation) || type == typeof(AudioSource)) && !type.IsAbstract)
				{
					return AddComponent(type);
				}
				if (type == typeof(SkinnedMeshRenderer))
				{
					SkinnedMeshRenderer skin = AddComponent<SkinnedMeshRenderer>();
					skin.sharedMesh = new Mesh { name = name };
					skin.sharedMaterial = (Material)Placeholders.Asset(typeof(Material), name);
					return skin;
				}
				if (typeof(MonoBehaviour).IsAssignableFrom(type) && !type.IsAbstract)
				{
					// Not made when an object above is already of that kind (a blank child is no panel in a panel).
					for (Transform up = transformComponent.parentTransform; up != null; up = up.parentTransform)
					{
						if (up.gameObjectRef.components.Exists(type.IsInstanceOfType))
						{
							return null;
						}
					}
					return AddComponent(type);
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && c.GetType().Name == type)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			Collect(this, typeof(T), false, true, list);
			return list.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			Collect(this, type, false, true, list);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			if (all.Length == 0 && placeholder && !typeof(MonoBehaviour).IsAssignableFrom(typeof(T)))
			{
				// A blank model carries the engine part asked of its children itself (its Animation...), see GetComponent.
				return (T)(object)GetComponent(typeof(T));
			}
			return all.Length > 0 ? all[0] : default(T);
		}

		public Component GetComponentInChildren(Type type)
		{
			List<Component> list = new List<Component>();
			Collect(this, type, true, false, list);
			return list.Count > 0 ? list[0] : null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, typeof(T), true, includeInactive, list);
			return list.ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
		{
			result.Clear();
			Collect(this, typeof(T), true, includeInactive, result);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			Collect(this, type, true, includeInactive, list);
			return list.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transformComponent; t != null; t = t.parentTransform)
			{
				if (t.gameObjectRef.activeInHierarchy)
				{
					foreach (Component c in t.gameObjectRef.components)
					{
						if (!c.destroyed && c is T found)
						{
							return found;
						}
					}
				}
			}
			return default(T);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			for (Transform t = transformComponent; t != null; t = t.parentTransform)
			{
				if (includeInactive || t.gameObjectRef.activeInHierarchy)
				{
					Collect(t.gameObjectRef, typeof(T), false, true, list);
				}
			}
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, Type type, bool children, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
				{
					list.Add((T)(object)c);
				}
			}
			if (children)
			{
				foreach (Transform child in go.transformComponent.children)
				{
					Collect(child.gameObjectRef, type, true, includeInactive, list);
				}
			}
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Broadcast(this, methodName, parameter) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		static bool Broadcast(GameObject go, string methodName, object parameter)
		{
			if (!go.activeInHierarchy)
			{
				return false;
			}
			bool any = Messages.Send(go, methodName, parameter);
			foreach (Transform child in go.transformComponent.children.ToArray())
			{
				any |= Broadcast(child.gameObjectRef, methodName, parameter);
			}
			return any;
		}

		// In a blank prefab a missing step of the path is made blank, and the object found is one of its buttons
		// (see MakeButton).
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			bool rooted = name.StartsWith("/");
			string path = rooted ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in EngineLoop.AllObjects())
			{
				if (!go.activeInHierarchy || go.name != first || (rooted && go.transformComponent.parentTransform != null))
				{
					continue;
				}
				if (slash < 0)
				{
					return go;
				}
				Transform found = go.transformComponent.FindPath(path.Substring(slash + 1), go.placeholder);
				if (found != null && found.gameObjectRef.activeInHierarchy)
				{
					if (go.placeholder && found.gameObjectRef.placeholder)
					{
						MakeButton(found.gameObjectRef);
					}
					return found.gameObjectRef;
				}
			}
			return null;
		}

		// A blank found by name in a blank prefab is one of its buttons: it gets the collider a button has and, when
		// it takes no touch yet and a window is above it, the click handler the scene's buttons carry (Placeholders
		// wires it to that window, as a window wires its buttons).
		static void MakeButton(GameObject go)
		{
			if (go.GetComponent<Collider>() == null)
			{
				go.AddComponent<BoxCollider>();
			}
			if (clickHandler == null)
			{
				FindClickHandler();
			}
			bool windowAbove = false;
			for (Transform up = go.transformComponent.parentTransform; clickHandler != null && up != null; up = up.parentTransform)
			{
				windowAbove |= up.gameObjectRef.components.Exists(clickTarget.IsInstanceOfType);
			}
			if (windowAbove && !go.components.Exists(c => c is MonoBehaviour && !c.destroyed && Messages.Find(c.GetType(), "OnClick").Length > 0))
			{
				go.AddComponent(clickHandler);
			}
		}

		static Type clickHandler, clickTarget;

		// Whether a script is of the kind the scene's buttons hand their touch to (a window).
		internal static bool IsWindow(Type type)
		{
			if (clickHandler == null)
			{
				FindClickHandler();
			}
			return clickTarget != null && clickTarget.IsAssignableFrom(type);
		}

		// The script on a collider object of the scene that takes OnClick and refers to a script on an object above
		// it (a button's handler that hands the touch to its window), and the kind of that script.
		static void FindClickHandler()
		{
			foreach (GameObject go in EngineLoop.AllObjects())
			{
				if (go.GetComponent<Collider>() == null)
				{
					continue;
				}
				foreach (Component c in go.components)
				{
					if (!(c is MonoBehaviour) || Messages.Find(c.GetType(), "OnClick").Length == 0)
					{
						continue;
					}
					foreach (FieldInfo f in Cloner.SerializedFields(c.GetType()))
					{
						Component target = f.GetValue(c) as Component;
						for (Transform up = go.transformComponent.parentTransform; target != null && up != null; up = up.parentTransform)
						{
							if (up == target.gameObjectRef.transformComponent)
							{
								clickHandler = c.GetType();
								clickTarget = f.FieldType;
								return;
							}
						}
					}
				}
			}
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in EngineLoop.AllObjects())
			{
				if (go.activeInHierarchy && go.tag == tag)
				{
					list.Add(go);
				}
			}
			return list.ToArray();
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	// Finds and calls a named method on the MonoBehaviours of an object, as the engine's messages do.
	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		internal static MethodInfo[] Find(Type type, string name)
		{
			lock (cache)
			{
				if (!cache.TryGetValue((type, name), out MethodInfo[] found))
				{
					List<MethodInfo> list = new List<MethodInfo>();
					for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					{
						foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							if (m.Name == name && !m.IsGenericMethodDefinition)
							{
								list.Add(m);
							}
						}
					}
					found = list.ToArray();
					cache[(type, name)] = found;
				}
				return found;
			}
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed)
				{
					continue;
				}
				foreach (MethodInfo m in Find(c.GetType(), name))
				{
					ParameterInfo[] ps = m.GetParameters();
					object[] args;
					if (ps.Length == 0)
					{
						args = null;
					}
					else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
					{
						args = new[] { value };
					}
					else
					{
						continue;
					}
					any = true;
					EngineLoop.Invoke(c, m, args);
					break;
				}
			}
			return any;
		}
	}
}
