using UnityEngine;

public partial class QuestManager : MonoBehaviour
{
	/// <summary>The game's quest manager (GameSystem.questManager).</summary>
	public static QuestManager Inst
	{
		get { return GameSystem.inst != null ? GameSystem.inst.questManager : null; }
	}

	/// <summary>A quest the server has finished: it counts as cleared from now on.</summary>
	public void StackFinishedQuest(int questId)
	{
		OnClearQuest(questId);
	}
}
