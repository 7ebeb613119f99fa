/*
 * Drives one row of an item list, showing an inventory bag entry, a weapon or armor description,
 * or a placeholder when the slot holds nothing. SetBag is the main entry point. It looks up the
 * item definition by number, fills the icon, count and frame, and passes the bag to the shared
 * ItemBarCommonParts helper. When the bag holds no valid item it falls back to SetOffMode. The
 * weapon and armor setters fill the labels and the optional element icon, then pass their data to
 * the same helper.
 */
using UnityEngine;

public class AttachItemBar : MonoBehaviour
{
	public AttachItemBar()
	{
	}

	public global::InventoryListResponsePacket.Bag Bag
	{
		get
		{
			return this.m_Bag;
		}
	}

	public ItemElement Element
	{
		get
		{
			return this.m_Element;
		}
		set
		{
			this.m_Element = value;
		}
	}

	public bool IsOffMode
	{
		get
		{
			return this.m_IsOffMode;
		}
	}

	/// <summary>
	/// Gives the shared parts the rank grid and slash label, and hides the element icon and any
	/// assigned register mark, so the row starts blank until a setter shows them. CommonParts must
	/// already be assigned here, because it is dereferenced without a check.
	/// </summary>
	private void Awake()
	{
		this.CommonParts.GetRankIcon(this.m_RankRoot, this.m_SlashLabel);
		AttachItemBar.SetEnabled(this.m_ElementIcon, false);
		if (AttachItemBar.IsNotEqual(this.m_RegisterMark, null))
		{
			AttachItemBar.SetEnabled(this.m_RegisterMark, false);
		}
	}

	private void Start()
	{
		// Caches the parent transform and looks up a UIPanel on the grandparent; GetComponent
		// yields null if that object has none.
		this.m_ParentTr = AttachItemBar.GetParent(AttachItemBar.GetTransform(this));
		this.m_ParentPanel = AttachItemBar.GetParent(this.m_ParentTr).GetComponent<global::UIPanel>();
	}

	public void SetLabel(string in_name, string in_effect)
	{
		AttachItemBar.SetText(this.m_ItemNameLabel, in_name);
		AttachItemBar.SetText(this.m_ItemEffectLabel, in_effect);
	}

	/// <summary>
	/// Resets the row to its placeholder: the unknown-item sprite, the no-item text with an empty
	/// effect line, and the frame and element icon hidden. The count label and equip mark are
	/// optional fields, so each is hidden only when assigned.
	/// </summary>
	public void SetOffMode()
	{
		AttachItemBar.SetSpriteName(this.m_ItemTexture, "ri-item-unknown");
		this.SetLabel(AttachItemBar.GetTableString(global::StringTable.TableData.BAZAAR_NO_ITEM), string.Empty);
		AttachItemBar.SetEnabled(this.m_FrameTexture, false);
		AttachItemBar.SetEnabled(this.m_ElementIcon, false);
		this.CommonParts.Reset();
		if (AttachItemBar.IsNotEqual(this.m_ItemNumLabel, null))
		{
			AttachItemBar.SetEnabled(this.m_ItemNumLabel, false);
		}
		if (AttachItemBar.IsNotEqual(this.m_EquipMark, null))
		{
			AttachItemBar.SetEnabled(this.m_EquipMark, false);
		}
	}

