/*
 * Shows a quest panel with fixed title and info text, then lists each sent item's name and count,
 * one per line. Awake sets the fixed texts and builds a focus component for the back button.
 * InitInfo fills the lists and requests focus on that component, so it relies on Awake having run
 * first. The back button or back key destroys the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestWorldItemSendFinishMenu : UiPanelControl
{
	[SerializeField]
	private UILabel m_titleLabel;
	[SerializeField]
	private UILabel m_infoLabel;
	[SerializeField]
	private UILabel m_itemSendNameLabel;
	[SerializeField]
	private UILabel m_itemSendCountLabel;

	private UIFocusableComponent m_FocusCom;

	protected override void Awake()
	{
		base.Awake();
		m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData._102_NPC_IKEBUKURO_25_0);
		m_infoLabel.text = StringTable.GetStringTable(StringTable.TableData._102_NPC_IKEBUKURO_26_0);
		m_itemSendNameLabel.text = string.Empty;
		m_itemSendCountLabel.text = string.Empty;
		SetFocus();
	}

	public void InitInfo(QuestElement _questElement, QuestUtilInfo.WorldItemSendInfo[] _sendInfo)
	{
		QuestTargetInfo[] questTarget = new QuestTargetInfo[]
		{
			_questElement.targetItem1,
			_questElement.targetItem2,
			_questElement.targetItem3
		};
		m_itemSendNameLabel.text = string.Empty;
		m_itemSendCountLabel.text = string.Empty;
		bool isFirstName = true;
		// Entry i of _sendInfo is paired with the quest's i-th target item. It is shown only when
		// both its unique ID and its count are positive.
		for (int i = 0; i < _sendInfo.Length; i++)
		{
			if (_sendInfo[i].uniqueID > 0 && _sendInfo[i].itemCount > 0)
			{
				ItemElement target = GlobalResources.GLOBAL_RESOURCES.itemData.find(questTarget[i].id);
				if (target != null)
				{
					// The newline goes before every entry except the first. For example, two items
					// give "A\nB" and "3\n5", so names and counts line up row by row.
					m_itemSendNameLabel.text += (isFirstName ? string.Empty : "\n") + target.jpName;
					m_itemSendCountLabel.text += (isFirstName ? string.Empty : "\n") + _sendInfo[i].itemCount;
					isFirstName = false;
				}
			}
		}
		UIFocusManager.RequestFocus(m_FocusCom);
	}

	private void WindowClose()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		if (component.name == "ButtonBack")
		{
			WindowClose();
		}
		yield return null;
	}

	public override void OnBackKey()
	{
		WindowClose();
	}

	private void SetFocus()
	{
		List<GameObject> buttons = new List<GameObject>();
		buttons.Add(base.transform.Find("ButtonBack").gameObject);
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(buttons.ToArray(), UIFocusableComponent.OperationMode.STACK_FOCUS, gameObject);
	}
}
