/*
 * Wraps a warehouse dialog with two action buttons, a close button and an optional help-book
 * button. Create builds the prefab under the UI root and returns its component. Callers then set
 * the write-only label properties and subscribe to the events. Child clicks are routed by
 * GameObject name to the matching event, and the back key is treated as a close.
 */
using System;
using UnityEngine;

namespace Warehouse.UI
{
    /// <summary>
    /// ウェアハウスの汎用ウィンドウ
    /// </summary>
    public class WarehouseSelectWindow : UiPanelControl
    {
        [SerializeField] private UILabel m_titleLabel;
        [SerializeField] private UILabel m_closeButtonLabel;
        [SerializeField] private UILabel m_oneButtonLabel;
        [SerializeField] private UILabel m_twoButtonLabel;
        [SerializeField] private GameObject m_helpBookButton;
        /// <summary>
        /// Objects the cursor can move between. They are handed to the focus component in Start,
        /// which runs after Awake.
        /// </summary>
        [SerializeField] private GameObject[] focusObjects;

        private UIFocusableComponent focusComponent;

        /// <summary>
        /// Each event starts with an empty handler, so the click dispatch can invoke it even when
        /// no caller has subscribed.
        /// </summary>
        public event Action OnOneButtonClick = () => { };
        public event Action OnTwoButtonClick = () => { };
        public event Action OnCloseButtonClick = () => { };
        public event Action OnHelpBookButtonClick = () => { };

        public string TitleLabel { set { m_titleLabel.text = value; } }
        public string CloseButtonLabel { set { m_closeButtonLabel.text = value; } }
        public string OneButtonLabel { set { m_oneButtonLabel.text = value; } }
        public string TwoButtonLabel { set { m_twoButtonLabel.text = value; } }
        public bool HelpBookButton_Active { set { m_helpBookButton.SetActive(value); } }

        public static WarehouseSelectWindow Create()
        {
            var container = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.WAREHOUSE_SELELCT_CONTAINER_PATH, true);
            var ins = container.GetComponent<WarehouseSelectWindow>();
            return ins;
        }

        protected override void Awake()
        {
            base.Awake();
            // The help-book button starts hidden, and a caller must set HelpBookButton_Active to
            // true to show it.
            HelpBookButton_Active = false;
        }

        private void Start()
        {
            focusComponent = UIFocusableComponent.CreateAndSetFocus(focusObjects, UIFocusableComponent.OperationMode.CURSOR_POSITION, gameObject);
        }

        public override void OnChildClick(GameObject component)
        {
            // Dispatch compares the clicked object's name, so renaming a button in the prefab
            // silently stops its event. Names that match none of the four cases are ignored.
            var buttonName = component.name;
            if (buttonName != null)
            {
                if (buttonName == GameConstants.WAREHOUSE_OKBUTTON_NAME)
                {
                    OnOneButtonClick();
                }
                else if (buttonName == GameConstants.WAREHOUSE_CONFIRMBUTTON_NAME)
                {
                    OnTwoButtonClick();
                }
                else if (buttonName == GameConstants.WAREHOUSE_CLOSEBUTTON_NAME)
                {
                    OnCloseButtonClick();
                }
                else if (buttonName == "HelpBookButton")
                {
                    OnHelpBookButtonClick();
                }
            }
        }

        public override void OnBackKey()
        {
            // The back key behaves exactly like pressing the close button.
            OnCloseButtonClick();
        }
    }
}
