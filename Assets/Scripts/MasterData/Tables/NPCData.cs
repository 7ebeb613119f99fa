using System;
using System.Collections.Generic;

/// <summary>GlobalResources.npcData: rows of NPCElement, found by the first column of the file.</summary>
public class NPCData : MasterTable<NPCData, NPCElement>
{
	public NPCElement Load(long npcNo) { return find(npcNo); }

	/// <summary>The NPCs of a field and NPC type.</summary>
	public List<NPCElement> findByFieldAndNpcType(long fieldNo, long npcType)
	{
		return FindAll(npc => npc.fieldNo == fieldNo && npc.npcType == npcType);
	}

	/// <summary>The first NPC of a field of the NPC type that keeps the shop (shop 0: any).</summary>
	public NPCElement findByFieldAndNpcType(long fieldNo, long shopNo, NPCType npcType)
	{
		List<NPCElement> found = FindAll(npc => npc.fieldNo == fieldNo && npc.npcType == (int)npcType && (shopNo == 0 || npc.ContainShopNo(shopNo)));
		return found.Count > 0 ? found[0] : null;
	}

	/// <summary>The NPCs of a shop and NPC type.</summary>
	public List<NPCElement> find(long shopNo, NPCType npcType)
	{
		return find(shopNo, (long)npcType);
	}

	/// <summary>The NPCs of a shop and NPC type.</summary>
	public List<NPCElement> find(long shopNo, long npcType)
	{
		return FindAll(npc => npc.ContainShopNo(shopNo) && npc.npcType == npcType);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class NPCElement
{
	/// <summary>Shift of the NPC's minimap icon on the x/z plane (x, then z as y).</summary>
	public UnityEngine.Vector2 iconAdjust;
	/// <summary>Sprite shown over the NPC (empty: none).</summary>
	public string iconName = string.Empty;
	public CustomNPCElement custom_element;
	public float directionY;
	public System.DateTime dispEndDate;
	public System.DateTime dispStartDate;
	public string event_end_motion_name;
	public int fieldNo;
	public int funcType;
	public NPCConditionType hideCondition;
	public int hideConditionId;
	public int hideLevel;
	public bool isPermitLocale;
	public bool is_custom_npc;
	public string message;
	public string message1;
	public string message2;
	public string modelPath;
	public string name;
	public int npcNo;
	public int npcType;
	public int objType;
	public UnityEngine.Vector3 position;
	public bool receive_damage;
	public string resident_effect_id;
	public int shopNo;
	public NPCConditionType showCondition;
	public int showConditionId;
	public int showLevel;
	public int tall;
	public string tap_start_motion_name;
	public NpcTextType textType;
	public string[] value;
	/// <summary>Shops the NPC runs besides shopNo.</summary>
	public int[] shopNos = new int[0];

	public bool ContainShopNo(long shop_no)
	{
		return shop_no == shopNo || Array.IndexOf(shopNos, (int)shop_no) >= 0;
	}

	/// <summary>Whether the NPC shows at the time (an unset start or end date does not limit it).</summary>
	public bool CheckDispTime(DateTime time)
	{
		return (dispStartDate == default(DateTime) || time >= dispStartDate) && (dispEndDate == default(DateTime) || time <= dispEndDate);
	}
}
