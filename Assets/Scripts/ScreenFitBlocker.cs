/*
 * Sizes a box collider to the full UI root width and height. Awake finds or adds the collider
 * first, and Exec can be called again to refit it.
 */
using UnityEngine;

public class ScreenFitBlocker : MonoBehaviour
{
	[SerializeField]
	private BoxCollider _boxCollider;

	public BoxCollider boxCollider
	{
		get
		{
			return _boxCollider;
		}
		protected set
		{
			_boxCollider = value;
		}
	}

	private void Awake()
	{
		if (!boxCollider)
		{
			boxCollider = GetComponent<BoxCollider>();
		}
		if (!boxCollider)
		{
			boxCollider = gameObject.AddComponent<BoxCollider>();
		}
		Exec();
	}

	public void Exec()
	{
		if (boxCollider)
		{
			// Depth is 0, so only the X and Y extent matters.
			boxCollider.size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 0f);
		}
	}
}
