using UnityEngine;

/// <summary>The side menu's map change button; the quest screens show it and set whether it opens on the quest category.</summary>
public class SideMenuMapChangeButton : MonoBehaviour
{
	private static SideMenuMapChangeButton instance;

	/// <summary>The button of the scene (null when there is none).</summary>
	public static SideMenuMapChangeButton Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<SideMenuMapChangeButton>();
			}
			return instance;
		}
	}

	/// <summary>Whether the map change opens on the quest category.</summary>
	public bool IsQuestCategory { get; private set; }

	public void SetBtnActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void SetQuestCategory(bool isQuest)
	{
		IsQuestCategory = isQuest;
	}
}
