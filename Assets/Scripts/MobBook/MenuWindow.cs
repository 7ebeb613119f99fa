/*
 * Drives the mob book's top menu. MenuWindowDirector has an IMenuWindowBuilder create the window,
 * install commands for the field, race, element and close buttons, and return it. Awake attaches
 * an ActionCommandComponent to each of those buttons, so the Set...ButtonCommand methods only
 * store actions on those components. A help-book button stays visible only when the content-invite
 * entry for the mob book window exists, is enabled and resolves to help-book data. Clicking that
 * button hides the menu until the help content calls back.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace MobBook
{
    public class MenuWindowDirector
    {
        public MenuWindow Create(IMenuWindowBuilder builder)
        {
            builder.CreateWindow();
            builder.SetFieldButtonCommand();
            builder.SetRaceButtonCommand();
            builder.SetElementButtonCommand();
            builder.SetCloseButtonCommand();

            return builder.GetWindow();
        }
    }

    public class MenuWindow : UiPanelControl
    {
        [SerializeField] private UILabel m_title_label;
        [SerializeField] private UITextButton m_field_button;
        [SerializeField] private UITextButton m_race_button;
        [SerializeField] private UITextButton m_element_button;
        [SerializeField] private UITextButton m_close_button;
        [SerializeField] private GameObject m_helpBookButton;

        /// <summary>
        /// Stays null unless Awake resolves an enabled content-invite entry to help-book data. Its
        /// value decides whether the help button stays visible.
        /// </summary>
        private HelpBookElement helpBookElement;

        private UIFocusableComponent m_focus;

        public static MenuWindow Create()
        {
            return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "prefab/application/mob_book/mob_book_ui", true)
                            .GetComponent<MenuWindow>();
        }

        protected override void Awake()
        {
            base.Awake();

            m_field_button.gameObject.AddComponent<ActionCommandComponent>();
            m_race_button.gameObject.AddComponent<ActionCommandComponent>();
            m_element_button.gameObject.AddComponent<ActionCommandComponent>();
            m_close_button.gameObject.AddComponent<ActionCommandComponent>();

            m_title_label.text = StringTable.GetStringTable(StringTable.TableData.MOB_BOOK_06);
            m_field_button.label_text = StringTable.GetStringTable(StringTable.TableData.MOB_BOOK_11);
            m_race_button.label_text = StringTable.GetStringTable(StringTable.TableData.MOB_BOOK_12);
            m_element_button.label_text = StringTable.GetStringTable(StringTable.TableData.MOB_BOOK_13);
            m_close_button.label_text = StringTable.GetStringTable(StringTable.TableData.UI_COMMON_00);
            // The help button's command is fixed here rather than set through a public setter, so
            // callers cannot replace it.
            m_helpBookButton.AddComponent<ActionCommandComponent>().action = OnClickHelpBook;

            var contentInvite = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.MOB_BOOK);
            // Find returns a nullable value. A missing entry and a disabled one both skip the
            // lookup and leave helpBookElement null.
            if (contentInvite.HasValue && contentInvite.Value.isEnable)
            {
                helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(contentInvite.Value.help_book_id);
            }
            if (helpBookElement == null)
            {
                m_helpBookButton.SetActive(false);
            }
        }

        void Start() 
        {
            UpdateFocus();
        }

        public void SetFieldButtonCommand(System.Action command)
        {
            m_field_button.GetComponent<ActionCommandComponent>().action = command;
        }

        public void SetRaceButtonCommand(System.Action command)
        {
            m_race_button.GetComponent<ActionCommandComponent>().action = command;
        }

        public void SetElementButtonCommand(System.Action command){
            m_element_button.GetComponent<ActionCommandComponent>().action = command;
        }

        public void SetCloseButtonCommand(System.Action command)
        {
            m_close_button.GetComponent<ActionCommandComponent>().action = command;
        }

        public override void OnChildClick(GameObject component) 
        {
            var command = component.GetComponent<ButtonCommandComponent>();
            if (command != null) command.Execute();
        }

        public override void OnBackKey()
        {
            // The back key behaves as a click on the close button, running the command from
            // SetCloseButtonCommand.
            OnChildClick(m_close_button.gameObject);
        }
        
        private void OnClickHelpBook()
        {
            // No help content opens when the lookup in Awake found nothing, even if this handler
            // is reached.
            if (helpBookElement == null) return;

            gameObject.SetActive(false);
            // The result passed to the callback is ignored. Whatever it is, the menu is
            // reactivated once HelpContentExec calls back.
            HelpContentExec.Create((res) =>  gameObject.SetActive(true), helpBookElement);
        }

        private void UpdateFocus()
        {
            if(m_focus != null) Destroy(m_focus.gameObject);
            m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.USE_PADKEY_OR_MOUSE, gameObject);
        }

        protected virtual GameObject[] GetFocusObjects()
            => new GameObject[]{ m_field_button.gameObject, m_race_button.gameObject, m_element_button.gameObject, m_close_button.gameObject };

        public void Delete()
        {
            Destroy(gameObject);
        }
    }
}
