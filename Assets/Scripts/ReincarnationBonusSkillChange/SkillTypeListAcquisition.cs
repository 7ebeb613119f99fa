/*
 * Builds, from the global bonus skill data alone and with no server call, the alternatives for one
 * bonus skill: every skill in the same group except the skill itself. Set skill_item_id, then call
 * Update, which runs synchronously. Before that, skill_items is an empty array.
 */
using System.Linq;
using System.Collections.Generic;

namespace ReincarnationBonusSkillChange
{
    /// <summary>
    /// スキルタイプ一覧の取得を行う機能を持つクラス
    /// </summary>
    public class SkillTypeListAcquisition : ISkillTypeListAcquisition
    {
        /// <summary>
        /// 対象となるスキルアイテムのID
        /// </summary>
        private int m_skill_item_id;

        /// <summary>
        /// スキルアイテムの配列
        /// </summary>
        private SkillBar.BarMetaData[] m_skill_items = new SkillBar.BarMetaData[0];

        /// <summary>
        /// スキルアイテムの配列
        /// </summary>
        public SkillBar.BarMetaData[] skill_items
        {
            get
            {
                return this.m_skill_items;
            }
        }

        /// <summary>
        /// 対象となるスキルアイテムのID
        /// </summary>
        public int skill_item_id
        {
            set
            {
                this.m_skill_item_id = value;
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            // The group is copied into a new List, so the RemoveAll below does not touch the
            // collection the data source returned.
            List<ReincarnationBonusSkillElement> list = new List<ReincarnationBonusSkillElement>(GlobalResources.GLOBAL_RESOURCES.reincarnationBonusSkillData.findSameGroupFromBonusSkillItemNo(this.m_skill_item_id));
            // Every entry equal to the target id is dropped. For example, a group of 10, 11 and 12
            // with target 11 yields bars for 10 and 12.
            list.RemoveAll(delegate (ReincarnationBonusSkillElement skill_item)
            {
                return skill_item.bonus_skillitem_no == this.m_skill_item_id;
            });
            this.m_skill_items = list.ConvertAll<SkillBar.BarMetaData>((ReincarnationBonusSkillElement item) => new SkillBar.BarMetaData(item.bonus_skillitem_no)).ToArray<SkillBar.BarMetaData>();
        }
    }
}
