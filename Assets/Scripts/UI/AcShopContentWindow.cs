/*
 * Init stores the category, stops any earlier build and starts CreateBarTask, which clears the old
 * bars and then creates the new ones over several frames. Gacha bars come first and product bars
 * after them, taken from AcShopManager.Inst. m_BarList, m_Products and m_IsBarCreating are shared
 * by the build, by click handling and by focus handling, so clicks are ignored until a build ends.
 * When the build ends it lays the grid out, resets the scroll and asks the top window to refresh
 * its focus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The content area of the shop top window: one icon bar for each gacha or product of the
/// selected category. A bar click opens the gacha window or the item-buy window through the top
/// window.
/// </summary>
public class AcShopContentWindow : UiPanelControl
{
	/// <summary>
	/// Used both as the resource name under the shop prefab folder and as the name of the created
	/// object.
	/// </summary>
	private const string PREFAB_NAME = "AcShopContentWindow";
	// Bars made per frame while a category is being built.
	private const int BAR_CREATE_PER_FRAME = 4;

	[SerializeField] private UIGrid m_Grid = null;
	[SerializeField] private UIDraggablePanel m_DragPanel = null;

	private AcShopTopWindow m_TopWindow;
	private AcShopTopWindow.AcShopCategory m_SelectCategory = AcShopTopWindow.AcShopCategory.NON;
	private List<AcShopIconBar> m_BarList = new List<AcShopIconBar>();
	private ACShopProductData[] m_Products;
	private bool m_IsBarCreating;

	public AcShopTopWindow.AcShopCategory SelectCategory { get { return m_SelectCategory; } }
	public bool IsBarCreating { get { return m_IsBarCreating; } }

	/// <summary>Makes the content area for the top window; the caller parents it under the window.</summary>
	public static AcShopContentWindow Create(AcShopTopWindow topWindow)
	{
		GameObject prefab = (GameObject)Resources.Load(ResourcesPath.ASSETS_BUNDLE_PREFAB_UI + AcShopWindow.AcShopPath + PREFAB_NAME);
		// Without the prefab, a bare object gets the component, but m_Grid is then null, so
		// CreateBarTask ends without making bars.
		GameObject obj = (prefab != null) ? (GameObject)Object.Instantiate(prefab) : new GameObject(PREFAB_NAME);
		obj.name = PREFAB_NAME;
		AcShopContentWindow window = obj.GetComponent<AcShopContentWindow>();
		if (window == null)
		{
			window = obj.AddComponent<AcShopContentWindow>();
		}
		window.m_TopWindow = topWindow;
		return window;
	}

	/// <summary>Shows the bars of the category; IsBarCreating stays true until all are made.</summary>
	public void Init(AcShopTopWindow.AcShopCategory category)
	{
		m_SelectCategory = category;
		m_IsBarCreating = true;
		// Stopping the previous build before starting the new one keeps two tasks from adding bars
		// to m_BarList at once; ClearBars then removes any bars the stopped task had already made.
		StopAllCoroutines();
		StartCoroutine(CreateBarTask(category));
	}

	private IEnumerator CreateBarTask(AcShopTopWindow.AcShopCategory category)
	{
		ClearBars();
		AcShopManager manager = AcShopManager.Inst;
		GameObject prefab = (GameObject)Resources.Load(AcShopIconBar.PREFAB_PATH);
		// m_IsBarCreating is cleared on this early exit too, or every later click would be
		// ignored.
		if (manager == null || prefab == null || m_Grid == null)
		{
			m_IsBarCreating = false;
			yield break;
		}

		// Some categories (sale, beginner, voice, emotion, furniture) yield both gachas and
		// products, so one list shows both kinds.
		GachaDetailInfo[] gachas = GetGachas(manager._GachaInfoDatas, category);
		m_Products = GetProducts(manager, category);
		int made = 0;
		if (gachas != null)
		{
			foreach (GachaDetailInfo info in gachas)
			{
				if (info == null) continue;
				AcShopIconBar bar = CreateBar(prefab);
				bar._ProductType = AcShopIconBar.ProductType.Gacha;
				bar.ProductID = info.gacha_id;
				bar.NameText = info.name;
				if (++made % BAR_CREATE_PER_FRAME == 0) yield return null;
			}
		}
		if (m_Products != null)
		{
			foreach (ACShopProductData data in m_Products)
			{
				if (data == null) continue;
				AcShopIconBar bar = CreateBar(prefab);
				bar._ProductType = AcShopIconBar.ProductType.Item;
				bar.ProductID = data.product_id;
				bar.ProductData = data;
				bar.Element = GlobalResources.GLOBAL_RESOURCES.itemData.find(data.game_id);
				bar.NameText = data.name;
				if (++made % BAR_CREATE_PER_FRAME == 0) yield return null;
			}
		}
		// Runs once after every bar exists, so the layout is not recalculated for each bar.
		m_Grid.Reposition();
		if (m_DragPanel != null)
		{
			m_DragPanel.ResetPosition();
		}
		m_IsBarCreating = false;
		if (m_TopWindow != null)
		{
			m_TopWindow.UpdateFocus(true);
		}
	}

	private AcShopIconBar CreateBar(GameObject prefab)
	{
		GameObject obj = m_Grid.gameObject.AddChild(prefab);
		AcShopIconBar bar = obj.GetComponent<AcShopIconBar>();
		m_BarList.Add(bar);
		return bar;
	}

	private void ClearBars()
	{
		foreach (AcShopIconBar bar in m_BarList)
		{
			if (bar != null)
			{
				// Destroy takes effect only at the end of the frame, so the bar is unparented
				// first to keep it out of a grid Reposition in the same frame.
				bar.transform.parent = null;
				Destroy(bar.gameObject);
			}
		}
		m_BarList.Clear();
		m_Products = null;
	}

	private static GachaDetailInfo[] GetGachas(GachaInfoDatas datas, AcShopTopWindow.AcShopCategory category)
	{
		if (datas == null) return null;
		switch (category)
		{
			case AcShopTopWindow.AcShopCategory.AVA_GACHA_ID: return datas.AvatarDetails.ToArray();
			case AcShopTopWindow.AcShopCategory.ITEM_GACHA_ID: return datas.ItemDetails.ToArray();
			case AcShopTopWindow.AcShopCategory.EQUIP_GACHA_ID: return datas.EquipDetails.ToArray();
			case AcShopTopWindow.AcShopCategory.PET_ID: return datas.PetDetails.ToArray();
			case AcShopTopWindow.AcShopCategory.SALE_ID: return datas.GetCampaignDetails();
			case AcShopTopWindow.AcShopCategory.TICKET_GACHA_ID: return datas.GetTicketDetails();
			case AcShopTopWindow.AcShopCategory.BEGINNER_ID: return datas.BeginnerDetails.ToArray();
			case AcShopTopWindow.AcShopCategory.EVENT_ID: return datas.EventDetails.ToArray();
			case AcShopTopWindow.AcShopCategory.VOICE_GACHA_ID: return datas.VoiceDetails.ToArray();
			case AcShopTopWindow.AcShopCategory.EMOTION_GACHA_ID: return datas.EmotionDetails.ToArray();
			case AcShopTopWindow.AcShopCategory.FURNITURE_GACHA_ID: return datas.GetFurnitureDetails();
			case AcShopTopWindow.AcShopCategory.FREE_GACHA_ID:
				// The free gacha is a single entry, so it is wrapped in a one-element array.
				return datas.FreeDetailInfo != null ? new GachaDetailInfo[] { datas.FreeDetailInfo } : null;
		}
		return null;
	}

	private static ACShopProductData[] GetProducts(AcShopManager manager, AcShopTopWindow.AcShopCategory category)
	{
		switch (category)
		{
			// Categories not listed here get null, so they show gacha bars only; the recommend
			// category has products but no gacha case.
			case AcShopTopWindow.AcShopCategory.SALE_ID: return manager._CampaignProductData;
			case AcShopTopWindow.AcShopCategory.RECOMMEND_ID: return manager._RecommendProductData;
			case AcShopTopWindow.AcShopCategory.BEGINNER_ID: return manager._BeginnerProductData;
			case AcShopTopWindow.AcShopCategory.VOICE_GACHA_ID: return manager._VoiceProductData;
			case AcShopTopWindow.AcShopCategory.EMOTION_GACHA_ID: return manager._EmotionProductData;
			case AcShopTopWindow.AcShopCategory.FURNITURE_GACHA_ID: return manager._FurnitureProductData;
		}
		return null;
	}

	public override void OnChildClick(GameObject component)
	{
		if (m_IsBarCreating || m_TopWindow == null || AcShopManager.Inst == null || !AcShopManager.Inst.IsClick)
		{
			return;
		}
		AcShopIconBar bar = component.GetComponent<AcShopIconBar>();
		// The clicked object may be a child of a bar rather than the bar itself.
		if (bar == null)
		{
			bar = component.GetComponentInParent<AcShopIconBar>();
		}
		// Bars that are not in m_BarList are ignored, such as ones from a category that is already
		// being cleared.
		if (bar == null || !m_BarList.Contains(bar))
		{
			return;
		}
		if (bar._ProductType == AcShopIconBar.ProductType.Gacha)
		{
			GachaDetailInfo info = (AcShopManager.Inst._GachaInfoDatas != null) ? AcShopManager.Inst._GachaInfoDatas.GetInfo(bar.ProductID) : null;
			// When GetInfo finds nothing for the bar's id in the free category, the free gacha
			// entry is used instead.
			if (info == null && m_SelectCategory == AcShopTopWindow.AcShopCategory.FREE_GACHA_ID)
			{
				info = AcShopManager.Inst._GachaInfoDatas.FreeDetailInfo;
			}
			if (info != null)
			{
				m_TopWindow.ContentToGacha(info);
			}
		}
		else if (bar.ProductData != null)
		{
			// The whole product array of the category goes along with the chosen product.
			m_TopWindow.ContentToItemBuy(m_Products, bar.ProductData);
		}
	}

	/// <summary>The bars, in display order, for the top window's focus list.</summary>
	public List<GameObject> GetFocusObjList()
	{
		// Destroyed bars are skipped, so the list can be shorter than m_BarList.
		List<GameObject> list = new List<GameObject>();
		foreach (AcShopIconBar bar in m_BarList)
		{
			if (bar != null) list.Add(bar.gameObject);
		}
		return list;
	}

	/// <summary>Scrolls the bar list so the bar the focus cursor moves onto comes into view.</summary>
	public void SetOnScrollAction(UIFocusableComponent focus)
	{
		if (focus == null) return;
		focus.OnCursorMoveAction = (GameObject obj) =>
		{
			if (m_DragPanel == null || obj == null) return;
			int index = m_BarList.FindIndex(bar => bar != null && bar.gameObject == obj);
			// With at most one bar there is nothing to scroll, and the check also avoids dividing
			// by zero.
			if (index < 0 || m_BarList.Count <= 1) return;
			// With 5 bars, index 2 gives 2 / 4 = 0.5, which scrolls to the middle; the last bar
			// gives 1.
			float amount = index / (float)(m_BarList.Count - 1);
			m_DragPanel.SetDragAmount(0f, amount, true);
		};
	}
}
