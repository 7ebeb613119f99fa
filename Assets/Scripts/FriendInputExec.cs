using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FriendInputExec : UiPanelControl
{
	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_DispLabel;
	[SerializeField] private UILabel m_Label;
	[SerializeField] private UILabel m_Message;
	[SerializeField] private UILabel m_OkButtonLable;
	[SerializeField] private UILabel m_CancelButtonLabel;
	[SerializeField] private InputCheck m_Input;

	/// <summary>
	/// Holds the text written into the input during Awake. On OK, input still equal to it is
	/// treated as empty.
	/// </summary>
	string defText = default(string);
	/// <summary>
	/// Receives (true, filtered text) on OK, or (false, empty string) on cancel or back key. It may
	/// be null, so every call is guarded.
	/// </summary>
	public Action<bool, string> inputResult;
	private UIFocusableComponent m_FocusCom = default(UIFocusableComponent);

	public static FriendInputExec Create(System.Action<bool, string> result, string title, string dispText1, string dispText2, string buttonText)
	{
		FriendInputExec friendInputExec = global::CommonApiBase.CreateUi(GlobalResources.NGUI, "WindowPrefab/FriendInput").GetComponent<FriendInputExec>();
		friendInputExec.inputResult = result;
		friendInputExec.SetWindow(title, dispText1, dispText2, buttonText);
		return friendInputExec;
	}

	protected override void Awake()
	{
		base.Awake();
		m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.FRIEND_INPUT_CANCEL_BUTTON);
		m_Input.label.text = StringTable.GetStringTable(StringTable.TableData.FRIEND_INPUT_MESSAGE_LENGTH_END_NUM);
		m_Input.text = StringTable.GetStringTable(StringTable.TableData.FRIEND_INPUT_MESSAGE_LENGTH_END_NUM);
		// Read back from m_Input.text rather than the table string, so the OK check compares
		// against the value the input actually holds.
		defText = m_Input.text;
		m_Input.m_placeholderText = StringTable.GetStringTable(StringTable.TableData.FRIEND_INPUT_PLACE_HOLDER);
		SetFocus();
	}

	public override void OnChildClick(GameObject component)
	{
		// Unity runs a started coroutine up to its first yield at once, so OnClickTask finishes
		// inside this call.
		StartCoroutine(OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		string name = component.name;
		if (name != null)
		{
			if (name == "Btn_ON")
			{
				// If the user never edits the field, its text still equals defText, and the
				// callback gets an empty string instead of the preset text.
				if (m_Input.text == defText)
				{
					m_Input.text = string.Empty;
				}
				// Only the OK path passes the text through the word filter before the callback;
				// the cancel paths send an empty string.
				string filteredText = GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(m_Input.text);
				if (inputResult != null)
				{
					inputResult(true, filteredText);
				}
				// The callback runs while the window still exists. Clicks on any object other than
				// the two buttons leave the window open.
				UnityEngine.Object.DestroyImmediate(base.gameObject, true);
			}
			else if (name == "Btn_OFF")
			{
				if (inputResult != null)
				{
					inputResult(false, string.Empty);
				}
				UnityEngine.Object.DestroyImmediate(base.gameObject, true);
			}
		}
		yield break;
	}

	public void SetWindow(string title, string dispText1, string dispText2, string buttonText)
	{
		m_TitleLabel.text = title;
		m_DispLabel.text = dispText1;
		m_Label.text = dispText2;
		m_OkButtonLable.text = buttonText;
	}

	public override void OnBackKey()
	{
		if (inputResult != null)
		{
			inputResult(false, string.Empty);
		}
		UnityEngine.Object.DestroyImmediate(base.gameObject, true);
	}

	private void SetFocus()
	{
		// Focus moves in list order: input field, OK button, then cancel button.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.CURSOR_IN_FRAME_AUTO_SELECT, base.gameObject);
	}

	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjList = new List<GameObject>();
		focusObjList.Add(m_Input.gameObject);
		// The buttons are found as the parents of their labels, so each label must sit directly
		// under its button object.
		focusObjList.Add(m_OkButtonLable.transform.parent.gameObject);
		focusObjList.Add(m_CancelButtonLabel.transform.parent.gameObject);
		return focusObjList;
	}
}
