/// <summary>One extra buff (course effect) on the character and how long it lasts.</summary>
public struct BuffExInfo
{
	public int id;
	public int item_no;
	/// <summary>The item the buff is aimed at; null for a buff on the character.</summary>
	public long? target_item_uid;
	public int help_book_id;
	public bool isEnable;
	/// <summary>Remaining and used time of the buff.</summary>
	public int time_end;
	public int time_use;
	/// <summary>Absolute end and use times of the buff.</summary>
	public int time_abs_end;
	public int time_abs_use;
}
