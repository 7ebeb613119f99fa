/*
 * Builds display strings for one skill item from its cost, level limit, prerequisite skills,
 * usable weapon categories, skill type, description and boost buff effects. Each getter joins
 * localized string-table entries with GUIMain's prefix and postfix markers, and looks related data
 * up in the global skill, weapon-category and buff tables. Callers set the charge properties
 * before calling GetDescriptionText, and only manual passive skills use them.
 */
using System;
using System.Collections.Generic;

public class SkillDescription
{
	public SkillDescription(SkillItemElement skill_item_element)
	{
		this.m_skill_item_element = skill_item_element;
	}

	public int charged_time_minutes
	{
		get
		{
			return this.m_charged_time_minutes;
		}
		set
		{
			this.m_charged_time_minutes = value;
		}
	}

	public bool? charged_enabled
	{
		get
		{
			return this.m_charged_enabled;
		}
		set
		{
			this.m_charged_enabled = value;
		}
	}

	/// <summary>
	/// Always adds the cost, adds the level limit only when it is positive, and adds prerequisites
	/// only when the first prerequisite number is non-zero; a null element gives an empty string.
	/// </summary>
	public string GetLeanConditionText()
	{
		string conditionText = string.Empty;
		if (this.m_skill_item_element != null)
		{
			conditionText = string.Concat(new object[]
			{
				conditionText,
				StringTable.GetStringTable((StringTable.TableData)125),
				GUIMain.PrefixMonetaryUnit,
				this.m_skill_item_element.costPoint,
				GUIMain.PostfixMonetaryUnit
			});
			if (this.m_skill_item_element.limitLv > 0)
			{
				conditionText = string.Concat(new object[]
				{
					conditionText,
					StringTable.GetStringTable((StringTable.TableData)126),
					GUIMain.PrefixNumeric,
					this.m_skill_item_element.limitLv,
					GUIMain.PostfixNumeric
				});
			}
			if (this.m_skill_item_element.precondition_skill_item_no[0] != 0)
			{
				conditionText = conditionText + StringTable.GetStringTable((StringTable.TableData)127) + GUIMain.PrefixNumeric + this.GetPreconditionSkillName();
			}
		}
		return conditionText;
	}

	public string GetLevelUpText()
	{
		// Needs a non-null element, because its skill number is read here without a check.
		List<SkillItemElement> nextLevelSkills = SkillWindowManager.m_inst.FindNextLevelSkill(this.m_skill_item_element.skill_item_no);
		if (nextLevelSkills != null && nextLevelSkills.Count > 0)
		{
			// Starts at int.MaxValue so the first cost always replaces it; costs 30, 20 and 50
			// give 20.
			int minCost = 2147483647;
			int i = 0;
			while (i < nextLevelSkills.Count)
			{
				if (minCost > nextLevelSkills[i].costPoint)
				{
					minCost = nextLevelSkills[i].costPoint;
				}
				i++;
			}
			return StringTable.GetStringTable((StringTable.TableData)125) + GUIMain.PrefixNumeric + minCost + GUIMain.PostfixMonetaryUnit;
		}
		// With no next-level skill, a non-unique skill gets a fixed table entry and a unique skill
		// gets an empty string.
		if (!this.m_skill_item_element.unique_flg)
		{
			return StringTable.GetStringTable((StringTable.TableData)142) + GUIMain.PostfixMonetaryUnit;
		}
		return string.Empty;
	}

	public string GetLevelUpCondition()
	{
		string conditionText = string.Empty;
		if (this.m_skill_item_element != null)
		{
			if (this.m_skill_item_element.limitLv > 0)
			{
				conditionText = string.Concat(new object[]
				{
					conditionText,
					StringTable.GetStringTable((StringTable.TableData)126),
					GUIMain.PrefixNumeric,
					this.m_skill_item_element.limitLv,
					GUIMain.PostfixNumeric
				});
			}
		}
		return conditionText;
	}

