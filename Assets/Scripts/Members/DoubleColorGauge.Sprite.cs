public partial class DoubleColorGauge
{
	// The fill sprite of the gauge; CreateGauge tints it with the two colours.
	private const string SPRITE_NAME = StaticParameters.SprCmnGaugeNokoriHp;
}
