/*
 * Shows the popup for receiving goods bought at a street stall. The caller fills in the title,
 * message and item bar, sets the optional premium ticket text, and may call SetModal. Awake
 * registers the OK button for focus. Start sets the button's label and registers the window object
 * with CommonApiBase. A click on the matching button hides the window.
 */
using System.Collections.Generic;
using UnityEngine;

// 街中店舗の購入商品の受け取り

public class StStallReturnItemWindow : UiPanelControl
{
    [SerializeField] private DispItemBarBase m_DispItemBar;
    [SerializeField] private GameObject m_OKButtonObj;
    [SerializeField] private GameObject m_TitleLabelObj;
    [SerializeField] private GameObject m_MessageObj;
	[SerializeField] private GameObject m_PremiumTicketMessageObj;

    private readonly string WAKU_WHITE = CommonAtlasName._9tupl5h3dsaf;
    private readonly string WAKU_BLUE = CommonAtlasName._6qd4dfzfc44f;

    public StStallReturnItemWindow() : base() {}

    protected override void Awake()
    {
        base.Awake();

		// Runs in Awake, before Start, so m_OKButtonObj must already be assigned in the inspector.
		SetFocus();
	}

	private void Start()
	{
		m_OKButtonObj.transform.Find(CommonBtnName._2p3wvb9pzz8n).GetComponent<UILabel>().text = StringTable.GetStringTable(StringTable.TableData.CommonYesNoWindow2);

		CommonApiBase.AddDeleteUIObject(gameObject);
	}

    public override void OnChildClick(UnityEngine.GameObject component){
        string name = component.name;

        // Only this one button name reacts, and the window is deactivated, not destroyed, so it
        // can be shown again.
        if (name == CommonBtnName._2nk64zdd9td8) {
            gameObject.SetActive(false);
        }
    }

    public void SetText(string in_Title, string in_Message, string in_Name, int in_ItemCount, string in_IconPath, ItemElement ele, int totalslot){
        m_TitleLabelObj.GetComponent<UILabel>().text = in_Title;
        m_DispItemBar.NameLabel.text = in_Name;
        m_DispItemBar.ItemCountLabel.text = in_ItemCount.ToString();
        m_MessageObj.GetComponent<UILabel>().text = in_Message;
        m_DispItemBar.SetItemIcon(ele);
        m_DispItemBar.CommonParts.SetInfo(ele, totalslot);
    }

    public void SetItemInfo(InventoryListResponsePacket.Bag info, ItemInfoWeaponResponsePacket wep, ItemElement itemElement, string param)
    {
        this.m_DispItemBar.ParamLabel.text = param;
        this.m_DispItemBar.SetItemIcon(itemElement);

        // The slot capacity, count and item numbers come from the weapon response, so wep must be
        // non-null here.
        this.m_DispItemBar.CommonParts.SetInfoEx(info, wep.slot_cap, wep.slot_cnt, wep.slot_item_no);
    }

	public void SetPremiumTicketText(bool enable)
	{
		if(enable)
		{
			ItemElement element = null;
			int? ticketid = StreetStallManager.inst.PremiumTicketItemNo;
			// The item lookup runs only when the manager reports a ticket item number.
			if(ticketid.HasValue)
			{
				element = GlobalResources.GLOBAL_RESOURCES.itemData.find((int)ticketid);
			}

			// The ticket item's display name fills the placeholder in the table string.
			m_PremiumTicketMessageObj.GetComponent<UILabel>().text = string.Format(StringTable.GetStringTable(StringTable.TableData.StallReturnItemPresentTicketText), element.jpName);
		}
		else
		{
			m_PremiumTicketMessageObj.GetComponent<UILabel>().text = string.Empty;
		}
	}

	public void SetModal()
	{
		GameObject panel = transform.Find(LobbyBtnName._4h9993ccrvot).gameObject;
		BoxCollider collider	= panel.AddComponent<BoxCollider>();
		// The collider is sized at 1.5 times the root size in the panel's local units. For
		// example, a width of 1280 with scale x of 2 gives 960 local units, which covers 1920 in
		// world units.
		collider.size			= new Vector3((GameSystemBase.UIRootWidth/panel.transform.localScale.x) * 1.5f, (GameSystemBase.UIRootHeight/panel.transform.localScale.y) * 1.5f, 1.0f);

		// プレイヤーにカメラが寄った時の画面から見えないように奥にずらす.
		Vector3 modalScale = gameObject.transform.position;
		// The depth scales with the world z scale, so a lossyScale.z of 0.5 puts the window at
		// world z of -300.
		modalScale.z = -600.0f * gameObject.transform.lossyScale.z;
		gameObject.transform.position = modalScale;
	}

    private void SetFocus()
    {
        List<GameObject> tmpBtnObjects = new List<GameObject>();
        tmpBtnObjects.Add(m_OKButtonObj);
        UIFocusableComponent.CreateAndSetFocus(tmpBtnObjects.ToArray(), UIFocusableComponent.OperationMode.ALL_ENABLE, gameObject);
    }
}
