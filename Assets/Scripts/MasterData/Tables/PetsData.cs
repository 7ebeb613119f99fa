using System;
using System.Collections.Generic;

/// <summary>GlobalResources.petsData: rows of PetsElement, found by the first column of the file.</summary>
public class PetsData : MasterTable<PetsData, PetsElement>
{
	/// <summary>The pet of the same series one rank up (what the pet evolves into); null when none.</summary>
	public PetsElement FindNextRankPet(PetsElement pet)
	{
		return Array.Find(elements, e => e.series_no == pet.series_no && e.rank == pet.rank + 1);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class PetsElement
{
	/// <summary>Rarity of a pet (the rare column); its names are not known here, so a value prints as its number.</summary>
	public enum PetRarity
	{
	}

	public string FullLowModelPath;
	public string FullModelPath;
	public int emotion_no;
	public int evo_cost;
	/// <summary>Items the pet's evolution uses (evo_item_no, need_cnt).</summary>
	public EvoItem[] evo_items = new EvoItem[0];

	public class EvoItem
	{
		public int evo_item_no;
		public int need_cnt;
	}
	public int exp_table_no;
	public int generalValue1;
	public string icon_path;
	public bool isAvatarArmor;
	public bool isAvatarWeapon;
	public bool isEmotion;
	public bool isEquipUniqueInfo;
	public bool isPet;
	public bool isPrev;
	public bool isVoice;
	public int itemLv;
	public int itemNo;
	public string jpName;
	public int material_exp;
	public int max_lv;
	public string model_path;
	public string pet_desc;
	public string pet_name;
	public int pet_no;
	public int preview_setting;
	public int rank;
	/// <summary>Series the pet belongs to: evolving moves to the next rank of the same series.</summary>
	public int series_no;
	public int rare;
	public string script;
	public int sell_price;
	public string[] value;
}
