using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

public class ChallengeDungeonTryFailMenu : FailInDungeonPointWindow
{
	/// <summary>
	/// Runs every frame, so the attempt count and refill countdown stay live while the window is
	/// open.
	/// </summary>
	private void Update()
	{
		// Labels are cleared when the manager instance is absent, so no stale values remain.
		string text = string.Empty;
		string text2 = string.Empty;
		if (ChallengeDungeonMenuManager.inst != null)
		{
			ChallengeDungeonMenuManager.inst.TimeUpdate(ref text, ref text2);
		}
		this.m_TryNumLabel.text = text;
		this.m_RepairTimeLabel.text = text2;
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
			// Attempt state is awaited before bag items are loaded.
			yield return ChallengeDungeonMenuManager.inst.GetNowTryState();
			yield return ChallengeDungeonMenuManager.inst.GetBagItem();
		}
	}
}
