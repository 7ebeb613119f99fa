using UnityEngine;

public partial class GameSystem
{
	/// <summary>Font set on the game system object in the scene; Awake hands it to UIUtil for new labels.</summary>
	[SerializeField]
	private UIFont defaultFont;
}
