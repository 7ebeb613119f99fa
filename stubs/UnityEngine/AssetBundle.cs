// Stands in for the Unity engine's asset bundles. A bundle's bytes are read as a zip archive whose entries are
// its assets (entry name = asset name); anything else is a bundle with no assets. LoadAsset gives a TextAsset
// (or a Texture2D for .png/.jpg) from an entry; a prefab not in the archive is a blank placeholder, as in
// Resources. A bundle holding .unity entries is a scene bundle: those entries are its scene paths.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

		AssetBundle(byte[] data)
		{
			try
			{
				using ZipArchive zip = new ZipArchive(new MemoryStream(data ?? new byte[0]), ZipArchiveMode.Read);
				foreach (ZipArchiveEntry e in zip.Entries)
				{
					if (e.Length > 0 || !e.FullName.EndsWith("/"))
					{
						using MemoryStream m = new MemoryStream();
						using (Stream s = e.Open())
						{
							s.CopyTo(m);
						}
						entries[e.FullName] = m.ToArray();
					}
				}
			}
			catch (InvalidDataException)
			{
			}
		}

		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			return new AssetBundle(binary);
		}

		public static AssetBundle LoadFromFile(string path)
		{
			return File.Exists(path) ? new AssetBundle(File.ReadAllBytes(path)) { name = Path.GetFileName(path) } : null;
		}

		/// <summary>
		/// The request is already done when returned, where Unity's finishes over later frames.
		/// </summary>
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
		{
			AssetBundleCreateRequest r = new AssetBundleCreateRequest(LoadFromMemory(binary));
			r.Complete();
			return r;
		}

		public bool isStreamedSceneAssetBundle => GetAllScenePaths().Length > 0;

		public Object mainAsset => null;

		public string[] GetAllAssetNames()
		{
			List<string> names = new List<string>();
			foreach (string n in entries.Keys)
			{
				names.Add(n.ToLowerInvariant());
			}
			return names.ToArray();
		}

		public string[] GetAllScenePaths()
		{
			List<string> scenes = new List<string>();
			foreach (string n in entries.Keys)
			{
				if (n.EndsWith(".unity", StringComparison.OrdinalIgnoreCase))
				{
					scenes.Add(n);
				}
			}
			return scenes.ToArray();
		}

		public bool Contains(string name)
		{
			return FindEntry(name) != null;
		}

		string FindEntry(string name)
		{
			if (entries.ContainsKey(name))
			{
				return name;
			}
			foreach (string n in entries.Keys)
			{
				string file = Path.GetFileName(n);
				if (string.Equals(file, name, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileNameWithoutExtension(n), name, StringComparison.OrdinalIgnoreCase))
				{
					return n;
				}
			}
			return null;
		}

		public Object LoadAsset(string name)
		{
			return LoadAsset(name, typeof(Object));
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return LoadAsset(name, typeof(T)) as T;
		}

		public Object LoadAsset(string name, Type type)
		{
			string entry = FindEntry(name);
			if (entry == null)
			{
				bool prefab = name.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase) || Path.GetExtension(name).Length == 0;
				return prefab && (type == typeof(Object) || type == typeof(GameObject)) ? Resources.Blank(name, typeof(GameObject)) : null;
			}
			byte[] data = entries[entry];
			string ext = Path.GetExtension(entry).ToLowerInvariant();
			Object asset;
			if (ext == ".prefab")
			{
				asset = Resources.Blank(entry, typeof(GameObject));
			}
			else if (ext == ".png" || ext == ".jpg")
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(data);
				asset = t;
			}
			else
			{
				asset = new TextAsset(data);
			}
			asset.name = Path.GetFileNameWithoutExtension(entry);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			AssetBundleRequest r = new AssetBundleRequest(LoadAsset(name, type));
			r.Complete();
			return r;
		}

		/// <summary>
		/// unloadAllLoadedObjects is ignored. Unity destroys the assets loaded from the bundle when
		/// it is true; here they stay.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			destroyed = true;
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundleCreateRequest(AssetBundle bundle)
		{
			assetBundle = bundle;
		}

		public AssetBundle assetBundle { get; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal AssetBundleRequest(Object asset)
		{
			this.asset = asset;
		}

		public Object asset { get; }
	}
}
