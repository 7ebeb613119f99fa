/*
 * Wraps a description panel created from a UI prefab and coordinates it with the chat log window.
 * CreatePanel must run before SetActive, Init, MoveMissionPanel or IsPermitShow, because each of
 * these dereferences the panel. Showing the panel shifts the chat log down by 70 units and caps
 * its size type. Hiding the panel or calling Delete resets the log position and reloads the size
 * type from the ChatSizeType preference.
 */
using UnityEngine;

public class GuideLineMissionDisplay1 : IGuideLineMissionDisplay
{
	private const float MISSION_DESC_HEIGHT = 70f;

	private GuideLineMissionDescPanel m_desc_panel;

	public bool Existing => m_desc_panel != null;

	public bool IsPermitShow
	{
		set
		{
			m_desc_panel.IsPermitShow = value;
		}
	}

	public void CreatePanel()
	{
		GameObject panelRoot = CommonApiBase.CreateUi("3.hud/4.GuideLine/p_guide_missionsentencea");
		m_desc_panel = panelRoot.GetComponentInChildren<GuideLineMissionDescPanel>();
		m_desc_panel.transform.parent.SetLocalPosZ(2f);
	}

	public void SetActive(bool enable)
	{
		m_desc_panel.SetActive(enable);
	}

	public void Init(string missionDesc, bool isPermit)
	{
		m_desc_panel.Init(missionDesc, isPermit);
	}

	public void MoveMissionPanel(bool enable)
	{
		Vector3 a = new Vector3(0f, 0f);
		if (enable)
		{
			// Keeps the panel's y and z but matches the chat log's x.
			a = m_desc_panel.transform.localPosition;
			Vector3 chatLogWindowPos = IChatWindow.m_instance.ChatLogWindowPos;
			a.x = chatLogWindowPos.x;
			m_desc_panel.transform.localPosition = a;
			IChatWindow.m_instance.MoveChatLogWindow(new Vector3(0f, -70f, 0f));
			// For example, size type 3 becomes 1; hiding the panel restores the saved value.
			if (GameSystem.inst.chatDatas.dispSetting.size_type > 1)
			{
				GameSystem.inst.chatDatas.dispSetting.size_type = 1;
			}
		}
		else
		{
			IChatWindow.m_instance.ResetChatLogWindowPosition();
			GameSystem.inst.chatDatas.dispSetting.size_type = PlayerPrefs.GetInt("ChatSizeType");
		}
	}

	public void Delete()
	{
		if (m_desc_panel != null)
		{
			Object.Destroy(m_desc_panel.transform.parent.gameObject);
		}
		IChatWindow.m_instance.ResetChatLogWindowPosition();
		GameSystem.inst.chatDatas.dispSetting.size_type = PlayerPrefs.GetInt("ChatSizeType");
	}
}
