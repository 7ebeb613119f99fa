/*
 * A modal window that shows a status preview with yes and no buttons and reports the player's
 * choice through a bool callback. Create builds it from a UI resource under the UI root, then
 * passes in the callback, the preview data and both button labels. A click on the yes button's
 * object calls the callback with true, and a click on the no button's object calls it with false;
 * either click then destroys the window. The back key is handled as a press of no. At Start, focus
 * is set up over both buttons and over the preview's own focusable objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatusPreviewWindow : UiPanelControl {
    private static readonly string kResourcePath = CommonApiBase.kStatusPreviewWindowUiPath;

    // preview
    [SerializeField]
    private StatusPreviewUI m_status_preview;

    // button label
    [SerializeField]
    private UILabel m_yes_button_label;
    [SerializeField]
    private UILabel m_no_button_label;

    // フォーカス
    private UIFocusableComponent m_focus;

    // コールバック
    private System.Action<bool> m_call_back;

    // constructor
    public StatusPreviewWindow() {

    }

    // property
    #region
    // button label
    public string yes_button_label_text { set { m_yes_button_label.text = value; } }
    public string no_button_label_text { set { m_no_button_label.text = value; } }

    // call back
    public System.Action<bool> call_back { set { m_call_back = value; } }
    #endregion property

    // create
    public static StatusPreviewWindow Create(System.Action<bool> call_back, StatusPreviewInfo info, string yes_text, string no_text) {
        // The component is fetched from the created object, so the prefab at kResourcePath must
        // carry a StatusPreviewWindow.
        var window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, kResourcePath, false).GetComponent<StatusPreviewWindow>();
        window.call_back = call_back;
        window.SetStatusPreviewInfo(info);
        window.yes_button_label_text = yes_text;
        window.no_button_label_text = no_text;

        return window;
    }

    // ステータスの情報を代入
    public void SetStatusPreviewInfo(StatusPreviewInfo info) {
        m_status_preview.SetInfo(info);
    }

    // start
    private void Start() {
        UpdateFocusObject();
    }

    // ボタンを押したときの処理
    public override void OnChildClick(GameObject component) {
        // Buttons are recognised as the parent objects of their labels, so each label must sit
        // directly under the object that receives the click.
        if (component == m_yes_button_label.transform.parent.gameObject) {
            if (m_call_back != null) {
                // In this branch the comparison is always true, so the callback gets true; the
                // same expression in the no branch yields false because the else-if only runs when
                // the component is not the yes object.
                m_call_back(component == m_yes_button_label.transform.parent.gameObject);
            }
            // The window destroys itself after either answer, so the reference returned by Create
            // cannot be used after a click.
            Destroy(gameObject);

        } else if (component == m_no_button_label.transform.parent.gameObject) {
            if (m_call_back != null) {
                m_call_back(component == m_yes_button_label.transform.parent.gameObject);
            }
            Destroy(gameObject);
        }
    }

    // cancel した時の処理
    public override void OnBackKey() {
        // Behaves exactly like pressing no: the callback receives false and the window is
        // destroyed.
        OnChildClick(m_no_button_label.transform.parent.gameObject);
    }

    // フォーカスオブジェクトの更新
    private void UpdateFocusObject() {
        List<GameObject> focus_objects = new List<GameObject>();
        // No is added before yes, and the preview's focusable objects follow; this list order is
        // what the focus component receives.
        focus_objects.Add(m_no_button_label.transform.parent.gameObject);
        focus_objects.Add(m_yes_button_label.transform.parent.gameObject);

        focus_objects.AddRange(m_status_preview.GetFocusObjects());

        // Any earlier focus component is destroyed at once before the new one is created, so
        // repeated calls leave only one.
        if (m_focus != null) {
            DestroyImmediate(m_focus.gameObject);
        }
        m_focus = UIFocusableComponent.CreateAndSetFocus(focus_objects.ToArray(), UIFocusableComponent.OperationMode.CONVEX_FOCUS, gameObject);
    }
}
