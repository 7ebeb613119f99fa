/*
 * A panel for the publish tab of the room edit menu that fills its tab captions, messages and
 * publish button from the string table and wires each button to this panel. Awake adds
 * UiComponentControl to the button objects and ChangeWindowComponent to the deploy, reset/clear
 * and publish buttons. SetWindowFactory must run after Awake, because it reads those
 * ChangeWindowComponents to give them the factory. Start adds the close behaviour and builds
 * keyboard focus. OnChildClick and OnBackKey then run a ButtonCommandComponent found on the
 * clicked object or the close button.
 */
using UnityEngine;


namespace GuildRoomEdit
{
    /// <summary>
    /// 公開メニューウインドウ.
    /// </summary>
    public class PublishMenuWindow : UiPanelControl
    {
        public static readonly string kResourcePath = "GuildRoomEdit/PublishMenuWindow";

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
        private UILabel m_main_message_label;
        [SerializeField]
        private UILabel m_sub_message_label;
        [SerializeField]
        private UILabel m_publish_button_label;


        /// <summary>
        /// Focus component built by UpdateFocusObjects; it is kept so a rebuild can destroy the
        /// previous one first.
        /// </summary>
        UIFocusableComponent m_focus;


        #endregion

        //*************************************************************
        #region プロパティ
        protected string main_message_label_text{
            // Write-only; lets derived classes replace the main message that Awake sets.
            set{m_main_message_label.text = value;}
        }
        #endregion
        //*************************************************************
        #region プロテクト関数

        /// <summary>
        /// 初回生成before時処理.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // The left-hand tab captions use the same table entries as ResetClearMenuWindow, with
            // the publish tab as the fourth.
            m_left_title_label.text = StringTable.GetStringTable(StringTable.TableData.COMMON_WINDOW_TITLE_L1);
            m_deploy_menu_button_label.text = StringTable.GetStringTable(StringTable.TableData.COMMON_WINDOW_TITLE_L2);
            m_reset_clear_menu_button_label.text = StringTable.GetStringTable(StringTable.TableData.COMMON_WINDOW_TITLE_L3);
            m_publish_menu_button_label.text = StringTable.GetStringTable(StringTable.TableData.COMMON_WINDOW_TITLE_L4);
            m_close_button_label.text = StringTable.GetStringTable(StringTable.TableData.MENU_CLOSE);

            // Each label's parent is treated as the button object, so every component is attached
            // there rather than to the label itself.
            m_publish_menu_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            m_close_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            m_publish_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

            // Windows values are cast to int for Set. The publish tab gets no
            // ChangeWindowComponent, while the publish button inside the panel targets
            // Windows.Publish.
            m_deploy_menu_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, (int)Windows.DeployMenu);
            m_reset_clear_menu_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, (int)Windows.ResetClearMenu);
            m_publish_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, (int)Windows.Publish);
            // The deploy and reset/clear buttons get UiComponentControl after their
            // ChangeWindowComponent, so both components sit on the same object.
            m_deploy_menu_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            m_reset_clear_menu_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

            // The right-hand title and the publish button reuse the publish tab caption.
            m_right_title_label.text = StringTable.GetStringTable(StringTable.TableData.COMMON_WINDOW_TITLE_L4);
            m_main_message_label.text = StringTable.GetStringTable(StringTable.TableData.EDIT_GUILDHOUSE_PUBLISH_MAIN_MES);
            m_sub_message_label.text = StringTable.GetStringTable(StringTable.TableData.EDIT_GUILDHOUSE_PUBLISH_SUB_MES);
            m_publish_button_label.text = StringTable.GetStringTable(StringTable.TableData.COMMON_WINDOW_TITLE_L4);
        }

        /// <summary>
        /// 初回生成後処理.
        /// </summary>
        public void SetWindowFactory(IWindowFactory factory)
        {
            // GetComponent finds the ChangeWindowComponent added in Awake, so calling this before
            // Awake would fail with a null reference.
            m_deploy_menu_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
            m_reset_clear_menu_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
            m_publish_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
        }

        /// <summary>
        /// 初回初期化.
        /// </summary>
        protected virtual void Start()
        {
            // destroy_object is the panel's parent, so closing removes the whole object that
            // contains this panel.
            m_close_button_label.transform.parent.gameObject.AddComponent<CloseWindowComponent>().destroy_object = transform.parent.gameObject;
            UpdateFocusObjects();
        }

        /// <summary>
        /// 子の左クリックイベント.
        /// </summary>
        override public void OnChildClick(GameObject component)
        {
            // Clicks on objects without a ButtonCommandComponent are ignored.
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
            // Unlike OnChildClick, this has no null check, so it expects a ButtonCommandComponent
            // on the close button's parent object.
            m_close_button_label.transform.parent.gameObject.GetComponent<ButtonCommandComponent>().Execute();
        }

        #endregion
        //*************************************************************
        #region プライベート関数
        
        void UpdateFocusObjects()
        {
            // The array order is what the focus component receives for LEFT_AND_RIGHT navigation:
            // publish tab, close, publish button, deploy tab, reset/clear tab.
            var focusGameObjects = new []{
                m_publish_menu_button_label.transform.parent.gameObject,
                m_close_button_label.transform.parent.gameObject,
                m_publish_button_label.transform.parent.gameObject,
                m_deploy_menu_button_label.transform.parent.gameObject,
                m_reset_clear_menu_button_label.transform.parent.gameObject,
            };
            // Destroying any existing focus component first keeps only one on the panel if this
            // runs again. DestroyImmediate removes it at once rather than at the end of the frame.
            if (m_focus != null)
            {
                DestroyImmediate(m_focus);
            }
            m_focus = UIFocusableComponent.CreateAndSetFocus(focusGameObjects, UIFocusableComponent.OperationMode.LEFT_AND_RIGHT, gameObject);
        }

        #endregion
    }
}
