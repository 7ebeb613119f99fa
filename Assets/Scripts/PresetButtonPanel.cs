/*
 * Sets up an okay/cancel button pair: Awake fills both labels from the string table, creates two
 * UnityEvents and adds a UiDelegateComponent to each button whose click raises the matching event.
 * The events are null until Awake runs, so listeners must subscribe after it.
 */
using UnityEngine;
using UnityEngine.Events;

public class PresetButtonPanel : MonoBehaviour
{
    [SerializeField] private UILabel _okayLabel;
    [SerializeField] private GameObject _okayButton;
    [SerializeField] private UILabel _cancelLabel;
    [SerializeField] private GameObject _cancelButton;

    protected UILabel okayLabel
    {
        get { return _okayLabel; }
    }

    public GameObject okayButton
    {
        get { return _okayButton; }
    }

    protected UILabel cancelLabel
    {
        get { return _cancelLabel; }
    }

    public GameObject cancelButton
    {
        get { return _cancelButton; }
    }

    public UnityEvent onOkayButtonClick { get; private set; }
    public UnityEvent onCancelButtonClick { get; private set; }


    protected virtual void Awake()
    {
        okayLabel.text = StringTable.GetStringTable(StringTable.TableData.UTILITY_OKAY);
        cancelLabel.text = StringTable.GetStringTable(StringTable.TableData.UTILITY_CANCEL);

        // A subclass that overrides Awake has to call this base version, or these events stay
        // null.
        onOkayButtonClick = new UnityEvent();
        onCancelButtonClick = new UnityEvent();

        // Each lambda forwards a click to the event created just above.
        okayButton.AddComponent<UiDelegateComponent>().OnClickEvent += () => { onOkayButtonClick.Invoke(); };
        cancelButton.AddComponent<UiDelegateComponent>().OnClickEvent += () => { onCancelButtonClick.Invoke(); };
    }
}
