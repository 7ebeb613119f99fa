/*
 * Window that lists the items in the temporary inventory. Create stores the callback. Awake hides
 * the main UI, fills the fixed labels and registers focus targets. Start shows a connect dialog
 * while Init fetches the bags and builds the list, then removes it. The Close button and the back
 * key both restore the main UI, report true and destroy the window, and OnDestroy re-shows the
 * return-home dialog if one exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TemporaryItemWindow : UiPanelControl
{
	private Action<bool> result;
	
	[SerializeField]
	private UILabel TitleLabel;
	[SerializeField]
	private UILabel CloseButtonLabel;
	[SerializeField]
	private UILabel ObtainItemLabel;
	[SerializeField]
	private UISlicedSprite DispWindowSprite;
	[SerializeField]
	private UILabel TextLabel;

	public static TemporaryItemWindow Create(Action<bool> res)
	{
		TemporaryItemWindow window = (CommonApiBase.CreateUi("Prefab/UI/Common/", "TemporaryItemWindow")).GetComponent<TemporaryItemWindow>();
		window.result = res;
		return window;
	}

	protected override void Awake()
	{
		base.Awake();

		UIManager.MainUIVisible = false;

		TitleLabel.text				= StringTable.GetStringTable(StringTable.TableData.BATTLESTART_CAPTION_TEMPORARY_ITEM_WINDOW);
		CloseButtonLabel.text		= StringTable.GetStringTable(StringTable.TableData.SYSTEM_WINDOW_BUTTON_CLOSE);
		TextLabel.text				= StringTable.GetStringTable(StringTable.TableData.BATTLESTART_TEXT_TEMPORARY_ITEM_WINDOW);
		
		SetFocus();
	}

	private IEnumerator Start()
	{

		CommonUtilBase.CreateConnectDialog();
		yield return StartCoroutine( this.Init() );
		CommonUtilBase.DeleteConnectDialog();
	}

	public IEnumerator Init()
	{
		// Starts as an empty array, so if the callback never assigns it, the loop below runs zero
		// times and the label stays empty.
		InventoryListResponsePacket.Bag[] Bags = new InventoryListResponsePacket.Bag[0];
		// The lambda writes into the captured Bags, and yielding on the request keeps the loop
		// from running before it is filled.
		yield return CommonApi.ListupSubBagStart((Action<InventoryListResponsePacket.Bag[], int>) ((in_bags, cap) => Bags = in_bags), InventoryType.TEMPORARY);

		ObtainItemLabel.text = string.Empty;
		
		for(int i = 0; i < Bags.Length; ++i)
		{
			InventoryListResponsePacket.Bag bag = Bags[i];
			// Slots with an item number of zero or less are skipped, as are numbers not found in
			// itemData.
			if(bag.itemNo <= 0)
				continue;
			var item = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
			if(item == null) continue;
			// Each item adds one line: name, ceiling text, count, explanation text.
			ObtainItemLabel.text += item.jpName + StringTable.GetStringTable(StringTable.TableData.SYSTEM_WINDOW_TEXT_CEILING) + bag.itemCount + StringTable.GetStringTable(StringTable.TableData.BATTLESTART_TEMPORARY_ITEM_WINDOW_EXPLANATION) + "\n";
		}
		
		Vector2 size = ObtainItemLabel.relativeSize;
		// Compares the label's scaled height with the sprite's scale minus a margin of 10. For
		// example, a height of 40 at scale 3 gives 120, which exceeds 100 − 10 = 90, so the
		// collider is disabled.
		if(size.y * ObtainItemLabel.transform.localScale.y > DispWindowSprite.transform.localScale.y - 10)
		{
			DispWindowSprite.GetComponent<Collider>().enabled = false;
		}
		else {
			DispWindowSprite.GetComponent<Collider>().enabled = true;
		}
		yield break;
	}
	
	public override void OnChildClick(GameObject component)
	{
		if (component.name == "Close")
		{
			UIManager.MainUIVisible = true;
			// Both close paths always pass true.
			result(true);
			Destroy(gameObject);
		}
	}
	
	public override void OnBackKey()
	{
		UIManager.MainUIVisible = true;
    	result(true);
    	Destroy(gameObject);
	}

	void OnDestroy()
	{
		// Runs however the window is destroyed, not only after Close or the back key.
		ReturnHomePointDialog inst = NetManager.inst.returnHomeDialog;
		if(inst != null){
			inst.SetDialogVisible(true);
		}
	}
	
	/// <summary>
	/// フォーカス可能なオブジェクトのセット
	/// </summary>
	private void SetFocus()
	{
		// Registers the Close_button child and the close label's parent for horizontal focus
		// movement.
		List<GameObject> components = new List<GameObject>();
		components.Add(this.transform.Find("Close_button").gameObject);
		components.Add(this.CloseButtonLabel.transform.parent.gameObject);
		UIFocusableComponent.CreateAndSetFocus(components.ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL, this.gameObject);
	}
}
