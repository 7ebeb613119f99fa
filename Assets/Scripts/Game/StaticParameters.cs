/// <summary>Names of the life bar gauge's sprites and objects.</summary>
public static class StaticParameters
{
	/// <summary>Prefix of a gauge's own object name (the gauge's name follows).</summary>
	public const string SprCmnGaugeHost = "spr_cmn_gauge_";
	/// <summary>Object of the gauge's filled part.</summary>
	public const string SprCmnGaugeFrame = "spr_cmn_gauge_frame";
	/// <summary>Sprite (and object) of the remaining HP.</summary>
	public const string SprCmnGaugeNokoriHp = "spr_cmn_gauge_nokori_hp";
}
