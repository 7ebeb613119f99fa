/*
 * A panel for the reset/clear tab of the room edit menu that labels the shared tab buttons, plus
 * reset and clear buttons with their explanations, and routes clicks on them. Awake only attaches
 * ChangeWindowComponent to the deploy, publish, reset and clear buttons, so SetWindowFactory must
 * follow Awake to give those the factory. Unlike PublishMenuWindow, all label text and the
 * UiComponentControl links are set in Start, along with the close behaviour and the focus list.
 * OnChildClick and OnBackKey run a ButtonCommandComponent found on the clicked object or the close
 * button.
 */
using UnityEngine;


namespace GuildRoomEdit
{
    /// <summary>
    /// Buttons are reached through their labels: every component below is attached to, or looked up
    /// on, the label's parent object.
    /// </summary>
    public class ResetClearMenuWindow : UiPanelControl
    {
        public static readonly string kResourcePath = "GuildRoomEdit/ResetClearMenuWindow";

        //*************************************************************
        #region メンバ
        [SerializeField]
        private UILabel m_left_title_label;
        [SerializeField]
        private UILabel m_deploy_menu_button_label;
        [SerializeField]
        private UILabel m_reset_clear_menu_button_label;
        [SerializeField]
        private UILabel m_publish_menu_button_label;
        [SerializeField]
        private UILabel m_close_button_label;
        [SerializeField]
        private UILabel m_right_title_label;
        [SerializeField]
        private UILabel m_reset_button_label;
        [SerializeField]
        private UILabel m_reset_message_label;
        [SerializeField]
        private UILabel m_clear_button_label;
        [SerializeField]
        private UILabel m_clear_message_label;


        /// <summary>
        /// Holds the focus component from UpdateFocusObjects so it can be destroyed before another
        /// is created.
        /// </summary>
        UIFocusableComponent m_focus;
        #endregion

        //*************************************************************
        #region プロパティ
        #endregion
        //*************************************************************
        #region パブリック関数

        /// <summary>
        /// 初回生成後処理.
        /// </summary>
        public void SetWindowFactory(IWindowFactory factory)
        {
            // Relies on Awake having added these ChangeWindowComponents. The reset/clear tab and
            // the close button have none, so they get no factory.
            m_deploy_menu_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
            m_publish_menu_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;

            // The reset and clear buttons go through the factory like the tab buttons, with
            // Windows.Reset and Windows.Clear as their targets.
            m_reset_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
            m_clear_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
        }

        /// <summary>
        /// 初回生成before時処理.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // The current tab, reset/clear, gets no ChangeWindowComponent, just as
            // PublishMenuWindow leaves its own tab without one.
            m_deploy_menu_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, (int)Windows.DeployMenu);
            m_publish_menu_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, (int)Windows.PublishMenu);

            m_reset_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, (int)Windows.Reset);
            m_clear_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, (int)Windows.Clear);
        }

        /// <summary>
        /// 初回初期化.
        /// </summary>
        private void Start()
        {
            // Closing destroys this panel's parent object rather than only the panel.
            m_close_button_label.transform.parent.gameObject.AddComponent<CloseWindowComponent>().destroy_object = transform.parent.gameObject;

            // Label text is set in Start rather than Awake, so it is not yet in place while Awake
            // and SetWindowFactory run.
            m_left_title_label.text = StringTable.GetStringTable(StringTable.TableData.COMMON_WINDOW_TITLE_L1);
            m_deploy_menu_button_label.text = StringTable.GetStringTable(StringTable.TableData.COMMON_WINDOW_TITLE_L2);
            m_reset_clear_menu_button_label.text = StringTable.GetStringTable(StringTable.TableData.COMMON_WINDOW_TITLE_L3);
            m_publish_menu_button_label.text = StringTable.GetStringTable(StringTable.TableData.COMMON_WINDOW_TITLE_L4);
            m_close_button_label.text = StringTable.GetStringTable(StringTable.TableData.MENU_CLOSE);

            // Every button, including the current tab and close, gets a UiComponentControl whose
            // panelControll is this panel.
            m_deploy_menu_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            m_reset_clear_menu_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            m_publish_menu_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            m_close_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            m_reset_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            m_clear_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

            // The right-hand title repeats the reset/clear tab caption.
            m_right_title_label.text = StringTable.GetStringTable(StringTable.TableData.COMMON_WINDOW_TITLE_L3);
            m_reset_button_label.text = StringTable.GetStringTable(StringTable.TableData.EDIT_GUILDHOUSE_RESET);
            m_reset_message_label.text = StringTable.GetStringTable(StringTable.TableData.EDIT_GUILDHOUSE_RESET_MES);
            m_clear_button_label.text = StringTable.GetStringTable(StringTable.TableData.EDIT_GUILDHOUSE_CLEAR);
            m_clear_message_label.text = StringTable.GetStringTable(StringTable.TableData.EDIT_GUILDHOUSE_CLEAR_MES);

            // Focus is built only after every button has its components and text.
            UpdateFocusObjects();
        }

        /// <summary>
        /// 子の左クリックイベント.
        /// </summary>
        public override void OnChildClick(GameObject component)
        {
            // Objects without a ButtonCommandComponent are ignored.
            ButtonCommandComponent command = component.GetComponent<ButtonCommandComponent>();
            if(null != command)
            {
                command.Execute();
            }
        }

        /// <summary>
        /// バックキーをおしたときにButtonCommondComponentのExecuteを呼ぶ
        /// </summary>
        public override void OnBackKey()
        {
            // Has no null check, so it expects a ButtonCommandComponent on the close button's
            // parent, unlike the guarded lookup in OnChildClick.
            m_close_button_label.transform.parent.gameObject.GetComponent<ButtonCommandComponent>().Execute();
        }
        #endregion

        //*************************************************************
        #region プライベート関数
        
        void UpdateFocusObjects()
        {
            // Lists six focus targets, starting with the reset/clear tab; this order is what the
            // focus component receives for LEFT_AND_RIGHT navigation.
            var focusGameObjects = new []{
                m_reset_clear_menu_button_label.transform.parent.gameObject,
                m_publish_menu_button_label.transform.parent.gameObject,
                m_close_button_label.transform.parent.gameObject,
                m_reset_button_label.transform.parent.gameObject,
                m_clear_button_label.transform.parent.gameObject,
                m_deploy_menu_button_label.transform.parent.gameObject,
            };

            // Any previous focus component is destroyed immediately, so only the new one remains
            // on the panel.
            if (m_focus != null)
            {
                DestroyImmediate(m_focus);
            }
            m_focus = UIFocusableComponent.CreateAndSetFocus(focusGameObjects, UIFocusableComponent.OperationMode.LEFT_AND_RIGHT, gameObject);
        }
        #endregion
    }

}
