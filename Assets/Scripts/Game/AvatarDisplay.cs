using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How a character looks: the ids the server and the master data give (the *_org fields: face
/// and hair types, colour numbers, equipped item numbers) and the display values the avatar
/// generator builds the model from (part ids and colours), which SetFromIds derives from them.
/// Part ids are the numbers of the avatar symbol table (glo_AvatarSymbolData), which maps each
/// model part's resource name to a number.
/// </summary>
public class AvatarDisplay : ICloneable
{
	private static readonly Dictionary<string, long> s_PartIdByName = new Dictionary<string, long>();
	private static readonly Dictionary<long, string> s_PartNameById = new Dictionary<long, string>();
	private static long s_NextPartId = 1;

	// Ids as given: face/hair types, colour numbers and equipped item numbers.
	public int sex_no;
	public int face_id_org;
	public int hair_id_org;
	public int body_color_id_org;
	public int hair_color_id_org;
	public int head_id_org;
	public int tops_id_org;
	public int bottoms_id_org;
	public int rightweapon_id_org;
	public int leftweapon_id_org;
	public int acce1_id_org;
	public int acce2_id_org;
	public int acce3_id_org;
	public int acce4_id_org;

	// Display values built from the ids above.
	public long face_id;
	public long hair_id;
	public Color body_color = Color.white;
	public Color hair_color = Color.white;
	public long head_id;
	public long tops_id;
	public long bottoms_id;
	public long rightweapon_id;
	public long leftweapon_id;

	/// <summary>The model is a preview (try-on) model rather than the character's own.</summary>
	public bool isPrevModel;

	public AvatarDisplay()
	{
	}

	public AvatarDisplay(int sexNo, int faceId, int hairId, int headId, int topsId, int bottomsId, int bodyColorId, int hairColorId, int rightWeaponId, int leftWeaponId, int acce1Id, int acce2Id, int acce3Id, int acce4Id)
	{
		sex_no = sexNo;
		face_id_org = faceId;
		hair_id_org = hairId;
		body_color_id_org = bodyColorId;
		hair_color_id_org = hairColorId;
		SetEquipItemIds(headId, topsId, bottomsId, rightWeaponId, leftWeaponId, acce1Id, acce2Id, acce3Id, acce4Id);
	}

	/// <summary>
	/// The look of a character from its login info: each avatar (costume) item is worn over the
	/// equipped item of its slot, which shows only where no costume is set.
	/// </summary>
	public AvatarDisplay(PlayerInfo info)
		: this(info.SexNo, info.Face, info.HairStyle,
			Worn(info.avatarHead_no, info.EquipCap), Worn(info.avatarTops_no, info.EquipTop), Worn(info.avatarBottoms_no, info.EquipBottom),
			info.BodyColor, info.HairColor,
			Worn(info.avatarRightweapon_no, info.EquipWeapon1), Worn(info.avatarLeftweapon_no, info.EquipWeapon2),
			info.avatarAccessoryA_no, info.avatarAccessoryB_no, info.avatarAccessoryC_no, info.avatarAccessoryD_no)
	{
	}

	/// <summary>
	/// The look of a deleted character in the restoration list. Its list entry carries only name,
	/// number, job and level, no look, so it is shown with the default look (sex 0) and its
	/// default equipment.
	/// </summary>
	public AvatarDisplay(ref DeleteChrListResponse.DeleteCharacterInfo info)
		: this(0, AvatarUtilBase.GetDefaultFaceId(0), AvatarUtilBase.GetDefaultHairId(0), 0,
			AvatarUtilBase.GetDefaultTopsId_org(0), AvatarUtilBase.GetDefaultBottomsId_org(0), 0, 1,
			AvatarUtilBase.GetDefaultRightWeaponId_org(), 0, 0, 0, 0, 0)
	{
	}

	private static int Worn(int avatarItem, int equipItem)
	{
		return avatarItem != 0 ? avatarItem : equipItem;
	}

	/// <summary>Same order as the constructor: sex, face, hair, head, tops, bottoms, colours, weapons, accessories.</summary>
	public static AvatarDisplay Create(int sexNo, int faceId, int hairId, int headId, int topsId, int bottomsId, int bodyColorId, int hairColorId, int rightWeaponId, int leftWeaponId, int acce1Id, int acce2Id, int acce3Id, int acce4Id)
	{
		return new AvatarDisplay(sexNo, faceId, hairId, headId, topsId, bottomsId, bodyColorId, hairColorId, rightWeaponId, leftWeaponId, acce1Id, acce2Id, acce3Id, acce4Id);
	}

	/// <summary>An avatar with no parts at all (nothing is drawn for it).</summary>
	public static AvatarDisplay CreateNull()
	{
		return new AvatarDisplay();
	}

	/// <summary>Sets up the part symbol table from the loaded avatar symbol data.</summary>
	public static void CreateStaticMember(AvatarSymbolData data)
	{
		s_PartIdByName.Clear();
		s_PartNameById.Clear();
		s_NextPartId = 1;
		foreach (AvatarSymbolElement element in data.elements)
		{
			if (element == null || element.name == null)
			{
				continue;
			}
			s_PartIdByName[element.name] = element.id;
			s_PartNameById[element.id] = element.name;
			s_NextPartId = Math.Max(s_NextPartId, (long)element.id + 1);
		}
	}

	/// <summary>
	/// Part id of a model part's resource name. A name the symbol table lacks gets the next free
	/// id, so that PartIdToName always returns the name again. An empty name is part 0 (none).
	/// </summary>
	public static long PartIdFromName(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return 0;
		}
		long id;
		if (!s_PartIdByName.TryGetValue(name, out id))
		{
			id = s_NextPartId++;
			s_PartIdByName[name] = id;
			s_PartNameById[id] = name;
		}
		return id;
	}

	/// <summary>Resource name of a part id; empty for 0 and for ids that were never named.</summary>
	public static string PartIdToName(long id)
	{
		string name;
		return s_PartNameById.TryGetValue(id, out name) ? name : string.Empty;
	}

	/// <summary>Sets the equipped item numbers and rebuilds the display values.</summary>
	public void SetEquipItemIds(int headId, int topsId, int bottomsId, int rightWeaponId, int leftWeaponId, int acce1Id, int acce2Id, int acce3Id, int acce4Id)
	{
		head_id_org = headId;
		tops_id_org = topsId;
		bottoms_id_org = bottomsId;
		rightweapon_id_org = rightWeaponId;
		leftweapon_id_org = leftWeaponId;
		acce1_id_org = acce1Id;
		acce2_id_org = acce2Id;
		acce3_id_org = acce3Id;
		acce4_id_org = acce4Id;
		SetFromIds();
	}

	/// <summary>
	/// Derives the display values from the *_org ids: face and hair types through the
	/// character-creation part lists, colours through the colour lists (an unknown id takes the
	/// first entry, as the creation screen does), and equipment by the item number the
	/// generator loads the model of.
	/// </summary>
	public void SetFromIds()
	{
		GlobalResources gr = GlobalResources.GLOBAL_RESOURCES;
		if (gr != null)
		{
			face_id = FindPart(gr.charaFaceTypeList, face_id_org);
			hair_id = FindPart(gr.charaHairTypeList, hair_id_org);
			body_color = FindColor(gr.charaSkinColorList, body_color_id_org, body_color);
			hair_color = FindColor(gr.charaHairColorList, hair_color_id_org, hair_color);
		}
		head_id = head_id_org;
		tops_id = tops_id_org;
		bottoms_id = bottoms_id_org;
		rightweapon_id = rightweapon_id_org;
		leftweapon_id = leftweapon_id_org;
	}

	private static long FindPart(List<CharactorPartsInfo> list, int id)
	{
		if (list == null || list.Count == 0)
		{
			return 0;
		}
		CharactorPartsInfo info = list.Find(p => p.id == id);
		return (info != null) ? info.resourceId : list[0].resourceId;
	}

	private static Color FindColor(List<CharactorColorInfo> list, int id, Color current)
	{
		if (list == null || list.Count == 0)
		{
			return current;
		}
		CharactorColorInfo info = list.Find(c => c.id == id);
		return (info != null) ? info.color : list[0].color;
	}

	/// <summary>Takes over every id and display value of another avatar.</summary>
	public void set(AvatarDisplay other)
	{
		if (other == null)
		{
			return;
		}
		sex_no = other.sex_no;
		face_id_org = other.face_id_org;
		hair_id_org = other.hair_id_org;
		body_color_id_org = other.body_color_id_org;
		hair_color_id_org = other.hair_color_id_org;
		head_id_org = other.head_id_org;
		tops_id_org = other.tops_id_org;
		bottoms_id_org = other.bottoms_id_org;
		rightweapon_id_org = other.rightweapon_id_org;
		leftweapon_id_org = other.leftweapon_id_org;
		acce1_id_org = other.acce1_id_org;
		acce2_id_org = other.acce2_id_org;
		acce3_id_org = other.acce3_id_org;
		acce4_id_org = other.acce4_id_org;
		face_id = other.face_id;
		hair_id = other.hair_id;
		body_color = other.body_color;
		hair_color = other.hair_color;
		head_id = other.head_id;
		tops_id = other.tops_id;
		bottoms_id = other.bottoms_id;
		rightweapon_id = other.rightweapon_id;
		leftweapon_id = other.leftweapon_id;
		isPrevModel = other.isPrevModel;
	}

	/// <summary>Takes the look of a custom NPC (its ids from the master data).</summary>
	public void InitWithElementNPC(CustomNPCElement element)
	{
		set(element.avatar_display);
	}

	public object Clone()
	{
		return MemberwiseClone();
	}
}
