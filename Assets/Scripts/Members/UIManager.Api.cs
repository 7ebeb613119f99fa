using UnityEngine;

public partial class UIManager : MonoBehaviour
{
	/// <summary>The canvas of the event UI, drawn by its camera (planeDistance sets how far in front).</summary>
	public Canvas camEventUI;
	/// <summary>The canvas the character fits are drawn on.</summary>
	public Canvas camChrFit;
}
