/*
 * Creates the mob book's windows through director and builder pairs, each builder receiving this
 * factory. The three select windows are built once, cached and shown again on later calls. The
 * menu and mob list windows are built fresh each time. The finished action deletes whichever
 * select windows exist and then calls the caller's callback.
 */
using System;

namespace MobBook {
    public class UIFactory {
        Operations m_operations;
        Action m_finished;
        FieldSelectWindow m_field_select_window = null;
        RaceSelectWindow m_race_select_window = null;
        ElementSelectWindow m_element_select_window = null;

        /// <summary>
        /// The callback passed in must not be null; it runs only after the cached windows are
        /// deleted.
        /// </summary>
        public UIFactory(Action finished) {
            m_finished = () => {
                if (m_field_select_window != null) {
                    m_field_select_window.Delete();
                }
                if (m_race_select_window != null) {
                    m_race_select_window.Delete();
                }
                if (m_element_select_window != null) {
                    m_element_select_window.Delete();
                }
                finished();
            };
        }

        /// <summary>
        /// UIClient sets this before CreateMenuWindow is called.
        /// </summary>
        public Operations operations {
            get => m_operations;
            set => m_operations = value;
        }

        public Action finished {
            get => m_finished;
        }

        /// <summary>
        /// Builds a new menu window on every call; nothing here keeps a reference to it.
        /// </summary>
        public MenuWindow CreateMenuWindow() {
            MenuWindowDirector director = new MenuWindowDirector();
            MenuWindow window = director.Create(new MenuWindowBuilder(this));
            return window;
        }

        public FieldSelectWindow CreateFieldSelectWindow() {
            // Builds only on the first call; later calls reuse the hidden instance and just show
            // it again.
            if (m_field_select_window == null) {
                FieldSelectWindowDirector director = new FieldSelectWindowDirector();
                m_field_select_window = director.Create(new FieldSelectWindowBuilder(this));

            }
            m_field_select_window.Show();
            return m_field_select_window;
        }

        public RaceSelectWindow CreateRaceSelectWindow() {
            // Uses the same build-once, show-again pattern as the field window.
            if (m_race_select_window == null) {
                RaceSelectWindowDirector director = new RaceSelectWindowDirector();
                m_race_select_window = director.Create(new RaceSelectWindowBuilder(this));

            }
            m_race_select_window.Show();
            return m_race_select_window;
        }

        public ElementSelectWindow CreateElementSelectWindow() {
            if (m_element_select_window == null) {
                ElementSelectWindowDirector director = new ElementSelectWindowDirector();
                m_element_select_window = director.Create(new ElementSelectWindowBuilder(this));

            }
            m_element_select_window.Show();
            return m_element_select_window;
        }

        /// <summary>
        /// These windows are not cached, so the finished action does not delete them.
        /// </summary>
        public MobListWindow CreateFieldFilterMobListWindow(int field_id) {
            MobListWindowDirector director = new MobListWindowDirector();
            return director.Create(new FieldFilterMobListWindowBuilder(this, field_id));
        }

        public MobListWindow CreateRaceFilterMobListWindow(byte race_id) {
            MobListWindowDirector director = new MobListWindowDirector();
            return director.Create(new RaceFilterMobListWindowBuilder(this, race_id));
        }

        public MobListWindow CreateElementFilterMobListWindow(ElementType element_type) {
            MobListWindowDirector director = new MobListWindowDirector();
            return director.Create(new ElementFilterMobListWindowBuilder(this, element_type));
        }
    }
}
