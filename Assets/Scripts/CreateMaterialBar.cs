/*
 * Drives one selectable row in a material selection list. One of the SetInfo, SetWeaponInfo or
 * SetArmorInfo overloads fills its labels, item icon and shared bar parts, and stores the
 * receiver, the callback name and the row number. Awake must run first, because it creates the
 * item icon that every SetInfo overload uses. BackColorCheck receives the currently selected
 * number and swaps the frame sprite and tint. OnClick passes this row's number to the receiver. A
 * negative row number marks a disabled row: it is greyed out, never highlighted and never reports
 * clicks.
 */
using UnityEngine;

public partial class CreateMaterialBar : MonoBehaviour
{
	private const string NON_SELECT_SPRITE = "windowFrameBlack";

	private const string SELECT_SPRITE = "windowFrameWhite";

	[SerializeField]
	private UILabel NameLabel;

	[SerializeField]
	private UILabel EffectLabel;

	[SerializeField]
	private UISlicedSprite Background;

	[SerializeField]
	private UIGrid m_RankRoot;

	[SerializeField]
	private UILabel m_ItemCountLabel;

	[SerializeField]
	private UISprite ElementIcon;

	[SerializeField]
	private UILabel m_SlashLabel;

	[SerializeField]
	private UILabel m_haveItemCoutLabel;

	[SerializeField]
	private Transform itemIconRoot;

	private GameObject eventReceiver;

	private string callWhenSelected;

	private int myNo;

	private UIPanel m_panel;

	private Transform parent;

	private float windowSize;

	private InventoryListResponsePacket.Bag bagItem;

