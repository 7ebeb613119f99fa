/*
 * Builds the field-selection list. FieldSelectWindowDirector drives an IFieldSelectWindowBuilder
 * through a fixed sequence, and FieldSelectWindow is the panel that sequence configures. The
 * window takes field bar metadata through SetFields and passes the clicked bar's
 * FieldBar.BarMetaData to the supplied command. The back button and the back key share one
 * command.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections.Generic;

namespace MobBook
{
    public class FieldSelectWindowDirector
    {
        /// <summary>
        /// CreateWindow runs before the command setters and SetFields, and GetWindow runs last. The
        /// builder must therefore hold the window between calls, and each later step can rely on
        /// the window the first step made.
        /// </summary>
        public FieldSelectWindow Create(IFieldSelectWindowBuilder builder)
        {
            builder.CreateWindow();
            builder.SetFieldBarCommand();
            builder.SetBackButtonCommand();
            builder.SetFields();

            return builder.GetWindow();
        }
    }

    public class FieldSelectWindow : UiPanelControl
    {
        [SerializeField] private UILabel m_title_label;
        [SerializeField] private BarListManager m_field_list;
        [SerializeField] private GameObject m_left_button, m_right_button;
        [SerializeField] private UITextButton m_back_button;

        private UIFocusableComponent m_focus;

        public static FieldSelectWindow Create()
        {
            return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "prefab/application/mob_book/mob_book_field_list_ui")
                            .GetComponent<FieldSelectWindow>();
        }

        protected override void Awake()
        {
            base.Awake();

            m_back_button.gameObject.AddComponent<ActionCommandComponent>();

            m_field_list.list_chagne_event = UpdateFocus;
            m_title_label.text = StringTable.GetStringTable(StringTable.TableData.MOB_BOOK_14);
            m_back_button.label_text = StringTable.GetStringTable(StringTable.TableData.UI_COMMON_01);
        }

        public void SetFieldBarCommand(System.Action<FieldBar.BarMetaData> command)
        {
            // Each click casts the bar's MetaData to FieldBar.BarMetaData before invoking the
            // command. The cast throws for bars holding any other metadata type.
            m_field_list.SetBarClickAction( bar => command( (FieldBar.BarMetaData)bar.MetaData));
        }

        public void SetBackButtonCommand(System.Action command)
        {
            // Relies on the ActionCommandComponent that Awake added. Calling this again replaces
            // the earlier command.
            m_back_button.gameObject.GetComponent<ActionCommandComponent>().action = command;
        }

        public void SetFields(FieldBar.BarMetaData[] meta_datas)
        {
            m_field_list.meta_datas = meta_datas;
        }

        #region Event

        void Start() 
        {
            UpdateFocus();
        }

        public override void OnChildClick(GameObject component) 
        {
            var command = component.GetComponent<ButtonCommandComponent>();
            if (command != null) command.Execute();
        }

        public override void OnBackKey()
        {
            OnChildClick(m_back_button.gameObject);
        }
        
        private void UpdateFocus()
        {
            if(m_focus != null) Destroy(m_focus.gameObject);
            m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.USE_PADKEY_OR_MOUSE, gameObject);
        }

        protected virtual GameObject[] GetFocusObjects()
        {
            // Focus order is the list's own focus objects, followed by the left, back and right
            // buttons. Subclasses can override this set.
            var objs = new List<GameObject>(m_field_list.GetFocusObjects());
            objs.AddRange(new GameObject[]{ m_left_button, m_back_button.gameObject, m_right_button });
            return objs.ToArray();
        }
        #endregion
        #region IFramework

        public void Delete()
        {
            Destroy(gameObject);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }
        #endregion
    }
}
