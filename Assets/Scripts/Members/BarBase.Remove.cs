/// <summary>
/// A bar that takes itself out of its list (a finished timer bar): the bar's object is destroyed.
/// </summary>
public abstract partial class BarBase
{
	public void Remove()
	{
		Destroy(gameObject);
	}
}
