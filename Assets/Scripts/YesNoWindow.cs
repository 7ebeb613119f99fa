/*
 * Shows a two-choice dialog from the common window bundle and reports the answer through m_result
 * and an optional bool callback. Create instantiates the prefab and attaches this component, Awake
 * caches the labels and hides the help button, and Start resets m_result and registers the No and
 * Yes buttons for focus. Yes reports m_defaultYesResult, while No and the back key report its
 * negation, and each then deactivates the window instead of destroying it. SetHelpBookElement
 * reveals the help button only after a chain of lookups succeeds, and clicking it hides the
 * window's children until the help content's callback shows them again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class YesNoWindow : UiPanelControl
{
	public bool m_result;
	private Action<bool> m_ResFunc;
	private UILabel m_titleLabel;
	private UILabel m_messageLabel;
	private GameObject m_helpBookButton;
	private HelpBookElement m_helpBookElement;
	/// <summary>
	/// Setting this to false swaps what both buttons report: Yes then gives false, and No or the
	/// back key give true.
	/// </summary>
	private bool m_defaultYesResult = true;

	public UILabel MessageLabel { get { return m_messageLabel; } }
	public Action<bool> ResFunc { set { m_ResFunc = value; } }

	public bool DefaulttYesResult { set { m_defaultYesResult = value; } }

	public static YesNoWindow Create()
	{
		GameObject windowObject = CommonApiBase.CreateUi(GameConstants.UiAssetbundle.COMMON_WINDOW, GameConstants.UiObjectName.YES_NO_WINDOW);
		YesNoWindow window = windowObject.AddComponent<YesNoWindow>();
		return window;
	}
	/// <summary>
	/// With the parameterless overload, only m_result records the answer unless ResFunc is assigned
	/// before a click.
	/// </summary>
	public static YesNoWindow Create(Action<bool> res)
	{
		GameObject windowObject = CommonApiBase.CreateUi(GameConstants.UiAssetbundle.COMMON_WINDOW, GameConstants.UiObjectName.YES_NO_WINDOW);
		YesNoWindow window = windowObject.AddComponent<YesNoWindow>();
		window.ResFunc = res;
		return window;
	}
	protected override void Awake()
	{
		base.Awake();
		this.m_messageLabel = gameObject.transform.Find("ObjMessage").gameObject.GetComponent<UILabel>();

		Transform button = gameObject.transform.Find("HelpBookButton");
		// The help button is optional in the prefab; when it is absent, SetHelpBookElement returns
		// at once.
		this.m_helpBookButton = button != null ? button.gameObject : null;
		if (m_helpBookButton != null)
		{
			m_helpBookButton.SetActive(false);
		}
		this.m_titleLabel = gameObject.transform.Find("LabelTitle").gameObject.GetComponent<UILabel>();
	}

	private void Start()
	{
		// Runs once when the component first starts, so m_result reads false until a button or the
		// back key sets it.
		m_result = false;

		List<GameObject> select_buttons = new List<GameObject>();
		select_buttons.Add(gameObject.transform.Find("ButtonNo").gameObject);
		select_buttons.Add(gameObject.transform.Find("ButtonYes").gameObject);
		UIFocusableComponent.CreateAndSetFocus(select_buttons.ToArray(), UIFocusableComponent.OperationMode.EventResponse, this.gameObject);
	}

	public void SetText(string Title, string Message)
	{
		m_titleLabel.text = Title;
		m_messageLabel.text = Message;
	}

	public void SetButtonText(string YesText, string NoText)
	{
		// The labels are read from the button objects themselves, so each button needs its own
		// UILabel component.
		gameObject.transform.Find("ButtonYes").gameObject.GetComponent<UILabel>().text = YesText;
		gameObject.transform.Find("ButtonNo").gameObject.GetComponent<UILabel>().text = NoText;
	}

	public void SetModal()
	{
		GameObject bg = this.gameObject.transform.Find("BG").gameObject;

		while (true)
		{
			BoxCollider col = bg.GetComponentInChildren<BoxCollider>();
			col.size = new Vector3((GameSystemBase.UIRootWidth / bg.transform.localScale.x) * 1.5f, (GameSystemBase.UIRootHeight / bg.transform.localScale.y) * 1.5f, 1f);
			break;
		}
		Vector3 pos = base.gameObject.transform.position;
		// The depth is fixed at -580, multiplied by the world z scale.
		pos.z = -580f * base.gameObject.transform.lossyScale.z;
		base.gameObject.transform.position = pos;
	}

	/// <summary>
	/// Every failed lookup returns with the button still hidden, so it only appears when the invite
	/// entry exists, is enabled and points to an existing help book entry.
	/// </summary>
	public void SetHelpBookElement(UiWindowNameEnum name)
	{
		if (this.m_helpBookButton == null)
		{
			return;
		}
		Nullable<ContentInviteElement> elem = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(name);

		if (!elem.HasValue)
		{
			return;
		}
		ContentInviteElement cie = elem.Value;
		if (!cie.isEnable)
		{
			return;
		}
		this.m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(cie.help_book_id);
		if (this.m_helpBookElement == null)
		{
			return;
		}
		m_helpBookButton.SetActive(true);
	}

	public override void OnChildClick(GameObject component)
	{
		this.StartCoroutine(ClickTask(component));
	}

	IEnumerator ClickTask(GameObject component)
	{
		string name = component.name;
		if (name == "ButtonYes")
		{
			m_result = m_defaultYesResult;
			if (m_ResFunc != null)
			{
				m_ResFunc.Invoke(m_defaultYesResult);
			}
			// Deactivated rather than destroyed, so the instance keeps its texts and callback.
			gameObject.SetActive(false);
		}
		else if (name == "ButtonNo")
		{
			m_result = !m_defaultYesResult;
			if (m_ResFunc != null)
			{
				m_ResFunc.Invoke(!m_defaultYesResult);
			}
			gameObject.SetActive(false);
		}
		else if (name == "HelpBookButton")
		{
			OnClickHelpBook();
		}
		yield break;
	}

	public override void OnBackKey()
	{
		// The back key is handled exactly like No.
		m_result = !m_defaultYesResult;

		if (m_ResFunc != null )
		{
			m_ResFunc.Invoke(!m_defaultYesResult);
		}


		this.gameObject.SetActive(false);
	}
	
	private void OnClickHelpBook()
	{
		if (this.m_helpBookElement == null)
		{
			return;
		}
		// The help content's callback ignores its argument and always reactivates the children.
		CommonUtilBase.SetChildActiveRecursively(this.gameObject, false);
		HelpContentExec.Create(
			(bool res) =>
		{
			CommonUtilBase.SetChildActiveRecursively(this.gameObject, true);
		}
		, this.m_helpBookElement
		);
	}
}
