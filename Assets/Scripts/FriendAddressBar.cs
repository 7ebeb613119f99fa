/*
 * Displays one friend row with the friend's number, name, level and job, plus a background that
 * switches between a selected and an unselected look. Assigning _FriendInfo fills every label at
 * once. IsNotSelect only stores a flag.
 */
using UnityEngine;

public class FriendAddressBar : MonoBehaviour
{
	[SerializeField]
	private UILabel m_playerNoLabel;

	[SerializeField]
	private UILabel m_NameLabel;

	[SerializeField]
	private UILabel m_LevelLabel;

	[SerializeField]
	private UILabel m_JobLabel;

	[SerializeField]
	private UILabel m_LevelTextLabel;

	[SerializeField]
	private UISprite m_Background;

	private FriendInfo m_FriendInfo;

	private bool m_IsNotSelect;

	public FriendInfo _FriendInfo
	{
		get
		{
			return m_FriendInfo;
		}
		set
		{
			m_FriendInfo = value;
			m_NameLabel.text = m_FriendInfo.inCharaName;
			// The ID template has its double quotes removed before the character number is
			// formatted into it.
			m_playerNoLabel.text = string.Format(StringTable.TrimDoubleQuotes(StringTable.GetStringTable(StringTable.TableData.STR_FRIENDIVENT_ID)), m_FriendInfo.inCharaNo);
			m_LevelLabel.text = m_FriendInfo.inLevel.ToString();
			m_JobLabel.text = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(m_FriendInfo.inJobNo);
		}
	}

	public bool IsNotSelect
	{
		get
		{
			return m_IsNotSelect;
		}
		set
		{
			m_IsNotSelect = value;
		}
	}

	public void SetLabelColor(Color color)
	{
		m_NameLabel.color = color;
		m_LevelLabel.color = color;
		m_JobLabel.color = color;
		// The player number label is left out, so it keeps its own colour.
		m_LevelTextLabel.color = color;
	}

	public void ChangeColor(bool isSelect)
	{
		if (isSelect)
		{
			m_Background.spriteName = Module.gwn<string>(1063377509u);
			// When selected, the background is green at alpha 80 of 255, which lets content behind
			// it show through. When unselected it is opaque white, which leaves the sprite's
			// colours unchanged.
			m_Background.color = new Color32(84, byte.MaxValue, 0, 80);
		}
		else
		{
			m_Background.spriteName = Module.gwm<string>(1274375028u);
			m_Background.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		}
	}
}
