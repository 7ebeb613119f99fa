using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds character models from an AvatarDisplay. A model is the base body of the character's sex
/// with the face, hair and worn equipment parts placed under it; each piece is an asset bundle
/// resource: the body "avatar/base/Prefab/Body{sex}", a face or hair part by its part name
/// "avatar/parts/{name}" (AvatarDisplay.PartIdToName) and equipment by item number
/// "avatar/equip/{itemNo}". Parts that fail to load are left out. Also hands out the stand-in
/// models shown while a model loads, and the shader table the models' materials are switched to.
/// </summary>
public static class avatargen
{
	private const string BodyPathFormat = "avatar/base/Prefab/Body{0}";
	private const string PartPathFormat = "avatar/parts/{0}";
	private const string EquipPathFormat = "avatar/equip/{0}";
	/// <summary>Stand-in model of a sex (-1: of no particular sex), kept in Resources.</summary>
	private const string TempAvatarPathFormat = "avatar/base/Prefab/TempAvatar{0}";
	/// <summary>Reduced-detail stand-in model, kept in Resources.</summary>
	private const string LodAvatarPath = "avatar/base/Prefab/Avatar_lod";

	public static readonly AvatarShaders shaders = new AvatarShaders();

	private static int generated;

	/// <summary>Models built since the count was last reset (the game unloads unused assets after many).</summary>
	public static int countGenerated
	{
		get { return generated; }
	}

	public static void ResetGeneratedCount()
	{
		generated = 0;
	}

	/// <summary>A new stand-in model for a character of the sex; null when none is available.</summary>
	public static GameObject GetTempAvatarModel(int sexNo)
	{
		return InstantiateResource(string.Format(TempAvatarPathFormat, sexNo));
	}

	/// <summary>A new reduced-detail model; null when none is available.</summary>
	public static GameObject InstantiateLOD()
	{
		return InstantiateResource(LodAvatarPath);
	}

	/// <summary>
	/// Starts building the model of ava; dst receives the model (null when the body cannot be
	/// loaded) and ava. The model is placed where parent is. A high quality model gets its own
	/// copies of the materials, coloured with the avatar's skin and hair colours; otherwise the
	/// parts keep the bundles' shared materials. Yield on the result to wait for the model.
	/// </summary>
	public static Coroutine AvatarGenerateStart(Action<GameObject, AvatarDisplay> dst, AvatarDisplay ava, GameObject parent, bool highQuality, AssetBundleManager.LOAD_PRIORITY loadPriority)
	{
		return AssetBundleManager.inst.StartCoroutine(GenerateTask(dst, ava, parent, highQuality, loadPriority));
	}

	private static IEnumerator GenerateTask(Action<GameObject, AvatarDisplay> dst, AvatarDisplay ava, GameObject parent, bool highQuality, AssetBundleManager.LOAD_PRIORITY loadPriority)
	{
		GameObject model = null;
		if (ava != null)
		{
			UnityEngine.Object body = null;
			yield return AssetBundleManager.LoadResourceStart((name, obj) => body = obj, string.Format(BodyPathFormat, ava.sex_no), AssetBundleManager.UnloadTiming.SceneLoad, loadPriority);
			if (body != null)
			{
				model = UnityEngine.Object.Instantiate(body) as GameObject;
			}
		}
		if (model != null)
		{
			if (parent != null)
			{
				model.transform.position = parent.transform.position;
				model.transform.rotation = parent.transform.rotation;
			}
			List<KeyValuePair<string, Color?>> parts = new List<KeyValuePair<string, Color?>>();
			AddPart(parts, PartPathFormat, AvatarDisplay.PartIdToName(ava.face_id), ava.body_color);
			AddPart(parts, PartPathFormat, AvatarDisplay.PartIdToName(ava.hair_id), ava.hair_color);
			AddPart(parts, EquipPathFormat, ava.head_id, null);
			AddPart(parts, EquipPathFormat, ava.tops_id, null);
			AddPart(parts, EquipPathFormat, ava.bottoms_id, null);
			foreach (KeyValuePair<string, Color?> part in parts)
			{
				UnityEngine.Object prefab = null;
				yield return AssetBundleManager.LoadResourceStart((name, obj) => prefab = obj, part.Key, AssetBundleManager.UnloadTiming.SceneLoad, loadPriority);
				GameObject piece = (prefab != null) ? UnityEngine.Object.Instantiate(prefab) as GameObject : null;
				if (piece == null)
				{
					continue;
				}
				piece.transform.SetParent(model.transform, false);
				if (highQuality)
				{
					Colour(piece, part.Value);
				}
			}
			if (highQuality)
			{
				Colour(model, ava.body_color);
			}
			generated++;
		}
		if (dst != null)
		{
			dst(model, ava);
		}
	}

	private static void AddPart(List<KeyValuePair<string, Color?>> parts, string format, object name, Color? color)
	{
		string text = (name != null) ? name.ToString() : string.Empty;
		if (text.Length == 0 || text == "0")
		{
			return;
		}
		parts.Add(new KeyValuePair<string, Color?>(string.Format(format, text), color));
	}

	/// <summary>Gives the renderers directly on obj their own materials, tinted with color when given.</summary>
	private static void Colour(GameObject obj, Color? color)
	{
		foreach (Renderer renderer in obj.GetComponents<Renderer>())
		{
			Material[] materials = renderer.materials;
			foreach (Material material in materials)
			{
				if (material == null)
				{
					continue;
				}
				material.shader = shaders.GetShaderFromDic(material.shader.name);
				if (color.HasValue)
				{
					material.color = color.Value;
				}
			}
		}
	}

	private static GameObject InstantiateResource(string path)
	{
		UnityEngine.Object prefab = Resources.Load(path);
		return (prefab != null) ? UnityEngine.Object.Instantiate(prefab) as GameObject : null;
	}
}
