using UnityEngine;

public class CopyWrite : MonoBehaviour {

	[SerializeField] private UILabel m_label;

	public static CopyWrite Create ()
	{
		return CommonApiBase.CreateUi (GameConstants.UI_ROOT_PATH, "Prefabs/UI/CopyWrite").GetComponent<CopyWrite> ();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start ()
	{
		if (PortraitMode.instance) {
			var trans = this.transform;
			trans.localScale *= 0.9f;
		}
		// Negative half of the root's width and height puts the origin at the root's lower-left
		// corner.
		this.transform.localPosition = new Vector3(- GameSystemBase.UIRootWidth * 0.5f, - GameSystemBase.UIRootHeight * 0.5f, 0.0f );
		m_label.text = StringTable.GetStringTable(StringTable.TableData.COPYWRITE);
	}
}
