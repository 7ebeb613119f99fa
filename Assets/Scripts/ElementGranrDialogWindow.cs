/*
 * Confirmation window for adding an element to one weapon or piece of clothing by using up another
 * item. A Create overload loads the prefab and calls the matching Init, which fills the labels
 * from the unique-info struct and stores the two bags and the result callback. Init fills
 * itemIcon, which Awake creates, so the window must be awake before Init runs. OnClickTask handles
 * the two buttons. Confirm sends the server request and shows its outcome; cancel and the back key
 * report Cancel. Each of these paths destroys the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ElementGranrDialogWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_GranrButtonLabel;

	[SerializeField]
	private UILabel m_CancelButtonLabel;

	[SerializeField]
	private UILabel m_TextLabel;

	[SerializeField]
	private UILabel m_WarningTextLabel;

	[SerializeField]
	private UILabel m_SelectItemNameLabel;

	[SerializeField]
	private UILabel m_SelectItemEffectLabel;

	[SerializeField]
	private UISprite m_SelectItemTexture;

	[SerializeField]
	private UIGrid m_SelectItemRankRoot;

	[SerializeField]
	private UISprite m_SelectItemElementIcon;

	[SerializeField]
	private UILabel m_SlashLabel;

	[SerializeField]
	private Transform itemIconRoot;

	private InventoryListResponsePacket.Bag m_SelectItem;

	private InventoryListResponsePacket.Bag m_UsedItem;

	private ElementType m_ElementType;

	/// <summary>
	/// Set once an action has been taken; while it is true, further clicks are ignored. It is never
	/// cleared, so the window handles at most one action.
	/// </summary>
	private bool m_KeyInput;

	/// <summary>
	/// Caller's callback, invoked exactly once before the window is destroyed.
	/// </summary>
	private Action<GameConstants.WindowResult> m_Result;

	private UIFocusableComponent m_FocusCom;

	protected ItemBarCommonParts CommonParts;

	private ItemIcon itemIcon;

	public static ElementGranrDialogWindow Create(Action<GameConstants.WindowResult> res, InventoryListResponsePacket.Bag s_item, InventoryListResponsePacket.Bag u_item, CommonUtilBase.WeaponUniqueInfos weapon)
	{
		ElementGranrDialogWindow dialog = CommonApiBase.CreateUi("UiPrehab_v3.0.0", "Element/ElementGranrDialogWindow").GetComponent<ElementGranrDialogWindow>();
		dialog.Init(res, s_item, u_item, weapon);
		return dialog;
	}

	public static ElementGranrDialogWindow Create(Action<GameConstants.WindowResult> res, InventoryListResponsePacket.Bag s_item, InventoryListResponsePacket.Bag u_item, CommonUtilBase.ClothUniqueInfos cloth)
	{
		ElementGranrDialogWindow dialog = CommonApiBase.CreateUi("UiPrehab_v4.0.9", "Element/ElementGranrDialogWindow").GetComponent<ElementGranrDialogWindow>();
		dialog.Init(res, s_item, u_item, cloth);
		return dialog;
	}

	public void Init(Action<GameConstants.WindowResult> res, InventoryListResponsePacket.Bag s_item, InventoryListResponsePacket.Bag u_item, CommonUtilBase.WeaponUniqueInfos weapon)
	{
		this.m_Result = res;
		this.m_SelectItem = s_item;
		this.m_UsedItem = u_item;
		this.m_SelectItemNameLabel.text = weapon.name;
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find((int)s_item.itemNo);
		this.itemIcon.SetItemInfo(itemElement);
		this.m_SelectItemEffectLabel.text = weapon.param;
		// The element icon stays hidden unless the item has an icon path.
		this.m_SelectItemElementIcon.enabled = false;
		// The warning is shown only after Init; Awake hides it first.
		this.m_WarningTextLabel.enabled = true;
		this.m_WarningTextLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TEXT_3409), CommonUtil.GetElementTypeName(weapon.elementType, false));
		if (weapon.ElementIconPath != string.Empty)
		{
			this.m_SelectItemElementIcon.enabled = true;
			this.m_SelectItemElementIcon.spriteName = weapon.ElementIconPath;
		}
		this.m_ElementType = weapon.elementType;
		// Fills the shared item-bar parts, whose rank icons Awake has already placed.
		this.CommonParts.SetInfoEx(weapon);
	}

	public void Init(Action<GameConstants.WindowResult> res, InventoryListResponsePacket.Bag s_item, InventoryListResponsePacket.Bag u_item, CommonUtilBase.ClothUniqueInfos cloth)
	{
		this.m_Result = res;
		this.m_SelectItem = s_item;
		this.m_UsedItem = u_item;
		this.m_SelectItemNameLabel.text = cloth.name;
		this.m_SelectItemEffectLabel.text = cloth.param;
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find((int)s_item.itemNo);
		this.itemIcon.SetItemInfo(itemElement);
		this.m_SelectItemElementIcon.enabled = false;
		this.m_WarningTextLabel.enabled = true;
		this.m_WarningTextLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TEXT_3409), CommonUtil.GetElementTypeName(cloth.elementType, false));
		if (cloth.ElementIconPath != string.Empty)
		{
			this.m_SelectItemElementIcon.enabled = true;
			this.m_SelectItemElementIcon.spriteName = cloth.ElementIconPath;
		}
		this.m_ElementType = cloth.elementType;
		this.CommonParts.SetInfoEx(cloth);
	}

	protected override void Awake()
	{
		base.Awake();
		this.SetFocus();
		this.m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TEXT_3407);
		this.m_GranrButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TEXT_3405);
		this.m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TEXT_2);
		this.m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData.TEXT_3408);
		this.m_WarningTextLabel.enabled = false;
		this.CommonParts.GetRankIcon(this.m_SelectItemRankRoot, this.m_SlashLabel);
		// Init relies on this icon, so it must exist before Init is called.
		this.itemIcon = ItemIcon.Create(this.itemIconRoot);
	}

	public override void OnChildClick(GameObject component)
	{
		base.StartCoroutine(this.OnClickTask(component));
	}

	protected virtual IEnumerator OnClickTask(GameObject component)
	{
		// Ignores clicks after an action has begun, including those made while the server request
		// is still running.
		if (this.m_KeyInput)
		{
			yield break;
		}
		string originalName = component.name;
		if (originalName == Module.gwn<string>(1016034734u))
		{
			// Set before the request is yielded, so a second confirm cannot send it twice.
			this.m_KeyInput = true;
			CommonUtilBase.CreateConnectDialog();
			// The same request is sent whether the dialog was built for a weapon or for clothing.
			// It passes the selected item's unique number and the used item's item number.
			yield return CommonApi.WeaponElementAdd(delegate(ServerApiResult dst)
			{
				// The connecting dialog closes before any message appears.
				CommonUtilBase.DeleteConnectDialog();
				if (dst == ServerApiResult.OK)
				{
					// Success and failure differ only in the message texts. In both cases, closing
					// the message reports Ok and destroys this window.
					OkWindowExec.Create(delegate(bool res)
					{
						this.m_Result(GameConstants.WindowResult.Ok);
						UnityEngine.Object.Destroy(this.gameObject);
					}, StringTable.GetStringTable(StringTable.TableData.TEXT_3413), StringTable.GetStringTable(StringTable.TableData.TEXT_3414));
				}
				else
				{
					OkWindowExec.Create(delegate(bool res)
					{
						this.m_Result(GameConstants.WindowResult.Ok);
						UnityEngine.Object.Destroy(this.gameObject);
					}, StringTable.GetStringTable(StringTable.TableData.TEXT_3410), StringTable.GetStringTable(StringTable.TableData.TEXT_3415));
				}
			}, this.m_SelectItem.itemUniqueNo, (int)this.m_UsedItem.itemNo);
		}
		else if (originalName == Module.gwp<string>(2117632946u))
		{
			this.m_KeyInput = true;
			this.m_Result(GameConstants.WindowResult.Cancel);
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}

	public override void OnBackKey()
	{
		// The back key does nothing while an overlay panel is open, so the overlay handles it
		// instead.
		if (OverlayUiPanelControl.isExist)
		{
			return;
		}
		this.m_KeyInput = true;
		this.m_Result(GameConstants.WindowResult.Cancel);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void SetFocus()
	{
		// Focus covers the two buttons in CancelOnly mode.
		this.m_FocusCom = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.CancelOnly, base.gameObject);
	}

	private List<GameObject> GetFocusObjList()
	{
		// The labels sit under their buttons, so their parents are the button objects. Confirm
		// comes first and cancel second.
		return new List<GameObject>
		{
			this.m_GranrButtonLabel.transform.parent.gameObject,
			this.m_CancelButtonLabel.transform.parent.gameObject
		};
	}
}
