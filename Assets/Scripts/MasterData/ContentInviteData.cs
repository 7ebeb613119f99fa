using System;
using System.Collections.Generic;

/// <summary>
/// Which windows invite the player to a content (defs/glo/db/contents_invite_config.dat, or
/// glo_ContentInviteData with the system data), by window name. Find returns null for a window
/// without an invitation.
/// </summary>
public class ContentInviteData : IMasterTable
{
	public MasterCreateOption createOption = new MasterCreateOption();
	private readonly Dictionary<int, ContentInviteElement> rows = new Dictionary<int, ContentInviteElement>();

	private class Row
	{
		public int window;
		public bool isEnable;
		public int help_book_id;
	}

	public static ContentInviteData CreateOnAsyncOption(int yield_point)
	{
		var data = new ContentInviteData();
		data.createOption.yield_point = yield_point;
		return data;
	}

	public bool create(byte[] bytes, int length)
	{
		List<object> keys;
		Row[] read = MasterReader.Read<Row>(bytes, length, out keys);
		if (read == null)
		{
			return false;
		}
		rows.Clear();
		foreach (Row row in read)
		{
			rows[row.window] = new ContentInviteElement { isEnable = row.isEnable, help_book_id = row.help_book_id };
		}
		return true;
	}

	public ContentInviteElement? Find(Enum window)
	{
		ContentInviteElement element;
		return rows.TryGetValue(Convert.ToInt32(window), out element) ? element : (ContentInviteElement?)null;
	}
}

public struct ContentInviteElement
{
	public bool isEnable;
	public int help_book_id;
}
