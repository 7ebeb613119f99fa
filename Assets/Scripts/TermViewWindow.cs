using UnityEngine;

public class TermViewWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_YesButtonLabel;

	[SerializeField]
	private UILabel m_NoButtonLabel;

	[SerializeField]
	private UILabel m_Msg;

	[SerializeField]
	private UIScrollBar m_Scroll;

	[SerializeField]
	private BoxCollider m_Col;

	/// <summary>
	/// Static, so each Create call replaces the callback for every window; handlers pass true when
	/// the dialog closes and false when it only switches page.
	/// </summary>
	private static System.Action<bool> action;

	/// <summary>
	/// Holds 0 or 1 and is flipped with XOR (0 ^ 1 = 1, 1 ^ 1 = 0) to pick the index into pageText.
	/// </summary>
	private byte currentPage;

	/// <summary>
	/// Index 0 holds the first page's text and index 1 the second's; callers fill both before the
	/// page buttons are used.
	/// </summary>
	public string[] pageText = new string[2];

	public UILabel TitleLabel { get { return (m_TitleLabel); } }

	public UILabel YesButtonLael { get { return (m_YesButtonLabel); } }

	public UILabel NoButtonLael { get { return (m_NoButtonLabel); } }

	public UILabel Msg { get { return (m_Msg); } }

	public BoxCollider Col { get { return (m_Col); } }

	public static TermViewWindow Create(System.Action<bool> buttonAction)
	{
		TermViewWindow component = CommonApiBase.CreateUi(null, GameConstants.UI_ROOT_PATH, "Prefabs/UI/Term/TermPopupDialog", false).GetComponent<TermViewWindow>();
		action = buttonAction;
		// Registers the new panel so it is deleted along with other tracked UI objects.
		CommonApiBase.AddDeleteUIObject(component.gameObject);
		return component;
	}

	public override void OnChildClick(GameObject component)
	{
		string buttonName;
		// On page 0, NextButton moves to page 1, swaps the button labels, shows pageText[1] and
		// scrolls back to the top.
		if (currentPage == 0)
		{
			buttonName = component.name;
			if (buttonName == "YesButton")
			{
				action(true);
				Object.DestroyImmediate(gameObject, true);
			}
			else if (buttonName == "NextButton")
			{
				m_YesButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Button_Yes);
				m_NoButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Button_Accept);
				currentPage ^= 1;
				m_Msg.text = pageText[1];
				m_Scroll.scrollValue = 0f;
				action(false);
			}
		}
		else
		{
			buttonName = component.name;
			// On page 1, NoButton returns to page 0 and restores its labels, while NextButton
			// closes the dialog.
			if (buttonName == "NoButton")
			{
				m_YesButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Button_Accept);
				m_NoButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Button_Quit);
				currentPage ^= 1;
				m_Msg.text = pageText[0];
				m_Scroll.scrollValue = 0f;
				action(false);
			}
			else if (buttonName == "NextButton")
			{
				action(true);
				Object.DestroyImmediate(gameObject, true);
			}
		}
	}

	public override void OnBackKey()
	{
		// The back key closes the dialog with true on either page.
		action(true);
		Object.DestroyImmediate(gameObject, true);
	}

	public void SetMsgLabel(string title, string msg)
	{
		m_TitleLabel.text = title;
		m_Msg.text = msg;
	}

	public void SetButtonLabel(string yesButtonStr, string noButtonStr)
	{
		m_YesButtonLabel.text = yesButtonStr;
		m_NoButtonLabel.text = noButtonStr;
	}
}
