// Stands in for the Unity engine's renderers (Renderer, MeshRenderer, MeshFilter): plain holders.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] mats = new Material[0];

		public bool enabled { get; set; } = true;
		public bool isVisible => enabled && gameObjectRef.activeInHierarchy;
		public int sortingOrder { get; set; }

		public Material[] sharedMaterials
		{
			get { return mats; }
			set { mats = value ?? new Material[0]; }
		}

		/// <summary>
		/// Unity's materials gives instanced copies; here it is the sharedMaterials array itself,
		/// so edits reach the shared ones.
		/// </summary>
		public Material[] materials
		{
			get { return mats; }
			set { mats = value ?? new Material[0]; }
		}

		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set { mats = new[] { value }; }
		}

		public Material material
		{
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
		}

		/// <summary>
		/// Zero size at the transform's position, unlike Unity's box around the drawn mesh.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
		public Mesh sharedMesh { get; set; }
	}
}

namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public bool updateWhenOffscreen { get; set; }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public static class Graphics
	{
		/// <summary>
		/// These draw nothing, unlike Unity, which renders source into dest.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}

		public static void BlitMultiTap(Texture source, RenderTexture dest, Material mat, params Vector2[] offsets)
		{
		}

		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color)
		{
		}
	}

	public static class QualitySettings
	{
		public static int currentLevel { get; private set; }
		public static float shadowDistance { get; set; } = 150f;

		public static void SetQualityLevel(int index)
		{
			currentLevel = index;
		}
	}

	public static class LightmapSettings
	{
		// The loaded scene's probes: a blank set (the stand-in's scenes bake none).
		public static LightProbes lightProbes { get; set; } = new LightProbes();
	}

	public static class ImageConversion
	{
		public static bool LoadImage(Texture2D tex, byte[] data)
		{
			return tex.LoadImage(data);
		}
	}
}
