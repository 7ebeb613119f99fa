/*
 * A text-input dialog: Create instantiates the window prefab and returns this component, then
 * callers fill the labels and assign callbacks through write-only properties. Awake sets up focus
 * navigation over the input field and both buttons. A click on the child named LeftButton or
 * RightButton, or the back key, passes the current input text to the matching callback.
 */
using UnityEngine;

public class InputWindowExec : UiPanelControl
{
    [SerializeField]
    private UIInput input;

    [SerializeField]
    private UILabel titleLabel;

    [SerializeField]
    private UILabel desc1Label;

    [SerializeField]
    private UILabel desc2Label;

    [SerializeField]
    private UILabel desc3Label;

    [SerializeField]
    private GameObject leftButton;

    [SerializeField]
    private UILabel leftButtonLabel;

    [SerializeField]
    private GameObject rightButton;

    [SerializeField]
    private UILabel rightButtonLabel;

    private UIFocusableComponent focus;

    /// <summary>
    /// The callbacks default to empty delegates, so an unassigned button does nothing. The null
    /// checks below matter only if a caller explicitly assigns null.
    /// </summary>
    private System.Action<string> _leftButtonAction = delegate
    {
    };

    private System.Action<string> _rightButtonAction = delegate
    {
    };

    private System.Action<string> _backKeyAction = delegate
    {
    };

    public string titleLabelText
    {
        set
        {
            titleLabel.text = value;
        }
    }

    public string desc1LabelText
    {
        set
        {
            desc1Label.text = value;
        }
    }

    public string desc2LabelText
    {
        set
        {
            desc2Label.text = value;
        }
    }

    public string desc3LabelText
    {
        set
        {
            desc3Label.text = value;
        }
    }

    public string leftButtonLabelText
    {
        set
        {
            leftButtonLabel.text = value;
        }
    }

    public string rightButtonLabelText
    {
        set
        {
            rightButtonLabel.text = value;
        }
    }

    public System.Action<string> leftButtonAction
    {
        set
        {
            _leftButtonAction = value;
        }
    }

    public System.Action<string> rightButtonAction
    {
        set
        {
            _rightButtonAction = value;
        }
    }

    public System.Action<string> backKeyAction
    {
        set
        {
            _backKeyAction = value;
        }
    }

    public static InputWindowExec Create()
    {
        // The prefab must carry this component, or GetComponent returns null to the caller.
        return CommonApiBase.CreateUi("Window/Window", "Prefab/Window/InputWindow").GetComponent<InputWindowExec>();
    }

    protected override void Awake()
    {
        base.Awake();
        // Focus is built in Awake, so the serialized input and button references must already be
        // wired in the prefab.
        SetFocus();
    }

    public override void OnChildClick(GameObject component)
    {
        string name = component.name;
        // Dispatch is by GameObject name, so renaming the button objects in the prefab silently
        // stops their callbacks.
        if (name == "LeftButton")
        {
            if (_leftButtonAction != null)
            {
                _leftButtonAction(input.text);
            }
        }
        else if (name == "RightButton" && _rightButtonAction != null)
        {
            _rightButtonAction(input.text);
        }
    }

    public override void OnBackKey()
    {
        if (_backKeyAction != null)
        {
            _backKeyAction(input.text);
        }
    }

    private void SetFocus()
    {
        focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.PushButton, base.gameObject);
        focus.AddItemLinkElem(new UIFocusableItemLinkElem(rightButton, input.gameObject, null, leftButton, leftButton));
        // Cancel only moves the selection to the right button. It does not invoke the back-key
        // callback.
        focus.onCancelKeyAction = delegate
        {
            focus.selectedObject = rightButton;
        };
    }

    /// <summary>
    /// The list holds exactly the input field, the left button and the right button, in that order.
    /// This list is what CreateAndSetFocus receives as its focusable items.
    /// </summary>
    private System.Collections.Generic.List<GameObject> GetFocusObjList()
    {
        System.Collections.Generic.List<GameObject> list = new System.Collections.Generic.List<GameObject>();
        list.Add(input.gameObject);
        list.Add(leftButton);
        list.Add(rightButton);
        return list;
    }
}