	/// <summary>
	/// The bag is stored before the check, so Bag reports the last input even when the row falls
	/// back to the placeholder. Both numbers must be positive; for example, itemUniqueNo 0 with
	/// itemNo 12 goes to SetOffMode.
	/// </summary>
	public void SetBag(global::InventoryListResponsePacket.Bag in_Bag)
	{
		this.m_Bag = in_Bag;
		if (this.m_Bag.itemUniqueNo > 0L && this.m_Bag.itemNo > 0)
		{
			global::ItemElement element = AttachItemBar.FindItem(GlobalResources.GLOBAL_RESOURCES.itemData, in_Bag.itemNo);
			this.m_Element = element;
			if (AttachItemBar.IsNotEqual(this.m_ItemNumLabel, null))
			{
				AttachItemBar.SetEnabled(this.m_ItemNumLabel, true);
				AttachItemBar.SetText(this.m_ItemNumLabel, this.m_Bag.itemCount.ToString());
			}
			// The frame is then given the atlas the icon ended up on, so both sprites draw from
			// the same atlas.
			global::AtlasResources.inst.SetItemSpriteAtlas(this.m_ItemTexture, this.m_Element.iconPath);
			AttachItemBar.SetEnabled(this.m_FrameTexture, true);
			AttachItemBar.SetAtlas(this.m_FrameTexture, AttachItemBar.GetAtlas(this.m_ItemTexture));
			AttachItemBar.SetEnabled(this.m_ElementIcon, false);
			// Item kinds 6 and 7 use the plain frame sprite; every other kind uses the accessory
			// frame.
			if (this.m_Element.itemKind != 6 && this.m_Element.itemKind != 7)
			{
				AttachItemBar.SetSpriteName(this.m_FrameTexture, "ri-item-accessory");
			}
			else
			{
				AttachItemBar.SetSpriteName(this.m_FrameTexture, "ri-item-frame");
			}
			// Returning here skips the SetOffMode call below, which handles only the invalid-bag
			// case.
			this.CommonParts.SetInfoEx(in_Bag);
			return;
		}
		this.SetOffMode();
	}

	public void SetWeaponInfo(global::CommonUtilBase.WeaponUniqueInfos weapon)
	{
		this.SetLabel(weapon.name, weapon.param);
		// The element icon is hidden when the path equals the empty string and otherwise shown
		// with that path as its sprite name.
		if (!AttachItemBar.IsDifferentString(weapon.ElementIconPath, string.Empty))
		{
			AttachItemBar.SetEnabled(this.m_ElementIcon, false);
		}
		else
		{
			AttachItemBar.SetEnabled(this.m_ElementIcon, true);
			AttachItemBar.SetSpriteName(this.m_ElementIcon, weapon.ElementIconPath);
		}
		this.CommonParts.SetInfoEx(weapon);
	}

	public void SetArmorInfo(global::CommonUtilBase.ClothUniqueInfos cloth)
	{
		this.SetLabel(cloth.name, cloth.param);
		// Uses the same element-icon rule as SetWeaponInfo, applied to the cloth's path.
		if (!AttachItemBar.IsDifferentString(cloth.ElementIconPath, string.Empty))
		{
			AttachItemBar.SetEnabled(this.m_ElementIcon, false);
		}
		else
		{
			AttachItemBar.SetEnabled(this.m_ElementIcon, true);
			AttachItemBar.SetSpriteName(this.m_ElementIcon, cloth.ElementIconPath);
		}
		this.CommonParts.SetInfoEx(cloth);
	}

	public void SetEquipMark(bool in_enable, string in_mark, Color in_color, Color in_effectColor)
	{
		// The equip mark is optional. Text and colors are applied only when enabling, so a hidden
		// mark keeps its previous text.
		if (AttachItemBar.IsEqual(this.m_EquipMark, null))
		{
			return;
		}
		AttachItemBar.SetEnabled(this.m_EquipMark, in_enable);
		if (in_enable)
		{
			AttachItemBar.SetText(this.m_EquipMark, in_mark);
			AttachItemBar.SetColor(this.m_EquipMark, in_color);
			AttachItemBar.SetEffectColor(this.m_EquipMark, in_effectColor);
		}
	}

	public void SetRegisterMark(bool in_enable, bool in_right, Color in_color, Color in_effectColor)
	{
		if (AttachItemBar.IsEqual(this.m_RegisterMark, null))
		{
			return;
		}
		AttachItemBar.SetEnabled(this.m_RegisterMark, in_enable);
		if (!in_enable)
		{
			return;
		}
		// in_right picks which of the two register strings from the string table is shown.
		if (in_right)
		{
			AttachItemBar.SetText(this.m_RegisterMark, AttachItemBar.GetTableString(global::StringTable.TableData.DETAIL_REGIST_LEFT));
		}
		else
		{
			AttachItemBar.SetText(this.m_RegisterMark, AttachItemBar.GetTableString(global::StringTable.TableData.DETAIL_REGIST_RIGHT));
		}
		AttachItemBar.SetColor(this.m_RegisterMark, in_color);
		AttachItemBar.SetEffectColor(this.m_RegisterMark, in_effectColor);
	}

