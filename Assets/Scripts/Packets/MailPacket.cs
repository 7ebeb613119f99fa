/// <summary>
/// Mail requests of the server API tasks (friend and guild mail).
/// </summary>
public static class MailPacket
{
	/// <summary>len mails of the group's mailbox from pos.</summary>
	public static RequestPacket Request(ServerApiCallTask task, MailGroupType group, short pos, short len)
	{
		return new FriendMailRequestPacket(pos, len);
	}

	/// <summary>A friend mail to the player (no title), with its first attached item and count.</summary>
	public static RequestPacket Post(ServerApiCallTask task, int to_user_id, string text, int[] item_id_s, int[] number_s)
	{
		int item = item_id_s != null && item_id_s.Length > 0 ? item_id_s[0] : 0;
		int number = number_s != null && number_s.Length > 0 ? number_s[0] : 0;
		return new MailPostRequest(MailGroup.Friend, to_user_id, string.Empty, text, item, number);
	}

	/// <summary>Deletes a received mail.</summary>
	public static RequestPacket Delete(ServerApiCallTask task, int id)
	{
		return new MailDeleteRequest(MailGroup.Friend, id);
	}

	/// <summary>Takes the items of the mails picked one by one in the list.</summary>
	public static RequestPacket GainItemFromBulkSelection(ServerApiCallTask task, int[] id_s)
	{
		return GainItems(id_s, null);
	}

	public static RequestPacket GainItemFromMultiSelect(ServerApiCallTask task, int[] id_s)
	{
		return GainItems(id_s, null);
	}

	public static RequestPacket GainItemFromMultiMailGroupSelect(ServerApiCallTask task, int[] id_s, MailGroupType[] type_s)
	{
		return GainItems(id_s, type_s);
	}

	/// <summary>Takes the items of every mail shown (the take-all button).</summary>
	public static RequestPacket GainItemFromBulkAcquisition(ServerApiCallTask task, int[] id_s)
	{
		return GainItems(id_s, null);
	}

	/// <summary>
	/// One gain request per mail (all of its items, into the bag): all but the last go out at once, the last is the task's own, so
	/// its reply comes after the others and tells the result.
	/// </summary>
	private static RequestPacket GainItems(int[] id_s, MailGroupType[] type_s)
	{
		if (id_s == null || id_s.Length == 0)
		{
			return null;
		}
		for (int i = 0; i < id_s.Length - 1; i++)
		{
			NetManager.inst.NonblockPacket(GainItem(id_s, type_s, i));
		}
		return GainItem(id_s, type_s, id_s.Length - 1);
	}

	private static MailGainItemRequest GainItem(int[] id_s, MailGroupType[] type_s, int index)
	{
		MailGroup group = type_s != null && index < type_s.Length ? (MailGroup)(int)type_s[index] : MailGroup.Friend;
		return new MailGainItemRequest(group, id_s[index], 0, false);
	}

	/// <summary>Stores the mail's protect and read flags.</summary>
	public static RequestPacket ModifyFlgOnly(ServerApiCallTask task, int id, MailInfo mailInfo)
	{
		return new MailModifyRequest(mailInfo.group, id, mailInfo.protected_flg, mailInfo.is_already_read);
	}
}
