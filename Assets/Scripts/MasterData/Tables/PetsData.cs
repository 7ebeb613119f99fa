using System;
using System.Collections.Generic;

/// <summary>GlobalResources.petsData: rows of PetsElement, found by the first column of the file.</summary>
public class PetsData : MasterTable<PetsData, PetsElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class PetsElement
{
	public class PetRarity
	{
	}

	public string FullLowModelPath;
	public string FullModelPath;
	public int emotion_no;
	public int evo_cost;
	public int evo_items;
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
	public int rare;
	public string script;
	public int sell_price;
	public string[] value;
}
