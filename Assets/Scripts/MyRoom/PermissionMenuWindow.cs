/*
 * Runs the room-permission menu panel. Create loads it from a prefab under the UI root, and Awake
 * fills its labels from the string table. Awake also prepares the edit and publish-setting buttons
 * and makes focus rebuild whenever the bar list changes. Callers then inject actions into the
 * top-menu buttons and the two bottom buttons. Clicks reach OnChildClick, which runs the command
 * component on the clicked object. Keyboard or pad focus is a UIFocusableComponent rebuilt from a
 * fixed button order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyRoom
{
    /// <summary>
    /// 権限設定メニューウィンドウのUI制御
    /// </summary>
    public class PermissionMenuWindow : UiPanelControl
    {
        [SerializeField]
        MenuUI m_menu_ui = null;
        [SerializeField]
        UILabel m_right_title_label = null;
        [SerializeField]
        UILabel m_menu_label = null;
        [SerializeField]
        UITextButton m_edit_button = null;
        [SerializeField]
        UITextButton m_publish_setting_button = null;
        
        [SerializeField]
        BarListManager m_bar_list = null;
        [SerializeField]
        BarPageControl m_page_control = null;

        /// <summary>
        /// The current focus controller object; UpdateFocus destroys and recreates it rather than
        /// reusing it.
        /// </summary>
        UIFocusableComponent m_focus = null;
        public static PermissionMenuWindow Create()
        {
            return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "PermissionMenuWindow").GetComponent<PermissionMenuWindow>();
        }
        protected override void Awake()
        {
            base.Awake();
            // ボタンにコンポーネントつける
            m_edit_button.gameObject.AddComponent<ActionCommandComponent>();
            m_publish_setting_button.gameObject.AddComponent<ActionCommandComponent>();

            m_right_title_label.text = StringTable.GetStringTable(StringTable.TableData.MyRoom_PermissionHeadTitle);
            m_menu_label.text = StringTable.GetStringTable(StringTable.TableData.MyRoom_MyRoomMenu);

            m_edit_button.label_text = StringTable.GetStringTable(StringTable.TableData.MyRoom_Edit);
            m_publish_setting_button.label_text = StringTable.GetStringTable(StringTable.TableData.MyRoom_PublishSetting);

            m_edit_button.SetPanelControl(this);
            m_publish_setting_button.SetPanelControl(this);

            // バーを更新されたらフォーカス再セット
            m_bar_list.list_chagne_event = () =>
            {
                UpdateFocus();
            };
        }
        /// <summary>
        /// 右上の上部メニューの「Housing」ボタンにコマンドをセット
        /// </summary>
        /// <param name="dst">コマンド</param>
        public void SetHousingButtonCommand(Action dst)
        {
            m_menu_ui.SetHousingButtonCommand(dst);
        }
        /// <summary>
        /// 右上の上部メニューの「ルームチェンジ」ボタンにコマンドをセット
        /// </summary>
        /// <param name="dst">コマンド</param>
        public void SetRoomChangeButtonCommand(Action dst)
        {
            m_menu_ui.SetRoomChangeButtonCommand(dst);
        }
        /// <summary>
        /// 右上の上部メニューの「3Dモデルルーム」ボタンにコマンドをセット
        /// </summary>
        /// <param name="dst">コマンド</param>
        public void SetModelRoomButtonCommand(Action dst)
        {
            m_menu_ui.SetModelRoomButtonCommand(dst);
        }

        /// <summary>
        /// 右上の上部メニューの「×」ボタンにコマンドをセット
        /// </summary>
        /// <param name="dst">コマンド</param>
        public void SetCloseButtonCommand(Action dst)
        {
            m_menu_ui.SetCloseButtonCommand(dst);
        }

        /// <summary>
        /// バー設定
        /// </summary>
        /// <param name="meta_datas">キャラ権限</param>
        public void SetPermissionCharacters(PermissionBar.BarMetaData[] meta_datas)
        {
            m_bar_list.meta_datas = meta_datas;
        }

        /// <summary>
        /// 編集ボタン.
        /// </summary>
        /// <param name="dst">数を入力するウィンドウを出すなどの条件を設定. 確定ボタンが押された時のイベントをセットしてくれ.</param>
        public void SetEditButtonCommand(Action dst)
        {
            // The assignment replaces any earlier action. The window's GameObject is destroyed
            // after dst returns; Unity defers Destroy to the end of the frame, so dst can still
            // read the window.
            m_edit_button.gameObject.GetComponent<ActionCommandComponent>().action = () =>
            {
                dst();

                Destroy(this.gameObject);
            };
        }



        /// <summary>
        /// "公開設定"ボタン.
        /// </summary>
        /// <param name="dst">確定ボタンが押されたときのイベント例えば、数を入力する入力欄のウィンドウを開くなど </param>
        public void SetPublishSettingButtonCommand(Action dst)
        {
            // Same pattern as the edit button: run the caller's action, then close this window.
            m_publish_setting_button.gameObject.GetComponent<ActionCommandComponent>().action = () =>
            {
                dst();
                Destroy(this.gameObject);
            };
        }

        /// <summary>
        /// Start runs after Awake and before the first frame, so bars set by the caller right after
        /// Create are already in the first focus set.
        /// </summary>
        void Start()
        {
            UpdateFocus();
        }

        /// <summary>
        /// フォーカス更新
        /// </summary>
        private void UpdateFocus()
        {
            if (m_focus != null)
            {
                // Remove the old controller first so two focus controllers never stay attached at
                // once.
                Destroy(m_focus.gameObject);
            }
            // HORIZON is the operation mode passed in; the controller is created on this panel's
            // GameObject.
            m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.HORIZON, this.gameObject);
        }

        protected virtual GameObject[] GetFocusObjects()
        {
            // The order here is the focus order. It runs: top-menu buttons, bars, page controls,
            // the edit and publish buttons, and finally the housing button.
            var base_buttons = new List<GameObject> {
                m_menu_ui.permission_button.gameObject,
                m_menu_ui.room_change_button.gameObject,
                m_menu_ui.model_room_button.gameObject,
                m_menu_ui.shop_button.gameObject,
                m_menu_ui.close_button.gameObject,
            };

            base_buttons.AddRange(m_bar_list.GetFocusObjects());
            base_buttons.AddRange(m_page_control.GetFocusObjList().ToArray());
            base_buttons.AddRange(new GameObject[]
            {
                m_edit_button.gameObject,
                m_publish_setting_button.gameObject,
                m_menu_ui.housing_button.gameObject
            });

            return base_buttons.ToArray();
        }


        public override void OnChildClick(GameObject component)
        {
            // Objects without a ButtonCommandComponent are ignored, so clicking them does nothing.
            var command = component.GetComponent<ButtonCommandComponent>();
            if (command != null)
            {
                command.Execute();
            }
        }

        /// <summary>
        /// バックキー
        /// </summary>
        public override void OnBackKey()
        {
            // Back acts exactly like clicking close, so it runs whatever command the close button
            // carries, or nothing if it has none.
            OnChildClick(m_menu_ui.close_button.gameObject);
        }
    }
}
