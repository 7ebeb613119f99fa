/*
 * Turns a Selectable into a button that tells a short press from a held one. Pointer-down records
 * the wall-clock start time and arms a flag. Update polls that time each frame and marks the press
 * as long once the interval is reached. A later click fires onClick, adds onLongPressed if the
 * press had become long, and clears both flags. Submit fires only onClick.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// 長押しボタン
/// </summary>
public class LongPressButton : Selectable,
                               IPointerClickHandler,
                               ISubmitHandler
{
    DateTime pressStartTime;
    bool isPressStart;

    bool _isLongPress;
    bool isLongPress
    {
        get { return _isLongPress; }
        set
        {
            var preIsLongPress = _isLongPress;
            _isLongPress = value;
            // Only a false-to-true change raises the event, so setting true again or resetting to
            // false raises nothing.
            if (!preIsLongPress  &&  _isLongPress) onLongPressEnable.Invoke();
        }
    }
    
    float longPressIntervalSeconds = 0.5f;
    public float LongPressIntervalSeconds
    {
        get { return longPressIntervalSeconds; }
        set { longPressIntervalSeconds = value; }
    }
    
    UnityEvent _onClick = new UnityEvent();
    public UnityEvent onClick
    {
        get { return _onClick; }
        set { _onClick = value; }
    }
    UnityEvent _onLongPressEnable = new UnityEvent();
    public UnityEvent onLongPressEnable
    {
        get { return _onLongPressEnable; }
        set { _onLongPressEnable = value; }
    }
    UnityEvent _onLongPressed = new UnityEvent();
    public UnityEvent onLongPressed
    {
        get { return _onLongPressed; }
        set { _onLongPressed = value; }
    }

    void Update()
    {
        if (!isPressStart) return;
        
        // Uses DateTime.Now, not frame time: with the default 0.5, a hold of 0.5 s or more turns
        // long on the next frame.
        if ((DateTime.Now - pressStartTime).TotalSeconds >= longPressIntervalSeconds  &&  !isLongPress)
        {
            isLongPress = true;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        onClick.Invoke();
        if (isLongPress)
        {
            onLongPressed.Invoke();
        }

        isPressStart = false;
        isLongPress = false;
    }

    public void OnSubmit(BaseEventData eventData)
    {
        onClick.Invoke();

        isPressStart = false;
        isLongPress = false;
        // Shows the Pressed look at once, with no transition.
        DoStateTransition(SelectionState.Pressed, false);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        isPressStart = true;
        pressStartTime = DateTime.Now;
        // Reset through the setter so that each new press can raise onLongPressEnable again.
        isLongPress = false;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        // Only stops the timer. isLongPress stays set so the click that follows pointer-up can
        // still fire onLongPressed.
        isPressStart = false;
    }
}
