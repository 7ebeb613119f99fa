using System;
using System.Collections.Generic;

/// <summary>GlobalResources.monsterDropData: rows of MonsterDropElement, found by the first column of the file.</summary>
public class MonsterDropTable : MasterTable<MonsterDropTable, MonsterDropElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class MonsterDropElement
{
	public List<int> itemList;
	/// <summary>How many kinds of item the monster drops (the book shows the ones not found yet as unknown).</summary>
	public int item_kind_num;
	public int item_id1;
	public int item_id2;
	public int item_id3;
	public int item_id4;
	public int item_id5;
	public int item_id6;
	public int rate1;
	public int rate2;
	public int rate3;
	public int rate4;
	public int rate5;
	public int rate6;
}
