/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class GuildRoomSectionInfo
{
	public int section_count_field;
	public int section_count_fish;
	public int section_count_mine;
	public int section_count_tree;
	/// <summary>Exp and level of each plot kind, indexed by Farm_Kind.</summary>
	public int[] exp = new int[6];
	public int[] level = new int[6];

	/// <summary>Plots of a kind (Farm_Kind); 0 for a kind with no plots.</summary>
	public int GetSectionCount(int farm_kind)
	{
		switch ((Farm_Kind)farm_kind)
		{
			case Farm_Kind.Farm: return section_count_field;
			case Farm_Kind.Fish: return section_count_fish;
			case Farm_Kind.Mine: return section_count_mine;
			case Farm_Kind.Tree: return section_count_tree;
		}
		return 0;
	}

	public void SetSectionCount(int count, int farm_kind)
	{
		switch ((Farm_Kind)farm_kind)
		{
			case Farm_Kind.Farm: section_count_field = count; break;
			case Farm_Kind.Fish: section_count_fish = count; break;
			case Farm_Kind.Mine: section_count_mine = count; break;
			case Farm_Kind.Tree: section_count_tree = count; break;
		}
	}

	/// <summary>Level of a plot kind (indexed by Farm_Kind); 0 when none is known.</summary>
	public int GetLevel(int farm_kind)
	{
		return level != null && farm_kind >= 0 && farm_kind < level.Length ? level[farm_kind] : 0;
	}
}
