/*
 * A panel where the player types a message for their own guild, with the guild name, a send button
 * and a back button. Awake adds an ActionCommandComponent to each button and sets the label texts.
 * The two action setters fetch those components, so they work only after Awake has run. Every
 * read, write or submit of the text runs the word filter and then ReplaceInvalidChars. Start
 * builds the focus order.
 */
using System;
using UnityEngine;

namespace GuildPushNotifications
{
    public class GuildWindow : UiPanelControl
    {
        [SerializeField]
        private UILabel m_title_label;
        [SerializeField]
        private UILabel m_guild_name_label;
        [SerializeField]
        private UIInput m_text_input;
        [SerializeField]
        private UILabel m_send_button_label;
        [SerializeField]
        private UILabel m_back_button_label;

        /// <summary>
        /// Focus controller made by UpdateFocus, kept so a later call can destroy the old one
        /// before making a new one.
        /// </summary>
        private UIFocusableComponent m_focus;

        public static GuildWindow Create()
        {
            return CommonApiBase
                .CreateUi(GameConstants.UI_ROOT_PATH, Module.g("c"), false)
                .GetComponent<GuildWindow>();
        }

        protected override void Awake()
        {
            base.Awake();
            // Each label's parent object is the button itself; the command components go there,
            // and the action setters below look them up on the same object.
            m_send_button_label.transform.parent.gameObject.AddComponent<ActionCommandComponent>();
            m_back_button_label.transform.parent.gameObject.AddComponent<ActionCommandComponent>();

            m_title_label.text = StringTable.GetStringTable(StringTable.TableData.SENDING_GUILD_PUSH_NOTIFICATIONS);
            m_send_button_label.text = StringTable.GetStringTable(StringTable.TableData.SENDING_GUILD_PUSH_NOTIFICATIONS);
            m_back_button_label.text = StringTable.GetStringTable(StringTable.TableData.BACK);
        }

        void Start()
        {
            UpdateFocus();
        }

        public void SetGuildName(string name)
        {
            m_guild_name_label.text = name;
        }

        public Action send_button_action
        {
            set
            {
                m_send_button_label.transform.parent.gameObject.GetComponent<ActionCommandComponent>().action = value;
            }
        }

        public Action back_button_action
        {
            set
            {
                m_back_button_label.transform.parent.gameObject.GetComponent<ActionCommandComponent>().action = value;
            }
        }

        public string input_text
        {
            get
            {
                // Reading filters again, so text typed without a submit still goes through the
                // word filter and ReplaceInvalidChars before anyone uses it.
                return MailMakeWindow.ReplaceInvalidChars(
                    GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(
                        m_text_input.text
                    )
                );
            }
            set
            {
                m_text_input.text = MailMakeWindow.ReplaceInvalidChars(
                    GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(
                        value
                    )
                );
            }
        }

        public override void OnChildClick(GameObject component)
        {
            ButtonCommandComponent c = component.GetComponent<ButtonCommandComponent>();
            if (c != null)
            {
                c.Execute();
            }
        }

        public override void OnChildSubmit(GameObject component)
        {
            // Only the text field is handled: on submit its text is replaced in place by the
            // filtered form.
            if (component == m_text_input.gameObject)
            {
                m_text_input.text = MailMakeWindow.ReplaceInvalidChars(
                    GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(
                        m_text_input.text
                    )
                );
            }
        }

        public override void OnBackKey()
        {
            // Sends the back key down the same click path as the back button, so it runs that
            // button's command if one is attached.
            OnChildClick(m_back_button_label.transform.parent.gameObject);
        }

        void UpdateFocus()
        {
            // Focus order is the text field, then the send button, then the back button.
            GameObject[] component_objects = new GameObject[] { m_text_input.gameObject, m_send_button_label.transform.parent.gameObject, m_back_button_label.transform.parent.gameObject };
            if (m_focus != null)
            {
                Destroy(m_focus.gameObject);
            }
            m_focus = UIFocusableComponent.CreateAndSetFocus(component_objects, UIFocusableComponent.OperationMode.FOCUS_HOLDING, this.gameObject);
        }
    }
}
