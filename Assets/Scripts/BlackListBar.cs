/*
 * Shows one player row in a blacklist list: either a player's name, level, job and id, or a single
 * message when there is no player. The player data properties are plain stored values, and the two
 * Set methods only rewrite the labels.
 */
using UnityEngine;
using TableData = StringTable.TableData;

public class BlackListBar : MonoBehaviour
{
	[SerializeField]
	private UILabel m_NameLabel;

	[SerializeField]
	private UILabel m_playerNoLabel;

	[SerializeField]
	private BoxCollider m_Col;

	[SerializeField]
	private UIDragPanelContents m_PanelContents;

	[SerializeField]
	private UISlicedSprite m_BackSprite;

	private int m_PlayerNo;

	private string m_PlayerName;

	private int m_Level;

	private int m_JobNo;

	private GameObject m_Parent;

	private BlackListSearchWindow.OPCInfo m_Player;

	public int PlayerNo
	{
		get
		{
			return m_PlayerNo;
		}
		set
		{
			m_PlayerNo = value;
		}
	}

	public string PlayerName
	{
		get
		{
			return m_PlayerName;
		}
		set
		{
			m_PlayerName = value;
		}
	}

	public int Level
	{
		get
		{
			return m_Level;
		}
		set
		{
			m_Level = value;
		}
	}

	public int JobNo
	{
		get
		{
			return m_JobNo;
		}
		set
		{
			m_JobNo = value;
		}
	}

	public UILabel NameLabel
	{
		get
		{
			return m_NameLabel;
		}
		set
		{
			m_NameLabel = value;
		}
	}

	public BlackListSearchWindow.OPCInfo Player
	{
		get
		{
			return m_Player;
		}
		set
		{
			m_Player = value;
		}
	}

	/// <summary>
	/// Height is read from the back sprite's local scale on Y, not from its bounds.
	/// </summary>
	public float BackSizeY => m_BackSprite.transform.localScale.y;

	private void Start()
	{
		// Caches the grandparent object, so this row must sit at least two levels deep in the
		// hierarchy or Start throws.
		m_Parent = base.transform.parent.parent.gameObject;
	}

	public void SetNotPlayerInfo(string message)
	{
		// Centers the name label vertically, because the id line below is blanked.
		m_NameLabel.transform.SetLocalPosY(0f);
		m_NameLabel.text = message;
		m_playerNoLabel.text = string.Empty;
		// Zeroes the stored player number so the row carries no player id.
		m_PlayerNo = 0;
	}

	public void SetPlayerInfo(string name, int lv, string jobName, int id)
	{
		// Mirrors the id label's Y so the two lines sit symmetrically; for example, an id label at
		// Y 12 puts the name at Y -12.
		m_NameLabel.transform.SetLocalPosY(0f - m_playerNoLabel.transform.localPosition.y);
		m_NameLabel.text = string.Format("{0}  Lv.{1} {2}", name, lv, jobName);
		m_playerNoLabel.text = string.Format("{0} {1}", StringTable.GetStringTable(TableData.USER_ID), id);
	}
}
