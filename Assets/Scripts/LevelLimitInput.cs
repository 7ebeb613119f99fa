/*
 * Keeps a pair of min/max level text fields within a range and reports both values through a
 * settable callback. Awake takes the upper limit from ReincarnationUtilBase; the lower limit stays
 * 1. Each submit handler reads both fields, clamps only the field just edited, rewrites it, then
 * calls the callback if one is set.
 */
using System.Collections.Generic;
using UnityEngine;
public class LevelLimitInput : MonoBehaviour {
    [SerializeField]
    private UIInput m_min_level_input;
    [SerializeField]
    private UIInput m_max_level_input;
    private System.Action<int, int> m_input_update_function;
    private int m_min_level_limit = 1;
    private int m_max_level_limit = 100;
    public System.Action<int,int> input_update_function
    {
        set{ m_input_update_function = value;}
    }
    void Awake(){
        // Replaces the default of 100 before any submit reads it, and shows it as the starting
        // max.
        m_max_level_limit = ReincarnationUtilBase.GetMaxLevelFromReinCountMax();
        m_max_level_input.label.text = m_max_level_limit.ToString();
    }

    public List<GameObject> GetFocusObjectList(){
        List<GameObject> focusObjs = new List<GameObject>();
        focusObjs.Add(m_min_level_input.gameObject);
        focusObjs.Add(m_max_level_input.gameObject);
        return focusObjs;
    }
    
    private void OnSubmitMinLevel(){
        int minLv = UpdateInput(m_min_level_input, m_min_level_limit);
        int maxLv = UpdateInput(m_max_level_input, m_max_level_limit);
        // Example: min "0" becomes 1; min "50" with max "30" becomes 30.
        if (minLv < m_min_level_limit) {
            minLv = m_min_level_limit;
            m_min_level_input.text = string.Format("{0}", minLv);
        }
        else if (minLv > maxLv){
            minLv = maxLv;
            m_min_level_input.text = string.Format("{0}", minLv);
        }
        if (m_input_update_function != null)
            m_input_update_function(minLv, maxLv);
    }
    private void OnSubmitMaxLevel(){
        int minLv = UpdateInput(m_min_level_input, m_min_level_limit);
        int maxLv = UpdateInput(m_max_level_input, m_max_level_limit);
        // Example with limit 100: max "150" becomes 100; max "5" with min "20" becomes 20.
        if (maxLv > m_max_level_limit) {
            maxLv = m_max_level_limit;
            m_max_level_input.text = string.Format("{0}", m_max_level_limit);
        }
        else if (maxLv < minLv){
            maxLv = minLv;
            m_max_level_input.text = string.Format("{0}", maxLv);
        }
        if (m_input_update_function != null)
            m_input_update_function(minLv, maxLv);
    }

    /// <summary>
    /// Empty or non-numeric text is replaced in the field by default_value, which is returned;
    /// parsed numbers are returned unclamped.
    /// </summary>
    private int UpdateInput(UIInput input, int default_value) {
        int minLv = default_value;
        if (string.IsNullOrEmpty(input.text))
        {
            input.text = string.Format("{0}", default_value);
            minLv = default_value;
        }
        else
        {
            if (!int.TryParse(input.text, out minLv))
            {
                input.text = string.Format("{0}", default_value);
                minLv = default_value;
            }
            else
                minLv = int.Parse(input.text);
        }
        return minLv;
    }
}
