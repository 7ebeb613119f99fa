/*
 * Keeps a list of sealed skill item numbers. SetSealedSkill adds a number or removes every copy of
 * it, ResetSealedSkill empties the list, and IsSealdSkill checks membership.
 */
using System.Collections.Generic;

public partial class SealedSkillManager
{
    private List<int> m_sealed_skill_items = new List<int>();

    public void SetSealedSkill(bool is_sealed, int skill_item_no)
    {
        int index = m_sealed_skill_items.FindIndex(sealed_skill => sealed_skill == skill_item_no);
        if (is_sealed)
        {
            // Adding only when absent keeps each number in the list at most once.
            if (index < 0)
                m_sealed_skill_items.Add(skill_item_no);
        }
        else
            m_sealed_skill_items.RemoveAll(sealed_skill => sealed_skill == skill_item_no);
    }

    public void ResetSealedSkill()
    {
        m_sealed_skill_items.Clear();
    }

    public bool IsSealdSkill(int skill_item_no)
    {
        return m_sealed_skill_items.Exists(sealed_skill => sealed_skill == skill_item_no);
    }
}
