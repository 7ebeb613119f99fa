/*
 * Creates OK/error dialogs from one of several prefabs. Each creation path stores a result
 * callback, fills the title and message, and sets the local z to -600, or to 0 for the overload
 * that takes a name. Awake registers Background/Button_OK as the focusable decide target. Pressing
 * OK destroys the window and then invokes the callback with true. The back key invokes the
 * callback first and destroys the window afterwards. SetLabel also resizes the collider to the UI
 * root each time it is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class OkWindowExec : OverlayUiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;
	[SerializeField]
	private UILabel m_MessageLbel;
	[SerializeField]
	private UISlicedSprite Background;
	[SerializeField]
	private BoxCollider m_Collider;

	protected Action<bool> result;

	public static OkWindowExec Create(Action<bool> res, string title, string message)
	{
		OkWindowExec window = CommonApiBase.CreateUi("UI/Prefab/", "OkErrorWindow").GetComponent<OkWindowExec>();
		window.result = res;
		window.SetLabel(title, message);
		Vector3 pos = window.transform.localPosition;
		window.transform.localPosition = new UnityEngine.Vector3(pos.x, pos.y, -600);
		return window;
	}

	public static OkWindowExec Create(Action<bool> res, string title, string message, UIWidget.Pivot pivot)
	{
		OkWindowExec window = CommonApiBase.CreateUi("UI/Prefab/", "OkErrorWindow").GetComponent<OkWindowExec>();
		window.result = res;
		window.SetLabel(title, message);
        window.m_MessageLbel.pivot = pivot;
		Vector3 pos = window.transform.localPosition;
		window.transform.localPosition = new UnityEngine.Vector3(pos.x, pos.y, -600);
		return window;
	}
	/// <summary>
	/// Loads from a different folder and passes multiOk on to CreateUi. When opacity is false,
	/// SetBackgroundAlpha runs with its default alpha of 1, which swaps the background sprite and
	/// adds a backing copy.
	/// </summary>
	public static OkWindowExec Create(Action<bool> res, string title, string message, bool opacity, bool multiOk = false)
	{
		OkWindowExec window = CommonApiBase.CreateUi("OtherData/Prefab/Menu/", "OkErrorWindow", multiOk).GetComponent<OkWindowExec>();
		window.result = res;

		window.SetLabel(title, message);
        Vector3 pos = window.transform.localPosition;
        window.transform.localPosition = new Vector3(pos.x, pos.y, -600);

		if(!opacity)
		{
			window.SetBackgroundAlpha();
		}
		return window;
	}

    /// <summary>
    /// Unlike the other overloads, this one keeps z at 0, renames the game object to the given
    /// name, and sets the labels only after positioning.
    /// </summary>
    public static OkWindowExec Create(Action<bool> res, string name, string title, string message)
    {
        OkWindowExec window = CommonApiBase.CreateUi("UI/Prefab/", "OkErrorWindow2").GetComponent<OkWindowExec>();
        window.result = res;

        Vector3 pos = window.transform.localPosition;
        window.transform.localPosition = new UnityEngine.Vector3(pos.x, pos.y, 0);
        window.name = name;
        window.SetLabel(title, message);
        return window;
    }

    public static OkWindowExec CreateLabelScrollMenu(Action<bool> res, string title, string message)
    {
        OkWindowExec window = CommonApiBase.CreateUi("UI/Prefab/", "OkErrorWindow_LabelScrollMenu").GetComponent<OkWindowExec>();
        window.result = res;
        window.SetLabel(title, message);
        Vector3 pos = window.transform.localPosition;
        window.transform.localPosition = new UnityEngine.Vector3(pos.x, pos.y, -600);
        return window;
    }



    protected override void Awake()
    {
        base.Awake();

        List<GameObject> buttonObjects = new List<GameObject>();
        buttonObjects.Add(transform.Find("Background/Button_OK").gameObject);
        UIFocusableComponent.CreateAndSetFocus(buttonObjects.ToArray(), UIFocusableComponent.OperationMode.DECIDE, gameObject);
    }

    /// <summary>
    /// Destroy is deferred until the end of the frame, so the callback that follows still runs
    /// while this object exists.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        string name = component.name;

        if (name != null)
        {
            if (name == "Button_OK")
            {
                Destroy(gameObject);
                if (result != null)
                    result(true);
            }
        }
    }

    public override void OnBackKey()
	{
		if(result != null)
			result(true);
		Destroy(gameObject);
	}

	public void SetLabel(string title, string message)
	{
		m_TitleLabel.text = title;
		m_MessageLbel.text = message;
		ColliderSet();
	}
	public void SetLabel(string title, string message, UIWidget.Pivot pivot, Vector3 messagePos)
	{
		SetLabel(title, message);
		m_MessageLbel.pivot = pivot;
		m_MessageLbel.transform.localPosition = messagePos;
	}

	public void SetButtonLabelText(string text)
	{
		this.transform.Find("Background/Button_OK/LabelButtonMenu").GetComponent<UILabel>().text = text;
	}
	/// <summary>
	/// Changes this sprite's image and alpha, then clones its game object as a child of the window.
	/// The clone gets another sprite, depth 1 and the original's scale. Each call adds one more
	/// clone.
	/// </summary>
	public void SetBackgroundAlpha(float alpha = 1f)
	{
		Background.spriteName = "Common_window_23";
		Background.alpha = alpha;
		UISlicedSprite back_gaound = NGUITools.AddChild(this.gameObject, Background.gameObject).GetComponent<UISlicedSprite>();
		back_gaound.spriteName = "Common_window_Back_2";
		back_gaound.depth = 1;
		back_gaound.transform.localScale = Background.transform.localScale;
	}
	/// <summary>
	/// The collider's depth is zero, so only its width and height match the UI root.
	/// </summary>
	private void ColliderSet()
	{
		m_Collider.size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 0);
	}
}
