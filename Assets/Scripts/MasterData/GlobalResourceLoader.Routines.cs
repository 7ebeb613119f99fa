using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

/// <summary>
/// The coroutine bodies of GlobalResourceLoader's iterators (LoadSystemData, LoadSysmotionTask,
/// LoadSysmotions, LoadMultilingualData).
/// </summary>
public partial class GlobalResourceLoader
{
	/// <summary>Where ZipEndUnpacker leaves the entries of the downloaded zips.</summary>
	public static string UnpackedDataPath
	{
		get { return Path.Combine(Application.temporaryCachePath, "_assets/res_raw"); }
	}

	/// <summary>
	/// A system data file by name: from the zip or bundle given, else from the unpacked download,
	/// else from the player's Resources/Data. Null when none holds it.
	/// </summary>
	internal static byte[] LoadSystemBin(ZipFile zip, AssetBundle bundle, string name)
	{
		byte[] bin = BundleResourceLoadBin(zip, bundle, name);
		if (bin != null)
		{
			return bin;
		}
		string unpacked = Path.Combine(UnpackedDataPath, name);
		if (File.Exists(unpacked))
		{
			return File.ReadAllBytes(unpacked);
		}
		TextAsset asset = Resources.Load("Data/" + name) as TextAsset;
		return asset != null ? asset.bytes : null;
	}

	/// <summary>
	/// The tables the player carries in Resources/Data, in the order their loaders need (the
	/// system data first: main tower transport reads fieldData, the skill tree skillItemData, the
	/// monster drops monsters). The job and character-creation files come through
	/// global_resources.this_ (AssetBundleManager) and are read only when it is set.
	/// </summary>
	private static readonly Action<GlobalResources, Action<float>>[] ResourceTableLoaders =
	{
		LoadConstData,
		LoadEffectResource,
		LoadNPCResource,
		LoadWeaponCategoryData,
		LoadFieldPortalData,
		LoadWordNGChatData,
		LoadWordOKData,
		LoadMainTowerTransportData,
		LoadTipsData,
		LoadVoiceData,
		LoadHelpBookData,
		LoadAchievementData,
		LoadSkillTreeNodeList,
		LoadEmotionData,
		LoadWeaponTypeData,
		LoadFixedCameraSettingsData,
		LoadVoiceSettingsData,
		LoadFieldSpecialInfo,
		LoadAISkillSetData,
		LoadNpcTextData,
		LoadBuffExData,
		LoadItemAvatarSetsData,
		LoadLoginBonussData,
		LoadSiegeTimeTableData,
		LoadSheatheSettingsData,
		LoadTechnicalBattleRewardData,
		LoadAddSpecialTextToName,
		LoadMonsterDropData,
		LoadWvWTimeTableData,
		LoadPvRuleData,
		LoadSiegeFortsData,
		LoadStatusUpDefsData,
		LoadMonsterRaceData,
		LoadItemTypeEnhanceData,
		LoadGuildRoomFacilityData,
		LoadGuildRoomFarmLevelUpData,
		LoadGuildRoomRentalSectionData,
		LoadGuildRoomFacilityLevelUpData,
		LoadGuildRoomSeedItemData,
		LoadGuildRoomSeedLotteryData,
		LoadFurnitureData,
		LoadPickupEventData,
		LoadPresetPvPData,
		LoadFurniturePlacementData,
		LoadPreviewSettingData,
		LoadGuildRoomHouseCategoryData,
		LoadGuildRoomHouseLevelUpData,
		LoadGuildRoomHouseRecipeData,
		LoadGuildRoomHouseSlotData,
		LoadSwitchActionData,
		LoadEmotionEffectData,
		LoadTutorialMovieData,
		LoadDefaultShortcutData,
		LoadAppTutorialMovieData,
		LoadFixedShortcutSettingsData,
		LoadFieldStatusData
	};

	public static void LoadResourceTables(GlobalResources global_resources, Action<float> dst)
	{
		int done = 0;
		foreach (var load in ResourceTableLoaders)
		{
			load(global_resources, p => { });
			done++;
			if (dst != null)
			{
				dst(done / (float)ResourceTableLoaders.Length);
			}
		}
		if (global_resources.this_ != null)
		{
			LoadJobData(global_resources, dst);
			LoadCharacterCreateSelectionData(global_resources, dst);
		}
	}

	/// <summary>Runs an iterator body as the state of a hand-made enumerator.</summary>
	private abstract class BodyEnumerator : IEnumerator<object>, IDisposable, IEnumerator
	{
		private IEnumerator body;
		private object bodyCurrent;

		protected abstract IEnumerator Body();

		public object Current
		{
			get { return bodyCurrent; }
		}

		public bool MoveNext()
		{
			if (body == null)
			{
				body = Body();
			}
			bool more = body.MoveNext();
			bodyCurrent = more ? body.Current : null;
			return more;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}

		public void Dispose()
		{
			var disposable = body as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
	}

