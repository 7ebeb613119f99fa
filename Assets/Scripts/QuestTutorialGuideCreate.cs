/*
 * Decides whether a quest is a tutorial quest and creates the tap guide used for such quests. The
 * tutorial quest ids come from const entries under the Guide.Quest.ID key; they are parsed on the
 * first call and cached in a static list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestTutorialGuideCreate : TutorialGuideCreate
{
	public const string TutorialQuestIdConstKey = "Guide.Quest.ID";

	private static List<int> tutorialQuestIds;

	protected QuestTutorialGuideCreate()
	{
	}

	public static bool IsMatchTutorialQuest(QuestElement questElement)
	{
		if (tutorialQuestIds == null)
		{
			List<ConstElement> constElements = GlobalResources.GLOBAL_RESOURCES.constData.FindList("Guide.Quest.ID");
			tutorialQuestIds = new List<int>(constElements.Count);
			foreach (ConstElement constElement in constElements)
			{
				// Only the first value of each entry is read. Empty or non-integer values are
				// skipped, so the cache can end up empty, and then no quest matches.
				string idText = constElement.value[0];
				if (!string.IsNullOrEmpty(idText))
				{
					int questId;
					if (int.TryParse(idText, out questId))
					{
						tutorialQuestIds.Add(questId);
					}
				}
			}
		}
		return tutorialQuestIds.Exists((int id) => id == questElement.quest_id);
	}

	public static GameObject CreateQuestTapGuide(Vector3 position, GameObject parent)
	{
		return TutorialGuideCreate.CreateTapGuide(position, 1f, 0.8f, 0f, null, parent);
	}
}
