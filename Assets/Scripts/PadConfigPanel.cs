/*
 * Builds and runs a pad button configuration panel. Awake fills child labels with button symbols
 * from PadController and texts from StringTable, then builds a vertical focus component from the
 * child BoxColliders, ordered top to bottom. A click on a child button records a PadInput.Axes
 * function in curFunction and caches the two labels that keyText and curFuncText read. It also
 * enables confirm on the owning OptionPadConfigWindow. ChangeText writes a function's symbol into
 * a matching "_News" label, and each frame a cancel press while this panel holds focus hands focus
 * back to the owner, so Owner must be set before clicks or cancel input arrive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PadConfigPanel : UiPanelControl
{
	public OptionPadConfigWindow Owner
	{
		get
		{
			return owner;
		}
		set
		{
			owner = value;
		}
	}

	public UIFocusableComponent FocusCom
	{
		get
		{
			return focusCom;
		}
	}

	/// <summary>
	/// Starts as ButtonConfirm from the field initializer, and only OnChildClick changes it; a
	/// clicked name that matches no case keeps the previous value.
	/// </summary>
	public PadInput.Axes curFunction
	{
		get
		{
			return cur_function;
		}
		private set
		{
			cur_function = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		SetText();
		SetFocusCom();
	}

	private void Update()
	{
		CheckLeftInput();
	}

	public override void OnChildClick(GameObject _button_obj)
	{
		switch (_button_obj.name)
		{
		case "A_Button":
			curFunction = PadInput.Axes.ButtonConfirm;
			break;
		case "B_Button":
			curFunction = PadInput.Axes.ButtonSquare;
			break;
		case "C_Button":
			curFunction = PadInput.Axes.ButtonTriangle;
			break;
		case "LeftArrow_Button":
			curFunction = PadInput.Axes.ButtonLeftStick;
			break;
		case "LeftStickButton_Button":
			curFunction = PadInput.Axes.ButtonR1;
			break;
		case "RightStickButton_Button":
			curFunction = PadInput.Axes.ButtonL1;
			break;
		case "StickUpDown_Button":
			curFunction = PadInput.Axes.ButtonR2;
			break;
		case "StickLeftRight_Button":
			curFunction = PadInput.Axes.ButtonL2;
			break;
		case "CrossUpDown_Button":
			curFunction = PadInput.Axes.ButtonSelect;
			break;
		case "CrossLeftRight_Button":
			curFunction = PadInput.Axes.ButtonStart;
			break;
		}
		// The clicked button's name without its "_Button" part forms the prefix of the key label
		// to update. A missing child makes Find return null, so GetComponent then throws.
		string keyPrefix = _button_obj.name.Replace("_Button", string.Empty);
		// For example, "B_Button" gives the prefix "B", so the label looked up is "B_左Button"
		// under this panel's own transform.
		clickKeyLabel = base.transform.Find(keyPrefix + "_左Button").GetComponent<UILabel>();
		// SelectButton must be a direct child of the clicked button, because curFuncText reads
		// this cached label.
		selectButtonLabel = _button_obj.transform.Find("SelectButton").GetComponent<UILabel>();
		Owner.enableConfirm = true;
	}

	/// <summary>
	/// The getter works only after OnChildClick has cached clickKeyLabel. The setter ignores null
	/// or empty values, so the label keeps its previous text.
	/// </summary>
	public string keyText
	{
		get
		{
			return clickKeyLabel.text;
		}
		set
		{
			if (!string.IsNullOrEmpty(value))
			{
				clickKeyLabel.text = value;
			}
		}
	}

	/// <summary>
	/// Returns an empty string until a click has cached selectButtonLabel, instead of dereferencing
	/// null.
	/// </summary>
	public string curFuncText
	{
		get
		{
			string empty;
			if (null == selectButtonLabel)
			{
				empty = string.Empty;
			}
			else
			{
				empty = selectButtonLabel.text;
			}
			return empty;
		}
	}

	/// <summary>
	/// Called once from Awake. Turning off default left-right movement leaves only vertical
	/// navigation over the collider objects.
	/// </summary>
	private void SetFocusCom()
	{
		focusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Vertical, base.gameObject);
		focusCom.disableDefaultLRMove = true;
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		List<BoxCollider> colliders = new List<BoxCollider>();
		colliders.AddRange(base.GetComponentsInChildren<BoxCollider>());
		// Sorts by descending local y, so higher objects come first. The difference is cast to
		// int, so colliders less than one unit apart compare as equal; for example, y values of 10
		// and 9.5 give (int)(-0.5) = 0, and their relative order is then left to List.Sort, which
		// is not stable.
		colliders.Sort((BoxCollider a, BoxCollider b) => (int)(b.transform.localPosition.y - a.transform.localPosition.y));
		foreach (BoxCollider boxCollider in colliders)
		{
			focusObjs.Add(boxCollider.gameObject);
		}
		return focusObjs;
	}

	/// <summary>
	/// Does nothing if focusCom has not yet been built in Awake. Otherwise it takes focus and
	/// resets the selection.
	/// </summary>
	public void ChangeFocus()
	{
		if (focusCom != null)
		{
			UIFocusManager.RequestFocus(focusCom);
			focusCom.SelectReset();
		}
	}

	private void CheckLeftInput()
	{
		// Cancel counts only while this panel's own focus component is the current one, so presses
		// meant for other components are not taken.
		if (PadInput.GetButtonDown(PadInput.Axes.ButtonCancel) && UIFocusManager.NowFocusComponent == focusCom)
		{
			Owner.ChangeFocus();
		}
	}

	/// <summary>
	/// Maps a function to its "_左Button" label name and appends "_News" to it, so ButtonR1 becomes
	/// "R1_左Button_News". Functions outside the ten cases return false and change nothing.
	/// </summary>
	public bool ChangeText(PadInput.Axes _func, ControllerButtons _button)
	{
		string keyLabelName = string.Empty;
		switch (_func)
		{
		case PadInput.Axes.ButtonConfirm:
			keyLabelName = "Cross_左Button";
			break;
		case PadInput.Axes.ButtonSquare:
			keyLabelName = "Square_左Button";
			break;
		case PadInput.Axes.ButtonTriangle:
			keyLabelName = "Triangle_左Button";
			break;
		case PadInput.Axes.ButtonR1:
			keyLabelName = "R1_左Button";
			break;
		case PadInput.Axes.ButtonL1:
			keyLabelName = "L1_左Button";
			break;
		case PadInput.Axes.ButtonR2:
			keyLabelName = "R2_左Button";
			break;
		case PadInput.Axes.ButtonL2:
			keyLabelName = "L2_左Button";
			break;
		case PadInput.Axes.ButtonSelect:
			keyLabelName = "Select_左Button";
			break;
		case PadInput.Axes.ButtonStart:
			keyLabelName = "Start_左Button";
			break;
		case PadInput.Axes.ButtonLeftStick:
			keyLabelName = "LeftStickButton_左Button";
			break;
		default:
			return false;
		}
		// Find looks up a path below this transform; if the child is missing it returns null and
		// GetComponent throws.
		UILabel newsLabel = base.transform.Find(keyLabelName + "_News").GetComponent<UILabel>();
		newsLabel.text = this.Axes2String(_func);
		return true;
	}

	/// <summary>
	/// Turns the function into a button ID through PadInput, then into a symbol string through the
	/// PadController.inst singleton.
	/// </summary>
	private string Axes2String(PadInput.Axes _axes)
	{
		return PadController.inst.ButtonID2SymbolString(PadInput.Axes2ButtonID(_axes));
	}

	/// <summary>
	/// Public entry point that reruns SetText, so the labels show the current mappings.
	/// </summary>
	public void UpdateButtonText()
	{
		SetText();
	}

	/// <summary>
	/// Works in two passes per label. The label's own name picks a button symbol or a formatted pad
	/// text; if that gives nothing, the name of the label's parent picks a function text from
	/// StringTable.
	/// </summary>
	private void SetText()
	{
		UILabel[] componentsInChildren = base.transform.GetComponentsInChildren<UILabel>();
		// Without includeInactive, GetComponentsInChildren returns only active labels. If none are
		// found, the flag asks OnEnable to retry.
		this.b_is_deactive_set_text = (0 == componentsInChildren.Length);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			UILabel uilabel = componentsInChildren[i];
			string labelText = string.Empty;
			switch (uilabel.gameObject.name)
			{
			case "Confirm_左Button":
				labelText = this.Axes2String(PadInput.Axes.ButtonConfirm);
				break;
			case "UpDown_左Button":
				labelText = this.Axes2String(PadInput.Axes.ButtonSquare);
				break;
			case "Cancel_左Button":
				labelText = this.Axes2String(PadInput.Axes.ButtonTriangle);
				break;
			case "Square_左Button":
			case "Triangle_左Button":
			case "R1_左Button":
			case "L1_左Button":
			case "R2_左Button":
			case "L2_左Button":
			case "Select_左Button":
			case "Start_左Button":
			case "UpArrow_左Button":
			case "RightArrow_左Button":
				// Fills the table string's first placeholder with 1.
				labelText = string.Format(StringTable.GetStringTable(StringTable.TableData.BUTTON_CONFIG_PAD), 1);
				break;
			case "DownArrow_左Button":
				labelText = this.Axes2String(PadInput.Axes.ButtonLeftStick);
				break;
			case "LeftArrow_左Button":
				labelText = this.Axes2String(PadInput.Axes.ButtonR1);
				break;
			case "LeftStickButton_左Button":
				labelText = this.Axes2String(PadInput.Axes.ButtonL1);
				break;
			case "RightStickButton_左Button":
				labelText = this.Axes2String(PadInput.Axes.ButtonR2);
				break;
			case "StickUpDown_左Button":
				labelText = this.Axes2String(PadInput.Axes.ButtonL2);
				break;
			case "StickLeftRight_左Button":
				labelText = this.Axes2String(PadInput.Axes.ButtonSelect);
				break;
			case "OtherUpDown_左Button":
				labelText = this.Axes2String(PadInput.Axes.ButtonStart);
				break;
			}
			// A non-empty result from the name switch finishes this label. Only labels that are
			// still unmatched fall through to the switch on the parent's name.
			if (labelText != string.Empty)
			{
				uilabel.text = labelText;
				continue;
			}
			switch (uilabel.transform.parent.name)
			{
			case "A_Button":
				labelText = StringTable.GetStringTable(StringTable.TableData.COMMON_DECIDE);
				break;
			case "B_Button":
				labelText = StringTable.GetStringTable(StringTable.TableData.COMMON_CANCEL);
				break;
			case "C_Button":
				labelText = StringTable.GetStringTable(StringTable.TableData.BUTTON_CONFIG_MENU);
				break;
			case "D_Button":
				labelText = StringTable.GetStringTable(StringTable.TableData.BUTTON_CONFIG_UP);
				break;
			case "R1_Button":
				labelText = StringTable.GetStringTable(StringTable.TableData.BUTTON_CONFIG_RIGHT);
				break;
			case "L1_Button":
				labelText = StringTable.GetStringTable(StringTable.TableData.BUTTON_CONFIG_DOWN);
				break;
			case "R2_Button":
				labelText = StringTable.GetStringTable(StringTable.TableData.BUTTON_CONFIG_LEFT);
				break;
			case "L2_Button":
				labelText = StringTable.GetStringTable(StringTable.TableData.BUTTON_CONFIG_SELECT);
				break;
			case "Select_Button":
				labelText = StringTable.GetStringTable(StringTable.TableData.BUTTON_CONFIG_START);
				break;
			case "Start_Button":
				labelText = StringTable.GetStringTable(StringTable.TableData.BUTTON_CONFIG_UP);
				break;
			case "UpArrow_Button":
				labelText = StringTable.GetStringTable(StringTable.TableData.BUTTON_CONFIG_RIGHT);
				break;
			case "RightArrow_Button":
				labelText = StringTable.GetStringTable(StringTable.TableData.BUTTON_CONFIG_DOWN);
				break;
			case "DownArrow_Button":
				labelText = StringTable.GetStringTable(StringTable.TableData.BUTTON_CONFIG_LEFT);
				break;
			case "LeftArrow_Button":
				labelText = StringTable.GetStringTable(StringTable.TableData.BUTTON_CONFIG_ATTRIBUTE);
				break;
			case "LeftStickButton_Button":
				labelText = string.Format(StringTable.GetStringTable(StringTable.TableData.BUTTON_CONFIG_SHORTCUT), 1);
				break;
			case "RightStickButton_Button":
				labelText = string.Format(StringTable.GetStringTable(StringTable.TableData.BUTTON_CONFIG_SHORTCUT), 2);
				break;
			case "StickUpDown_Button":
				labelText = string.Format(StringTable.GetStringTable(StringTable.TableData.BUTTON_CONFIG_SHORTCUT), 3);
				break;
			case "StickLeftRight_Button":
				labelText = string.Format(StringTable.GetStringTable(StringTable.TableData.BUTTON_CONFIG_SHORTCUT), 4);
				break;
			case "CrossUpDown_Button":
				labelText = string.Format(StringTable.GetStringTable(StringTable.TableData.BUTTON_CONFIG_SHORTCUT), 5);
				break;
			case "CrossLeftRight_Button":
				labelText = string.Format(StringTable.GetStringTable(StringTable.TableData.BUTTON_CONFIG_SHORTCUT), 6);
				break;
			}
			// Assigned unconditionally, so a label whose own name and parent name both match no
			// case is cleared to an empty string.
			uilabel.text = labelText;
		}
	}

	/// <summary>
	/// Runs the deferred SetText once, then clears the flag so that later enables do not rewrite
	/// the labels.
	/// </summary>
	private void OnEnable()
	{
		if (this.b_is_deactive_set_text)
		{
			this.SetText();
			this.b_is_deactive_set_text = false;
		}
	}

	private PadInput.Axes cur_function = PadInput.Axes.ButtonConfirm;

	private OptionPadConfigWindow owner;

	private UILabel buttonName;

	private UILabel curText;

	private UILabel explainText;

	/// <summary>
	/// Null until SetFocusCom runs in Awake; ChangeFocus checks for that.
	/// </summary>
	private UIFocusableComponent focusCom;

	private UILabel clickKeyLabel;

	private UILabel selectButtonLabel;

	/// <summary>
	/// Set by SetText when it found no active labels, and cleared by OnEnable after its retry.
	/// </summary>
	private bool b_is_deactive_set_text;
}
