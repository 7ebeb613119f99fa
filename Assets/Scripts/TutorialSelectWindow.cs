/*
 * A four-button tutorial panel records which child button was clicked and then hides itself.
 * Callers poll the panel's activeSelf until it turns false and then read m_ButtoKind. Clicks on
 * children with any other name are ignored and leave the panel open.
 */
using UnityEngine;

public class TutorialSelectWindow : UiPanelControl {

	public enum ButtonKind {
		MOVE,
		ATTACK,
		SHORTCUT,
		NEXT,
	}

	////////////////////////////////////////////////////////////////////////////////////////////////
	public ButtonKind m_ButtoKind;

	////////////////////////////////////////////////////////////////////////////////////////////////
	// Use this for initialization.
	private void Start () {
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////////
	// Update is called once per frame.
	private void Update () {
	}

	////////////////////////////////////////////////////////////////////////////////////////////////
	// OnChildClickイベント.
	public override void OnChildClick(GameObject component) {

		string name = component.name;
		if (name == null)
			return;

		// Names must match exactly, including "ATACK_BTN" as written.
		if (name == "MOVE_BTN") {
			m_ButtoKind = ButtonKind.MOVE;
		} else if (name == "ATACK_BTN") {
			m_ButtoKind = ButtonKind.ATTACK;
		} else if (name == "SHORTCUT_BTN") {
			m_ButtoKind = ButtonKind.SHORTCUT;
		} else if (name == "NEXT_BTN") {
			m_ButtoKind = ButtonKind.NEXT;
		} else {
			// その他は何もしない.
			return;
		}

		// Reached only for the four recognized names; the panel going inactive is the signal
		// callers wait on.
		CommonUtilBase.SetActiveRecursively(gameObject, false);
	}
}
