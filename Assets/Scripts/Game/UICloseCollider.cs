/// <summary>
/// The full-screen collider behind a window that closes the window when clicked.
/// </summary>
public static class UICloseCollider
{
	/// <summary>GameObject name of the collider, as OnChildClick sees it.</summary>
	public const string colliderName = "UICloseCollider";
}
