using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace UGUI
{
    /// <summary>
    /// Base for popups that fade in on creation and fade out then destroy themselves; the back key
    /// only closes them while their CanvasGroup blocks raycasts.
    /// </summary>
    public abstract class DialogBase : UIPanel
    {
		[SerializeField] private Text _titleText;
		[SerializeField] private Text _messageText;
        [SerializeField] private Button _backgroundButton;

        protected Text titleText { get { return _titleText; } }
        protected Text messageText { get { return _messageText; } }
        protected Button backgroundButton { get { return _backgroundButton; } }

        protected virtual void Awake () {
			// Opening from Awake starts the fade as soon as the prefab is instantiated, before
			// Create fills in the texts.
			Open ();
		}

		protected virtual void Open () {
			StartCoroutine (UIUtil.Display (gameObject, 0.4f));
		}

		protected virtual void Close () {
			StartCoroutine (CloseTask ());
		}

		IEnumerator CloseTask () {
			yield return UIUtil.Hide (gameObject, 0.4f);
			// Destroy waits for the hide coroutine, so the object stays in the hierarchy for the
			// 0.4 second fade.
			Destroy (gameObject);
		}

		public override bool OnBackKey () {
			// ダイアログが表示中のみ閉じる
			if ( this.CanvasGroup().blocksRaycasts == true ) {
				Close();
			}
			// Returns true even when not closing, so the back key is consumed and never reaches
			// panels underneath.
			return true;
		}

        protected virtual void SetBackgroundType(BackgroundType type)
        {
			switch (type) {
			case BackgroundType.None:
			default:
				backgroundButton.gameObject.SetActive (false);
				break;
			case BackgroundType.Tint:
				// Tint adds an Image to the dialog root itself; calling this twice would fail
				// because a second Graphic cannot be added.
				Image image = gameObject.AddComponent<Image>();
                image.color = UIUtil.DefaultTintColor;
				break;
			case BackgroundType.Blur:
				BlurView blurView = BlurView.Create (transform);
				// Index 0 draws the blur behind every other child of the dialog.
				blurView.transform.SetSiblingIndex(0); // Blurを最背面に配置
				break;
			case BackgroundType.Collider:
                backgroundButton.gameObject.SetActive (true);
				break;
			}
		}

		public enum BackgroundType {
			None,
			Blur,
			Tint,
			Collider,
			Black = Tint, black = Tint, Present = Tint, Modal = Collider, MODAL = Collider, Type_1 = Blur,
		}
	}
}
