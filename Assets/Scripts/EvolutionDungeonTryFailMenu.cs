/*
 * A failure window for the evolution dungeon that hands its work to the
 * EvolutionDungeonMenuManager singleton: each frame it shows the tries left and the repair time,
 * and its buttons and bar pass on to that manager, doing nothing when no instance exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EvolutionDungeonTryFailMenu : FailInDungeonPointWindow
{
    private void Update()
    {
        // When a manager exists, TimeUpdate fills both strings through ref; otherwise the repair
        // label is shown empty.
        string label = null;
        string left = string.Empty;

        if (EvolutionDungeonMenuManager.Instance != null)
            EvolutionDungeonMenuManager.Instance.TimeUpdate(ref left, ref label);
        else
            label = string.Empty;

        m_TryNumLabel.text = left;
        m_RepairTimeLabel.text = label;
    }

    protected override void ClickOKButton()
    {
        StartCoroutine(UseItem());
    }

    protected override void ClickBackButton()
    {
        if (EvolutionDungeonMenuManager.Instance != null)
        {
            EvolutionDungeonMenuManager.Instance.ReturnFailWindow();
        }
    }

    protected override void ClickBar()
    {
        if (EvolutionDungeonMenuManager.Instance != null)
            EvolutionDungeonMenuManager.Instance.ChangeRepairItemSelect(isFailInDp);
    }


    protected override IEnumerator UpdateTryState()
    {
        if (EvolutionDungeonMenuManager.Instance != null)
        {
            // Yielding the nested coroutine waits for the try state to finish loading before the
            // bag items are refreshed.
            yield return StartCoroutine(EvolutionDungeonMenuManager.Instance.GetNowTryState());

            yield return EvolutionDungeonMenuManager.Instance.UpdateBagItem();
        }
    }
}
