// Runs the game as the engine's player does, and no more: it makes the first scene's object (SceneStart),
// drives the engine stand-in's frame loop until Application.Quit, and on each scene load makes that scene's
// root object. Scripts are found by type name in the game assembly, as the engine finds a scene's scripts.
// Screen and touch are played plainly from stdin, one command a line:
//   click <object name or path>   NGUI's selection and "OnClick" message to that object
//   type <text>                   fills the selected UIInput
//   back                          the back key
//   screen                        the active windows' object tree, with UILabel texts and UISprite names
//   quit                          Application.Quit
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;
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

		static readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
		static readonly HashSet<UiPanelControl> windows = new HashSet<UiPanelControl>(ReferenceEqualityComparer.Instance);
		static Assembly game;
		static int singleLoads;
		static GameObject selected;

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
			while (true)
			{
				string command;
				while (commands.TryDequeue(out command))
				{
					try
					{
						Run(command);
					}
					catch (Exception e)
					{
						UnityEngine.Debug.LogException(e);
					}
				}
				EngineLoop.Frame(FrameTime);
				LogNewWindows();
				if (EngineLoop.QuitRequested)
				{
					break;
				}
				frame++;
				int wait = (int)(frame * FrameTime * 1000f - clock.ElapsedMilliseconds);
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

		// The first scene SceneStart loads is the logo scene; the others are known by their plain names. A scene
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
			else if (name.Contains("title"))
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
			obj.AddComponent(type);
			return obj;
		}

		static void LogNewWindows()
		{
			windows.RemoveWhere(w => w == null);
			foreach (UiPanelControl w in Object.FindObjectsOfType<UiPanelControl>())
			{
				if (windows.Add(w))
				{
					Log("window: " + PathOf(w.transform) + " (" + w.GetType().Name + ")");
				}
			}
		}

		static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}

		static void Run(string line)
		{
			line = line.Trim();
			int space = line.IndexOf(' ');
			string verb = space < 0 ? line : line.Substring(0, space);
			string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
			switch (verb)
			{
				case "":
					break;
				case "click":
					Click(arg);
					break;
				case "type":
					TypeText(arg);
					break;
				case "back":
					UiPanelControl.DispatchBackKey();
					break;
				case "screen":
					PrintScreen();
					break;
				case "quit":
					Application.Quit();
					break;
				default:
					Log("unknown command: " + line + " (click, type, back, screen, quit)");
					break;
			}
		}

		// As NGUI's camera does for a touch: the touched object becomes the selected one (OnSelect), then gets
		// OnClick.
		static void Click(string nameOrPath)
		{
			GameObject target = GameObject.Find(nameOrPath);
			if (target == null)
			{
				Log("no active object " + nameOrPath);
				return;
			}
			if (selected != target)
			{
				if (selected != null)
				{
					selected.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
				}
				selected = target;
				target.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
			}
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		static void TypeText(string text)
		{
			foreach (UIInput input in Object.FindObjectsOfType<UIInput>())
			{
				if (input.selected)
				{
					input.text = text;
					return;
				}
			}
			Log("no UIInput is selected (click one first)");
		}

		static void PrintScreen()
		{
			StringBuilder sb = new StringBuilder();
			foreach (UiPanelControl w in Object.FindObjectsOfType<UiPanelControl>())
			{
				Transform up = w.transform.parent;
				while (up != null && up.gameObject.GetComponents<UiPanelControl>().Length == 0)
				{
					up = up.parent;
				}
				if (up == null)
				{
					Tree(sb, w.transform, 0);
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
			sb.Append(' ', depth * 2).Append(go.name);
			foreach (UILabel label in go.GetComponents<UILabel>())
			{
				sb.Append(" [label \"").Append(label.text).Append("\"]");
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
