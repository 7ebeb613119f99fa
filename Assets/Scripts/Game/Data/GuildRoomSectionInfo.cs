/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class GuildRoomSectionInfo
{
	public int section_count_field;
	public int section_count_fish;
	public int section_count_mine;
	public int section_count_tree;
	public int exp;
	public int level;
}
