/*
 * Shows a panel that asks for a text entry, with its title, explanation and button labels taken
 * from the string table. Decide passes the field's text to m_InputText. Return and the back key
 * pass an empty string instead. Each of the three then destroys the panel. A receiver cannot tell
 * a cancel from a Decide made with an empty field.
 */
using System.Collections.Generic;
using UnityEngine;

public class LineInputMessageExec : UiPanelControl
{
    [SerializeField]
    private UIInput m_Input = default(UIInput);

    [SerializeField]
    private UILabel m_TitleLabel = default(UILabel);

    [SerializeField]
    private UILabel m_ExpainLabel = default(UILabel);

    [SerializeField]
    private UILabel m_DecideButtonLabel = default(UILabel);

    [SerializeField]
    private UILabel m_ReturnButtonLabel = default(UILabel);

    public System.Action<string> m_InputText = null;

    /// <summary>
    /// Start runs after the serialized label references are assigned, so the labels and focus are
    /// set just before the first frame.
    /// </summary>
    private void Start()
    {
        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.LineFriend_InputTitle);
        m_ExpainLabel.text = StringTable.GetStringTable(StringTable.TableData.LineFriend_InputMessage);
        m_DecideButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Com_Decide);
        m_ReturnButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.LineFriend_ReturnButtonLabel);
        SetFocus();
    }

    public override void OnChildClick(GameObject component)
    {
        switch (component.name)
        {
            case "Decide":
                if (null != m_InputText) { m_InputText(m_Input.text); }
                // Destroy waits until the end of the frame, so the panel stays in place for the
                // rest of this frame after the callback.
                Destroy(gameObject);
                break;
            case "Return":
                if (null != m_InputText) { m_InputText(string.Empty); }
                Destroy(gameObject);
                break;
        }
    }

    /// <summary>
    /// The back key does the same as Return: it sends an empty string and then closes the panel.
    /// </summary>
    public override void OnBackKey()
    {
        if (null != m_InputText)
        {
            m_InputText(string.Empty);
        }
        Destroy(gameObject);
    }

    private void SetFocus()
    {
        var targetObj = new List<GameObject>();
        targetObj.Add(m_Input.gameObject);
        // The parent of each button label is its button, so focus moves in row order from the
        // input field to Decide and then to Return.
        targetObj.Add(m_DecideButtonLabel.transform.parent.gameObject);
        targetObj.Add(m_ReturnButtonLabel.transform.parent.gameObject);
        UIFocusableComponent.CreateAndSetFocus(targetObj.ToArray(), UIFocusableComponent.OperationMode.Row, gameObject);
    }
}
