/*
 * A modal search dialog that takes a keyword and reports which of three buttons closed it. The
 * owner calls Init with a callback, the starting keyword and a z depth. Awake sets up focus
 * navigation, and Start fills in the labels and reapplies the depth. OnEnable's check greys out
 * the search button while the input is empty. Each close path passes its action to the callback,
 * if one is set, and then destroys the dialog at once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//============================================================================
//◇検索ダイアログ
//============================================================================
public class SiegeAllianceGuildSearchDialog : UiPanelControl
{
	//ボタンアクション
	public enum ButtonAction
	{
		Back,
		Search,
		Reset,
	}

	[SerializeField]
	private UIInput		m_NameInput;
	[SerializeField]
	private GameObject	m_SearchButton;
	[SerializeField]
	private UILabel		m_TitleLabel;
	[SerializeField]
	private UILabel		m_TapMessageLabel;
	[SerializeField]
	private UILabel		m_SearchButtonLabel;
	[SerializeField]
	private UILabel		m_ResetButtonLabel;
	[SerializeField]
	private UILabel		m_BackButtonLabel;
	[SerializeField]
	private GameObject	m_BackGround;

	private UISlicedSprite			m_SearchButtonBack;
	private float					modalPosZ;
	private Action<ButtonAction, string> btnAction;

	public void Init(Action<ButtonAction, string> btnAct, string selectedKeyword, float z)
	{
		btnAction = btnAct;
		m_NameInput.text = selectedKeyword;
		modalPosZ = z;
		SetModal(z);
	}

	protected override void Awake()
	{
		base.Awake();
		// This found sprite is recoloured by OnEnable. If the child path "Background/Sprite"
		// changes, Find returns null and GetComponent throws.
		m_SearchButtonBack = m_SearchButton.transform.Find("Background/Sprite").GetComponent<UISlicedSprite>();
		SetFocus();
	}

	private IEnumerator Start()
	{
		m_TitleLabel.text			= StringTable.GetStringTable(StringTable.TableData.SiegeAlliance_Search_Title);
		m_TapMessageLabel.text		= StringTable.GetStringTable(StringTable.TableData.SiegeAlliance_Search_TagMessage);
		m_SearchButtonLabel.text	= StringTable.GetStringTable(StringTable.TableData.SiegeAlliance_Search_DecisionButton);
		m_ResetButtonLabel.text		= StringTable.GetStringTable(StringTable.TableData.SiegeAlliance_Search_ResetButton);
		m_BackButtonLabel.text		= StringTable.GetStringTable(StringTable.TableData.COMMON_BACK_BUTTON);

		// This reapplies the depth stored by Init. Without Init, modalPosZ is 0.
		SetModal(modalPosZ);

		// Unity runs OnEnable before Start, so before Init has set the text. The direct call
		// refreshes the button state for the keyword that Init supplied.
		OnEnable();
		yield break;
	}

	private void OnEnable()
	{
		// Null or empty text shows the tap hint and disables the search collider. For example,
		// Init with "" leaves a gray label on a black background that cannot be clicked.
		if (string.IsNullOrEmpty(m_NameInput.text))
		{
			m_TapMessageLabel.enabled = true;
			m_SearchButtonLabel.color = Color.gray;
			m_SearchButtonBack.color  = Color.black;
			m_SearchButton.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			m_TapMessageLabel.enabled = false;
			m_SearchButtonLabel.color = Color.white;
			m_SearchButtonBack.color  = Color.white;
			m_SearchButton.GetComponent<BoxCollider>().enabled = true;
		}
	}

	public override void OnChildClick(GameObject component)
	{
		var compName = component.name;

		if (compName == "SearchButton")
		{
			// The callback runs before the dialog is destroyed.
			btnAction?.Invoke(ButtonAction.Search, m_NameInput.text);
			UnityEngine.Object.DestroyImmediate(this.gameObject, true);
		}
		else if (compName == "ResetButton")
		{
			// Reset and Back pass null instead of the typed text.
			btnAction?.Invoke(ButtonAction.Reset, null);
			UnityEngine.Object.DestroyImmediate(this.gameObject, true);
		}
		else if (compName == "BackButton")
		{
			btnAction?.Invoke(ButtonAction.Back, null);
			UnityEngine.Object.DestroyImmediate(this.gameObject, true);
		}
	}

	public override void OnBackKey()
	{
		if (btnAction != null)
		{
			btnAction.Invoke(ButtonAction.Back, null);
		}
		UnityEngine.Object.DestroyImmediate(this.gameObject, true);
	}

	public override void OnChildSubmit(GameObject component)
	{
		// Submitting the input reruns the empty check, so the search button follows the new text.
		OnEnable();
	}
	private void SetFocus()
	{
		UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.SINGLE, this.gameObject);
	}
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusWidgets = new List<GameObject>();
		focusWidgets.Add(m_NameInput.gameObject);
		focusWidgets.Add(m_SearchButton);
		// The reset and back buttons are reached through the parents of their labels.
		focusWidgets.Add(m_ResetButtonLabel.transform.parent.gameObject);
		focusWidgets.Add(m_BackButtonLabel.transform.parent.gameObject);
		return focusWidgets;
	}

	public void SetModal(float modalPosZ)
	{
		Vector3 add = this.transform.position;
		// The depth is scaled by lossyScale.z, and the dialog only moves to a smaller z. For
		// example, -400 × 0.0025 gives -1, which moves a dialog at z 0 but not one at -2.
		add.z = modalPosZ * this.transform.lossyScale.z;
		if (add.z < this.gameObject.transform.position.z)
		{
			this.transform.position = add;
		}

		var height = GameSystemBase.UIRootHeight;
		var width	= GameSystemBase.UIRootWidth;
		// With width 1280 and scale 2, the collider is 960 wide, which is 1920 after scaling, or
		// 1.5 times the root width.
		var collScaleX = (width / m_BackGround.transform.localScale.x) * 1.5f;
		var collScaleY = (height / m_BackGround.transform.localScale.y) * 1.5f;

		m_BackGround.GetComponentInChildren<BoxCollider>().size = new Vector3(collScaleX, collScaleY, 1);
	}
}
