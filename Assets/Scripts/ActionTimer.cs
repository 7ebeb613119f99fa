/*
 * Runs m_action every time the remaining time read from m_rest_time drops to zero or below, then
 * restarts it with m_interval. Assign interval before Start, which arms the first period.
 */
using System;
using UnityEngine;

public class ActionTimer : MonoBehaviour {
    Action m_action;
    bool m_is_once;
    RestTime m_rest_time = new RestTime();
    TimeSpan m_interval;

    public TimeSpan interval {
        set { m_interval = value; }
    }

    public Action action {
        set { m_action = value; }
    }

    public bool is_once {
        set { m_is_once = value; }
    }

	void Start () {
        m_rest_time.SetRestTime(m_interval);
    }

    public void SetRestTime(TimeSpan rest_time) {
        m_rest_time.SetRestTime(rest_time);
    }
	
	void Update () {
        TimeSpan time = m_rest_time.rest_time;
        if(time.TotalSeconds <= 0) {
            // The timer is rearmed before the action runs, so an action that calls SetRestTime
            // overrides this reset.
            m_rest_time.SetRestTime(m_interval);
            if(m_action != null) {
                m_action();
            }
            if (m_is_once) {
                Destroy(this);
            }
        }
	}
}
