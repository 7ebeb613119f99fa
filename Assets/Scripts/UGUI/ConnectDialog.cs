/*
 * A connecting dialog built on uGUI, whose base-class label text is read from and written to a
 * serialized Text. Destroy clears the shared Inst and destroys the object at once, and SetModal
 * does nothing.
 */
using UGUI;
using UnityEngine;
using UnityEngine.UI;

namespace UGUI
{
    public class ConnectDialog : ConnectingDialogBase
    {
        [SerializeField]
        private Text _messageText;
        private Text messageText { get { return _messageText; } }

        protected override string labelText
        {
            get
            {
                return messageText.text;
            }
            set
            {
                messageText.text = value;
            }
        }

		public override void Destroy()
		{
			Inst = null;
			GameObject.DestroyImmediate(this.gameObject);
		}

		public override void SetModal()
		{
		}
	}
}
