/*
 * Builds and attaches character models for field players. Several SetAvatarTask overloads turn
 * packet data, item numbers, PlayerInfo or an AvatarDisplay into one central coroutine. That
 * coroutine asks avatargen for a model and waits on it, then writes weapon categories onto the
 * player and calls SetAvatar. The monster and job-default variants follow the same wait-then-check
 * pattern and discard the result if the player was destroyed or deactivated during loading. Static
 * helpers parent weapons, accessories and effect parts onto a bone array, swap material shaders
 * through avatargen's shader dictionary, and free meshes and marked materials when a model is
 * unloaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public partial class AvatarUtil : AvatarUtilBase
{
	private const string rotateEffectName = "efc_180";
	private const string rotateEffectName_Y = "efc_180_y";
	private const string rotateEffectName_Z = "efc_180_z";

	/// <summary>
	/// Name suffix that DestroyInstancedMaterials uses to pick which materials it destroys;
	/// materials without it are left alone.
	/// </summary>
	private static readonly string instanceMatFooter = "INSTANCE_MAT_FOOTER";

	/// <summary>
	/// This overload has no yield, so the lookups below run as soon as it is called and only the
	/// returned enumerator is deferred.
	/// </summary>
	public static IEnumerator SetAvatarTask(FieldPlayerController targetPlayer, EquipListResponsePacket eqInfo, InventoryListResponsePacket.Bag[] Bag)
	{
		// Each visible slot prefers the avatar item and falls back to a real equipment slot. For
		// example, avatarItemList[0]=0 and inEquipItemList[2]=555 resolves head from UID 555.
		long itemUID = (eqInfo.avatarItemList[0] != 0L) ? eqInfo.avatarItemList[0] : eqInfo.inEquipItemList[2];
		int equipHead = GetItemNo(itemUID, Bag);
		itemUID = (eqInfo.avatarItemList[1] != 0L) ? eqInfo.avatarItemList[1] : eqInfo.inEquipItemList[3];
		int equipTops = GetItemNo(itemUID, Bag);
		itemUID = (eqInfo.avatarItemList[2] != 0L) ? eqInfo.avatarItemList[2] : eqInfo.inEquipItemList[4];
		int equipBottoms = GetItemNo(itemUID, Bag);
		itemUID = (eqInfo.avatarItemList[3] != 0L) ? eqInfo.avatarItemList[3] : eqInfo.inEquipItemList[0];
		int equipWeaponR = GetItemNo(itemUID, Bag);
		itemUID = (eqInfo.avatarItemList[4] != 0L) ? eqInfo.avatarItemList[4] : eqInfo.inEquipItemList[1];
		int equipWeaponL = GetItemNo(itemUID, Bag);
		// The four accessory slots have no equipment fallback, so an empty avatar slot yields item
		// number 0.
		int equipAcce = GetItemNo(eqInfo.avatarItemList[5], Bag);
		int equipAcce2 = GetItemNo(eqInfo.avatarItemList[6], Bag);
		int equipAcce3 = GetItemNo(eqInfo.avatarItemList[7], Bag);
		int equipAcce4 = GetItemNo(eqInfo.avatarItemList[8], Bag);
		// The right and left ids always come from the real equipment slots 0 and 1, even when the
		// visible weapons above are avatar overrides. They decide weapon category and dual type.
		int equipRightId = GetItemNo(eqInfo.inEquipItemList[0], Bag);
		int equipLeftId = GetItemNo(eqInfo.inEquipItemList[1], Bag);
		return SetAvatarTask(targetPlayer, equipHead, equipTops, equipBottoms, equipWeaponR, equipWeaponL, equipAcce, equipAcce2, equipAcce3, equipAcce4, equipRightId, equipLeftId, targetPlayer.UsingGraphicsQuality);
	}

	/// <summary>
	/// Linear scan of the bag; the first entry whose unique number matches wins. A zero UID or a
	/// UID not in the bag both return 0.
	/// </summary>
	public static int GetItemNo(long itemUID, InventoryListResponsePacket.Bag[] bag)
	{
		if (itemUID == 0L)
		{
			return 0;
		}
		for (int i = 0; i < bag.Length; i++)
		{
			InventoryListResponsePacket.Bag bagItem = bag[i];
			if (bagItem.itemUniqueNo == itemUID)
			{
				return bagItem.itemNo;
			}
		}
		return 0;
	}

	/// <summary>
	/// Writes the new ids into the player's own AvatarDisplay from GetAvatar, not into a copy,
	/// before delegating to the central coroutine.
	/// </summary>
	public static IEnumerator SetAvatarTask(FieldPlayerController targetPlayer, int equipHead, int equipTops, int equipBottoms, int equipWeaponR, int equipWeaponL, int equipAcce1, int equipAcce2, int equipAcce3, int equipAcce4, int equipRightId, int equipLeftId, GraphicsQualityType gQuality, bool isPrevModel = false)
	{
		AvatarDisplay ava = targetPlayer.GetAvatar;
		if (targetPlayer != null)
		{
			targetPlayer.left_weapon_type = ItemUtil.GetLeftWeaponCategory(equipLeftId);
		}
		ava.SetEquipItemIds(equipHead, equipTops, equipBottoms, equipWeaponR, equipWeaponL, equipAcce1, equipAcce2, equipAcce3, equipAcce4);
		ava.isPrevModel = isPrevModel;
		// Category and dual type come from the real equipment ids, not from the possibly
		// overridden visible weapon ids.
		return SetAvatarTask(targetPlayer, ava, ItemUtil.GetWeaponCategory(equipRightId), ItemUtil.GetDualType(equipRightId, equipLeftId), gQuality);
	}

	public static IEnumerator SetAvatarTask(FieldPlayerController targetPlayer, PlayerInfo info, GraphicsQualityType gQuality)
	{
		int equipLeftId = 0;
		// The left weapon category prefers the avatar left weapon when it is nonzero. The dual
		// type below is still computed from EquipWeapon1 and EquipWeapon2.
		if (info.avatarLeftweapon_no != 0)
		{
			equipLeftId = info.avatarLeftweapon_no;
		}
		else
		{
			equipLeftId = info.EquipWeapon2;
		}
		if (targetPlayer != null)
		{
			targetPlayer.left_weapon_type = ItemUtil.GetLeftWeaponCategory(equipLeftId);
		}
		// Builds a fresh display from the info, so the player's current display object is not
		// modified here.
		AvatarDisplay temp = new AvatarDisplay(info);
		return SetAvatarTask(targetPlayer, temp, ItemUtil.GetWeaponCategory(info.EquipWeapon1), ItemUtil.GetDualType(info.EquipWeapon1, info.EquipWeapon2), gQuality);
	}

	public static IEnumerator SetAvatarTask(FieldPlayerController targetPlayer, AvatarDisplay avaDisp, GraphicsQualityType gQuality)
	{
		if (targetPlayer != null)
		{
			targetPlayer.left_weapon_type = ItemUtil.GetLeftWeaponCategory(avaDisp.leftweapon_id_org);
		}
		// Uses the display's own right and left ids for category and dual type.
		return SetAvatarTask(targetPlayer, avaDisp, ItemUtil.GetWeaponCategory(avaDisp.rightweapon_id_org), ItemUtil.GetDualType(avaDisp.rightweapon_id_org, avaDisp.leftweapon_id_org), gQuality);
	}

	/// <summary>
	/// Central avatar build coroutine; every other SetAvatarTask overload ends here. Low and Mid
	/// quality place a temporary model in avatarModel before generation starts, and the generator callback
	/// replaces it with the finished model when it fires.
	/// </summary>
	public static IEnumerator SetAvatarTask(FieldPlayerController targetPlayer, AvatarDisplay ava, byte equip_weapon_category, byte dual_weapon_type, GraphicsQualityType gQuality)
	{
		// Captured by the generator callback below; on Low or Mid it starts as a temporary model.
		GameObject avatarModel = null;
		bool isEventStaff = targetPlayer.EventstaffType != 0;
		// Other-player characters load at LOW priority unless they are event staff; everyone else
		// loads at NORMAL.
		AssetBundleManager.LOAD_PRIORITY load_prio = (targetPlayer.isOPC && !isEventStaff) ? AssetBundleManager.LOAD_PRIORITY.LOW : AssetBundleManager.LOAD_PRIORITY.NORMAL;
		// Event staff skip the temporary model whatever the quality, so avatarModel stays null
		// until the callback fires.
		if (!isEventStaff)
		{
			switch (gQuality)
			{
			case GraphicsQualityType.Low:
				// A null display passes -1 as the sex number.
				avatarModel = avatargen.GetTempAvatarModel((ava != null) ? ava.sex_no : (-1));
				break;
			case GraphicsQualityType.Mid:
				avatarModel = avatargen.InstantiateLOD();
				break;
			}
		}
		// The bool argument is true only for High quality.
		object coroutine = avatargen.AvatarGenerateStart(delegate(GameObject arg1, AvatarDisplay arg2)
		{
			avatarModel = arg1;
		}, ava, targetPlayer.gameObject, gQuality == GraphicsQualityType.High, load_prio);
		// Unity waits on the returned object before resuming, so everything below runs after
		// generation has finished.
		yield return coroutine;
		// The player may have been destroyed or deactivated while loading; the built model is then
		// thrown away instead of attached.
		if (targetPlayer == null || !targetPlayer.gameObject.activeInHierarchy)
		{
			// UnloadAvatar runs for every quality except Mid and Low, freeing meshes and marked
			// materials before the object itself is destroyed.
			if (gQuality != GraphicsQualityType.Mid && gQuality != GraphicsQualityType.Low)
			{
				UnloadAvatar(avatarModel);
			}
			UnityEngine.Object.Destroy(avatarModel);
			yield break;
		}
		// Reached only with a live, active player but no model; the player is then removed through
		// OPCManager.
		if (!avatarModel)
		{
			OPCManager.inst.Remove(targetPlayer);
			yield break;
		}
		targetPlayer.equip_weapon_category = equip_weapon_category;
		// 255 is treated as "no dual type given". Then only non-own players recompute it from the
		// display's weapon ids, and the own player keeps its current value.
		if (dual_weapon_type != 255)
		{
			targetPlayer.dual_weapon_type = dual_weapon_type;
		}
		else if (!targetPlayer.isOwnPC)
		{
			targetPlayer.dual_weapon_type = ItemUtil.GetDualType(ava.rightweapon_id_org, ava.leftweapon_id_org);
			targetPlayer.left_weapon_type = ItemUtil.GetLeftWeaponCategory(ava.leftweapon_id_org);
		}
		// The avatar weapon types are always derived from the display's ids, independent of the
		// category and dual type passed in.
		targetPlayer.rightAvatarWeaponType = ItemUtil.GetWeaponCategory(ava.rightweapon_id_org);
		targetPlayer.leftAvatarWeaponType = ItemUtil.GetLeftWeaponCategory(ava.leftweapon_id_org);
		targetPlayer.dualAvatarWeaponType = ItemUtil.GetDualType(ava.rightweapon_id_org, ava.leftweapon_id_org);
		// SetDefaultSkill reads dual_weapon_type after the branch above, so it sees either the
		// passed value or the one already on the player.
		if (targetPlayer.isOwnPC)
		{
			((PlayerController)targetPlayer).SetDefaultSkill(equip_weapon_category, targetPlayer.dual_weapon_type, targetPlayer.left_weapon_type);
		}
		targetPlayer.SetAvatar(avatarModel, ava, gQuality);
		// Cleared here; callers that want a fixed type must set it after this coroutine completes,
		// as SetFixedAvatarTask does.
		targetPlayer.fixedAvatarType = FieldPlayerController.FixedAvatarType.None;
	}

	public static IEnumerator SetFixedAvatarTask(AvatarsElement element, FieldPlayerController targetPlayer)
	{
		// For the own player, a clone of the current display is kept in tempAvatarDisplay before
		// it is replaced.
		if (targetPlayer.isOwnPC)
		{
			((PlayerController)targetPlayer).tempAvatarDisplay = (AvatarDisplay)targetPlayer.GetAvatar.Clone();
		}
		// The element's display is cloned so the build cannot alter the element's stored copy.
		object o = SetAvatarTask(targetPlayer, (AvatarDisplay)element.avatarDisplay.Clone(), targetPlayer.UsingGraphicsQuality);
		yield return o;
		// Checked again because the player may be destroyed during the wait. Setting Player after
		// the inner task is required, since that task ends by resetting fixedAvatarType to None.
		if ((bool)targetPlayer)
		{
			targetPlayer.fixedAvatarType = FieldPlayerController.FixedAvatarType.Player;
		}
	}

	public static IEnumerator SetMonsterAvatarTask(FieldPlayerController targetPlayer, Monster monsterElement)
	{
		if (targetPlayer.isOwnPC)
		{
			((PlayerController)targetPlayer).tempAvatarDisplay = (AvatarDisplay)targetPlayer.GetAvatar.Clone();
		}
		GameObject monsterModel = null;
		bool isEventStaff = targetPlayer.EventstaffType != 0;
		AssetBundleManager.LOAD_PRIORITY load_prio = (targetPlayer.isOPC && !isEventStaff) ? AssetBundleManager.LOAD_PRIORITY.LOW : AssetBundleManager.LOAD_PRIORITY.NORMAL;
		// Any quality other than the enum's zero value loads the low variant of the mesh.
		bool useLowModel = targetPlayer.UsingGraphicsQuality != default(GraphicsQualityType);
		GameObject prefabs = null;
		string err = null;
		// For a mesh name "abc" the path is RESOURCE_PATH_MOB + "abc" + RESOURCE_PATH_SLASH +
		// "abc", plus LowSuffix_Mob when useLowModel is true.
		string asset_name = GameConstants.RESOURCE_PATH_MOB + monsterElement.msh_name + GameConstants.RESOURCE_PATH_SLASH + monsterElement.msh_name + (useLowModel ? SceneManager.inst.LowSuffix_Mob : string.Empty);
		object coroutine = AssetBundleManager.LoadResourceStart(delegate(string arg1, UnityEngine.Object arg2)
		{
			err = arg1;
			prefabs = (GameObject)arg2;
		}, asset_name, AssetBundleManager.UnloadTiming.SceneLoad, load_prio);
		yield return coroutine;
		// If loading produced no prefab the coroutine ends without changing the player.
		if ((bool)prefabs)
		{
			monsterModel = UnityEngine.Object.Instantiate(prefabs);
			if (targetPlayer == null || !targetPlayer.gameObject.activeInHierarchy)
			{
				UnityEngine.Object.Destroy(monsterModel);
				yield break;
			}
			if (!monsterModel)
			{
				OPCManager.inst.Remove(targetPlayer);
				yield break;
			}
			// Monster forms always get weapon category 1 and dual type 0, and SetAvatar receives
			// no display.
			targetPlayer.equip_weapon_category = 1;
			targetPlayer.dual_weapon_type = 0;
			targetPlayer.SetAvatar(monsterModel, (AvatarDisplay)null);
			targetPlayer.fixedAvatarType = FieldPlayerController.FixedAvatarType.Monster;
		}
	}

	public static void UnloadAvatar(GameObject target)
	{
		if (!target)
		{
			return;
		}
		// Passing true includes inactive children, so hidden parts are unloaded too.
		Renderer[] componentsInChildren = target.GetComponentsInChildren<Renderer>(true);
		foreach (Renderer renderer in componentsInChildren)
		{
			SkinnedMeshRenderer skinnedMeshRenderer = renderer as SkinnedMeshRenderer;
			if ((bool)skinnedMeshRenderer)
			{
				// DestroyImmediate with true is needed to destroy a mesh asset rather than a scene
				// object. The reference is then cleared so the renderer does not point at a
				// destroyed mesh.
				UnityEngine.Object.DestroyImmediate(skinnedMeshRenderer.sharedMesh, true);
				skinnedMeshRenderer.sharedMesh = null;
			}
			DestroyInstancedMaterials(renderer);
		}
	}

	public static void DestroyInstancedMaterials(Renderer render)
	{
		// A renderer with no material array is skipped.
		Material[] sharedMaterials = render.sharedMaterials;
		if (sharedMaterials == null)
		{
			return;
		}
		for (int i = 0; i < sharedMaterials.Length; i++)
		{
			Material material = sharedMaterials[i];
			// Only materials whose name ends with instanceMatFooter are destroyed; unmarked
			// materials are left intact.
			if ((bool)material && material.name.EndsWith(instanceMatFooter))
			{
				// The texture and shader references are cleared before the material is destroyed.
				material.mainTexture = null;
				material.shader = null;
				UnityEngine.Object.DestroyImmediate(material, true);
				sharedMaterials[i] = null;
			}
		}
	}

	private static void DestroyAsset(UnityEngine.Object asset)
	{
		UnityEngine.Object.DestroyImmediate(asset, true);
	}

	/// <summary>
	/// Uses the default face and hair for the sex and colour id 0 for both skin and hair.
	/// </summary>
	public static IEnumerator SetVariousTask(FieldPlayerController targetPlayer, int jobNo, int sexNo)
	{
		int face_id = AvatarUtilBase.GetDefaultFaceId(sexNo);
		int hair_id = AvatarUtilBase.GetDefaultHairId(sexNo);
		int bodyColor_id = 0;
		int hairColor_id = 0;
		return SetVariousTask(targetPlayer, jobNo, sexNo, face_id, hair_id, bodyColor_id, hairColor_id);
	}

	private static IEnumerator SetVariousTask(FieldPlayerController targetPlayer, int jobNo, int sexNo, int face_id, int hair_id, int bodyColor_id, int hairColor_id)
	{
		GlobalResources gr = GlobalResources.GLOBAL_RESOURCES;
		// Any id missing from its list falls back to index 0. For example, face_id 99 with no
		// entry of that id selects the list's first face.
		int faceListIdx = gr.charaFaceTypeList.FindIndex((CharactorPartsInfo info) => info.id == face_id);
		CharactorPartsInfo charaFace = gr.charaFaceTypeList[(faceListIdx >= 0) ? faceListIdx : 0];
		// Resource ids are turned into part names here and back into ids by PartIdFromName in the
		// next overload.
		string faceName = AvatarDisplay.PartIdToName(charaFace.resourceId);
		int hairListIdx = gr.charaHairTypeList.FindIndex((CharactorPartsInfo info) => info.id == hair_id);
		CharactorPartsInfo charaHair = gr.charaHairTypeList[(hairListIdx >= 0) ? hairListIdx : 0];
		string hairName = AvatarDisplay.PartIdToName(charaHair.resourceId);
		int colorListIdx = gr.charaSkinColorList.FindIndex((CharactorColorInfo info) => info.id == bodyColor_id);
		CharactorColorInfo color = gr.charaSkinColorList[(colorListIdx >= 0) ? colorListIdx : 0];
		Color bodyColor = color.color;
		int hairColorListIdx = gr.charaHairColorList.FindIndex((CharactorColorInfo info) => info.id == hairColor_id);
		color = gr.charaHairColorList[(hairColorListIdx >= 0) ? hairColorListIdx : 0];
		Color hairColor = color.color;
		return SetVariousTask(targetPlayer, jobNo, sexNo, faceName, hairName, bodyColor, hairColor);
	}

	private static IEnumerator SetVariousTask(FieldPlayerController targetPlayer, int jobNo, int sexNo, string face_id, string hair_id, Color bodyColor, Color hairColor)
	{
		GlobalResources gr = GlobalResources.GLOBAL_RESOURCES;
		JobElement jobElement = gr.jobData.FindByJobID(jobNo);
		SkillTreeNodeList skillTreeNodes = GlobalResources.GLOBAL_RESOURCES.skillTreeNodeList;
		// Collects the skill item number of every skill tree node belonging to this job, in list
		// order, as the skill button set.
		int[] skillButtonNums = ((List<SkillTreeNodeElement>)skillTreeNodes).FindAll((SkillTreeNodeElement item) => item.jobNo == jobNo).ConvertAll((SkillTreeNodeElement item) => item.skillItem.skill_item_no).ToArray();
		// sexNo 0 takes the man template and any other value the woman template. It is cloned so
		// the job's shared template is not modified.
		AvatarDisplay avatarDisplay = ((sexNo != 0) ? jobElement.basicAvatarDisplayWoman : jobElement.basicAvatarDisplayMan).Clone() as AvatarDisplay;
		avatarDisplay.face_id = AvatarDisplay.PartIdFromName(face_id);
		avatarDisplay.hair_id = AvatarDisplay.PartIdFromName(hair_id);
		avatarDisplay.body_color = bodyColor;
		avatarDisplay.hair_color = hairColor;
		return SetVariousTask(targetPlayer, jobElement.defAttackSkillNo, skillButtonNums, jobElement.weaponCategory, avatarDisplay);
	}

	/// <summary>
	/// Unlike the central SetAvatarTask, this path shows no temporary model, always passes false to
	/// the generator, and does not remove the player when no model was produced.
	/// </summary>
	private static IEnumerator SetVariousTask(FieldPlayerController targetPlayer, int defAttackSkillNo, int[] skillButtonNums, byte equip_weapon_category, AvatarDisplay ava)
	{
		GameObject avatarModel = null;
		// Priority depends only on isOPC here; event staff are not treated differently.
		AssetBundleManager.LOAD_PRIORITY load_prio = targetPlayer.isOPC ? AssetBundleManager.LOAD_PRIORITY.LOW : AssetBundleManager.LOAD_PRIORITY.NORMAL;
		object coroutine = avatargen.AvatarGenerateStart(delegate(GameObject arg1, AvatarDisplay arg2)
		{
			avatarModel = arg1;
		}, ava, targetPlayer.gameObject, false, load_prio);
		yield return coroutine;
		// Same discard rule as the central coroutine: a destroyed or inactive player gets no
		// model.
		if (targetPlayer == null || !targetPlayer.gameObject.activeInHierarchy)
		{
			UnityEngine.Object.Destroy(avatarModel);
			yield break;
		}
		targetPlayer.equip_weapon_category = equip_weapon_category;
		targetPlayer.SetAvatar(avatarModel, ava);
		// Only the own player receives the job's default attack skill and skill buttons.
		if (targetPlayer.isOwnPC)
		{
			((PlayerController)targetPlayer).SetSkillItem(defAttackSkillNo, skillButtonNums);
		}
	}

	/// <summary>
	/// Parents the weapon to all_bones[parentBoneIdx] and resets its local transform so it sits
	/// exactly on the bone.
	/// </summary>
	public static void SetWeapon(Transform[] all_bones, GameObject weaponObj, int parentBoneIdx, bool isReversal = false)
	{
		if (!weaponObj)
		{
			return;
		}
		Transform weaponTransform = weaponObj.transform;
		weaponTransform.parent = all_bones[parentBoneIdx];
		weaponTransform.localPosition = Vector3.zero;
		weaponTransform.localScale = Vector3.one;
		weaponTransform.localRotation = Quaternion.identity;
		// Mirroring flips local X scale to -1, then turns marked effect children so they still
		// face the right way after the flip.
		if (isReversal)
		{
			weaponTransform.localScale = new Vector3(-1f, 1f, 1f);
			RotateChildEffectObject(weaponObj);
		}
		// Each call adds a new ZeroScaleAction. Only direct children whose name starts with "#" or
		// equals "ZERO_SCALE_TARGET" are registered with it.
		ZeroScaleAction zeroScaleAction = weaponObj.AddComponent<ZeroScaleAction>();
		for (int i = 0; i < weaponTransform.childCount; i++)
		{
			Transform child = weaponTransform.GetChild(i);
			if (child.name.StartsWith("#") || child.name == "ZERO_SCALE_TARGET")
			{
				zeroScaleAction.AddTargetObject(child.gameObject);
			}
		}
	}

	/// <summary>
	/// Left weapons always go through SetWeapon with mirroring on.
	/// </summary>
	public static void SetLeftWeapon(Transform[] all_bones, GameObject weaponObj, int weaponBoneIdx, int shieldBoneIdx, int leftWepNo)
	{
		if (!weaponObj)
		{
			return;
		}
		int boneIdx = weaponBoneIdx;
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(leftWepNo);
		// An item whose sub-kind equals 52 is parented to shieldBoneIdx instead of weaponBoneIdx;
		// unknown items keep the weapon bone.
		if (itemElement != null && itemElement.itemsubKind == 52)
		{
			boneIdx = shieldBoneIdx;
		}
		SetWeapon(all_bones, weaponObj, boneIdx, true);
	}

	/// <summary>
	/// Only direct children are checked. The rotation is in world space and runs after the mirror
	/// scale has been applied.
	/// </summary>
	private static void RotateChildEffectObject(GameObject weaponObj)
	{
		for (int i = 0; i < weaponObj.transform.childCount; i++)
		{
			Transform child = weaponObj.transform.GetChild(i);
			// efc_180 and efc_180_y both turn 180 degrees about world up; efc_180_z turns about
			// world forward.
			if (child.name == "efc_180")
			{
				child.transform.Rotate(Vector3.up, 180f, Space.World);
			}
			else if (child.name == "efc_180_y")
			{
				child.transform.Rotate(Vector3.up, 180f, Space.World);
			}
			else if (child.name == "efc_180_z")
			{
				child.transform.Rotate(Vector3.forward, 180f, Space.World);
			}
		}
	}

	public static void SetAcce(Transform[] all_bones, CompactDictionary<string, int> boneNameDic, GameObject acceObj, int defaultBoneIdx)
	{
		if (!acceObj)
		{
			return;
		}
		Transform acceTransform = acceObj.transform;
		// TryGetValue sets newBoneIdx to 0 whenever a child name is not found, which is why it is
		// reset from defaultBoneIdx after the loop.
		int newBoneIdx = defaultBoneIdx;
		bool boneFound = false;
		// The first direct child whose name is a bone key picks the bone; later matches are
		// ignored.
		for (int i = 0; i < acceTransform.childCount; i++)
		{
			Transform child = acceTransform.GetChild(i);
			if (boneNameDic.TryGetValue(child.name, out newBoneIdx))
			{
				boneFound = true;
				break;
			}
		}
		if (!boneFound)
		{
			newBoneIdx = defaultBoneIdx;
		}
		// Position and rotation are reset to the bone, while the accessory's local scale is kept.
		acceTransform.parent = all_bones[newBoneIdx];
		acceTransform.localPosition = Vector3.zero;
		acceTransform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Works on a copy so the part's own effect base keeps its children. Parts moved onto bones
	/// leave the copy, so destroying the copy afterwards does not remove them.
	/// </summary>
	public static void SetModelEffectToBone(Transform[] all_bones, CompactDictionary<string, int> allBonesIndexDic, GameObject partsObject, string effectBaseObjectName)
	{
		if (!partsObject)
		{
			return;
		}
		Transform effectBase = partsObject.transform.Find(effectBaseObjectName);
		if ((bool)effectBase)
		{
			GameObject effectCopy = UnityEngine.Object.Instantiate(effectBase.gameObject);
			SetEffectToBone(all_bones, allBonesIndexDic, effectCopy);
			UnityEngine.Object.Destroy(effectCopy);
		}
	}

	/// <summary>
	/// Unlike SetModelEffectToBone, this moves the effect parts out of the original object, leaving
	/// its effect base empty.
	/// </summary>
	public static void SetAcceEffectToBone(Transform[] all_bones, CompactDictionary<string, int> allBonesIndexDic, GameObject partsObject, string effectBaseObjectName)
	{
		if (!partsObject)
		{
			return;
		}
		Transform effectBase = partsObject.transform.Find(effectBaseObjectName);
		if ((bool)effectBase)
		{
			SetEffectToBone(all_bones, allBonesIndexDic, effectBase.gameObject);
		}
	}

	/// <summary>
	/// Each direct child of effectObj names a bone; all of that child's own children are moved onto
	/// the matching bone. Children whose name is not a bone key are skipped.
	/// </summary>
	protected static void SetEffectToBone(Transform[] all_bones, CompactDictionary<string, int> allBonesIndexDic, GameObject effectObj)
	{
		Transform effectRoot = effectObj.transform;
		for (int i = 0; i < effectRoot.childCount; i++)
		{
			Transform child = effectRoot.GetChild(i);
			int boneIdx = 0;
			if (!allBonesIndexDic.TryGetValue(child.name, out boneIdx))
			{
				continue;
			}
			Transform bone = all_bones[boneIdx];
			// SetParent removes the part from child, so taking index 0 repeatedly drains every
			// part. Passing false keeps each part's local offset relative to the new bone.
			while (child.childCount > 0)
			{
				Transform effectPart = child.GetChild(0);
				effectPart.SetParent(bone, false);
			}
		}
	}

	/// <summary>
	/// The Material(Material) constructor copies the source's properties. The shader is then
	/// swapped by looking up the source shader's name in the normal or preview dictionary.
	/// </summary>
	public static Material CreateNewMaterial(Material sourceMat, bool isPreview)
	{
		Material material = new Material(sourceMat);
		if (!isPreview)
		{
			material.shader = avatargen.shaders.GetShaderFromDic(sourceMat.shader.name);
		}
		else
		{
			material.shader = avatargen.shaders.GetPreviewShaderFromDic(sourceMat.shader.name);
		}
		return material;
	}

	/// <summary>
	/// Only a MeshRenderer on each object itself is processed; children are not searched here.
	/// </summary>
	public static void SetNewShader(GameObject[] objects)
	{
		for (int i = 0; i < objects.Length; i++)
		{
			GameObject targetObject = objects[i];
			if (!targetObject)
			{
				continue;
			}
			MeshRenderer meshRenderer = targetObject.GetComponent<MeshRenderer>();
			if (!meshRenderer)
			{
				continue;
			}
			// Reading materials yields per-renderer instances, so swapping shaders here affects
			// only this renderer.
			Material[] materials = meshRenderer.materials;
			for (int j = 0; j < materials.Length; j++)
			{
				Material material = materials[j];
				material.shader = avatargen.shaders.GetShaderFromDic(material.shader.name);
			}
		}
	}

	public static void SetPreviewShader(GameObject[] objects)
	{
		for (int i = 0; i < objects.Length; i++)
		{
			GameObject targetObject = objects[i];
			if (!targetObject)
			{
				continue;
			}
			MeshRenderer meshRenderer = targetObject.GetComponent<MeshRenderer>();
			// When the object itself has a MeshRenderer only that one is converted and its
			// children are skipped. Otherwise every active child MeshRenderer is converted.
			if ((bool)meshRenderer)
			{
				Material[] materials = meshRenderer.materials;
				for (int j = 0; j < materials.Length; j++)
				{
					Material material = materials[j];
					material.shader = avatargen.shaders.GetPreviewShaderFromDic(material.shader.name);
				}
				continue;
			}
			MeshRenderer[] childRenderers = targetObject.GetComponentsInChildren<MeshRenderer>();
			for (int k = 0; k < childRenderers.Length; k++)
			{
				Material[] childMaterials = childRenderers[k].materials;
				for (int l = 0; l < childMaterials.Length; l++)
				{
					Material childMaterial = childMaterials[l];
					childMaterial.shader = avatargen.shaders.GetPreviewShaderFromDic(childMaterial.shader.name);
				}
			}
		}
	}

	/// <summary>
	/// Builds a display from the default face, hair, tops, bottoms and right weapon for the given
	/// sex, with the remaining constructor values fixed.
	/// </summary>
	public static AvatarDisplay CreateDefaultAvatar(int sexNo)
	{
		return new AvatarDisplay(sexNo, AvatarUtilBase.GetDefaultFaceId(sexNo), AvatarUtilBase.GetDefaultHairId(sexNo), 0, AvatarUtilBase.GetDefaultTopsId_org(sexNo), AvatarUtilBase.GetDefaultBottomsId_org(sexNo), 0, 1, AvatarUtilBase.GetDefaultRightWeaponId_org(), 0, 0, 0, 0, 0);
	}

	/// <summary>
	/// Keeps the sex and maps both weapons to their category defaults; all other parts are replaced
	/// with fixed ids.
	/// </summary>
	private static AvatarDisplay GetDefaultAvatar(AvatarDisplay ava)
	{
		AvatarDisplay avatarDisplay = new AvatarDisplay();
		avatarDisplay.head_id_org = 0;
		avatarDisplay.hair_color_id_org = 1;
		avatarDisplay.sex_no = ava.sex_no;
		avatarDisplay.tops_id_org = 3020011;
		avatarDisplay.bottoms_id_org = 3030011;
		avatarDisplay.rightweapon_id_org = GetDefaultWeaponItemNo(ava.rightweapon_id_org);
		avatarDisplay.leftweapon_id_org = GetDefaultWeaponItemNo(ava.leftweapon_id_org);
		// Sex 0 gets face and hair id 1, and any other sex gets 64 for both.
		if (avatarDisplay.sex_no == 0)
		{
			avatarDisplay.face_id_org = 1;
			avatarDisplay.hair_id_org = 1;
		}
		else
		{
			avatarDisplay.face_id_org = 64;
			avatarDisplay.hair_id_org = 64;
		}
		// Called after every _org field is filled in, so the display is derived from the complete
		// set.
		avatarDisplay.SetFromIds();
		return avatarDisplay;
	}

	/// <summary>
	/// Maps a weapon item to a fixed item number for its sub-kind. Zero, unknown items, non-weapon
	/// items and the sub-kinds listed without a value all return 0.
	/// </summary>
	private static int GetDefaultWeaponItemNo(int itemNo)
	{
		if (itemNo == 0)
		{
			return 0;
		}
		int result = 0;
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
		if (itemElement != null && itemElement.isWeaponCategory)
		{
			switch ((ItemElementBase.NewItemSubKind)itemElement.itemsubKind)
			{
			case ItemElementBase.NewItemSubKind.HAMMER:
				return 2010011;
			case ItemElementBase.NewItemSubKind.SWORD_1H:
				return 2020051;
			case ItemElementBase.NewItemSubKind.AXE_1H:
				return 2030051;
			case ItemElementBase.NewItemSubKind.GUN_1H:
				return 2040051;
			case ItemElementBase.NewItemSubKind.LANCE:
				return 2050051;
			case ItemElementBase.NewItemSubKind.SCEPTER:
				return 2060051;
			case ItemElementBase.NewItemSubKind.STICK:
				return 2070051;
			case ItemElementBase.NewItemSubKind.WAND:
				return 2080051;
			case ItemElementBase.NewItemSubKind.RAPIER:
			case ItemElementBase.NewItemSubKind.HARP:
			case ItemElementBase.NewItemSubKind.HAT:
			case ItemElementBase.NewItemSubKind.SHIELD:
			case ItemElementBase.NewItemSubKind.PISTOL_DOUBLE:
			case ItemElementBase.NewItemSubKind.SHOES:
			case ItemElementBase.NewItemSubKind.GLOVE:
				// These sub-kinds fall through to the default result of 0.
				break;
			case ItemElementBase.NewItemSubKind.KNOCKER:
				return 2100011;
			case ItemElementBase.NewItemSubKind.GUN_RIFLE:
				return 2120051;
			case ItemElementBase.NewItemSubKind.FIRE:
				return 2130011;
			case ItemElementBase.NewItemSubKind.CHAIN:
				return 2140051;
			}
		}
		return result;
	}
}
