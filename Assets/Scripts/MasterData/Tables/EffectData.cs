using System;
using System.Collections.Generic;

/// <summary>GlobalResources.effectData: rows of EffectElement, found by the first column of the file.</summary>
public class EffectData : MasterTable<EffectData, EffectElement>
{
	public EffectElement GetEffectElement(string key) { return find(key); }
	/// <summary>The row at an index of elements (findIndex gives it); null out of range.</summary>
	public EffectElement findElement(int index)
	{
		return index >= 0 && index < elements.Length ? elements[index] : null;
	}

	/// <summary>The effects loaded in the background at start (EffectManager.BackgroundLoadSystemEffectStart).</summary>
	public List<EffectElement> GetSystemEffects()
	{
		return FindAll(row => row.load_timing == EffectElement.LoadTiming.System);
	}

	/// <summary>The effects loaded before the first field.</summary>
	public List<EffectElement> GetFirstLoadElements()
	{
		return FindAll(row => row.load_timing == EffectElement.LoadTiming.FirstLoad);
	}

	/// <summary>The effects loaded in the background once the game runs.</summary>
	public List<EffectElement> GetAfterLoadElements()
	{
		return FindAll(row => row.load_timing == EffectElement.LoadTiming.AfterLoad);
	}

	/// <summary>The effects a PvP field needs loaded ahead.</summary>
	public List<EffectElement> GetNecessaryPvPEffects()
	{
		return FindAll(row => row.necessary_pvp);
	}

	/// <summary>The index in elements of the effect, or -1.</summary>
	public int findIndex(string effectId)
	{
		return Array.IndexOf(elements, find(effectId));
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class EffectElement
{
	/// <summary>Name of the effect (as skill_0015), the key of the table.</summary>
	public string effectId;
	public int effectScale;
	public string effect_path;
	public string low_effect_path;

	/// <summary>When the effect is loaded ahead of use (OnDemand: when first made).</summary>
	public enum LoadTiming
	{
		OnDemand,
		System,
		FirstLoad,
		AfterLoad,
	}

	public LoadTiming load_timing;
	/// <summary>Loaded ahead on every PvP field.</summary>
	public bool necessary_pvp;
}
