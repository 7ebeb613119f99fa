/*
 * Shows the creation panel next to a scrolling list of production bars and refreshes that list
 * every few seconds. Its setters only forward to the FurnitureCreateUI. Update counts down a timer
 * and asks the situation manager for an update. When the callback comes back, the window rebuilds
 * one bar per situation, and each bar carries a FurnitureCreateBarCommand. After each build the
 * focus object is recreated, so keyboard or pad focus covers the panel buttons and the current
 * bars. The manager, factory, authority and select manager are read from fields when the callback
 * runs, so their latest values are the ones used.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GuildRoom
{
    public class FurnitureCreateWindow : UiPanelControl
    {
        [SerializeField]
        FurnitureCreateUI m_furniture_create = null;
        [SerializeField]
        float m_update_interval = 5.0f;
        [SerializeField]
        UILabel m_right_title_label = null;
        [SerializeField]
        ScrollBarPanel_lambda m_scroll_panel = null;

        /// <summary>
        /// Starts at 0, so the first Update after a manager is set starts a refresh at once. After
        /// that, a refresh follows every m_update_interval seconds, 5 by default.
        /// </summary>
        private float m_rest_time = 0.0f;
        private IProductionSituationManager m_situation_manager = null;
        private ISelectProductionSituationManager m_select_frame_manager = null;
        private IWindowFactory m_factory = null;
        private UIFocusableComponent m_focus = null;
        private bool m_authority = false;

        public static readonly string kResourcePath = "Common/FurnitureCreate";

        public IProductionSituationManager situation_manager { set { m_situation_manager = value; } }
        public ISelectProductionSituationManager select_frame_manager { set { m_select_frame_manager = value; } }
        public bool authority { set { m_authority = value; } }

        protected override void Awake()
        {
            base.Awake();
        }

        public new void SetWindowFactory(IWindowFactory factory)
        {
            m_factory = factory;
            m_furniture_create.SetWindowFactory(factory);
        }

        void Start()
        {
            // These calls rely on the panel's Awake having already added the
            // ChangeWindowComponents they configure.
            m_furniture_create.SetFurnitureListWindow(20);
            m_furniture_create.SetBackWindow(17);
            m_right_title_label.text = StringTable.GetStringTable(StringTable.TableData.FURNITURE_CREATE_RIGHT_TITLE_);
            m_scroll_panel.BarClickFunc = new Action<GameObject>(
                (bar) =>
                {
                    var button = bar.GetComponent<ButtonCommandComponent>();
                    if (button != null) { button.Execute(); }
                });
            // Builds focus before any bars exist, so at first only the two panel buttons can take
            // focus.
            UpdateFocusObjects();
        }

        void Update()
        {
            // 一定時間経過で作成情報更新
            if (m_situation_manager != null)
            {
                m_rest_time -= Time.deltaTime;
                if (m_rest_time <= 0.0f)
                {
                    // The window may be destroyed before the async callback runs. Unity's
                    // overloaded == reports the destroyed object as null, and the callback then
                    // skips the rebuild.
                    var game_object = gameObject;
                    m_situation_manager.UpdateProductionSituation(() =>
                    {
                        if (game_object == null) { return; }
                        SetProductionSituation(m_situation_manager.situations, m_factory, m_authority, m_select_frame_manager);
                    });
                    // The timer resets when the request is sent, not when it completes, so a slow
                    // reply does not lengthen the interval.
                    m_rest_time = m_update_interval;
                }
            }
        }

        public void SetHousingLevel(int level)
        {
            m_furniture_create.SetHousingLevel(level);
        }

        public void SetHeldFurniture(int now, int max)
        {
            m_furniture_create.SetHeldFurniture(now, max);
        }

        public void SetGP(Int64 gp)
        {
            m_furniture_create.SetGP(gp);
        }

        public void SetStoneMax(int stone_max)
        {
            m_furniture_create.SetStoneMax(stone_max);
        }

        public void SetWoodMax(int wood_max)
        {
            m_furniture_create.SetWoodMax(wood_max);
        }

        public void SetMaterialAmount(int stone_amount, int wood_amount)
        {
            m_furniture_create.SetMaterialAmount(stone_amount, wood_amount);
        }

        public void SetProductionSituation(ProductionSituation[] situations, IWindowFactory factory, bool authority, ISelectProductionSituationManager select_situation_manager)
        {
            // Removes the old bars first so repeated refreshes do not stack bars.
            m_scroll_panel.AllBarDestroy();
            m_scroll_panel.CreateAndSetBar<FurnitureCreateBar>(
                (bar, index) =>
                {
                    // index runs from 0 to situations.Length - 1. An empty array creates no bars,
                    // and a null array throws when its Length is read.
                    var data = new FurnitureCreateBar.BarMetaData() { situation = situations[index] };
                    bar.MetaData = data;
                    // Each command gets this window's object plus the values passed to this call,
                    // not the fields.
                    bar.gameObject.AddComponent<FurnitureCreateBarCommand>().Set(gameObject, factory, authority, select_situation_manager);
                },
                (list) => { },
                situations.Length,
                FurnitureCreateHourglassBar.kResourcePath
            );
            UpdateFocusObjects();
        }

        public override void OnChildClick(GameObject component)
        {
            var button = component.GetComponent<ButtonCommandComponent>();
            if (button != null) { button.Execute(); }
        }

        private void UpdateFocusObjects()
        {
            var bar_focus_objects = new List<GameObject>(m_furniture_create.GetFocusObjects());
            // Focus order is the two panel buttons followed by the bars in BarList order.
            bar_focus_objects.AddRange(m_scroll_panel.BarList.ToArray());
            if (m_focus != null)
            {
                // The old focus object is destroyed at once rather than at frame end, so it is
                // gone before its replacement is created.
                DestroyImmediate(m_focus.gameObject);
            }
            m_focus = UIFocusableComponent.CreateAndSetFocus(bar_focus_objects.ToArray(), UIFocusableComponent.OperationMode.Normal, this.gameObject);
        }
    }
}