	/// <summary>
	/// LoadSystemData: the server mapping list, the character colour and parts lists (and the
	/// creation screen's choices from them), then every table of GlobalResources still empty, each
	/// from its file "glo_" + table class name. Progress goes to dst after each file.
	/// </summary>
	private sealed partial class gjd
	{
		private IEnumerator body;

		public object Current
		{
			get { return current; }
		}

		public bool MoveNext()
		{
			if (body == null)
			{
				body = Body();
			}
			finished = !body.MoveNext();
			current = finished ? null : body.Current;
			return !finished;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}

		public void Dispose()
		{
		}

		private IEnumerator Body()
		{
			globalResources = GlobalResources.GLOBAL_RESOURCES;
			startTime = DateTime.Now;
			var tables = new List<FieldInfo>();
			foreach (FieldInfo field in typeof(GlobalResources).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (typeof(IMasterTable).IsAssignableFrom(field.FieldType) && field.GetValue(globalResources) == null)
				{
					tables.Add(field);
				}
			}
			progressStep = 1f / (tables.Count + 2);
			progressRate = 0f;

			systemBin = LoadSystemBin(zip, datBundle, "glo_ServerMapping");
			if (systemBin != null)
			{
				globalResources.serverMappingInfoList = CreateServerMappingList(systemBin);
			}
			LoadCharaList(ref globalResources.charaHairColorList, "glo_CharaHairColor");
			LoadCharaList(ref globalResources.charaSkinColorList, "glo_CharaSkinColor");
			LoadCharaPartsList(ref globalResources.charaFaceTypeList, "glo_CharaFaceType");
			LoadCharaPartsList(ref globalResources.charaHairTypeList, "glo_CharaHairType");
			// The character creation screen offers the looks of these lists.
			if (globalResources.charCreateSelDat == null)
			{
				globalResources.charCreateSelDat = CharacterCreateSelectionData.CreateOnAsyncOption(5000);
			}
			globalResources.charCreateSelDat.SetLooks(globalResources.charaFaceTypeList, globalResources.charaHairTypeList,
				globalResources.charaHairColorList, globalResources.charaSkinColorList);
			Step();
			yield return null;

			foreach (FieldInfo field in tables)
			{
				dataBin = LoadSystemBin(zip, datBundle, "glo_" + field.FieldType.Name);
				if (dataBin != null)
				{
					var table = (IMasterTable)Activator.CreateInstance(field.FieldType);
					if (table.create(dataBin, dataBin.Length))
					{
						field.SetValue(globalResources, table);
					}
				}
				Step();
				yield return null;
			}
			dataBin = null;
			systemBin = null;
			if (dst != null)
			{
				dst(1f);
			}
		}

		private void Step()
		{
			progressRate += progressStep;
			if (dst != null)
			{
				dst(Math.Min(progressRate, 1f));
			}
		}

		private void LoadCharaList(ref List<CharactorColorInfo> list, string name)
		{
			byte[] bin = LoadSystemBin(zip, datBundle, name);
			if (bin != null)
			{
				list = CreateColorList(bin, name);
			}
		}

		private void LoadCharaPartsList(ref List<CharactorPartsInfo> list, string name)
		{
			byte[] bin = LoadSystemBin(zip, datBundle, name);
			if (bin != null)
			{
				list = CreatePartsList(bin, name);
			}
		}
	}

	/// <summary>LoadSysmotionTask: one motion clip through BundleResourceLoadMotion.</summary>
	private sealed class gje : BodyEnumerator
	{
		internal string file_path;
		internal Action<AnimationClip> dst;

		protected override IEnumerator Body()
		{
			return BundleResourceLoadMotion(file_path, dst);
		}
	}

	/// <summary>
	/// LoadSysmotions: the clips of the given motion files one after another, reporting the share
	/// done to dst. A clip that fails to load is skipped; with useDlFailDialog its path is left in
	/// pathDownloadFailure for the caller's dialog.
	/// </summary>
	private sealed class gjg : BodyEnumerator
	{
		internal string[] motionTypes;
		internal bool useDlFailDialog;
		internal Action<float> dst;

		protected override IEnumerator Body()
		{
			int count = motionTypes != null ? motionTypes.Length : 0;
			for (int i = 0; i < count; i++)
			{
				bool loaded = false;
				yield return BundleResourceLoadMotion(motionTypes[i], clip => loaded = true);
				if (!loaded && useDlFailDialog)
				{
					pathDownloadFailure = motionTypes[i];
				}
				if (dst != null)
				{
					dst((i + 1) / (float)count);
				}
			}
			if (count == 0 && dst != null)
			{
				dst(1f);
			}
		}
	}

	/// <summary>LoadMultilingualData: the language's string table and wording (BundleResourceLoadWording).</summary>
	private sealed class gjj : BodyEnumerator
	{
		internal ZipFile zip;
		internal AssetBundle datBundle;
		internal MonoBehaviour parent;
		internal Action<float> dst;

		protected override IEnumerator Body()
		{
			yield return parent.StartCoroutine(BundleResourceLoadWording(zip, datBundle, parent, dst));
		}
	}
}
