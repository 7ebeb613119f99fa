using System;
using System.Collections.Generic;

/// <summary>Data the callers read (its fields as they use them).</summary>
public struct PetData
{
	public enum EnLocation
	{
		ONHAND,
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
