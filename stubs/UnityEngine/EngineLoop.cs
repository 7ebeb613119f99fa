// Stands in for the Unity engine's player loop. A start program drives it: EngineLoop.Frame(dt) runs one
// frame (Start, Invoke, FixedUpdate (once a frame), Update, coroutines, LateUpdate, end-of-frame coroutines, pending Destroy), advancing
// Time; EngineLoop.RunFrames(count, dt) runs frames until count is reached (count < 0: forever) or
// Application.Quit is called. Lifecycle methods (Awake, OnEnable, Start, Update, LateUpdate, OnDisable,
// OnDestroy, OnApplicationQuit) are found by name, private or not, as the engine does; an exception thrown by
// one is logged and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
		internal static readonly List<Coroutine> endOfFrame = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> callbacks = new Dictionary<(Type, string), MethodInfo>();
		static readonly MainThreadContext context = new MainThreadContext();

		class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public float time;
			public float repeat;
		}

		static readonly List<ITicking> ticking = new List<ITicking>();

		// An engine component that moves on its own each frame (after Update), such as a navigation agent.
		internal interface ITicking
		{
			void Tick();
		}

		internal static void AddTicking(ITicking t)
		{
			ticking.Add(t);
		}

		static bool quitSent;

		public static bool QuitRequested { get; internal set; }

		// Lets await continuations of the game's async methods come back on the frame loop's thread.
		public static void InstallSynchronizationContext()
		{
			SynchronizationContext.SetSynchronizationContext(context);
		}

		public static void RunFrames(int count, float deltaTime)
		{
			for (int i = 0; (count < 0 || i < count) && !QuitRequested; i++)
			{
				Frame(deltaTime);
			}
		}

		public static void Frame(float deltaTime)
		{
			Time.Advance(deltaTime);
			context.RunPosted();
			RunOperations();
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.started && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled)
				{
					mb.started = true;
					object r = Call(mb, "Start");
					if (r is IEnumerator routine)
					{
						mb.StartCoroutine(routine);
					}
				}
			}
			RunInvokes();
			CallAll("FixedUpdate");
			CallAll("Update");
			ticking.RemoveAll(t => ((Object)t).destroyed);
			foreach (ITicking t in ticking.ToArray())
			{
				if (t is Behaviour b && b.isActiveAndEnabled)
				{
					t.Tick();
				}
			}
			StepCoroutines(false);
			CallAll("LateUpdate");
			StepCoroutines(true);
			RunDestroys();
			if (QuitRequested && !quitSent)
			{
				quitSent = true;
				CallAll("OnApplicationQuit");
			}
		}

		static void CallAll(string method)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled)
				{
					Call(mb, method);
				}
			}
		}

		static void StepCoroutines(bool atEndOfFrame)
		{
			if (atEndOfFrame)
			{
				Coroutine[] list = endOfFrame.ToArray();
				endOfFrame.Clear();
				foreach (Coroutine c in list)
				{
					c.Step();
				}
				return;
			}
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				foreach (Coroutine c in mb.coroutines.ToArray())
				{
					if (c.ReadyThisFrame())
					{
						c.Step();
					}
				}
			}
		}

		internal static object Call(Object c, string method)
		{
			MethodInfo m;
			Type type = c.GetType();
			lock (callbacks)
			{
				if (!callbacks.TryGetValue((type, method), out m))
				{
					foreach (MethodInfo found in Messages.Find(type, method))
					{
						if (found.GetParameters().Length == 0)
						{
							m = found;
							break;
						}
					}
					callbacks[(type, method)] = m;
				}
			}
			return m == null ? null : Invoke(c, m, null);
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static void MakeAsset(GameObject go)
		{
			go.isAsset = true;
			objects.Remove(go);
		}

		internal static IEnumerable<GameObject> AllObjects()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed)
				{
					yield return go;
				}
			}
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in AllObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					yield return go;
				}
				foreach (Component c in go.components.ToArray())
				{
					if (!c.destroyed && type.IsInstanceOfType(c))
					{
						yield return c;
					}
				}
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				behaviours.Add(mb);
				if (c.gameObjectRef.activeInHierarchy)
				{
					Wake(mb);
				}
			}
		}

		// A component made by Instantiate: woken later, with the whole cloned hierarchy.
		internal static void Track(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				behaviours.Add(mb);
			}
		}

		internal static void AddOperation(AsyncOperation op)
		{
			operations.Add(op);
		}

		static void RunOperations()
		{
			foreach (AsyncOperation op in operations.ToArray())
			{
				if (op.Poll())
				{
					operations.Remove(op);
				}
			}
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabledFlag && !mb.enableSent && !mb.destroyed && mb.gameObjectRef.activeInHierarchy)
			{
				mb.enableSent = true;
				Call(mb, "OnEnable");
			}
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (mb.enableSent)
			{
				mb.enableSent = false;
				Call(mb, "OnDisable");
			}
		}

		// Called after an object's own or inherited activity may have changed.
		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive)
			{
				return;
			}
			Walk(go, now);
		}

		// Wakes or puts to sleep an object whose activity changed, and its children that follow it (those
		// active themselves).
		internal static void Walk(GameObject go, bool activate, bool root = true)
		{
			if ((!root && !go.activeSelfFlag) || go.destroyed)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb.destroyed)
				{
					if (activate)
					{
						Wake(mb);
					}
					else
					{
						Sleep(mb);
						mb.StopAllCoroutines();
					}
				}
			}
			foreach (Transform child in go.transformComponent.children.ToArray())
			{
				Walk(child.gameObjectRef, activate, false);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b is MonoBehaviour mb && mb.awoken && mb.gameObjectRef != null && mb.gameObjectRef.activeInHierarchy)
			{
				if (mb.enabledFlag)
				{
					Wake(mb);
				}
				else
				{
					Sleep(mb);
				}
			}
		}

		internal static void QueueDestroy(Object obj, float time)
		{
			obj.destroyQueued = true;
			pendingDestroy.Add((obj, time));
		}

		static void RunDestroys()
		{
			foreach (var entry in pendingDestroy.ToArray())
			{
				if (entry.time <= Time.time)
				{
					pendingDestroy.Remove(entry);
					DestroyNow(entry.obj);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy)
				{
					Walk(go, false);
				}
				Finish(go);
				go.transformComponent.parentTransform?.children.Remove(go.transformComponent);
				go.transformComponent.parentTransform = null;
			}
			else if (obj is Component c && !(obj is Transform))
			{
				if (c is MonoBehaviour mb)
				{
					Sleep(mb);
					mb.StopAllCoroutines();
					Retire(mb);
				}
				c.destroyed = true;
				c.gameObjectRef?.components.Remove(c);
			}
			else
			{
				// A Transform also ends here and is only marked destroyed, while Unity refuses to
				// destroy a Transform and logs an error instead.
				obj.destroyed = true;
			}
		}

		static void Finish(GameObject go)
		{
			foreach (Transform child in go.transformComponent.children.ToArray())
			{
				Finish(child.gameObjectRef);
			}
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					Retire(mb);
				}
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		static void Retire(MonoBehaviour mb)
		{
			CancelInvoke(mb, null);
			behaviours.Remove(mb);
			if (mb.awoken && !mb.destroyed)
			{
				Call(mb, "OnDestroy");
			}
		}

		// Destroys every root object not kept by DontDestroyOnLoad (a scene being replaced).
		internal static void UnloadScene()
		{
			foreach (GameObject go in AllObjects())
			{
				if (go.transformComponent.parentTransform == null && !go.keepOnLoad)
				{
					DestroyNow(go);
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { target = mb, method = method, time = time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			invokes.RemoveAll(e => e.target == (object)mb && (method == null || e.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return invokes.Exists(e => e.target == (object)mb && (method == null || e.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.time > Time.time || !invokes.Contains(e))
				{
					continue;
				}
				if (e.repeat > 0f)
				{
					e.time += e.repeat;
				}
				else
				{
					invokes.Remove(e);
				}
				if (!e.target.destroyed && e.target.isActiveAndEnabled)
				{
					Call(e.target, e.method);
				}
			}
		}

		sealed class MainThreadContext : SynchronizationContext
		{
			readonly List<(SendOrPostCallback, object)> posted = new List<(SendOrPostCallback, object)>();

			public override void Post(SendOrPostCallback d, object state)
			{
				lock (posted)
				{
					posted.Add((d, state));
				}
			}

			internal void RunPosted()
			{
				(SendOrPostCallback, object)[] list;
				lock (posted)
				{
					list = posted.ToArray();
					posted.Clear();
				}
				foreach (var (d, state) in list)
				{
					try
					{
						d(state);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			}
		}
	}
}
