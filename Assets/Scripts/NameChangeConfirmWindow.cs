/*
 * Shows a yes/no confirmation window for a character name change and reports the choice through
 * the callback given to Create. Create builds the UI object from the prefab path and stores that
 * callback. Awake makes every child that has a Collider focusable and preselects ButtonOk. Any
 * child click, or the back key (routed as a ButtonNo click), sends the result to the callback.
 * Outside code fills the labels through write-only text properties.
 */
using UnityEngine;
using System;

public class NameChangeConfirmWindow : UiPanelControl
{
	/// <summary>
	/// Each serialized label has a protected virtual getter that subclasses can override, and a
	/// public setter that writes its text.
	/// </summary>
	[SerializeField] UILabel _windowTitleLabel;
	protected virtual UILabel windowTitleLabel { get { return _windowTitleLabel; } }
	public virtual string windowTitleLabelText { set { windowTitleLabel.text = value; } }

	[SerializeField] UILabel _beforeTitleLabel;
	protected virtual UILabel beforeTitleLabel { get { return _beforeTitleLabel; } }
	public virtual string beforeTitleLabelText { set { beforeTitleLabel.text = value; } }

	[SerializeField] UILabel _beforeTextLabel;
	protected virtual UILabel beforeTextLabel{ get { return _beforeTextLabel; } }
	public virtual string beforeTextLabelText { set { beforeTextLabel.text = value; } }

	[SerializeField] UILabel _afterTitleLabel;
	protected virtual UILabel afterTitleLabel { get { return _afterTitleLabel; } }
	public virtual string afterTitleLabelText { set { afterTitleLabel.text = value; } }

	[SerializeField] UILabel _afterTextLabel;
	protected virtual UILabel afterTextLabel { get { return _afterTextLabel; } }
	public virtual string afterTextLabelText { set { afterTextLabel.text = value; } }

	[SerializeField] UILabel _infoTextLabel;
	protected virtual UILabel infoTextLabel { get { return _infoTextLabel; } }
	public virtual string infoTextLabelText { set { infoTextLabel.text = value; } }

	[SerializeField] UILabel _applyButtonTextLabel;
	protected virtual UILabel applyButtonTextLabel{ get { return _applyButtonTextLabel; } }
	public virtual string applyButtonTextLabelText { set { applyButtonTextLabel.text = value; } }

	[SerializeField] UILabel _cancelButtonTextLabel;
	protected virtual UILabel cancelButtonTextLabel { get { return _cancelButtonTextLabel; } }
	public virtual string cancelButtonTextLabelText { set { cancelButtonTextLabel.text = value; } }

	const string prefabName = "ui/CaracterNameChange/NameChangeConfirmWindow";

	/// <summary>
	/// Assigned only in Create and called on every child click.
	/// </summary>
	Action<bool> onConfirma { get; set; }

    public static NameChangeConfirmWindow Create(Action<bool> dest)
    {
        // Uses the same path as prefabName.
        GameObject prefab = UIUtil.CreateUi( "ui/CaracterNameChange/NameChangeConfirmWindow" );
        NameChangeConfirmWindow NameChangeConfirmWindow = prefab.GetComponent<NameChangeConfirmWindow>();

        NameChangeConfirmWindow.onConfirma = dest;

        return NameChangeConfirmWindow;
    }

    protected override void Awake()
    {
        base.Awake();

        SetFocus();
    }

    public override void OnChildClick(GameObject target)
    {
		// A click on any child other than ButtonOk or ButtonNo keeps false, so the callback still
		// receives false.
		bool isOk = false;

        switch( target.name )
        {
		case "ButtonOk":
			{
				isOk = true;
			}
			break;
		case "ButtonNo":
			{
				isOk = false;
			}
			break;
        }

        onConfirma(isOk);
    }

	public override void OnBackKey()
	{
		// The back key acts exactly like a click on ButtonNo.
		GameObject btn = this.transform.Find("Buttons/ButtonNo").gameObject;
		OnChildClick(btn);
	}


	void SetFocus()
	{
		// Only children that carry a Collider become focus targets.
		Collider[] btnCols = GetComponentsInChildren<Collider>();
		GameObject[] buttons = Array.ConvertAll( btnCols, item => item.gameObject );

		UIFocusableComponent focus = UIFocusableComponent.CreateAndSetFocus( buttons, UIFocusableComponent.OperationMode.MULTI_PLAYER_CONTROL, this.gameObject );

		GameObject cancelButton = this.transform.Find("Buttons/ButtonNo").gameObject;
		// The cancel key only moves the selection to ButtonNo; it does not report a result.
		focus.onCancelKeyAction = () => { focus.SelectObject( cancelButton, false ); };

		GameObject applyButton = this.transform.Find("Buttons/ButtonOk").gameObject;
		// ButtonOk starts selected.
		focus.SelectObject( applyButton, false );
	}
}
