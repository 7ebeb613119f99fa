using System.Collections.Generic;

public partial class QuestListMenu
{
	/// <summary>
	/// Groups the quests by genre; with isReInit the list is shown again from the top as well
	/// (InitGenreInfo). The achievement clear list is not needed to group them.
	/// </summary>
	public void CreateGenreList(List<QuestElement> questElementList, QuestUtilInfo.OrderCategory category, List<QuestAcceptInfo> questAcceptInfoList, int[] achieve, bool isReInit)
	{
		if (isReInit)
		{
			InitGenreInfo(questElementList, category, questAcceptInfoList);
		}
		else
		{
			CreateGenreList(questElementList, category, questAcceptInfoList);
		}
	}
}
