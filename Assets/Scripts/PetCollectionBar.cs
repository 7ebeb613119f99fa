/*
 * Drives one pet row: Awake gathers the star sprites under the rank grid and hides them, then
 * assigning Element fills in the name, icon, stars and rarity text. ChangeNoneBar and ChangeNormal
 * switch the row between a placeholder look and the standard look, and ChangeColor sets the
 * selected or unselected background. Awake must run before Element is set, because the setter
 * walks the star list.
 */
using System.Collections.Generic;
using UnityEngine;

public class PetCollectionBar : MonoBehaviour
{
	public static readonly string BAR_RES_PATH = Module.gwo<string>(4064585031u);

	[SerializeField]
	private UILabel m_NameLabel;

	[SerializeField]
	private UISprite m_IconSprite;

	[SerializeField]
	private UISprite m_IconWaku;

	[SerializeField]
	private UISprite m_BackSprite;

	[SerializeField]
	private UIGrid m_RankRoot;

	[SerializeField]
	private UILabel m_RarityLabel;

	private List<UISprite> m_StarIconList;

	private PetsElement m_Element;

	private readonly string NOT_OPEN_PET_NAME = Module.gwp<string>(2631354602u);

	public UISprite IconSprite
	{
		get
		{
			return this.m_IconSprite;
		}
		set
		{
			this.m_IconSprite = value;
		}
	}

	public PetsElement Element
	{
		get
		{
			return this.m_Element;
		}
		set
		{
			this.m_Element = value;
			// A null element leaves the previous display unchanged.
			if (this.m_Element != null)
			{
				this.m_NameLabel.text = this.m_Element.pet_name;
				this.m_IconSprite.spriteName = this.m_Element.icon_path;
				// A star is shown when its index is below rank; with rank 3 and five stars, 0–2
				// show and 3–4 hide.
				for (int i = 0; i < this.m_StarIconList.Count; i++)
				{
					if (i <= this.m_Element.rank - 1)
					{
						this.m_StarIconList[i].gameObject.SetActive(true);
					}
					else
					{
						this.m_StarIconList[i].gameObject.SetActive(false);
					}
				}
				// The numeric rare value is cast to the enum, and its member name is shown; an
				// unmatched value prints as the number.
				this.m_RarityLabel.text = ((PetsElement.PetRarity)this.m_Element.rare).ToString();
			}
		}
	}

	private void Awake()
	{
		this.m_StarIconList = new List<UISprite>();
		// List order follows child order, so the first children are the first stars lit.
		for (int i = 0; i < this.m_RankRoot.transform.childCount; i++)
		{
			GameObject gameObject = this.m_RankRoot.transform.GetChild(i).gameObject;
			UISprite component = gameObject.GetComponent<UISprite>();
			this.m_StarIconList.Add(component);
			gameObject.SetActive(false);
		}
	}

	public void ChangeColor(bool isSelect)
	{
		if (isSelect)
		{
			this.m_BackSprite.spriteName = Module.gwp<string>(525472270u);
			this.m_BackSprite.color = new Color32(84, 255, 0, 80);
			return;
		}
		this.m_BackSprite.spriteName = Module.gwp<string>(340847575u);
		this.m_BackSprite.color = new Color32(255, 255, 255, 255);
	}

	public void ChangeNoneBar()
	{
		this.m_IconSprite.spriteName = Module.gwm<string>(3035481668u);
		this.m_NameLabel.text = this.NOT_OPEN_PET_NAME;
		this.m_IconWaku.enabled = false;
		this.m_RarityLabel.enabled = false;
		// ChangeNormal does not bring the stars back; only setting Element again does.
		foreach (UISprite current in this.m_StarIconList)
		{
			current.gameObject.SetActive(false);
		}
	}

	public void ChangeNormal()
	{
		this.m_IconSprite.spriteName = Module.gwo<string>(2629222354u);
		this.m_NameLabel.text = string.Empty;
		this.m_IconWaku.enabled = true;
		this.m_RarityLabel.enabled = true;
	}
}
