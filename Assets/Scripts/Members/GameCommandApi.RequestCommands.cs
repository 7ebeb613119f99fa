public partial class GameCommandApi
{
	/// <summary>Names of the commands sent with RequestCommand (the first word of a CommandRequestPacket).</summary>
	public static class RequestCommands
	{
		/// <summary>Enters the battle map given as the argument (CommonApi.PvpEnterMap).</summary>
		public const string EnterOtherBattleMap = "EnterOtherBattleMap";
	}
}
