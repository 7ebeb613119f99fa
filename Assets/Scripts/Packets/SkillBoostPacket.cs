/// <summary>
/// Skill boost item requests of the server API tasks.
/// </summary>
public static class SkillBoostPacket
{
	public static RequestPacket SkillBoostItemList(ServerApiCallTask task)
	{
		return new SkillBoostListRequestPacket();
	}

	public static RequestPacket SkillBoostItemUse(ServerApiCallTask task, int boost_item_id)
	{
		return new SkillBoostUseRequestPacket(boost_item_id);
	}
}
