/*
 * Drives a command-sending panel that holds several command lists, each supplied by an acquisition
 * object. The range button cycles through them. Each switch copies that list's name, chat type,
 * dialog text and commands into the button label, the shared command manager and the bar list.
 * Clicking a bar stores its index in the manager and enables the send button. The send button
 * hides the window behind a yes/no dialog and calls Remark on confirmation. The director fixes the
 * order of the builder calls that set up the window and its external button actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WvWMenu {
    /// <summary>
    /// A list bar showing one command's index and name; the window reads the data object back when
    /// the bar is clicked.
    /// </summary>
    public class SimpleCommandBar : HighlightBarBase {
        
        [SerializeField] private UILabel m_index_label;
        [SerializeField] private UILabel m_name_label;

        private BarMetaData m_meta_data;

        public class BarMetaData {
            public int index;
            public string name;

            public BarMetaData() { }

            public BarMetaData(int index,string name) {
                this.index = index;
                this.name = name;
            }
        }

        public override object MetaData {
            get { return m_meta_data; }
            set {
                // The value must be a BarMetaData: another type throws InvalidCastException, and
                // null throws when the labels read its fields.
                m_meta_data = (BarMetaData)value;

                //ラベルを設定
                m_index_label.text = m_meta_data.index.ToString();
                m_name_label.text = m_meta_data.name;
            }
        }
    }

    public class SimpleCommandWindowDirector {
        /// <summary>
        /// The builder steps run in a fixed order starting with CreateWindow, and GetWindow is
        /// called only after every setup step.
        /// </summary>
        public SimpleCommandWindow Create(ISimpleCommandWindowBuilder builder) {
            //本体部の作成
            builder.CreateWindow();
            //コマンド一覧のセットアップ
            builder.SetCommands();
            //強制数の変更ボタン配置
            builder.SetForceStatusButtonCommand();
            //占領数の変更ボタン配置
            builder.SetOccupationButtonCommand();
            //閉じるボタン設定
            builder.SetCloseButtonCommand();

            return builder.GetWindow();
        }
    }

    public class SimpleCommandWindow : UiPanelControl {
        [SerializeField]private UILabel m_title_label;
        [SerializeField]private UITextButton m_force_status_button;
        [SerializeField]private UITextButton m_occupation_button;
        [SerializeField]private UITextButton m_simple_command_button;
        [SerializeField]private UITextButton m_range_button;
        [SerializeField]private BarListManager m_command_list;
        [SerializeField]private BarPageControl m_page_control; 
        [SerializeField]private UITextButton m_remark_button;
        [SerializeField]private UITextButton m_close_button;

        private UIFocusableComponent m_focus;
        /// <summary>
        /// Command lists the range button cycles through; m_select_command_list indexes into this
        /// array, with -1 meaning none has been chosen yet.
        /// </summary>
        private ISimpleCommandListAcquisition[] m_command_list_acquisitions;
        private ISimpleCommandManager m_command_manager;
        private int m_select_command_list;
        /// <summary>
        /// Name of the last clicked command and the current list's dialog text, both passed as the
        /// two messages of the confirmation dialog.
        /// </summary>
        private string m_select_command_name;
        private string m_dialog_message;

        #region Unity lifecycle

        public static SimpleCommandWindow Create() {
            return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH,
                                          "prefab/ui/clan/wvw_menu/wvw_menu_my_command_window").GetComponent<SimpleCommandWindow>();
        }

		protected override void Awake() {
            base.Awake();

            //コマンドボタンを作成
            m_force_status_button.gameObject.AddComponent<ActionCommandComponent>();
            m_occupation_button.gameObject.AddComponent<ActionCommandComponent>();
            var range_button_command = m_range_button.gameObject.AddComponent<ActionCommandComponent>();
            range_button_command.action = ClickRangeButton;
            // Bar clicks record the selected command, and any change in the list rebuilds focus so
            // new bars become focusable.
            m_command_list.SetBarClickAction(ClickCommandBar);
            m_command_list.list_chagne_event = UpdateFocus;
            //posコマンド追加ボタン作成
            var remark_button_command = m_remark_button.gameObject.AddComponent<ActionCommandComponent>();
            remark_button_command.action = ClickRemarkButton;
            //閉じるボタン作成
            m_close_button.gameObject.AddComponent<ActionCommandComponent>();

            //メッセージの設定
            m_title_label.text = StringTable.GetStringTable(StringTable.TableData.Wvw_messages_title);
            m_force_status_button.label_text = StringTable.GetStringTable(StringTable.TableData.Wvw_force_status);
            m_occupation_button.label_text = StringTable.GetStringTable(StringTable.TableData.Wvw_occupation);
            m_simple_command_button.label_text = StringTable.GetStringTable(StringTable.TableData.Wvw_simple_command);
            m_range_button.label_text = StringTable.GetStringTable(StringTable.TableData.Wvw_command_range_all);
            m_remark_button.label_text = StringTable.GetStringTable(StringTable.TableData.Wvw_send_pos);
            m_close_button.label_text = StringTable.GetStringTable(StringTable.TableData.Cmp_close);

            //送信ボタン無効
            m_remark_button.is_enabled = false;
        }

        #endregion

        public void SetCommands(ISimpleCommandListAcquisition[] command_list_acquisitions, ISimpleCommandManager command_manager) {
            m_command_list_acquisitions = command_list_acquisitions;

            m_command_manager = command_manager;
            // Resetting to -1 and then calling ClickRangeButton makes the first switch land on
            // list 0, so setup always shows the first list when any exist.
            m_select_command_list = -1;
            ClickRangeButton();
        }

        public void SetForceStatusButtonCommand(System.Action command)
        {
            m_force_status_button.GetComponent<ActionCommandComponent>().action = command;
        }
        public void SetOccupationButtonCommand(System.Action command)
        {
            m_occupation_button.GetComponent<ActionCommandComponent>().action = command;
        }

        public void SetCloseButtonCommand(System.Action command)
        {
            m_close_button.GetComponent<ActionCommandComponent>().action = command;
        }

        #region HogeUIの描画初期化

        private void Start()
        {
            UpdateFocus();
        }

        #endregion

        #region HogeUIのクリック操作

        public override void OnChildClick(GameObject component)
        {
            var command = component.GetComponent<ButtonCommandComponent>();
            if (command != null) {
                command.Execute();
            }
        }
        #endregion

        #region HogeUIのキー操作

        public override void OnBackKey()
        {
            OnChildClick(m_close_button.gameObject);
        }
        #endregion

        #region HogeUIのフォーカス管理

        private void UpdateFocus()
        {
            if (m_focus != null) {
                Destroy(m_focus.gameObject);
            }
            m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.LeftAndRightInput, gameObject);
        }

        protected virtual UnityEngine.GameObject[] GetFocusObjects()
        {
            // The array's order is the order handed to the focus component: the top buttons, then
            // the current command bars, then the page controls, then send and close.
            var focusObjs = new List<GameObject>(new[]
                                            {
                                                m_force_status_button.gameObject,
                                                m_occupation_button.gameObject,
                                                m_range_button.gameObject
                                            });
            // Bars come from the current list, which is why UpdateFocus reruns after each list
            // switch or change.
            focusObjs.AddRange(m_command_list.GetFocusObjects());
            focusObjs.AddRange(new List<GameObject>(m_page_control.GetFocusObjList()).ToArray());
            focusObjs.AddRange(new[]
                                            {
                                                m_remark_button.gameObject,
                                                m_close_button.gameObject
                                            });

            return focusObjs.ToArray();
        }
        #endregion


        public void Delete()
        {
            Destroy(gameObject);
        }


        #region ボタンの処理

        private void ClickRangeButton() {
            //使用できるリスト数
            var available_command_list_num = this.m_command_list_acquisitions.Length;
            // With no command lists nothing changes, including the button label.
            if (available_command_list_num >= 1) {
                //リストを切り替え
                this.m_select_command_list = ((this.m_select_command_list + 1) % available_command_list_num);

                var command_manager = this.m_command_manager;
                var command_list_acquisition = this.m_command_list_acquisitions[this.m_select_command_list];

                m_range_button.label_text = command_list_acquisition.name;

                // The manager is shared across lists, so each switch overwrites its chat type with
                // the new list's.
                command_manager.chat_type = command_list_acquisition.chat_type;
                m_dialog_message = command_list_acquisition.dialog_message;

                m_command_list.meta_datas = command_list_acquisition.commands;
                m_command_list.FirstBarClick();

                m_command_list.ScrollReset();

                UpdateFocus();
            }
        }

        private void ClickCommandBar(BarBase bar) {
            var data = (SimpleCommandBar.BarMetaData)bar.MetaData;
            // Only the command index goes to the manager; the name is kept here for the
            // confirmation dialog.
            m_command_manager.command_index = data.index;
            m_select_command_name = data.name;
            m_remark_button.is_enabled = true;
        }

        private void ClickRemarkButton() {
            // The window is hidden while the dialog is open, and the callback reactivates it on
            // either answer unless it has been destroyed in the meantime.
            YesNoWindowWithMultiMessage.Create(result => {
                if (result) {
                    ClickCommandDialogYesButton();
                }
                // Unity's implicit bool is false for a destroyed object, which keeps SetActive off
                // a deleted window.
                if (this.gameObject) {
                    this.gameObject.SetActive(true);
                }
            }, "prefab/ui/dialog/dlg_yes_no_01_multi", GameObject.Find(GameConstants.UI_ROOT_PATH), StringTable.GetStringTable(StringTable.TableData.Wvw_send_command_3), new string[] { m_select_command_name, m_dialog_message }, StringTable.GetStringTable(StringTable.TableData.Wvw_send_pos), StringTable.GetStringTable(StringTable.TableData.Cmp_cancel));

            gameObject.SetActive(false);
        }

        private void ClickCommandDialogYesButton()
        {
            // Remark runs only after confirmation, with whatever command index and chat type the
            // window last wrote into the manager.
            m_command_manager.Remark();

            gameObject.SetActive(true);
        }
        #endregion
    }
}
