namespace PaidShop
{
	public partial class GachaSpinData
	{
		private GachaSpinResult result;

		/// <summary>The draw of the gacha (info), no coaster known, until the answer's result is put in its place.</summary>
		public GachaSpinResult data
		{
			get { return result ?? (result = new GachaSpinResult { info = info }); }
			set { result = value; }
		}
	}
}
