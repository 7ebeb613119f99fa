/*
 * Fail window for tech battle try points: each frame it copies the try count and repair time from
 * TechBattleManager into labels, and its button, bar and refresh hooks forward to that manager,
 * doing nothing while no manager instance exists.
 */
using System;
using System.Collections;

public class TechBattleTryFailMenu :
    FailInDungeonPointWindow
{
    private void Update()
    {
        // Both texts start empty, so the labels are blanked whenever no manager exists.
        string tryCountText = string.Empty;
        string repairTimeText = string.Empty;
        if (TechBattleManager.Inst != null)
        {
            int dp = 0;
            TimeSpan delta = new TimeSpan();
            // Only the two strings are used; the points and time delta filled by this call are
            // dropped.
            TechBattleManager.Inst.TimeUpdate(ref tryCountText, ref repairTimeText, ref dp, ref delta);
        }
        this.m_TryNumLabel.text = tryCountText;
        this.m_RepairTimeLabel.text = repairTimeText;
    }

    protected override void ClickOKButton() =>
        StartCoroutine(this.UseItem());

    protected override void ClickBackButton()
    {
        if (TechBattleManager.Inst != null) 
        {
            TechBattleManager.Inst.DeleteDPRepairWindow();
        }
    }

    protected override void ClickBar()
    {
        if (TechBattleManager.Inst != null)
        {
            TechBattleManager.Inst.ChangeDPItemSelectWindow(this.isFailInDp);
        }
    }

    protected override IEnumerator UpdateTryState()
    {
        if (TechBattleManager.Inst != null)
        {
            yield return TechBattleManager.Inst.GetNowTryState();
            // Bag items are requested only after the try state request has finished.
            yield return TechBattleManager.Inst.GetBagItem();
        }
    }
}
