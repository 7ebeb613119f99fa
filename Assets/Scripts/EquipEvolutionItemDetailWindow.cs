/*
 * Shows a detail window for an item picked in the equipment evolution menu. Awake binds the decide
 * and back buttons to menu-manager transitions, sets their localized text and builds up/down focus
 * over those two buttons. setInfo is a coroutine: it enables or greys out the decide button by
 * lock state, fills the item bar, then waits for the item description to load, whose callback
 * stores it and fills name, element icon, rarity background and description text.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class EquipEvolutionItemDetailWindow : UiPanelControl {
	//inspectorで設定するUI
	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_DecideButtonLabel;
	[SerializeField] private UILabel m_BackButtonLable;
	[SerializeField] private DispItemBarBase m_DispItemBar;
	[SerializeField] private ItemDescPanel m_ItemDescPanel;

	private ItemDescription.ItemDescInfo m_ItemDescInfo;

	private UIFocusableComponent focus;

	protected override void Awake() {
		base.Awake ();
		// The clickable button is each label's parent object, so commands and focus are attached
		// there rather than to the label.
		this.m_DecideButtonLabel.transform.parent.gameObject.AddComponent<ActionCommandComponent> ().action = new Action (EquipEvolutionMenuManager.Inst.ChangeMainMenu);
		this.m_BackButtonLable.transform.parent.gameObject.AddComponent<ActionCommandComponent> ().action = new Action (EquipEvolutionMenuManager.Inst.ChangeSelectWindow);

		//初期設定
		this.m_TitleLabel.text = StringTable.GetStringTable (StringTable.TableData.Win_Disp_SelectItem);
		this.m_DecideButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.Win_Sample_Select_Decide);
		this.m_BackButtonLable.text = StringTable.GetStringTable (StringTable.TableData.Win_Sample_Select_Back);

		this.SetFocus ();

	}

	//アイテム情報設定
	public IEnumerator setInfo(InventoryListResponsePacket.Bag item, bool isInCase) {
		//ロック状態によるボタン操作の変更
		if (item.locked) {
			//「する」ボタン操作を不能に
			this.m_DecideButtonLabel.transform.parent.GetComponent<UIButton>().isEnabled = false;
			// Both branches set enabled state and colour, so a later setInfo call never keeps the
			// previous item's lock look.
			this.m_DecideButtonLabel.color = new Color32(121, 121, 121, 255);
		} else {
			//「する」ボタン操作を可能に
			this.m_DecideButtonLabel.transform.parent.GetComponent<UIButton>().isEnabled = true;
			this.m_DecideButtonLabel.color = UnityEngine.Color.white;
		}
			
		//アイテムバーの表示設定
		this.m_DispItemBar.SetItemInfo (item);
		// The coroutine ends only after the description has loaded and the callback has applied it
		// to the panel and bar.
		yield return CommonUtilBase.StartCoroutine(ItemDescription.SetDescription(item, 0, (descInfo) => {
			m_ItemDescInfo = descInfo;
			//説明欄の表示設定
			m_ItemDescPanel.DescText = descInfo.desc;
			m_DispItemBar.NameLabel.text = descInfo.name;
			m_DispItemBar.ElementIconPath = descInfo.attIconName;
			//アイテムのレアリティ(アイテムの名前の背景)のパス設定
			m_DispItemBar.CommonParts.SetDescription(descInfo);
		}));
		
	}

	//childがクリックされた時の処理
	public override void OnChildClick(GameObject component) {
		ButtonCommandComponent bc = null;
		// Clicks on children without a ButtonCommandComponent are ignored.
		if ((bc = component.GetComponent<ButtonCommandComponent>()) != null) {
			bc.Execute();
		}
	}

	//戻るボタン操作
	public override void OnBackKey() {
		// The back key takes the same path as clicking the back button.
		this.OnChildClick (this.m_BackButtonLable.transform.parent.gameObject);
	}

	/// <summary>
	/// フォーカスを1つにする
	/// </summary>
	void SetFocus()
	{
		// Focus order follows the list: decide first, then back.
		this.focus = UIFocusableComponent.CreateAndSetFocus (this.GetFocusObjList ().ToArray (), UIFocusableComponent.OperationMode.UpDown, this.gameObject);
	}

	/// <summary>
	/// フォーカスを設定するオブジェクトをリストに格納し返す
	/// </summary>
	/// <returns>フォーカスを設定するオブジェクトリスト</returns>
	List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject> ();
		list.Add (m_DecideButtonLabel.transform.parent.gameObject);
		list.Add (m_BackButtonLable.transform.parent.gameObject);
		return list;
	}
}
