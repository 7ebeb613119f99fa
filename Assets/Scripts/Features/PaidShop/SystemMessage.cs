/// <summary>
/// Messages of the shop web errors, as title and text from the string table.
/// </summary>
public class SystemMessage
{
	/// <summary>
	/// Built from one string table key: for a key K, the title is read from "K_TITLE" and the text
	/// from K itself.
	/// </summary>
	public class Message
	{
		public readonly string MessageTitle;
		public readonly string MessageText;

		public Message(string key)
		{
			MessageTitle = StringTable.GetStringTable(key + "_TITLE");
			MessageText = StringTable.GetStringTable(key);
		}

		/// <summary>
		/// Converts to the text only, never the title; a null message converts to null.
		/// </summary>
		public static implicit operator string(Message message)
		{
			return message == null ? null : message.MessageText;
		}
	}

	private static SystemMessage instance;

	public static SystemMessage Inst
	{
		get
		{
			if (instance == null)
			{
				instance = new SystemMessage();
			}
			return instance;
		}
	}

	/// <summary>
	/// Each of these reads the string table once, when Inst first builds the single instance, and
	/// is never looked up again.
	/// </summary>
	public readonly Message BOOT_ERROR_APP_UPGRADE = new Message("BOOT_ERROR_APP_UPGRADE");
	public readonly Message PAID_SHOP_ERROR_2303 = new Message("PAID_SHOP_ERROR_2303");
	public readonly Message PAID_SHOP_ERROR_2304 = new Message("PAID_SHOP_ERROR_2304");
	public readonly Message PAID_SHOP_ERROR_2305 = new Message("PAID_SHOP_ERROR_2305");
	public readonly Message PAID_SHOP_ERROR_2307 = new Message("PAID_SHOP_ERROR_2307");
	public readonly Message PAID_SHOP_CANCEL_2102 = new Message("PAID_SHOP_CANCEL_2102");
	public readonly Message TOP_SHOP_UPDATE_BALLOON_REQUEST_CONTEXT = new Message("TOP_SHOP_UPDATE_BALLOON_REQUEST_CONTEXT");
}
