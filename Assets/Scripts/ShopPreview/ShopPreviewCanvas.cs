/*
 * Holds inspector-assigned references to the shop preview UI and forwards the clicks of its four
 * buttons to callbacks that other code assigns. Awake subscribes private handlers to the close,
 * shut-down, model-change and reset buttons. Each handler reads its UnityAction property at click
 * time and invokes it only if set. This means callbacks may be assigned or replaced at any time,
 * even after Awake, and an unset one makes the click do nothing. The text, scrollbar, item bar
 * parent and prototype bar are exposed as plain accessors.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ShopPreview
{
    public class ShopPreviewCanvas : MonoBehaviour
    {
        [SerializeField]
        private GameObject   uiBaseObj;
        [SerializeField]
        private Text         titleText;
        [SerializeField]
        private Text         playerNameText;
        [SerializeField]
        private Scrollbar    itemScrollBar;
        [SerializeField]
        private GameObject   itemBarParent;
        [SerializeField]
        private ShopPreviewItemBar protoItemBar;
        [SerializeField]
        private Button       closeButton;
        [SerializeField]
        private Button       shutDownButton;
        [SerializeField]
        private Button       resetButton;
        [SerializeField]
        private Button       modelChangeButton;

        public GameObject UIBaseObj => uiBaseObj;

        public Text TitleText
        {
            get { return titleText; }
            set { titleText = value; }
        }

        public Text PlayerNameText
        {
            get { return playerNameText; }
            set { playerNameText = value; }
        }

        public Scrollbar ItemScrollBar
        {
            get { return itemScrollBar; }
            set { itemScrollBar = value; }
        }

        public GameObject ItemBarParent => itemBarParent;

        public ShopPreviewItemBar ProtoItemBar => protoItemBar;

        /// <summary>
        /// Only the button's GameObject is exposed here, while its click still goes through
        /// ModelChangeButtonFunc.
        /// </summary>
        public GameObject CharaChangeButtonObj => modelChangeButton.gameObject;

        private void Awake()
        {
            // All four button fields must be assigned in the inspector, because a null one makes
            // Awake throw before the remaining listeners are added.
            closeButton.onClick.AddListener(OnCloseButton);
            shutDownButton.onClick.AddListener(OnShutDownButton);
            modelChangeButton.onClick.AddListener(OnModelChangeButton);
            resetButton.onClick.AddListener(OnResetButton);
        }

        public UnityEngine.Events.UnityAction CloseButtonFunc { get; set; }
        private void OnCloseButton()
        {
            // With no callback assigned, the click is ignored rather than throwing.
            CloseButtonFunc?.Invoke();
        }

        public UnityEngine.Events.UnityAction ShutDownButtonFunc { get; set; }
        private void OnShutDownButton()
        {
            ShutDownButtonFunc?.Invoke();
        }

        public UnityEngine.Events.UnityAction ResetButtonFunc { get; set; }
        private void OnResetButton()
        {
            ResetButtonFunc?.Invoke();
        }

        public UnityEngine.Events.UnityAction ModelChangeButtonFunc { get; set; }
        private void OnModelChangeButton()
        {
            ModelChangeButtonFunc?.Invoke();
        }
    }
}
