/*
 * Window that compares the three forces, with one bar panel for today's scores and one for total
 * scores. Init prepares both panels and fills the fixed labels from the string table. SetForceInfo
 * then shows the player's force name and own score on each panel and splits each panel's bars by
 * all three forces' scores of the matching kind.
 */
using UnityEngine;

public class WvWForceWindow : MonoBehaviour {
	[SerializeField]
	private UILabel m_TitleLabel;
	[SerializeField]
	private UISprite m_BackGroundSprite;
	[SerializeField]
	private UILabel m_ParticipationLabel;
	[SerializeField]
	private UILabel m_ParticipationTeamLabel;
	[SerializeField]
	private WvWForceBarPanel m_DailyPanel;
	[SerializeField]
	private WvWForceBarPanel m_TotalPanel;

	public WvWForceBarPanel DailyForcePanel
	{
		get { return m_DailyPanel; }
	}

	public WvWForceBarPanel TotalForcePanel
	{
		get { return m_TotalPanel; }
	}

	public void Init()
	{
		// The panels are initialised before their name labels are set, because panel Init clears
		// ForceNameText and would otherwise wipe these texts.
		m_TotalPanel.Init ();
		m_DailyPanel.Init ();
		m_TitleLabel.text = StringTable.GetStringTable (StringTable.TableData.XT_WVW_MINIMAP_ALLOPPONENTS);
		m_ParticipationLabel.text = StringTable.GetStringTable (StringTable.TableData.XT_WVW_FORCEBAR_MYTEAMINFO);
		m_ParticipationTeamLabel.text = "";
		m_DailyPanel.ForceNameText = StringTable.GetStringTable (StringTable.TableData.XT_WVW_TODAYACQUIREPOINT);
		m_TotalPanel.ForceNameText = StringTable.GetStringTable (StringTable.TableData.XT_WVW_TOTALACQUIREPOINT);
	}
	
	public void SetForceInfo (WvWForceInfoControler forceInfo, int myForce)
	{
		string myForceStr = WvWForceInfoControler.GetForceName (myForce);
		// A null or empty force name leaves the team label blank.
		if (!string.IsNullOrEmpty (myForceStr))
		{
			m_ParticipationTeamLabel.text = myForceStr;
		}
		else
		{
			m_ParticipationTeamLabel.text = "";
		}
		// The number on each panel is the player's own force's score, while that panel's bars use
		// the red, blue and green forces' scores of the same kind.
		TotalForcePanel.SetPoint (forceInfo.GetForceInfo (myForce).total_score);
		TotalForcePanel.SetForcePoint (forceInfo.RedForce.total_score, forceInfo.BlueForce.total_score, forceInfo.GreenForce.total_score);
		DailyForcePanel.SetPoint (forceInfo.GetForceInfo (myForce).today_score);
		DailyForcePanel.SetForcePoint (forceInfo.RedForce.today_score, forceInfo.BlueForce.today_score, forceInfo.GreenForce.today_score);
	}
}
