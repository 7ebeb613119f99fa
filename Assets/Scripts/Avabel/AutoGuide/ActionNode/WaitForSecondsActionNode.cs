/*
 * Holds the chain for Duration seconds. OnStart resets the countdown, each OnUpdate subtracts the
 * frame time, and IsFinish checks the remainder.
 */
using UnityEngine;

namespace Avabel.AutoGuide.ActionNode {
    public class WaitForSecondsActionNode : IActionNode
    {
		#region Public Member
		public float Duration;
        #endregion

		#region Private Member
		private float timeRemain;
        #endregion

        #region Public Method
        /// <summary>
        /// With Duration 0.5 and 0.2 s frames, the remainder goes 0.3, 0.1, -0.1, so the node
        /// finishes after the third update. A Duration of 0 or less finishes straight after
        /// OnStart.
        /// </summary>
        public bool IsFinish => timeRemain <= 0.0f;
        
		[field: SerializeField]
		public IActionNode NextNode { get; set; }

        /// <summary>
        /// Before the first OnStart, timeRemain is 0, so IsFinish is already true.
        /// </summary>
        public void Rewind() {
            this.timeRemain = Duration;
        }

        
        #endregion

        #region Event Method
        public void OnStart() {
            Rewind();
        }

        public void OnUpdate() {
            this.timeRemain -= Time.deltaTime;
        }

        public void OnFinish() {}

        public virtual void OnFinally() {}
        #endregion
    }
}
