/*
 * Manages a row of shortcut buttons: the inspector-set buttons are collected at Start, and more
 * can be added or removed at runtime, each wrapped in a new parent object placed at a fixed slot
 * position. A second list holds each button's MenuButton and stays index-aligned with buttonList,
 * so refresh, removal and focus work by shared index. A byte mask picks which slots are active.
 * The bar starts hidden until Visible is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopShortcutButtons : MonoBehaviour, IAutoGuideFocusable {
	[SerializeField]
	List<GameObject> buttonList;

	public bool Visible {
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	public void CheckMenuEnabled() {
		// Null entries are skipped because a button may have no MenuButton component.
		for (int i = 0; i < buttonMenuList.Count; ++i) {
			MenuButton mb = buttonMenuList[i];
			if (mb != null) {
				mb.UpdateEnabled();
			}
		}
	}

	void Start() {
		Visible = false;

		buttonMenuList.Clear();
		for (int i = 0, max = buttonList.Count; i < max; ++i) {
			buttonMenuList.Add(buttonList[i].GetComponent<MenuButton>());
		}
	}

	public void RegisterIcon(GameObject icon) {
		Transform root;

		var i_icon = new GameObject("i_shortcut_button_" + icon.name);
		// Slot n reads mask bit (3 - n), so the mask is applied to the new wrapper before the icon
		// joins it.
		i_icon.SetActive((visibleMask >> (3 - buttonList.Count)) % 2 == 0 ? false : true);
		root = i_icon.transform;
		root.SetParent(transform, false);
		root.localScale = Vector3.one;
		root.localPosition = SlotPosition(buttonList.Count);

		icon.transform.SetParent(root, false);
		icon.transform.localPosition = Vector3.zero;
		buttonList.Add(icon);
		buttonMenuList.Add(icon.GetComponent<MenuButton>());
	}

	public void UnregisterIcon(GameObject icon) {
		int idx = buttonList.IndexOf(icon);

		var button = buttonList[idx];
		var wrapper = button.transform.parent;
		// Detaching first keeps the button alive when its wrapper is destroyed.
		button.transform.parent = null;
		GameObject.Destroy(wrapper.gameObject);

		buttonList.RemoveAt(idx);
		buttonMenuList.RemoveAt(idx);
		// Later wrappers shift one slot left to close the gap.
		for (int i = idx; i < buttonList.Count; ++i) {
			buttonList[i].transform.parent.localPosition = SlotPosition(i);
		}
	}

	/// <summary>
	/// Slots are 120 units apart, starting at x = 60; index 2 gives (300, -149, 0).
	/// </summary>
	private static Vector3 SlotPosition(int index) {
		return new Vector3(60.0f + 120 * index, -149.0f, 0.0f);
	}

	private byte visibleMask = 0xff;
	public void SetVisibleMask(byte mask) {
		visibleMask = mask;
		for (int i = 0; i < buttonList.Count; ++i) {
			var button = buttonList[i];
			// Slot 0 reads bit 3 and slot 3 reads bit 0; mask 0x0A (1010) shows slots 0 and 2 and
			// hides 1 and 3.
			button.SetActive((visibleMask >> (3 - i)) % 2 == 0 ? false : true);
		}
	}

	private List<MenuButton> buttonMenuList = new List<MenuButton>();

	public void SetAutoGuideFocus(object parameter) {
		int idx = (int)parameter;
		if(0 <= idx && idx < buttonList.Count) {
			var focus = Avabel.AutoGuide.UIAutoGuideFocus.Create(buttonList[idx].GetComponentInChildren<Collider>().transform);
			focus.DestroyWhenHidden = true;
			focus.Duration = 3.0f;
		}
	}

}
