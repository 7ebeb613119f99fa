// Stands in for the Unity engine's scene loading (UnityEngine.SceneManagement). No scene brings objects: a
// load (single mode) destroys the objects not kept by DontDestroyOnLoad, makes the named scene the active one
// and fires sceneLoaded, where a start program adds the scene's objects. LoadScene and LoadSceneAsync complete
// on the next frame (LoadSceneAsync once allowSceneActivation is set).
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		internal string sceneName;

		public string name => sceneName;
		public bool isLoaded => sceneName != null;
		public string path => sceneName == null ? "" : "Assets/Scenes/" + sceneName + ".unity";
		public bool IsValid() => sceneName != null;

		public static bool operator ==(Scene a, Scene b) => a.sceneName == b.sceneName;
		public static bool operator !=(Scene a, Scene b) => a.sceneName != b.sceneName;
		public override bool Equals(object other) => other is Scene s && s == this;
		public override int GetHashCode() => sceneName?.GetHashCode() ?? 0;
	}

	public static class SceneManager
	{
		static Scene active = new Scene { sceneName = "" };

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene()
		{
			return active;
		}

		// As in the engine, the scene is loaded at the start of the next frame.
		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			LoadSceneAsync(sceneName, mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			SceneLoad op = new SceneLoad(sceneName, mode, Time.frameCount);
			EngineLoop.AddOperation(op);
			return op;
		}

		static void Load(string name, LoadSceneMode mode)
		{
			Scene scene = new Scene { sceneName = name };
			if (mode == LoadSceneMode.Single)
			{
				EngineLoop.UnloadScene();
				active = scene;
				Time.LevelLoaded();
			}
			sceneLoaded?.Invoke(scene, mode);
		}

		sealed class SceneLoad : AsyncOperation
		{
			readonly string name;
			readonly LoadSceneMode mode;
			readonly int frame;

			internal SceneLoad(string name, LoadSceneMode mode, int frame)
			{
				this.name = name;
				this.mode = mode;
				this.frame = frame;
			}

			public override float progress => isDone ? 1f : allowSceneActivation ? 0.5f : 0.9f;

			internal override bool Poll()
			{
				if (!isDone && allowSceneActivation && Time.frameCount > frame)
				{
					Load(name, mode);
					Complete();
				}
				return isDone;
			}
		}
	}
}
