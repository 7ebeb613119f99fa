using UnityEngine;

/// <summary>
/// NGUI popup list that opens its items itself: a click builds mChild, a column of item labels
/// (each with a collider) below the popup, spaced by padding; clicking an item makes it the
/// selection and closes the column.
/// </summary>
public class PvPopUpList : UIPopupList
{
	public Vector2 padding = new Vector2(4f, 4f);

	/// <summary>The opened item column; null while closed.</summary>
	public GameObject mChild;

	void OnClick()
	{
		if (mChild != null)
		{
			Close();
		}
		else
		{
			Open();
		}
	}

	void Open()
	{
		mChild = NGUITools.AddChild(transform.parent != null ? transform.parent.gameObject : gameObject);
		mChild.name = "Drop-down List";
		mChild.transform.localPosition = transform.localPosition;
		Vector3 scale = textLabel != null ? textLabel.transform.localScale : Vector3.one;
		for (int i = 0; i < items.Count; i++)
		{
			UILabel label = NGUITools.AddChild(mChild).AddComponent<UILabel>();
			label.name = items[i];
			label.text = items[i];
			label.transform.localScale = scale;
			label.transform.localPosition = new Vector3(padding.x, -padding.y - i * (scale.y + padding.y), 0f);
			NGUITools.AddWidgetCollider(label.gameObject);
			label.gameObject.AddComponent<Item>().owner = this;
		}
	}

	void Close()
	{
		Destroy(mChild);
		mChild = null;
	}

	sealed class Item : MonoBehaviour
	{
		public PvPopUpList owner;

		void OnClick()
		{
			owner.selection = GetComponent<UILabel>().text;
			owner.Close();
		}
	}
}
