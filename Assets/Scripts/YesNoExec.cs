/*
 * A yes/no confirmation panel. A static Create builds the UI object, stores the caller's
 * Action<bool> callback, fills the title and message, and pushes the panel forward in Z. Awake
 * sets cursor focus on the two buttons, writes the default localized Yes/No texts and hides the
 * help-book button. Yes, No or the back key invoke the callback (back counts as No) and then
 * destroy the panel. Opening help hides this panel until the help content's callback reactivates
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class YesNoExec : OverlayUiPanelControl
{
	[SerializeField]
	private UILabel titleLabel;
	[SerializeField]
	private UILabel messageLabel;
	[SerializeField]
	private UILabel yesButtonLabel;
	[SerializeField]
	private UILabel noButtonLabel;
	[SerializeField]
	private UISlicedSprite background;
	
	[SerializeField]
	private BoxCollider m_Collider = null;
	[SerializeField]
	private GameObject m_helpBookButton = null;

	/// <summary>
	/// Callback that receives the answer. It may be null; the panel still closes on Yes, No or
	/// back.
	/// </summary>
	public Action<bool> yes_noFlag;

	private HelpBookElement m_helpBookElement = null;

	public static YesNoExec Create(Action<bool> res, string title, string message)
	{
		YesNoExec e = CommonApiBase.CreateUi("", "").GetComponent<YesNoExec>();
		e.yes_noFlag = res;
		Vector3 orgPos = e.transform.localPosition;
		e.SetLabel(title, message);
		// Only z changes, to -600, while x and y keep their prefab values.
		e.transform.localPosition = new Vector3(orgPos.x, orgPos.y, -600f);
		return e;
	}

	/// <summary>
	/// With opacity false, neither the background nor the position is touched.
	/// </summary>
	public static YesNoExec Create(Action<bool> res, string title, string message, bool opacity)
	{
		YesNoExec e = CommonApiBase.CreateUi("", "").GetComponent<YesNoExec>();
		e.yes_noFlag = res;
		e.SetLabel(title, message);
		if (opacity)
		{
			Vector3 orgPos = e.transform.localPosition;
			e.BackgroundOpacity();
			e.transform.localPosition = new Vector3(orgPos.x, orgPos.y, -600f);
		}
		return e;
	}


	protected override void Awake()
	{
		base.Awake();

		this.SetFocus();

		// These defaults can be replaced later by SetButtonText or the four-argument SetLabel
		// overloads.
		this.yesButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.YES);
		this.noButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.NO);

		if (m_helpBookButton != null)
		{
			m_helpBookButton.SetActive(false);
		}
	}

	/// <summary>
	/// 説明書ボタンの挙動を作る
	/// ContentInviteDataテーブルから呼び出しに使用するidを取得して連携を取る。
	/// </summary>
	public void SetHelpBookElement(UiWindowNameEnum name)
	{
		// If the entry is missing or disabled, m_helpBookElement stays null and the button stays
		// hidden.
		var element = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(name);
		if (element != null)
		{
			if (element.Value.isEnable)
			{
				m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(element.Value.help_book_id);
			}
		}
		if (m_helpBookElement != null && m_helpBookButton != null)
		{
			// The help-book button is shown only when the prefab provides it.
			m_helpBookButton.SetActive(true);
		}
	}

	public void SetFinger(bool isYes)
	{
		GameObject target = isYes ? this.yesButtonLabel.transform.parent.gameObject : this.noButtonLabel.transform.parent.gameObject;
		// The guide offset is +120 on x for Yes and -120 for No, with z at -100.
		Vector3 guidePos = new Vector3((isYes ? 120 : -120), -48, -100);
		float guideScale = 1.0f;
		float offTime = 0.8f;

		TutorialGuideCreate.CreateTapGuide(guidePos, guideScale, offTime, 0, null, target);
	}

	public override void OnChildClick(UnityEngine.GameObject component)
	{
		string childName = component.name;

		// Matching is by the clicked child's GameObject name; other names are ignored.
		if (childName == "YesButton")
		{
			if(yes_noFlag != null)
			{
				yes_noFlag(true);
			}

			// The callback runs before Destroy, so it can still read this panel.
			UnityEngine.Object.Destroy(this.gameObject);
		}
		else if (childName == "NoButton")
		{
			if (yes_noFlag != null)
			{
				yes_noFlag(false);
			}

			UnityEngine.Object.Destroy(this.gameObject);
		}
		else if (childName == "Btn_icon_help")
		{
			OnClickHelpBook();
		}
	}

	public override void OnBackKey()
	{
		if (yes_noFlag != null)
			yes_noFlag(false);

		Destroy(this.gameObject);
	}

	private void OnClickHelpBook()
	{
		if (m_helpBookElement != null)
		{
			// The lambda reactivates this panel whatever result the help content returns.
			this.gameObject.SetActive(false);
			var instance = HelpContentExec.Create((res) => this.gameObject.SetActive(true), m_helpBookElement);
		}
	}
	
	public void SetLabel(string title, string message)
	{
		this.titleLabel.text = title;
		this.messageLabel.text = message;
		// Every label change resizes the collider to the UI root's width and height.
		ColliderSet();
	}

	public void SetLabel(string title, string message, string yesLabel, string noLabel)
	{
		SetLabel(title, message);
		this.yesButtonLabel.text = yesLabel;
		this.noButtonLabel.text = noLabel;
	}

	public void SetLabel(string title, string message, string yesLabel, string noLabel, UIWidget.Pivot pivot)
	{
		SetLabel(title, message, yesLabel, noLabel);
		this.messageLabel.pivot = pivot;
	}

	public void SetLabel(string title, string message, string yesLabel, string noLabel, UIWidget.Pivot pivot, Vector3 messagePos)
	{
		SetLabel(title, message, yesLabel, noLabel, pivot);
		this.messageLabel.transform.localPosition = messagePos;
	}
	public void SetPivot(UIWidget.Pivot pivot)
	{
		this.messageLabel.pivot = pivot;
	}

	public void SetButtonText(string YesText,string NoText)
	{
		this.yesButtonLabel.text = YesText;
        this.noButtonLabel.text = NoText;
    }

    public void BackgroundOpacity()
    {
		// The original sprite is cleared. A child copy of the background at depth 1 with another
		// sprite and the same scale replaces it.
		this.background.spriteName = "";
		UISlicedSprite transparency = NGUITools.AddChild(this.gameObject, this.background.gameObject).GetComponent<UISlicedSprite>();

		transparency.spriteName = "PopUp_BG_a";
		transparency.depth = 1;
		transparency.transform.localScale = this.background.transform.localScale;
	}

	private void ColliderSet()
	{
		m_Collider.size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight);
	}

	protected void SetFocus()
	{
		List<GameObject> focusTarget = new List<GameObject>();

		focusTarget.Add(this.yesButtonLabel.transform.parent.gameObject);
		focusTarget.Add(this.noButtonLabel.transform.parent.gameObject);

		// Both button objects become focus targets in cursor-move mode, scoped to this panel.
		UIFocusableComponent.CreateAndSetFocus(focusTarget.ToArray(), UIFocusableComponent.OperationMode.CursolMove, this.gameObject);
	}
}
