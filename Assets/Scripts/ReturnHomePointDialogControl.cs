/*
 * RedirectParentControl passes every child UI event unchanged to the UiPanelControl on its parent
 * transform, so nested widgets report to the enclosing panel. ReturnHomePointDialogControl is the
 * dialog shown when the player dies. In Awake it looks up the current channel's field and picks a
 * layout by its rule and type. Start then sets a countdown, and FixedUpdate shows the seconds left
 * and closes the dialog when they run out, sending a Return request first if the player is still
 * dead. Update closes it as soon as the player is no longer dead. The action delegate must be
 * assigned before any click or timeout that happens while the player is dead.
 */
using System;
using UnityEngine;

public class RedirectParentControl : UiPanelControl
{
	public override void OnChildClick(GameObject component)
	{
		transform.parent.gameObject.GetComponent<UiPanelControl>().OnChildClick(component);
	}

	public override void OnChildDrag(GameObject component, Vector2 delta)
	{
		transform.parent.gameObject.GetComponent<UiPanelControl>().OnChildDrag(component, delta);
	}

	public override void OnChildDrop(GameObject component, GameObject go)
	{
		transform.parent.gameObject.GetComponent<UiPanelControl>().OnChildDrop(component, go);
	}

	public override void OnChildHover(GameObject component, bool isOver)
	{
		transform.parent.gameObject.GetComponent<UiPanelControl>().OnChildHover(component, isOver);
	}

	public override void OnChildInput(GameObject component, string text)
	{
		transform.parent.gameObject.GetComponent<UiPanelControl>().OnChildInput(component, text);
	}

	public override void OnChildPress(GameObject component, bool isPressed)
	{
		transform.parent.gameObject.GetComponent<UiPanelControl>().OnChildPress(component, isPressed);
	}

	public override void OnChildScroll(GameObject component, float delta)
	{
		transform.parent.gameObject.GetComponent<UiPanelControl>().OnChildScroll(component, delta);
	}

	public override void OnChildSelect(GameObject component, bool selected)
	{
		transform.parent.gameObject.GetComponent<UiPanelControl>().OnChildSelect(component, selected);
	}

	public override void OnChildSubmit(GameObject component)
	{
		transform.parent.gameObject.GetComponent<UiPanelControl>().OnChildSubmit(component);
	}
}
public class ReturnHomePointDialogControl : UiPanelControl
{
	[HideInInspector]
	public bool isModal;

	private const string returnButtonName = "ReturnButton";

	private const string msgRemainTimeLabelName = "MessageRemainTime";

	private GameObject bg;

	private GameObject returnButton;

	private UILabel msgRemainTimeLabel;

	public Action<NetManager.ReturnType> action;

	protected const float autoReturnWaitTime = 180f;

	protected float autoReturnStartTime;

	private const float autoPvWaitTime = 10f;

	private FieldElement fieldEle;

	private const string reviveButtonName = "ReviveButton";

	protected int remainTime;

	protected bool isCountStop;

	public bool IsCountStop
	{
		get
		{
			return isCountStop;
		}
		set
		{
			isCountStop = value;
			// Whatever value is set, the deadline restarts from the last shown remainTime. A
			// paused count therefore resumes where it stopped instead of losing the paused time.
			autoReturnStartTime = Time.fixedTime + remainTime;
		}
	}

	protected virtual void Init()
	{
		gameObject.transform.position = Vector3.zero;
		bg = gameObject.transform.Find("bg_shadow").gameObject;
		returnButton = gameObject.transform.Find("ReturnButton").gameObject;
		msgRemainTimeLabel = gameObject.transform.Find("MessageRemainTime").GetComponent<UILabel>();
		transform.Find("DeadMessage").GetComponent<UILabel>().text = StringTable.GetStringTable(StringTable.TableData.UIPopupMessage_Failed1155);
		returnButton.transform.Find("ReturnLabel").GetComponent<UILabel>().text = StringTable.GetStringTable(StringTable.TableData.UIString_CommunityReturnBtn1157);
		// Layout choice: pvp fields other than reaping_eastbay get a second button.
		// reaping_eastbay and any rule other than pve or pvp lose the return button. pve keeps the
		// single return button.
		fieldEle = GlobalResources.GLOBAL_RESOURCES.fieldData.find(NetManager.inst.channelFieldNo);
		if (fieldEle.field_rule == FieldVsRule.vs_pvp)
		{
			if (fieldEle.field_type != FieldType.reaping_eastbay)
			{
				CreatePvpMode();
			}
			else
			{
				CreatePvMode();
			}
		}
		else if (fieldEle.field_rule != FieldVsRule.vs_pve)
		{
			CreatePvMode();
		}
	}

	protected override void Awake()
	{
		// Init runs before base.Awake, so the child lookups and layout changes are done before the
		// base panel initialises.
		Init();
		base.Awake();
	}

	protected virtual void Start()
	{
		// Uses the same rule as Init. For example, pve or pvp outside reaping_eastbay waits 180 s,
		// while any other field waits 10 s.
		autoReturnStartTime = Time.time + ((fieldEle.field_rule == FieldVsRule.vs_pve || (fieldEle.field_rule == FieldVsRule.vs_pvp && fieldEle.field_type != FieldType.reaping_eastbay)) ? 180f : 10f);
		Centering();
		if (isModal)
		{
			SetModal();
		}
	}

