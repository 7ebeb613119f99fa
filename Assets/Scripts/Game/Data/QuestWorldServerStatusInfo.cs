/// <summary>State of one world quest on the server.</summary>
public struct QuestWorldServerStatusInfo
{
	public int quest_id;
	public bool force_start;
	/// <summary>Players who have joined the group raid of the quest.</summary>
	public int graid_join_num;
}
