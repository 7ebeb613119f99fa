/*
 * A panel that opens and closes by playing a single tweener, where the tweener's object being
 * active means the panel is open. OpenStart and CloseStart animate, while Open and Close switch
 * state without animating. Each of these sets the finish handler, and opening requests UI focus
 * while closing removes it, but only when there are focus parts. When the close animation
 * finishes, the object is deactivated and OnFinishedClose is raised. The cancel key, or a screen
 * press while the panel is open and idle, starts an animated close.
 */
using UnityEngine;


public class TweenStoragePanel : UiPanelControl {
    public delegate void OnFinishedTween();

    // tween
    [SerializeField]
    private UITweener m_tween;

    // フォーカス
    protected UIFocusableComponent focus { get { return m_focus; } }
    private UIFocusableComponent m_focus;

    // フォーカスを行うオブジェクト
    [SerializeField]
    private GameObject[] m_focus_objects;

    // 指で押したときの処理
    [SerializeField]
    private TouchScreenController m_touch_screen_controller;


    // OnFinishedTween
    public event OnFinishedTween OnFinishedOpen;
    public event OnFinishedTween OnFinishedClose;

    //* awake
    protected override void Awake() {
        base.Awake();

        // The focus component is built from the configured objects and kept under this panel; its
        // cancel key starts the animated close.
        m_focus = UIFocusableComponent.CreatePartsComponent(m_focus_objects, UIFocusableComponent.OperationMode.CONVEX_FOCUS);
        m_focus.transform.SetParent(transform);

        m_focus.onCancelKeyAction = () => {
            CloseStart();
        };

        // The handler is removed again in OnDestroy, so the controller stops calling into a
        // destroyed panel.
        if (m_touch_screen_controller) {
            m_touch_screen_controller.OnPressedEvent += OnScreenPressed;
        }
    }

    // 開いているか
    public bool is_opening { get { return m_tween.gameObject.activeSelf; } }
    // アニメーション中か
    public bool isTweening { get { return is_opening && m_tween.enabled; } }

    // 開き始める処理
    public virtual bool OpenStart() {
        // Returns false without replaying when already open; true means the open animation was
        // started.
        if (m_tween.gameObject.activeSelf) return false;

        m_tween.gameObject.SetActive(true);

        m_tween.onFinished = FinishedOpenTween;
        m_tween.Play(true);

        if (m_focus.parts.Count > 0) {
            UIFocusManager.RequestFocus(m_focus);
        }

        return true;
    }

    // 閉じ始める処理
    public virtual bool CloseStart() {
        if (!m_tween.gameObject.activeSelf) return false;

        // The close handler is set before playing backwards, so the end of the tween deactivates
        // the panel instead of raising the open event.
        m_tween.onFinished = FinishedCloseTween;

        if (m_focus.parts.Count > 0) {
            UIFocusManager.RemoveFocus(m_focus);
        }

        m_tween.Play(false);

        return true;
    }


    // 開く
    public virtual void Open() {
        m_tween.gameObject.SetActive(true);

        m_tween.onFinished = FinishedOpenTween;
        m_tween.Play(false);
        m_tween.Reset(false);
        // Disabling the tweener after these calls leaves isTweening false immediately after Open.
        m_tween.enabled = false;

        if (m_focus.parts.Count > 0) {
            UIFocusManager.RequestFocus(m_focus);
        }
    }

    // 閉じる
    public virtual void Close() {
        m_tween.onFinished = FinishedCloseTween;

        // Deactivating here makes is_opening false at once, unlike CloseStart, which waits for the
        // tween to finish.
        m_tween.gameObject.SetActive(false);

        if (m_focus.parts.Count > 0) {
            UIFocusManager.RemoveFocus(m_focus);
        }

        m_tween.Reset(true);
        m_tween.enabled = false;
    }

    // 開き終わった時の処理
    protected virtual void FinishedOpenTween(UITweener tween) {
        if (OnFinishedOpen != null) {
            OnFinishedOpen();
        }
    }
    // 閉じ終わった時の処理
    protected virtual void FinishedCloseTween(UITweener tween) {
        m_tween.gameObject.SetActive(false);

        if (OnFinishedClose != null) {
            OnFinishedClose();
        }
    }

    // 画面を押したときの処理
    private void OnScreenPressed(bool isPressed) {
        if (isPressed){
            if (is_opening) {
                // A press during an open or close animation is ignored; only a panel that is fully
                // open starts closing.
                if (!m_tween.enabled) {
                    CloseStart();
                } 
            }
        }
    }

    // 破棄されるときの処理
    private void OnDestroy() {
        if (m_touch_screen_controller) {
            m_touch_screen_controller.OnPressedEvent -= OnScreenPressed;
        }
    }
}
