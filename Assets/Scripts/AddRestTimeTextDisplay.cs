/*
 * Each frame, shows the original UILabel text with a countdown line below it until the time given
 * to SetRestTime runs out. It then restores the original text, calls callback and removes itself.
 * The label is taken from the same GameObject in Awake, or from the label setter.
 */
using System;
using UnityEngine;

public class AddRestTimeTextDisplay : MonoBehaviour {
    string m_base_name;
    UILabel m_label;
    Action m_callback;
    RestTime m_rest_time = new RestTime();

    public Action callback {
        set { m_callback = value; }
    }

    public UILabel label {
        set {
            m_label = value;
            // The current text becomes the base, so assign the label before any countdown has been
            // appended to it.
            m_base_name = m_label.text;
        }
    }

    void Awake() {
        m_label = gameObject.GetComponent<UILabel>();
        if (m_label != null) {
            m_base_name = m_label.text;
        }
    }

    public void SetRestTime(TimeSpan rest_time) {
        m_rest_time.SetRestTime(rest_time);
    }

    void Update() {
        TimeSpan time = m_rest_time.rest_time;
        if (time.TotalSeconds > 0) {
            m_label.text = m_base_name + "\n" + CommonApi.GetRestTimeText(time, false);
        } else {
            m_label.text = m_base_name;
            if (m_callback != null) {
                m_callback();
            }
            Destroy(this);
        }
    }
}
