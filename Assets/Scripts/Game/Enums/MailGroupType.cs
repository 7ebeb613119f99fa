/// <summary>Group of mails a bulk mail operation applies to.</summary>
public enum MailGroupType
{
	FRIEND = 0,
}
