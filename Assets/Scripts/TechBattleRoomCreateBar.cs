/*
 * Unity component exposing two serialized labels' texts as read-write strings, plus a stored
 * integer index.
 */
using UnityEngine;

public class TechBattleRoomCreateBar : MonoBehaviour
{
	[SerializeField] private UILabel m_LeftLabel;
	[SerializeField] private UILabel m_RightLabel;

	/// <summary>
	/// Passes straight through to the assigned label, so it must be set in the Inspector.
	/// </summary>
	public string LeftText
	{
		get { return m_LeftLabel.text; }
		set { m_LeftLabel.text = value; }
	}

	public string RightText
	{
		get { return m_RightLabel.text; }
		set { m_RightLabel.text = value; }
	}

	public int Idx { get; set; }
}
