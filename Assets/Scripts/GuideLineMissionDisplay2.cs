/// <summary>
/// Implements the mission display interface by forwarding to the MissionQuestProgressUI.inst
/// singleton; Existing always reports true, and MoveMissionPanel does nothing.
/// </summary>
public class GuideLineMissionDisplay2 : IGuideLineMissionDisplay
{
	public bool Existing => true;

	public bool IsPermitShow
	{
		set
		{
			MissionQuestProgressUI.inst.is_permit_show_mission = value;
		}
	}

	public void CreatePanel()
	{
		MissionQuestProgressUI.inst.SetMissionEnabled(enabled: true);
	}

	public void SetActive(bool enable)
	{
		MissionQuestProgressUI.inst.SetMissionEnabled(enable);
	}

	public void Init(string missionDesc, bool isPermit)
	{
		MissionQuestProgressUI.inst.InitMission(missionDesc, isPermit);
	}

	public void MoveMissionPanel(bool enable)
	{
	}

	public void Delete()
	{
		MissionQuestProgressUI.inst.Delete();
	}
}
