/*
 * Shows one stored item as a row in a scrolling grid, with its icon, name, count, effect text and
 * a detail string built from item data. Start attaches a drag component that scrolls the parent
 * grid. Update turns the row's collider on only while the grid's offset is near the row, so only
 * nearby rows take clicks. InfoUpdate(ItemInfo) stores the info and then fills the labels. A click
 * passes the item and its detail to the manager unless the row's mark reads "Setting".
 */
using UnityEngine;
public class GuildGarageBar : MonoBehaviour {	
	[SerializeField] private UILabel m_itemNameLabel = null;
	[SerializeField] private UILabel m_itemNumLabel = null;
	[SerializeField] private UILabel m_itemEffectLabel = null;
	[SerializeField] private UISprite m_itemTexture = null;
	[SerializeField] private UILabel m_equipMark = null;
	[SerializeField] private UISlicedSprite m_buttonBack = null;
	private string m_itemDetail = null;
	private Transform m_grid = null;
	private UIDragObject dObj;
	private Collider m_collider;
	public Color m_buttonColor;
	public ItemInfo m_itemInfo = null;
	public GuildGarageInputExec.GarageKind m_garageKind;
	private float windowSize = 200f;
	void Start () {
		m_collider = transform.GetComponent<Collider>();
		m_grid = transform.parent;
		dObj = gameObject.AddComponent<UIDragObject>();
		// Scale (0,1,0) limits dragging to the vertical axis, so the grid only scrolls up and
		// down.
		dObj.scale = new Vector3(0,1,0);
		dObj.scrollWheelFactor = 1;
		dObj.restrictWithinPanel = true;
		dObj.momentumAmount = 5;
		dObj.target = m_grid;
	}

	void Update () {
		Vector3 pos = m_grid.localPosition;
		// For a row at y -600 with the grid at y 300, -300 is above -600+200, so the second test
		// disables the row's collider.
		if((-pos.y) < transform.localPosition.y - windowSize) {
			m_collider.enabled = false;
		}
		else if ((-pos.y) > transform.localPosition.y + windowSize) {
			m_collider.enabled = false;
		}
		else {
			m_collider.enabled = true;
		}
	}

	public void InfoUpdate()
	{
		//アイテムの詳細情報を入力
		if(m_itemInfo.m_itemUniqueID > 0)
		{
			// Reached only for a positive unique ID, and the item number keys the lookup of
			// description, icon and status data.
			var element = GlobalResources.GLOBAL_RESOURCES.itemData.find((int)m_itemInfo.m_itemNo);
			string expNum = element.jpDescription;
			// An empty description adds no padding lines, so the detail then starts with one
			// newline and the status text.
			if (expNum != "")
			{
				m_itemDetail = "\n" + expNum + "\n";
			}
			else
			{
				m_itemDetail = expNum;
			}
			m_itemDetail = m_itemDetail + "\n" + ItemBagUIManager.ItemStatusText(element,m_itemInfo,GuildGarageManager.m_inst.m_equipStatus,GuildGarageManager.m_inst.m_equipElementData, null);

			m_itemInfo.m_itemTexture = element.iconPath;
			m_itemTexture.spriteName = m_itemInfo.m_itemTexture;
			m_itemNameLabel.text = m_itemInfo.m_itemName;
			m_itemNumLabel.text = "numOwned:" + m_itemInfo.m_itemNum.ToString();
			m_itemEffectLabel.text = ItemBagUIManager.ItemEffectGet(m_itemInfo);
		}
		else
		{
			m_itemTexture.spriteName = "Empty";
			m_itemNameLabel.text = m_itemInfo.m_itemName;
			m_itemNumLabel.text = m_itemInfo.m_itemNum.ToString();
			m_itemEffectLabel.text = "";
			GetComponent<Collider>().enabled = false;
		}
	}

	public ItemInfo InfoUpdate(ItemInfo in_info)
    {
		m_itemInfo = in_info;
		InfoUpdate();

		return m_itemInfo;
	}

	public void EquipMarkActiveChange(bool in_EquipOrShortcut, bool in_active)
	{
		if(m_equipMark.enabled != in_active)
        {
			m_equipMark.enabled = in_active;
        }
		// When hiding, the text and colors are left as they were.
		if (!in_active)
        {
			return;
        }

		if (in_EquipOrShortcut) {
			m_equipMark.text = "Equip";
			m_equipMark.color = new Color (1,0,0);
		} else {
			m_equipMark.text = "Setting";
			// Shortcut marks get light blue text with a blue outline, while Equip marks keep any
			// earlier effect color.
			m_equipMark.color = new Color (0,0.78431374f,1);
			m_equipMark.effectColor = new Color (0,0,1);
		}
	}

	void OnClick() {
		// A row marked "Setting" takes no input and has the manager show a message instead.
		if (m_equipMark.enabled && m_equipMark.text == "Setting") {
			GuildGarageManager.m_inst.MessageCreate ("other bar selecting");
			return;
		}
		GuildGarageManager.m_inst.InputWindowMove (m_garageKind, m_itemInfo, m_itemDetail, m_itemEffectLabel.text);
	}
}
