/*
 * Builds the restore-deleted-character window panel: the label setters and accessors let callers
 * fill in texts and drive the list, page control and avatar preview. User input comes back only
 * through two events. OK fires on a click on the child named YesButton. Cancel fires on NoButton
 * or the back key. The preview camera runs only while the panel is enabled.
 */
namespace RestorationDeletedCharacter.UI
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class RestorationDeletedCharacterWindow : UiPanelControl
    {
        [SerializeField]
        private UILabel titleLabel;
        [SerializeField]
        private UILabel okButtonLabel;
        [SerializeField]
        private UILabel cancelButtonLabel;
        [SerializeField]
        private UILabel listDescriptionLabel;
        [SerializeField]
        private ScrollBarPanel_lambda scrollBarPanel;
        [SerializeField]
        private BarPageControl barPageController;
        [SerializeField]
        private UILabel previewTitleLabel;
        [SerializeField]
        private AvatarPreview avatarPreviewer;
        [SerializeField]
        private UISprite previewBackSprite;
        private UIFocusableComponent focusComponent;

        /// <summary>
        /// Both events start with an empty handler, so invoking them never throws when no one has
        /// subscribed.
        /// </summary>
        public event Action OnOkButtonClick = () => {};

        public event Action OnCancelButtonClick = () => {};

        public string TitleLabel
        {
            set
            {
                this.titleLabel.text = value; 
            }
        }

        public string OkButtonLabel
        {
            set
            {
                this.okButtonLabel.text = value;
            }
        }

        public string CancelButtonLabel
        {
            set
            {
                this.cancelButtonLabel.text = value;
            }
        }

        public string ListDescriptionLabel
        {
            set
            {
                this.listDescriptionLabel.text = value;
            }
        }

        public ScrollBarPanel_lambda ScrollBarPanel
        {
            get
            {
                return this.scrollBarPanel;
            }
        }

        public BarPageControl BarPageController
        {
            get
            {
                return this.barPageController;
            }
        }

        public string PreviewTitleLabel
        {
            set
            {
                this.previewTitleLabel.text = value;
            }
        }

        public AvatarPreview AvatarPreviewer
        {
            get
            {
                return this.avatarPreviewer;
            }
        }

        /// <summary>
        /// Instantiates the window prefab under the UI root. If the prefab lacks this component,
        /// GetComponent returns null.
        /// </summary>
        public static RestorationDeletedCharacterWindow Create()
        {
            UnityEngine.GameObject v_object = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "prefab/common/RestorationDeletedCharacter/RestorationDeletedCharacterWindow", true);
            return v_object.GetComponent<RestorationDeletedCharacterWindow>();
        }

        protected override void Awake()
        {
            base.Awake();
        }

        private void Start()
        {
            // Runs once after Awake. It hands the backdrop sprite's local position and scale to
            // the previewer's camera setup.
            this.avatarPreviewer.SetPreviewCameraSetting(this.previewBackSprite.transform.localPosition, this.previewBackSprite.transform.localScale);
        }

        public void SetFocusComponent()
        {
            // BarList is copied when this runs, so call it after the scroll panel has built its
            // bars; bars added later are not focusable.
            List<GameObject> focusObjs = new List<GameObject>(this.scrollBarPanel.BarList);
            focusObjs.Add(this.barPageController.LeftArrowObject);
            focusObjs.Add(this.barPageController.PageInputObject);
            focusObjs.Add(this.barPageController.RightArrowObject);
            // The focusable OK and cancel objects are the parents of their labels, so each label
            // must stay a direct child of its button.
            focusObjs.Add(this.okButtonLabel.transform.parent.gameObject);
            focusObjs.Add(this.cancelButtonLabel.transform.parent.gameObject);
            // The list order here is bars, left arrow, page input, right arrow, OK, then cancel.
            this.focusComponent = UIFocusableComponent.Create(focusObjs, UIFocusableComponent.OperationMode.AllCursorKey, base.gameObject, true, null, false);
        }

        public override void OnChildClick(GameObject component)
        {
            string v_name = component.name;
            if (v_name != null)
            {
                // Only the names YesButton and NoButton raise events; clicks on any other child do
                // nothing.
                if (!(v_name == "YesButton"))
                {
                    if (v_name == "NoButton")
                    {
                        this.OnCancelButtonClick();
                    }
                }
                else
                {
                    this.OnOkButtonClick();
                }
            }
        }

        public override void OnBackKey()
        {
            // The back key is handled exactly like a click on NoButton.
            this.OnCancelButtonClick();
        }

        private void OnEnable()
        {
            // The camera is switched with the panel's enabled state, so it stays off while the
            // window is hidden.
            this.avatarPreviewer.CameraActive = true;
        }

        private void OnDisable()
        {
            this.avatarPreviewer.CameraActive = false;
        }
    }
}
