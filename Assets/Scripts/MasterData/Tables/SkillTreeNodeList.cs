using System;
using System.Collections.Generic;

/// <summary>GlobalResources.skillTreeNodeList: rows of SkillTreeNodeElement, found by the first column of the file.</summary>
public class SkillTreeNodeList : MasterTable<SkillTreeNodeList, SkillTreeNodeElement>
{
	public SkillItemData skillItemData;

	/// <summary>Reads the nodes; each node's skillItem is its row of the skill items.</summary>
	public bool create(byte[] bytes, int length, SkillItemData skillItems)
	{
		skillItemData = skillItems;
		return create(bytes, length);
	}

	protected override void OnElementLoaded(SkillTreeNodeElement node)
	{
		if (skillItemData != null)
		{
			node.skillItem = skillItemData.find(node.skill_item_no);
		}
	}

	/// <summary>Walks the nodes in table order (over a copy, so the table may change meanwhile).</summary>
	public List<SkillTreeNodeElement>.Enumerator GetEnumerator()
	{
		return new List<SkillTreeNodeElement>(elements).GetEnumerator();
	}

	/// <summary>The nodes as a list (a copy, in table order).</summary>
	public static explicit operator List<SkillTreeNodeElement>(SkillTreeNodeList list)
	{
		return new List<SkillTreeNodeElement>(list.elements);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class SkillTreeNodeElement
{
	public int id;
	public int jobNo;
	public int job_id;
	public SkillItemElement skillItem;
	public int skill_item_no;
	public int skill_level;
}
