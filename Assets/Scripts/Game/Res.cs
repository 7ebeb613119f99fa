/// <summary>Texts of the bank debug panel's chat lines.</summary>
public static class Res
{
	public static class str
	{
		/// <summary>Sender name of the lines.</summary>
		public const string debug_bank = "Bank";
		public const string debug_bank_deposit_msg = "Deposit result: {0}";
		public const string debug_bank_withdraw_msg = "Withdraw result: {0}";
		public const string debug_bank_status_msg = "Balance: {0}";
	}
}
