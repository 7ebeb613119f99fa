using System.Collections;

/// <summary>Applies items whose effect is a skill: the own player invokes the item's skill; the item is not consumed.</summary>
public class SkillManager
{
	public static readonly SkillManager Instance = new SkillManager();

	/// <summary>Starts the skill of skill item skill_item_no on the own player at charge level charge_lv (an unknown item does nothing).</summary>
	public IEnumerator ApplyItem(int skill_item_no, byte charge_lv)
	{
		yield return null;
		SkillItemElement skill_item = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(skill_item_no);
		if (skill_item == null || PlayerController.inst == null)
		{
			yield break;
		}
		PlayerController.inst.StartItemSkill(new SkillInstance(skill_item), charge_lv);
	}
}
