/*
 * Shows a window where the user picks one furniture category from a bar list, then confirms or
 * cancels. Create builds the window from its prefab, and the caller then passes in the categories
 * and the OK and cancel actions. Clicking a bar stores that bar's category id and enables OK. Both
 * buttons run the caller's action and then destroy the window. Focus targets are rebuilt whenever
 * the bar list changes.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using System.Collections.Generic;
using MyRoom;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace MyRoom
{
    public class FurnitureCategorySelectWindow : UiPanelControl
    {
        [SerializeField]
        UILabel m_title_label;
        [SerializeField]
        UITextButton m_ok_button;
        [SerializeField]
        UITextButton m_cancel_button;
        [SerializeField]
        BarListManager m_bar_list;
        UIFocusableComponent m_focus;
        /// <summary>
        /// Holds the category_id of the last clicked bar. It keeps its default of 0 until
        /// ClickFurnitureCategoryBar runs.
        /// </summary>
        int m_select_category;
        public static FurnitureCategorySelectWindow Create()
        {
            return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Prefabs/MyRoom/FurnitureCategorySelectWindow").GetComponent<FurnitureCategorySelectWindow>();
        }
        protected string title_label_text
        {
            set { m_title_label.text = value; }
        }
        protected UITextButton ok_button
        {
            get { return m_ok_button; }
        }
        protected UITextButton cancle_button
        {
            get { return m_cancel_button; }
        }
        public int select_category
        {
            get { return m_select_category; }
        }
        protected override void Awake()
        {
            base.Awake();
            // SetOKButtonCommand and SetCancelButtonCommand look up these components later to
            // assign their actions.
            m_ok_button.gameObject.AddComponent<ActionCommandComponent>();
            m_cancel_button.gameObject.AddComponent<ActionCommandComponent>();
            m_bar_list.SetBarClickAction(ClickFurnitureCategoryBar);
            m_bar_list.list_chagne_event = UpdateFocus;
            m_title_label.text = StringTable.GetStringTable(StringTable.TableData._5114_);
            m_ok_button.label_text = StringTable.GetStringTable(StringTable.TableData._5085_);
            m_cancel_button.label_text = StringTable.GetStringTable(StringTable.TableData._2_);
            // OK starts disabled, so it cannot confirm before a category is chosen.
            m_ok_button.is_enabled = false;
        }
        public void SetFurnitureCategories(FurnitureCategoryBar.BarMetaData[] meta_datas)
        {
            m_bar_list.meta_datas = meta_datas;
            m_bar_list.FirstBarClick();
            // Focus is rebuilt after the new data is set, so the new bars are among the focus
            // targets.
            UpdateFocus();
        }
        public void SetOKButtonCommand(System.Action dst)
        {
            m_ok_button.GetComponent<ActionCommandComponent>().action = () =>
            {
                // The caller's action runs before the window is destroyed, so it can still read
                // select_category. If the action throws, Destroy is skipped.
                dst();
                GameObject.Destroy(this.gameObject);
            };
        }
        public void SetCancelButtonCommand(System.Action dst)
        {
            m_cancel_button.GetComponent<ActionCommandComponent>().action = () =>
            {
                dst();
                GameObject.Destroy(this.gameObject);
            };
        }
        void Start()
        {
            UpdateFocus();
        }
        void UpdateFocus()
        {
            // The old focus object is destroyed first, so the window keeps only one focus handler.
            if (m_focus != null) GameObject.Destroy(m_focus.gameObject);
            m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.Basic, this.gameObject);
        }
        protected virtual GameObject[] GetFocusObjects()
        {
            // Barと決定ボタンとキャンセルボタン
            List<GameObject> res = new List<GameObject>(m_bar_list.GetFocusObjects());
            // Focus order is every bar first, then OK, then cancel. Subclasses can override this
            // list.
            res.AddRange(new[] { m_ok_button.gameObject, m_cancel_button.gameObject });
            return res.ToArray();
        }
        public override void OnChildClick(GameObject component)
        {
            var command = component.GetComponent<ButtonCommandComponent>();
            // Clicked children that have no ButtonCommandComponent are ignored.
            if (command != null)
            {
                command.Execute();
            }
        }
        public override void OnBackKey()
        {
            // The back key acts as a click on cancel and runs the same command.
            OnChildClick(m_cancel_button.gameObject);
        }
        protected virtual void ClickFurnitureCategoryBar(BarBase bar)
        {
            // The cast throws if a bar carries metadata of a different type. Clicking another bar
            // replaces the selection, and OK stays enabled.
            var meta_data = (FurnitureCategoryBar.BarMetaData)bar.MetaData;
            m_select_category = meta_data.category_id;
            m_ok_button.is_enabled = true;
        }
    }
}
