using System;
using UnityEngine;

/// <summary>
/// Shows a dialog whose title, message and button labels are string table keys, with one or two
/// buttons that each run their own action (the network retry prompt). It uses the NGUI
/// "ui/YesNoDialog" prefab: the first button is its yes (left) button, the second its no button.
/// </summary>
public class DialogueManager
{
	public static readonly DialogueManager Instance = new DialogueManager();

	public class DialogueInfo
	{
		public class DialogueButtonInfo
		{
			/// <summary>String table key of the button's label.</summary>
			public string labelKey;
			/// <summary>Run when the button is pressed, after the dialog closes.</summary>
			public Action onClick;

			public DialogueButtonInfo(string labelKey, Action onClick)
			{
				this.labelKey = labelKey;
				this.onClick = onClick;
			}
		}
	}

	/// <summary>
	/// Shows the dialog. With backKeyEnable false only the buttons close it, so one of their
	/// actions always runs.
	/// </summary>
	public GameObject Show(string titleKey, string messageKey, bool backKeyEnable, params DialogueInfo.DialogueButtonInfo[] buttons)
	{
		YesNoDialogControl ctrl = CommonApiBase.CreateUi(GameSystemBase.AnchorCenter.gameObject, "UI Root (2D)", "ui/YesNoDialog", true).GetComponentInChildren<YesNoDialogControl>();
		ctrl.title = StringTable.GetStringTable(titleKey);
		ctrl.message = StringTable.GetStringTable(messageKey);
		ctrl.isModal = true;
		ctrl.isCenteringOnStart = true;
		ctrl.BackKeyEnable = backKeyEnable;
		ctrl.buttonCount = (buttons != null && buttons.Length >= 2) ? 2 : 1;

		DialogueInfo.DialogueButtonInfo yes = (buttons != null && buttons.Length > 0) ? buttons[0] : null;
		DialogueInfo.DialogueButtonInfo no = (ctrl.buttonCount == 2) ? buttons[1] : null;
		ctrl.SetButtonText(yes != null ? StringTable.GetStringTable(yes.labelKey) : null, no != null ? StringTable.GetStringTable(no.labelKey) : null);
		if (ctrl.buttonCount == 1 && yes != null)
		{
			ctrl.okButtonTextOnStart = StringTable.GetStringTable(yes.labelKey);
		}
		ctrl.action = (isYes) =>
		{
			DialogueInfo.DialogueButtonInfo pressed = isYes ? yes : no;
			if (pressed != null && pressed.onClick != null)
			{
				pressed.onClick();
			}
		};
		CommonApiBase.SetLayer(ctrl.transform, AvabelLayerMask.inst.OVERLAY_UI);
		return ctrl.gameObject;
	}
}
