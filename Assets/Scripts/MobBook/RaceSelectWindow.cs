/*
 * Drives the race selection window. It shows the race bar list and forwards bar clicks and the
 * back button to commands supplied by its creator. It rebuilds focus navigation whenever the list
 * changes. Awake attaches the back button's command holder, so SetBackButtonCommand works only
 * after the window exists. Hide and Show keep the instance for reuse, while Delete destroys it.
 */
using UnityEngine;

namespace MobBook {
    public class RaceSelectWindow : UiPanelControl {
        [SerializeField] private UILabel m_title_label;
        [SerializeField] private BarListManager m_race_list;
        [SerializeField] private GameObject m_left_button;
        [SerializeField] private GameObject m_right_button;
        [SerializeField] private UITextButton m_back_button;
        UIFocusableComponent m_focus;

        public static RaceSelectWindow Create() {
            return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "RaceSelectWindow").GetComponent<RaceSelectWindow>();
        }

        protected override void Awake() {
            base.Awake();
            // SetBackButtonCommand looks this component up later, so it must be added before any
            // command is set.
            m_back_button.gameObject.AddComponent<ActionCommandComponent>();
            // Rebuilds focus each time the bar list changes, so new bars become reachable.
            m_race_list.list_chagne_event = UpdateFocus;
            m_title_label.text = StringTable.GetStringTable(StringTable.TableData.BOOK_RACE_SELECT);
            m_back_button.label_text = StringTable.GetStringTable(StringTable.TableData.BOOK_BACK);
        }

        public void SetRaceBarCommand(System.Action<RaceBar.BarMetaData> command) {

            m_race_list.SetBarClickAction((bar) => {
                // The cast throws if a bar carries metadata other than RaceBar.BarMetaData.
                command((RaceBar.BarMetaData)bar.MetaData);
            });
        }

        public void SetBackButtonCommand(System.Action command) {
            m_back_button.gameObject.GetComponent<ActionCommandComponent>().action = command;
        }


        public void SetRaces(RaceBar.BarMetaData[] meta_datas) {
            m_race_list.meta_datas = meta_datas;
        }

        void Start() {
            UpdateFocus();
        }

        public override void OnChildClick(GameObject component) {
            ButtonCommandComponent command_component = component.GetComponent<ButtonCommandComponent>();
            if (command_component != null) {
                command_component.Execute();
            }
        }

        /// <summary>
        /// The back key acts exactly like clicking the back button.
        /// </summary>
        public override void OnBackKey() {
            OnChildClick(m_back_button.gameObject);
        }

        void UpdateFocus() {
            // Destroys the old focus object first, so only one exists at a time.
            if (m_focus != null) {
                Destroy(m_focus.gameObject);
            }
            m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.Vertical, gameObject);
        }

        protected virtual GameObject[] GetFocusObjects() {
            System.Collections.Generic.List<GameObject> focus_game_objects = new System.Collections.Generic.List<GameObject>(m_race_list.GetFocusObjects());
            // Race bars come first, then the left, back and right buttons; this sets the vertical
            // focus order.
            focus_game_objects.AddRange(new GameObject[] { m_left_button, m_back_button.gameObject, m_right_button });
            return focus_game_objects.ToArray();
        }

        public void Delete() {
            Destroy(gameObject);
        }

        public void Hide() {
            gameObject.SetActive(false);
        }

        public void Show() {
            gameObject.SetActive(true);
        }
    }
}
