/*
 * Shows a selectable list of element bars with a title, left and right buttons and a back button,
 * and forwards clicks to callbacks supplied from outside. Create instantiates the prefab. Awake
 * then attaches an ActionCommandComponent to the back button and fills in the texts, so the
 * Set...Command methods depend on Awake having run. Bar data goes in through SetElements. Focus
 * over the bars and the three buttons is rebuilt in Start and again each time the list invokes its
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections.Generic;

namespace MobBook
{
    public class ElementSelectWindow : UiPanelControl
    {
        [SerializeField] private UILabel m_title_label;
        [SerializeField] private BarListManager m_element_list;
        [SerializeField] private GameObject m_left_button, m_right_button;
        [SerializeField] private UITextButton m_back_button;

        private UIFocusableComponent m_focus;

        public static ElementSelectWindow Create()
        {
            return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "prefab/application/mob_book/mob_book_element_list_ui")
                            .GetComponent<ElementSelectWindow>();
        }

        protected override void Awake()
        {
            base.Awake();

            m_back_button.gameObject.AddComponent<ActionCommandComponent>();

            // UpdateFocus is handed to the list as its list_chagne_event callback, so the list
            // decides when focus gets rebuilt.
            m_element_list.list_chagne_event = UpdateFocus;
            m_title_label.text = StringTable.GetStringTable(StringTable.TableData.MOB_BOOK_16);
            m_back_button.label_text = StringTable.GetStringTable(StringTable.TableData.UI_COMMON_01);
        }

        public void SetElementBarCommand(System.Action<ElementBar.BarMetaData> command)
        {
            // Wraps the caller's command. Each clicked bar's MetaData is cast to
            // ElementBar.BarMetaData, so a bar holding any other metadata type throws
            // InvalidCastException on click.
            m_element_list.SetBarClickAction( bar => command( (ElementBar.BarMetaData)bar.MetaData));
        }

        public void SetBackButtonCommand(System.Action command)
        {
            m_back_button.gameObject.GetComponent<ActionCommandComponent>().action = command;
        }

        public void SetElements(ElementBar.BarMetaData[] meta_datas)
        {
            m_element_list.meta_datas = meta_datas;
        }
        
        #region Event

        void Start() 
        {
            UpdateFocus();
        }

        public override void OnChildClick(GameObject component) 
        {
            var command = component.GetComponent<ButtonCommandComponent>();
            // Children without a ButtonCommandComponent are ignored, so clicking them does
            // nothing.
            if (command != null) command.Execute();
        }

        public override void OnBackKey()
        {
            // The back key takes the same path as clicking the back button, so it runs whatever
            // SetBackButtonCommand installed.
            OnChildClick(m_back_button.gameObject);
        }
        
        private void UpdateFocus()
        {
            // The previous focus object is destroyed first, so the window keeps a single focus
            // component instead of stacking one per rebuild.
            if(m_focus != null) Destroy(m_focus.gameObject);
            m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.USE_PADKEY_OR_MOUSE, gameObject);
        }

        protected virtual GameObject[] GetFocusObjects()
        {
            var objs = new List<GameObject>(m_element_list.GetFocusObjects());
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
