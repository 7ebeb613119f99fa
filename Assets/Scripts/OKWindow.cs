/*
 * A single-button message dialog made by adding this component to a prefab instance from
 * CommonApiBase.CreateUi. Awake caches the Msg label and registers the Sprite child as the
 * focusable decide target. SetText fills the labels, and SetModal enlarges the backing collider
 * and moves the window in z. The OK button and the back key only deactivate the object. OnDisable
 * then destroys it if the auto-destroy flag is set, so SetAutoDestroyFlag must be called before
 * the window closes for it to be removed.
 */
using System.Collections.Generic;
using UnityEngine;

public class OKWindow : UiPanelControl
{
	private bool m_AutoDestroyFlag = false;
	public bool EnableSupportEncoding
	{
		get { return m_MsgLabel.supportEncoding; }
		set { m_MsgLabel.supportEncoding = value; }
	}


	private UILabel m_MsgLabel;

	public static OKWindow Create()
	{
		var go = CommonApiBase.CreateUi("UI/Prefab/", "Module_OK_msg");
		OKWindow window = go.AddComponent<OKWindow>();

		return window;
	}

	protected override void Awake()
	{
		base.Awake();

		m_MsgLabel = transform.Find("Sprite/Msg").GetComponent<UILabel>();

		List<GameObject> buttonObjects = new List<GameObject>();
		buttonObjects.Add(transform.Find("Sprite").gameObject);
		UIFocusableComponent.CreateAndSetFocus(buttonObjects.ToArray(), UIFocusableComponent.OperationMode.DECIDE, gameObject);
	}

	public void SetText(string in_title, string in_message)
	{
		transform.Find("Sprite/Title").GetComponent<UILabel>().text = in_title;
		transform.Find("Sprite/Msg").GetComponent<UILabel>().text = in_message;
	}


	/// <summary>
	/// Writes to a child named Message, not the Msg child used by the other overload, and sets its
	/// pivot and local position before the text.
	/// </summary>
	public void SetText(string in_title, string in_message, UIWidget.Pivot pivot, Vector3 msgPos)
	{
		transform.Find("Sprite/Title").GetComponent<UILabel>().text = in_title;

		var msg = transform.Find("Sprite/Message").GetComponent<UILabel>();
		msg.pivot = pivot;
		msg.transform.localPosition = msgPos;
		msg.text = in_message;
	}

	public void SetButtonText(string Text)
	{
		transform.Find("Sprite/Sprite/Text Label").GetComponent<UILabel>().text = Text;
	}

	public void SetModal()
	{
		GameObject DialogBase = transform.Find("DialogBase").gameObject;
		Vector3 newPos = new Vector3();

		BoxCollider boxcollider = DialogBase.GetComponentInChildren<BoxCollider>();
		// The size is 1.5 times the UI root, divided by the dialog base's local scale so that it
		// still spans the screen once scaled. For example, a root width of 1280 at scale 2 gives
		// 960 local units, which is 1920 after scaling.
		boxcollider.size = new Vector3(GameSystemBase.UIRootWidth / DialogBase.transform.localScale.x * 1.5f, GameSystemBase.UIRootHeight / DialogBase.transform.localScale.y * 1.5f, 1f);

		newPos = gameObject.transform.position;
		// Z座標だけずらします
		newPos.z = -600f * gameObject.transform.lossyScale.z;
		// 移動後の座標を代入します
		gameObject.transform.position = newPos;
	}

	public void SetAutoDestroyFlag(bool enable)
	{
		m_AutoDestroyFlag = enable;
	}

	public override void OnChildClick(GameObject component)
	{
		switch (component.name)
		{
			case "Button_OK":
				gameObject.SetActive(false);
				break;
		}
	}
	public override void OnBackKey()
	{
		gameObject.SetActive(false);
	}

	void OnDisable()
	{
		if (m_AutoDestroyFlag)
		{
			GameObject.Destroy(gameObject);
		}
	}
}
