/// <summary>Names of effects in the effect data (a group prefix, then the effect's own name).</summary>
public static class EffectPath
{
	/// <summary>Prefix of the effects played on the field.</summary>
	public const string FIELD_EFFECT = "field_";

	public static class FieldEffect
	{
		public const string LOGIN_BONUS_EFFECT = "login_bonus";
	}
}
