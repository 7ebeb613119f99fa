/*
 * Wraps FacilityDetailUI in a window with a rental button and a back button. Awake attaches a
 * ChangeWindowComponent to each button's parent and subscribes to the detail view's callback.
 * SetWindowFactory then hands the factory to those components, so it has to run after Awake. The
 * facility id and the chosen day count are written into the rental manager, which must be assigned
 * before SetFacilityInfo. The rental button is enabled only while the cost fits within the held
 * GP.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GuildRoom
{
    public class FacilityDetailWindow : UiPanelControl
    {
        public static readonly string kResourcePath =
            Module.gwn<string>(0x9DAC5C06u);

        [SerializeField]
        FacilityDetailUI m_facility_detail;
        [SerializeField]
        UILabel m_rental_button_label;
        [SerializeField]
        UILabel m_back_button_label;

        UIFocusableComponent m_focus;
        IRentalManager m_rental_manager;

        public IRentalManager rental_manager { set { m_rental_manager = value; } }


        protected override void Awake() {
            base.Awake();
            // The buttons are the parents of these labels; the rental button switches to window
            // number 4 and the back button to number 2.
            m_rental_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, 4);
            m_back_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, 2);

            m_facility_detail.call_back = CounterCallBack;
        }

        public void SetWindowFactory(IWindowFactory factory)
        {
            // GetComponent finds the components added in Awake; before Awake it returns null and
            // the assignment throws.
            m_rental_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
            m_back_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
        }

        void Start()
        {
            m_rental_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            m_back_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

            m_rental_button_label.text = StringTable.GetStringTable(StringTable.TableData.FACILITYRENEWAL);
            m_back_button_label.text = StringTable.GetStringTable(StringTable.TableData.BACK);

            UpdateFocusObjects();
        }

        public void SetFacilityInfo(Facility facility_info)
        {
            // Dereferences the rental manager, so the rental_manager setter must have been called
            // first.
            m_rental_manager.id = facility_info.id;
            m_facility_detail.SetFacilityInfo(facility_info);
        }

        public void SetGP(long gp)
        {
            m_facility_detail.SetGP(gp);
        }

        void CounterCallBack(int rental_day, int need_gp, long now_gp)
        {
            // The day count is recorded on every change, even when the button ends up disabled.
            m_rental_manager.day = rental_day;

            // An equal amount is enough; otherwise the button is dimmed to half alpha and
            // disabled.
            if (need_gp <= now_gp)
            {
                m_rental_button_label.alpha = 1.0f;
                m_rental_button_label.transform.parent.GetComponent<UIButton>().isEnabled = true;
            }
            else
            {
                m_rental_button_label.alpha = 0.5f;
                m_rental_button_label.transform.parent.GetComponent<UIButton>().isEnabled = false;
            }
        }

        void UpdateFocusObjects()
        {
            List<GameObject> objects = new List<GameObject>(m_facility_detail.GetFocusObjects());

            // Any earlier focus component is destroyed so repeated calls replace it rather than
            // stack.
            if(null != m_focus)
            {
                DestroyImmediate(m_focus.gameObject);    
            }

            objects.Add(m_rental_button_label.transform.parent.gameObject);
            objects.Add(m_back_button_label.transform.parent.gameObject);

            // Horizontal focus order is the counter controls, then rental, then back.
            m_focus = UIFocusableComponent.CreateAndSetFocus(objects.ToArray(), UIFocusableComponent.OperationMode.Horizontal, this.gameObject);
        }

        public override void OnChildClick(GameObject component)
        {
            // Clicks on children without a ButtonCommandComponent are ignored.
            ButtonCommandComponent command = component.GetComponent<ButtonCommandComponent>();
            if (null != command)
            {
                command.Execute();
            }
        }

        public override void OnBackKey()
        {
            // The back key runs the same command as pressing the back button and relies on a
            // ButtonCommandComponent on that button's parent.
            m_back_button_label.transform.parent.GetComponent<ButtonCommandComponent>().Execute();
        }
    }
}
