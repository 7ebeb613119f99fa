/*
 * Adapts a dungeon-point failure window for challenge dungeons, sending back and bar clicks to
 * ChallengeDungeonMenuManager.inst when it exists. Each frame the manager fills the try-count and
 * repair-time label texts. Refreshing try state fetches the current try state, then the bag items.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

public class ChallengeDungeonTryFailMenu : FailInDungeonPointWindow
{
	private void Update()
	{
		// With no manager, both labels are set to empty text.
		string tryNumText = string.Empty;
		string repairTimeText = string.Empty;
		if (ChallengeDungeonMenuManager.inst != null)
		{
			ChallengeDungeonMenuManager.inst.TimeUpdate(ref tryNumText, ref repairTimeText);
		}
		this.m_TryNumLabel.text = tryNumText;
		this.m_RepairTimeLabel.text = repairTimeText;
	}

	protected override void ClickOKButton()
	{
		base.StartCoroutine(this.UseItem());
	}

	protected override void ClickBackButton()
	{
		if (ChallengeDungeonMenuManager.inst != null)
		{
			ChallengeDungeonMenuManager.inst.DeleteDPRepairWindow();
		}
	}

	protected override void ClickBar()
	{
		if (ChallengeDungeonMenuManager.inst != null)
		{
			ChallengeDungeonMenuManager.inst.ChangeDPItemSelectWindow(this.isFailInDp);
		}
	}

	[DebuggerHidden]
	protected override IEnumerator UpdateTryState()
	{
		if (ChallengeDungeonMenuManager.inst != null)
		{
			// Bag items are fetched only after the try-state request finishes.
			yield return ChallengeDungeonMenuManager.inst.GetNowTryState();
			yield return ChallengeDungeonMenuManager.inst.GetBagItem();
		}
	}
}