	public string GetDescriptionText()
	{
		string description = string.Empty;
		if (this.m_skill_item_element != null)
		{
			if (this.m_skill_item_element.IsManualPassive)
			{
				// A null charge state adds no charge line; true and false pick different formats,
				// each filled with charged_time_minutes.
				if (this.m_charged_enabled.HasValue)
				{
					if (this.m_charged_enabled.Value)
					{
						description = description + string.Format(StringTable.GetStringTable((StringTable.TableData)3137), this.m_charged_time_minutes) + GUIMain.PostfixNumeric;
					}
					else
					{
						description = description + string.Format(StringTable.GetStringTable((StringTable.TableData)3136), this.m_charged_time_minutes) + GUIMain.PostfixNumeric;
					}
				}
			}
			else
			{
				// Only skills that are not manual passives list their usable weapons.
				description = description + StringTable.GetStringTable((StringTable.TableData)128) + GUIMain.PrefixNumeric + this.GetUsedWeaponName();
			}
			description = description + StringTable.GetStringTable((StringTable.TableData)129) + GUIMain.PrefixNumeric;
			// Every skill that is not active gets the same type label.
			if (this.m_skill_item_element.IsActiveSkill)
			{
				description += StringTable.GetStringTable((StringTable.TableData)130);
			}
			else
			{
				description += StringTable.GetStringTable((StringTable.TableData)131);
			}
			description += this.m_skill_item_element.japanese_description;
			// Effect lines are added only when the boost buff id resolves to a list with at least
			// one entry, and each line is followed by the prefix marker.
			BuffExElementList buffExElementList = GlobalResources.GLOBAL_RESOURCES.buffExData.find(this.m_skill_item_element.skillboost_buff_id);
			if (buffExElementList != null)
			{
				if (buffExElementList.list.Count >= 1)
				{
					description = description + StringTable.GetStringTable((StringTable.TableData)162) + GUIMain.PrefixNumeric;
					int i = 0;
					while (i < buffExElementList.list.Count)
					{
						description = description + buffExElementList.list[i].GetStringEffect() + GUIMain.PrefixNumeric;
						i++;
					}
				}
			}
			return description;
		}
		return string.Empty;
	}

	public string GetPreconditionSkillName()
	{
		string skillNames = string.Empty;
		if (this.m_skill_item_element != null)
		{
			int index = 0;
			while (index < this.m_skill_item_element.precondition_skill_item_no.Length)
			{
				// The prerequisite array ends at the first zero, so later entries are ignored, and
				// numbers with no skill entry are skipped.
				if (this.m_skill_item_element.precondition_skill_item_no[index] == 0)
				{
					return skillNames;
				}
				SkillItemElement skillItemElement = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(this.m_skill_item_element.precondition_skill_item_no[index]);
				if (skillItemElement != null)
				{
					skillNames = skillNames + "Lv." + skillItemElement.japanese_name + "LV" + skillItemElement.skill_level + GUIMain.PrefixNumeric;
				}
				index++;
			}
			return skillNames;
		}
		return string.Empty;
	}

	public string GetUsedWeaponName()
	{
		string weaponNames = string.Empty;
		if (this.m_skill_item_element != null)
		{
			int weaponIndex = 0;
			int dualTypeIndex = 0;
			while (weaponIndex < this.m_skill_item_element.usedWeapons.Length)
			{
				if (this.m_skill_item_element.usedWeapons[weaponIndex] != 0)
				{
					// Weapon flags are indexed from 0 but category ids start at 1, so flag 2 looks
					// up category 3.
					WeaponCategoryElement weaponCategoryElement = GlobalResources.GLOBAL_RESOURCES.weaponCategoryData.find(weaponIndex + 1);
					if (weaponCategoryElement != null)
					{
						weaponNames = weaponNames + weaponCategoryElement.weaponCategoryName + StringTable.GetStringTable((StringTable.TableData)9);
					}
				}
				weaponIndex++;
			}
			while (dualTypeIndex < this.m_skill_item_element.usedDualType.Length)
			{
				if (this.m_skill_item_element.usedDualType[dualTypeIndex] != 0)
				{
					// Dual types pass the same index as both lookup arguments, with no offset.
					WeaponCategoryElement dualTypeCategoryElement = GlobalResources.GLOBAL_RESOURCES.weaponCategoryData.find(dualTypeIndex, dualTypeIndex);
					if (dualTypeCategoryElement != null)
					{
						weaponNames = weaponNames + dualTypeCategoryElement.weaponCategoryName + StringTable.GetStringTable((StringTable.TableData)9);
					}
				}
				dualTypeIndex++;
			}
			if (weaponNames.Length >= 1)
			{
				char lastChar = weaponNames[weaponNames.Length - 1];
				// Compares the last character with the whole separator entry, so the trailing
				// separator is removed only when that entry is a single character.
				if (lastChar.ToString() == StringTable.GetStringTable((StringTable.TableData)9))
				{
					weaponNames = weaponNames.Remove(weaponNames.Length - 1);
				}
			}
			return weaponNames + GUIMain.PostfixNumeric;
		}
		return string.Empty;
	}

	/// <summary>
	/// May be null; every getter except GetLevelUpText then returns an empty string.
	/// </summary>
	private SkillItemElement m_skill_item_element;

	private int m_charged_time_minutes;

	private bool? m_charged_enabled = null;
}
