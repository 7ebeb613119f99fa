/*
 * Shows a read-only list of log bars with a single close button. Create instantiates the prefab
 * under the UI root. Awake fills the labels from the string table and attaches an action component
 * to the close button. The caller then supplies bar data through SetLogs and the close behaviour
 * through SetCloseButtonCommand. Clicks and the back key both reach the close action through
 * OnChildClick.
 */
using System;
using UnityEngine;

namespace WvWMenu {
    public class RacentLogWindow : UiPanelControl {

        [SerializeField] private UILabel m_title_label;
        [SerializeField] private UILabel m_log_panel_title_label;
        [SerializeField] private UITextButton m_close_button;
        [SerializeField] private DynamicLayoutBarListManager m_log_list;

        private UIFocusableComponent m_focus;

        #region Unity lifecycle

        public static RacentLogWindow Create() {
            return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH,
                                          "prefab/ui/clan/wvw_menu/wvw_menu_recent_log_window").GetComponent<RacentLogWindow>();
        }

		protected override void Awake() {
            base.Awake();

            //メッセージの設定
            m_title_label.text = StringTable.GetStringTable(StringTable.TableData.Wvw_messages_title);
            m_log_panel_title_label.text = StringTable.GetStringTable(StringTable.TableData.Wvw_recent_law_title2);
            m_close_button.label_text = StringTable.GetStringTable(StringTable.TableData.Cmp_close);

            // SetCloseButtonCommand and OnChildClick look this component up later, so it must
            // exist before either of them is called.
            m_close_button.gameObject.AddComponent<ActionCommandComponent>();
        }

        #endregion

        public void SetLogs(RacentLogBar.BarMetaData[] meta_datas)
        {
            m_log_list.meta_datas = meta_datas;
        }

        public void SetCloseButtonCommand(System.Action command)
        {
            m_close_button.GetComponent<ActionCommandComponent>().action = command;
        }

        #region HogeUIの描画初期化

        private void Start()
        {
            // Focus is built only here, with the close button as its single target.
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
            // The back key takes the same path as clicking close, so it runs whatever action
            // SetCloseButtonCommand installed.
            OnChildClick(m_close_button.gameObject);
        }
        #endregion

        #region HogeUIのフォーカス管理

        private void UpdateFocus()
        {
            // The previous focus object is destroyed first so that only one focus component stays
            // attached to the window.
            if (m_focus != null) {
                Destroy(m_focus.gameObject);
            }
            m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.LeftAndRightInput, gameObject);
        }

        protected virtual UnityEngine.GameObject[] GetFocusObjects()
        {
            var focusObjs = new[]
            {
              m_close_button.gameObject
            };

            return focusObjs;
        }
        #endregion


        public void Delete()
        {
            Destroy(gameObject);
        }
    }
}
