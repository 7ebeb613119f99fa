// Stands in for the Unity engine's Resources and TextAsset. The Resources folder is the environment variable
// UNITY_RESOURCES_PATH when set, else the first "Assets/Resources" found walking up from the running
// assembly's folder (the project keeps it at Assets/Resources). Load("a/b") finds a/b.<any extension> there
// and gives back what was asked for: a TextAsset (bytes and text), a Texture2D (the file's bytes loaded) or
// a blank asset; with no file, a blank placeholder (for a GameObject: a prefab named after the last segment
// that fills itself in, see Placeholders; a text file "<path>.prefab.txt" names the components it carries
// for fields a blank cannot fill, and the children its code looks for by name).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static string folder;
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		internal static string Folder
		{
			get
			{
				if (folder == null)
				{
					folder = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
					for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); string.IsNullOrEmpty(folder) && d != null; d = d.Parent)
					{
						string candidate = Path.Combine(d.FullName, "Assets", "Resources");
						if (Directory.Exists(candidate))
						{
							folder = candidate;
						}
					}
					folder = folder ?? Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");
				}
				return folder;
			}
		}

		internal static string FindFile(string path)
		{
			string full = Path.Combine(Folder, path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
			{
				return null;
			}
			string name = Path.GetFileName(full);
			foreach (string f in Directory.GetFiles(dir))
			{
				string fileName = Path.GetFileName(f);
				if (fileName.EndsWith(".meta", StringComparison.Ordinal))
				{
					continue;
				}
				if (fileName == name || Path.GetFileNameWithoutExtension(fileName) == name)
				{
					return f;
				}
			}
			return null;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = FindFile(path);
			string last = path.Substring(path.LastIndexOf('/') + 1);
			Type type = systemTypeInstance == typeof(Object) ? (file != null ? typeof(TextAsset) : typeof(GameObject)) : systemTypeInstance;
			if (type == typeof(TextAsset))
			{
				return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = last };
			}
			Object asset = Blank(path, type);
			if (file != null && asset is Texture2D tex)
			{
				tex.LoadImage(File.ReadAllBytes(file));
			}
			return asset;
		}

		// A blank stand-in for a missing asset: one placeholder prefab per path, or a blank asset of the type.
		internal static Object Blank(string path, Type type)
		{
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				if (!prefabs.TryGetValue(path, out GameObject prefab) || prefab == null)
				{
					string last = path.Substring(path.LastIndexOf('/') + 1);
					int dot = last.LastIndexOf('.');
					prefab = new GameObject(dot > 0 ? last.Substring(0, dot) : last) { placeholder = true };
					EngineLoop.MakeAsset(prefab);
					Placeholders.Describe(prefab, FindFile(path + ".prefab"));
					prefabs[path] = prefab;
				}
				return type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
			}
			return Placeholders.Asset(type, path.Substring(path.LastIndexOf('/') + 1));
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset() : this(new byte[0])
		{
		}

		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text))
		{
		}

		internal TextAsset(byte[] data)
		{
			this.data = data;
		}

		public byte[] bytes
		{
			get { return data; }
		}

		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}

		public override string ToString()
		{
			return text;
		}
	}
}
