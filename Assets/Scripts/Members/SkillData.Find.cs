/// <summary>SkillData look-ups for the weapons a player holds.</summary>
public static class SkillDataWeaponFind
{
	/// <summary>
	/// The skill of the id as used with the weapon types: it is followed into the skill it derives into
	/// while its derivation_type fits (0: any weapon, or the right or left weapon type).
	/// </summary>
	public static SkillElement find(this SkillData data, long key, int right_weapon_type, int left_weapon_type)
	{
		return Derive(data, data.find(key), right_weapon_type, left_weapon_type);
	}

	public static SkillElement find(this SkillData data, string key, int right_weapon_type, int left_weapon_type)
	{
		return Derive(data, data.find(key), right_weapon_type, left_weapon_type);
	}

	static SkillElement Derive(SkillData data, SkillElement skill, int right_weapon_type, int left_weapon_type)
	{
		// Each skill is visited once, so a derivation loop in the data ends.
		var visited = new System.Collections.Generic.List<SkillElement>();
		while (skill != null && skill.derivation_skill_id != 0 && !visited.Contains(skill)
			&& (skill.derivation_type == 0 || skill.derivation_type == right_weapon_type || skill.derivation_type == left_weapon_type))
		{
			visited.Add(skill);
			SkillElement next = data.find(skill.derivation_skill_id);
			if (next == null)
			{
				break;
			}
			skill = next;
		}
		return skill;
	}
}
