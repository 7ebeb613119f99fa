/// <summary>The end request of a camera effect.</summary>
public abstract partial class ImageEffectFoundation
{
	/// <summary>Set when the effect is told to end: the animation stops advancing, and the effect's
	/// loop finishes once the animation has also reached its end.</summary>
	public bool IsEnd { get; set; }
}
