/*
 * Holds an in-memory array of shortcut slots and answers lookups over it without reading or
 * writing any stored settings. Every query scans all slots and tests each slot's runtime subtype
 * with is or as. Null slots fail those tests and are skipped, so a slot cleared by DataReset
 * matches nothing. Some queries return the first hit as a bool or number. Others collect every
 * matching index, because the same skill or item can sit in several slots.
 */
using System.Collections.Generic;

public class Shortcut
{
	public Shortcut()
	{
		this.shortcutData = new ShortcutData[ShortCutManager.SHORTCUT_MAX_COUNT];
	}

	public void ShortcutSet<T>(int index, T data) where T : ShortcutData
	{
		this.shortcutData[index] = data;
	}

	public void DataReset()
	{
		for (int i = 0; i < ShortCutManager.SHORTCUT_MAX_COUNT; i++)
		{
			this.shortcutData[i] = null;
		}
	}

	/// <summary>
	/// A skill number matches either a SkillShortcutData through skillInfo.skillItemNo or a
	/// SpecialShortcutData through ele.skill_item_no.
	/// </summary>
	public bool IsShortCut(int in_skillItemNo)
	{
		for (int i = 0; i < this.shortcutData.Length; i++)
		{
			if (this.shortcutData[i] is SkillShortcutData)
			{
				SkillShortcutData skillShortcutData = (SkillShortcutData)this.shortcutData[i];
				if (skillShortcutData.skillInfo != null && skillShortcutData.skillInfo.skillItemNo == in_skillItemNo)
				{
					return true;
				}
			}
			else if (this.shortcutData[i] is SpecialShortcutData)
			{
				SpecialShortcutData specialShortcutData = (SpecialShortcutData)this.shortcutData[i];
				if (specialShortcutData != null && specialShortcutData.ele != null && specialShortcutData.ele.skill_item_no == in_skillItemNo)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// This overload identifies an item by its unique ID. A slot with a null itemInfo never
	/// matches, even if its stored ID is equal.
	/// </summary>
	public bool IsShortCut(long in_uniqueID)
	{
		for (int i = 0; i < this.shortcutData.Length; i++)
		{
			if (this.shortcutData[i] is ItemShortcutData)
			{
				ItemShortcutData itemShortcutData = (ItemShortcutData)this.shortcutData[i];
				if (itemShortcutData.itemInfo != null && itemShortcutData.itemUniqueID == in_uniqueID)
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool IsShortCut(EmotionElement in_emotion)
	{
		if (in_emotion == null)
		{
			return false;
		}
		for (int i = 0; i < this.shortcutData.Length; i++)
		{
			if (this.shortcutData[i] is EmotionShortcutData)
			{
				EmotionShortcutData emotionShortcutData = (EmotionShortcutData)this.shortcutData[i];
				if (emotionShortcutData.emotionEle != null && emotionShortcutData.emotionEle.emotion_no == in_emotion.emotion_no)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Compares the slot's skill with the given instance using == and returns -1 when no slot holds
	/// it.
	/// </summary>
	public int FindSkillItemNo(SkillInstance in_skillInstance)
	{
		for (int i = 0; i < this.shortcutData.Length; i++)
		{
			if (this.shortcutData[i] is SkillShortcutData)
			{
				SkillShortcutData skillShortcutData = (SkillShortcutData)this.shortcutData[i];
				if (skillShortcutData.skill != null && skillShortcutData.skill == in_skillInstance)
				{
					return skillShortcutData.skillInfo.skillItemNo;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// A unique ID below 1, such as 0 or -1, yields an empty array even if a slot stores that ID.
	/// </summary>
	public int[] GetItemIndexs(long in_uniqueID)
	{
		List<int> list = new List<int>();
		for (int i = 0; i < this.shortcutData.Length; i++)
		{
			if (this.shortcutData[i] is ItemShortcutData)
			{
				ItemShortcutData itemShortcutData = (ItemShortcutData)this.shortcutData[i];
				if (in_uniqueID >= 1L && itemShortcutData.itemUniqueID == in_uniqueID)
				{
					list.Add(i);
				}
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Matches by item number rather than unique ID, so several separate items of the same number
	/// are all returned.
	/// </summary>
	public List<int> GetItemIndexs(int in_itemNo)
	{
		List<int> list = new List<int>();
		for (int i = 0; i < this.shortcutData.Length; i++)
		{
			ItemShortcutData itemShortcutData = this.shortcutData[i] as ItemShortcutData;
			if (itemShortcutData != null && itemShortcutData.itemInfo != null && itemShortcutData.itemInfo.m_itemNo == in_itemNo)
			{
				list.Add(i);
			}
		}
		return list;
	}

	public int[] GetSkillIndexs(int in_skillItemNo)
	{
		List<int> list = new List<int>();
		for (int i = 0; i < this.shortcutData.Length; i++)
		{
			if (this.shortcutData[i] is SkillShortcutData)
			{
				SkillShortcutData skillShortcutData = (SkillShortcutData)this.shortcutData[i];
				if (skillShortcutData.skillInfo != null && skillShortcutData.skillInfo.skillItemNo == in_skillItemNo)
				{
					list.Add(i);
				}
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Keeps skill slots whose skill number appears in nodeSkillList, plus skill slots with a null
	/// skillInfo, which skip the check. For example, slots 0 (skill 5), 1 (skill 9) and 2 (null
	/// info) with a list holding only 5 give [0, 2].
	/// </summary>
	public List<int> GetSkillIndexs(List<SkillItemElement> nodeSkillList)
	{
		List<int> list = new List<int>();
		for (int i = 0; i < this.shortcutData.Length; i++)
		{
			SkillShortcutData sData = this.shortcutData[i] as SkillShortcutData;
			if (sData != null)
			{
				if (sData.skillInfo != null)
				{
					// sData is declared inside the loop, so each lambda captures that iteration's
					// slot.
					int nodeIndex = nodeSkillList.FindIndex((SkillItemElement item) => item.skill_item_no == sData.skillInfo.skillItemNo);
					if (nodeIndex < 0)
					{
						continue;
					}
				}
				list.Add(i);
			}
		}
		return list;
	}

	/// <summary>
	/// Reads kind on every non-null slot, skipping nulls like the other lookups.
	/// </summary>
	public List<int> GetSkillBoostList()
	{
		List<int> list = new List<int>();
		for (int i = 0; i < this.shortcutData.Length; i++)
		{
			// A slot of any subtype is listed when its kind is SkillBoost.
			if (this.shortcutData[i] != null && this.shortcutData[i].kind == ShortcutKind.SkillBoost)
			{
				list.Add(i);
			}
		}
		return list;
	}

	public ShortcutData[] shortcutData;
}
