/// <summary>
/// The click a bar receives itself (NGUI sends "OnClick" to every component of the clicked object).
/// A bar in a list reaches the list through its UiComponentControl, so the base does nothing more;
/// subclasses override it to act on their own clicks.
/// </summary>
public abstract partial class BarBase
{
	protected virtual void OnClick()
	{
	}
}
