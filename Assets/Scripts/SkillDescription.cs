using System;
using System.Collections.Generic;

/// <summary>
/// Builds the text shown for one skill; every getter except GetLevelUpText returns an empty string
/// when the element is null.
/// </summary>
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

	public string GetLeanConditionText()
	{
		string text = string.Empty;
		if (this.m_skill_item_element != null)
		{
			string text2 = text;
			text = string.Concat(new object[]
			{
				text2,
				StringTable.GetStringTable((StringTable.TableData)125),
				GUIMain.PrefixMonetaryUnit,
				this.m_skill_item_element.costPoint,
				GUIMain.PostfixMonetaryUnit
			});
			// A limit level of zero or less adds no level line.
			if (this.m_skill_item_element.limitLv > 0)
			{
				string text3 = text;
				text = string.Concat(new object[]
				{
					text3,
					StringTable.GetStringTable((StringTable.TableData)126),
					GUIMain.PrefixNumeric,
					this.m_skill_item_element.limitLv,
					GUIMain.PostfixNumeric
				});
			}
			// A zero first precondition entry means the skill has no preconditions.
			if (this.m_skill_item_element.precondition_skill_item_no[0] != 0)
			{
				text = text + StringTable.GetStringTable((StringTable.TableData)127) + GUIMain.PrefixNumeric + this.GetPreconditionSkillName();
			}
		}
		return text;
	}

	public string GetLevelUpText()
	{
		// GetLevelUpText does not check the element for null before reading its number.
		List<SkillItemElement> list = SkillWindowManager.m_inst.FindNextLevelSkill(this.m_skill_item_element.skill_item_no);
		if (list != null && list.Count > 0)
		{
			// Holds the cheapest cost among the next-level skills, e.g. costs 30, 10 and 20 give
			// 10.
			int num = 2147483647;
			int i = 0;
			while (i < list.Count)
			{
				if (num > list[i].costPoint)
				{
					num = list[i].costPoint;
				}
				i++;
			}
			return StringTable.GetStringTable((StringTable.TableData)125) + GUIMain.PrefixNumeric + num + GUIMain.PostfixMonetaryUnit;
		}
		// With no next level, non-unique skills get the table-142 text and unique skills get
		// nothing.
		if (!this.m_skill_item_element.unique_flg)
		{
			return StringTable.GetStringTable((StringTable.TableData)142) + GUIMain.PostfixMonetaryUnit;
		}
		return string.Empty;
	}

	public string GetLevelUpCondition()
	{
		string text = string.Empty;
		if (this.m_skill_item_element != null)
		{
			if (this.m_skill_item_element.limitLv > 0)
			{
				string text2 = text;
				text = string.Concat(new object[]
				{
					text2,
					StringTable.GetStringTable((StringTable.TableData)126),
					GUIMain.PrefixNumeric,
					this.m_skill_item_element.limitLv,
					GUIMain.PostfixNumeric
				});
			}
		}
		return text;
	}

	public string GetDescriptionText()
	{
		string text = string.Empty;
		if (this.m_skill_item_element != null)
		{
			if (this.m_skill_item_element.IsManualPassive)
			{
				// A manual passive with charged_enabled still null gets no charge line; true and
				// false pick different format strings around charged_time_minutes.
				if (this.m_charged_enabled.HasValue)
				{
					if (this.m_charged_enabled.Value)
					{
						text = text + string.Format(StringTable.GetStringTable((StringTable.TableData)3137), this.m_charged_time_minutes) + GUIMain.PostfixNumeric;
					}
					else
					{
						text = text + string.Format(StringTable.GetStringTable((StringTable.TableData)3136), this.m_charged_time_minutes) + GUIMain.PostfixNumeric;
					}
				}
			}
			else
			{
				text = text + StringTable.GetStringTable((StringTable.TableData)128) + GUIMain.PrefixNumeric + this.GetUsedWeaponName();
			}
			text = text + StringTable.GetStringTable((StringTable.TableData)129) + GUIMain.PrefixNumeric;
			if (this.m_skill_item_element.IsActiveSkill)
			{
				text += StringTable.GetStringTable((StringTable.TableData)130);
			}
			else
			{
				text += StringTable.GetStringTable((StringTable.TableData)131);
			}
			text += this.m_skill_item_element.japanese_description;
			BuffExElementList buffExElementList = GlobalResources.GLOBAL_RESOURCES.buffExData.find(this.m_skill_item_element.skillboost_buff_id);
			if (buffExElementList != null)
			{
				// Each buff effect is followed by its own PrefixNumeric separator.
				if (buffExElementList.list.Count >= 1)
				{
					text = text + StringTable.GetStringTable((StringTable.TableData)162) + GUIMain.PrefixNumeric;
					int i = 0;
					while (i < buffExElementList.list.Count)
					{
						text = text + buffExElementList.list[i].GetStringEffect() + GUIMain.PrefixNumeric;
						i++;
					}
				}
			}
			return text;
		}
		return string.Empty;
	}

	public string GetPreconditionSkillName()
	{
		string text = string.Empty;
		if (this.m_skill_item_element != null)
		{
			int num = 0;
			while (num < this.m_skill_item_element.precondition_skill_item_no.Length)
			{
				// A zero entry ends the list, so entries after it are never read.
				if (this.m_skill_item_element.precondition_skill_item_no[num] == 0)
				{
					return text;
				}
				SkillItemElement skillItemElement = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(this.m_skill_item_element.precondition_skill_item_no[num]);
				// An id that is not found is skipped without adding text.
				if (skillItemElement != null)
				{
					string str = text;
					string str2 = "Lv.";
					string str3 = skillItemElement.japanese_name;
					string text2 = "LV";
					int num2 = skillItemElement.skill_level;
					text = str + str2 + str3 + text2 + num2 + GUIMain.PrefixNumeric;
				}
				num++;
			}
			return text;
		}
		return string.Empty;
	}

	public string GetUsedWeaponName()
	{
		string text = string.Empty;
		if (this.m_skill_item_element != null)
		{
			int num = 0;
			int num2 = 0;
			while (num < this.m_skill_item_element.usedWeapons.Length)
			{
				// usedWeapons is looked up by position, so slot 0 means category 1.
				if (this.m_skill_item_element.usedWeapons[num] != 0)
				{
					WeaponCategoryElement weaponCategoryElement = GlobalResources.GLOBAL_RESOURCES.weaponCategoryData.find(num + 1);
					if (weaponCategoryElement != null)
					{
						text = text + weaponCategoryElement.weaponCategoryName + StringTable.GetStringTable((StringTable.TableData)9);
					}
				}
				num++;
			}
			while (num2 < this.m_skill_item_element.usedDualType.Length)
			{
				if (this.m_skill_item_element.usedDualType[num2] != 0)
				{
					// Dual types are looked up by their own slot index through the two-argument
					// find.
					WeaponCategoryElement weaponCategoryElement2 = GlobalResources.GLOBAL_RESOURCES.weaponCategoryData.find(num2, num2);
					if (weaponCategoryElement2 != null)
					{
						text = text + weaponCategoryElement2.weaponCategoryName + StringTable.GetStringTable((StringTable.TableData)9);
					}
				}
				num2++;
			}
			// Drops the trailing separator only when it is one character long and matches the last
			// character.
			if (text.Length >= 1)
			{
				char c = text[text.Length - 1];
				if (c.ToString() == StringTable.GetStringTable((StringTable.TableData)9))
				{
					text = text.Remove(text.Length - 1);
				}
			}
			return text + GUIMain.PostfixNumeric;
		}
		return string.Empty;
	}

	private SkillItemElement m_skill_item_element;

	private int m_charged_time_minutes;

	private bool? m_charged_enabled = null;
}