	private readonly Color32 NON_SELECT_COLOR = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);

	/// <summary>
	/// The alpha of 80 out of 255 leaves the green selection tint partly see-through over the
	/// frame.
	/// </summary>
	private readonly Color32 SELECT_COLOR = new Color32(84, byte.MaxValue, 0, 80);

	private readonly Color32 OFF_COLOR = new Color32(121, 121, 121, byte.MaxValue);

	protected ItemBarCommonParts CommonParts;

	private ItemIcon itemIcon;

	public bool isChangeItemFlg { get; set; }

	/// <summary>
	/// itemIcon is created here, so no SetInfo overload may run before Awake.
	/// </summary>
	private void Awake()
	{
		CommonParts.GetRankIcon(m_RankRoot, m_SlashLabel);
		itemIcon = ItemIcon.Create(itemIconRoot);
	}

	public int MyNo => myNo;

	public InventoryListResponsePacket.Bag BagItem => bagItem;

	private void Start()
	{
		parent = base.transform.parent;
		// The UIPanel is read from the grandparent, so the row must sit under a container whose
		// own parent holds the panel.
		m_panel = parent.parent.GetComponent<UIPanel>();
	}

	public void BackColorCheck(int in_no)
	{
		// Disabled rows keep their grey colouring and are never highlighted.
		if (myNo < 0)
		{
			return;
		}
		if (myNo == in_no)
		{
			// Sprite and colour are only assigned when the sprite actually changes. For example,
			// with myNo 3, calling with 3 turns the frame white with SELECT_COLOR, and calling
			// with 5 sets it back to black with NON_SELECT_COLOR.
			if (Background.spriteName != "windowFrameWhite")
			{
				Background.spriteName = "windowFrameWhite";
				Background.color = SELECT_COLOR;
			}
		}
		else if (Background.spriteName != "windowFrameBlack")
		{
			Background.spriteName = "windowFrameBlack";
			Background.color = NON_SELECT_COLOR;
		}
	}

	public void SetInfo(GameObject in_eventReceiver, string callName, ItemElement ele, int in_no, int item_num, int? have_ItemNum, float in_windowSize, bool isReleased)
	{
		eventReceiver = in_eventReceiver;
		callWhenSelected = callName;
		// isReleased shows the name wrapped after a "???" prefix instead of the plain name.
		if (isReleased)
		{
			NameLabel.text = "???（" + ele.jpName + "）";
		}
		else
		{
			NameLabel.text = ele.jpName;
		}
		myNo = in_no;
		windowSize = in_windowSize;
		EffectLabel.text = string.Empty;
		// With have_ItemNum 2 and item_num 5, the have label shows "2/5" and the plain count is
		// hidden. Without a have value, only "5" is shown, in the count label.
		if (have_ItemNum.HasValue)
		{
			m_ItemCountLabel.enabled = false;
			m_haveItemCoutLabel.enabled = true;
			m_haveItemCoutLabel.text = have_ItemNum.ToString() + "/" + item_num;
		}
		else
		{
			m_ItemCountLabel.enabled = true;
			m_ItemCountLabel.text = item_num.ToString();
			m_haveItemCoutLabel.enabled = false;
		}
		itemIcon.SetItemInfo(ele);
		ElementIcon.enabled = false;
		// Greying applies to the background, the name, the effect text and the icon together.
		if (myNo < 0)
		{
			Background.color = OFF_COLOR;
			NameLabel.color = OFF_COLOR;
			itemIcon.SetColor(OFF_COLOR);
			EffectLabel.color = OFF_COLOR;
		}
		CommonParts.SetInfo(ele, false);
	}

	public void SetInfo(GameObject in_eventReceiver, string callName, string itemName, ItemElement ele, int in_no, float in_windowSize)
	{
		eventReceiver = in_eventReceiver;
		callWhenSelected = callName;
		NameLabel.text = string.Empty;
		myNo = in_no;
		windowSize = in_windowSize;
		EffectLabel.text = itemName;
		m_ItemCountLabel.text = string.Empty;
		ElementIcon.enabled = false;
		itemIcon.SetItemInfo(ele);
		if (myNo < 0)
		{
			Background.color = OFF_COLOR;
			NameLabel.color = OFF_COLOR;
			EffectLabel.color = OFF_COLOR;
			itemIcon.SetColor(OFF_COLOR);
		}
		CommonParts.Reset();
	}

	/// <summary>
	/// This is the only overload that stores the bag, so BagItem stays at its earlier value after
	/// the other overloads run.
	/// </summary>
	public void SetInfo(GameObject in_eventReceiver, string callName, ItemElement ele, int in_no, int item_num, float in_windowSize, bool isReleased, InventoryListResponsePacket.Bag item)
	{
		eventReceiver = in_eventReceiver;
		callWhenSelected = callName;
		NameLabel.text = ele.jpName;
		myNo = in_no;
		windowSize = in_windowSize;
		EffectLabel.text = string.Empty;
		m_ItemCountLabel.text = string.Empty;
		ElementIcon.enabled = false;
		itemIcon.SetItemInfo(ele);
		if (myNo < 0)
		{
			Background.color = OFF_COLOR;
			NameLabel.color = OFF_COLOR;
			EffectLabel.color = OFF_COLOR;
			itemIcon.SetColor(OFF_COLOR);
		}
		CommonParts.SetInfoEx(item);
		// For item kinds 2 and 3 the ratio text is not written, and the have label keeps whatever
		// it held before.
		if (ele.itemKind != 2 && ele.itemKind != 3)
		{
			m_haveItemCoutLabel.text = item_num + "/" + item.itemCount;
		}
		bagItem = item;
	}

	public void SetWeaponInfo(CreateMaterialSelectWindow.WeaponItemInfo info, ItemElement ele, int? possessionNum)
	{
		// Every label write happens inside the callback given to GetWeaponUniqueInfo, so the row
		// changes only when that callback is invoked.
		CommonUtil.GetWeaponUniqueInfo(info.bag, info.effect, delegate(CommonUtilBase.WeaponUniqueInfos uniqueInfo)
		{
			NameLabel.text = uniqueInfo.name;
			EffectLabel.text = uniqueInfo.param;
			// An empty icon path hides the element icon rather than showing a blank sprite.
			if (uniqueInfo.ElementIconPath != string.Empty)
			{
				ElementIcon.enabled = true;
				ElementIcon.spriteName = uniqueInfo.ElementIconPath;
			}
			else
			{
				ElementIcon.enabled = false;
			}
			// When possessionNum is null, the have label is left untouched.
			if (possessionNum.HasValue)
			{
				m_haveItemCoutLabel.text = possessionNum.ToString() + "本";
			}
			CommonParts.SetInfoEx(uniqueInfo);
		}, true);
	}

	public void SetWeaponInfo(CreateMaterialSelectWindow.WeaponItemInfo info, ItemElement ele, InventoryListResponsePacket.Bag item, bool isFake)
	{
		CommonUtil.GetWeaponUniqueInfo(item, info.effect, delegate(CommonUtilBase.WeaponUniqueInfos uniqueInfo)
		{
			NameLabel.text = uniqueInfo.name;
			EffectLabel.text = string.Empty;
			// For fake items, the effect text is built from the effect, the element and the weapon
			// type looked up by item.uneven_reduce, instead of using uniqueInfo.param.
			if (isFake)
			{
				EffectLabel.text += CommonUtil.GetWeaponParamText(info.effect, ele, GlobalResources.GLOBAL_RESOURCES.wepTypeData.find(item.uneven_reduce));
			}
			else
			{
				EffectLabel.text = uniqueInfo.param;
			}
			if (uniqueInfo.ElementIconPath != string.Empty)
			{
				ElementIcon.enabled = true;
				ElementIcon.spriteName = uniqueInfo.ElementIconPath;
			}
			else
			{
				ElementIcon.enabled = false;
			}
			CommonParts.SetInfoEx(uniqueInfo);
		}, true);
	}

	public void SetArmorInfo(CreateMaterialSelectWindow.ArmorItemInfo info, ItemElement ele, int? possessionNum)
	{
		CommonUtil.GetClothUniqueInfo(info.bag, info.effect, delegate(CommonUtilBase.ClothUniqueInfos uniqueInfo)
		{
			NameLabel.text = uniqueInfo.name;
			EffectLabel.text = uniqueInfo.param;
			if (uniqueInfo.ElementIconPath != string.Empty)
			{
				ElementIcon.enabled = true;
				ElementIcon.spriteName = uniqueInfo.ElementIconPath;
			}
			else
			{
				ElementIcon.enabled = false;
			}
			CommonParts.SetInfoEx(uniqueInfo);
			if (possessionNum.HasValue)
			{
				m_haveItemCoutLabel.text = possessionNum + "本";
			}
		}, true);
	}

	private void OnClick()
	{
		// A negative number swallows the click. DontRequireReceiver means there is no error when
		// no method named callWhenSelected exists on the receiver.
		if (myNo >= 0)
		{
			eventReceiver.SendMessage(callWhenSelected, myNo, SendMessageOptions.DontRequireReceiver);
		}
	}
}
