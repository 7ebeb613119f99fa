using UnityEngine;

/// <summary>Shows the buttons of an accepted quest's encounter map (transfer, progress view, cancel) only while the quest is accepted.</summary>
public class RandomEncounterTriggerManager
{
	public static readonly RandomEncounterTriggerManager Instance = new RandomEncounterTriggerManager();

	/// <summary>The transfer button shows for an accepted quest whose transfer has not been used.</summary>
	public void setTransfer_btn(GameObject button, QuestAcceptInfo? acceptInfo, bool transferUsed)
	{
		button.SetActive(acceptInfo.HasValue && !transferUsed);
	}

	public void setView_btn(GameObject button, QuestAcceptInfo? acceptInfo)
	{
		button.SetActive(acceptInfo.HasValue);
	}

	public void setCancel_btn(GameObject button, QuestAcceptInfo? acceptInfo)
	{
		button.SetActive(acceptInfo.HasValue);
	}
}
