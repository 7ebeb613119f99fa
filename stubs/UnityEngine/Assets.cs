// Stands in for the Unity engine's assets (textures, sprites, materials, shaders, meshes, sound and animation
// clips, scriptable objects): plain holders of what the code sets; missing art comes back blank.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineLoop.Call(so, "Awake");
			EngineLoop.Call(so, "OnEnable");
			return so;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		byte[] encoded;

		Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}

		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

		public static Texture2D blackTexture => new Texture2D(4, 4);

		// Keeps the bytes; reads the size from a PNG header when there is one.
		public bool LoadImage(byte[] data)
		{
			encoded = data;
			if (data != null && data.Length > 24 && data[0] == 0x89 && data[1] == 0x50)
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			return data != null;
		}

		/// <summary>
		/// Gives back the bytes last passed to LoadImage, unchanged, even when those were JPG.
		/// Unity encodes the texture's pixels as PNG.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			return encoded ?? new byte[0];
		}

		public void Apply()
		{
		}

		// Nothing is uploaded here, so neither the mipmaps nor readability change.
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		/// <summary>
		/// Empty in this stub, so format stays as it was, where Unity switches the texture to a
		/// compressed format.
		/// </summary>
		public void Compress(bool highQuality)
		{
		}

		public bool Resize(int width, int height)
		{
			this.width = width;
			this.height = height;
			return true;
		}

		/// <summary>
		/// Empty in this stub; Unity copies screen pixels into the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
		}
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
		public Rect rect { get; internal set; }
		public Vector2 pivot { get; internal set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot };
		}
	}

	public class Shader : Object
	{
		public bool isSupported => true;

		/// <summary>
		/// Unity returns null for a shader name it cannot find; this stub always returns a new
		/// shader with that name.
		/// </summary>
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}

		public static int PropertyToID(string name)
		{
			return name.GetHashCode();
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			properties = new Dictionary<string, object>(source.properties);
			renderQueue = source.renderQueue;
		}

		// A blank material (a placeholder's) draws with a blank shader: an engine material always has one.
		Material()
		{
			shader = new Shader();
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return Get<Vector2>("_MainTex_ST_Offset"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		public void SetTextureOffset(string name, Vector2 value) => properties[name + "_ST_Offset"] = value;
		public void SetTextureScale(string name, Vector2 value) => properties[name + "_ST_Scale"] = value;

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		// Properties are kept by their Shader.PropertyToID id, so a name and its id reach the same value.
		static string Key(string name) => Key(Shader.PropertyToID(name));
		static string Key(int nameID) => "#" + nameID;

		T Get<T>(string key)
		{
			return properties.TryGetValue(key, out object v) && v is T t ? t : default(T);
		}

		public bool HasProperty(string name) => properties.ContainsKey(Key(name));
		public bool HasProperty(int nameID) => properties.ContainsKey(Key(nameID));
		public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
		public Color GetColor(int nameID) => properties.ContainsKey(Key(nameID)) ? Get<Color>(Key(nameID)) : Color.white;
		public void SetColor(string name, Color value) => properties[Key(name)] = value;
		public void SetColor(int nameID, Color value) => properties[Key(nameID)] = value;
		public float GetFloat(string name) => Get<float>(Key(name));
		public void SetFloat(string name, float value) => properties[Key(name)] = value;
		public void SetFloat(int nameID, float value) => properties[Key(nameID)] = value;
		public int GetInt(string name) => Get<int>(Key(name));
		public void SetInt(string name, int value) => properties[Key(name)] = value;
		public void SetVector(string name, Vector4 value) => properties[Key(name)] = value;
		public void SetVector(int nameID, Vector4 value) => properties[Key(nameID)] = value;
		public Texture GetTexture(string name) => Get<Texture>(Key(name));
		public void SetTexture(string name, Texture value) => properties[Key(name)] = value;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector4[] tangents { get; set; } = new Vector4[0];
		public Color[] colors { get; set; } = new Color[0];
		public Bounds bounds { get; set; }

		/// <summary>
		/// Normals and tangents are kept here, while Unity's Clear drops all vertex data and
		/// triangles.
		/// </summary>
		public void Clear()
		{
			vertices = new Vector3[0];
			triangles = new int[0];
			uv = new Vector2[0];
			colors = new Color[0];
		}
	}

	public enum AudioDataLoadState
	{
		Unloaded,
		Loading,
		Loaded,
		Failed
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Fixed in this stub; in Unity a clip can also be unloaded, loading or failed.
		/// </summary>
		public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
		public float length { get; set; }
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}
}
