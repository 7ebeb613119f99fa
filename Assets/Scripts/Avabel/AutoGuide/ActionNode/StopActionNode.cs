/*
 * Ends the running guide as soon as it starts, with errorStringIndex choosing how. It reports
 * finished at once and has no successor.
 */
using Torrelix.AutoGuide;
using UnityEngine;

namespace Avabel.AutoGuide.ActionNode
{
    public class StopActionNode : IActionNode
    {
        /// <summary>
        /// 1 stops with the full-screen message from the string table, 2 forces a stop, and 0 or
        /// any other value stops normally.
        /// </summary>
        public int errorStringIndex;

		#region Public Method

		public bool IsFinish => true;

		/// <summary>
		/// Reads are always null and writes are ignored, so the chain ends here.
		/// </summary>
		public IActionNode NextNode { get => null; set {} }

        #endregion

        #region Event Method
        public void OnStart() {
            switch(errorStringIndex) {
                case 1:
                    AutoGuideStatus.Current.Controller.StopNodeOnError(StringTable.GetStringTable(StringTable.TableData.IDS_AUTO_MASSAGE_FULLSCREEN_PART1));
                    break;
                case 2:
                    // If the current controller is another type, case 2 issues no stop at all.
                    var controller = AutoGuideStatus.Current.Controller as AutoGuidePlayerController;
                    if (controller != null) {
                        controller.StopNodeForced();
                    }
                    break;
                default:
                    AutoGuideStatus.Current.Controller.StopNode();
                    break;
            }

        }

        public void OnUpdate() {}

        public void OnFinish() {}

        public void OnFinally() {}
        #endregion
    }
}
