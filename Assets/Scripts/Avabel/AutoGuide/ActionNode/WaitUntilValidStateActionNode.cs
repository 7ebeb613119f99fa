/*
 * Blocks the chain until a field is loaded and gameplay isn't flagged invalid. Only this IsFinish
 * check decides when it ends.
 */
using UnityEngine;

namespace Avabel.AutoGuide.ActionNode
{
    public class WaitUntilValidStateActionNode : IActionNode
    {
		#region Public Method

		public bool IsFinish => SceneManager.currentField != null && !SceneManager.invalidGamePlay;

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
