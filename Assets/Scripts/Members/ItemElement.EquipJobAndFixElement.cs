using System.Collections.Generic;

/// <summary>
/// The fixed element of an item type (the itemElement column): weapons and armour that always
/// carry one element. And the jobs that may equip the item (the equipJobIds column).
/// </summary>
public partial class ItemElement
{
	/// <summary>Ids of the jobs that may equip the item (jobData keys); empty when every job may.</summary>
	public int[] equipJobIds;
	/// <summary>The item is an enhancement stone (listed under the unique category of the upgrade item select).</summary>
	public bool isEnhanceStoneItem;

	/// <summary>The jobs that may equip the item, as listed in the item data.</summary>
	public List<int> GetEquipJobID()
	{
		return (equipJobIds == null) ? new List<int>() : new List<int>(equipJobIds);
	}

	/// <summary>
	/// The job may equip the item: the item names no jobs, or it names the job or a job the job
	/// was promoted from (its job tree).
	/// </summary>
	public bool CheckEquipJobAllTree(int jobId)
	{
		if (equipJobIds == null || equipJobIds.Length == 0)
		{
			return true;
		}
		int id = jobId;
		// A tree is a few jobs deep; the bound stops a loop in bad data.
		for (int depth = 0; depth < 16; depth++)
		{
			if (System.Array.IndexOf(equipJobIds, id) >= 0)
			{
				return true;
			}
			JobElement job = GlobalResources.GLOBAL_RESOURCES.jobData.FindByJobID(id);
			if (job == null || job.formerJobId == 0 || job.formerJobId == id)
			{
				break;
			}
			id = job.formerJobId;
		}
		return false;
	}

	private ItemElementFixEquipElement m_FixEquipElement;

	/// <summary>The fixed element of this item type; null when itemElement names no element.</summary>
	public ItemElementFixEquipElement GetElementFixEquipElement()
	{
		if ((ElementType)itemElement == ElementType.None)
		{
			return null;
		}
		if (m_FixEquipElement == null || m_FixEquipElement.elementType != (ElementType)itemElement)
		{
			m_FixEquipElement = new ItemElementFixEquipElement();
			m_FixEquipElement.elementType = (ElementType)itemElement;
		}
		return m_FixEquipElement;
	}

	public ItemElementFixEquipElement GetFixEquipElement()
	{
		return GetElementFixEquipElement();
	}

	public bool IsElementFixEquip()
	{
		return GetElementFixEquipElement() != null;
	}

	/// <summary>Sprite name of the fixed element's icon; empty when the item type has no fixed element.</summary>
	public string GetFixElementIconPath()
	{
		ItemElementFixEquipElement fix = GetElementFixEquipElement();
		return fix == null ? string.Empty : fix.GetElementIconPath();
	}

	public string GetElementIconName()
	{
		return GetFixElementIconPath();
	}
}
