/*
 * Does nothing itself: it reports finished at once and only passes control on to whatever NextNode
 * holds.
 */
using UnityEngine;

namespace Avabel.AutoGuide.ActionNode {
    public class SetVariableActionNode : IActionNode {
		#region Public Method

		public bool IsFinish => true;

		/// <summary>
		/// The attribute applies to the auto-property's backing field rather than to the property.
		/// </summary>
		[field: SerializeField]
		public IActionNode NextNode { get; set; }

        #endregion

        #region Event Method
        public void OnStart() {}

        public void OnUpdate() {}

        public void OnFinish() {}

        public void OnFinally() {}
        #endregion
    }
}
