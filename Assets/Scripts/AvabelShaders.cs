/*
 * Loads the game's shaders into name-keyed lookup tables and hands them out by name, with a
 * default shader for names that are not found. LoadShader is a coroutine: it resets the tables,
 * loads most shaders eagerly from Resources and yields every few loads so the work spreads over
 * several frames. Each load step reports through progress(). At the end it caches shader property
 * IDs and registers on-demand loaders for the Standard, NPC skin and monster shaders. GetShader
 * runs such a loader before its lookup, and Reset runs the matching unloaders so the next request
 * loads those shaders again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AvabelShaders
{
	/// <summary>
	/// Static and readonly, so it can be read before any LoadShader run; its use lies outside this
	/// class.
	/// </summary>
	public static readonly Color defaultDamageEffectColor = Color.gray;

	/// <summary>
	/// Loaded only on demand, by the "Standard" entry in loadActionDictionary. It is null until a
	/// GetShader("Standard") call and again after Reset.
	/// </summary>
	public Shader standardShader { get; private set; }

	/// <summary>
	/// Filled on demand through Shader.Find by either of its two loader keys; Reset sets it back to
	/// null.
	/// </summary>
	public Shader hqNpcSkinShader { get; private set; }

	/// <summary>
	/// Filled on demand like hqNpcSkinShader, by the "ProxyHQMonster" and
	/// "Proxy/LightProbesColorHQMonster" loader keys.
	/// </summary>
	public Shader hqMonsterShader { get; private set; }

	/// <summary>
	/// Loaded first by LoadShader and returned by GetShaderFromDic for any name it cannot find.
	/// Several preview table keys also use this shader's name.
	/// </summary>
	public Shader proxyLightProbesColorShader { get; private set; }

	public Shader proxyLightProbesColorLowShader { get; private set; }

	public Shader proxyLightProbesGlowShader { get; private set; }

	public Shader proxyLightProbesColorBlinkShader { get; private set; }

	public Shader proxyLightProbesColorBlinkLowShader { get; private set; }

	public Shader proxyLightProbesColorSclShader { get; private set; }

	public Shader proxyLightProbesColorSclLowShader { get; private set; }

	public Shader proxyLightProbesColorFreqShader { get; private set; }

	public Shader proxyLightProbesColorFreqLowShader { get; private set; }

	public Shader proxyLightProbesColorRimShader { get; private set; }

	public Shader proxyLightProbesColorRimLowShader { get; private set; }

	public Shader proxyLightProbesColorEnvMapShader { get; private set; }

	public Shader proxyLightProbesColorEnvMapLowShader { get; private set; }

	public Shader proxyLightProbesColorCutoutShader { get; private set; }

	public Shader proxyLightProbesColorCutoutLowShader { get; private set; }

	public Shader proxyUnlitShader { get; private set; }

	public Shader proxyHQCharaOpaqueShader { get; private set; }

	public Shader proxyHQCharaFadeShader { get; private set; }

	public Shader proxyHQCharaTransparentShader { get; private set; }

	public Shader proxyHQCharaCutoutShader { get; private set; }

	public Shader proxyHQSurfaceOpaqueShader { get; private set; }

	public Shader proxyHQSurfaceFadeShader { get; private set; }

	public Shader proxyHQSurfaceTransparentShader { get; private set; }

	public Shader proxyHQSurfaceCutoutShader { get; private set; }

	/// <summary>
	/// Loaded from the same resource path as proxyLightProbesColorShader. It is the fallback for
	/// GetPreviewShaderFromDic and is null until LoadShader reaches its assignment.
	/// </summary>
	public Shader proxyPrevModelShader { get; private set; }

	public Shader proxyPrevModelGlowShader { get; private set; }

	public Shader proxyParticleAdd_3110 { get; private set; }

	public Shader proxyParticleAddColor_3110 { get; private set; }

	public Shader proxyParticleAddScroll_3110 { get; private set; }

	public Shader proxyParticleMultiply_3110 { get; private set; }

	public Shader proxyPrevModelLowShader { get; private set; }

	public Shader proxyPrevModelBlinkShader { get; private set; }

	public Shader proxyPrevModelBlinkLowShader { get; private set; }

	public Shader proxyPrevModelSclShader { get; private set; }

	public Shader proxyPrevModelSclLowShader { get; private set; }

	public Shader proxyPrevModelFreqShader { get; private set; }

	public Shader proxyPrevModelFreqLowShader { get; private set; }

	public Shader proxyPrevModelRimShader { get; private set; }

	public Shader proxyPrevModelRimLowShader { get; private set; }

	public Shader proxyPrevModelEnvMapShader { get; private set; }

	public Shader proxyPrevModelEnvMapLowShader { get; private set; }

	public Shader proxyPrevModelCutoutShader { get; private set; }

	public Shader proxyPrevModelCutoutLowShader { get; private set; }

	/// <summary>
	/// The Ghost variants are added only to the preview table, so GetShader never returns them; it
	/// returns the fallback instead.
	/// </summary>
	public Shader proxyPrevModelGhostShader { get; private set; }

	public Shader proxyPrevModelGhostLowShader { get; private set; }

	public Shader proxyPrevModelGhostAddShader { get; private set; }

	public Shader proxyPrevModelGhostAddLowShader { get; private set; }

	public Shader proxyPrevModelGhostSubShader { get; private set; }

	public Shader proxyPrevModelGhostSubLowShader { get; private set; }

	public Shader proxyPrevModelSkinShader { get; private set; }

	public Shader proxyPrevModelEquipShader { get; private set; }

	/// <summary>
	/// Main lookup table, keyed by each shader's own name; the NPC skin and monster shaders are
	/// also stored under their request names. GetShaderFromDic falls back to
	/// proxyLightProbesColorShader when a name is not found here.
	/// </summary>
	private CompactDictionary<string, Shader> shaderDictionary { get; set; }

	/// <summary>
	/// Maps a requested name to a loader that fills the matching shader field and its table entries
	/// the first time that name is asked for. Several keys can share one loader.
	/// </summary>
	private CompactDictionary<string, Action> loadActionDictionary { get; set; }

	/// <summary>
	/// Unloaders that undo the on-demand loads. Reset runs them in the order they were added.
	/// </summary>
	private List<Action> unloadActionList { get; set; }

	/// <summary>
	/// Lookup table used only by GetPrevModelShader. It holds the HQ, unlit, particle and Ghost
	/// shaders under their own names, and the preview copies of the light-probe shaders under the
	/// names of their non-preview counterparts.
	/// </summary>
	private CompactDictionary<string, Shader> previewShaderDictionary { get; set; }

	/// <summary>
	/// Static property IDs, set once LoadShader reaches its final step. Before that they hold 0.
	/// </summary>
	public static int mainColorId { get; private set; }

	public static int tintColorId { get; private set; }

	public static int damageEffectColorId { get; private set; }

	public static int lightDirectionId { get; private set; }

	/// <summary>
	/// Run as a coroutine, for example through StartCoroutine, for the yields to spread the work
	/// over frames. Run as a plain call, it does nothing. Shaders and tables filled before a yield
	/// are usable at once, but the on-demand loaders and property IDs exist only after the last
	/// step.
	/// </summary>
	public IEnumerator LoadShader()
	{
		// Clearing rather than discarding keeps a table object that other code may already hold,
		// and lets LoadShader run again without duplicate keys from an earlier run.
		if (shaderDictionary != null)
		{
			shaderDictionary.Clear();
		}
		else
		{
			shaderDictionary = new CompactDictionary<string, Shader>();
		}
		if (previewShaderDictionary != null)
		{
			previewShaderDictionary.Clear();
		}
		else
		{
			previewShaderDictionary = new CompactDictionary<string, Shader>();
		}
		// These are created before the first yield, so GetShader called mid-load finds an empty
		// loader table rather than null. Until the end, on-demand names fall back to the default.
		if (loadActionDictionary == null)
		{
			loadActionDictionary = new CompactDictionary<string, Action>();
		}
		else
		{
			loadActionDictionary.Clear();
		}
		if (unloadActionList == null)
		{
			unloadActionList = new List<Action>();
		}
		else
		{
			unloadActionList.Clear();
		}
		// This load must come first, because it supplies the fallback for GetShaderFromDic. The
		// preview section further down also reads its name as a key.
		proxyLightProbesColorShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColor");
		shaderDictionary.Add(proxyLightProbesColorShader.name, proxyLightProbesColorShader);
		progress();
		proxyLightProbesColorLowShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorLow");
		shaderDictionary.Add(proxyLightProbesColorLowShader.name, proxyLightProbesColorLowShader);
		progress();
		proxyLightProbesGlowShader = Resources.Load<Shader>("Shaders/ProxyLightProbesGlow");
		shaderDictionary.Add(proxyLightProbesGlowShader.name, proxyLightProbesGlowShader);
		progress();
		proxyLightProbesColorBlinkShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorBlink");
		shaderDictionary.Add(proxyLightProbesColorBlinkShader.name, proxyLightProbesColorBlinkShader);
		progress();
		// Hands control back for a frame. Loads between yields happen in the same frame, and
		// progress() is called after each one.
		yield return null;
		proxyLightProbesColorBlinkLowShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorBlinkLow");
		shaderDictionary.Add(proxyLightProbesColorBlinkLowShader.name, proxyLightProbesColorBlinkLowShader);
		progress();
		proxyLightProbesColorSclShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorScl");
		shaderDictionary.Add(proxyLightProbesColorSclShader.name, proxyLightProbesColorSclShader);
		progress();
		proxyLightProbesColorSclLowShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorSclLow");
		shaderDictionary.Add(proxyLightProbesColorSclLowShader.name, proxyLightProbesColorSclLowShader);
		progress();
		proxyLightProbesColorFreqShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorFreq");
		shaderDictionary.Add(proxyLightProbesColorFreqShader.name, proxyLightProbesColorFreqShader);
		progress();
		yield return null;
		proxyLightProbesColorFreqLowShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorFreqLow");
		shaderDictionary.Add(proxyLightProbesColorFreqLowShader.name, proxyLightProbesColorFreqLowShader);
		progress();
		proxyLightProbesColorRimShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorRim");
		shaderDictionary.Add(proxyLightProbesColorRimShader.name, proxyLightProbesColorRimShader);
		progress();
		proxyLightProbesColorRimLowShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorRimLow");
		shaderDictionary.Add(proxyLightProbesColorRimLowShader.name, proxyLightProbesColorRimLowShader);
		progress();
		proxyLightProbesColorEnvMapShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorEnvMap");
		shaderDictionary.Add(proxyLightProbesColorEnvMapShader.name, proxyLightProbesColorEnvMapShader);
		progress();
		yield return null;
		proxyLightProbesColorEnvMapLowShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorEnvMapLow");
		shaderDictionary.Add(proxyLightProbesColorEnvMapLowShader.name, proxyLightProbesColorEnvMapLowShader);
		progress();
		proxyLightProbesColorCutoutShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorCutout");
		shaderDictionary.Add(proxyLightProbesColorCutoutShader.name, proxyLightProbesColorCutoutShader);
		progress();
		proxyLightProbesColorCutoutLowShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorCutoutLow");
		shaderDictionary.Add(proxyLightProbesColorCutoutLowShader.name, proxyLightProbesColorCutoutLowShader);
		progress();
		proxyUnlitShader = Resources.Load<Shader>("Shaders/ProxyUnlit");
		shaderDictionary.Add(proxyUnlitShader.name, proxyUnlitShader);
		// From here the HQ, unlit and particle shaders go into both tables under the same name, so
		// either getter finds them directly.
		previewShaderDictionary.Add(proxyUnlitShader.name, proxyUnlitShader);
		progress();
		yield return null;
		proxyHQCharaOpaqueShader = Resources.Load<Shader>("Shaders/ProxyHQCharaOpaque");
		shaderDictionary.Add(proxyHQCharaOpaqueShader.name, proxyHQCharaOpaqueShader);
		previewShaderDictionary.Add(proxyHQCharaOpaqueShader.name, proxyHQCharaOpaqueShader);
		progress();
		proxyHQCharaFadeShader = Resources.Load<Shader>("Shaders/ProxyHQCharaFade");
		shaderDictionary.Add(proxyHQCharaFadeShader.name, proxyHQCharaFadeShader);
		previewShaderDictionary.Add(proxyHQCharaFadeShader.name, proxyHQCharaFadeShader);
		progress();
		proxyHQCharaCutoutShader = Resources.Load<Shader>("Shaders/ProxyHQCharaCutout");
		shaderDictionary.Add(proxyHQCharaCutoutShader.name, proxyHQCharaCutoutShader);
		previewShaderDictionary.Add(proxyHQCharaCutoutShader.name, proxyHQCharaCutoutShader);
		progress();
		proxyHQCharaTransparentShader = Resources.Load<Shader>("Shaders/ProxyHQCharaTransparent");
		shaderDictionary.Add(proxyHQCharaTransparentShader.name, proxyHQCharaTransparentShader);
		previewShaderDictionary.Add(proxyHQCharaTransparentShader.name, proxyHQCharaTransparentShader);
		progress();
		proxyHQSurfaceOpaqueShader = Resources.Load<Shader>("Shaders/ProxyHQSurfaceOpaque");
		shaderDictionary.Add(proxyHQSurfaceOpaqueShader.name, proxyHQSurfaceOpaqueShader);
		previewShaderDictionary.Add(proxyHQSurfaceOpaqueShader.name, proxyHQSurfaceOpaqueShader);
		progress();
		proxyHQSurfaceFadeShader = Resources.Load<Shader>("Shaders/ProxyHQSurfaceFade");
		shaderDictionary.Add(proxyHQSurfaceFadeShader.name, proxyHQSurfaceFadeShader);
		previewShaderDictionary.Add(proxyHQSurfaceFadeShader.name, proxyHQSurfaceFadeShader);
		progress();
		proxyHQSurfaceCutoutShader = Resources.Load<Shader>("Shaders/ProxyHQSurfaceCutout");
		shaderDictionary.Add(proxyHQSurfaceCutoutShader.name, proxyHQSurfaceCutoutShader);
		previewShaderDictionary.Add(proxyHQSurfaceCutoutShader.name, proxyHQSurfaceCutoutShader);
		progress();
		proxyHQSurfaceTransparentShader = Resources.Load<Shader>("Shaders/ProxyHQSurfaceTransparent");
		shaderDictionary.Add(proxyHQSurfaceTransparentShader.name, proxyHQSurfaceTransparentShader);
		previewShaderDictionary.Add(proxyHQSurfaceTransparentShader.name, proxyHQSurfaceTransparentShader);
		progress();
		yield return null;
		// Each preview shader is loaded from the same path as its light-probe counterpart and
		// keyed by that counterpart's name. For example,
		// GetPrevModelShader(proxyLightProbesColorRimShader.name) returns proxyPrevModelRimShader.
		// This needs the counterparts loaded above to be non-null.
		proxyPrevModelShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColor");
		previewShaderDictionary.Add(proxyLightProbesColorShader.name, proxyPrevModelShader);
		progress();
		proxyPrevModelLowShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorLow");
		previewShaderDictionary.Add(proxyLightProbesColorLowShader.name, proxyPrevModelLowShader);
		progress();
		proxyPrevModelGlowShader = Resources.Load<Shader>("Shaders/ProxyLightProbesGlow");
		previewShaderDictionary.Add(proxyLightProbesGlowShader.name, proxyPrevModelGlowShader);
		progress();
		proxyPrevModelBlinkShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorBlink");
		previewShaderDictionary.Add(proxyLightProbesColorBlinkShader.name, proxyPrevModelBlinkShader);
		progress();
		proxyParticleAdd_3110 = Resources.Load<Shader>("Shaders/ProxyParticleAdd_3110");
		shaderDictionary.Add(proxyParticleAdd_3110.name, proxyParticleAdd_3110);
		previewShaderDictionary.Add(proxyParticleAdd_3110.name, proxyParticleAdd_3110);
		progress();
		proxyParticleAddColor_3110 = Resources.Load<Shader>("Shaders/ProxyParticleAddColor_3110");
		shaderDictionary.Add(proxyParticleAddColor_3110.name, proxyParticleAddColor_3110);
		previewShaderDictionary.Add(proxyParticleAddColor_3110.name, proxyParticleAddColor_3110);
		progress();
		yield return null;
		proxyParticleAddScroll_3110 = Resources.Load<Shader>("Shaders/ProxyParticleAddScroll_3110");
		shaderDictionary.Add(proxyParticleAddScroll_3110.name, proxyParticleAddScroll_3110);
		previewShaderDictionary.Add(proxyParticleAddScroll_3110.name, proxyParticleAddScroll_3110);
		progress();
		proxyParticleMultiply_3110 = Resources.Load<Shader>("Shaders/ProxyParticleMultiply_3110");
		shaderDictionary.Add(proxyParticleMultiply_3110.name, proxyParticleMultiply_3110);
		previewShaderDictionary.Add(proxyParticleMultiply_3110.name, proxyParticleMultiply_3110);
		progress();
		yield return null;
		proxyPrevModelBlinkLowShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorBlinkLow");
		previewShaderDictionary.Add(proxyLightProbesColorBlinkLowShader.name, proxyPrevModelBlinkLowShader);
		progress();
		proxyPrevModelSclShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorScl");
		previewShaderDictionary.Add(proxyLightProbesColorSclShader.name, proxyPrevModelSclShader);
		progress();
		proxyPrevModelSclLowShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorSclLow");
		previewShaderDictionary.Add(proxyLightProbesColorSclLowShader.name, proxyPrevModelSclLowShader);
		progress();
		proxyPrevModelFreqShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorFreq");
		previewShaderDictionary.Add(proxyLightProbesColorFreqShader.name, proxyPrevModelFreqShader);
		progress();
		yield return null;
		proxyPrevModelFreqLowShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorFreqLow");
		previewShaderDictionary.Add(proxyLightProbesColorFreqLowShader.name, proxyPrevModelFreqLowShader);
		progress();
		proxyPrevModelRimShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorRim");
		previewShaderDictionary.Add(proxyLightProbesColorRimShader.name, proxyPrevModelRimShader);
		progress();
		proxyPrevModelRimLowShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorRimLow");
		previewShaderDictionary.Add(proxyLightProbesColorRimLowShader.name, proxyPrevModelRimLowShader);
		progress();
		proxyPrevModelEnvMapShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorEnvMap");
		previewShaderDictionary.Add(proxyLightProbesColorEnvMapShader.name, proxyPrevModelEnvMapShader);
		progress();
		yield return null;
		proxyPrevModelEnvMapLowShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorEnvMapLow");
		previewShaderDictionary.Add(proxyLightProbesColorEnvMapLowShader.name, proxyPrevModelEnvMapLowShader);
		progress();
		proxyPrevModelCutoutShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorCutout");
		previewShaderDictionary.Add(proxyLightProbesColorCutoutShader.name, proxyPrevModelCutoutShader);
		progress();
		proxyPrevModelCutoutLowShader = Resources.Load<Shader>("Shaders/ProxyLightProbesColorCutoutLow");
		previewShaderDictionary.Add(proxyLightProbesColorCutoutLowShader.name, proxyPrevModelCutoutLowShader);
		progress();
		// The Ghost shaders are keyed by their own names and exist only in the preview table.
		proxyPrevModelGhostShader = Resources.Load<Shader>("Shaders/ProxyPrevModelGhost");
		previewShaderDictionary.Add(proxyPrevModelGhostShader.name, proxyPrevModelGhostShader);
		progress();
		yield return null;
		proxyPrevModelGhostLowShader = Resources.Load<Shader>("Shaders/ProxyPrevModelGhostLow");
		previewShaderDictionary.Add(proxyPrevModelGhostLowShader.name, proxyPrevModelGhostLowShader);
		progress();
		proxyPrevModelGhostAddShader = Resources.Load<Shader>("Shaders/ProxyPrevModelGhostAdd");
		previewShaderDictionary.Add(proxyPrevModelGhostAddShader.name, proxyPrevModelGhostAddShader);
		progress();
		proxyPrevModelGhostAddLowShader = Resources.Load<Shader>("Shaders/ProxyPrevModelGhostAddLow");
		previewShaderDictionary.Add(proxyPrevModelGhostAddLowShader.name, proxyPrevModelGhostAddLowShader);
		progress();
		proxyPrevModelGhostSubShader = Resources.Load<Shader>("Shaders/ProxyPrevModelGhostSub");
		previewShaderDictionary.Add(proxyPrevModelGhostSubShader.name, proxyPrevModelGhostSubShader);
		progress();
		yield return null;
		proxyPrevModelGhostSubLowShader = Resources.Load<Shader>("Shaders/ProxyPrevModelGhostSubLow");
		previewShaderDictionary.Add(proxyPrevModelGhostSubLowShader.name, proxyPrevModelGhostSubLowShader);
		// Caches the integer IDs so material property calls elsewhere can skip the string lookup.
		// They are assigned after all eager loads, just before the loader registration.
		mainColorId = Shader.PropertyToID("_MainColor");
		tintColorId = Shader.PropertyToID("_TintColor");
		damageEffectColorId = Shader.PropertyToID("_DamageEffectColor");
		lightDirectionId = Shader.PropertyToID("_LightDirection");
		// Registers, but does not run, the Standard loader. It is keyed by "Standard", but the
		// table entry uses the loaded shader's own name.
		loadActionDictionary.Add("Standard", delegate
		{
			// The null guard makes repeat requests no-ops, so a second GetShader("Standard") adds
			// no duplicate key. UnityEngine.Object's equality also treats a destroyed shader as
			// null, so that case loads again.
			if (!(standardShader != null))
			{
				standardShader = Resources.Load<Shader>("Shaders/Standard");
				shaderDictionary.Add(standardShader.name, standardShader);
			}
		});
		// Undoes the Standard load: it drops the table entry, releases the asset and clears the
		// field. A later request then goes through the loader again.
		unloadActionList.Add(delegate
		{
			if (!(standardShader == null))
			{
				shaderDictionary.Remove(standardShader.name);
				Resources.UnloadAsset(standardShader);
				standardShader = null;
			}
		});
		// The NPC skin shader is found by its shader path, not loaded from Resources. It is stored
		// under its own name and under "ProxyHQNpcSkin", so a request by either matches the table.
		Action loadNpcSkin = delegate
		{
			if (!(hqNpcSkinShader != null))
			{
				hqNpcSkinShader = Shader.Find("Proxy/LightProbesColorHQNPCSkin");
				shaderDictionary.Add(hqNpcSkinShader.name, hqNpcSkinShader);
				shaderDictionary.Add("ProxyHQNpcSkin", hqNpcSkinShader);
			}
		};
		// The same loader is registered under the alias here and under the shader path below.
		// Either request triggers one load, and the null guard stops a second load.
		loadActionDictionary.Add("ProxyHQNpcSkin", loadNpcSkin);
		unloadActionList.Add(delegate
		{
			if (!(hqNpcSkinShader == null))
			{
				shaderDictionary.Remove(hqNpcSkinShader.name);
				shaderDictionary.Remove("ProxyHQNpcSkin");
				// After this, a later request runs loadNpcSkin again and calls Shader.Find afresh.
				Resources.UnloadAsset(hqNpcSkinShader);
				hqNpcSkinShader = null;
			}
		});
		loadActionDictionary.Add("Proxy/LightProbesColorHQNPCSkin", loadNpcSkin);
		progress();
		// Mirrors the NPC skin setup: Shader.Find by path, two table keys, and two loader keys
		// sharing one delegate.
		Action loadMonster = delegate
		{
			if (!(hqMonsterShader != null))
			{
				hqMonsterShader = Shader.Find("Proxy/LightProbesColorHQMonster");
				shaderDictionary.Add(hqMonsterShader.name, hqMonsterShader);
				shaderDictionary.Add("ProxyHQMonster", hqMonsterShader);
			}
		};
		loadActionDictionary.Add("ProxyHQMonster", loadMonster);
		unloadActionList.Add(delegate
		{
			if (!(hqMonsterShader == null))
			{
				shaderDictionary.Remove(hqMonsterShader.name);
				shaderDictionary.Remove("ProxyHQMonster");
				Resources.UnloadAsset(hqMonsterShader);
				hqMonsterShader = null;
			}
		});
		loadActionDictionary.Add("Proxy/LightProbesColorHQMonster", loadMonster);
	}

	/// <summary>
	/// Returns the shader for a name, loading it on demand if needed; see GetShaderFromDic. This
	/// depends on LoadShader having started, because the tables are created there.
	/// </summary>
	public Shader GetShader(string name)
	{
		return GetShaderFromDic(name);
	}

	/// <summary>
	/// Preview counterpart of GetShader. It never triggers on-demand loads.
	/// </summary>
	public Shader GetPrevModelShader(string name)
	{
		return GetPreviewShaderFromDic(name);
	}

	/// <summary>
	/// Runs any registered loader for the name first, then looks the name up. Example: the first
	/// GetShader("ProxyHQMonster") runs loadMonster, which adds the shader under its own name and
	/// "ProxyHQMonster", so the lookup succeeds; later calls skip the load. An unknown name such as
	/// "Foo" runs no loader and returns proxyLightProbesColorShader.
	/// </summary>
	public Shader GetShaderFromDic(string name)
	{
		Shader value = null;
		if (loadActionDictionary.TryGetValue(name, out var loadAction))
		{
			loadAction();
		}
		// The lookup is exact: a name differing only in case gets no entry and falls back to the
		// default.
		if (!shaderDictionary.TryGetValue(name, out value))
		{
			value = proxyLightProbesColorShader;
		}
		return value;
	}

	/// <summary>
	/// A plain lookup with no loaders. Unknown names return proxyPrevModelShader, which is null if
	/// LoadShader has not yet reached that load.
	/// </summary>
	public Shader GetPreviewShaderFromDic(string name)
	{
		if (!previewShaderDictionary.TryGetValue(name, out var value))
		{
			value = proxyPrevModelShader;
		}
		return value;
	}

	/// <summary>
	/// Reports one unit of load progress: it notifies the init task if one exists and always bumps
	/// a global counter. It is static, so it touches no instance state.
	/// </summary>
	private static void progress()
	{
		InitGameSystem initGameSystemTask = CommonApi.GetInitGameSystemTask();
		if (initGameSystemTask != null)
		{
			initGameSystemTask.updateProgress();
		}
		// The counter is incremented even when no init task exists, so it tracks steps whether or
		// not anyone is listening.
		GameSystemBase.currentShaderProgress++;
	}

	/// <summary>
	/// Releases only the on-demand shaders; the eagerly loaded ones and the loader registrations
	/// stay, so later requests load them again. LoadShader must have run first, or unloadActionList
	/// is still null.
	/// </summary>
	public void Reset()
	{
		for (int i = 0; i < unloadActionList.Count; i++)
		{
			unloadActionList[i]();
		}
	}
}
