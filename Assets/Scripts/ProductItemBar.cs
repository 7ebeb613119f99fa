/*
 * Shows one row of an item list: the name, effect, icon, element icon and rank of an ItemElement.
 * A click is reported by message to a receiver, and BackColorCheck switches the row between its
 * selected and normal look. InfoUpdate must run before any click or GetInfos, because it sets the
 * receiver, the element and the index. Each frame, Update disables the row's collider when the row
 * lies outside the clip area of the grandparent panel.
 */
using UnityEngine;

public class ProductItemBar : MonoBehaviour {
	[SerializeField]
	private	UILabel	ItemNameLabel;
	[SerializeField]
	private	UILabel ItemNumLabel;
	[SerializeField]
	private	UILabel	ItemEffectLabel;
	[SerializeField]
	private	UISlicedSprite	Background;
	[SerializeField]
	private UISprite ElementIcon;
	[SerializeField]
	private	UIGrid	RankRoot;
	[SerializeField]
	private	Transform itemIconRoot;

	protected	ItemBarCommonParts	CommonParts;
	private	int		index;
	private	GameObject	eventReceiver;
	private	string		callWhenSelected;
	private	ItemElement	element;


	private ItemIcon itemIcon;



	private readonly string NON_SELECT_SPRITE = "InventoryWindow/ItemBar_Window";
	private readonly string SELECT_SPRITE = "MaterialWindow/SelectItemBar_Window";

	private readonly Color32 NON_SELECT_COLOR = new Color32(255, 255, 255, 255);
	private readonly Color32 SELECT_COLOR = new Color32(0x54, 0xFF, 0x00, 0x50);

	private	readonly	int		WINDOW_HALF_SIZE = 250;


	public	void	GetInfos( System.Action< ItemElement, int > dst )
	{
		dst( element, index );
	}

	void Awake(){
		CommonParts.GetRankIcon (RankRoot);

		ElementIcon.enabled = false;
		itemIcon = ItemIcon.Create (itemIconRoot);
	}
	
	void Start () {
		// Caches the scrolling parent and the panel two levels up, and Update reads both every
		// frame.
		parent = transform.parent;	
		m_panel = parent.parent.GetComponent<UIPanel>();
	}

	private	UIPanel	m_panel;
	private	Transform		parent;

	void Update () 
	{
		var region = m_panel.clipRange;

		// The clip center is shifted into the parent's space. With clip y 0, parent y 600 and the
		// row at -100, -600 < -350, so the row is disabled. With the row at -500, neither test
		// holds and it stays enabled.
		if( ( region.y - parent.localPosition.y ) > transform.localPosition.y + WINDOW_HALF_SIZE )	//上
		{
			GetComponent<Collider>().enabled = false;
		}
		else if( ( region.y - parent.localPosition.y ) < transform.localPosition.y - WINDOW_HALF_SIZE )	//下
		{
			GetComponent<Collider>().enabled = false;
		}
		else
		{
			GetComponent<Collider>().enabled = true;
		}
	}

	public	void	InfoUpdate( GameObject in_eventReceiver, string callName, ItemElement ele, int in_index )
	{
		eventReceiver = in_eventReceiver;
		callWhenSelected = callName;

		element = ele;
		index = in_index;

		ItemNameLabel.text = element.jpName;
		ItemEffectLabel.text = ItemBagUIManager.ItemEffectGet(element);
		
		itemIcon.SetItemInfo(element);

		ElementIcon.enabled = false;
		ItemElementFixEquipElement	work_data = ele.GetElementFixEquipElement();
		if( work_data != null )
		{
			ElementIcon.enabled = true;
			ElementIcon.spriteName = work_data.GetElementIconPath();
		}

		CommonParts.SetInfo( element,false );
	}

	private	void	OnClick()
	{
		// DontRequireReceiver means a missing method raises no error. The row itself is passed as
		// the argument.
		eventReceiver.SendMessage( callWhenSelected, this, SendMessageOptions.DontRequireReceiver );
	}

	public	void	BackColorCheck( int in_index )
	{
		// The sprite and color are written only when the sprite differs, so calling this for every
		// row adds no work for rows that are unchanged.
		if( index == in_index )
		{
			if( Background.spriteName != SELECT_SPRITE )
			{
				Background.spriteName = SELECT_SPRITE;
				Background.color = SELECT_COLOR;
			}
		}
		else
		{
			if( Background.spriteName != NON_SELECT_SPRITE )
			{
				Background.spriteName = NON_SELECT_SPRITE;
				Background.color = NON_SELECT_COLOR;
			}
		}
	}
}
