/*
 * Loads the player's learned-skill lists from the server and keeps, as skill bar metadata, just
 * those reincarnation bonus skill items that the global bonus skill data reports as changeable.
 * UpdateStart raises the shared connection counter and starts the load; the local completion
 * handler lowers it, rebuilds the array and then calls the caller's callback. Until that callback
 * fires, skill_items returns an empty array.
 */
using System;
using UnityEngine;

namespace ReincarnationBonusSkillChange
{
    /// <summary>
    /// ボーナススキル一覧を取得する機能を持つクラス
    /// </summary>
    public class LeaningBonusSkillListAcquisition : ILeaningSkillListAcquisition
    {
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
        /// 更新を開始する
        /// </summary>
        /// <param name="dst">終了を知らせるコールバック関数</param>
        /// <returns>コルーチン</returns>
        public Coroutine UpdateStart(Action dst)
        {
            ConnectCounter.GetInstance().PlusCount();
            return CommonApi.LerningSkillLoadListStart(new Action<int[], int[], int[]>(LeaningSkillLoadFinished), true, false);

            void LeaningSkillLoadFinished(int[] skill_infos, int[] slot_skill_items, int[] reincarnation_skill_items)
            {
                ConnectCounter.GetInstance().MinusCount();
                // Of the three lists the server returns, only the reincarnation list is used. For
                // example, if it holds three ids and IsChangeable accepts two, the result has
                // length 2.
                int[] changeable_items = Array.FindAll<int>(reincarnation_skill_items, new Predicate<int>(GlobalResources.GLOBAL_RESOURCES.reincarnationBonusSkillData.IsChangeable));
                int length = changeable_items.Length;
                // A fresh array replaces the old one, so a caller still holding the previous array
                // keeps its old contents.
                this.m_skill_items = new SkillBar.BarMetaData[length];
                for (int i = 0; i < length; i++)
                {
                    this.m_skill_items[i] = new SkillBar.BarMetaData(changeable_items[i]);
                }
                // The callback runs after m_skill_items is assigned, so it can read the new list
                // at once.
                dst();
            }
        }
    }
}
