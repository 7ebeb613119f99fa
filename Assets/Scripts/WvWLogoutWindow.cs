/*
 * Shows a three-button confirmation window for leaving WvW and runs the exit sequence. Create
 * builds the window from the UI root, fills its six labels and stores one callback. OnChildClick
 * maps the clicked button's name to an eAction, calls that callback, and then destroys the window.
 * CreateTask lets a coroutine wait until that destruction has happened. EndWvWTask is separate
 * from the window: it clears the UI, shows a notice, waits, and then starts the switch back to the
 * original server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WvWLogoutWindow : UiPanelControl
{
	public enum eAction
	{
		None,
		Yes,
		No,
		Button1
	}

	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_YesButtonLabel;

	[SerializeField]
	private UILabel m_NoButtonLabel;

	[SerializeField]
	private UILabel m_Msg;

	[SerializeField]
	private UILabel m_MsgAdd;

	[SerializeField]
	private UILabel m_Button01Label;

	[SerializeField]
	private BoxCollider m_Col;

	private Action<eAction> m_ButtonAction;

	/// <summary>
	/// Seconds that EndWvWTask keeps the exit notice on screen before it starts the server change.
	/// </summary>
	private const float EXIT_WAIT_TIME = 5.5f;

	/// <summary>
	/// Unity's overloaded == reports a destroyed GameObject as null. The loop therefore yields once
	/// per frame until OnChildClick has destroyed the window.
	/// </summary>
	public static IEnumerator CreateTask(Action<eAction> buttonAction, string titleText, string msg, string yesBtnText, string noBtnText, string msgAddText, string btn01Text, bool isModal)
	{
		GameObject go = Create(buttonAction, titleText, msg, yesBtnText, noBtnText, msgAddText, btn01Text, isModal).gameObject;
		while (go != null)
		{
			yield return null;
		}
	}

	public static WvWLogoutWindow Create(Action<eAction> buttonAction, string titleText, string msg, string yesBtnText, string noBtnText, string msgAddText, string btn01Text, bool isModal)
	{
		// Every caller gets a fresh instance. Text and callback are assigned only after the prefab
		// exists, so they override whatever the prefab held.
		WvWLogoutWindow uiWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "WvWLogoutWindow").GetComponent<WvWLogoutWindow>();
		uiWindow.m_ButtonAction = buttonAction;
		uiWindow.m_TitleLabel.text = titleText;
		uiWindow.m_Msg.text = msg;
		uiWindow.m_YesButtonLabel.text = yesBtnText;
		uiWindow.m_NoButtonLabel.text = noBtnText;
		uiWindow.m_MsgAdd.text = msgAddText;
		uiWindow.m_Button01Label.text = btn01Text;
		if (isModal)
		{
			uiWindow.SetModal();
		}
		return uiWindow;
	}

	/// <summary>
	/// Focus moves horizontally across the button objects in this order: No, Yes, then Button1.
	/// Each button is the parent object of its label.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		List<GameObject> childGameobjectList = new List<GameObject>();
		childGameobjectList.Add(m_NoButtonLabel.transform.parent.gameObject);
		childGameobjectList.Add(m_YesButtonLabel.transform.parent.gameObject);
		childGameobjectList.Add(m_Button01Label.transform.parent.gameObject);
		UIFocusableComponent.CreateAndSetFocus(childGameobjectList.ToArray(), UIFocusableComponent.OperationMode.HORIZONAL, base.gameObject);
	}

	private void Start()
	{
		// Attaches a UiComponentControl to Button1's object and points its panelControll at this
		// window.
		m_Button01Label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
	}

	public override void OnChildClick(GameObject component)
	{
		string name = component.name;
		bool handled = false;
		// The checks run independently, so a name outside the three known buttons leaves handled
		// false. In that case the window stays open and no callback runs.
		if (name == "btn_settings_yes")
		{
			handled = true;
			m_ButtonAction(eAction.Yes);
		}
		if (name == "btn_settings_no")
		{
			handled = true;
			m_ButtonAction(eAction.No);
		}
		if (name == "btn_settings_back")
		{
			handled = true;
			m_ButtonAction(eAction.Button1);
		}
		if (handled)
		{
			// The callback runs first, so it can still read this window before it is destroyed
			// immediately.
			DestroyImmediate(base.gameObject);
		}
	}

	public void SetModal()
	{
		// Makes the collider 1.5 times the UI root in each direction, for example 1920 × 1080 for
		// a 1280 × 720 root. This covers the screen even with some margin, and blocks clicks to
		// the UI behind it.
		m_Col.size = new Vector3(GameSystemBase.UIRootWidth * 1.5f, GameSystemBase.UIRootHeight * 1.5f, 1f);
		Vector3 position = base.gameObject.transform.position;
		// Z is scaled by the world scale, so the window sits at the same local depth, -600, in
		// front of other panels whatever the root scale.
		position.z = -600f * base.gameObject.transform.lossyScale.z;
		base.gameObject.transform.position = position;
	}

	public static IEnumerator EndWvWTask()
	{
		UIManager.inst.AllUIDelete();
		GainItemWindow.ShowGainItemWindow(string.Format(StringTable.GetStringTable(StringTable.TableData.UI_SYSTEM_EXIT_WVW_BATTLE_MAP_RANK_CANCEL), new object[0]), true);
		yield return new WaitForSeconds(EXIT_WAIT_TIME);
		// The server change is requested only after the wait. The flags below mark play as
		// invalid, annul damage and idle the player.
		NetManager.inst.ChangeWvsWToOriginalServerStart();
		SceneManager.invalidGamePlay = true;
		NetManager.inst.isDamageAnnul = true;
		PlayerController.inst.DoIdling();
		UIManager.MainUIVisible = false;
	}
}
