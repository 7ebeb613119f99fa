using System;
using System.Collections.Generic;

/// <summary>GlobalResources.constData: rows of ConstElement, found by the first column of the file.</summary>
public class ConstData : MasterTable<ConstData, ConstElement>
{
	/// <summary>Names of constants the code reads by ConstData.Type.X.ToString().</summary>
	public enum Type
	{
		EVENT_STAFF_NPC,
		PLAYER_SHADOW_DISTANCE,
		PLAYER_SHADOW_NUM_LIMIT,
	}

	/// <summary>Every row of the constant (a constant may have several rows).</summary>
	public List<ConstElement> FindList(string const_name)
	{
		return FindKeyList(const_name);
	}

	public ConstElement GetData(string const_name)
	{
		return Find(const_name);
	}

	public ConstElement GetValue(string const_name)
	{
		return Find(const_name);
	}

	/// <summary>The first value of the constant as a number, or null when it is missing or not one.</summary>
	public int? GetIntValueTry(string const_name)
	{
		int value;
		ConstElement element = Find(const_name);
		return element != null && element.value != null && element.value.Length > 0 && int.TryParse(element.value[0], out value) ? value : (int?)null;
	}

	/// <summary>The first value of the constant as T, or fallback when it is missing or not a T.</summary>
	public T GetValueTry<T>(string const_name, T fallback)
	{
		ConstElement element = Find(const_name);
		if (element == null || element.value == null || element.value.Length == 0)
		{
			return fallback;
		}
		try
		{
			return (T)System.Convert.ChangeType(element.value[0], typeof(T), System.Globalization.CultureInfo.InvariantCulture);
		}
		catch (FormatException)
		{
			return fallback;
		}
	}

	/// <summary>The item of the everyday login bonus of a day (constant EVERYDAY_LOGIN_BONUS, one value per day); 0 when none.</summary>
	public int GetEverydayLoginBonus(int day)
	{
		ConstElement element = Find("EVERYDAY_LOGIN_BONUS");
		int itemNo;
		return element != null && element.value != null && day >= 1 && day <= element.value.Length && int.TryParse(element.value[day - 1], out itemNo) ? itemNo : 0;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class ConstElement
{
	public int appended_item_no;
	public int atk;
	public string const_name;
	public int cri;
	public int def;
	public int derivation_type;
	public int distance;
	public int endTime;
	public int existTime;
	public int g;
	public int horizontalAmp;
	public int horizontalInterval;
	public int hp;
	public int inBag;
	public int item_amount;
	public int item_no;
	public int item_uid;
	public string jpName;
	public int limitTimeSec;
	public int linkedCameraShakeID;
	public int linkedCameraZoomID;
	public int matk;
	public int mdef;
	public int param1;
	public int param3;
	public string pet_name;
	public int roomID;
	public int scale;
	public int sell_price;
	public int startTime;
	public int type;
	public string[] value;
	public int verticalAmp;
	public int verticalInterval;
	public int waitTimeSec;
	public int y_correction;
}
