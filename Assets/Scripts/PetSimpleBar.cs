/*
 * Displays one pet's name, level and rank stars as a row in a list. Awake collects the sprite
 * under each child of the rank grid and hides them all. Setting PetData looks up the pet's master
 * entry, gives every star one icon sprite and shows only the first starCount stars.
 */
using System.Collections.Generic;
using UnityEngine;

public class PetSimpleBar : MonoBehaviour
{
	public static readonly string BAR_RES_PATH = GameConstants.BAR_RES_PATH_HEAD + "PetSimpleBar";

	[SerializeField]
	private UILabel m_NameLabel;

	[SerializeField]
	private UILabel m_LvLabel;

	[SerializeField]
	private UIGrid m_RankRoot;

	private List<UISprite> m_StarIconList;

	private PetData m_PetData;

	public UILabel LvLabel
	{
		get
		{
			return m_LvLabel;
		}
		set
		{
			m_LvLabel = value;
		}
	}

	public PetData PetData
	{
		get
		{
			return m_PetData;
		}
		set
		{
			m_PetData = value;
			// If no entry matches pet_no, the data is still stored, but the labels and stars keep
			// what they showed before.
			PetsElement petsElement = GlobalResources.GLOBAL_RESOURCES.petsData.find(m_PetData.pet_no);
			if (petsElement != null)
			{
				m_NameLabel.text = petsElement.pet_name;
				int iconIndex = ItemData.CalcRankIconIndex(petsElement.rank);
				// The rank left over after full icon tiers. For example, with LankDispMax 5 and
				// CalcRankIconIndex giving 1 for rank 7, two stars show.
				int starCount = petsElement.rank - ItemData.LankDispMax * iconIndex;
				for (int i = 0; i < m_StarIconList.Count; i++)
				{
					m_StarIconList[i].spriteName = ItemData.LankIconName[iconIndex];
					m_StarIconList[i].gameObject.SetActive(false);
				}
				// starCount must not exceed the star count under m_RankRoot, or the index goes out of
				// range.
				for (int i = 0; i < starCount; i++)
				{
					m_StarIconList[i].gameObject.SetActive(true);
				}
				m_LvLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.PET_LV_LABEL), value.st_lv);
			}
		}
	}

	private void Awake()
	{
		m_StarIconList = new List<UISprite>();
		GameObject gameObject = null;
		UISprite component = null;
		for (int i = 0; i < m_RankRoot.transform.childCount; i++)
		{
			gameObject = m_RankRoot.transform.GetChild(i).gameObject;
			component = gameObject.GetComponent<UISprite>();
			m_StarIconList.Add(component);
			// Stars stay hidden until PetData is set.
			gameObject.SetActive(false);
		}
	}
}
