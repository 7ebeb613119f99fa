// Runs the game as the engine's player does, and no more: it makes the first scene's object (SceneStart),
// drives the engine stand-in's frame loop until Application.Quit, and on each scene load makes that scene's
// root object. Scripts are found by type name in the game assembly, as the engine finds a scene's scripts.
// The user's screen, touches and keys are played from stdin, one command a line, through the engine's Input (the
// UI libraries read it as they do on a device); a command that takes frames (a touch's press and release) ends
// before the next starts. An object is addressed by name or path as GameObject.Find takes it; a step "name[n]"
// is the n-th active object of that name (among its siblings; for the first step, anywhere), an empty name an
// unnamed one (path "a//b", or "[n]"):
//   click <object>        a touch on that UI object: pressed one frame, released the next (NGUI's OnPress,
//                         OnSelect, OnClick; a uGUI button's pointer down, up and click)
//   press <object>        the touch on it, held;   drag <dx> <dy>  the held touch moved by pixels;   release
//   tap <object>          a touch on the screen point of a world object's body (a character), through the HUD
//   key <name>            a key (or input button) pressed one frame, released the next, as the engine names it:
//                         escape, i, joystick button 0 ...;   keydown <name>, keyup <name>   the key held, let go
//   back                  the back key (key escape)
//   type <text>           typed into the open on-screen keyboard (and done), else into the selected UIInput
//   screen                the UI: the UI roots' objects and the windows (NGUI and uGUI), as addresses, with
//                         label texts and sprite names
//   quit                  Application.Quit
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using EngineScenes = UnityEngine.SceneManagement.SceneManager;

namespace Player
{
	public static class Program
	{
		const float FrameTime = 1f / 30f;
		// A slow frame advances the game's time by what it took, up to the engine's longest step (Time.maximumDeltaTime).
		const float MaximumDeltaTime = 1f / 3f;

		static readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
		static readonly HashSet<Component> windows = new HashSet<Component>(ReferenceEqualityComparer.Instance);
		static Assembly game;
		static int singleLoads;
		static IEnumerator running;

		public static int Main(string[] args)
		{
			game = typeof(UiPanelControl).Assembly;
			EngineLoop.InstallSynchronizationContext();
			EngineScenes.sceneLoaded += OnSceneLoaded;

			Log("scene: start");
			CreateSceneRoot("SceneStart");

			Thread reader = new Thread(ReadInput);
			reader.IsBackground = true;
			reader.Start();

			Stopwatch clock = Stopwatch.StartNew();
			long frame = 0;
			float last = 0f;
			while (true)
			{
				RunCommands();
				float now = (float)clock.Elapsed.TotalSeconds;
				EngineLoop.Frame(Math.Min(Math.Max(now - last, FrameTime), MaximumDeltaTime));
				last = now;
				LogNewWindows();
				if (EngineLoop.QuitRequested)
				{
					break;
				}
				frame++;
				int wait = (int)((now + FrameTime - (float)clock.Elapsed.TotalSeconds) * 1000f);
				if (wait > 0)
				{
					Thread.Sleep(wait);
				}
			}
			Log("quit");
			return 0;
		}

