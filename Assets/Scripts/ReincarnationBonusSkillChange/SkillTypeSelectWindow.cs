/*
 * A skill select window that shows the current bonus skill as its own bar above the list of
 * alternatives, and lets the player pick a replacement, confirm it and send the change.
 * SetSkillTypeChangeManager must be called before any bar is clicked, because ClickSkillBar reads
 * the manager's source id. SetUseItemName supplies the confirmation text, and
 * SetSkillTypeChangeFinished supplies the completion action. The select button hides the window
 * and asks yes or no. Yes sends the manager's request. No, or a failed request, shows the window
 * again if it still exists. Success runs just the finished action.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace ReincarnationBonusSkillChange
{

    /// <summary>
    /// スキルタイプ選択ウインドウ
    /// </summary>
    public class SkillTypeSelectWindow : SkillSelectWindow
    {
        /// <summary>
        /// 現在のスキル
        /// </summary>
        [SerializeField]
        private SkillBar m_now_skill_bar;

        /// <summary>
        /// 現在のスキルタイトルラベル
        /// </summary>
        [SerializeField]
        private UILabel m_now_skill_type_label;

        /// <summary>
        /// 変更先のタイトルラベル
        /// </summary>
        [SerializeField]
        private UILabel m_change_destination_label;

        /// <summary>
        /// スキルタイプ変更のためのマネージャー
        /// </summary>
        private ISkillTypeChangeManager m_skill_type_change_manager;

        /// <summary>
        /// ボーナススキルの変更で使用されるアイテム名
        /// </summary>
        private string m_use_item_name;

        /// <summary>
        /// スキルタイプ変更が完了した際に呼び出すコールバック関数
        /// </summary>
        private Action m_finished;

        /// <summary>
        /// インスタンスを作成する
        /// </summary>
        /// <returns>作成したインスタンス</returns>
        public static SkillTypeSelectWindow Create()
        {
            // Instantiates the window prefab under the UI root and returns its
            // SkillTypeSelectWindow component.
            return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwo<string>(3677586357u)).GetComponent<SkillTypeSelectWindow>();
        }

        /// <summary>
        /// 初期化する
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            // The change button opens the confirmation flow in ClickSelectButton rather than
            // sending the change directly.
            SetChangeButtonCommand(new Action(ClickSelectButton));
            this.SetTitleText(StringTable.GetStringTable((StringTable.TableData)5316));
            this.m_now_skill_type_label.text = StringTable.GetStringTable((StringTable.TableData)5317);
            this.m_change_destination_label.text = StringTable.GetStringTable((StringTable.TableData)5318);
            this.change_button_label_text = StringTable.GetStringTable((StringTable.TableData)5320);
            // The current skill bar is not part of the base list. These components route its focus
            // and clicks into ClickSkillBar the same way list bars are handled.
            this.m_now_skill_bar.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            this.m_now_skill_bar.gameObject.AddComponent<ActionCommandComponent>().action = delegate
            {
                this.ClickSkillBar(this.m_now_skill_bar);
            };
        }

        /// <summary>
        /// スキルタイプ変更のためのマネージャーを設定する
        /// </summary>
        /// <param name="skill_type_change_manager">インスタンス</param>
        /// <param name="target_skill_item_id">対象となるスキルアイテムID</param>
        public void SetSkillTypeChangeManager(ISkillTypeChangeManager skill_type_change_manager, int target_skill_item_id)
        {
            this.m_skill_type_change_manager = skill_type_change_manager;
            // The source id is stored on the manager. ClickSkillBar later compares clicks against
            // this id, and the change request sends it.
            this.m_skill_type_change_manager.src_skill_item_id = target_skill_item_id;
            this.m_now_skill_bar.MetaData = new SkillBar.BarMetaData(target_skill_item_id);
        }

        /// <summary>
        /// ボーナススキルの変更で使用されるアイテム名を設定する
        /// </summary>
        /// <param name="use_item_name">アイテム名</param>
        public void SetUseItemName(string use_item_name)
        {
            this.m_use_item_name = use_item_name;
        }

        /// <summary>
        /// スキルタイプ変更が完了した際に呼び出すコールバック関数を設定する
        /// </summary>
        /// <param name="action">コールバック関数</param>
        public void SetSkillTypeChangeFinished(Action action)
        {
            this.m_finished = action;
        }

        /// <summary>
        /// フォーカスを当てるオブジェクトの配列を取得する
        /// </summary>
        /// <returns>配列</returns>
        protected override GameObject[] GetFocusObjects()
        {
            // The current skill bar is placed first, ahead of the base window's focus objects.
            List<GameObject> list = new List<GameObject>(new GameObject[]
            {
            this.m_now_skill_bar.gameObject
            });
            list.AddRange(base.GetFocusObjects());
            return list.ToArray();
        }

        /// <summary>
        /// バーをクリックした際の処理
        /// </summary>
        /// <param name="bar">バー</param>
        protected override void ClickSkillBar(BarBase bar)
        {
            base.ClickSkillBar(bar);
            SkillBar.BarMetaData barMetaData = (SkillBar.BarMetaData)bar.MetaData;
            // A click counts as the source whether it lands on the top bar or on a list bar with
            // the same id. For example, with source 11, clicking bar 12 enables the button and
            // makes 12 the destination, while clicking the top bar 11 clears the list selection
            // and disables the button.
            bool isSourceSkill = barMetaData.skill_item_id == this.m_skill_type_change_manager.src_skill_item_id;
            if (isSourceSkill)
            {
                this.skill_list.ResetSelectedFlags();
            }
            this.m_now_skill_bar.IsSelected = isSourceSkill;
            this.change_button_enabled = !isSourceSkill;
            // The destination is recorded even when it equals the source. The disabled button
            // keeps that value from being sent.
            this.m_skill_type_change_manager.change_bonus_skill_item_id = barMetaData.skill_item_id;
        }

        /// <summary>
        /// 選択ボタンをクリックした際の処理
        /// </summary>
        private void ClickSelectButton()
        {
            // The window hides while the dialog is open and is shown again just on No.
            base.Hide();
            // The GameObject is captured so the callbacks can test it. A destroyed Unity object
            // compares as false, which keeps Show from running on a deleted window.
            GameObject game_object = base.gameObject;
            YesNoWindowWithMultiMessage.Create(new Action<bool>(FinishYesNoWindow), Module.gwl<string>(1289930762u), GameSystemBase.UIRoot.gameObject, StringTable.GetStringTable((StringTable.TableData)5316), new string[]
            {
                StringTable.GetStringTable((StringTable.TableData)5321),
                string.Format(StringTable.GetStringTable((StringTable.TableData)5322), this.m_use_item_name)
            }, StringTable.GetStringTable((StringTable.TableData)5316), StringTable.GetStringTable((StringTable.TableData)1));

            void FinishYesNoWindow(bool result)
            {
                if (result)
                {
                    this.ClickSkillTypeChangeDialogYesButton();
                }
                else if (game_object)
                {
                    this.Show();
                }
            }
        }

        /// <summary>
        /// スキルタイプ変更ダイアログでのはいボタンをクリックした際の処理
        /// </summary>
        private void ClickSkillTypeChangeDialogYesButton()
        {
            GameObject game_object = base.gameObject;
            // The returned coroutine is not kept. Completion is handled solely through the
            // callback.
            this.m_skill_type_change_manager.ChangeSkillTypeStart(new Action<ServerApiResult, string>(SkillTypeChangeFinished));

            void SkillTypeChangeFinished(ServerApiResult result, string message)
            {
                // The outcome message stays up until the player closes it, and the next step runs
                // after that.
                OKWindowWithMultiMessage.Create(delegate
                {
                    if (result == ServerApiResult.Success)
                    {
                        // On success the window is not shown again, and m_finished may be unset,
                        // in which case nothing further happens here.
                        if (this.m_finished != null)
                        {
                            this.m_finished();
                        }
                    }
                    else if (game_object)
                    {
                        this.Show();
                    }
                }, StringTable.GetStringTable((StringTable.TableData)5316), message);
            }
        }
    }
}
