/*
 * Shortcut entry for a special action whose kind is chosen from the skill item's trigger code.
 */
using UnityEngine;

public class SpecialShortcutData : ShortcutData
{
	public SkillItemElement ele;

	public SpecialShortcutData(SkillItemElement in_ele)
	{
		this.ele = in_ele;
		// A null element or an unmatched trigger gives Non. Triggers 7, 8, 9 and 11 map to Attack,
		// Jump, Step and SkillBoost.
		if (this.ele == null)
		{
			this.kind = ShortcutKind.Non;
		}
		else if (this.ele.trigger == 7)
		{
			this.kind = ShortcutKind.Attack;
		}
		else if (this.ele.trigger == 8)
		{
			this.kind = ShortcutKind.Jump;
		}
		else if (this.ele.trigger == 9)
		{
			this.kind = ShortcutKind.Step;
		}
		else if (this.ele.trigger == 11)
		{
			this.kind = ShortcutKind.SkillBoost;
		}
		else
		{
			this.kind = ShortcutKind.Non;
		}
	}

	public override ShortCutDataType shortCutClassType
	{
		get
		{
			return ShortCutDataType.SPECIAL;
		}
	}
}
