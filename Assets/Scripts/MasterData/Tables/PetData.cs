using System;
using System.Collections.Generic;

/// <summary>Data the callers read (its fields as they use them).</summary>
public struct PetData
{
	/// <summary>Where a pet is (taking_mode): 1 along with its character (the value a taking along sends), 0 home.</summary>
	public enum EnLocation
	{
		ONHAND = 1,
	}

	public class SyncStatusSnapshot
	{
	}

	public int evo_item_no;
	public bool lock_flg;
	public int need_cnt;
	public int pet_no;
	public int pet_uid;
	public int st_exp;
	public int st_lv;
	public int taking_character_no;
	public int taking_mode;
}
