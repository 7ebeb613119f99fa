/*
 * Shows the occupation period as a localized heading plus a start-to-end line built from a
 * localized format. Init sets the heading and fills both ends with "---" placeholders.
 */
using UnityEngine;

public class WvWPeriodPanel : MonoBehaviour
{
    [SerializeField]
    private UILabel m_PeriodLabl;
    [SerializeField]
    private UILabel m_PeriodTextLabel;

    public string PeriodNameText
    {
        get { return m_PeriodLabl.text; }
        set { m_PeriodLabl.text = value; }
    }

    public string PeriodText
    {
        get { return m_PeriodTextLabel.text; }
        set { m_PeriodTextLabel.text = value; }
    }

    public void Init()
    {
        m_PeriodLabl.text = StringTable.GetStringTable(StringTable.TableData.WvWPeriod);
        SetPeriod("---", "---");
    }

    public void SetPeriod(string start , string end)
    {
        // Start and end go to the format's first and second arguments.
        m_PeriodTextLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.WvWOccupationPeriod), start, end);
    }
}
