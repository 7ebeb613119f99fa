using UnityEngine;

public partial class TransportSelectWindow
{
	/// <summary>The cancel button (the object that carries the cancel label).</summary>
	public GameObject CancelButton
	{
		get { return cancelButtonLabel.transform.parent.gameObject; }
	}
}
