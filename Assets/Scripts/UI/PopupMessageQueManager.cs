using UnityEngine;

/// <summary>Shows queued popup messages; while a connecting dialog is up they are raised above it.</summary>
public class PopupMessageQueManager : MonoBehaviour
{
	/// <summary>Whether messages are shown in the raised position (set around a connecting dialog).</summary>
	public bool ActiveHeightMessage { get; set; }
}
