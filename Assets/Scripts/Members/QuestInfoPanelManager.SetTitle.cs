public partial class QuestInfoPanelManager
{
	/// <summary>
	/// Puts the panel's label back to the title of its state (the quest name, the select prompt or
	/// the clear line), dropping the target lines.
	/// </summary>
	public void SetTitle()
	{
		ClearLabelText(m_eState);
	}
}
