/*
 * Fades every UIWidget under this object together, setting each one's alpha to one value
 * interpolated between from and to by the tweener's factor. The widget list is captured in Awake,
 * so widgets added later are only affected after UpdateWidgets refreshes it.
 */
using UnityEngine;

// 子オブジェクト全てのアルファ値を変更する
public class TweenAlphaAllWidgets : UITweener {
    [SerializeField]
    private float m_from;
    [SerializeField]
    private float m_to = 1.0f;

    private UIWidget[] m_widgets;

    // constructor
    public TweenAlphaAllWidgets() {
    }

    // property
    #region
    // from
    public float from {
        get { return m_from; }
        set { m_from = value; }
    }

    // to
    public float to {
        get { return m_to; }
        set { m_to = value; }
    }
    #endregion

    // 起動したときに子供のWidgetを取得
    private void Awake() {
        m_widgets = GetComponentsInChildren<UIWidget>();
    }

    // update value
    protected override void OnUpdate(float factor, bool isFinished) {
        for (int i = m_widgets.Length - 1; i >= 0; i--) {
            // For example, from 0, to 1 and factor 0.25 give every widget alpha 0.25.
            m_widgets[i].alpha = Mathf.Lerp(m_from, m_to, factor);
        }
    }

    // update widgets
    public void UpdateWidgets() {
        m_widgets = GetComponentsInChildren<UIWidget>();
    }
}
