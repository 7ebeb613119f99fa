/*
 * Shows a buff's effect text and its remaining time as hours, minutes and seconds. SetParameter
 * stores the text and a time in seconds; Update rebuilds the time label every frame, or blanks it
 * while TimeHide is set. Update only reads m_Time, so the shown time changes only through
 * SetParameter.
 */
using UnityEngine;

public class MyPageBuffEffectBar : MonoBehaviour
{
    [SerializeField]
    UILabel m_EffectLabel;
    [SerializeField]
    UILabel m_EffectTimeLabel;

    int m_Time;             //発動時間

	bool m_TimeHide;			// 残り時間非表示設定

	//--------------------------------------------------
	/// <summary>
	///	残り時間非表示設定
	/// </summary>
	//--------------------------------------------------
	public bool TimeHide
	{
		get
		{
			return m_TimeHide;
		}
		set
		{
			m_TimeHide = value;
		}
	}

	void Update()
    {
        int time = m_Time;
        int Hour = 0;
        int Min = 0;
        int Sec = 0;
        // Example: 3725 seconds gives 1 hour, then 125 left gives 2 minutes, then 5 seconds, shown
        // as "01時間02分05".
        Hour = time / ( 60 * 60 );
        time %= ( 60 * 60 );
        Min = time / 60;
        time %= 60;
        Sec = time;

        if (m_TimeHide)
        {
            m_EffectTimeLabel.text = string.Empty;
        }
        else
        {
            m_EffectTimeLabel.text =
			      StringTable.GetStringTable( StringTable.TableData.Data_TimeLimit )
			    + ":"
                + Hour.ToString("00")
                + "時間"
                + Min.ToString("00")
                + "分"
                + Sec.ToString("00");
        }
    }

    public void SetParameter(string _buffEffectString, int _time)
    {
        m_EffectLabel.text = _buffEffectString;
        m_Time = _time;
    }
}
