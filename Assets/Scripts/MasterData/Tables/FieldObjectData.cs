using System;
using System.Collections.Generic;

/// <summary>GlobalResources.fieldObjectData: rows of FieldObjectElement, found by the first column of the file.</summary>
public class FieldObjectData : MasterTable<FieldObjectData, FieldObjectElement>
{
	/// <summary>The objects of a map, split by time (FieldObjectManager.ResetFieldObjects).</summary>
	public class FieldObjects
	{
		/// <summary>The quests the objects depend on, each once.</summary>
		public int[] quest_ids;
		/// <summary>Objects whose time has come.</summary>
		public FieldObjectElement[] placement_elements;
		/// <summary>Objects whose time has not come yet but has not passed.</summary>
		public FieldObjectElement[] might_elements;
	}

	/// <summary>
	/// The resources of the map's objects that are placed or may still appear at now_time, each
	/// once. The objects' resources have no low-quality variant, so map_suffix changes nothing.
	/// </summary>
	public string[] GetResourcePaths(int map_no, DateTime now_time, string map_suffix)
	{
		FieldObjects objects = FindAll(map_no, now_time);
		var paths = new List<string>();
		foreach (FieldObjectElement row in objects.placement_elements)
		{
			if (!string.IsNullOrEmpty(row.resource_path) && !paths.Contains(row.resource_path))
			{
				paths.Add(row.resource_path);
			}
		}
		foreach (FieldObjectElement row in objects.might_elements)
		{
			if (!string.IsNullOrEmpty(row.resource_path) && !paths.Contains(row.resource_path))
			{
				paths.Add(row.resource_path);
			}
		}
		return paths.ToArray();
	}

	/// <summary>The map's objects that have not passed their end time at now_time.</summary>
	public FieldObjects FindAll(int map_no, DateTime now_time)
	{
		var quest_ids = new List<int>();
		var placement = new List<FieldObjectElement>();
		var might = new List<FieldObjectElement>();
		foreach (FieldObjectElement row in FindByColumn("map_no", map_no))
		{
			if (row.IsPastEndTime(now_time))
			{
				continue;
			}
			if (row.quest_id != 0 && !quest_ids.Contains(row.quest_id))
			{
				quest_ids.Add(row.quest_id);
			}
			(row.IsCelarTimeCondition(now_time) ? placement : might).Add(row);
		}
		return new FieldObjects { quest_ids = quest_ids.ToArray(), placement_elements = placement.ToArray(), might_elements = might.ToArray() };
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class FieldObjectElement
{
	public int controller;
	public int element;
	public string icon_name;
	public UnityEngine.Vector3 position;
	public int quest_id;
	public int quest_state;
	public string resource_path;
	public UnityEngine.Quaternion rotation;
	public int map_no;
	/// <summary>The time the object shows from and the time it goes (DateTime.MinValue / MaxValue: none).</summary>
	public DateTime start_time = DateTime.MinValue;
	public DateTime end_time = DateTime.MaxValue;

	/// <summary>The object's time has come and not passed.</summary>
	public bool IsCelarTimeCondition(DateTime now_time)
	{
		return now_time >= start_time && now_time < end_time;
	}

	public bool IsPastEndTime(DateTime now_time)
	{
		return now_time >= end_time;
	}

	/// <summary>
	/// Whether the object shows for the state of its quest (null: not this object's quest).
	/// quest_state 1: shows once the quest is cleared; otherwise shows while it is not.
	/// </summary>
	public bool? IsClearQuestStateCondition(int quest_id, bool is_clear)
	{
		if (quest_id != this.quest_id)
		{
			return null;
		}
		return quest_state == 1 ? is_clear : !is_clear;
	}
}
