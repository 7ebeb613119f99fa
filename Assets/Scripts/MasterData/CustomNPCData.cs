using System;
using System.Collections.Generic;

/// <summary>NPCs dressed as characters (defs/glo/table/CustomNPCData.dat), by npcNo.</summary>
public class CustomNPCData : MasterTable<CustomNPCData, CustomNPCElement>
{
	public CustomNPCElement GetCustomNPCElement(NPCElement npc)
	{
		return npc == null ? null : find(npc.npcNo);
	}
}

public class CustomNPCElement
{
	public int npcNo;
	public int add_character_scale;
	public bool is_sheathing_left_weapon;
	public bool is_sheathing_right_weapon;
	public int left_weapon_item;
	public int pet_id;
	public int right_weapon_item;
	/// <summary>How the NPC looks, as a character's ids (AvatarDisplay's constructor).</summary>
	public int sex_no;
	public int face_id;
	public int hair_id;
	public int head_id;
	public int tops_id;
	public int bottoms_id;
	public int body_color_id;
	public int hair_color_id;
	public int acce1_id;
	public int acce2_id;
	public int acce3_id;
	public int acce4_id;

	/// <summary>The NPC's look built from its ids, for the avatar generator.</summary>
	public AvatarDisplay avatar_display
	{
		get
		{
			return new AvatarDisplay(sex_no, face_id, hair_id, head_id, tops_id, bottoms_id, body_color_id, hair_color_id,
				right_weapon_item, left_weapon_item, acce1_id, acce2_id, acce3_id, acce4_id);
		}
	}

	/// <summary>
	/// Every system motion of the NPC's sex for its weapons (sheathed: category 255), the standby
	/// motion first.
	/// </summary>
	public List<SysmotionElement> GetAllMotionElementList(int weapon_category, int dual_weapon_type)
	{
		bool sheathed = is_sheathing_right_weapon || weapon_category == 0;
		int category = sheathed ? byte.MaxValue : weapon_category;
		int dual = sheathed ? 0 : dual_weapon_type;
		string standby = sheathed ? "standby" : "standbyW";
		var list = new List<SysmotionElement>();
		foreach (SysmotionElement row in GlobalResources.GLOBAL_RESOURCES.sysMotionData.elements)
		{
			if (row.sex_no == sex_no && row.weapon_category == category && row.dual_weapon_type == dual)
			{
				if (row.motion_type == standby)
				{
					list.Insert(0, row);
				}
				else
				{
					list.Add(row);
				}
			}
		}
		return list;
	}
}

/// <summary>Where the NPC models lie (defs/glo/table/CustomNPCData_url.dat), by npcNo.</summary>
public class NPCUrlData : MasterTable<NPCUrlData, NPCUrlElement>
{
}

public class NPCUrlElement
{
	public int npcNo;
	public string url;
}

/// <summary>Skills whose cool time reductions do not apply (glo_SkillCoolTimeReduceExcludeData.dat), by skill_item_no.</summary>
public class SkillCoolTimeReduceExcludeData : MasterTable<SkillCoolTimeReduceExcludeData, SkillCoolTimeReduceExcludeElement>
{
	/// <summary>Whether the skill is listed, i.e. its cool time is not reduced.</summary>
	public bool IsExcludeSkill(int skillItemNo) { return Array.Exists(elements, row => row.skill_item_no == skillItemNo); }
}

public class SkillCoolTimeReduceExcludeElement
{
	public int skill_item_no;
}