		static void ReadInput()
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				commands.Enqueue(line);
			}
		}

		static void Log(string line)
		{
			Console.Out.WriteLine("[player] " + line);
		}

		// The first scene SceneStart loads is the logo scene; the others are known by their plain names, but the title
		// that the logout loads under a hidden name (NetManager.ReturnToTitleAndHomeDialog.cs, the same hidden-name call). A scene
		// loaded on top of another is a field map: its root object, named after it (the map loader finds the map
		// by that name), carries the map's render settings and holds the map's mini-map image and the point the
		// mini map is measured from (MiniMapWindow finds them by the ends of their names, the same hidden-name calls)
		// and the field's camera (Camera.main, which PlayerCamera moves and the mini map points its camera icon at).
		static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
		{
			Log("scene: " + scene.name + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
			if (mode == LoadSceneMode.Additive)
			{
				GameObject map = CreateSceneRoot("SceneRenderSettings");
				map.name = scene.name;
				new GameObject(Module.gwp<string>(2259725809u)).transform.SetParent(map.transform, false);
				new GameObject(Module.gwo<string>(564070201u)).transform.SetParent(map.transform, false);
				GameObject camera = new GameObject("Main Camera", typeof(Camera));
				camera.tag = "MainCamera";
				camera.transform.SetParent(map.transform, false);
				return;
			}
			singleLoads++;
			string name = scene.name.Replace("_", "").ToLowerInvariant();
			string root = null;
			if (singleLoads == 1)
			{
				// The logo scene also holds the UI roots the start's dialogs find by name (the same hidden-name
				// calls; the retry dialog's is the second), SoundManager and FadeView; the start makes GameSystem
				// once the system data is in. FadeView outlives the scene (SoundManager keeps itself): one scene
				// fades out and the next fades in on the same FadeView.inst, set once, to which GameSystem gives its sprite.
				new GameObject(Module.gwl<string>(2852783885u)).AddComponent<UIRoot>();
				new GameObject(Module.gwn<string>(3801310531u)).AddComponent<UIRoot>();
				CreateSceneRoot("SoundManager");
				Object.DontDestroyOnLoad(CreateSceneRoot("FadeView"));
				root = "GameLogoScene";
			}
			else if (name.Contains("title") || scene.name == Module.gwo<string>(3041416384u))
			{
				root = "TitleWindowExec";
			}
			else if (name.Contains("characterselect"))
			{
				// The managers make their windows (CreateUi) and load the back map.
				root = "CharacterSelectWindowManager";
			}
			else if (name.Contains("charactercreate"))
			{
				root = "CharacterCreateWindowManager";
				// The scene's camera, found by name and as the main camera (its ear is turned off for the player's).
				GameObject camera = new GameObject("Camera", typeof(Camera), typeof(AudioListener));
				camera.tag = "MainCamera";
			}
			if (root == null)
			{
				Log("no root object known for scene " + scene.name);
				return;
			}
			CreateSceneRoot(root);
		}

		// A scene object carrying the named script. It is made from the engine stand-in's blank prefab, so the
		// references a scene would have wired (serialized fields) are filled with blank objects before Awake.
		static GameObject CreateSceneRoot(string typeName)
		{
			Type type = game.GetType(typeName);
			if (type == null)
			{
				Log("script " + typeName + " is not in the game assembly");
				return null;
			}
			GameObject obj = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Scenes/" + typeName));
			obj.name = typeName;
			Log("object: " + typeName);
			// The script, unless the scene's description already gives it (with the objects it wires).
			if (obj.GetComponents(type).Length == 0)
			{
				obj.AddComponent(type);
			}
			return obj;
		}

		// The windows: NGUI panels and uGUI panels that no other panel holds.
		static List<Component> Windows()
		{
			List<Component> list = new List<Component>();
			foreach (Component w in Object.FindObjectsOfType<Component>())
			{
				if (w is UiPanelControl || w is UGUI.UIPanel)
				{
					Transform up = w.transform.parent;
					while (up != null && up.gameObject.GetComponents<UiPanelControl>().Length == 0 && up.gameObject.GetComponents<UGUI.UIPanel>().Length == 0)
					{
						up = up.parent;
					}
					if (up == null)
					{
						list.Add(w);
					}
				}
			}
			return list;
		}

		static void LogNewWindows()
		{
			windows.RemoveWhere(w => w == null);
			foreach (Component w in Object.FindObjectsOfType<Component>())
			{
				if ((w is UiPanelControl || w is UGUI.UIPanel) && windows.Add(w))
				{
					Log("window: " + PathOf(w.transform) + " (" + w.GetType().Name + ")");
				}
			}
		}

		static string PathOf(Transform t)
		{
			return t.parent == null ? Step(t, true) : PathOf(t.parent) + "/" + Step(t, false);
		}

		// An object's step in an address: its name (a slash in it as "\/"), with [n] when it is the n-th of several
		// active objects of that name (its siblings; for a first step, all objects) or when it has no name.
		static string Step(Transform t, bool first)
		{
			List<GameObject> same = Named(first ? null : t.parent, t.name);
			string name = t.name.Replace("/", "\\/");
			return same.Count > 1 || t.name.Length == 0 ? name + "[" + (same.IndexOf(t.gameObject) + 1) + "]" : name;
		}

		static List<GameObject> Named(Transform parent, string name)
		{
			List<GameObject> list = new List<GameObject>();
			if (parent == null)
			{
				list.AddRange(Array.FindAll(Object.FindObjectsOfType<GameObject>(), go => go.name == name));
				return list;
			}
			for (int i = 0; i < parent.childCount; i++)
			{
				GameObject go = parent.GetChild(i).gameObject;
				if (go.activeInHierarchy && go.name == name)
				{
					list.Add(go);
				}
			}
			return list;
		}

		// The object an address names: GameObject.Find's, or with a step "name[n]", an empty step or a step "a\/b"
		// (one object whose name holds the slash), that object.
		// The plain steps after the last such one are GameObject.Find's too (it makes a blank prefab's missing
		// button), asked from the object found under a name of its own for the moment.
		static GameObject Resolve(string address)
		{
			string[] steps = Regex.Split(address, @"(?<!\\)/");
			int last = Array.FindLastIndex(steps, s => s.Length == 0 || s.EndsWith("]") || s.Contains("\\/"));
			if (last < 0 || address.StartsWith("/"))
			{
				return GameObject.Find(address);
			}
			int n;
			string name = Parse(steps[0], out n);
			List<GameObject> firsts = Named(null, name);
			if (n > 0)
			{
				firsts = n <= firsts.Count ? firsts.GetRange(n - 1, 1) : new List<GameObject>();
			}
			string rest = string.Join("/", steps, last + 1, steps.Length - last - 1);
			foreach (GameObject first in firsts)
			{
				Transform t = first.transform;
				for (int i = 1; i <= last && t != null; i++)
				{
					name = Parse(steps[i], out n);
					List<GameObject> same = Named(t, name);
					int index = Math.Max(n, 1) - 1;
					t = index < same.Count ? same[index].transform : null;
				}
				GameObject found = t?.gameObject;
				if (t != null && rest.Length > 0)
				{
					name = t.name;
					t.name = "[player]";
					found = GameObject.Find(t.name + "/" + rest);
					t.name = name;
				}
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		static string Parse(string step, out int n)
		{
			n = 0;
			step = step.Replace("\\/", "/");
			int open = step.LastIndexOf('[');
			if (open >= 0 && step.EndsWith("]") && int.TryParse(step.Substring(open + 1, step.Length - open - 2), out n))
			{
				return step.Substring(0, open);
			}
			return step;
		}

		// Runs the commands typed, each to its end; one that waits for frames goes on after the next frame.
		static void RunCommands()
		{
			while (true)
			{
				if (running == null)
				{
					string command;
					if (!commands.TryDequeue(out command))
					{
						return;
					}
					running = Run(command);
				}
				bool more;
				try
				{
					more = running.MoveNext();
				}
				catch (Exception e)
				{
					UnityEngine.Debug.LogException(e);
					more = false;
				}
				if (more)
				{
					return;
				}
				running = null;
			}
		}

		static IEnumerator Run(string line)
		{
			line = line.Trim();
			int space = line.IndexOf(' ');
			string verb = space < 0 ? line : line.Substring(0, space);
			string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
			switch (verb)
			{
				case "":
					return Nothing();
				case "click":
					return Touch(arg, true);
				case "press":
					return Touch(arg, false);
				case "release":
					return Key("mouse 0", false, true);
				case "drag":
					return Drag(arg);
				case "tap":
					return Tap(arg);
				case "key":
					return Key(arg, true, true);
				case "keydown":
					return Key(arg, true, false);
				case "keyup":
					return Key(arg, false, true);
				case "back":
					return Key("escape", true, true);
				case "type":
					TypeText(arg);
					break;
				case "screen":
					PrintScreen();
					break;
				case "quit":
					Application.Quit();
					break;
				default:
					Log("unknown command: " + line + " (click, press, drag, release, tap, key, keydown, keyup, back, type, screen, quit)");
					break;
			}
			return Nothing();
		}

		static IEnumerator Nothing()
		{
			yield break;
		}

		// A key or button held (down) or let go, shown in the next frame; with andRelease, held one frame and let go
		// the next.
		static IEnumerator Key(string name, bool down, bool andRelease)
		{
			if (name.Length == 0)
			{
				Log("which key? (key <name>)");
				yield break;
			}
			if (down)
			{
				Input.SetKey(name, true);
				yield return null;
			}
			if (andRelease)
			{
				Input.SetKey(name, false);
				yield return null;
			}
		}

		// A touch (the mouse's left button) on a UI object, at its point on screen as the UI camera shows it.
		static IEnumerator Touch(string address, bool andRelease)
		{
			GameObject target = Resolve(address);
			if (target == null)
			{
				Log("no active object " + address);
				return Nothing();
			}
			Camera camera = UICamera.mainCamera ?? Camera.main;
			Vector3 point = camera != null ? camera.WorldToScreenPoint(target.transform.position) : new Vector3(Screen.width / 2f, Screen.height / 2f);
			return Pointer(point, target, andRelease);
		}

		// A touch on the field: at a world object's point on screen as the field's camera shows it, onto no UI object.
		// A touch on a character's body: the point a body's height (1 unit, Body) above where it stands.
		const float Body = 1f;

		static IEnumerator Tap(string address)
		{
			GameObject target = Resolve(address);
			Camera camera = Camera.main;
			if (target == null || camera == null)
			{
				Log(target == null ? "no active object " + address : "no camera shows the field");
				return Nothing();
			}
			Vector3 point = camera.WorldToScreenPoint(target.transform.position + Vector3.up * Body);
			if (point.z <= 0f || point.x < 0f || point.y < 0f || point.x >= Screen.width || point.y >= Screen.height)
			{
				Log(address + " is not on screen");
				return Nothing();
			}
			return Pointer(point, null, true);
		}

		static IEnumerator Pointer(Vector3 point, GameObject target, bool andRelease)
		{
			Input.MoveMouse(new Vector3(point.x, point.y, 0f));
			Input.pointerObject = target;
			return Key("mouse 0", true, andRelease);
		}

		static IEnumerator Drag(string arg)
		{
			string[] d = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float dx, dy;
			if (d.Length != 2 || !float.TryParse(d[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dx) ||
				!float.TryParse(d[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dy))
			{
				Log("drag <dx> <dy>");
				yield break;
			}
			if (!Input.GetMouseButton(0))
			{
				Log("no touch is held (press first)");
				yield break;
			}
			// Over a few frames, as a finger moves.
			Vector3 start = Input.mousePosition;
			for (int i = 1; i <= 5; i++)
			{
				Input.MoveMouse(start + new Vector3(dx, dy, 0f) * (i / 5f));
				yield return null;
			}
		}

		static void TypeText(string text)
		{
			if (TouchScreenKeyboard.Type(text))
			{
				Log("keyboard: " + text + " (done)");
				return;
			}
			foreach (UIInput input in Object.FindObjectsOfType<UIInput>())
			{
				if (input.selected)
				{
					// As NGUI's camera hands typed text to the selected object (OnInput): the field takes it in place of
					// its text, and what else the object carries (its panel's relay) hears it.
					input.text = "";
					input.gameObject.SendMessage("OnInput", text, SendMessageOptions.DontRequireReceiver);
					return;
				}
			}
			Log("no keyboard is open and no UIInput is selected (click one first)");
		}

		// What the user sees: the objects on the NGUI roots and each window with what holds it below a root (the
		// HUD object holding its panels), uGUI windows with their canvas.
		static void PrintScreen()
		{
			List<Transform> tops = new List<Transform>();
			foreach (UIRoot root in Object.FindObjectsOfType<UIRoot>())
			{
				for (int i = 0; i < root.transform.childCount; i++)
				{
					tops.Add(root.transform.GetChild(i));
				}
			}
			foreach (Component w in Windows())
			{
				Transform t = w.transform;
				while (t.parent != null && t.parent.parent != null && t.parent.gameObject.GetComponents<UIRoot>().Length == 0)
				{
					t = t.parent;
				}
				tops.Add(t);
			}
			StringBuilder sb = new StringBuilder();
			HashSet<Transform> done = new HashSet<Transform>(ReferenceEqualityComparer.Instance);
			foreach (Transform t in tops)
			{
				if (done.Add(t))
				{
					Tree(sb, t, 0);
				}
			}
			Console.Out.Write(sb.Length == 0 ? "[player] no window is open\n" : sb.ToString());
		}

		static void Tree(StringBuilder sb, Transform t, int depth)
		{
			GameObject go = t.gameObject;
			if (!go.activeInHierarchy)
			{
				return;
			}
			sb.Append(' ', depth * 2).Append(Step(t, depth == 0));
			foreach (UILabel label in go.GetComponents<UILabel>())
			{
				sb.Append(" [label \"").Append(label.text).Append("\"]");
			}
			foreach (UnityEngine.UI.Text text in go.GetComponents<UnityEngine.UI.Text>())
			{
				sb.Append(" [text \"").Append(text.text).Append("\"]");
			}
			foreach (UISprite sprite in go.GetComponents<UISprite>())
			{
				sb.Append(" [sprite ").Append(sprite.spriteName).Append(']');
			}
			sb.Append('\n');
			for (int i = 0; i < t.childCount; i++)
			{
				Tree(sb, t.GetChild(i), depth + 1);
			}
		}
	}
}
