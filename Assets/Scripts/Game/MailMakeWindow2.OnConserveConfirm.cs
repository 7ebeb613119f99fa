/// <summary>
/// The mail window's answer to the save (conserve) confirmation.
/// </summary>
public partial class MailMakeWindow2
{
	/// <summary>
	/// Yes keeps the subject and message as a saved mail of the selected group (at most five are
	/// kept; SetConserveMail refuses more), then finishes the save flow. The click latch is
	/// released either way.
	/// </summary>
	private void OnConserveConfirm(bool result)
	{
		m_isClickUpdate = false;
		if (!result)
		{
			return;
		}
		bool saved = MailMenuWindow.SetConserveMail(MailMenuWindow.ConserveType.Conserve, m_subject_input.text, m_message_input.text, m_selectGroup);
		ConserveComplete(saved);
	}
}
