/// <summary>Display of the current guide-line mission.</summary>
public interface IGuideLineMissionDisplay
{
	/// <summary>Whether the display's UI exists.</summary>
	bool Existing { get; }
	bool IsPermitShow { set; }
	void Init(string missionDesc, bool isPermit);
	void CreatePanel();
	void SetActive(bool enable);
	void MoveMissionPanel(bool enable);
	void Delete();
}
