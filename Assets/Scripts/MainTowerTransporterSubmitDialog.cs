/*
 * Shows a yes/no dialog that confirms a move to a chosen transport destination, showing its name,
 * price and the player's current money, and reports the choice through a callback. Create loads
 * the prefab from Resources, attaches it under the UI root and then calls Init, so Awake has
 * already set the fixed texts and the focus before Init fills in the per-destination ones. Yes
 * passes true, while No or the back key pass false. After the callback the dialog destroys itself.
 * Start stretches a background collider over the screen and moves the dialog forward in z.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainTowerTransporterSubmitDialog : UiPanelControl
{
	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_YesButtonLabel;
	[SerializeField] private UILabel m_NoButtonLabel;
	[SerializeField] private UILabel m_PriceTextLabel;
	[SerializeField] private UILabel m_haveMoneyTextLabel;
	[SerializeField] private UISprite m_PriceBackGround;
	[SerializeField] private BoxCollider bgCollider;
	[SerializeField] private UILabel messageLabel;
	[SerializeField] private UILabel priceLabel;
	[SerializeField] private UILabel m_haveMoneyLabel;

	/// <summary>
	/// Set only through Create and Init, so a dialog placed any other way would have no callback
	/// when a button or the back key is used.
	/// </summary>
	Action<bool> action;

	private UIFocusableComponent m_FocusCom;

	public static MainTowerTransporterSubmitDialog Create(Action<bool> action, MainTowerTransportElement selLevelInfo, bool isPriceLabelEnable)
	{
		GameObject prefab = Resources.Load("MainTowerTransporterSubmitDialog") as GameObject;
		GameObject root = GameObject.Find(GameConstants.UI_ROOT_PATH);
		// The instance wakes as it is added, so Awake's labels and focus exist before Init runs.
		GameObject dialogObj = NGUITools.AddChild(root, prefab);

		MainTowerTransporterSubmitDialog dialog = dialogObj.GetComponent<MainTowerTransporterSubmitDialog>();		
		dialog.Init(action, selLevelInfo, isPriceLabelEnable);

		return dialog;
	}

	private void Init(Action<bool> action, MainTowerTransportElement selLevelInfo, bool isPriceLabelEnable)
	{
		this.action = action;
		// The table string is a format pattern whose {0} takes the destination name.
		messageLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.UiTransporterDialogue), selLevelInfo.name);
		// Price and money are shown as the number followed by a suffix from the string table.
		priceLabel.text = selLevelInfo.price + StringTable.GetStringTable(StringTable.TableData.UiTransporterPrice);
		m_haveMoneyLabel.text = PlayerController.inst.playerStatus.money + StringTable.GetStringTable(StringTable.TableData.UiTransporterHaveMoney);;
		SetPriceLabelEnable(isPriceLabelEnable);
	}

	protected override void Awake()
	{
		base.Awake();

		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.UiTransporterTitle);
		m_YesButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UiGeneralYes);
		m_NoButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UiGeneralNo);
		m_PriceTextLabel.text = StringTable.GetStringTable(StringTable.TableData.UiTransporterPriceText);
		m_haveMoneyTextLabel.text = StringTable.GetStringTable(StringTable.TableData.UiTransporterHaveMoneyText);
		SetFocus();
	}

	private void Start()
	{
		// Sizes the background collider to the screen in pixels.
		bgCollider.size = new Vector3(Screen.width, Screen.height, 1);
		Vector3 pos = this.gameObject.transform.position;
		// Scaling by lossyScale.z keeps the offset at 50 local units; a lossy scale of 0.002 gives
		// a world z of -0.1.
		pos.z = -50f * this.gameObject.transform.lossyScale.z;
		this.gameObject.transform.position = pos;
	}

	public override void OnChildClick (GameObject component)
	{		
		string buttonName = component.name;

		switch (buttonName)
		{
			case "YesButton":
				// Hiding first means the dialog is already inactive while the callback runs; Close
				// then destroys it.
				Hide();
				
				// Always true inside this case.
				bool bOK  = (buttonName == "YesButton") ? true : false;
				action(bOK);

				Close();
				return;

			case "NoButton":
				Hide();

				// Always false here, because the name is NoButton.
				bool bCANCEL  = (buttonName == "YesButton") ? true : false;
				action(bCANCEL);
			
				Close();
				return;
		}
	}

	public override void OnBackKey()
	{
		// Unlike the buttons, the back key skips Hide and goes straight to the callback and then
		// destroys the dialog.
		action(false);
		Close();
	}

	public void Hide()
	{
		CommonUtilBase.SetActiveRecursively(this.gameObject, false);
	}

	public void Close()
	{
		GameObject.Destroy(this.gameObject);
	}

	public void SetPriceLabelEnable(bool isEnable)
	{
		// Hides the price, its caption and its backdrop together; the money display stays visible.
		priceLabel.enabled = isEnable;
		m_PriceTextLabel.enabled = isEnable;
		m_PriceBackGround.enabled = isEnable;
	}

	#region focus/UIFocusableを使用した周りの処理

	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Clamp,this.gameObject);
	}

	/// <summary>
	/// フォーカスが当たるオブジェクトをリスト化
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		var list = new List<GameObject>();
		// Focus targets are the buttons, reached as the parents of their labels, so each label
		// must sit directly under its button.
		list.Add(m_YesButtonLabel.transform.parent.gameObject);
		list.Add(m_NoButtonLabel.transform.parent.gameObject);

		return list;
	}
	
	
	#endregion
}
