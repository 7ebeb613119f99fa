/*
 * Wraps the rescue board prefab and exposes its labels, title info bar, page control and scroll
 * panel so outside code can fill them. Clicks are matched by object name and raised as the update
 * and close events, and the back key also raises close. SetFocusComponent builds the focus order
 * from the update button through each scroll bar and the page controls to the close button.
 */
using System;
using UnityEngine;
using RescueBoard.Ctrl;

namespace RescueBoard.UI
{
	public class RescueBoardWindow : UiPanelControl
	{
		public event Action OnUpdateButtonClick;

		public event Action OnCloseButtonClick;

		[SerializeField]
		private UILabel titleLabel;
		[SerializeField]
		private UILabel updateButtonLabel;
		[SerializeField]
		private UILabel closeButtonLabel;
		[SerializeField]
		private RescueInfoBar titleRescueInfo;
		[SerializeField]
		private BarPageControl barPageCtrl;
		[SerializeField]
		private ScrollBarPanel_lambda scrollBarPanel;

		private UIFocusableComponent focusComponent;
		public UILabel TitleLabel => titleLabel;
		public UILabel UpdateButtonLabel => updateButtonLabel;
		public UILabel CloseButtonLabel => closeButtonLabel;
		public RescueInfoBar TitleRescueInfo => titleRescueInfo;
		public BarPageControl BarPageCtrl => barPageCtrl;
		public ScrollBarPanel_lambda ScrollBarPanel => scrollBarPanel;
		public static RescueBoardWindow Create()
		{
			var prefab = (GameObject)Resources.Load("Prefab/UI/RescueBoard/RescueBoardWindow");
			var go = UnityEngine.Object.Instantiate(prefab);


			go.transform.SetParent(GameSystemBase.UIRoot.transform, false);

			return go.GetComponent<RescueBoardWindow>();
		}
		protected override void Awake()
		{
			base.Awake();
		}
		/// <summary>
		/// Matches on the clicked object's name. Only "UpdateButton" and "CloseButtonLabel" raise
		/// events, and any other name is ignored.
		/// </summary>
		public override void OnChildClick(GameObject component)
		{
			
			var name = component.name;

			if (name != null)
			{
				if(name == "UpdateButton")
				{
					OnUpdateButtonClick();
				}
				if(name == "CloseButtonLabel")
				{
					OnCloseButtonClick();
				}
			}
		}

		public override void OnBackKey()
		{
			OnCloseButtonClick();
		}

		/// <summary>
		/// Call again after the scroll panel's bars change. Later calls replace the parts of the
		/// existing focus component instead of creating a new one.
		/// </summary>
		public void SetFocusComponent()
		{
            var parts = new System.Collections.Generic.List<GameObject>();

			// The focus target is the label's parent object rather than the label itself. The
			// close button below is handled the same way.
			parts.Add(updateButtonLabel.transform.parent.gameObject);

			parts.AddRange(ScrollBarPanel.BarList);

            parts.Add(BarPageCtrl.LeftArrowObject);
            parts.Add(BarPageCtrl.PageInputObject);
            parts.Add(BarPageCtrl.RightArrowObject);

			parts.Add(closeButtonLabel.transform.parent.gameObject);

			// Uses Unity's object truth test, so a destroyed focus component is treated as absent
			// and a new one is created.
			if (focusComponent)
			{
				focusComponent.SetParts(parts, false);
			}
			else
			{
				focusComponent = UIFocusableComponent.CreateAndSetFocus(parts, UIFocusableComponent.OperationMode.Horizontal, gameObject);
			}
		}
	}
}
