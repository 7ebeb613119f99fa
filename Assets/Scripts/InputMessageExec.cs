/*
 * Shows a text-entry panel whose title and decide-button labels come from the string table, with
 * row-style focus over the input field and the buttons. A click on "Decide" passes the typed text
 * to the inputText callback. A click on "UpdateIdCode" passes an empty string instead. Both clicks
 * then destroy the panel at once, and nothing happens if no callback is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputMessageExec : UiPanelControl
{
    [SerializeField]
    private UIInput m_Input = default(UIInput);

    public System.Action<string> inputText = null;

    protected override void Awake()
    {
        base.Awake();
        var titleLabel = transform.Find("BackGround/Input/Title").GetComponent<UILabel>();
        var decideLabel = transform.Find("BackGround/ButtonArea/Decide/Label").GetComponent<UILabel>();
        titleLabel.text = StringTable.GetStringTable(StringTable.TableData.Com_InputUserName);
        decideLabel.text = StringTable.GetStringTable(StringTable.TableData.Com_Decide);
        SetFocus();
    }

    public override void OnChildClick(GameObject component)
    {
        switch (component.name)
        {
            case "Decide":
                if (null != inputText) { inputText(m_Input.text); }
                // DestroyImmediate removes the panel within this call, so the callback has already
                // run and read the input text before the object goes.
                DestroyImmediate(gameObject, true);
                break;
            case "UpdateIdCode":
                if (null != inputText) { inputText(string.Empty); }
                DestroyImmediate(gameObject, true);
                break;
        }
    }

    private void SetFocus()
    {
        var targetObj = new List<GameObject>();
        targetObj.Add(m_Input.gameObject);
        // Adds the parents of the two labels, the Input container and the Decide button, not the
        // labels themselves.
        targetObj.Add(transform.Find("BackGround/Input/Title").transform.parent.gameObject);
        targetObj.Add(transform.Find("BackGround/ButtonArea/Decide/Label").transform.parent.gameObject);
        UIFocusableComponent.CreateAndSetFocus(targetObj.ToArray(), UIFocusableComponent.OperationMode.Row, gameObject);
    }
}
