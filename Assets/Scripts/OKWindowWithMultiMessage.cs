/*
 * Shows a window with a title, several message lines and a single OK button; pressing OK or the
 * back key runs an optional callback and then destroys the window. Create builds the panel from a
 * resource path, fills the message labels by index and stores the callback and label texts. Start
 * attaches a click relay to the OK button's parent object, and UpdateFocusObjects makes that same
 * object the only focus target. OnChildClick matches clicks against that object and forwards them
 * to OnBackKey, so both inputs share one exit path.
 */
using System;
using UnityEngine;

public class OKWindowWithMultiMessage : UiPanelControl
{
    [SerializeField] private UILabel m_title_label;
    [SerializeField] private UILabel[] m_message_labels;
    [SerializeField] private UILabel m_ok_button_label;

    private UIFocusableComponent m_focus;
    private Action m_call_back;

    public static OKWindowWithMultiMessage Create(
        Action dst
        , string resource_path
        , GameObject parent
        , string title_text
        , string[] message_texts
        , string ok_text
    )
    {
        OKWindowWithMultiMessage obj = CommonApiBase.CreateUi(parent, GameConstants.UI_ROOT_PATH, resource_path, true).GetComponent<OKWindowWithMultiMessage>();

        // Labels beyond the prefab's m_message_labels count are skipped by SetMessageLabelText, so
        // passing three texts to a two-label prefab drops the third.
        for (int i = message_texts.Length - 1; i >= 0; --i)
        {
            obj.SetMessageLabelText(i, message_texts[i]);
        }

        obj.call_back = dst;
        obj.title_label_text = title_text;
        obj.ok_button_label_text = ok_text;

        return obj;
    }

    public static OKWindowWithMultiMessage Create(Action dst, string title_text, string message_text)
    {
        // Wraps the single message in a one-element array, so only label 0 is filled.
        return Create(dst, "Message/OkWindowWithMultiMessage", GameObject.Find(GameConstants.UI_ROOT_PATH), title_text, new string[] { message_text }, StringTable.GetStringTable(StringTable.TableData.e_NUM));
    }

    public string title_label_text
    {
        set
        {
            m_title_label.text = value;
        }
    }

    public string ok_button_label_text
    {
        set
        {
            m_ok_button_label.text = value;
        }
    }

    public Action call_back
    {
        set
        {
            m_call_back = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Default OK caption, which stays unless ok_button_label_text is assigned later.
        m_ok_button_label.text = StringTable.GetStringTable(StringTable.TableData.e_NUM);
    }

    private void Start()
    {
        m_ok_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

        UpdateFocusObjects();
    }

    public void SetMessageLabelText(int index, string text)
    {
        if (m_message_labels.Length <= index)
        {
            return;
        }

        m_message_labels[index].text = text;
    }

    public override void OnChildClick(GameObject component)
    {
        if (component == m_ok_button_label.transform.parent.gameObject)
        {
            OnBackKey();
        }
    }

    public override void OnBackKey()
    {
        if (m_call_back != null)
        {
            m_call_back();
        }

        Destroy(gameObject);
    }

    private void UpdateFocusObjects()
    {
        var focus_objects = new GameObject[]
        {
            m_ok_button_label.transform.parent.gameObject
        };

        if (m_focus != null)
        {
            // Removes any earlier focus component at once, so a repeat call leaves only one.
            DestroyImmediate(m_focus.gameObject);
        }

        m_focus = UIFocusableComponent.CreateAndSetFocus(focus_objects, UIFocusableComponent.OperationMode.VERTICAL, gameObject);
    }
}
