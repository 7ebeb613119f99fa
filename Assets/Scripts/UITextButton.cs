/*
 * Wraps a UIButton and a UILabel, keeping the label color in step with the enabled state and
 * routing clicks through a parent panel.
 */
using UnityEngine;

/// <summary>
/// UIButton+Label　使用時はUiPanelControlに登録してもらわないと機能しません
/// </summary>
public partial class UITextButton : MonoBehaviour
{
    [SerializeField] private UIButton m_button = null;
    [SerializeField] private UILabel m_label = null;

    public string label_text   { get { return m_label.text; } set { m_label.text = value; } }
    public Color  label_color  { get { return m_label.color; } set { m_label.color = value; } }
    public bool   is_enabled   { 
        get { return m_button.isEnabled; } 
        set { 
            m_button.isEnabled = value;
            // Disabled buttons get a gray label and enabled ones a white label, which overwrites
            // any color set through label_color.
            m_label.color = (value) ? Color.white : Color.gray;
        }
    }

    /// <summary>
    /// UiPanelControl委譲用処理　これが呼ばれないとクリックは届かない仕様になっています
    /// </summary>
    /// <param name="parent">要素が属するPanel</param>
    public void SetPanelControl (UiPanelControl parent) {
        UiComponentControl component = gameObject.GetComponent<UiComponentControl>();
		// Reuses an existing control, so repeated calls only reassign the parent instead of adding
		// more components.
		if (component == null) {
			component = gameObject.AddComponent<UiComponentControl>();
		}
        component.panelControll = parent;
    }

}
