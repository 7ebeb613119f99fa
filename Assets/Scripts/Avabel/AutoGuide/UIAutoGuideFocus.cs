/*
 * Keeps a focus icon over a target object's collider, moving it each frame. Create builds the
 * panel from a prefab and calls Init, which resets the timer, tweens and dock position, so callers
 * set DockPosition, Duration or DestroyWhenHidden after Create returns. Update places the panel at
 * a docked point on the collider bounds while the target is active in the hierarchy, and hides the
 * icon otherwise. The panel destroys itself when Duration runs out, when a target that was shown
 * becomes hidden with DestroyWhenHidden set, or in LateUpdate once the collider reference is null.
 */
namespace Avabel.AutoGuide
{
    using UnityEngine;

    public class UIAutoGuideFocus : UiPanelControl
    {
        [SerializeField]
        private UISprite focusIcon;

        /// <summary>
        /// Read from the target in Init; if the target has no Collider it stays null and LateUpdate
        /// destroys the panel.
        /// </summary>
        private Collider focusTargetCollider;
        public bool DestroyWhenHidden;
        /// <summary>
        /// Set once the target has been seen active, so DestroyWhenHidden never destroys a panel
        /// whose target was never shown.
        /// </summary>
        private bool shownOnce;
        /// <summary>
        /// Seconds counted only on frames where the target is active and Duration is positive.
        /// </summary>
        private float currentTime;

        public enum DockType
        {
            TopLeft,
            Top,
            TopRight,
            Left,
            Center,
            Right,
            BottomLeft,
            Bottom,
            BottomRight,
        }

        /// <summary>
        /// Lifetime in seconds; zero or any negative value turns the timeout off.
        /// </summary>
        public float Duration = -1;
        public DockType DockPosition = DockType.Center;

        public GameObject FocusTarget
        {
            get { return this.focusTargetCollider.gameObject; }
        }

        public static UIAutoGuideFocus Create(Transform focusTarget)
        {
            UIAutoGuideFocus instance = CommonApiBase.CreateUi("Assets/Ui/Guide/UIAutoFocus.prefab", "Down").GetComponent<UIAutoGuideFocus>();
            instance.Init(focusTarget);

            return instance;
        }

        void Init(Transform focusTarget)
        {
            this.DestroyWhenHidden = false;
            this.currentTime = 0;
            this.transform.localRotation = Quaternion.identity;
            // Puts the panel 3 units below the target's local z.
            this.transform.SetLocalPosZ(focusTarget.localPosition.z - 3f);
            this.focusTargetCollider = focusTarget.GetComponent<Collider>();

            UITweener[] tweens = this.focusIcon.GetComponents<UITweener>();
            UITweener tween;
            for (int i = 0; i < tweens.Length; i++)
            {
                tween = tweens[i];
                tween.Reset(false);
            }

            // Init always ends by setting Center, so a dock set before Init runs is lost.
            this.DockPosition = DockType.Center;
        }

        private void Update()
        {
            if (this.focusTargetCollider != null && this.focusTargetCollider.gameObject.activeInHierarchy)
            {
                if (Duration > 0)
                {
                    // The timer pauses while the target is inactive, so Duration counts visible
                    // time only.
                    this.currentTime += Time.deltaTime;
                    if (this.currentTime >= Duration)
                    {
                        GameObject.Destroy(this.gameObject);
                        return;
                    }
                }

                this.shownOnce = true;

                // Each axis uses the bounds center or a point 10% or 90% of the size past min. For
                // example, min (0,0,5) and size (10,4,0) with TopLeft give (1, 0.4, 4.99). The z
                // sits 0.01 below min z.
                Bounds focusTargetBounds = this.focusTargetCollider.bounds;
                Vector3 pos;
                if (this.DockPosition == DockType.TopLeft)
                {
                    pos = new Vector3(focusTargetBounds.min.x + (focusTargetBounds.size.x * 0.1f), focusTargetBounds.min.y + (focusTargetBounds.size.y * 0.1f), focusTargetBounds.min.z - 0.01f);
                }
                else if (this.DockPosition == DockType.Top)
                {
                    pos = new Vector3(focusTargetBounds.center.x, focusTargetBounds.min.y + (focusTargetBounds.size.y * 0.1f), focusTargetBounds.min.z - 0.01f);
                }
                else if (this.DockPosition == DockType.TopRight)
                {
                    pos = new Vector3(focusTargetBounds.min.x + (focusTargetBounds.size.x * 0.9f), focusTargetBounds.min.y + (focusTargetBounds.size.y * 0.1f), focusTargetBounds.min.z - 0.01f);
                }
                else if (this.DockPosition == DockType.Left)
                {
                    pos = new Vector3(focusTargetBounds.min.x + (focusTargetBounds.size.x * 0.1f), focusTargetBounds.center.y, focusTargetBounds.min.z - 0.01f);
                }
                else if (this.DockPosition == DockType.Center)
                {
                    pos = new Vector3(focusTargetBounds.center.x, focusTargetBounds.center.y, focusTargetBounds.min.z - 0.01f);
                }
                else if (this.DockPosition == DockType.Right)
                {
                    pos = new Vector3(focusTargetBounds.min.x + (focusTargetBounds.size.x * 0.9f), focusTargetBounds.center.y, focusTargetBounds.min.z - 0.01f);
                }
                else if (this.DockPosition == DockType.BottomLeft)
                {
                    pos = new Vector3(focusTargetBounds.min.x + (focusTargetBounds.size.x * 0.1f), focusTargetBounds.min.y + (focusTargetBounds.size.y * 0.9f), focusTargetBounds.min.z - 0.01f);
                }
                else if (this.DockPosition == DockType.Bottom)
                {
                    pos = new Vector3(focusTargetBounds.center.x, focusTargetBounds.min.y + (focusTargetBounds.size.y * 0.9f), focusTargetBounds.min.z - 0.01f);
                }
                else if (this.DockPosition == DockType.BottomRight)
                {
                    pos = new Vector3(focusTargetBounds.min.x + (focusTargetBounds.size.x * 0.9f), focusTargetBounds.min.y + (focusTargetBounds.size.y * 0.9f), focusTargetBounds.min.z - 0.01f);
                }
                else
                {
                    pos = new Vector3(focusTargetBounds.center.x, focusTargetBounds.center.y, focusTargetBounds.min.z - 0.01f);
                }

                this.transform.position = pos;


                this.focusIcon.gameObject.SetActive(true);
            }
            else
            {
                // The panel stays alive while hidden unless DestroyWhenHidden is set and the icon
                // was shown before.
                this.focusIcon.gameObject.SetActive(false);
                if (this.DestroyWhenHidden && this.shownOnce)
                {
                    GameObject.Destroy(this.gameObject);
                    return;
                }
            }
        }

        protected override void LateUpdate()
        {
            base.LateUpdate();
            // Unity's null check also reports a destroyed collider as null, so destroying the
            // target also removes this panel.
            if (this.focusTargetCollider == null)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
