using System;

public partial class EffectManager
{
	/// <summary>Starts an effect at once (no start delay) for stay_time seconds (negative: until removed).</summary>
	public static void StartEffect(Action<EffectController> dst, string effect_id, float stay_time)
	{
		StartEffect(dst, effect_id, stay_time, 0f);
	}
}
