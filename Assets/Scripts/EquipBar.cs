/*
 * Drives one row of an equipment list UI. Awake finds the row's child objects by path and prepares
 * the rank icons, so it must run before any other member is used. Callers set m_Bag, then pass a
 * server response to SetWeaponInfo or SetArmorInfo. Those methods fill the labels, the element
 * icon and the slot icons, and mark the row as filled. SetNoneBar turns the row back into an
 * empty-slot display.
 */
using UnityEngine;

//---------装備用のバーを生成/更新するクラス---------
public class EquipBar : MonoBehaviour
{
	const string FILL_SLOT_ICON  = "Jewel_yellow";
	const string EMPTY_SLOT_ICON = "Jewel_space";

	public bool m_isEquip;
	/// <summary>
	/// Becomes true once SetWeaponInfo or SetArmorInfo has run; GetisEquipItem reports it.
	/// </summary>
	public bool m_isExist;
	public InventoryListResponsePacket.Bag m_Bag;

	private GameObject  m_NameLabel;
	private GameObject  m_EffectLabel;
	public GameObject  m_EMark;
	private GameObject  m_IconImage;

	public ItemInfoWeaponResponsePacket  m_WeaponPacket = null;
	public ItemInfoClothingResponsePacket  m_ClothPacket = null;

	[SerializeField] private UILabel m_SlashLabel;
	[SerializeField] private UIGrid  m_RankRoot;

	[SerializeField] private UISprite m_ElementIcon;

	public UIGrid RankIconRoot
	{
		set { m_RankRoot = value; }
		get { return m_RankRoot; }
	}

	protected ItemBarCommonParts CommonParts;

	//生成時に各オブジェクトを取得
	//--------------------------------------------
	void Awake()
	{
		m_isEquip  = false;
		m_isExist = false;

		// Each Find path must match the prefab's hierarchy; if a child is missing, the call throws
		// here.
		m_NameLabel     = this.gameObject.transform.Find("Name_Label").gameObject;
		m_EffectLabel   = this.gameObject.transform.Find("Effect_Label").gameObject;
		m_EMark         = this.gameObject.transform.Find("EquipICON").gameObject;
		m_IconImage     = this.gameObject.transform.Find("IconMask/ItemIcon").gameObject;
		m_WeaponPacket = null;//武器の情報入れるとこ
		m_ClothPacket = null;

		CommonParts.GetRankIcon(m_RankRoot, m_SlashLabel);

		m_ElementIcon.enabled = false;
	}

	public bool IsEmark
	{
		get { return m_isEquip; }
		// Keeps the flag and the marker's visibility in step; writing m_isEquip directly would
		// leave the marker unchanged.
		set { m_isEquip = value; m_EMark.SetActive( value ); }
	}

	//--------------------------------------------
	public void SetPosY(float in_PosY)
	{
		Vector3 m_orgPos = this.gameObject.transform.localPosition;
		// Only y is replaced: x is kept and z is forced to 0.
		this.gameObject.transform.localPosition = new Vector3(m_orgPos.x, in_PosY, 0 );
	}

	//--------------------------------------------
	public void SetLabel(string in_Name, string in_Effect)
	{
			m_NameLabel.GetComponent<UILabel>().text = in_Name;
			m_EffectLabel.GetComponent<UILabel>().text = in_Effect;
	}

	//--------------------------------------------
	/// <summary>
	/// アイテム情報が設定済みかどうかを返します
	/// </summary>
	/// <returns>設定有無</returns>
	private bool GetisEquipItem()
	{
		return m_isExist;
	}

	//--------------------------------------------
	public void SetWeaponInfo(ItemInfoWeaponResponsePacket resPacket)
	{
		m_WeaponPacket = resPacket;
		string name = string.Empty;
		string effect = string.Empty;
		// name and effect are set inside the callback. SetLabel below shows whatever they hold
		// once this call returns, so both stay empty if the callback has not run by then.
		CommonUtil.GetWeaponUniqueInfo(m_Bag, resPacket, (uniqueInfo) =>
		{
			name = uniqueInfo.name;
			effect = uniqueInfo.param;
			// An empty path hides the icon, so an element from earlier data does not linger on the
			// row.
			if (uniqueInfo.ElementIconPath != string.Empty)
			{
				m_ElementIcon.enabled = true;
				m_ElementIcon.spriteName = uniqueInfo.ElementIconPath;
			}
			else
			{
				m_ElementIcon.enabled = false;
			}
			ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(uniqueInfo.BagItem.itemNo);

			// Item data with slot_cap 0 overrides the packet. For example, an item with slot_cap 0
			// and a packet with slot_cap 3 shows 0 slots; if the item is not found, the packet's 3
			// is used.
			CommonParts.SetSlotIcon(resPacket, m_Bag.monster_type, (item != null && item.slot_cap == 0) ? 0 : resPacket.slot_cap);

		}, true);

		SetLabel(name, effect);
		m_isExist = true;
	}

	//--------------------------------------------
	public void SetArmorInfo(ItemInfoClothingResponsePacket resPacket)
	{
		m_ClothPacket = resPacket;
		string name = string.Empty;
		string effect = string.Empty;
		CommonUtil.GetClothUniqueInfo(m_Bag, resPacket, (uniqueInfo) =>
		{
			name = uniqueInfo.name;
			effect = uniqueInfo.param;
			if (uniqueInfo.ElementIconPath != string.Empty)
			{
				m_ElementIcon.enabled = true;
				m_ElementIcon.spriteName = uniqueInfo.ElementIconPath;
			}
			else
			{
				m_ElementIcon.enabled = false;
			}
			ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(uniqueInfo.BagItem.itemNo);
			// Same slot rule as the weapon path above.
			CommonParts.SetSlotIcon(resPacket, m_Bag.monster_type, (item != null && item.slot_cap == 0) ? 0 : resPacket.slot_cap);

		}, true);

		SetLabel(name, effect);
		m_isExist = true;
	}

	//--------------------------------------------
	public void ChangeIconImage(string in_spriteName)
	{
		AtlasResources.inst.SetItemSpriteAtlas(m_IconImage.GetComponent<UISprite>(), in_spriteName);
	}

	//--------------------------------------------
	public void SetNoneBar()
	{
		// Shows the empty-slot text from the string table, clears the effect and element icon, and
		// resets the shared rank and slot parts; m_isExist is left as is.
		m_NameLabel.GetComponent<UILabel>().text   = StringTable.GetStringTable(StringTable.TableData.TAEBLE_PLAYDATA_PARTS_IS_EMPTY);
		m_EffectLabel.GetComponent<UILabel>().text = string.Empty;

		m_ElementIcon.enabled = false;

		CommonParts.Reset();
	}
}
