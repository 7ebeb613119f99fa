/*
 * Runs the bar's assigned command on the bar's own BarBase, and does nothing while no command is
 * set.
 */
using UnityEngine;

public class MultiTypeBarCommand : ButtonCommandComponent
{
    IBarCommand m_command = null;

    public IBarCommand command {
        set { m_command = value; }
    }

    public override void Execute()
    {
        if (m_command != null)
        {
            m_command.Execute(gameObject.GetComponent<BarBase>());
        }
    }
}
