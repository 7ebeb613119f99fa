using System.Collections;

public partial class ShortCutManager
{
	/// <summary>Once the scene is ready: fetches the bag and the equipment list and shows the slots on the shortcut buttons.</summary>
	private void LoadEquipShortCut()
	{
		StartCoroutine(ShortCutDataEquip());
	}

	/// <summary>True while a skill creation started from a shortcut (CreateMaterialCheckTask) is being processed.</summary>
	private bool CreateMaterialCheckTask_IsEqShortCutChangeProccessing()
	{
		return m_IsCreateProcessing;
	}
}

/// <summary>The shortcut entries LoadShortCut rebuilds from the ids it saved.</summary>
public partial class ShortCutManager
{
	/// <summary>An item slot with the time window it was saved in (DateTime ticks).</summary>
	public class ItemData : ItemShortcutData
	{
		public double startTime;
		public double endTime;

		public ItemData() : base(0L)
		{
		}

		public ItemData(ItemInfo info) : base(info)
		{
		}
	}

	/// <summary>An equipment slot: the unique id of the equipment it puts on.</summary>
	public class EquipmentData : ShortcutData
	{
		public long equipUniqueID;

		public EquipmentData(long unique_id)
		{
			kind = ShortcutKind.Equipment;
			equipUniqueID = unique_id;
		}
	}

	/// <summary>A skill slot with the skill's info (its icon), as a slot the player set holds it.</summary>
	public class SkillData : SkillShortcutData
	{
		public SkillData(int skill_item_no) : base(skill_item_no)
		{
		}
	}

	public class EmotionData : EmotionShortcutData
	{
		public EmotionData(EmotionElement emotion) : base(emotion)
		{
		}
	}
}

/// <summary>Shortcut entries of the master tables, from the ids LoadShortCut saved (null for an id that is not a number or not in the table).</summary>
public static class ShortcutMasterData
{
	/// <summary>An item slot of the saved unique id: the item the slots hold under it (ShortCutInit took it from the bag).</summary>
	public static ShortCutManager.ItemData GetData(this ItemData table, string unique_id)
	{
		long id;
		if (!long.TryParse(unique_id, out id))
		{
			return null;
		}
		ItemShortcutData held = System.Array.Find(ShortCutManager.m_inst.myCharaShortcut.shortcutData, d => d is ItemShortcutData item && item.itemInfo != null && item.itemInfo.m_itemUniqueID == id) as ItemShortcutData;
		return new ShortCutManager.ItemData(held != null ? held.itemInfo : new ItemInfo(id, 0, 0));
	}

	public static ShortCutManager.EquipmentData GetData(this EquipmentData table, string unique_id)
	{
		long id;
		return long.TryParse(unique_id, out id) ? new ShortCutManager.EquipmentData(id) : null;
	}

	public static ShortCutManager.EmotionData GetData(this EmotionData table, string emotion_no)
	{
		int no;
		EmotionElement element = int.TryParse(emotion_no, out no) ? table.find(no) : null;
		return element != null ? new ShortCutManager.EmotionData(element) : null;
	}
}
