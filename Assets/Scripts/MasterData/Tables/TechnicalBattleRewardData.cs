using System;
using System.Collections.Generic;

/// <summary>GlobalResources.technicalBattleRewardData: rows of TechnicalBattleRewardElement, found by the first column of the file.</summary>
public class TechnicalBattleRewardData : MasterTable<TechnicalBattleRewardData, TechnicalBattleRewardElement>
{
	/// <summary>The reward ranks of a dungeon (its rows, in file order).</summary>
	public List<TechnicalBattleRewardElement> find(int id)
	{
		return FindKeyList(id);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class TechnicalBattleRewardElement
{
	public int judge;
	public int rank;
}
