namespace WvW
{
	/// <summary>Const data keys of the siege war crystals.</summary>
	public static class STR
	{
		/// <summary>Money per crystal.</summary>
		public const string CRYSTAL_RATE_CONST = "wvw_crystal_rate";
		/// <summary>Most crystals one character can hold.</summary>
		public const string CRYSTAL_COUNT_MAX_CONST = "wvw_crystal_count_max";
	}
}
