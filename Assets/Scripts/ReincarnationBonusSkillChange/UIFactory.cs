/*
 * Builds the windows of the change flow and holds the state its builders read: the operations, the
 * used item's name and the finished callback. The constructor wraps the caller's callback so the
 * skill select window is deleted before the caller is notified. CreateSkillSelectWindow builds
 * that window once through a director and builder, and later calls show the same instance again.
 * CreateSkillTypeSelectWindow builds a new window on every call. Both builders receive the factory
 * itself, so operations and use_item_name should be set before any window is created, as UIClient
 * does.
 */
using System;
using UnityEngine;

namespace ReincarnationBonusSkillChange
{
    /// <summary>
    /// UIを生成するファクトリ
    /// </summary>
    public class UIFactory
    {
        /// <summary>
        /// 操作の機能を持つインスタンス
        /// </summary>
        private Operations m_operations;
        /// <summary>
        /// スキル選択ウインドウを閉じた際に呼び出すコールバック関数
        /// </summary>
        private Action<bool> m_finished;

        /// <summary>
        /// ボーナススキルの変更で使用されたアイテム名
        /// </summary>
        private string m_use_item_name;

        /// <summary>
        /// スキル選択ウインドウのインスタンス
        /// </summary>
        private SkillSelectWindow m_skill_select_window;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="finished">スキル選択ウインドウを閉じた際に通知するコールバック関数</param>
        public UIFactory(Action<bool> finished)
        {
            // The wrapper deletes the skill select window first and then forwards the result to
            // the caller.
            this.m_finished = delegate (bool result)
            {
                // The window is null if finished runs before CreateSkillSelectWindow was ever
                // called.
                if (this.m_skill_select_window != null)
                {
                    this.m_skill_select_window.Delete();
                }
                finished(result);
            };
        }

        /// <summary>
        /// 操作の機能を持つインスタンス
        /// </summary>
        public Operations operations
        {
            get
            {
                return this.m_operations;
            }
            set
            {
                this.m_operations = value;
            }
        }

        /// <summary>
        /// スキル選択ウインドウを閉じた際に呼び出すコールバック関数
        /// </summary>
        public Action<bool> finished
        {
            get
            {
                return this.m_finished;
            }
            // Assigning here replaces the constructor's wrapper, so the window is no longer
            // deleted unless the new action does it.
            set
            {
                this.m_finished = value;
            }
        }

        /// <summary>
        /// ボーナススキルの変更で使用されるアイテム名
        /// </summary>
        public string use_item_name
        {
            get
            {
                return this.m_use_item_name;
            }
            set
            {
                this.m_use_item_name = value;
            }
        }

        /// <summary>
        /// スキル選択ウインドウを生成する
        /// </summary>
        /// <returns>生成したインスタンス</returns>
        public SkillSelectWindow CreateSkillSelectWindow()
        {
            // The first call creates and caches the window. Later calls re-show that same
            // instance, so its list and selection state carry over.
            if (this.m_skill_select_window == null)
            {
                SkillSelectWindowDirector skillSelectWindowDirector = new SkillSelectWindowDirector();
                // The builder gets this factory, so it can read operations and use_item_name and
                // call back into the factory.
                this.m_skill_select_window = skillSelectWindowDirector.Create(new SkillSelectWindowBuilder(this));
            }
            else
            {
                this.m_skill_select_window.Show();
            }
            return this.m_skill_select_window;
        }

        /// <summary>
        /// スキルタイプ選択ウインドウを生成する
        /// </summary>
        /// <param name="target_skill_item_id">対象となるスキルアイテムID</param>
        /// <returns>生成したインスタンス</returns>
        public SkillTypeSelectWindow CreateSkillTypeSelectWindow(int target_skill_item_id)
        {
            // Nothing is cached here. Each call creates a separate window, which the caller is
            // responsible for.
            SkillTypeSelectWindowDirector skillTypeSelectWindowDirector = new SkillTypeSelectWindowDirector();
            return skillTypeSelectWindowDirector.Create(new SkillTypeSelectWindowBuilder(this, target_skill_item_id));
        }
    }
}
