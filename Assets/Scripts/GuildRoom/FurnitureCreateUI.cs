/*
 * Sets up a furniture-creation panel: it fills its labels with localized text and the current
 * housing level, held furniture, GP, stone and wood values, and wires its furniture-list and close
 * buttons to window switching. Awake adds a ChangeWindowComponent to each button's parent object.
 * SetWindowFactory, SetFurnitureListWindow and SetBackWindow then configure those components, so
 * they only work after Awake. Start adds a UiComponentControl to the same two objects and writes
 * the fixed texts. Clicks and the back key run a ButtonCommandComponent on the clicked object or
 * on the close button's object.
 */
using UnityEngine;
using System;

namespace GuildRoom
{
    public class FurnitureCreateUI : UiPanelControl
    {
        [SerializeField]
        UILabel m_title_label = null;
        [SerializeField]
        UILabel m_housing_level_label = null;
        [SerializeField]
        UILabel m_held_furniture_label = null;
        [SerializeField]
        UILabel m_furniture_list_label = null;
        [SerializeField]
        UILabel m_gp_label = null;
        [SerializeField]
        UILabel m_gp_value_label = null;
        [SerializeField]
        UILabel m_stone_label = null;
        [SerializeField]
        UILabel m_wood_label = null;
        [SerializeField]
        UILabel m_close_button_label = null;

        private int m_housing_level = 0;
        private Int64 m_gp = 0;
        private int m_stone_amount = 0;
        private int m_stone_max = 0;
        private int m_wood_amount = 0;
        private int m_wood_max = 0;

        public Color gp_value_label_color { set { m_gp_value_label.color = value; } }
        public Color stone_label_color { set { m_stone_label.color = value; } }
        public Color wood_label_color { set { m_wood_label.color = value; } }

        public int housing_level { get { return m_housing_level; } }
        public Int64 gp { get { return m_gp; } }
        public int stone_amount { get { return m_stone_amount; } }
        public int wood_amount { get { return m_wood_amount; } }

        /// <summary>
        /// Each button is the parent object of its label, so the label references also locate the
        /// buttons.
        /// </summary>
        protected GameObject furniture_create_button { get { return m_furniture_list_label.transform.parent.gameObject; } }
        protected GameObject close_button { get { return m_close_button_label.transform.parent.gameObject; } }

        protected override void Awake()
        {
            base.Awake();

            // Both components point back at this panel's object, and later setters look them up
            // again with GetComponent, so this must run before any of them.
            m_furniture_list_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().window_object = gameObject;
            m_close_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().window_object = gameObject;
        }

        /// <summary>
        /// Because this uses new rather than override, a call made through a UiPanelControl
        /// reference reaches the base method instead of this one.
        /// </summary>
        public new void SetWindowFactory(IWindowFactory factory)
        {
            m_furniture_list_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
            m_close_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
        }

        public void SetFurnitureListWindow(int window_type)
        {
            m_furniture_list_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().next_window_type = window_type;
        }

        public void SetBackWindow(int window_type)
        {
            m_close_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().next_window_type = window_type;
        }

        void Start()
        {
            m_furniture_list_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            m_close_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

            m_title_label.text = StringTable.GetStringTable(StringTable.TableData.FURNITURE_CREATE_TITLE);
            m_furniture_list_label.text = StringTable.GetStringTable(StringTable.TableData.FURNITURE_CREATE_FURNITURE_LIST);
            m_close_button_label.text = StringTable.GetStringTable(StringTable.TableData.CLOSE);

            m_gp_label.text = StringTable.GetStringTable(StringTable.TableData.GP);
        }

        public void SetHousingLevel(int level)
        {
            m_housing_level = level;
            // The level is inserted into the localized format as argument {0}.
            m_housing_level_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.FURNITURE_CREATE_LEVEL_TITLE), level);
        }

        /// <summary>
        /// The values are only shown, not stored, so no getter returns them.
        /// </summary>
        public void SetHeldFurniture(int now, int max)
        {
            m_held_furniture_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.FURNITURE_CREATE_HELD_FURNITURE_VALUE), now, max);
        }

        public void SetGP(Int64 gp)
        {
            m_gp = gp;
            m_gp_value_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.GP_VALUE), m_gp);
        }

        /// <summary>
        /// The label is redrawn with the stored amount. If SetStoneMax(50) runs before any material
        /// amount is set, it shows 0 and 50. A later SetMaterialAmount(12, 3) keeps 50 and shows
        /// 12.
        /// </summary>
        public void SetStoneMax(int stone_max)
        {
            m_stone_max = stone_max;
            m_stone_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.FURNITURE_CREATE_STONE_VALUE), m_stone_amount, m_stone_max);
        }

        public void SetWoodMax(int wood_max)
        {
            m_wood_max = wood_max;
            m_wood_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.FURNITURE_CREATE_WOOD_VALUE), m_wood_amount, m_wood_max);
        }

        /// <summary>
        /// Both labels are redrawn with the max values stored earlier, so the setters can be called
        /// in any order.
        /// </summary>
        public void SetMaterialAmount(int stone_amount, int wood_amount)
        {
            m_stone_amount = stone_amount;
            m_wood_amount = wood_amount;
            m_stone_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.FURNITURE_CREATE_STONE_VALUE), m_stone_amount, m_stone_max);
            m_wood_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.FURNITURE_CREATE_WOOD_VALUE), m_wood_amount, m_wood_max);
        }

        public override void OnChildClick(GameObject component)
        {
            var button = component.GetComponent<ButtonCommandComponent>();
            // Objects without a ButtonCommandComponent are ignored.
            if (button != null) { button.Execute(); }
        }
        /// <summary>
        /// The back key acts like pressing the close button. This expects a ButtonCommandComponent
        /// on that object and throws if there is none.
        /// </summary>
        public override void OnBackKey() { m_close_button_label.transform.parent.gameObject.GetComponent<ButtonCommandComponent>().Execute(); }

        /// <summary>
        /// A new array is built on each call, with the furniture-list button first and the close
        /// button second.
        /// </summary>
        public GameObject[] GetFocusObjects()
        {
            GameObject[] objects =
            {
                m_furniture_list_label.transform.parent.gameObject,
                m_close_button_label.transform.parent.gameObject
            };

            return objects;
        }
    }
}
