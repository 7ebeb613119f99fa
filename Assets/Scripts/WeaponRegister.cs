/*
 * A dialog with left, right and cancel buttons reports the choice to a caller-supplied
 * Action<int>: 1 for left, 2 for right, and -1 for cancel or the back key. Create builds the
 * dialog from a prefab, stores the callback, fills the title and message, and moves the dialog to
 * z -600. Awake fills default button texts from the string table and registers the buttons for
 * focus. The static existFlag is set in Awake and cleared in OnDestroy. The SetLabel overloads
 * build on each other, each adding button texts, message pivot or message position.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WeaponRegister : UiPanelControl
{
    [SerializeField] private UILabel		titleLabel			= null;
	[SerializeField] private UILabel		messageLabel		= null;
	[SerializeField] private UILabel		leftButtonLabel      = null;
    [SerializeField] private UILabel		rightButtonLabel    = null;
    [SerializeField] private UILabel		cancelButtonLabel    = null;
	[SerializeField] private UISlicedSprite	background			= null;
    [SerializeField] private BoxCollider	m_Collider			= null;
    /// <summary>
    /// Receives 1, 2 or -1. Null is allowed, since every call site checks it before invoking.
    /// </summary>
    public Action<int>	result = null;

    /// <summary>
    /// The flag is static, so one value is shared by every instance: each Awake sets it and each
    /// OnDestroy clears it.
    /// </summary>
    public static bool existFlag = false;

    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    public static WeaponRegister Create( Action<int> result, string title, string message )
	{

		WeaponRegister instance = CommonApiBase.CreateUi("Common/Dialog/", "DialogWeaponRegister").GetComponent<WeaponRegister>();

		instance.result = result;

		instance.SetLabel( title, message);
        Vector3 localPos = instance.transform.localPosition;
        // Only z changes, and x and y keep the prefab's values, e.g. (0, 40, 0) becomes (0, 40,
        // -600).
        instance.transform.localPosition = new Vector3(localPos.x, localPos.y, -600);

        return instance;
	}

    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    public static WeaponRegister Create(Action<int> result, string title, string message, bool opacity)
    {

        // This follows the same flow as the other Create, but with a different prefab and an
        // optional second background layer added before positioning.
        WeaponRegister instance = CommonApiBase.CreateUi("Common/Dialog/", "NCMB_DialogWindowPrefab").GetComponent<WeaponRegister>();

        instance.result = result;

        instance.SetLabel(title, message);
        if (opacity) instance.BackgroundOpacity();
        Vector3 localPos = instance.transform.localPosition;
        instance.transform.localPosition = new Vector3(localPos.x, localPos.y, -600);

        return instance;
    }

    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    protected override void Awake()
	{
        base.Awake();

		// These defaults stay unless a caller later passes button texts through a SetLabel
		// overload or SetButtonText.
		this.leftButtonLabel.text		= StringTable.GetStringTable( StringTable.TableData.WIDGET_OK );
        this.rightButtonLabel.text      = StringTable.GetStringTable( StringTable.TableData.WIDGET_NO );
        this.cancelButtonLabel.text     = StringTable.GetStringTable( StringTable.TableData.WIDGET_CANCEL );

        existFlag = true;

        // SetFocus uses the parents of the three button labels, so each label must sit under a
        // parent object.
        SetFocus();
	}

    private void OnDestroy()
    {
        existFlag = false;
    }

    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    public override void OnChildClick( GameObject component )
	{
		// Any name other than the three button names is ignored, and no result is sent.
		if ( component.name != null )
		{

			if ( component.name == "BTN#DIALOG_LEFT" )
			{

                // The dialog is destroyed before the callback runs. The same order holds for the
                // right and cancel buttons.
                GameObject.DestroyImmediate(gameObject, true);
                if (this.result != null) this.result(1);

			}
			else if ( component.name == "BTN#DIALOG_RIGHT" )
			{

                GameObject.DestroyImmediate(gameObject, true);
                if (this.result != null) this.result(2);

			}
            //	window閉じるボタン
            else if (component.name == "BTN#DIALOG_CANCEL")
            {

                GameObject.DestroyImmediate(gameObject, true);
                if (this.result != null) this.result(-1);

            }
        }
    }

    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    public override void        OnBackKey()
    {
        // Here the order is reversed: the callback gets -1 first, and the dialog is destroyed
        // afterwards.
        if(this.result != null)
        {
            this.result( -1 );
        }

        GameObject.DestroyImmediate( this.gameObject, true );
    }

    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    public void SetLabel(string title, string message)
	{
		titleLabel.text		= title;
		messageLabel.text	= message;

        // Every SetLabel overload passes through here, so the collider is resized on each label
        // change.
        ColliderSet();
    }

    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    public void SetLabel(string title, string message, string leftLabel, string rightLabel, string cancelLabel)
    {
        SetLabel(title, message);

        leftButtonLabel.text   = leftLabel;
        rightButtonLabel.text  = rightLabel;
        cancelButtonLabel.text = cancelLabel;
    }

    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    public void SetLabel(string title, string message, string leftLabel, string rightLabel, string cancelLabel, UIWidget.Pivot pivot)
    {
        SetLabel(title, message, leftLabel, rightLabel, cancelLabel);
        messageLabel.pivot = pivot;
    }

    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    public void SetLabel(string title, string message, string leftLabel, string rightLabel, string cancelLabel, UIWidget.Pivot pivot, Vector3 messagePos)
    {
        SetLabel(title, message, leftLabel, rightLabel, cancelLabel, pivot);
        messageLabel.gameObject.transform.localPosition = messagePos;
    }

    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    public void SetPivot(UIWidget.Pivot pivot)
    {
        messageLabel.pivot = pivot;
    }

    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    public void SetButtonText(string leftText, string rightText, string cancelText)
    {
        leftButtonLabel.text  = leftText;
        rightButtonLabel.text = rightText;
        cancelButtonLabel.text = cancelText;
    }

    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    public void BackgroundOpacity()
    {
        UISlicedSprite opacity;
        // The original background is given one sprite, then a copy of it is added as a child with
        // another sprite at depth 1 and the same scale, which stacks two layers.
        background.spriteName = "com_bg_base5";

        opacity = NGUITools.AddChild(this.gameObject, background.gameObject).GetComponent<UISlicedSprite>();
        opacity.spriteName = "com_bg_base4";
        opacity.depth = 1;
        opacity.transform.localScale = background.transform.localScale;
    }

    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    private void ColliderSet()
    {
        // The collider takes the full UI root width and height with zero depth, e.g. 1280 by 720
        // gives (1280, 720, 0).
        m_Collider.size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 0);
    }

    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    protected void              SetFocus()
    {
        List<GameObject>    l_objs = new List<GameObject>();

        // The focus targets are the labels' parent objects, in the order left, right, cancel.
        l_objs.Add(this.leftButtonLabel.transform.parent.gameObject);
        l_objs.Add(this.rightButtonLabel.transform.parent.gameObject);
        l_objs.Add(this.cancelButtonLabel.transform.parent.gameObject);


        // The focusables are registered in PROGRAM mode, with this dialog's object passed as the
        // last argument.
        UIFocusableComponent.CreateAndSetFocus(l_objs.ToArray(), UIFocusableComponent.OperationMode.PROGRAM, gameObject);
    }
}
