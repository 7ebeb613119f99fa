using System;

/// <summary>
/// Easing curves: each maps a progress rate from 0 to 1 onto an eased rate from 0 to 1.
/// </summary>
public static class EaseCurve
{
	/// <summary>Exponential ease in and out: slow at both ends, fastest at the middle.</summary>
	public static float ExpInOut(float rate)
	{
		if (rate <= 0f)
		{
			return 0f;
		}
		if (rate >= 1f)
		{
			return 1f;
		}
		if (rate < 0.5f)
		{
			return (float)Math.Pow(2.0, 20.0 * rate - 10.0) * 0.5f;
		}
		return 1f - (float)Math.Pow(2.0, -20.0 * rate + 10.0) * 0.5f;
	}
}
