using System.Collections.Generic;

/// <summary>GlobalResources.monsterData: the monsters by monster_no.</summary>
public class MonsterListData : MasterTable<MonsterListData, Monster>
{
	public Monster Load(long monster_no)
	{
		return find(monster_no);
	}

	/// <summary>Number of monsters in the table.</summary>
	public int elementCount
	{
		get { return element_count; }
	}

	/// <summary>The monster of a number; null when it is not in the table.</summary>
	public Monster getInfo(long monster_no)
	{
		return find(monster_no);
	}

	public Monster this[long monster_no]
	{
		get { return find(monster_no); }
	}
}

public class Monster
{
	/// <summary>Kind of the monster's minimap icon (its byte value).</summary>
	public enum IconType : byte
	{
		NORMAL = 0,
		BOSS = 1,
		CORE = 2,
		TCHAOS = 3,
	}

	public DamageArea[] damage_area = new DamageArea[0];
	/// <summary>Size class of the monster; the minimap icon kind is read from it too.</summary>
	public byte scale;
	public float tall;
	public string ai_skill_set_id;
	/// <summary>Run speed.</summary>
	public float status_mspd;
	public bool is_reincarnation_mob;
	/// <summary>Gauge kind of the life bar.</summary>
	public byte hp_bar_type;
	/// <summary>0: the monster plays no hit motion.</summary>
	public int hit_motion_enabled;
	public int atk_element_no;
	/// <summary>Players using a skill that passes through others still cannot pass through this monster.</summary>
	public bool not_slip_through_by_skill;
	public int collision_id;
	public int def_element_no;
	public int model_scale;
	public string monster_jname;
	public int monster_no;
	public string msh_name;
	public int point;
	public int protector_magdef;
	public int protector_phydef;
	public int race;
	public int status_dex;
	public int status_mhp;
	public int weapon_max_atk;
	public int weapon_max_magatk;
	public int weapon_min_atk;
	public int weapon_min_magatk;

	/// <summary>The monster's attribute (its defence element).</summary>
	public ElementType GetElementType()
	{
		return (ElementType)(byte)def_element_no;
	}

	/// <summary>The race row of the monster; null when the race is not in the table.</summary>
	public MonsterRaceElement GetRaceElement()
	{
		return GlobalResources.GLOBAL_RESOURCES.monsterRaceData.find(race);
	}
}

/// <summary>
/// Monsters as the drop lists know them (Resources Data/glo_Monster): a table whose rows are
/// MonsterData, found by iD. GlobalResources.monsters keys them for the drop lists.
/// </summary>
public class MonsterData : MasterTable<MonsterData, MonsterData>
{
	public int iD;
	public string name;

	public List<MonsterData> data
	{
		get { return new List<MonsterData>(elements); }
	}

	/// <summary>The monsters of the monster table as drop-list rows (iD: monster_no, name: monster_jname).</summary>
	public static implicit operator MonsterData(MonsterListData list)
	{
		if (list == null)
		{
			return null;
		}
		var table = new MonsterData();
		var rows = new MonsterData[list.elements.Length];
		var keys = new List<object>(rows.Length);
		for (int i = 0; i < rows.Length; i++)
		{
			rows[i] = new MonsterData { iD = list.elements[i].monster_no, name = list.elements[i].monster_jname };
			keys.Add(rows[i].iD);
		}
		table.SetElements(rows, keys);
		return table;
	}

	/// <summary>The rows by iD, in the order of the table.</summary>
	public IEnumerator<KeyValuePair<int, MonsterData>> GetEnumerator()
	{
		foreach (MonsterData row in elements)
		{
			yield return new KeyValuePair<int, MonsterData>(row.iD, row);
		}
	}
}

/// <summary>The drops of a monster (GlobalResourceLoader.LoadMonsterDropData links its monster).</summary>
public class MonsterDropData
{
	public int m_id;
	public MonsterData monster_data;
	public List<int> itemList = new List<int>();
}

public class MonsterDropDataList : List<MonsterDropData>
{
	public bool Contains(int m_id)
	{
		return Exists(drop => drop.m_id == m_id);
	}

	public MonsterDropData GetObj(int m_id)
	{
		return Find(drop => drop.m_id == m_id);
	}
}
