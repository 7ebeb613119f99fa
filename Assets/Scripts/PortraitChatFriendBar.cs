/*
 * One row in a friend list: SetInfo shows a friend's name, level, job and online state,
 * SetEmptyFriendInfo shows a placeholder, and a click sends the stored friend through onClick.
 * ChangeColor switches the frame sprite and tint to show selection.
 */
using UnityEngine;
using UnityEngine.Events;

public class PortraitChatFriendBar : MonoBehaviour
{
	public class ClickEvent : UnityEvent<FriendInfo>
	{
	}

	private const string NON_SELECT_SPRITE = "windowFrameBlack";

	private const string SELECT_SPRITE = "windowFrameWhite";

	[SerializeField]
	private UILabel m_NameLabel;

	[SerializeField]
	private UILabel m_LevelLabel;

	[SerializeField]
	private UILabel m_JobLabel;

	[SerializeField]
	private UILabel m_OnlineLabel;

	[SerializeField]
	private UISlicedSprite m_buttonBack;

	private readonly Color32 NON_SELECT_COLOR = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);

	private readonly Color32 SELECT_COLOR = new Color32(84, byte.MaxValue, 0, 80);

	private ClickEvent _onClick = new ClickEvent();

	public FriendInfo friendInfo
	{
		get;
		private set;
	}

	public virtual ClickEvent onClick => _onClick;

	/// <summary>
	/// Reads the frame's y scale, which the frame sprite uses as its size.
	/// </summary>
	public float height => m_buttonBack.transform.localScale.y;

	public void SetInfo(FriendInfo in_info)
	{
		friendInfo = in_info;
		m_NameLabel.text = in_info.inCharaName;
		UILabel uILabel = m_LevelLabel;
		int inLevel = in_info.inLevel;
		uILabel.text = inLevel.ToString();
		m_JobLabel.text = GlobalResources.GLOBAL_RESOURCES.jobData.GetFullName(in_info.inJobNo);
		// Picks the string for a logged-in friend or for one who is offline, based on inLogined.
		m_OnlineLabel.text = ((!friendInfo.inLogined) ? StringTable.GetStringTable(StringTable.TableData.Portrait_Left_106) : StringTable.GetStringTable(StringTable.TableData.Portrait_Left_105));
	}

	/// <summary>
	/// Stores a default FriendInfo, so a click on an empty row still raises onClick, with that
	/// default value.
	/// </summary>
	public void SetEmptyFriendInfo()
	{
		friendInfo = default(FriendInfo);
		m_NameLabel.text = StringTable.GetStringTable(StringTable.TableData.Portrait_Left_090);
		m_LevelLabel.text = string.Empty;
		m_JobLabel.text = string.Empty;
		m_OnlineLabel.text = string.Empty;
	}

	private void OnClick()
	{
		onClick.Invoke(friendInfo);
	}

	/// <summary>
	/// The sprite names used here match the two constants above.
	/// </summary>
	public void ChangeColor(bool isSelect)
	{
		if (!isSelect)
		{
			m_buttonBack.spriteName = "windowFrameBlack";
			m_buttonBack.color = NON_SELECT_COLOR;
		}
		else
		{
			m_buttonBack.spriteName = "windowFrameWhite";
			m_buttonBack.color = SELECT_COLOR;
		}
	}
}
