/*
 * Builds and refreshes skill shortcuts for the boarding weapon. CreateWeaponSkillData turns each
 * skillList entry's skill IDs into shortcut data in weaponSkill, one slot block per entry.
 * UpdateBoardingShortCut and BoardingSkillCoolTimeSet copy those slots onto shortCutButtons.
 * GetRegistSkillInstance instead searches myCharaShortcut for a registered skill.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class ShortCutManager : MonoBehaviour{

    public class OnUpdateShortCutEvent : UnityEvent<int>
    {

    }

    #region データ更新
    void CreateWeaponSkillData()
    {
        /// スキル一覧
        List<SkillInstance> instList = new List<SkillInstance>();
        for (int count = 0; count < skillList.Count; count++)
        {
            List<int> skillIds = skillList[count].skillIDList;

            for (int item = 0; item < skillIds.Count; item++)
            {
                // IDs with no entry in the global skill data are skipped, and their slot is left
                // untouched.
                SkillItemElement skillEle = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(skillIds[item]);
                if(skillEle != null)
                {
                    // Only the first occurrence of a skill item number gets a slot, so a skill
                    // repeated in any entry keeps a single shared SkillInstance.
                    SkillInstance instance = instList.Find(x => x.SkillItemNo == skillEle.skillItemNo);
                    if (instance is null)
                    {
                        instance = new SkillInstance(skillEle);
                        instList.Add(instance);

                        SkillShortcutData data = new SkillShortcutData(instance);
                        SkillInfoCreate(skillIds[item], ref data);
                        // Each entry gets its own block of POKET_ITEM_COUNT slots; if that count
                        // were 8, entry 1 item 2 would land in slot 10.
                        weaponSkill.ShortcutSet(item + (count * POKET_ITEM_COUNT), data);
                    }
                }
            }
        }
    }
    #endregion

    #region 搭乗スキル
    /// <summary>
    /// 搭乗スキルショートカット更新
    /// </summary>
    void UpdateBoardingShortCut(int shortCutIdx)
    {
        SkillShortcutData data;
        ///ショートカットの設定
        for (int count = 0; count < shortCutButtons.Length; count++)
        {
            // Button count reads slot shortCutIdx + count, so the buttons show a consecutive run
            // of slots from the given start.
            data = weaponSkill.shortcutData[shortCutIdx] as SkillShortcutData;
            if (data != null)
            {
                shortCutButtons[count].ShortCutSet(data.skill, data.skill.skillitem);
            }
            else
            {
                // A slot that is empty or holds non-skill data clears the button.
                shortCutButtons[count].Reset();
            }
            shortCutIdx++;
        }
    }

    void BoardingSkillCoolTimeSet(int pageIdx, SkillInstance skillInst, int skillNo,float startTime, float endTime)
    {
        SkillShortcutData data;
        for (int count = 0; count < SHORTCUT_MAX_COUNT; count++)
        {
            data = weaponSkill.shortcutData[count] as SkillShortcutData;

            if(data != null)
            {
                // Every slot holding this skill number gets the new instance, not only the first
                // match.
                if (data.skillInfo.skillNo==skillNo)
                {
                    data.skill = skillInst;
                    weaponSkill.ShortcutSet(count, data);
                }
                else
                {
                    continue;
                }
            }
            else
            {
                continue;
            }

            // Buttons are refreshed only for slots inside the page that starts at pageIdx.
            if(count >= pageIdx && count < (pageIdx+POKET_ITEM_COUNT))
            {
                // The button index is offset by the current shortCutIndex page, not by pageIdx.
                int listIdx = count - (POKET_ITEM_COUNT * shortCutIndex);

                // A button showing something other than a skill is left unchanged.
                if (shortCutButtons[listIdx].ShortCutKind != ShortcutKind.Skill)
                    continue;

                if (data != null)
                {
                    shortCutButtons[listIdx].ShortCutSet(data.skill, data.skill.skillitem);
                }
            }
        }
    }

    /// <summary>
    /// スキル取得
    /// 
    /// 引数のスキルNOから登録済みのスキルを返す
    /// </summary>
    /// <param name="skillNo"></param>
    /// <returns></returns>
    public SkillInstance GetRegistSkillInstance(int skillNo)
    {
        SkillShortcutData skinstance;
        for (int count = 0; count < myCharaShortcut.shortcutData.Length; count++)
        {
            // Non-skill slots are skipped before the cast, which would otherwise throw.
            if (myCharaShortcut.shortcutData[count].shortCutClassType != ShortCutDataType.SKILL)
                continue;
            skinstance = (SkillShortcutData)myCharaShortcut.shortcutData[count];
            if (skinstance.skill.SkillItemNo == skillNo)
            {
                return skinstance.skill;
            }
        }
        // Returns null when no skill slot holds this number.
        return null;
    }

    #endregion




}