	public override void OnChildClick(GameObject component)
	{
		string buttonName = component.name;
		if (buttonName == null)
		{
			return;
		}
		// The original button sends Return and the cloned pvp button sends Revive. Either one
		// closes the dialog, but the request is only sent while the player is dead.
		if (buttonName == "ReturnButton")
		{
			if (PlayerController.inst.IsDead)
			{
				action(NetManager.ReturnType.Return);
			}
			Exit();
		}
		else if (buttonName == "ReturnPvpButton")
		{
			if (PlayerController.inst.IsDead)
			{
				action(NetManager.ReturnType.Revive);
			}
			Exit();
		}
	}

	protected virtual void Update()
	{
		if (!PlayerController.inst.IsDead)
		{
			Exit();
		}
	}

	protected virtual void FixedUpdate()
	{
		if (isCountStop)
		{
			return;
		}
		// The cast truncates, so a deadline of 190.0 at fixedTime 10.4 shows 179. The value is
		// clamped at 0 once the deadline has passed.
		remainTime = (int)(autoReturnStartTime - Time.fixedTime);
		if (remainTime < 0)
		{
			remainTime = 0;
		}
		string remainText;
		// pve, pvp and track_and_field show the failure message and send Return on timeout. All
		// other fields show the training message and only close.
		if (fieldEle.field_rule == FieldVsRule.vs_pve || fieldEle.field_rule == FieldVsRule.vs_pvp || fieldEle.field_type == FieldType.track_and_field)
		{
			remainText = string.Format(StringTable.GetStringTable(StringTable.TableData.UIPopupMessage_Failed1156), remainTime + StringTable.GetStringTable(StringTable.TableData.ItemPopupUI_Seconds_NumberOmitted));
			msgRemainTimeLabel.text = remainText;
			// The comparison is strict, so the dialog closes on the first fixed step after the
			// deadline.
			if (autoReturnStartTime < Time.fixedTime)
			{
				if (PlayerController.inst.IsDead)
				{
					action(NetManager.ReturnType.Return);
				}
				Exit();
			}
		}
		else
		{
			remainText = string.Format(StringTable.GetStringTable(StringTable.TableData.TrainingPopup_SlideFailure1158), remainTime + StringTable.GetStringTable(StringTable.TableData.ItemPopupUI_Seconds_NumberOmitted));
			msgRemainTimeLabel.text = remainText;
			if (autoReturnStartTime < Time.fixedTime)
			{
				Exit();
			}
		}
	}

	private void Exit()
	{
		DestroyImmediate(gameObject, true);
	}

	private void Centering()
	{
		// Shifts the dialog by half the background's scale. A 640×170 background gives a local
		// position of (-320, 85).
		float offsetX = -bg.transform.localScale.x / 2f;
		float offsetY = bg.transform.localScale.y / 2f;
		gameObject.transform.localPosition = new Vector3(offsetX, offsetY, gameObject.transform.localPosition.z);
	}

	private void SetModal()
	{
		// Dividing by the background scale means the collider, once scaled with the background,
		// spans 1.5 times the UI root. It then catches clicks anywhere on screen.
		bg.GetComponentInChildren<BoxCollider>().size = new Vector3(GameSystemBase.UIRootWidth / bg.transform.localScale.x * 1.5f, GameSystemBase.UIRootHeight / bg.transform.localScale.y * 1.5f, 1f);
		Vector3 position = base.gameObject.transform.position;
		// Moves the dialog to z = -600 in its own scale so it sits in front of other UI.
		position.z = -600f * base.gameObject.transform.lossyScale.z;
		base.gameObject.transform.position = position;
	}

	private void CreatePvpMode()
	{
		// Clones the return button as the Revive button at x=160. The original moves to x=480 and
		// is relabelled OK.
		GameObject gameObject = NGUITools.AddChild(this.gameObject, returnButton);
		gameObject.name = "ReturnPvpButton";
		Vector3 localPosition = returnButton.transform.localPosition;
		returnButton.transform.localPosition = new Vector3(480f, localPosition.y, localPosition.z);
		gameObject.transform.localPosition = new Vector3(160f, localPosition.y, localPosition.z);
		UILabel uILabel = gameObject.transform.Find("ReturnLabel").GetComponent<UILabel>();
		uILabel.text = StringTable.GetStringTable(StringTable.TableData.UIString_CommunityReviveBtn1159);
		uILabel.transform.localScale = new Vector3(20f, 32f, 1f);
		uILabel = returnButton.transform.Find("ReturnLabel").GetComponent<UILabel>();
		uILabel.text = StringTable.GetStringTable(StringTable.TableData.UIString_CommunityOkBtn1160);
		uILabel.transform.localScale = new Vector3(20f, 32f, 1f);
	}

	private void CreatePvMode()
	{
		// After this the returnButton field refers to a destroyed object. The smaller background
		// leaves room for just the message.
		DestroyImmediate(returnButton);
		bg.transform.localScale = new Vector3(640f, 170f, 1f);
	}

	public void SetDialogVisible(bool visible)
	{
		if (visible)
		{
			gameObject.SetActive(true);
			isCountStop = false;
			// Showing the dialog restarts the deadline from the remaining seconds, in the same way
			// as the IsCountStop setter.
			autoReturnStartTime = Time.fixedTime + remainTime;
		}
		else
		{
			isCountStop = false;
			gameObject.SetActive(false);
		}
	}
}
