/*
 * Each frame shows the try count and repair-time text that QuestDetailMenu supplies. The OK, back
 * and bar clicks of the inherited fail window go to an item-use coroutine or to QuestDetailMenu.
 */
using System.Collections;

public class QuestTryFailMenu : FailInDungeonPointWindow
{
	private void Update()
	{
		// These empty defaults clear both labels whenever no QuestDetailMenu instance exists.
		string tryNum = string.Empty;
		string repairTimeTxt = string.Empty;

		if (QuestDetailMenu.instance != null)
		{
			QuestDetailMenu.instance.DpTimeUpdate(out tryNum, out repairTimeTxt);
		}
		m_TryNumLabel.text = tryNum;
		m_RepairTimeLabel.text = repairTimeTxt;
	}

    protected override void ClickOKButton()
	{
		base.StartCoroutine(UseItem());
	}

	protected override void ClickBackButton()
	{
		if (QuestDetailMenu.instance != null)
		{
			QuestDetailMenu.instance.ReturnRecoverWindow();
		}
	}

	protected override void ClickBar()
	{
		if (QuestDetailMenu.instance != null)
		{
			QuestDetailMenu.instance.ChangeDpRecoverItemSelectWindow();
		}
	}

	protected override IEnumerator UpdateTryState()
	{
		if (QuestDetailMenu.instance != null)
		{
			// The bag items are refreshed only while a quest detail menu instance is present.
			yield return QuestUtil.UpdateBagItem();
		}
		yield break;
	}
}
