using System.Collections;

/// <summary>
/// Fail window for quest attempts; every action routes through QuestDetailMenu.instance and does
/// nothing when that menu is absent.
/// </summary>
public class QuestTryFailMenu : FailInDungeonPointWindow
{
	private void Update()
	{
		// Labels fall back to empty strings when no detail menu exists, so stale counts are never
		// left showing.
		string tryNum = string.Empty;
		string repairTimeTxt = string.Empty;

		bool questDetailMenu = QuestDetailMenu.instance != null;
		if (questDetailMenu)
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
		bool questDetailMenu = QuestDetailMenu.instance != null;
		if (questDetailMenu)
		{
			QuestDetailMenu.instance.ReturnRecoverWindow();
		}
	}

	protected override void ClickBar()
	{
		bool questDetailMenu = QuestDetailMenu.instance != null;
		if (questDetailMenu)
		{
			QuestDetailMenu.instance.ChangeDpRecoverItemSelectWindow();
		}
	}

	/// <summary>
	/// Refreshes bag contents only while the detail menu is open; otherwise the coroutine ends
	/// immediately.
	/// </summary>
	protected override IEnumerator UpdateTryState()
	{
		bool questDetailMenu = QuestDetailMenu.instance != null;
		if (questDetailMenu)
		{
			yield return QuestUtil.UpdateBagItem();
		}
		yield break;
	}
}
