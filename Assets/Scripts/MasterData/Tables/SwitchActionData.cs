using System;
using System.Collections.Generic;

/// <summary>GlobalResources.switchActionData: rows of SwitchActionElement, found by the first column of the file.</summary>
public class SwitchActionData : MasterTable<SwitchActionData, SwitchActionElement>
{
	public SwitchActionElement[] FindInClearSwitchID(long id) { return FindByColumn("clear_switch_id", id); }
	public SwitchActionElement[] FindInMapNo(long mapNo) { return FindByColumn("map_no", mapNo); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class SwitchActionElement
{
	/// <summary>The values of the action_type and clear_condition columns.</summary>
	public class SETTING
	{
		public enum type : byte
		{
			e_SE = 1,
			e_Message = 2,
			e_Effect = 3,
			e_NpcCharacter = 4,
			e_BGM = 5,
		}

		/// <summary>0 (no condition): the action ends by itself.</summary>
		public enum clear_condition : byte
		{
			e_RestTime = 1,
		}
	}

	public int clear_switch_id;
	public int id;
	public bool loop;
	public int map_no;
	public int switch_condition;
	public byte action_type;
	/// <summary>Sound, message, effect or BGM name, or the NPC number, by action_type.</summary>
	public string action_value;
	/// <summary>Where the action happens; none: where the player stands (or the effect's own place).</summary>
	public UnityEngine.Vector3? action_position;
	/// <summary>Y rotation in degrees of an effect or NPC; none: left as it is.</summary>
	public float? angle;
	public byte clear_condition;
	/// <summary>Seconds to e_RestTime.</summary>
	public int clear_value;
	/// <summary>Corners of the area on the map that starts the action.</summary>
	public UnityEngine.Vector3 area_left_bottom;
	public UnityEngine.Vector3 area_right_top;

	public void GetSwitchArea(out UnityEngine.Vector3 left_bottom, out UnityEngine.Vector3 right_top)
	{
		left_bottom = area_left_bottom;
		right_top = area_right_top;
	}
}
