public partial class GuildAsyncRecruitExec
{
	public partial struct RecruitData
	{
		/// <summary>
		/// From a recruit reply (CommonApi.GetGuildRecruitStart). The open flag is carried by the
		/// levels themselves: a closed recruit comes with a maxLv of zero or less, so it is not kept apart.
		/// </summary>
		public RecruitData(byte _amount, short _minLv, short _maxLv, string _message, int _open, int _policy)
			: this(_amount, _minLv, _open != 0 ? _maxLv : (short)0, _message, _policy)
		{
		}
	}
}
