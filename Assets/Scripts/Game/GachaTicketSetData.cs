/// <summary>Purchase codes (code_type) of the gacha sets drawn with gacha tickets.</summary>
public static class GachaTicketSetData
{
	/// <summary>The set drawn with one ticket.</summary>
	public const string CODE_TICKET_1 = "ticket_1";
}
