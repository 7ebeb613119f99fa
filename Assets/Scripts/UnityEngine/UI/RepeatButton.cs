/*
 * A button that fires onClick once when a short press is released, and fires it repeatedly while
 * the left pointer is held, speeding up through a list of steps. OnPointerDown marks the press.
 * LateUpdate counts time and fires a click whenever the current step's duration passes, moving on
 * to the next step after that step's number of fires. OnPointerUp fires a single click only if no
 * repeat has happened, then resets all counters. Leaving the button cancels the press without a
 * click.
 */
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// ボタンの長押し表示を実行する拡張 Selectable
    /// </summary>
    [AddComponentMenu("UI/RepeatButton")]
    public class RepeatButton : Selectable,
        IEventSystemHandler,
        ISubmitHandler
    {
        #region fields
        /// <summary>
        /// Defaults give 4 fires 0.3 s apart, then 6 at 0.2 s, then 0.1 s for as long as the button
        /// is held, since the last step is reused once the index runs past the end.
        /// </summary>
        [SerializeField]
        private StepCongig[] _repeatConfig = new StepCongig[] {
            new StepCongig( 0.3f, 4),
            new StepCongig( 0.2f, 6),
            new StepCongig( 0.1f, 8)
        };

        [SerializeField]
        private Button.ButtonClickedEvent _onClick = new Button.ButtonClickedEvent();
        #endregion
        #region properties
        protected virtual StepCongig[] repeatConfig
        {
            get{ return _repeatConfig; }
        }

        protected virtual StepCongig currentConfig
        {
            // Clamping keeps the last step in use after ChangeNextRepeatConfig has pushed the
            // index up to the array length.
            get{ return repeatConfig[ Mathf.Clamp( repeatStepIndex, 0, repeatConfig.Length - 1 ) ]; }
        }

        protected virtual int repeatStepIndex
        {
            get;
            set;
        }

        protected virtual int repeatStepCount
        {
            get;
            set;
        }

        protected virtual float deltaTimeFromLast
        {
            get;
            set;
        }

        protected virtual bool isRepeating
        {
            get;
            set;
        }

        protected virtual bool isPointerDown
        {
            get;
            set;
        }

        public virtual Button.ButtonClickedEvent onClick
        {
            get{ return _onClick; }
            set{ _onClick = value; }
        }

        #endregion
        #region IPointerDownHandler

        public override void OnPointerDown( PointerEventData eventData )
        {
            if( eventData.button != PointerEventData.InputButton.Left )
            {
                return;
            }

            base.OnPointerDown( eventData );

            isPointerDown = true;
        }

        #endregion
        #region IPointerUpHandler
        
        public override void OnPointerUp( PointerEventData eventData )
        {
            if( eventData.button != PointerEventData.InputButton.Left )
            {
                return;
            }

            // A press that has already repeated adds no extra click on release.
            if( isRepeating == false
                && isPointerDown == true )
            {
                InvokeOnClickEvent();
            }

            ResetRepeatConfig();

            base.OnPointerUp( eventData );
        }

        #endregion
        #region IPointerExitHandler
        
        public override void OnPointerExit( PointerEventData eventData )
        {
            // Only the press flags are cleared here; the timer and step counters are reset in
            // OnPointerUp.
            isPointerDown = false;
            isRepeating = false;

            base.OnPointerExit( eventData );
        }

        #endregion
        #region ISubmitHandler
        
        public virtual void OnSubmit( BaseEventData eventData )
        {
            // The click is attempted first; InvokeOnClickEvent applies its own active and
            // interactable check.
            InvokeOnClickEvent();

            if( IsActive() == false
                || IsInteractable() == false )
            {
                return;
            }

            DoStateTransition( SelectionState.Pressed, false );
        }

        #endregion
        #region private methods

        private void ChangeNextRepeatConfig()
        {
            if( repeatStepIndex < repeatConfig.Length )
            {
                repeatStepIndex++;
            }

            repeatStepCount = 0;
        }

        private void ResetRepeatConfig()
        {
            isPointerDown = false;
            isRepeating = false;
            deltaTimeFromLast = 0;
            repeatStepIndex = 0;
            repeatStepCount = 0;
        }

        private void InvokeOnClickEvent()
        {
            if( IsActive() == false
                || IsInteractable() == false )
            {
                return;
            }

            onClick.Invoke();
        }

        protected virtual void LateUpdate()
        {
            if( isPointerDown == false )
            {
                return;
            }

            deltaTimeFromLast += Time.deltaTime;

            // The timer restarts at 0 rather than carrying over the overshoot, so each interval
            // lasts at least the step's duration.
            if( deltaTimeFromLast >= currentConfig.duration )
            {
                repeatStepCount++;
                deltaTimeFromLast = 0;
                isRepeating = true;

                InvokeOnClickEvent();

                // For example, on the 4th fire at 0.3 s the count reaches 4, so the next fire
                // waits 0.2 s.
                if( repeatStepCount >= currentConfig.stepCount )
                {
                    ChangeNextRepeatConfig();
                }
            }
        }

        #endregion
        #region classes
        
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        /// <summary>
        /// duration is the number of seconds between fires; stepCount is how many fires happen
        /// before moving to the next step.
        /// </summary>
        [System.Serializable]
        protected struct StepCongig
        {
            public float duration;
            public int stepCount;

            public StepCongig( float duration, int stepCount )
            {
                this.duration = duration;
                this.stepCount = stepCount;
            }
        }

        #endregion
    }
}
