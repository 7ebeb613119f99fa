/*
 * Drives several tweeners from one timeline: Awake disables each listed tweener so none runs on
 * its own, and every update samples all of them with this tweener's factor.
 */
using UnityEngine;

public class TweenMulti : UITweener {
    [SerializeField]
    private UITweener[] m_tweens;

    private int m_tween_count;

    // constructor
    public TweenMulti() {
    }

    //* cache
    private void Awake() {
        m_tween_count = m_tweens.Length;

        // 子供のUITweenerを停止しておく
        for (int i = 0; i < m_tween_count; i++) {
            m_tweens[i].enabled = false;
        }
    }

    //* sample children
    protected override void OnUpdate(float factor, bool isFinished) {
        for (int i = 0; i < m_tween_count; i++) {
            m_tweens[i].Sample(factor, isFinished);
        }
    }

}
