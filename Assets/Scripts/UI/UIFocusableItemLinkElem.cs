using UnityEngine;

/// <summary>
/// Where the pad goes from one part of a UIFocusableComponent, per direction; null leaves that
/// direction to the component's mode.
/// </summary>
public class UIFocusableItemLinkElem
{
	public GameObject self;
	public GameObject up;
	public GameObject down;
	public GameObject right;
	public GameObject left;

	/// <summary>The same as up.</summary>
	public GameObject link_up
	{
		get { return up; }
		set { up = value; }
	}

	public UIFocusableItemLinkElem(GameObject self, GameObject up, GameObject down, GameObject right, GameObject left)
	{
		this.self = self;
		this.up = up;
		this.down = down;
		this.right = right;
		this.left = left;
	}

	public GameObject GetLink(UIFocusableComponent.PadInputDir dir)
	{
		switch (dir)
		{
			case UIFocusableComponent.PadInputDir.UP:
				return up;
			case UIFocusableComponent.PadInputDir.DOWN:
				return down;
			case UIFocusableComponent.PadInputDir.RIGHT:
				return right;
			default:
				return left;
		}
	}

	public void SetLink(UIFocusableComponent.PadInputDir dir, GameObject target)
	{
		switch (dir)
		{
			case UIFocusableComponent.PadInputDir.UP:
				up = target;
				break;
			case UIFocusableComponent.PadInputDir.DOWN:
				down = target;
				break;
			case UIFocusableComponent.PadInputDir.RIGHT:
				right = target;
				break;
			default:
				left = target;
				break;
		}
	}
}