	public void ChangeColor(bool isSelect)
	{
		// Unselected rows use the bar sprite in opaque white; selected rows use the line sprite
		// tinted green at alpha 80 of 255.
		if (!isSelect)
		{
			this.m_Background.spriteName = "com_sw_bar";
			((global::UIWidget)this.m_Background).color = new Color32(255, 255, 255, byte.MaxValue);
		}
		else
		{
			AttachItemBar.SetSpriteName(this.m_Background, "com_sw_line");
			((global::UIWidget)this.m_Background).color = new Color32(84, byte.MaxValue, 0, 80);
		}
	}

	/// <summary>
	/// Each wrapper below is a single member access with no null check of its own, so passing null
	/// to the setters throws.
	/// </summary>
	internal static void SetEnabled(UnityEngine.Behaviour a, bool b)
	{
		a.enabled = b;
	}

	/// <summary>
	/// Uses UnityEngine.Object's overloaded operator, so a destroyed component also compares equal
	/// to null.
	/// </summary>
	internal static bool IsNotEqual(UnityEngine.Object a, UnityEngine.Object b)
	{
		return a != b;
	}

	internal static UnityEngine.Transform GetTransform(UnityEngine.Component a)
	{
		return a.transform;
	}

	internal static UnityEngine.Transform GetParent(UnityEngine.Transform a)
	{
		return a.parent;
	}

	internal static void SetText(global::UILabel a, string b)
	{
		a.text = b;
	}

	internal static void SetSpriteName(global::UISprite a, string b)
	{
		a.spriteName = b;
	}

	internal static string GetTableString(global::StringTable.TableData a)
	{
		return global::StringTable.GetStringTable(a);
	}

	internal static global::ItemElement FindItem(global::ItemData a, int b)
	{
		return a.find(b);
	}

	internal static void SetAtlas(global::UISprite a, global::UIAtlas b)
	{
		a.atlas = b;
	}

	internal static global::UIAtlas GetAtlas(global::UISprite a)
	{
		return a.atlas;
	}

	/// <summary>
	/// String inequality here compares values, not references.
	/// </summary>
	internal static bool IsDifferentString(string a, string b)
	{
		return a != b;
	}

	internal static bool IsEqual(UnityEngine.Object a, UnityEngine.Object b)
	{
		return a == b;
	}

	internal static void SetColor(global::UIWidget a, Color b)
	{
		a.color = b;
	}

	internal static void SetEffectColor(global::UILabel a, Color b)
	{
		a.effectColor = b;
	}

	[SerializeField]
	private global::UILabel m_ItemNameLabel;

	[SerializeField]
	private global::UILabel m_ItemNumLabel;

	[SerializeField]
	private global::UILabel m_ItemEffectLabel;

	[SerializeField]
	private global::UISprite m_ItemTexture;

	[SerializeField]
	private global::UISprite m_FrameTexture;

	[SerializeField]
	private global::UILabel m_EquipMark;

	[SerializeField]
	private global::UISprite m_ElementIcon;

	[SerializeField]
	private global::UISlicedSprite m_Background;

	[SerializeField]
	private global::UIGrid m_RankRoot;

	[SerializeField]
	private global::UILabel m_SlashLabel;

	[SerializeField]
	private global::UILabel m_RegisterMark;

	/// <summary>
	/// Last bag given to SetBag and exposed through Bag; it stays unset until SetBag runs.
	/// </summary>
	private global::InventoryListResponsePacket.Bag m_Bag;

	private global::UIPanel m_ParentPanel;

	private Transform m_ParentTr;

	/// <summary>
	/// Filled by SetBag's lookup or directly through the Element setter.
	/// </summary>
	private global::ItemElement m_Element;

	private bool m_IsOffMode;

	protected global::ItemBarCommonParts CommonParts;

	private readonly string NON_SELECT_SPRITE = "com_sw_bar";

	private readonly string SELECT_SPRITE = "com_sw_line";

	private readonly string FILL_SLOT_ICON = "ri-item-unknown";

	private readonly string EMPTY_SLOT_ICON = "ri-attach-slot";

	private readonly Color32 NON_SELECT_COLOR = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);

	private readonly Color32 SELECT_COLOR = new Color32(84, byte.MaxValue, 0, 80);
}
