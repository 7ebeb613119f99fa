/*
 * Shop list bar that shows one product: its item icon, frame, name, a row of rank stars and a row
 * of slot jewels. GetRankIcon sorts the rank root's children into star and slot lists by name and
 * hides them all. The ItemRank, TotalSlot and UseSlot setters then switch those icons on and off,
 * so GetRankIcon must run first or the lists are null. SetItemID looks up the item and fills in
 * the icon, frame and name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ACShopBar : ScrollBarBase
{
	const string WAKU_WHITE = "waku";
	const string WAKU_BLUE = "waku_blue";

	const string FILL_SLOT_ICON = "Jewel_yellow";
	const string EMPTY_SLOT_ICON = "Jewel_space";

	private ACShopProductData m_ProductData;

	private string m_BarCat;
	private int m_ID;

	[SerializeField]
	private UISlicedSprite m_BackSprite;
	[SerializeField]
	private UISprite m_IconSprite;
	[SerializeField]
	private UISprite m_IconWaku;
	[SerializeField]
	private UIGrid m_RankRoot;
	[SerializeField]
	private UILabel m_ParamLabel;
	[SerializeField]
	private UILabel m_SlashLabel;

	private List<UISprite> m_StarIconList;
	private List<UISprite> m_SlotIconList;
	private int m_ItemRank;

	private int m_SlotNum;
	private int m_UseSlot;

	public UIGrid RankIconRoot { get => m_RankRoot; set => m_RankRoot = value; }

	/// <summary>
	/// Shows the first value stars in child order, hides the rest, then has the grid lay them out
	/// again; for example, 3 with five stars leaves three visible.
	/// </summary>
	public int ItemRank
	{
		get => m_ItemRank;
		set
		{
			m_ItemRank = value;

			int ii = 0;
			foreach (var star in m_StarIconList)
			{
				if (ii < m_ItemRank)
					star.gameObject.SetActive(true);
				else
					star.gameObject.SetActive(false);

				ii++;
			}

			m_RankRoot.sorted = true;
			m_RankRoot.Reposition();
		}
	}

	public int TotalSlot
	{
		get => m_SlotNum;
		set
		{
			m_SlotNum = value;

			// Zero slots hides the slash label and every slot icon, and stops here.
			if (m_SlotNum == 0)
			{
				m_SlashLabel.gameObject.SetActive(false);

				foreach (var slot in m_SlotIconList)
					slot.gameObject.SetActive(false);

				return;
			}
			else
			{
				m_SlashLabel.gameObject.SetActive(true);
			}

			int ii = 0;

			foreach (var slot in m_SlotIconList)
			{
				if (ii < m_SlotNum)
					slot.gameObject.SetActive(true);
				else
					break;

				ii++;
			}
		}
	}

	public int UseSlot
	{
		get => m_UseSlot;
		set
		{
			m_UseSlot = value;

			// Reads m_SlotNum, so set TotalSlot first. Icons below TotalSlot are shown, with the
			// first UseSlot of them filled and the others empty, and the rest are hidden; with
			// TotalSlot 4 and UseSlot 2, icons 0–1 are filled, 2–3 are empty and 4 onward are
			// hidden.
			for (int ii = 0; ii < m_SlotIconList.Count; ii++)
			{
				var slot = m_SlotIconList[ii];

				if (ii < m_SlotNum)
				{
					slot.gameObject.SetActive(true);

					if (ii < m_UseSlot)
						slot.spriteName = FILL_SLOT_ICON;
					else
						slot.spriteName = EMPTY_SLOT_ICON;
				}
				else
				{
					slot.gameObject.SetActive(false);
				}
			}
		}
	}

	public int ID { get => m_ID; set => m_ID = value; }
	public string Cat { get => m_BarCat; set => m_BarCat = value; }
	public UISprite Icon { get => m_IconSprite; set => m_IconSprite = value; }
	public UISprite IconWaku { get => m_IconWaku; set => m_IconWaku = value; }
	public ACShopProductData ProductData { get => m_ProductData; set => m_ProductData = value; }

	void Awake()
	{
	}

	void Start()
	{
		GetPanelRange();
	}

	void Update()
	{
		
	}

	public void Select()
	{
		m_BackSprite.spriteName = SELECT_SPRITE;
		m_BackSprite.color = SELECT_COLOR;
	}

	public void NonSelect()
	{
		m_BackSprite.spriteName = NON_SELECT_SPRITE;
		m_BackSprite.color = NON_SELECT_COLOR;
	}

	protected void GetRankIcon()
	{
		m_StarIconList = new List<UISprite>();
		m_SlotIconList = new List<UISprite>();

		var rankCount = m_RankRoot.transform.childCount;
		GameObject rank;

		for (int ii = 0; ii < rankCount; ii++)
		{
			rank = m_RankRoot.transform.GetChild(ii).gameObject;
			rank.SetActive(false);

			if(rank.name.Contains("RankStar") == true)
				m_StarIconList.Add(rank.GetComponent<UISprite>());
			else
			if (rank.name.Contains("Slot") == true)
				m_SlotIconList.Add(rank.GetComponent<UISprite>());
		}

		m_SlashLabel.gameObject.SetActive(false);
	}

	public void SetItemID(int item_id)
	{
		// The ID is stored even if the lookup below fails, and then the icon, frame and name keep
		// their old values.
		m_ID = item_id;
		var item_data = GlobalResources.GLOBAL_RESOURCES.itemData;
		var id_data = item_data.find(item_id);

		if (id_data == null)
			return;

		AtlasResources.inst.SetItemSpriteAtlas(m_IconSprite, id_data.iconPath);
		// The frame's atlas is copied after the icon's atlas is set, so both draw from the same
		// atlas.
		m_IconWaku.atlas = m_IconSprite.atlas;

		m_NameLabel.text = id_data.jpName;

		if (id_data.itemKind == 6 || id_data.itemKind == 7)
			m_IconWaku.spriteName = WAKU_BLUE;
		else
			m_IconWaku.spriteName = WAKU_WHITE;
	}
}
