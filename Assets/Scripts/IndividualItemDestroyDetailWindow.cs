/*
 * Shows a detail window for destroying some number of one inventory bag item. Create spawns the UI
 * and links it to the bag window. Awake fills the fixed labels and a weight message. SetInfo must
 * then be called with a bag entry: it loads the item's description asynchronously, resets the
 * scroll panel and bounds the count input by the stack size. Clicking the decide button opens a
 * yes/no dialog that, on yes, passes the entry and the chosen count to the bag window's
 * DestroySelect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * 個別ウィンドウ - アイテム破棄の詳細ウィンドウ.
 */
public class IndividualItemDestroyDetailWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel = null;

	[SerializeField]
	private UILabel m_DestroyButtonLabel = null;

	[SerializeField]
	private UILabel m_CountTextLabel = null;

	[SerializeField]
	private UILabel m_MassegeTextLabel = null;

	[SerializeField]
	private UILabel m_ItemNameLabel = null;

	[SerializeField]
	private UISprite m_ItemTexture = null;

	[SerializeField]
	private UISprite m_FrameTexture = null;

	[SerializeField]
	private UILabel m_ItemDetailLabel = null;

	[SerializeField]
	private UILabel m_ItemEffectLabel = null;

	[SerializeField]
	private UISprite m_ElementIcon = null;

	[SerializeField]
	private UIGrid m_RankRoot = null;

	[SerializeField]
	private UILabel m_SlashLabel = null;

	[SerializeField]
	private CountInput m_CountInput = null;
	
	
	[SerializeField]
	private UIPanel m_ParentPanel = null;
	
	[SerializeField]
	private GameObject m_BarWindow = null;
	
	/// <summary>
	/// Restored by every SetInfo, so a panel scrolled during an earlier display opens at the same
	/// place again.
	/// </summary>
	private readonly Vector3 DEFAULT_PANEL_POS = new Vector3 (-15.0f, 15.0f, 0.0f);
	private readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0.0f, 0.0f, 430.0f, 280.0f);

	/// <summary>
	/// Bag entry from the latest SetInfo call, read later by the confirmation callback.
	/// </summary>
	private InventoryListResponsePacket.Bag m_Bag = default(InventoryListResponsePacket.Bag);

	/// <summary>
	/// Set only by Create; this window receives the destroy request.
	/// </summary>
	private IndividualItemDestroyBagWindow m_IndividualBagWindow = null;
	protected ItemBarCommonParts CommonParts;

	public static IndividualItemDestroyDetailWindow Create(IndividualItemDestroyBagWindow bag)
	{
		// The returned window still needs SetInfo before it shows any item.
		IndividualItemDestroyDetailWindow window = CommonApiBase.CreateUi("WindowScript", "individual_item_destroy_detail_window").GetComponent<IndividualItemDestroyDetailWindow>();
		window.m_IndividualBagWindow = bag;
		return window;
	}

	protected override void Awake()
	{
		base.Awake();
		
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.ES_BAG_13);
		m_DestroyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ES_BAG_12);
		m_CountTextLabel.text = StringTable.GetStringTable(StringTable.TableData.ES_BAG_26);
		m_MassegeTextLabel.text = string.Empty;
		
		//　説明文
		ConstElement reviveweight = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.REVIVAL_ITEM_NO);
		// The message stays empty when the constant or its item is missing. The constant's first
		// value is parsed as an item ID, and int.Parse throws if it is not numeric.
		if(null != reviveweight)
		{
			int itemID = int.Parse(reviveweight.value[0]);
			
			ItemElement ItemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemID);
			if(null != ItemElement)
			{
				m_MassegeTextLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.ES_BAG_23), ItemElement.weight);
			}
		}

		// Stays hidden until SetInfo's callback finds a non-empty attribute icon name.
		m_ElementIcon.enabled = false;
		CommonParts.GetRankIcon(m_RankRoot, m_SlashLabel);
	}

	public void SetInfo(InventoryListResponsePacket.Bag in_Bag)
	{
		// The connect dialog opened here is closed only at the end of the description callback,
		// after every field is filled.
		CommonUtilBase.CreateConnectDialog();

		m_Bag = in_Bag;

		StartCoroutine(ItemDescription.SetDescription(m_Bag, 0, (ItemDescription.ItemDescInfo dec) => {
			m_ItemDetailLabel.text = dec.desc;
			m_ItemNameLabel.text = dec.name;

			m_FrameTexture.atlas = m_ItemTexture.atlas;
			m_FrameTexture.spriteName = dec.iconwakuName;

            CommonParts.SetDescription(dec);

			// 属性アイコンが空じゃなかったら表示を切り替える
			if(!dec.attIconName.Equals(string.Empty))
			{
				m_ElementIcon.enabled = true;
				m_ElementIcon.spriteName = dec.attIconName;
			}
			else
			{
				m_ElementIcon.enabled = false;
			}
			AtlasResources.inst.SetItemSpriteAtlas(m_ItemTexture, dec.iconPath);

			// アイテム詳細
			m_ItemEffectLabel.text = dec.param;

			// ほんの少しの余白を持たせておく
			float t_ItemDetailScale = (m_ItemDetailLabel.relativeSize.y * m_ItemDetailLabel.transform.localScale.y);
			// Label height in local units is its relative height times its y scale. If that comes
			// within 10 units of the bar window's y position, the bar's collider is turned off.
			// For example, a height of 200 with the bar at y 205 gives 200 > 195, so the collider
			// is disabled.
			if(t_ItemDetailScale > (m_BarWindow.transform.localPosition.y - 10.0f))
			{
				m_BarWindow.GetComponent<Collider>().enabled = false;
			}
			else
			{
				m_BarWindow.GetComponent<Collider>().enabled = true;
			}
		
			CommonUtilBase.DeleteConnectDialog();
		}));

		// 再表示したときに座標をデフォルトの値に戻す
		m_ParentPanel.transform.localPosition = DEFAULT_PANEL_POS;
		m_ParentPanel.clipRange = DEFAULT_PANEL_CLIPRANGE;
        

		// Range is 1 to the stack size and starts at the full stack, so confirming without changes
		// destroys every item in the entry.
		m_CountInput.MinCnt = 1;
		m_CountInput.MaxCnt = m_Bag.itemCount;
		m_CountInput.NowCnt = m_Bag.itemCount;
	}

	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		// Runs once: break ends the loop after the name check, so any button other than
		// button_decide does nothing.
		while(true)
		{
			string selectButtonName = component.name;
			if(selectButtonName == "button_decide")
			{
                YesNoExec dialog = YesNoExec.Create(
                    (bool res) => {
                    		if(res)
                    		{
                    			// Reads NowCnt when the player answers, not when the dialog
                    			// opened.
                    			m_IndividualBagWindow.DestroySelect(m_Bag, m_CountInput.NowCnt);
                    		}
                    }, 
                    StringTable.GetStringTable(StringTable.TableData.ES_298), 
                    (string.Format(StringTable.GetStringTable(StringTable.TableData.ES_304), (m_ItemNameLabel.text + "を" + m_CountInput.NowCnt)) + "個 " + StringTable.GetStringTable(StringTable.TableData.ES_305))
                );
                    
     	        // Only z changes, to -650; x and y keep the position set by YesNoExec.Create.
     	        dialog.transform.localPosition = new Vector3(dialog.transform.localPosition.x, dialog.transform.localPosition.y, -650.0f);
			}
			break;
		}
		yield break;
	}

	public List<GameObject> GetFocusObjList()
	{
		// Returned in this order: the bar window, the count input's three decrement buttons, then
		// the destroy button (the parent of its label).
		List<GameObject> buttonList = new List<GameObject>();
	
		buttonList.Add(transform.Find("BarWindowScript")					.gameObject);
		buttonList.Add(m_CountInput.transform.Find("Button_-1")				.gameObject);
		buttonList.Add(m_CountInput.transform.Find("Button_-10")			.gameObject);
		buttonList.Add(m_CountInput.transform.Find("Button_-100")			.gameObject);
		buttonList.Add(m_DestroyButtonLabel.transform.parent				.gameObject);
		return buttonList;
	}
}
