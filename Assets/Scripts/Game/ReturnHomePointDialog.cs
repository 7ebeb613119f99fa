using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ホームに帰ろう確認ダイアログ: shown while the own character is dead. It returns to the return
/// point on request, or by itself once the wait runs out; the revival-item dialog extends it.
/// </summary>
public class ReturnHomePointDialog : UiPanelControl
{
	/// <summary>Seconds before the automatic return when the constant table gives none.</summary>
	protected const int AUTO_RETURN_WAIT_TIME = 30;

	[SerializeField] protected UILabel m_ReturnButtonLabel;
	[SerializeField] protected UILabel m_ItemBuyButtonLabel;
	[SerializeField] protected UILabel m_Message1Label;
	[SerializeField] protected UILabel m_Message2Label;
	[SerializeField] protected UILabel m_MessageRemainTimeLabel;

	/// <summary>Told the player's choice.</summary>
	protected Action<NetManager.ReturnType> action;

	/// <summary>The field the player died in.</summary>
	protected FieldElement m_FieldEle;

	/// <summary>Time.fixedTime at which the return happens by itself.</summary>
	protected float m_AutoReturnStartTime;

	/// <summary>Whole seconds left before the automatic return.</summary>
	protected int m_RemainTime;

	/// <summary>The countdown is paused (while another window is over the dialog).</summary>
	protected bool m_IsCountStop;

	public static ReturnHomePointDialog CreateDialog(Action<NetManager.ReturnType> in_action)
	{
		ReturnHomePointDialog window = CommonApiBase.CreateUi(GameConstants.STATIC_UI_ROOT_PATH + "UI/Prefab/CommonDialog/ReturnHomePointDialog", "ReturnHomePointDialog").GetComponent<ReturnHomePointDialog>();
		window.Init(in_action);
		return window;
	}

	private void Init(Action<NetManager.ReturnType> in_action)
	{
		action = in_action;

		m_ReturnButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_ToResult);
		m_Message1Label.text = StringTable.GetStringTable("STR_ReturnHomePoint_Info");
		m_Message2Label.text = StringTable.GetStringTable("STR_ReturnHomePoint_Info2");

		m_FieldEle = GlobalResources.GLOBAL_RESOURCES.fieldData.find(NetManager.inst.channelFieldNo);

		var constData = GlobalResources.GLOBAL_RESOURCES.constData.GetIntValueTry(GameConstants.DEATH_WAIT_SECOND);
		m_AutoReturnStartTime = Time.time + (constData != null ? (int)constData : AUTO_RETURN_WAIT_TIME);
	}

	protected override void Awake()
	{
		base.Awake();

		SetFocus();
	}

	/// <summary>Hides or shows the dialog while another window is over it; the countdown pauses meanwhile.</summary>
	public void SetDialogVisible(bool visible)
	{
		if (visible && m_IsCountStop)
		{
			m_AutoReturnStartTime = Time.fixedTime + m_RemainTime;
		}
		m_IsCountStop = !visible;
		CommonUtilBase.SetChildActiveRecursively(gameObject, visible);
	}

	protected virtual void Update()
	{
	}

	protected virtual void FixedUpdate()
	{
		if (m_IsCountStop)
		{
			return;
		}

		m_RemainTime = (int)(m_AutoReturnStartTime - Time.fixedTime);
		if (m_RemainTime < 0)
		{
			m_RemainTime = 0;
		}

		if (m_MessageRemainTimeLabel != null)
		{
			m_MessageRemainTimeLabel.text = m_RemainTime.ToString();
		}

		// Past the deadline the return is requested only for a player who is still dead.
		if (m_AutoReturnStartTime < Time.fixedTime)
		{
			if (PlayerController.inst.IsDead)
			{
				action.Invoke(NetManager.ReturnType.Return);
			}
			Destroy(gameObject);
		}
	}

	public override void OnChildClick(GameObject component)
	{
		if (component.name == "_ReturnButton")
		{
			if (PlayerController.inst.IsDead)
			{
				action.Invoke(NetManager.ReturnType.Return);
			}
			Exit();
		}
	}

	protected virtual void SetFocus()
	{
		var buttonList = new List<GameObject>();
		if (m_ReturnButtonLabel != null)
		{
			buttonList.Add(m_ReturnButtonLabel.transform.parent.gameObject);
		}
		UIFocusableComponent.CreateAndSetFocus(buttonList.ToArray(), UIFocusableComponent.OperationMode.TOP_BOTTOM, this.gameObject);
	}

	/// <summary>Closes the dialog.</summary>
	protected void Exit()
	{
		Destroy(gameObject);
	}
}
